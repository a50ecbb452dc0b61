/*
 * Turning LastDaty on clears Day; turning it off leaves Day as it is.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    public class SettelmentDay
    {
        public SettelmentDay()
        {
            LastDaty = true;
        }
        /// <summary>
        /// Day is set before LastDaty so that passing true discards the given day; in the reverse
        /// order the day would survive.
        /// </summary>
        public SettelmentDay(byte? day, Boolean lastday)
        {
            Day = day;
            LastDaty = lastday;
        }
        
        private bool _lastDaty;
        public Boolean LastDaty
        {
            get { return _lastDaty; }
            set
            {
                if (value) Day = null;
                _lastDaty = value;
            }
        }

        public byte? Day { get; set; }
    }
}
