/*
 * Decodes read-only register 8, a 16-bit unsigned count of whole days, into a TimeSpan; encoding
 * throws NotSupportedException.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks;using AT.Communication.Registers;using Apt.Utils.Conversion;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{    public class WorkTime : Register<TimeSpan>
    {
        public override byte Length
        {
            get { return 2; }
            set { }
        }

        public override byte Number
        {
            get { return 8; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        protected override TimeSpan OnDecode(byte[] data)
        {
            // The whole two-byte payload forms the count, so 365 decodes to 365 days and the
            // maximum, 65535, to 65535 days.
            var value = BitConverterExtension.ToUInt16(data, false);
            return TimeSpan.FromDays(value);
        }

        protected override byte[] OnEncode(TimeSpan value)
        {
            throw new NotSupportedException();
        }
    }
}
