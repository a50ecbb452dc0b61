using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje moduł AT-WMBUS-19 (protokół 16, rejestry AT_WMBUS_16_1)
    /// (fabryka dla "APA", WATERMETER i Sw 18; sterownik AT_Wmbus_19 dziedziczy po AT_Wmbus_16_1, impulsowanie 100 l/imp)
    /// </summary>
    [Serializable]
    public class AT_WMBUS_19 : AT_WMBUS_16_1
    {
        public AT_WMBUS_19()
        {
            Parametry = new ListaParametrów();

            Sw1 = 18;
            Sw2 = 18;

            TypImpulsowania = TypImpulsowania.Impulsowanie_100;
        }

        public override string KodProducenta => "APA";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.AT_WMBUS_19;

        public override byte Hw => (byte)TypUrządzenia.WATERMETER;
    }
}
