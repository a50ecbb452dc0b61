using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje moduł radiowy wodomierza (rodzina WODOMIERZ)
    /// (fabryka dla "APT" i typu AT_WMBUS_07 (Hw 2); Sw i impulsowanie (2,5 l/imp) jak sterownik AT_Wmbus_07)
    /// </summary>
    [Serializable]
    public class AT_WMBUS_07 : AT_WMBUS_08
    {
        public AT_WMBUS_07()
        {
            Parametry = new ListaParametrów();

            Sw1 = 2;
            Sw2 = 2;

            TypImpulsowania = TypImpulsowania.Impulsowanie_2_5;
        }

        public override string KodProducenta => "APT";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.AT_WMBUS_07;

        public override byte Hw => 2;
    }
}
