using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje moduł APT-WMBUS-NA-1
    /// (fabryka dla "APA", WATERMETER i Sw 20 (sterownik APT_WMBUS_NA_1: Hw 7, Sw 20); modele terminali obsługują go osobno obok isOms(), więc nie jest OMS ani 16)
    /// </summary>
    [Serializable]
    public class APT_WMBUS_NA_1 : UrządzenieBazowe
    {
        public APT_WMBUS_NA_1()
        {
            Parametry = new ListaParametrów();

            Sw1 = 20;
            Sw2 = 20;

            TypImpulsowania = TypImpulsowania.Impulsowanie_1;
        }

        public override string KodProducenta => "APA";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.APT_WMBUS_NA_1;

        public override byte Hw => (byte)TypUrządzenia.WATERMETER;
    }
}
