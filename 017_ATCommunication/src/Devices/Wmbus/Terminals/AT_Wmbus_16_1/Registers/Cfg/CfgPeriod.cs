/*
 * Maps the 5-byte writable register 176 to Data.CfgPeriod, with one byte per mode in the order
 * normal, hour, days of week, days of month and months of year. Each byte stores the period in
 * tens, so raw 6 decodes to 60. Raw 0 is a special case that decodes to 1. Encoding requires every
 * period to be a multiple of 10 and writes the period divided by 10. MinValue and MaxValue
 * advertise 10 and 2550 (255 × 10) for every mode.
 */
using System;
using AT.Communication.Registers;
using AT.Communication.Protocols.Wmbus.Parameters.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    public class CfgPeriod : Register<Data.CfgPeriod>
    {
        /// <summary>
        /// A new object is built on each read, so changing the result does not alter the advertised
        /// limits.
        /// </summary>
        public Data.CfgPeriod MinValue
        {
            get
            {
                return new Data.CfgPeriod()
                {
                    NormalMode = 10,
                    HourEconomicMode = 10,
                    DaysOfWeekEconomicMode = 10,
                    DaysOfMonthEconomicMode = 10,
                    MonthsOfYearEconomicMode = 10,
                };
            }
        }

        public Data.CfgPeriod MaxValue
        {
            get
            {
                return new Data.CfgPeriod()
                {
                    NormalMode = 2550,
                    HourEconomicMode = 2550,
                    DaysOfWeekEconomicMode = 2550,
                    DaysOfMonthEconomicMode = 2550,
                    MonthsOfYearEconomicMode = 2550,
                };
            }
        }

        public override byte Length
        {
            get { return 5; }
            set { }
        }

        public override byte Number
        {
            get { return 176; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override Data.CfgPeriod OnDecode(byte[] data)
        {
            var value = new Data.CfgPeriod()
                            {
                                NormalMode = CalculateValue(data[0]),
                                HourEconomicMode = CalculateValue(data[1]),
                                DaysOfWeekEconomicMode = CalculateValue(data[2]),
                                DaysOfMonthEconomicMode = CalculateValue(data[3]),
                                MonthsOfYearEconomicMode = CalculateValue(data[4])
                            };
            return value;
        }

        /// <summary>
        /// Converts one raw byte. For example, 0 becomes 1, 1 becomes 10 and 255 becomes 2550.
        /// </summary>
        private uint CalculateValue(byte registerValue)
        {
            if (registerValue == 0)
            {
                return 1;
            }

            return registerValue*10u;
        }

        protected override byte[] OnEncode(Data.CfgPeriod value)
        {
            // Only divisibility by 10 is checked, not the MinValue/MaxValue limits. The checks run
            // in field order, so the first failing mode names the exception.
            if (value.NormalMode % 10 != 0)
            {
                throw new Exception("NormalModeValue is incorrect");
            }
            if (value.HourEconomicMode % 10 != 0)
            {
                throw new Exception("HourEconomicModeValue is incorrect");
            }
            if (value.DaysOfWeekEconomicMode % 10 != 0)
            {
                throw new Exception("DaysOfWeekEconomicModeValue is incorrect");
            }
            if (value.DaysOfMonthEconomicMode % 10 != 0)
            {
                throw new Exception("DaysOfMonthEconomicModeValue is incorrect");
            }
            if (value.MonthsOfYearEconomicMode % 10 != 0)
            {
                throw new Exception("MonthsOfYearEconomicModeValue is incorrect");
            }

            var encodedData = new byte[5];
            // The quotient is cast to byte. 2550 gives 255, but a larger multiple of 10 such as
            // 2560 gives 256, which wraps to 0.
            encodedData[0] = (byte) (value.NormalMode/10);
            encodedData[1] = (byte) (value.HourEconomicMode/10);
            encodedData[2] = (byte) (value.DaysOfWeekEconomicMode/10);
            encodedData[3] = (byte) (value.DaysOfMonthEconomicMode/10);
            encodedData[4] = (byte) (value.MonthsOfYearEconomicMode/10);
            return encodedData;
        }
    }
}
