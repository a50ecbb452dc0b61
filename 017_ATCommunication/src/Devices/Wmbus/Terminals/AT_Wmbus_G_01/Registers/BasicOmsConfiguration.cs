/*
 * Maps the eight-byte register 2 to and from Data.BasicOmsConfiguration. Decoding splits a 16-bit
 * flag word at offset 0 into WmbusParameters values and reads single bytes 2 through 6. Encoding
 * reverses that layout, validates the settlement day, and leaves byte 7 zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using Apt.Utils;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class BasicOmsConfiguration : Register<Data.BasicOmsConfiguration>
    {
        public override byte Length
        {
            get { return 8; }
            // Assignments are ignored; the length is always 8.
            set { }
        }

        public override byte Number
        {
            get { return 2; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override Data.BasicOmsConfiguration OnDecode(byte[] data)
        {
            // The 16-bit word becomes a list of enum values and then a HashSet, so each flag
            // appears once.
            var wmbusParameter = EnumExtensionT<Data.WmbusParameters>.GetValues(BitConverterExtension.ToUInt16(data, 0, false)).ToList();
            var day            = data[2];
            // A raw day of 0 or 29–31 is flagged as last day, which clears the raw day.
            var settelmentDay =
                new SettelmentDay((byte?)day,
                                  (day == 0 || (day >= 29 && day <= 31)));
            return new Data.BasicOmsConfiguration(new HashSet<Data.WmbusParameters>(wmbusParameter),
                                                  settelmentDay,
                                                  data[3],
                                                  data[4],
                                                  data[5],
                                                  data[6]);
        }


        protected override byte[] OnEncode(Data.BasicOmsConfiguration value)
        {
            if ( value == null )
            {
                throw new ArgumentNullException("value");
            }

            var settings = new byte[Length];
            // The flag set is packed back into one 16-bit word at offset 0, mirroring the decode.
            BitConverterExtension.GetBytes(EnumExtensionT<Data.WmbusParameters>.ToUInt16(value.WmbussContent),
                                           false,
                                           settings,
                                           0);
            // A last-day setting is written as day 0 whatever Day holds, so a decoded raw 30 comes
            // back as 0 when its LastDaty is true.
            if ( value.AcDay.LastDaty == true )
            {
                settings[2] = 0;
            }
            else
            {
                // Otherwise Day must be present and within 1 to 28; for example Day 29 without the
                // last-day flag throws ArgumentException.
                if (!value.AcDay.Day.HasValue ||
                    (value.AcDay.Day.Value < 1 || value.AcDay.Day.Value > 28))
                {
                    throw new ArgumentException("Day is out of range <1, 28>");
                }
                settings[2] = value.AcDay.Day.Value;
            }
            settings[3] = value.AccHour;
            settings[4] = value.Alarm1StThreshold;
            settings[5] = value.Alarm2NdThreshold;
            settings[6] = value.BlkThreshold;
            return settings;
        }
    }
}
