/*
 * Writable one-byte register 15 mapping a frame power byte to FramePowerTypes. Decoding knows
 * three byte codes and reports anything else as OutOfRange. Encoding accepts Low, Normal and High
 * and rejects everything else, including OutOfRange.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class WmbusFramePower : Register<FramePowerTypes>
    {
        /// <summary>
        /// MinValue and MaxValue span Low to Normal, while OnEncode also accepts High.
        /// </summary>
        public FramePowerTypes MaxValue
        {
            get { return FramePowerTypes.Normal; }
        }

        public FramePowerTypes MinValue
        {
            get { return FramePowerTypes.Low; }
        }

        public FramePowerTypes DefaultValue
        {
            get { return FramePowerTypes.Low; }
        }

        public override byte Length
        {
            get
            {
                return 1;
            }
            set
            {
            }
        }

        public override byte Number
        {
            get
            {
                return 15;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        protected override FramePowerTypes OnDecode(byte[] data)
        {
            switch (data[0])
            {
                case 0x08:
                    return FramePowerTypes.Low;
                case 0x28:
                    return FramePowerTypes.Normal;
                case 0x3F:
                    return FramePowerTypes.High;
                default:
                    // Unknown bytes are not an error here. They decode to OutOfRange, which
                    // OnEncode refuses to write back.
                    return FramePowerTypes.OutOfRange;
            }
        }

        protected override byte[] OnEncode(FramePowerTypes value)
        {
            switch (value)
            {
                case FramePowerTypes.Low:
                case FramePowerTypes.Normal:
                case FramePowerTypes.High:
                    // Writes the enum member's underlying numeric value as the byte, so the
                    // written value comes from the FramePowerTypes definition, not from the decode
                    // table above.
                    return new[] { (byte)value };
            }
            throw new ArgumentOutOfRangeException("value",
                string.Format("Can't write value other than: {0}, {1}, {2}", FramePowerTypes.Low,
                    FramePowerTypes.Normal, FramePowerTypes.High));
        }
    }
}
