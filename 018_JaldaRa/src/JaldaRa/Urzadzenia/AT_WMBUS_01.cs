using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje moduł radiowy wodomierza (rodzina LAPUŚ IMMO)
    /// (fabryka dla "APT" i typu AT_WMBUS_01 (Hw 1); Sw i impulsowanie (0,25 l/imp) jak sterownik AT_Wmbus_01)
    /// </summary>
    [Serializable]
    public class AT_WMBUS_01 : AT_WMBUS_07
    {
        public AT_WMBUS_01()
        {
            Parametry = new ListaParametrów();

            Sw1 = 1;
            Sw2 = 1;

            TypImpulsowania = TypImpulsowania.Impulsowanie_0_25;
        }

        public override string KodProducenta => "APT";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.AT_WMBUS_01;

        public override byte Hw => 1;
    }
}
