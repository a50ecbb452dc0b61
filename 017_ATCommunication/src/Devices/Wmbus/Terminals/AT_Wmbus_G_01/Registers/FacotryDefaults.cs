/*
 * Converts register 0, a 14-byte block of factory data, to and from Data.DefaultSettings. The
 * block holds a 32-bit number, a byte packing a weight flag with the year, a character, six bytes
 * of text, and two single-byte values.
 */
using System;using AT.Communication.Registers;using Apt.Utils.Conversion;using System.Text;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class FacotryDefaults : Register<Data.DefaultSettings>
    {
        public override byte Length
        {
            get { return 14; }
            set { }
        }

        public override byte Number
        {
            get { return 0; }
        }


        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Only a weight of exactly 0.1 sets the flag; any other weight encodes as clear and
        /// decodes as 0.01.
        /// </summary>
        private bool GetWeight(decimal weight)
        {
            return (weight == 0.1M);
        }
        private decimal GetWeight(byte val)
        {
            return (val & 0x80) > 0 ? 0.1M : 0.01M;
        }
        protected override Data.DefaultSettings OnDecode(byte[] data)
        {
            if ( data.Length < 14 )
            {
                throw new Exception("Invalid array length");
            }
            // The six text bytes are trimmed, so the space padding added by OnEncode disappears on
            // decode.
            return new Data.DefaultSettings
                   {
                       ManufacturerNumber = BitConverterExtension.ToUInt32(data, 0, true),
                       Weight             = GetWeight(data[4]),
                       ProductionYear     = (byte)(data[4] & 0x7F),
                       Manufacturer       = (char)data[5],
                       Type               = Encoding.UTF8.GetString(data, 6, 6).Trim(),
                       NozzleSpacing      = data[12],
                       Qmax               = (data[13] / 2.0M)
                   };
        }

        protected override byte[] OnEncode(Data.DefaultSettings value)
        {
            var data = new byte[14];
            BitConverterExtension.GetBytes(value.ManufacturerNumber, true,data, 0);
            data[4] = (byte)((value.ProductionYear & 0x7F) | (GetWeight(value.Weight) ? 0x80 : 0x00));
            data[5] = (byte)value.Manufacturer;
            // Type is padded with spaces to six characters; longer text throws.
            if ( value.Type.Length <= 6 )
            {
                Encoding.UTF8.GetBytes(value.Type.PadRight(6)).CopyTo(data, 6);
            }
            else
            {
                throw new Exception("Type is too long");
            }
            data[12] = value.NozzleSpacing;
            // Byte 13 counts halves: 25 decodes to 12.5, and 12.5 encodes back to 25.
            data[13] = (byte)(value.Qmax * 2);
            return data;
        }
    }
}
