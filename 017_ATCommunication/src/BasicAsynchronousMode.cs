/*
 * Holds a basic asynchronous transmission setting: two 16-bit values Ak and Ad plus the bytes
 * StHour and SpHour, all taken from the constructor and exposed read-only.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks; namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data{ public class BasicAsynchronousMode    {
        public ushort Ak {get; private set; } 
        public ushort Ad {get; private set; } 
        public byte StHour {get; private set; } 
        public byte SpHour {get; private set; }

        public BasicAsynchronousMode(ushort ak, ushort ad,byte stHour, byte spHour)
        {
            Ad = ad;
            Ak = ak;
            StHour = stHour;
            SpHour = spHour;
        }}}
