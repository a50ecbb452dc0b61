/*
 * Decodes a four-byte counter into a number of seconds and shows it as a time span.
 */
using System;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrCzasAwarii : Parametr
    {
        public override object Wartość {get;set;}
        
        public ParametrCzasAwarii() : base() { }
        
        public override byte[] ToByteArray()
        {
            try
            {
                return new byte[] { (byte)Wartość };
            }
            catch (Exception)
            {
                BłądKodowania = true;
                return null;
            }
        }

        public ParametrCzasAwarii(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrCzasAwarii(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            this.Wartość = Wartość;
        }
        
        public override string ToString()
        {
            // Only an Int32 value is shown, in TimeSpan format. Example: 100 shows as 00:01:40.
            if (Wartość != null && Wartość.GetType() == typeof(Int32))
            {
               TimeSpan ts = new TimeSpan(0, 0, (int)Wartość);
               return ts.ToString();
            }
            return "-";
        }
        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // The raw count is read from the first four bytes in the machine's byte order and
                // divided by 4 with integer division, which drops remainders. Example: raw 400
                // gives 100 seconds and raw 7 gives 1.
                Wartość = BitConverter.ToInt32(data, 0) / 4;
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
