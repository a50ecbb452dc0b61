/*
 * Event register 134 records reverse flow, and its volume handling takes the pulse type from a
 * watermeter register. The constructor requires that register and records it as the only
 * dependency, both in IsDependentOn and in the dependency resolver. It also keeps the volume unit
 * for VolumeUnit. Reading PulseType throws AtValueFromRegisterIsNeededException until the
 * watermeter register holds a value. Encode and Decode delegate to the base class and then raise
 * Encoded or Decoded.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Events;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Events;
using AT.Communication.Registers;
using AT.Events;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Events
{
    public class ReverseFlowEvent : ReverseFlowEventBase, IDependentRegister  
    {
        /// <summary>
        /// The unit is fixed at construction, while the volume decimal places are handed to the
        /// base class instead.
        /// </summary>
        public override AT.Models.Parameters.Units VolumeUnit { get { return _volumeUnit; }}

        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly AT.Models.Parameters.Units _volumeUnit;

        /// <summary>
        /// Checks ValueObject for null before returning the typed Value, so an unread register
        /// raises the exception instead of yielding null.
        /// </summary>
        private AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data.Watermeter WatermeterValue
        { 
            get 
            { 
                if (_watermeter.ValueObject == null)
                {
                    throw new AT.Communication.Exceptions.AtValueFromRegisterIsNeededException(_watermeter.Number);
                }
                return _watermeter.Value; 
            } 
        }

        /// <summary>
        /// Returns a fresh array on each call, holding just the watermeter register.
        /// </summary>
        public override IRegister[] IsDependentOn { get { return new IRegister[] { _watermeter }; } }

        protected override AT.Enums.WaterMeterPulseTypes PulseType
        {
            get { return (AT.Enums.WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        /// <summary>
        /// Decoded is raised after the base decode whatever it returns; the returned flag is the
        /// only sign of failure.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            bool result = base.Decode(data, isRead);

            if (Decoded != null)
            {
                Decoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// Encoded likewise fires even when the base encode returns false.
        /// </summary>
        public override bool Encode(AT.Communication.Devices.Wmbus.Terminals.Models.Events.EventData4 value)
        {
            bool result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// The base class is built first, so the watermeter null check runs after it. The resolver
        /// is added last, once the fields are set.
        /// </summary>
        internal ReverseFlowEvent(AT.Communication.Devices.Wmbus.Terminals.Models.IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents, Watermeter watermeter, Units volumeUnit, sbyte volumeDecimalPlaces)
            : base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces)
        {
            if (watermeter == null) { throw new ArgumentNullException("watermeter"); }

            _watermeter = watermeter;
            _volumeUnit = volumeUnit;            

            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        /// <summary>
        /// Each event register reports its own fixed number; this one, 134, differs from the
        /// leakage event's 135.
        /// </summary>
        public override byte Number
        {
            get { return 134; }
        }
    }
}
