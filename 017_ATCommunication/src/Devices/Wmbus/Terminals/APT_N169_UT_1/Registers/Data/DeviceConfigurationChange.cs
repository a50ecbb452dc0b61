/*
 * Decodes a 12-byte event record into three 3-byte clock stamps and three count bytes. Decode
 * reads the device's current date from the provider and passes it as the base for each RtcClock3B.
 * ToString prints all six values and uses an empty string for any stamp that has not been decoded
 * yet.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
    public class DeviceConfigurationChange : EventDataBase
    {
		public RtcClock3B LastOccurence1;
        public RtcClock3B LastOccurence2;
        public RtcClock3B LastOccurence3;
		public byte Count1;
		public byte Count2;
		public byte Count3;

		internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException("deviceDateTimeProvider");
            }

            // The device date is read once, so all three stamps share the same base.
            DateTime? baseDateTime = deviceDateTimeProvider.DateAndTime;

			LastOccurence1 = new RtcClock3B(baseDateTime, 0, encodedData);
            LastOccurence2 = new RtcClock3B(baseDateTime, 3, encodedData);
            LastOccurence3 = new RtcClock3B(baseDateTime, 6, encodedData);
			// The counts follow the three stamps at bytes 9 to 11. An array shorter than 12 bytes
			// makes at least one of these reads throw IndexOutOfRangeException.
			Count1 = encodedData[9];
			Count2 = encodedData[10];
			Count3 = encodedData[11];

        }

        public override string ToString()
        {
			return
                string.Format(
				"last 1: {0}, last 2: {1},  last 3: {2}, count 1: {3}, count 2: {4}, count 3: {5}",
					LastOccurence1 != null ? LastOccurence1.ToString() : string.Empty,
					LastOccurence2 != null ? LastOccurence2.ToString() : string.Empty,
					LastOccurence3 != null ? LastOccurence3.ToString() : string.Empty,
					Count1, Count2, Count3
					);
        }
    }
}
