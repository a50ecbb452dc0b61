/*
 * Holds a small volume in litres carried in one byte. It is converted to and from an impulse count
 * with the litre variants of the Impulsowanie helpers and the device's impulse type. ToString
 * shows a whole number of litres.
 */
using JaldaRa.Urzadzenia;
using System;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrObjętość1B : Parametr
    {
        public override object Wartość { get; set; }

        public ParametrObjętość1B()
        {
        }

        public ParametrObjętość1B(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrObjętość1B(Urządzenie urządzenie, byte nrRejestru, object Wartość)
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
                byte b = 0;
                try
                {
                    // Unboxing throws unless Wartość is a boxed decimal, and a missing device
                    // throws too. Either way the inner catch sends 0 with the error flag set.
                    b = (byte)Rejestry.Impulsowanie.PobierzLiczbęImpulsówL((decimal)this.Wartość, Urządzenie.TypImpulsowania);
                }
                catch (Exception)
                {
                    BłądKodowania = true;
                }
                return new byte[] { b };
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override string ToString()
        {
            // Only a boxed decimal is shown; anything else prints a dash.
            if (this.Wartość != null && this.Wartość.GetType() == typeof(decimal))
            {
                return string.Format("{0} {1}", ((decimal)this.Wartość).ToString("F0"), Conversion.DekodujJednostki(Enum.Jednostki.l));
            }
            else
                return "-";
        }

        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // The single byte gives 0 to 255 impulses. The device must be attached, since its
                // impulse type is read next.
                Int32 i = data[0];
                Wartość = Rejestry.Impulsowanie.ObliczObjętośćL(i, Urządzenie.TypImpulsowania);
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                // An empty or null frame, or a missing device, sets the error flag.
                BłądDekodowania = true;
            }
        }
    }
}
