/*
 * Register numbers for the AT_Wmbus_17 model, added to the inherited AT_Wmbus_16_1 codes.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17
{
    public class RegisterCodes : AT_Wmbus_16_1.RegisterCodes
    {
        /// <summary>
        /// Hides the inherited Watermeter code, so code reading it through the base class still
        /// gets the base value.
        /// </summary>
        public new const byte Watermeter = 0xB9;

        /// <summary>
        /// These four codes are the registers that Device.UnsupportedRegisters lists.
        /// </summary>
        public const byte WaterLeak = 0x45;
        public const byte Power = 0x8D;
        public const byte MinFlow1 = 0xB7;
        public const byte MinFlow2 = 0xB8;
    }
}
