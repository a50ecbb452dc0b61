namespace Torroza.Terminals.Android.Database
{
    /// <summary>
    /// Definicje, jakie mogą być typy węzłów
    /// </summary>
    public enum NodeTypes
    {
        /// <summary>
        /// Główny węzeł (korzeń drzewa)
        /// </summary>
        GłównyWęzeł = 0,

        /// <summary>
        /// Określa Region
        /// </summary>
        Region = 1,

        /// <summary>
        /// Określa Miasto
        /// </summary>
        Miasto = 2,

        /// <summary>
        /// Określa Oddział
        /// </summary>
        Oddział = 3,

        /// <summary>
        /// Określa Studzienkę - Trasę
        /// </summary>
        Studzienka = 4,

        /// <summary>
        /// Określa Budynek
        /// </summary>
        Budynek = 5,

        /// <summary>
        /// Określa Klatkę
        /// </summary>
        Klatka = 6,

        /// <summary>
        /// Określa Lokal
        /// </summary>
        Lokal = 7,

        /// <summary>
        /// Określa Punkt pomiarowy
        /// </summary>
        PunktPomiarowy = 8,

        /// <summary>
        /// Określa Grupe w odczycie grupowym
        /// </summary>
        Grupa = 9,

        /// <summary>
        /// Określa ulice
        /// </summary>
        Ulica = 10
    }
}
