/*
 * Describes register 61, a read-only 32-bit manufacturer-specific register whose bytes become a
 * Data.EeReset set of reset counters. OnDecode turns a Parameter into that value, and
 * GetParameters then exposes the decoded Value as seven Numeric parameters, a total plus six
 * cause-specific counts; OnEncode refuses every write.
 */
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using BaseTypes = AT.Models.Parameters.Types;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    public class EeReset : WmbusRegister<Data.EeReset>
    {
        internal EeReset()
        {
        }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_32_BIT_INTEGER; }
        }

        public override byte Number
        {
            get { return 61; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override bool CanBeSaved
        {
            get { return false; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        /// <summary>
        /// Hands the raw parameter bytes to Data.EeReset.Decode, which fills the counters; the
        /// register applies no scaling of its own.
        /// </summary>
        public override Data.EeReset OnDecode(Parameter parameter)
        {
            byte[] data = parameter.Data;
            var value = new Data.EeReset();
            value.Decode(data);

            return value;
        }

        /// <summary>
        /// The register is read-only, so any attempt to encode a value throws
        /// NotSupportedException.
        /// </summary>
        protected override byte[] OnEncode(Data.EeReset value)
        {
            throw new NotSupportedException();
        }

        internal override bool HasInstantReadParameters { get { return true; } }

        /// <summary>
        /// Reads the current decoded Value, so the result reflects the device only after a decode;
        /// each counter is passed through unchanged.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(BaseTypes.All_Resets, Value.AllResets),
                new Numeric(BaseTypes.PorResets, Value.PorResets),
                new Numeric(BaseTypes.IwdgResets, Value.IwdgResets),
                new Numeric(BaseTypes.IllopResets, Value.IllopResets),
                new Numeric(BaseTypes.Swim, Value.SwimResets),
                new Numeric(BaseTypes.Wwdg, Value.WwdgResets),
                new Numeric(BaseTypes.BorResets, Value.BorResets),
            };
        }
    }
}
