/*
 * Converts the 8-byte, read-only register 34 to and from a battery state. Decoding reads a 16-bit
 * word at offset 0, a signed 16-bit word at 2, a 16-bit word at 4, an operating-state byte at 6
 * and a level byte at 7. Encoding writes the same five fields to the same offsets with the same
 * byte-order flag. Before encoding, validation rejects any level above 100.
 */
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs;
using AT.Communication.Registers;
using AT.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    public class BatteryState : Register<Structs.BatteryState>
    {
        #region Properties - Overrides

        /// <summary>
        /// The setter discards assignments, so the length stays 8 whatever a caller or the base
        /// class writes.
        /// </summary>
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
            get { return 34; }
        }

        #endregion

        #region Methods

        protected override Structs.BatteryState OnDecode(byte[] data)
        {
            // Shorter input throws; longer input is accepted and any bytes after offset 7 are
            // ignored.
            if (data.Length < 8)
            {
                throw new ArgumentOutOfRangeException(nameof(data));
            }
            return new Structs.BatteryState(
                data.ToUInt16(0, true),
                data.ToInt16(2, true),
                data.ToUInt16(4, true),
                (Enums.BatteryStates)data[6],
                data[7]);
        }

        protected override byte[] OnEncode(Structs.BatteryState value)
        {
            var buffer = new byte[Length];
            value.Voltage.GetBytes(true, buffer, 0);
            ((ushort)value.Temperature).GetBytes(true, buffer, 2);
            value.Cycles.GetBytes(true, buffer, 4);
            buffer[6] = (byte)value.OperatingState;
            buffer[7] = value.Level;
            return buffer;
        }

        protected override void ValidateOnEncode(Structs.BatteryState value)
        {
            // Level is the only field checked here: 100 passes and 101 throws.
            if (value.Level > 100)
            {
                throw new ArgumentOutOfRangeException(nameof(value), $"{nameof(value.Level)} cannot be greater than {100}");
            }
        }
        #endregion
    }
}
