/*
 * Read-only flow value derived from a two-byte pulse count and from the period held in register
 * 0x0b, shown in m³/h. ToByteArray returns an empty array, so nothing is written back.
 */
using System;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrPrzepływMinutowy : Parametr
    {
        public override Object Wartość
        {
            get;
            set;
        }

        public ParametrPrzepływMinutowy() : base() { }

        public ParametrPrzepływMinutowy(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrPrzepływMinutowy(Urządzenie urządzenie, byte nrRejestru, Object Wartość)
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
                // Unboxing needs an exact byte Wartość under 0x0b. A missing entry, another type
                // or a null value throws into the catch.
                byte okres = (byte)Urządzenie.Parametry[0x0b].Wartość;
                // The pulse count is little-endian: data[0] is the low byte and data[1] the high
                // byte.
                decimal impulow = (data[1] << 8 | data[0]);
 
                // For example, 120 pulses with a period of 15 gives 120 × 60 / 15 = 480 times
                // Impulsowanie_m3. A period of 0 throws a division error, which also sets the
                // flag.
                Wartość = (impulow * Impulsowanie_m3 * 60) / (decimal)okres;
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
