/*
 * Byte-valued register scaled by the parameter's VIB multiplier; it accepts the full byte range
 * unless a subclass narrows it.
 */
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class WmbusRegisterByte :
        WmbusRegisterBuildInType<byte>
    {
        #region IWmbusRegisterBuildInType<byte> Members

        public override byte MinValue
        {
            get { return byte.MinValue; }
        }

        public override byte MaxValue
        {
            get { return byte.MaxValue; }
        }

        #endregion

        public override byte OnDecode(Parameter parameter)
        {
            // Only the first data byte is decoded; for example, raw 12 with multiplier 10 gives
            // 120.
            return (byte)((parameter.Data[0]) * parameter.VIB.Multiplier);
        }

        protected override byte[] OnEncode(byte value)
        {
            // This reverses decoding: 120 with multiplier 10 becomes raw 12, which is stored as a
            // one-byte array.
            byte data = (byte)(value / Parameter.VIB.Multiplier);

            byte[] dataValue = new byte[] { data };
            Parameter.Decode(dataValue);
            return Parameter.Data;
        }
    }
}
