/*
 * Keeps a register's raw bytes and shows the first two as an hour range; ToByteArray sends the
 * stored array back unchanged.
 */
using System;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrCzasPracy : Parametr
    {
        public override object Wartość { get; set; }
        public ParametrCzasPracy() : base() { }

        public override byte[] ToByteArray()
        {
            try
            {
                // A null value returns null without error; a value that is not a byte array throws
                // and sets BłądKodowania.
                return (byte[])Wartość;
            }
            catch (Exception)
            {
                BłądKodowania = true;
                return null;
            }
        }

        public ParametrCzasPracy(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrCzasPracy(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            this.Wartość = Wartość;
        }
        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(byte[]))
            {
                // The first byte is the start hour and the second is the end hour, so {8, 16}
                // shows as "8:00 - 16:00". The array must hold at least two bytes.
                return ((byte[])Wartość)[0].ToString() + ":00 - " +((byte[])Wartość)[1].ToString() + ":00";
            }
            return "-";
        }
        public override void DekodujWartość(byte[] data)
        {
            try
            {
                Wartość = data;
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
