using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje moduł radiowy AT-WMBUS-04
    /// (fabryka dla "APT" i typu AT_WMBUS_04 (Hw 4); Sw i impulsowanie (1 l/imp) jak sterownik AT_Wmbus_04)
    /// </summary>
    [Serializable]
    public class AT_WMBUS_04 : AT_WMBUS_08
    {
        public AT_WMBUS_04()
        {
            Parametry = new ListaParametrów();

            Sw1 = 4;
            Sw2 = 4;

            TypImpulsowania = TypImpulsowania.Impulsowanie_1;
        }

        public override string KodProducenta => "APT";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.AT_WMBUS_04;

        public override byte Hw => 4;
    }
}
