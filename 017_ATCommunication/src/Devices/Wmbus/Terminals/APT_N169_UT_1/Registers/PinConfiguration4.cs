/*
 * Pin configuration register 31. Everything but the register number comes from
 * PinConfiguration24Base, which it shares with PinConfiguration2.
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
    /// Konfiguracja pinów 4
    /// </summary>
    public class PinConfiguration4 : PinConfiguration24Base
    {
        /// <summary>
        /// Adres rejestru
        /// </summary>
        public override byte Number
        {
            // Last of the four consecutive pin registers, 28 through 31.
            get { return 31; }
        }
    }
}
