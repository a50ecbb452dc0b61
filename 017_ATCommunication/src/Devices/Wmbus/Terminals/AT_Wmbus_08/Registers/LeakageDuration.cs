/*
 * Decodes a read-only four-byte register into a TimeSpan. When alarm details are gathered, that
 * duration is copied into the alarm entry looked up for the LeakDuration event type. The event
 * configuration provider given to the constructor is kept only for that lookup, and encoding
 * throws NotSupportedException.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Events;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class LeakageDuration : Register<TimeSpan>
    {
        #region Fields

        /// <summary>
        /// Must be non-null, which the constructor checks, and is used only in SetAlarmDetails.
        /// </summary>
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The empty setter discards assignments, so the length stays 4 bytes.
        /// </summary>
        public override byte Length
        {
            get
            {
                return 4;
            }
            set
            {
            }
        }

        public override byte Number
        {
            get
            {
                return 0x3D; //61
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        #endregion Properties

        #region Constructors

        internal LeakageDuration(IEventTypeConfigurationProvider deviceEvents)
        {
            if (deviceEvents == null)
            {
                throw new ArgumentNullException("deviceEvents");
            }

            _deviceEvents = deviceEvents;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The unsigned raw count is divided by 4 as an integer before conversion, so the remainder
        /// is lost: a raw count of 10 gives 2 seconds, and 400 gives 100 seconds.
        /// </summary>
        protected override TimeSpan OnDecode(Byte[] data)
        {
            return TimeSpan.FromSeconds(data.ToUInt32(0, true) / 4);
        }

        protected override byte[] OnEncode(TimeSpan value)
        {
            throw new NotSupportedException();
        }

        internal override bool HasAlarmDetails
        {
            get { return true; }
        }

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // The duration and its CheckDuration flag are set together on the same alarm entry.
            var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.LeakDuration));
            alarm.Duration = Value;
            alarm.CheckDuration = true;
        }

        #endregion Methods
        
        #region IEvent 

        public override bool IsEvent { get { return true; } }

        #endregion
    }
}
