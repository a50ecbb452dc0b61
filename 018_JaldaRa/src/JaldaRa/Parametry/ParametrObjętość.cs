/*
 * Holds a volume as a decimal, sent as a 4-byte little-endian impulse count. Both directions go
 * through Impulsowanie with the device's impulse type, so a device must be attached before
 * encoding or decoding can produce a value. ToString shows three decimals and the cubic-metre
 * unit.
 */
using JaldaRa.Enum;
using JaldaRa.Rejestry;
using JaldaRa.Urzadzenia;
using InkasentLang;
using System;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrObjętość : Parametr
    {
        public override object Wartość { get; set; }

        public ParametrObjętość()
        {
        }

        public ParametrObjętość(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            // Urządzenie is assigned first because decoding reads its impulse type.
            DekodujWartość(dane);
        }

        public ParametrObjętość(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            // Stores whatever TypeConverter.GetDecimal returns; only a boxed decimal is encoded or
            // displayed.
            this.Wartość = TypeConverter.GetDecimal(Wartość);
        }

        public override byte[] ToByteArray()
        {
            try
            {
                if (Urządzenie != null)
                {
                    decimal d = 0;
                    if (this.Wartość != null && this.Wartość.GetType() == typeof(decimal))
                    {
                        d = (decimal)this.Wartość;
                    }
                    else
                    {
                        // A missing or non-decimal value still encodes, as a volume of 0, with the
                        // error flag set.
                        BłądKodowania = true;
                    }
                    return JaldaRa.Rejestry.Impulsowanie.PobierzTablicęImpulsów(d, Urządzenie.TypImpulsowania);
                }
                else
                    BłądKodowania = true;
                // Without a device the impulse type is unknown, so four zero bytes are sent with
                // the error flag set.
                return new byte[4];                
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
                return string.Format("{0} {1}", ((decimal)this.Wartość).ToString("F3"), Conversion.DekodujJednostki(Jednostki.m3));
            }
            else
                return "-";
        }

        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // Little-endian: bytes E8 03 00 00 give 1000 impulses, and a top byte of 0x80 or
                // more makes the count negative.
                Int32 i = (data[3] << 24 | data[2] << 16 | data[1] << 8 | data[0]);
                Wartość = Impulsowanie.ObliczObjętość(i, Urządzenie.TypImpulsowania);
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                // Short or null frames, and a missing device, end up here.
                BłądDekodowania = true;
            }
        }

    }
}
