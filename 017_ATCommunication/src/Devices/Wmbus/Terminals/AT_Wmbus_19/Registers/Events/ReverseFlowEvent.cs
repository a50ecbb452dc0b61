/*
 * Specialises the shared reverse-flow event register for this terminal. It stores a caller-chosen
 * volume unit and passes the volume decimal places to the base. It reads the pulse type from the
 * watermeter register whenever the base class asks for it. That read throws
 * AtValueFromRegisterIsNeededException while the watermeter register is empty, and IsDependentOn
 * exposes the watermeter as a prerequisite. After each base Decode or Encode completes, the
 * matching Decoded or Encoded event is raised.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Events;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Events;
using AT.Events.Interfaces.Data;
using AT.Models;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Events
{
    #region Consigurations attributes override.
    partial class ReverseFlowEvent
    {
        #region Properties

        /// <summary>
        /// Comes from the constructor and never changes afterwards.
        /// </summary>
        private readonly Units _volumeUnit;
        public override Units VolumeUnit
        {
            get { return _volumeUnit; }
        }
        #endregion
    }
    #endregion

    #region Dependecy attributes override
    partial class ReverseFlowEvent
    {
        #region Properties

        /// <summary>
        /// Every watermeter-derived setting goes through this getter. A null ValueObject makes it
        /// throw with the watermeter's register number instead of returning data.
        /// </summary>
        private Data.Watermeter WatermeterValue
        {
            get
            {
                if (_watermeter.ValueObject == null)
                    throw new AtValueFromRegisterIsNeededException(_watermeter.Number);
                return _watermeter.Value;
            }
        }

        /// <summary>
        /// Built anew on each access, with the watermeter as its only element.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { _watermeter }; }
        }

        /// <summary>
        /// Converts the watermeter's pulse type to the enum the base expects by numeric value. If
        /// the watermeter register is empty, this throws through WatermeterValue.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }
        #endregion
    }
    #endregion

    public partial class ReverseFlowEvent : ReverseFlowEventBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;

        private readonly Watermeter _watermeter;

        /// <summary>
        /// Identifier byte of this register.
        /// </summary>
        public override byte Number
        {
            get { return 0x86; }
        }

        #region Events
        public event EventHandler Encoded;

        public event EventHandler Decoded;
        #endregion

        #region Methods
        /// <summary>
        /// The base result is returned as is; Decoded fires in every case where the base returns
        /// rather than throws.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            var result = base.Decode(data, isRead);

            if (Decoded != null)
                Decoded(this, EventArgs.Empty);

            return result;
        }

        /// <summary>
        /// The base result is returned as is; Encoded fires whenever base.Encode returns, including
        /// when it returns false.
        /// </summary>
        public override bool Encode(EventData4 value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
                Encoded(this, EventArgs.Empty);

            return result;
        }
        #endregion

        #region Ctors

        internal ReverseFlowEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents,
            Watermeter watermeter, Units volumeUnit, sbyte volumeDecimalPlaces)
            : base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces)
        {
            // ArgumentNullException is thrown before the fields are assigned, so no object with a
            // null watermeter can exist.
            if(watermeter == null)
                throw new ArgumentNullException("watermeter");
            
            _watermeter = watermeter;
            _volumeUnit = volumeUnit;

            //Events initialization.
            this._dependncyResolver = new RegisterDependncyResolver(this);
            // The watermeter becomes the single register added to this object's resolver.
            this._dependncyResolver.Add(_watermeter);
        }
        #endregion
    }
}
