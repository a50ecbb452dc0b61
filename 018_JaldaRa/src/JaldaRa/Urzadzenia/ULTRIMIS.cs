using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje wodomierz ULTRIMIS
    /// (fabryka dla "APA", Hw SOLVODEX_NA_1 (0x16) i Sw 1, jak sterownik Ultrimis (urządzenie wmbus OMS))
    /// </summary>
    [Serializable]
    public class ULTRIMIS : UrządzenieBazowe
    {
        public ULTRIMIS()
        {
            Parametry = new ListaParametrów();

            Sw1 = 1;
            Sw2 = 1;

            TypImpulsowania = TypImpulsowania.Impulsowanie_1;
        }

        public override string KodProducenta => "APA";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.ULTRIMIS;

        public override byte Hw => (byte)TypUrządzenia.SOLVODEX_NA_1;

        /// <summary>
        /// Zwraca true gdy przesyłany jest oms
        /// </summary>
        public override bool isOms() => true;
    }
}
