using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje moduł radiowy AT-WMBUS-11
    /// (fabryka dla "APT" i typu AT_WMBUS_11 (Hw 11); Sw i impulsowanie (33,3 l/imp) jak sterownik AT_Wmbus_11)
    /// </summary>
    [Serializable]
    public class AT_WMBUS_11 : AT_WMBUS_08
    {
        public AT_WMBUS_11()
        {
            Parametry = new ListaParametrów();

            Sw1 = 11;
            Sw2 = 11;

            TypImpulsowania = TypImpulsowania.Impulsowanie_33_3;
        }

        public override string KodProducenta => "APT";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.AT_WMBUS_11;

        public override byte Hw => 11;
    }
}
