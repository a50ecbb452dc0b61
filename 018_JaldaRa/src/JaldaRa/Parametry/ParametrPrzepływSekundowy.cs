/*
 * Flow value in m³/h that is converted to and from one register byte using Impulsowanie_m3 and the
 * byte stored as Wartość of register 0x08. Decoding and encoding use inverse formulas, so both
 * need register 0x08 present with an exact byte value. The stored value is rounded to three
 * decimals.
 */
using System;
using JaldaRa.Enum;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrPrzepływSekundowy : Parametr
    {
        public override Object Wartość
        {
            get;
            set;
        }

        public ParametrPrzepływSekundowy() : base() { }

        public ParametrPrzepływSekundowy(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrPrzepływSekundowy(Urządzenie urządzenie, byte nrRejestru, Object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            this.Wartość = Wartość;
        }

        public override byte[] ToByteArray()
        {
			byte data = 0;
			try
			{
				// Any failure here, such as a missing 0x08 entry or a non-decimal Wartość, skips
				// the clamp below.
				byte energyUnits = (byte)Urządzenie.Parametry[0x08].Wartość;
				// This inverts the decoding: with energyUnits 10 and Impulsowanie_m3 0.01, a flow
				// of 18 gives 18 × 10 / 36 = 5.
				decimal volume = (decimal)Wartość * energyUnits / (Impulsowanie_m3 * 3600);
				if (volume > 255)
				{
					// The result is clamped to 1 to 255, so results below 1 still encode as 1, and
					// the fraction of in-range results is truncated.
					data = 255;
				}
				else if (volume < 1)
				{
					data = 1;
				}
				else
				{
					data = (byte)volume;
				}
				// On failure the returned byte stays 0 and the error flag is set.
				BłądDekodowania = false;
			}
			catch (Exception)
			{
				BłądKodowania = true;
			}
			return new byte[] { data };
        }

        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(decimal))
            {
                return String.Format("{0} {1}", ((decimal)Wartość).ToString("F3"), Conversion.DekodujJednostki(Jednostki.m3_h));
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
                byte energyUnits = (byte)Urządzenie.Parametry[0x08].Wartość;
                // Using the same figures, byte 5 gives 5 × 0.01 × 3600 / 10 = 18.000. An
                // energyUnits value of 0 throws and sets the flag.
                Wartość = Math.Round((decimal)data[0] * Impulsowanie_m3 * 3600 / energyUnits, 3);
                
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
