using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje moduł AT-WMBUS-08 w drugiej wersji
    /// (fabryka dla "APT" i typu AT_WMBUS_08_2 (Hw 15); Sw 4 to druga z wersji, które obsługuje sterownik AT_Wmbus_08)
    /// </summary>
    [Serializable]
    public class AT_WMBUS_08_2 : AT_WMBUS_08
    {
        public AT_WMBUS_08_2()
        {
            Parametry = new ListaParametrów();

            Sw1 = 4;
            Sw2 = 4;
        }

        public override string KodProducenta => "APT";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.AT_WMBUS_08_2;

        public override byte Hw => 15;
    }
}
