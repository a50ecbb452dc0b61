/*
 * Holds a volume decoded from a 3-byte little-endian impulse count using the device's impulse
 * type, while encoding produces no bytes at all. ToString shows three decimals and the cubic-metre
 * unit.
 */
using JaldaRa.Urzadzenia;
using System;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrObjętość3B : Parametr
    {
        public override object Wartość { get; set; }

        public ParametrObjętość3B()
        {
        }

        public ParametrObjętość3B(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrObjętość3B(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            this.Wartość = Wartość;
        }

        public override byte[] ToByteArray()
        {
            try
            {
                // Returns a zero-length array whatever Wartość holds.
                byte[] b = new byte[0];
                return b;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override string ToString()
        {
            if (this.Wartość != null && this.Wartość.GetType() == typeof(decimal))
            {
                return string.Format("{0} {1}", ((decimal)this.Wartość).ToString("F3"), Conversion.DekodujJednostki(Enum.Jednostki.m3));
            }
            else
                return "-";
        }

        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // With only three bytes the top byte of the int stays zero, so the range is 0 to
                // 16777215. For example, bytes 40 42 0F give 0x0F4240 = 1000000 impulses.
                Int32 i = (data[2] << 16 | data[1] << 8 | data[0]);
                Wartość = Rejestry.Impulsowanie.ObliczObjętość(i, Urządzenie.TypImpulsowania);
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                // A frame shorter than three bytes, a null frame or a missing device sets the
                // error flag.
                BłądDekodowania = true;
            }
        }
    }
}
