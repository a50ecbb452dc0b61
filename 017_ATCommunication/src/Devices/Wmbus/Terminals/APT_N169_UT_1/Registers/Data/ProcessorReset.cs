/*
 * Decodes an 11-byte processor reset record. Bytes 0 to 5 hold the first and last clock stamps,
 * bytes 6 to 9 hold a 4-byte EeReset block, and byte 10 holds a program position. The EeReset
 * instance is created once and is readonly, so each Decode overwrites its counters in place. Only
 * this assembly can construct the class, and ToString leaves out ProgramPosition.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
    public class ProcessorReset : EventDataBase
    {
		public readonly EeReset EeReset = new EeReset();
		public RtcClock3B FirstOccurence;
		public RtcClock3B LastOccurence;
		public byte ProgramPosition;

        internal ProcessorReset()
        {
        }

        public override string ToString()
        {
            return string.Format("first: {0}, last: {1}, {2}",
                FirstOccurence != null ? FirstOccurence.ToString() : string.Empty,
                LastOccurence != null ? LastOccurence.ToString() : string.Empty,
				EeReset != null ? EeReset.ToString() : string.Empty);
        }

        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException("deviceDateTimeProvider");
            }

            DateTime? baseDateTime = deviceDateTimeProvider.DateAndTime;
            this.FirstOccurence = new RtcClock3B(baseDateTime, 0, encodedData);
            this.LastOccurence = new RtcClock3B(baseDateTime, 3, encodedData);
            // Hands bytes 6 to 9 to EeReset, which reads indexes 0 to 3 of the sub-array it
            // receives. Its AllResets later becomes the event count.
            this.EeReset.Decode(encodedData.GetSubArray(6, 4));
            this.ProgramPosition = encodedData[10];
        }
    }
}
