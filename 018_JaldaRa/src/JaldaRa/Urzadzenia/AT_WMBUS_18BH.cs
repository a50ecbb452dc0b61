using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje moduł AT-WMBUS-18-BH
    /// (fabryka dla "APA", WATERMETER i Sw 10; sterownik AT_Wmbus_18_BH dziedziczy po AT_Wmbus_18_AH, impulsowanie 1000 l/imp)
    /// </summary>
    [Serializable]
    public class AT_WMBUS_18BH : AT_WMBUS_18AH
    {
        public AT_WMBUS_18BH()
        {
            Parametry = new ListaParametrów();

            Sw1 = 10;
            Sw2 = 10;

            TypImpulsowania = TypImpulsowania.Impulsowanie_1000;
        }

        public override string KodProducenta => "APA";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.AT_WMBUS_18B;

        public override byte Hw => (byte)TypUrządzenia.WATERMETER;
    }
}
