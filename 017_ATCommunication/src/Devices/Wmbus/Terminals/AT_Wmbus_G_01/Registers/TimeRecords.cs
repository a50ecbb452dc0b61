/*
 * Decodes register 10, six bytes of time counters, into a Data.TimeRecords made of spans plus two
 * raw bytes; encoding is not supported.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks;using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data;using AT.Communication.Registers;using Apt.Utils.Conversion;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{    public class TimeRecords : Register<Data.TimeRecords>
    {
        public override byte Length
        {
            get { return 6; }
            // Length assignments are ignored; the payload is always six bytes.
            set { }
        }

        public override byte Number
        {
            get { return 10; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The word at offset 0 counts whole days, and the words at offsets 2, 4 and 6 count
        /// minutes; the six-byte payload has no word at offset 6, which then reads as zero.
        /// </summary>
        protected override Data.TimeRecords OnDecode(byte[] data)
        {
            // Example: a first word of 3 becomes three days, and a second word of 90 becomes 90
            // minutes.
            var days  = BitConverterExtension.ToUInt16(data, 0, false);
            var day1 = BitConverterExtension.ToUInt16(data, 2, false);
            var timeSt = BitConverterExtension.ToUInt16(data, 4, false);
            var timeBlk = data.Length >= 8 ? BitConverterExtension.ToUInt16(data, 6, false) : (ushort)0;
            // These are the same bytes 4 and 5 that form timeSt, read again individually.
            var calibration = data[4];
            var total = data[5];

            return new Data.TimeRecords(TimeSpan.FromDays(days),
                                        TimeSpan.FromMinutes(day1),
                                        TimeSpan.FromMinutes(timeSt),
                                        TimeSpan.FromMinutes(timeBlk),
                                        calibration,
                                        total);
        }

        protected override byte[] OnEncode(Data.TimeRecords value)
        {
            // Always throws NotSupportedException; values come only from OnDecode.
            throw new NotSupportedException();
        }

    }
}
