namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    using System;

    using AT.Communication.Protocols.Wmbus.Parameters.Data;
    using Apt.Utils.Conversion;
    using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;
    using AT.Communication.Devices.Wmbus.Terminals.Models;
    using AT.Models.Parameters;
    using AT.Communication.Registers;
    using DateTime = System.DateTime;

    /// <summary>
    /// Clock register.
    /// </summary>
    public class CfgClock : Register<Data.CfgClock>
    {
        #region IRegister properties

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public override byte Length
        {
            get
            {
                return 7;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets the register number.
        /// </summary>
        /// <value>
        /// The register number.
        /// </value>
        public override byte Number
        {
            get
            {
                return 0xA3;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Called when [decode].
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>decoded value</returns>
        protected override Data.CfgClock OnDecode(byte[] data)
        {
            int second = Bcd.ToInt32(data[0]);
            int minute = Bcd.ToInt32(data[1]);
            int hour = Bcd.ToInt32(data[2]);
            int day = Bcd.ToInt32(data[3]);
            // Byte 4 holds the BCD month in its low 5 bits and the ISO weekday in its top 3 bits.
            int month = Bcd.ToInt32((byte)(data[4] & 0x1F));
            int dayOfWeek7 = (data[4] & 0xE0) >> 5;
            // The year is stored as two BCD digits offset from 2000, so only 2000 to 2099 can be
            // represented.
            int year = Bcd.ToInt32(data[5]) + 2000;

            return
                new Data.CfgClock
                {
                    Clock = new Clock
                    {
                        DateAndTime = new DateTime(year, month, day, hour, minute, second),
                        DayOfWeek = DayOfWeekConverter.ToDayOfWeek((DayOfWeekIso8601)(byte)dayOfWeek7)
                    },
                    ActivateTimeChange = (data[6] & 0x10) > 0,
                    SummerTime = (data[6] & 0x04) > 0
                };
        }

        /// <summary>
        /// Called when [encode].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// register value on data bytes
        /// </returns>
        protected override byte[] OnEncode(Data.CfgClock value)
        {
            var result = new byte[7];
            // When SaveSystemTime is set, the local time of the host at the moment of encoding is
            // written, not Clock.
            var dateTime = value.SaveSystemTime ? DateTime.Now : value.Clock.DateAndTime;

            result[0] = Bcd.GetByte(dateTime.Second);
            result[1] = Bcd.GetByte(dateTime.Minute);
            result[2] = Bcd.GetByte(dateTime.Hour);
            result[3] = Bcd.GetByte(dateTime.Day);
            result[4] =
                (byte)
                (
                    Bcd.GetByte(dateTime.Month) & 0x1F | 
                    (byte)DayOfWeekConverter.ToToDayOfWeekIso8601(dateTime.DayOfWeek) << 5
                );

            result[5] = Bcd.GetByte(dateTime.Year - 2000);

            // Bit 4 marks the time change activation and bit 2 marks summer time, matching the
            // masks used in OnDecode.
            result[6] = (byte)(
                (value.ActivateTimeChange ? 1 << 4 : 0) | 
                (value.SummerTime ? 1 << 2 : 0));

            return result;
        }
    }
}
