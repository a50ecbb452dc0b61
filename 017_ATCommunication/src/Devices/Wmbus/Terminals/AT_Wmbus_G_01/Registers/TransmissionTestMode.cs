/*
 * Converts register 23 to and from Data.TransmissionTestMode. Decoding reads three 16-bit words at
 * offsets 0, 2 and 4. Encoding checks Tt, Tcnt and Td against the bounds, writes them as 16-bit
 * words at the same offsets, and leaves the rest of the 58-byte buffer zero.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks;using AT.Communication.Registers;using Apt.Utils.Conversion;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class TransmissionTestMode : Register<Data.TransmissionTestMode>
    {
        /// <summary>
        /// Upper bounds, created anew on each read, with constructor arguments 120, 65535 and 999.
        /// </summary>
        public Data.TransmissionTestMode MaxValue
        {
            get { return new Data.TransmissionTestMode(120, 65535, 999); }
        }

        /// <summary>
        /// Lower bounds, with constructor arguments 2, 0 and 1.
        /// </summary>
        public Data.TransmissionTestMode MinValue
        {
            get { return new Data.TransmissionTestMode(2,0,1); }
        }

        public override byte Number
        {
            get { return 23; }
        }

        public override byte Length
        {
            get { return 58; }
            set { }
        }

        public override bool IsReadOnly
        {
             get { return false; }
        }

        /// <summary>
        /// No bounds are applied when decoding; the three words go to the constructor in the order
        /// read.
        /// </summary>
        protected override Data.TransmissionTestMode OnDecode(byte[] data)
        {
            var tt = BitConverterExtension.ToUInt16(data, 0, false);
            var tst = BitConverterExtension.ToUInt16(data, 2, false);
            var tcnt = BitConverterExtension.ToUInt16(data, 4, false);

            return new Data.TransmissionTestMode(tt,tst,tcnt);

        }

        protected override byte[] OnEncode(Data.TransmissionTestMode value)
        {
            if ( value == null )
            {
                throw new ArgumentNullException("value");
            }

            // Checks run Tt, then Tcnt, then Td, and the first field out of bounds throws
            // ArgumentException naming its range.
            if ( value.Tt > MaxValue.Tt || value.Tt < MinValue.Tt)
            {
                throw new ArgumentException(string.Format("Tt is out of range <{0}, {1}>", MinValue.Tt, MaxValue.Tt));
            }

            if ( value.Tcnt > MaxValue.Tcnt || value.Tcnt < MinValue.Tcnt)
            {
                throw new ArgumentException(string.Format("Tcnt is out of range <{0}, {1}>", MinValue.Tcnt, MaxValue.Tcnt));
            }

            if ( value.Td > MaxValue.Td || value.Td < MinValue.Td)
            {
                throw new ArgumentException(string.Format("Td is out of range <{0}, {1}>", MinValue.Td, MaxValue.Td));
            }

            var settings = new byte[Length];
            BitConverterExtension.GetBytes((short)value.Tt, false, settings, 0);
            BitConverterExtension.GetBytes((short)value.Tcnt, false, settings, 2);
            BitConverterExtension.GetBytes((short)value.Td, false, settings, 4);


            return settings;
        }
    }
}
