/*
 * Holds one monthly reading as an Odczyt and converts it to and from a 6-byte frame: day, month,
 * then a 4-byte little-endian impulse count. Decoding checks the date with
 * Odczyt.CzyDataHistoriiMiesięcznejPoprawna before reading the count, and the volume comes from
 * the device's impulse type. ToString shows the reading or a localized not-available text.
 */
using JaldaRa.Enum;
using JaldaRa.Rejestry;
using JaldaRa.Urzadzenia;
using InkasentLang;
using System;
using System.Collections.Generic;
using System.Text;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrObjętośćMiesięczna : Parametr
    {
        public override object Wartość { get; set; }

        public ParametrObjętośćMiesięczna()
        {
        }

        public ParametrObjętośćMiesięczna(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrObjętośćMiesięczna(Urządzenie urządzenie, byte nrRejestru, object Wartość)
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
                if (this.Wartość != null && this.Wartość.GetType() == typeof(Odczyt))
                {
                    // Layout: b[0] is the day, b[1] the month, and b[2] to b[5] hold the impulse
                    // array; no year is sent.
                    byte[] b = new byte[6];
                    Odczyt o = this.Wartość as Odczyt;
                    b[0] = (byte)o.DataOdczytu.Day;
                    b[1] = (byte)o.DataOdczytu.Month;
                    
                    // CopyTo throws if the impulse array has more than four bytes, and the method
                    // then returns null.
                    Impulsowanie.PobierzTablicęImpulsów(o.ObjętośćOdczytana, Urządzenie.TypImpulsowania).CopyTo(b, 2);
                    return b;
                }
                else
                {
                    // Any value other than an Odczyt encodes as day 1, month 1 and zero impulses.
                    return new byte[] { 0x01, 0x01, 0x00, 0x00, 0x00, 0x00 };
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override string ToString()
        {
            if (this.Wartość != null && this.Wartość.GetType() == typeof(Odczyt))
            {
                return this.Wartość.ToString();
            }
            else
                return Language.GetString(InkNames.zk_not_available);
        }

        public override void DekodujWartość(byte[] data)
        {
            try
            {
                byte d = data[0];
                byte m = data[1];
                // An invalid day or month marks a decoding error and stops before the date lookup.
                if (!Odczyt.CzyDataHistoriiMiesięcznejPoprawna(d, m))
                {
                    BłądDekodowania = true;
                    return;
                }
                // Example: bytes 15 03 10 27 00 00 mean day 21, month 3 and 10000 impulses.
                Int32 i = (data[5] << 24 | data[4] << 16 | data[3] << 8 | data[2]);
                decimal D =  Impulsowanie.ObliczObjętość(i, Urządzenie.TypImpulsowania);

                // The year comes from Odczyt.PobierzDatęOdczytu, which is given only the day and
                // month.
                Wartość = new Odczyt(Odczyt.PobierzDatęOdczytu(d, m), D);
            }
            catch (Exception)
            {
                // Short or null frames and a missing device end up here with the error flag set.
                BłądDekodowania = true;
            }
        }
    }
}
