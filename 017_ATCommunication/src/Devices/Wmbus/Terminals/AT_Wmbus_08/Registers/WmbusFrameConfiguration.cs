/*
 * Writable 15-byte register 17 holding a list of byte entries. FrameConfigurationHelper converts
 * it in both directions using the fixed length.
 */
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class WmbusFrameConfiguration : Register<IList<byte>>
    {
        public override byte Length
        {
            get
            {
                return 15;
            }
            set
            {
            }
        }

        public override byte Number
        {
            get
            {
                return 17;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Fixed at 255 and given only to the encoder; decoding receives just the data and the
        /// length.
        /// </summary>
        public byte NoRegisterValue
        {
            get { return 255; }
        }

        protected override byte[] OnEncode(IList<byte> value)
        {
            return FrameConfigurationHelper.Encode(value, Length, NoRegisterValue);
        }

        protected override IList<byte> OnDecode(byte[] data)
        {
            return FrameConfigurationHelper.Decode(data, Length);
        }
    }
}
