using System;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    /// <summary>
    /// Provides abilities to work with radio link parameters
    /// </summary>
    public class RadioLinkConfig:Register<RadioLinkParams>
    {
        #region Overrides of RegisterBase<RadioLinkParams>

        /// <summary>
        /// Indicates whether the register is read only
        /// </summary>
        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Length of the register data
        /// </summary>
        public override byte Length
        {
            // Layout: bytes 0-3 to-meter frequency, 4-7 from-meter frequency, 8 signed output
            // power, 9 squelch, 10-31 reserved.
            get { return 32; }

            // ReSharper disable once ValueParameterNotUsed
            set { }
        }

        /// <summary>
        /// Register number
        /// </summary>
        public override byte Number
        {
            get { return 0x25; }
        }

        /// <summary>
        /// Executes processing on decoding
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>
        /// decoded value
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">data</exception>
        protected override RadioLinkParams OnDecode(Byte[] data)
        {
            if (data.Length < Length)
                throw new ArgumentOutOfRangeException("data");

            var toMeterFrequency = data.ToUInt32(0, true);
            var fromMeterFrequency = data.ToUInt32(4, true);
            // Output power is signed, e.g. 0xF6 reads as -10.
            var outputPower = (sbyte) data[8];
            var squelch = data[9];
            var reserved = new Byte[22];
            // The 22 reserved bytes are kept so that writing the value back returns them
            // unchanged.
            Array.Copy(data, 10, reserved, 0, 22);

            return new RadioLinkParams(toMeterFrequency, fromMeterFrequency, outputPower, squelch, reserved);
        }

        /// <summary>
        /// Executes processing on encoding
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// encoded byte array
        /// </returns>
        protected override Byte[] OnEncode(RadioLinkParams value)
        {
            var result = new Byte[Length];
            Array.Copy(BitConverterExtension.GetBytes(value.ToMeterFrequency, true), 0, result, 0, 4);
            Array.Copy(BitConverterExtension.GetBytes(value.FromMeterFrequency, true), 0, result, 4, 4);
            result[8] = (Byte)value.OutputPower;
            result[9] = value.Squelech;
            // Reserved must hold at least 22 bytes (Length - 10); a shorter or null array makes
            // Array.Copy throw.
            Array.Copy(value.Reserved, 0, result, 10, Length - 10);
            return result;
        }

        /// <summary>
        /// Advanced validation while encoding
        /// </summary>
        /// <param name="value">The value.</param>
        protected override void ValidateOnEncode(RadioLinkParams value)
        {
           
        }

        #endregion
    }
}
