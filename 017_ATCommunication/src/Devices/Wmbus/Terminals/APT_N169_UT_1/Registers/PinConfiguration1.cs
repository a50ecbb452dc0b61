/*
 * Pin configuration register 28. Everything but the register number comes from
 * PinConfiguration13Base, which it shares with PinConfiguration3.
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
    /// Konfiguracja pinów 1
    /// </summary>
    public class PinConfiguration1 : PinConfiguration13Base
    {
        /// <summary>
        /// Adres rejestru
        /// </summary>
        public override byte Number
        {
            // Consecutive with 29, 30 and 31, used by the other three pin configuration registers.
            get { return 28; }
        }
    }
}
