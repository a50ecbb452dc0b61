/*
 * Decodes read-only register 7 into a collection of EventCodes flags; encoding throws
 * NotSupportedException.
 */
using AT.Communication.Registers;using Apt.Utils;using Apt.Utils.Conversion;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class DeviceStatus : Register<ICollection<EventCodes>>
    {
        public override byte Length
        {
            get { return 2; }
            // Length ignores assignments and stays 2.
            set { }
        }

        public override byte Number
        {
            get { return 7; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        protected override ICollection<EventCodes> OnDecode(byte[] data)
        {
            // Only byte 0 is expanded into flags; the second byte of the two-byte register is not
            // read.
            return EnumExtensionT<EventCodes>.GetValues(data[0]).ToList();
        }

        protected override byte[] OnEncode(ICollection<EventCodes> value)
        {
            throw new System.NotSupportedException();
        }
    }
}
