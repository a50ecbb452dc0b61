using System;

using Apt.Utils.Conversion;

using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// ReverseVolume - shows cumulative backwards flow volume register. Register contains sum of liquid volume
    /// passed in the reverse direction with 0.1 l resolution and customer's display in 1/10,1/100,1/1000 units. Backwards flow register can be sent
    /// to addresses 5dh DIFE, 5fh VIFE. The register is read-only at all times.
    /// </summary>
    public class ReverseVolume : IRegister {
        /// <inheritdoc />
        int IRegister.DataLength
        {
            // Four bytes hold an unsigned cumulative volume.
            get { return 4; }
        }
        /// <inheritdoc />
        Register IRegister.Register
        {
            get { return Register.ReverseVolume; }
        }
        /// <summary>
        /// Reverse volume in 0.1 units
        /// </summary>
        public uint Value { get; }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value">Reverse volume in 0.1 units</param>
        public ReverseVolume(uint value)
        {
            this.Value = value;
        }
        /// <summary>
        /// Decode register from bytes
        /// </summary>
        /// <param name="encodedData">source of data</param>
        /// <param name="index">starting index</param>
        /// <returns>created register</returns>
        public static ReverseVolume Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // The throwaway instance only supplies DataLength (4). Index plus four must fit, and a
            // negative index is rejected.
            if (index < 0 || encodedData.Length < index + ((IRegister)(new ReverseVolume(0))).DataLength)
                throw new ArgumentException(nameof(index));

            // The raw device count is kept unscaled. With the 0.1 resolution from the summary, a
            // raw 1234 means 123.4, and conversion is left to the caller.
            return new ReverseVolume(encodedData.ToUInt32(index, true));
        }

        /// <inheritdoc />
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + ((IRegister)this).DataLength)
                throw new ArgumentException(nameof(index));
            // This uses the same byte-order flag as Decode, so a written value reads back
            // unchanged.
            this.Value.GetBytes(true, destination, index);
        }
    }
}
