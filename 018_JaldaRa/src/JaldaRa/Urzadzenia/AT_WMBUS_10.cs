using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje moduł radiowy AT-WMBUS-10
    /// (fabryka dla "APT" i typu AT_WMBUS_10 (Hw 10); Sw i impulsowanie (333,3 l/imp) jak sterownik AT_Wmbus_10)
    /// </summary>
    [Serializable]
    public class AT_WMBUS_10 : AT_WMBUS_08
    {
        public AT_WMBUS_10()
        {
            Parametry = new ListaParametrów();

            Sw1 = 10;
            Sw2 = 10;

            TypImpulsowania = TypImpulsowania.Impulsowanie_333_3;
        }

        public override string KodProducenta => "APT";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.AT_WMBUS_10;

        public override byte Hw => 10;
    }
}
