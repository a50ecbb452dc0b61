/*
 * Maps the read-only, 8-byte register 33 to a radio state: a 16-bit word at offset 0, single bytes
 * at 2 and 3, and a 16-bit word at 4. Decoding ignores bytes 6 and 7, and encoding leaves them
 * zero.
 */
using AT.Communication.Registers;
using AT.Conversion;
using AT.Core;
using System;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    public class RadioState : Register<Structs.RadioState>
    {
        #region Properties - Overrides

        public sealed override byte Length
        {
            set { }
            get { return 8; }
        }
        public sealed override bool IsReadOnly
        {
            get { return true; }
        }
        public sealed override byte Number
        {
            get { return 33; }
        }

        #endregion

        #region Methods
        
        protected override Structs.RadioState OnDecode(byte[] data)
        {
            if (data.Length < Length)
            {
                throw new ArgumentOutOfRangeException(nameof(data));
            }
            // Each field is read from a fixed offset, with the same byte-order flag used when
            // encoding below.
            return new Structs.RadioState(
                data.ToUInt16(0, true),
                data[2],
                data[3],
                data.ToUInt16(4, true));
        }

        protected override byte[] OnEncode(Structs.RadioState value)
        {
            // 8 matches Length, which leaves room for the word at offset 4 plus two spare zero
            // bytes.
            var buffer = new byte[8];
            value.AfcRead.GetBytes(true, buffer, 0);
            buffer[2] = value.Temperature;
            buffer[3] = value.OpMode;
            value.IrqFlags.GetBytes(true, buffer, 4);
            return buffer;
        }

        #endregion
    }
}
