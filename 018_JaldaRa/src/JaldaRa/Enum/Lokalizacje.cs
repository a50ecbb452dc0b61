namespace JaldaRa.Enum
{
    /// <summary>
    /// Enum określający umiejscowienie odczytywanego urzadzenia
    /// </summary>
    public enum Lokalizacje
    {
        /// <summary>
        /// Umiejscowienie inne
        /// </summary>
        Inna = 0,
        /// <summary>
        /// Umiejscowienie kuchnia
        /// </summary>
        Kuchnia = 1,
        /// <summary>
        /// Umiejscowienie łązienka
        /// </summary>
        Łazienka = 2,
        /// <summary>
        /// Umiejscowienie klatka schodowa
        /// </summary>
        Klatka = 3,
        /// <summary>
        /// Umiejscowienie piwnca
        /// </summary>
        Piwnica = 4
    }
}
