namespace Bluetooth_AT_WMBUS.Urzadzenia
{
    /// <summary>
    /// Enum Typy Urządzeń w Wersja 3.x.x
    /// </summary>
    public enum DeviceTypes
    {
        /// <summary>
        /// Nieznane urządzenie
        /// </summary>
        Nieznane_Urządzenie = 0,

        /// <summary>
        /// Rodzina LAPUŚ IMMO (AT_WMBUS_01)
        /// </summary>
        AT_WMBUS_01 = 1,

        /// <summary>
        /// Rodzina WODOMIERZ (AT_WMBUS_07)
        /// </summary>
        AT_WMBUS_07 = 3,

        /// <summary>
        /// Gazomierz firmy Flonidan (AT_WMBUS_03)
        /// </summary>
        Gazomierz_Flonidan = 4,

        /// <summary>
        /// Uniwersalny podzielnik
        /// </summary>
        AT_WMBUS_08 = 6,

        /// <summary>
        /// Ciepłomierz
        /// </summary>
        AT_WMBUS_04 = 7,

        /// <summary>
        /// Gazomierz
        /// </summary>
        AT_WMBUS_12 = 8
    }
}
