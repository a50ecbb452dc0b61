/*
 * Holds a duration in minutes that the device stores as a one-byte multiple of the byte encoded by
 * the device's PrógPostój parameter. Both decoding and encoding look that parameter up in
 * Urządzenie.Parametry, so it must already be there as a ParametrPrógPostój; if it is not,
 * decoding only sets the error flag. ToString shows the value with one decimal and the minute
 * unit.
 */
using System;
using JaldaRa.Enum;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrDefIlośćWyciek : Parametr
    {
        public override object Wartość { get; set; }
        public ParametrDefIlośćWyciek() : base() { }
        public ParametrDefIlośćWyciek(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrDefIlośćWyciek(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            this.Wartość = Wartość;
        }

        public override byte[] ToByteArray()
        {
            // Byte sent when the value or the PrógPostój parameter cannot be used, or when the
            // PrógPostój byte is 0.
            byte barr = 0x11;

            try
            {
                            if (Wartość != null && Wartość.GetType() == typeof(decimal) && Urządzenie.Parametry.ContainsKey((byte)Rejestr.PrógPostój) && Urządzenie.Parametry[(byte)Rejestr.PrógPostój].GetType() == typeof(ParametrPrógPostój))
                            {
                                ParametrPrógPostój prógPostój = (ParametrPrógPostój)Urządzenie.Parametry[(byte)Rejestr.PrógPostój];
                                if (prógPostój != null)
                                {
                                    byte[] ppTelegram = prógPostój.ToByteArray();
                                    if (ppTelegram.Length == 1 && !prógPostój.BłądKodowania)
                                    {
                                        byte zestFabParam = ppTelegram[0];
                                        if (zestFabParam != 0)
                                        {
                                            // The cast to byte truncates the quotient: value 32
                                            // with PrógPostój byte 5 gives 6. A quotient above 255
                                            // throws, so 0x11 is sent and BłądKodowania is set.
                                            barr = (byte)((decimal)Wartość / zestFabParam);
                                        }
                                        // BłądKodowania is cleared only here. When the checks
                                        // above fail without throwing, it keeps its previous
                                        // state.
                                        BłądKodowania = false;
                                    }
                                }
                            }
            }
            catch (Exception)
            {
                BłądKodowania = true;
            }

            return new byte[] { barr };

         
        }
        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(decimal))
            {
                return string.Format("{0} {1}",((decimal)Wartość).ToString("F1"), Conversion.DekodujJednostki(Jednostki.min));
            }
            return "-";
        }
        public override void DekodujWartość(byte[] data)
        {
            try
            {
                            if (Urządzenie.Parametry.ContainsKey((byte)Rejestr.PrógPostój) &&
                              Urządzenie.Parametry[(byte)Rejestr.PrógPostój].GetType() == typeof(ParametrPrógPostój))
                            {
                                ParametrPrógPostój prógPostój = (ParametrPrógPostój)Urządzenie.Parametry[(byte)Rejestr.PrógPostój];
                                if (prógPostój != null)
                                {
                                    byte[] ppTelegram = prógPostój.ToByteArray();
                                    if (ppTelegram.Length == 1)
                                    {
                                        byte zestFabParam = ppTelegram[0];

                                        // This is the reverse of the encoding: PrógPostój byte 5
                                        // and data byte 6 give 30 minutes, shown as 30.0 with the
                                        // unit.
                                        Wartość = (decimal)zestFabParam * (decimal)data[0];
                                        BłądDekodowania = false;
                                        return;
                                    }
                                }
                            }
                // Reached only when PrógPostój is missing, is of another type, or does not encode
                // to exactly one byte; Wartość keeps its previous value.
                BłądDekodowania = true;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
