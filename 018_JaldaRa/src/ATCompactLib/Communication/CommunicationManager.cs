namespace ATCompactLib.Communication
{
    /// <summary>
    /// Powiadomienie o odebraniu danych
    /// </summary>
    /// <param name="sender">Nadawca</param>
    /// <param name="data">Dane</param>
    public delegate void DataRecivedEventHandler(object sender, byte[] data);

    /// <summary>
    /// init values for CRC
    /// </summary>
    public enum InitialCrcValue
    {
        /// <summary>
        /// Same values as WmbusStandard.InitialCrcValue. The two enums are separate types and need
        /// an explicit cast between them.
        /// </summary>
        Zeros = 0x0000,
        NonZero1 = 0xffff,
        NonZero2 = 0x1d0f,
    }
}
