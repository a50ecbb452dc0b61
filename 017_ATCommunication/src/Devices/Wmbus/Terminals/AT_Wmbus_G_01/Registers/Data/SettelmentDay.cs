namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    public class SettelmentDay
    {
        #region Fields

        private bool _lastDaty;

        #endregion

        public SettelmentDay()
        {
            LastDaty = true;
        }

        /// <summary>
        /// Day is set before LastDaty. When lastday is true, the given Day is cleared by the
        /// assignment.
        /// </summary>
        public SettelmentDay(byte? day, bool lastday)
        {
            Day = day;
            LastDaty = lastday;
        }

        #region Properties

        /// <summary>
        /// Day is cleared whenever this is assigned true.
        /// </summary>
        public bool LastDaty
        {
            get
            {
                return _lastDaty;
            }
            set
            {
                if (value)
                {
                    Day = null;
                }
                _lastDaty = value;
            }
        }

        public byte? Day { get; set; }

        #endregion
    }
}
