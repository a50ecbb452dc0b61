/*
 * Converts register 24 to and from Data.ExtendedAsynchronousMode. Its eight bytes hold two 16-bit
 * values, Ak and Ad, followed by the StHour, StMinute, SpHour and SpMinute bytes. Decoding copies
 * the fields without checks. Encoding first compares each field against MinValue and MaxValue and
 * throws on the first one out of bounds.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class ExtendedAsynchronousMode : Register<Data.ExtendedAsynchronousMode>
    {
        /// <summary>
        /// Lower bounds, built fresh on each access: Ak 0, Ad 1, and 0 for the hours and minutes.
        /// </summary>
        public Data.ExtendedAsynchronousMode MinValue
        {
            get { return new Data.ExtendedAsynchronousMode(0,1,0,0,0,0); }
        }

        /// <summary>
        /// Upper bounds: Ak 99, Ad 999, hours 23 and minutes 59.
        /// </summary>
        public Data.ExtendedAsynchronousMode MaxValue
        {
            get { return new Data.ExtendedAsynchronousMode(99,999,23,59,23,59); }
        }

        
        public override byte Length
        {
            get { return 8; }
            set { }
        }

        public override byte Number
        {
            get { return 24; }
        }
        
        public override bool IsReadOnly
        {
            get { return  false; }
        }

        /// <summary>
        /// Decoded values are not range-checked, so a payload with Ad 0 decodes but could not be
        /// encoded back.
        /// </summary>
        protected override Data.ExtendedAsynchronousMode OnDecode(byte[] data)
        {
            var ak       = BitConverterExtension.ToUInt16(data, 0, false);
            var ad       = BitConverterExtension.ToUInt16(data, 2, false);
            var stHour   = data[4];
            var stMinute = data[5];
            var spHour   = data[6];
            var spMinute = data[7];

            return new Data.ExtendedAsynchronousMode(ak,ad,stHour,stMinute,spHour,spMinute);
        }

        protected override byte[] OnEncode(Data.ExtendedAsynchronousMode value)
        {
            if ( value == null )
            {
                throw new ArgumentNullException("value");
            }

            // Checks run in field order, Ak first; for example Ak 120 throws "Ak is out of range
            // <0, 99>" before the other fields are looked at.
            if ( value.Ak > MaxValue.Ak  || value.Ak < MinValue.Ak )
            {
                throw new ArgumentException(string.Format("Ak is out of range <{0}, {1}>", MinValue.Ak, MaxValue.Ak));
            }

            // Ad is the only field whose lower bound is above zero, so Ad 0 is rejected here.
            if ( value.Ad > MaxValue.Ad || value.Ad < MinValue.Ad )
            {
                throw new ArgumentException(string.Format("Ad is out of range <{0}, {1}>", MinValue.Ad, MaxValue.Ad));
            }

            if (  value.StHour > MaxValue.StHour || value.StHour < MinValue.StHour)
            {
                throw new ArgumentException(string.Format("StHour is out of range <{0}, {1}>", MinValue.StHour, MaxValue.StHour));
            }

            if ( value.StMinute > MaxValue.StMinute || value.StMinute < MinValue.StMinute)
            {
                throw new ArgumentException(string.Format("StMinute is out of range <{0}, {1}>", MinValue.StMinute, MaxValue.StMinute));
            }

            if ( value.SpHour > MaxValue.SpHour || value.SpHour < MinValue.SpHour)
            {
                throw new ArgumentException(string.Format("SpHour is out of range <{0}, {1}>", MinValue.SpHour, MaxValue.SpHour));
            }

            if ( value.SpMinute > MaxValue.SpMinute || value.SpMinute < MinValue.SpMinute)
            {
                throw new ArgumentException(string.Format("SpMinute is out of range <{0}, {1}>", MinValue.SpMinute, MaxValue.SpMinute));
            }

            // The layout mirrors OnDecode: the two words at offsets 0 and 2, then the four time
            // bytes at 4 to 7.
            var settings = new byte[Length];
            BitConverterExtension.GetBytes(value.Ak,false,settings,0);
            BitConverterExtension.GetBytes(value.Ad,false,settings,2);
            settings[4] = value.StHour;
            settings[5] = value.StMinute;
            settings[6] = value.SpHour;
            settings[7] = value.SpMinute;
            return settings;
        }


    }
}
