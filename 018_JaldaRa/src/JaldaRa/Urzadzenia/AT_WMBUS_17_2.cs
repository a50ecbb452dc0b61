using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje kontroler AT-WMBUS-17 w drugiej wersji
    /// (fabryka dla "APT" i typu AT_WMBUS_17_2 (Hw 17); Sw jak AT_WMBUS_17)
    /// </summary>
    [Serializable]
    public class AT_WMBUS_17_2 : AT_WMBUS_17
    {
        public AT_WMBUS_17_2()
        {
            Parametry = new ListaParametrów();
        }

        public override string KodProducenta => "APT";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.AT_WMBUS_17_2;

        public override byte Hw => 17;
    }
}
