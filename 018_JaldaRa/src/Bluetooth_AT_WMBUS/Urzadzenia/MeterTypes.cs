namespace Bluetooth_AT_WMBUS.Urzadzenia
{
    /// <summary>
    /// Enum rodzaju mediów
    /// </summary>
    public enum MeterTypes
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
        /// Values 4 to 24 are unassigned. Lampy stays at 25, the same value as TypMedium.Lampy.
        /// </summary>
        Lampy = 25
    }
}
