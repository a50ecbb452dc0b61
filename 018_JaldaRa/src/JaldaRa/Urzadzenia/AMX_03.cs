using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje gazomierz AMX03 (np. Flonidan)
    /// (fabryka dla "AMX" i Hw 3 (także "APT" z typem AMX_03); gazomierz według NazwaUrządzenia; fabryka nie patrzy na Sw, więc go nie ustawia)
    /// </summary>
    [Serializable]
    public class AMX_03 : UrządzenieBazowe
    {
        public AMX_03()
        {
            Parametry = new ListaParametrów();

            TypImpulsowania = TypImpulsowania.Impulsowanie_1;
        }

        public override string KodProducenta => "AMX";

        public override TypMedium TypMedium => TypMedium.Gazomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.AMX_03;

        public override byte Hw => 3;
    }
}
