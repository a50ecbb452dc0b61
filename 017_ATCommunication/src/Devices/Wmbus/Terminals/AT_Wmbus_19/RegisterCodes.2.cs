/*
 * Gives this terminal its own watermeter register code, hiding the inherited one.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19
{
    public class RegisterCodes : AT_Wmbus_16_1.RegisterCodes
    {
        public new const byte Watermeter = 0xB9; // 185
    }
}
