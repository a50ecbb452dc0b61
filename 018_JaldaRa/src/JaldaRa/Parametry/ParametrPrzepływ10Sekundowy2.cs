/*
 * Read-only flow value that is computed the same way as ParametrPrzepływ10Sekundowy. One register
 * byte is multiplied by 360 and by Impulsowanie_m3 and displayed in m³/h with three decimals.
 * Encoding yields an empty array.
 */
using System;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrPrzepływ10Sekundowy2 : Parametr
    {
        public override Object Wartość
        {
            get;
            set;
        }

        public ParametrPrzepływ10Sekundowy2() : base() { }

        public ParametrPrzepływ10Sekundowy2(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrPrzepływ10Sekundowy2(Urządzenie urządzenie, byte nrRejestru, Object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            this.Wartość = Wartość;
        }

        public override byte[] ToByteArray()
        {
            return new byte[0];
        }

        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(decimal))
            {
                return String.Format("{0} {1}", ((decimal)Wartość).ToString("F3"), Conversion.DekodujJednostki(Enum.Jednostki.m3_h));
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
                // For example, byte 10 gives 3600 × Impulsowanie_m3. A missing byte throws, so
                // Wartość keeps its earlier value and the flag is set.
                Wartość = (360 * data[0]) * Impulsowanie_m3;
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
