using System;

using Apt.Utils.Conversion;

using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using AT.Communication.Devices.MiveTro.Enums;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// SettingsNumber - amount of settings in MUC memory.
    /// </summary>
    public class SettingsNumber : IRegister {
        /// <inheritdoc />
        int IRegister.DataLength
        {
            // Two bytes: a 14-bit count and a 2-bit type in the top bits of byte index + 1.
            get { return 2; }
        }
        /// <inheritdoc />
        Register IRegister.Register
        {
            get { return Register.SettingsNumber; }
        }
        /// <summary>
        /// Indicates agregated values in the equipment data
        /// </summary>
        public SettingsNumberType SettingsNumberType { get; }
        /// <summary>
        /// How many settings does the MUC memory have
        /// </summary>
        public ushort Value { get; }


        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="settingsNumberType">Indicates agregated values in the equipment data</param>
        /// <param name="value">How many settings does the MUC memory have</param>
        public SettingsNumber(SettingsNumberType settingsNumberType, ushort value)
        {
            this.SettingsNumberType = settingsNumberType;
            this.Value = value;
        }
        /// <summary>
        /// Decode register from bytes
        /// </summary>
        /// <param name="encodedData">source of data</param>
        /// <param name="index">starting index</param>
        /// <returns>created register</returns>
        public static SettingsNumber Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // The throwaway instance only supplies DataLength (2). Index plus two must fit, and a
            // negative index is rejected.
            if (index < 0 || encodedData.Length < index + ((IRegister)(new SettingsNumber(default(SettingsNumberType), 0))).DataLength)
                throw new ArgumentException(nameof(index));

            // The type comes from the top two bits of byte index + 1, and the 0x3FFF mask keeps
            // the count to 0 to 16383. The two refer to the same bits only when the true flag
            // places byte index + 1 in the high half.
            return new SettingsNumber((SettingsNumberType)(encodedData[index + 1] >> 6), (ushort)(encodedData.ToUInt16(index, true) & 0b0011111111111111));
        }

        /// <inheritdoc />
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + ((IRegister)this).DataLength)
                throw new ArgumentException(nameof(index));
            // Value is not masked here. Decode keeps only 14 bits, so only counts from 0 to 16383
            // come back unchanged.
            this.Value.GetBytes(true, destination, index);
            // The type is shifted into bits 6 and 7, so only type values 0 to 3 fit. Higher bits
            // drop in the byte cast.
            var bit = (byte)((byte)this.SettingsNumberType << 6);
            // OR rather than assignment keeps the count bits GetBytes wrote into this byte. This
            // line must run after GetBytes, which would otherwise overwrite the type.
            destination[index + 1] |= bit;
        }
    }
}
