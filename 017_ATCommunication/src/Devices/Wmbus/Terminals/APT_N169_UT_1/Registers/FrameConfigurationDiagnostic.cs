/*
 * Configures frame register 37 with the same settings as FrameConfigurationApa: 16 bytes, energy
 * profile, readable and savable, not resettable, NoRegisterValue 47. All value handling is
 * inherited from FrameConfiguration, which receives the values provider passed to the constructor,
 * so changes to shared behaviour belong in the base rather than here.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using AT.Communication.Registers;
using AT.Models.Parameters;
using Apt.Utils;
using BaseTypes = AT.Models.Parameters.Types;
using BaseTypes2 = AT.Models.Events.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    public class FrameConfigurationDiagnostic : FrameConfiguration
    {
        internal FrameConfigurationDiagnostic(IValuesProvider<byte> availableValuesProvider) : base(availableValuesProvider)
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
            get { return 37; }
        }

        /// <summary>
        /// Matches FrameConfigurationApa's value; the base class decides how it is used.
        /// </summary>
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
