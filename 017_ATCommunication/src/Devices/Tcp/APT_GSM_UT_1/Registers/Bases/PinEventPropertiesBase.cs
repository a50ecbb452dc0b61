/*
 * Maps the 35-byte properties register of one event pin, whose number subclasses supply, to
 * PinEventProperties and back. The layout is a 16-bit event code at 0, a config byte at 2 and a
 * 32-byte ASCII name at 3, and decode and encode use the same offsets and byte-order flag.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;
using System.Linq;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases
{
    /// <summary>
    /// Zdarzenia dla wejść zdarzeń.
    /// </summary>
    public abstract class PinEventPropertiesBase : Register<PinEventProperties>
    {
        protected abstract byte PinNumber { get; }

        public override byte Length
        {
            get { return 35; }
            set { }
        }

        protected override PinEventProperties OnDecode(byte[] data)
        {
            return new PinEventProperties()
                {
                    PinNumber = this.PinNumber,
                    EventCode = data.ToUInt16(0, false),
                    EventConfig = (EventConfigTypes)data[2],
                    EventName = data.ToAsciiString(3, 32)
                };
        }

        protected override byte[] OnEncode(PinEventProperties value)
        {
            byte[] data = new byte[35];
            value.EventCode.GetBytes(false, data, 0);
            data[2] = (byte)value.EventConfig;

            byte[] asciiName = value.EventName.GetBytes();
            // Names longer than 32 bytes are cut to 32. Shorter names leave the zero-filled tail
            // of the new array as padding.
            Array.Copy(asciiName, 0, data, 3, Math.Min(32, asciiName.Length));
            return data;
        }

        protected override void ValidateOnEncode(PinEventProperties value)
        {
            // Only non-ASCII characters are rejected here. Length is not checked because encoding
            // truncates, and a null value or null name passes.
            if (value != null && value.EventName != null)
            {
                foreach (char letter in value.EventName)
                {
                    if (letter >= 128)
                    {
                        throw new FormatException(String.Format("Invalid character: {0}", letter));
                    }
                }
            }
        }
    }
}
