/*
 * Packs three signed 16-bit readings, current, average and maximum, into register 9's fixed six
 * bytes and unpacks them again.
 */
using System.Linq;
using System.Text;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class DeviceCurrents : Register<Data.DeviceCurrents>
    {
		#region Overrides of Register

        /// <summary>
        /// Fixed at six bytes, two per reading; the empty setter ignores any length assigned from
        /// outside.
        /// </summary>
        public override byte Length 
        { 
            get
            {
                return 6;
            }
            set
            {
            }
        }

        public override byte Number
        {
            get { return 9; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Reads offsets 0, 2 and 4 with false as the byte-order flag. OnEncode writes the same
        /// offsets with the same flag, so a decoded value encodes back to the same bytes.
        /// </summary>
        protected override Data.DeviceCurrents OnDecode(byte[] data)
        {
            return new Data.DeviceCurrents
            {
                Current = BitConverterExtension.ToInt16(data, 0, false),
                Average = BitConverterExtension.ToInt16(data, 2, false),
                Max = BitConverterExtension.ToInt16(data, 4, false)
            };
        }

        protected override byte[] OnEncode(Data.DeviceCurrents value)
        {
			byte[] result = new byte[6];
            BitConverterExtension.GetBytes(value.Current, false, result, 0);
            BitConverterExtension.GetBytes(value.Average, false, result, 2);
            BitConverterExtension.GetBytes(value.Max, false, result, 4);
			return result;
		}
		#endregion
	}
}
