/*
 * Pin configuration register 29. Everything but the register number comes from
 * PinConfiguration24Base, which it shares with PinConfiguration4.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    /// <summary>
    /// Konfiguracja pinów 2
    /// </summary>
    public class PinConfiguration2 : PinConfiguration24Base
    {
        /// <summary>
        /// Adres rejestru
        /// </summary>
        public override byte Number
        {
            // Sits between 28 and 30, which belong to pins 1 and 3 and use the other base class.
            get { return 29; }
        }
    }
}
