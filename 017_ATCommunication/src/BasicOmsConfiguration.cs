/*
 * Holds decoded OMS settings: a set of WmbusParameters flags, a SettelmentDay, an hour byte and
 * three threshold bytes, all given once to the constructor and exposed read-only.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks; namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data{ public class BasicOmsConfiguration    {
        public HashSet<WmbusParameters> WmbussContent {get; private set; } 
        public SettelmentDay AcDay {get; private set; } 
        public byte AccHour {get; private set; } 
        public byte Alarm1StThreshold {get; private set; } 
        public byte Alarm2NdThreshold {get; private set; } 
        public byte BlkThreshold {get; private set; }

        public BasicOmsConfiguration(HashSet<WmbusParameters> wmb,SettelmentDay accDay, byte accHour, byte alarm1StThreshold, byte alarm2NdThreshold, byte blkThreshold)
        {
            // Only the flag set is checked for null; the remaining arguments are stored unchecked.
            if ( wmb == null )
            {
                throw new ArgumentNullException("wmb");
            }
            WmbussContent = wmb;
            AcDay = accDay;
            AccHour = accHour;
            Alarm1StThreshold = alarm1StThreshold;
            Alarm2NdThreshold = alarm2NdThreshold;
            BlkThreshold = blkThreshold;
        }
    }}
