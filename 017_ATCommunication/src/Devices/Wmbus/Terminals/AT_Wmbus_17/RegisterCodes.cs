namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17
{
    /// <summary>
    /// Represents the codes of the registers available of the device.
    /// </summary>
    public class RegisterCodes : AT_Wmbus_16_1.RegisterCodes
    {
        #region Constants
        /// <summary>
        /// The watermeter number.
        /// </summary>
        public const byte Watermeter = 0xB9;
        #endregion
    }
}
