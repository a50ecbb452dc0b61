/*
 * Stores a register's raw bytes and shows them as hyphen-separated hex pairs. Encoding returns the
 * stored bytes, or four zero bytes when no byte array is held.
 */
using System;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrDniAktywacji : Parametr
    {
        public override object Wartość { get; set; }

        public ParametrDniAktywacji() : base() { }

        public override byte[] ToByteArray()
        {
            try
            {
                if (Wartość != null && Wartość.GetType() == typeof(byte[]))
                {
                    // The stored array itself is returned, not a copy.
                    return Wartość as byte[];
                }
                else
                {
                    // Without a byte array value, four zero bytes are written and no error flag is
                    // set.
                    return (new byte[4]);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public ParametrDniAktywacji(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrDniAktywacji(Urządzenie urządzenie, byte nrRejestru, object Wartość)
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
                // Example: {0x01, 0x80} shows as "01-80".
                return BitConverter.ToString((byte[])Wartość);
            }
            return "-";
        }
        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // The caller's array is kept as it is, including its length.
                Wartość = data;
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }

        private bool GetBit(byte data, int bitNr)
        {
            if (((data >> bitNr) & 0b00000001) > 0)
                return true;
            return false;
        }

        private void SetBit(ref uint data, int bitNr, bool val)
        {
            uint bitmask = (uint)(val ? 0 : 1);
            bitmask <<= bitNr;
            data = data ^ bitmask;
        }
    }
}
