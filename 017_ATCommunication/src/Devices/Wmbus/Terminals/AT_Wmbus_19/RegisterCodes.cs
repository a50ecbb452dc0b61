/*
 * Adds the Watermeter register code 0xB9, which Device.GetReads uses to find that register.
 */
using AT.Communication.Registers;


namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19
{
    public class RegisterCodes : AT_Wmbus_16_1.RegisterCodes
    {
        #region Constants

        public const byte Watermeter = 0xB9;

        #endregion
    }
}
