/*
 * Declares register 22 as a writable unsigned 16-bit value limited to 120 through 900, with
 * IsLittleEndian false. It also redeclares Value with a protected setter; the rest of its handling
 * is inherited from RegisterUInt16.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks;using AT.Communication.Registers;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class SynchronousFramesPeriod : RegisterUInt16
    {
        public override ushort Value { get; protected set; }

        public override ushort MinValue
        {
            get { return 120; }
        }

        public override ushort MaxValue
        {
            get { return 900; }
        }
        public override bool IsLittleEndian
        {
            get { return false; }
        }

        public override byte Number
        {
            get { return 22; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }
    }
}
