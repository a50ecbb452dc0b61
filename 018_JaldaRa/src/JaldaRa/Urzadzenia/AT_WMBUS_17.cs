using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje kontroler AT-WMBUS-17 (protokół 16, rejestry AT_WMBUS_16_1)
    /// (fabryka dla "APA", WATERMETER i Sw 6; sterownik AT_Wmbus_17 dziedziczy po AT_Wmbus_16_1)
    /// </summary>
    [Serializable]
    public class AT_WMBUS_17 : AT_WMBUS_16_1
    {
        public AT_WMBUS_17()
        {
            Parametry = new ListaParametrów();

            Sw1 = 6;
            Sw2 = 6;
        }

        public override string KodProducenta => "APA";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.AT_WMBUS_17;

        public override byte Hw => (byte)TypUrządzenia.WATERMETER;
    }
}
