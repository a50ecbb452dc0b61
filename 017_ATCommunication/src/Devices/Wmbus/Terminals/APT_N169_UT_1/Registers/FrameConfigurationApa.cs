/*
 * Configures frame register 36 as a 16-byte, energy-profile register that can be read and saved
 * but not reset. Encoding, decoding and the allowed values come from the FrameConfiguration base,
 * fed by the given values provider; this class only fixes the number, the length and a
 * NoRegisterValue of 47. It differs from FrameConfigurationDiagnostic only in its register number.
 */
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using Apt.Utils;
using BaseTypes = AT.Models.Parameters.Types;
using AT.Models.Parameters;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using BaseTypes2 = AT.Models.Events.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    public class FrameConfigurationApa : FrameConfiguration
    {
        internal FrameConfigurationApa(IValuesProvider<byte> availableValuesProvider) : base(availableValuesProvider)
        {
        }

        public override bool IsEnergyProfile
        {
            get { return true; }
        }

        public override byte Length
        {
            get { return 16; }
        }

        public override byte Number
        {
            get { return 36; }
        }

        public override byte NoRegisterValue
        {
            get { return 47; }
        }

        public override bool CanBeSaved
        {
            get { return true; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }
    }
}
