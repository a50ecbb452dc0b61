/*
 * Decodes a 10-byte event record. It reads first and last 3-byte clock stamps based on the
 * device's current date, a count at index 6, a 16-bit register address from indexes 7 and 8, and a
 * register value at index 9. A null date provider throws ArgumentNullException before any field is
 * changed, and an array shorter than 10 bytes fails while reading.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
    public class IncorrectProcesorRegistryValue : EventDataBase
    {
        public RtcClock3B FirstOccurence;
        public RtcClock3B LastOccurence;
        public byte Count;
        public ushort RegistryAddress;
        public byte RegistryValue;

        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {

            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException("deviceDateTimeProvider");
            }

            DateTime? baseDateTime = deviceDateTimeProvider.DateAndTime;
            FirstOccurence = new RtcClock3B(baseDateTime, 0, encodedData);
            LastOccurence = new RtcClock3B(baseDateTime, 3, encodedData);
            Count = encodedData[6];
            RegistryAddress = encodedData.ToUInt16(7, true);
            RegistryValue = encodedData[9];

        }
    }
}
