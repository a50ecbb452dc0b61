/*
 * Read-only variant of CfgVolumeBase. It keeps the decoding of the 4-byte pulse counter, turns off
 * validation and encoding, and reports the result as a pulse count plus a volume.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases
{
    using System;

    using AT.Communication.Registers;
    using AT.Models.Parameters;

    /// <summary>
    /// Zużycie.
    /// </summary>
    public abstract class VolumeBase : CfgVolumeBase
    {
        protected override void ValidateOnEncode(decimal value)
        {
        }

        protected override byte[] OnEncode(decimal volume)
        {
            throw new NotSupportedException();
        }

        public override bool IsReadOnly => true;

        /// <summary>
        /// NumberOfPulses and Value both come from the same last decode, so the two parameters
        /// describe one reading.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
                       {
                           new Numeric(Types.PulseCount, this.NumberOfPulses),
                           new Numeric(Types.FlowVolume, this.Value, unit: this.Unit)
                       };
        }

        internal override bool HasInstantReadParameters => true;
    }
}
