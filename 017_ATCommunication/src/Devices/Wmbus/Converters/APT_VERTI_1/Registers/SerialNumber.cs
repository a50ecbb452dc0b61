using AT.Conversion;
namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    using System;
    using AT.Communication.Registers;

    #region Using Directives

    #endregion
    /// <summary>
    /// Serial number register
    /// </summary>
    public class SerialNumber : RegisterUInt32
    {
        #region Overrides of RegisterBase<uint>
        /// <summary>
        /// Indicates whether base class data for register is Big endian or LittleEndian
        /// </summary>
        public override Boolean IsLittleEndian
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates whether the register is read only
        /// </summary>
        public override Boolean IsReadOnly 
        { 
            get { return true; } 
        }

        /// <summary>
        /// Register number
        /// </summary>
        public override Byte Number 
        { 
            get { return 0x03; } 
        }

        /// <summary>
        /// Executes processing on decoding
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>
        /// decoded value
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">data</exception>
        protected override uint OnDecode(byte[] data)
        {
            if (data.Length < Length)
                throw new ArgumentOutOfRangeException("data");
            // The number is stored as BCD, two decimal digits per byte.
            return Bcd.ToUInt32(data, Length, IsLittleEndian);
        }

        /// <summary>
        /// Executes processing on encoding
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// encoded byte array
        /// </returns>
        protected override Byte[] OnEncode(UInt32 value)
        {
            return Bcd.GetBytes(value, IsLittleEndian, Length);
        }

        #endregion
        /// <summary>
        /// Advanced validation while encoding
        /// </summary>
        /// <param name="value">The value.</param>
        protected override void ValidateOnEncode(UInt32 value)
        {
            // At most eight decimal digits, so 99999999 is the largest value accepted. The range
            // check runs before the base validation.
            if (value>=100000000)
                throw new ArgumentOutOfRangeException("value");
            base.ValidateOnEncode(value);
        }
    }
}
