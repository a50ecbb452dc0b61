using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje moduł SOLVODEX-NA-3 (oryginalny protokół OMS)
    /// (fabryka dla "APA", WATERMETER i Sw 12; sterownik SOLVODEX_NA_3 dziedziczy po SOLVODEX_NA_1)
    /// </summary>
    [Serializable]
    public class SOLVODEX_NA_3 : SOLVODEX_NA_1
    {
        public SOLVODEX_NA_3()
        {
            Parametry = new ListaParametrów();

            Sw1 = 12;
            Sw2 = 12;
        }

        public override string KodProducenta => "APA";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.SOLVODEX_NA_3;

        public override byte Hw => (byte)TypUrządzenia.WATERMETER;
    }
}
