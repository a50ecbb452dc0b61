/*
 * Maps the read-only 8-byte battery register, number 34, to and from a Strs.BatteryState. The
 * layout is voltage, signed temperature and cycle count as 16-bit words at offsets 0, 2 and 4,
 * then the operating-state byte at 6 and the level byte at 7. OnDecode and OnEncode pass the same
 * byte-order flag for every word, so a value survives a round trip.
 */
using System;

using AT.Communication.Registers;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;
using Apt.Utils.Conversion;

using Strs = AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    /// <summary>
    /// Represents battery state register (R 34 8).
    /// </summary>
    public class BatteryState : Register<Strs.BatteryState>
    {
        /// <summary>
        /// <see cref="IRegister.IsReadOnly"/>.
        /// </summary>
        public override bool IsReadOnly => true;

        /// <summary>
        /// <see cref="IRegister.Length"/>.
        /// </summary>
        public override byte Length
        {
            // The size is fixed at 8, and the setter drops any value assigned to it.
            get { return 8; }
            set {}
        }

        /// <summary>
        /// <see cref="IRegister.Number"/>.
        /// </summary>
        public override byte Number
        {
            get { return 34; }
        }

        /// <summary>
        /// <see cref="Register{T}.OnDecode(byte[])"/>.
        /// </summary>
        protected override Strs.BatteryState OnDecode(byte[] data)
        {
            // Shorter input throws; bytes beyond the eighth are ignored.
            if (data.Length < 8)
                throw new ArgumentOutOfRangeException(nameof(data));

            return new Strs.BatteryState(BitConverterExtension.ToUInt16(data, 0, true),
                BitConverterExtension.ToInt16(data, 2, true),
                BitConverterExtension.ToUInt16(data, 4, true), (BatteryStates)data[6],data[7]);
        }

        /// <summary>
        /// <see cref="Register{T}.OnEncode(T)"/>.
        /// </summary>
        protected override byte[] OnEncode(Strs.BatteryState value)
        {
            var bytes = new byte[Length];
            BitConverterExtension.GetBytes(value.Voltage, true, bytes, 0);
            // The unchecked cast keeps the two's-complement bits of a negative temperature. For
            // example, -5 is written as 0xFFFB, and ToInt16 in OnDecode turns that back into -5.
            BitConverterExtension.GetBytes(unchecked((ushort) value.Temperature), true, bytes, 2);
            BitConverterExtension.GetBytes(value.Cycles, true, bytes, 4);
            bytes[6] = (byte) value.OperatingState;
            bytes[7] = value.Level;
            return bytes;
        }

        /// <summary>
        /// <see cref="Register{T}.ValidateOnEncode(T)"/>.
        /// </summary>
        protected override void ValidateOnEncode(Strs.BatteryState value)
        {
            // Levels 0 to 100 pass; 101 and above throw before any bytes are written.
            if (value.Level > 100)
                throw new ArgumentOutOfRangeException(nameof(value), $"{nameof(value.Level)} cannot be greater than {(byte)100}");
        }
    }
}
