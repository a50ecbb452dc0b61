using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje moduł SOLVODEX-NA-1 (oryginalny protokół OMS)
    /// (fabryka dla "APA", WATERMETER i Sw 8; OMS według opisu typu SOLVODEX_NA_1, sterownik SOLVODEX_NA_1 to urządzenie wmbus OMS)
    /// </summary>
    [Serializable]
    public class SOLVODEX_NA_1 : UrządzenieBazowe
    {
        public SOLVODEX_NA_1()
        {
            Parametry = new ListaParametrów();

            Sw1 = 8;
            Sw2 = 8;

            TypImpulsowania = TypImpulsowania.Impulsowanie_1;
        }

        public override string KodProducenta => "APA";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.SOLVODEX_NA_1;

        public override byte Hw => (byte)TypUrządzenia.WATERMETER;

        /// <summary>
        /// Zwraca true gdy przesyłany jest oms
        /// </summary>
        public override bool isOms() => true;
    }
}
