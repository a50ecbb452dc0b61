namespace JaldaRa.Enum
{
    /// <summary>
    /// Enum określający rodzaj medium (np. ciepło, gaz, woda, energia)
    /// </summary>
    public enum TypMedium
    {
        /// <summary>
        /// Ciepło
        /// </summary>
        Ciepłomierz = 0,

        /// <summary>
        /// Gaz
        /// </summary>
        Gazomierz = 1,

        /// <summary>
        /// Woda
        /// </summary>
        Wodomierz = 2,

        /// <summary>
        /// Prąd 
        /// </summary>
        Energia = 3,

        /// <summary>
        /// Lampy is 25, not 4. Values between Energia and Lampy have no member.
        /// </summary>
        Lampy = 25

    }
}
