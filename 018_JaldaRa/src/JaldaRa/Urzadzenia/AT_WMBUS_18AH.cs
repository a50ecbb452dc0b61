using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje moduł AT-WMBUS-18-AH (protokół 16, rejestry AT_WMBUS_16_1)
    /// (fabryka dla "APA", WATERMETER i Sw 9; sterownik AT_Wmbus_18_AH dziedziczy po AT_Wmbus_16_1, impulsowanie 100 l/imp)
    /// </summary>
    [Serializable]
    public class AT_WMBUS_18AH : AT_WMBUS_16_1
    {
        public AT_WMBUS_18AH()
        {
            Parametry = new ListaParametrów();

            Sw1 = 9;
            Sw2 = 9;

            TypImpulsowania = TypImpulsowania.Impulsowanie_100;
        }

        public override string KodProducenta => "APA";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.AT_WMBUS_18A;

        public override byte Hw => (byte)TypUrządzenia.WATERMETER;
    }
}
