/*
 * Converts the 7-byte writable register 163 to and from Data.CfgClock. Bytes 0–3 hold second,
 * minute, hour and day in BCD. Byte 4 packs a BCD month in its low 5 bits and an ISO-8601 day of
 * week in its top 3 bits. Byte 5 is the BCD year minus 2000, and byte 6 carries flags: 0x10 for
 * ActivateTimeChange and 0x04 for SummerTime. Decode and encode use the same layout, so a decoded
 * value can be written back unchanged.
 */
using System;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using Clock = AT.Communication.Devices.Wmbus.Terminals.Models.Clock;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    public class CfgClock : Register<Data.CfgClock>
    {
        public override byte Length
        {
            get { return 7; }
            set { }
        }

        public override byte Number
        {
            get { return 163; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override Data.CfgClock OnDecode(byte[] data)
        {
            int second = Bcd.ToInt32(data[0]);
            int minute = Bcd.ToInt32(data[1]);
            int hour = Bcd.ToInt32(data[2]);
            int day = Bcd.ToInt32(data[3]);
            // Example: 0x72 gives month 0x12, which is BCD 12, from the low bits, and day of week
            // 0x60>>5 = 3 from the top bits.
            int month = Bcd.ToInt32((byte) (data[4] & 0x1f));
            int dayOfWeek = (byte) ((data[4] & 0xe0) >> 5);
            // Only two BCD digits are stored, so the decoded year always falls in 2000–2099.
            int year = Bcd.ToInt32(data[5]) + 2000;
            var registerValue = new Data.CfgClock()
            {
                Clock = new Clock()
                {
                    DateAndTime = new DateTime(year, month, day, hour, minute, second),
                    DayOfWeek = DayOfWeekConverter.ToDayOfWeek((DayOfWeekIso8601)dayOfWeek)
                },
                ActivateTimeChange = ((data[6] & 0x10) > 0),
                SummerTime = ((data[6] & 0x04) > 0),
            };
            return registerValue;
        }

        protected override byte[] OnEncode(Data.CfgClock value)
        {
            var encodedData = new byte[7];
            // When SaveSystemTime is set, the host's local time at the moment of encoding is
            // written and Clock is ignored. Otherwise Clock must not be null.
            DateTime dateTimeToWrite = value.SaveSystemTime ? DateTime.Now : value.Clock.DateAndTime;
            encodedData[0] = Bcd.GetByte(dateTimeToWrite.Second);
            encodedData[1] = Bcd.GetByte(dateTimeToWrite.Minute);
            encodedData[2] = Bcd.GetByte(dateTimeToWrite.Hour);
            encodedData[3] = Bcd.GetByte(dateTimeToWrite.Day);
            // The & 0x1f keeps the BCD month from spilling into the day-of-week bits, mirroring
            // the masks used in OnDecode.
            encodedData[4] = (byte) ((Bcd.GetByte(dateTimeToWrite.Month) & 0x1f) |
                                     ((byte)DayOfWeekConverter.ToToDayOfWeekIso8601(dateTimeToWrite.DayOfWeek) << 5));
            // Years outside 2000–2099 do not fit two BCD digits.
            encodedData[5] = Bcd.GetByte(dateTimeToWrite.Year - 2000);
            encodedData[6] = (byte) ((value.ActivateTimeChange ? 0x10 : 0x00) | (value.SummerTime ? 0x04 : 0x00));
            return encodedData;
        }
    }
}
