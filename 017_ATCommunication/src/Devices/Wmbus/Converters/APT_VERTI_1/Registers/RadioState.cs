using Apt.Utils.Conversion;
namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    using System;

    using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs;
    using AT.Communication.Registers;

    #region Using Directives

    #endregion

    /// <summary>
    /// Provides abilities to work with radio state data
    /// </summary>
    public class RadioState : Register<Structs.RadioState>
    {

        /// <summary>
        /// Indicates whether the register is read only
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Length of the register data
        /// </summary>
        public override byte Length
        {
            get
            {
                // Layout: bytes 0-1 AFC reading, 2 temperature, 3 op mode, 4-5 IRQ flags. Bytes
                // 6-7 are neither read nor written.
                return 8;
            }

            // ReSharper disable once ValueParameterNotUsed
            set { }
        }

        /// <summary>
        /// Register number
        /// </summary>
        public override byte Number
        {
            get { return 0x21; }
        }

        #region Overrides of RegisterBase<RadioState>

        /// <summary>
        /// Executes processing on decoding
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>
        /// decoded value
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">data</exception>
        protected override Structs.RadioState OnDecode(byte[] data)
        {
            if (data.Length < Length)
                throw new ArgumentOutOfRangeException("data");
            return new Structs.RadioState(BitConverterExtension.ToUInt16(data, 0, true), data[2], data[3], BitConverterExtension.ToUInt16(data, 4, true));
        }

        /// <summary>
        /// Executes processing on encoding
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// encoded byte array
        /// </returns>
        protected override byte[] OnEncode(Structs.RadioState value)
        {
            // The literal 8 matches Length, so bytes 6-7 go out as zero.
            var result = new byte[8];
            value.AfcRead.GetBytes(true, result, 0);
            result[2] = value.Temperature;
            result[3] = value.OpMode;
            value.IrqFlags.GetBytes(true, result, 4);
            return result;
        }

        #endregion
    }
}
