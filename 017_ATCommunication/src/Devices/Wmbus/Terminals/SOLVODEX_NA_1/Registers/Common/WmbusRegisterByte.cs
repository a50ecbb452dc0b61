/*
 * Maps a one-byte register value through the Parameter's VIB multiplier. Decoding multiplies the
 * first data byte, and encoding divides and stores the result as a single raw byte.
 */
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    /// <summary>
    /// One unsigned 8 bit integer.
    /// </summary>
    /// <seealso cref="WmbusRegisterBuildInType{Byte}" />

    public abstract class WmbusRegisterByte : WmbusRegisterBuildInType<byte>
    {
        #region Overrides of WmbusRegister<byte>

        /// <summary>
        /// The bounds cover the whole byte range, so the inherited range check accepts every byte.
        /// </summary>
        public override byte MinValue
        {
            get { return byte.MinValue; }
        }

        public override byte MaxValue
        {
            get { return byte.MaxValue; }
        }

        public override byte OnDecode(Parameter parameter)
        {
            return (byte)(parameter.Data[0] * parameter.VIB.Multiplier);
        }

        protected override byte[] OnEncode(byte value)
        {
            // The quotient is cast to byte, so any fractional part is dropped before the byte is
            // stored.
            var v = (byte)(value / Parameter.VIB.Multiplier);
            var data = new byte[] { v };
            Parameter.Decode(data);
            return Parameter.Data;
        }

        #endregion
    }
}
