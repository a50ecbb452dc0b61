/*
 * Two-byte counterpart of ParametrOkres: the period in seconds is kept as UInt16, and the register
 * holds four times that value, low byte first. Decoding divides by four and encoding multiplies by
 * four, with ToString adding the seconds unit.
 */
using System;
using JaldaRa.Enum;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrOkres2 : Parametr
    {
        public override Object Wartość
        {
            get;
            set;
        }

        public ParametrOkres2() : base() { }

        public ParametrOkres2(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrOkres2(Urządzenie urządzenie, byte nrRejestru, Object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            // The value is normalised to UInt16 because the type checks below compare the exact
            // runtime type.
            this.Wartość = TypeConverter.GetUInt16(Wartość);
        }

        public override byte[] ToByteArray()
        {
            try
            {
                UInt16 data = 0;
                if (Wartość != null && Wartość.GetType() == typeof(UInt16))
                {
                    // Values up to 16383 survive multiplying by 4 within 16 bits.
                    data = (UInt16)((UInt16)Wartość * 4);
                }
                else
                {
                    BłądKodowania = true;
                }
                // The bytes are little-endian: 75 becomes 300, which is written as 0x2C and then
                // 0x01.
                return new byte[] { (byte)((data) & 0xff), (byte)((data >> 8) & 0xff) };
            }
            catch (Exception)
            {
                return null;                
            }
        }

        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(UInt16))
            {
                return String.Format("{0} {1}", Wartość.ToString(), Conversion.DekodujJednostki(Jednostki.s));
            }
            else
            {
                return "-";
            }
        }

        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // This reverses the encoding: 0x2C, 0x01 gives 300, and dividing by 4 gives 75.
                // Any remainder of the division is dropped, and fewer than two bytes throws into
                // the catch.
                Wartość = (UInt16)(((data[1] << 8) | data[0]) / 4);
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
