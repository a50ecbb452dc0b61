using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje moduł radiowy AT-WMBUS-09
    /// (fabryka dla "APT" i typu AT_WMBUS_09 (Hw 9); Sw i impulsowanie (33,3 l/imp) jak sterownik AT_Wmbus_09)
    /// </summary>
    [Serializable]
    public class AT_WMBUS_09 : AT_WMBUS_08
    {
        public AT_WMBUS_09()
        {
            Parametry = new ListaParametrów();

            Sw1 = 9;
            Sw2 = 9;

            TypImpulsowania = TypImpulsowania.Impulsowanie_33_3;
        }

        public override string KodProducenta => "APT";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.AT_WMBUS_09;

        public override byte Hw => 9;
    }
}
