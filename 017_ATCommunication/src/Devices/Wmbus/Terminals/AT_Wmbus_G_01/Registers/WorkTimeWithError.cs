/*
 * Decodes read-only register 9, a 16-bit unsigned count of minutes, into a TimeSpan; encoding
 * throws NotSupportedException.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks;using AT.Communication.Registers;using Apt.Utils.Conversion;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{    public class WorkTimeWithError : Register<TimeSpan>
    {
        public override byte Length
        {
            get { return 2; }
            set { }
        }

        public override byte Number
        {
            get { return 9; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        protected override TimeSpan OnDecode(byte[] data)
        {
            // The whole two-byte payload is the count: 90 becomes 1 hour 30 minutes, and 65535
            // about 45.5 days.
            var value = BitConverterExtension.ToUInt16(data, false);
            return TimeSpan.FromMinutes(value);
        }

        protected override byte[] OnEncode(TimeSpan value)
        {
            throw new NotSupportedException();
        }
    }
}
