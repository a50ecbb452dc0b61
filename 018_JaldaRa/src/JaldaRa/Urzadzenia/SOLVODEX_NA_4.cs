using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje moduł SOLVODEX-NA-4 (oryginalny protokół OMS)
    /// (fabryka dla "APA", WATERMETER i Sw 13; sterownik SOLVODEX_NA_4 dziedziczy po SOLVODEX_NA_1)
    /// </summary>
    [Serializable]
    public class SOLVODEX_NA_4 : SOLVODEX_NA_1
    {
        public SOLVODEX_NA_4()
        {
            Parametry = new ListaParametrów();

            Sw1 = 13;
            Sw2 = 13;
        }

        public override string KodProducenta => "APA";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.SOLVODEX_NA_4;

        public override byte Hw => (byte)TypUrządzenia.WATERMETER;
    }
}
