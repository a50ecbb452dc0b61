/*
 * Maps register 0x41 to DebugOptionsFlags, stored as a four-byte unsigned value.
 */
using System;
using System.Text;
using AT.Communication.Devices.Tcp.APT_VERTI_2.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers
{
    public class DebugOptions
        :
            Register<DebugOptionsFlags>
    {
        #region Overrides of Register<DebugOptionsFlags>

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override byte Length
        {
            get { return 4; }
            set { }
        }

        public override byte Number
        {
            get { return 0x41; }
        }

        protected override DebugOptionsFlags OnDecode(byte[] data)
        {
            // Shorter payloads are rejected; bytes past the fourth are ignored because reading
            // starts at offset 0 and takes four bytes.
            if (data.Length < 4)
                throw new ArgumentOutOfRangeException("data");
            return (DebugOptionsFlags) data.ToUInt32(0, true);
        }

        protected override byte[] OnEncode(DebugOptionsFlags value)
        {
            // Encodes the flags' underlying uint with the same endianness flag that OnDecode
            // passes.
            return ((uint) value).GetBytes(true);
        }

        #endregion
    }
}
