/*
 * Decodes read-only register 25, eight single-byte counters, into a Data.ErrorsAndResetCounter;
 * encoding is refused with NotSupportedException.
 */
using AT.Communication.Registers;using System.Linq;using System.Text;using System.Threading.Tasks;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class ErrorsAndResetCounter : Register<Data.ErrorsAndResetCounter>
    {
        public override byte Number
        {
            get { return 25; }
        }

        public override byte Length
        {
            get { return 8; }
            // Setting Length has no effect; it always reports 8.
            set { }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        protected override Data.ErrorsAndResetCounter OnDecode(byte[] data)
        {
            // Each byte maps one-to-one, in order, to a constructor argument, so data must hold at
            // least eight bytes.
            return new Data.ErrorsAndResetCounter(data[0],
                                                  data[1],
                                                  data[2],
                                                  data[3],
                                                  data[4],
                                                  data[5],
                                                  data[6],
                                                  data[7]);
        }

        protected override byte[] OnEncode(Data.ErrorsAndResetCounter value)
        {
            // Throws on every call, in line with IsReadOnly being true.
            throw new System.NotSupportedException();
        }
    }

}
