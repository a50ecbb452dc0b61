/*
 * Pin configuration register 30. Everything but the register number comes from
 * PinConfiguration13Base, which it shares with PinConfiguration1.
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
    /// Konfiguracja pinów 3
    /// </summary>
    public class PinConfiguration3 : PinConfiguration13Base
    {
        /// <summary>
        /// Adres rejestru
        /// </summary>
        public override byte Number
        {
            // Follows 28 and 29 for pins 1 and 2, and precedes 31 for pin 4.
            get { return 30; }
        }
    }
}
