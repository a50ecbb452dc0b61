/*
 * Adapts the shared max-flow event register to this terminal's watermeter configuration. The
 * volume and flow units and the decimal places are fixed when the object is built. The pulse type
 * and averaging period are read from the watermeter register each time the base class asks for
 * them. Either read throws AtValueFromRegisterIsNeededException while the watermeter register has
 * no value, which is why IsDependentOn names it. Decode and Encode hand the work to the base and
 * then raise Decoded or Encoded.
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
    partial class MaxFlowEvent
    {
        #region Properties

        /// <summary>
        /// Set only by the constructor; the caller supplies this unit, so it does not follow later
        /// changes to the watermeter register.
        /// </summary>
        private readonly Units _volumeUnit;
        public override Units VolumeUnit
        {
            get { return _volumeUnit; }
        }

        private readonly Units _flowUnit;
        public override Units MaxFlowUnit
        {
            get { return _flowUnit; }
        }
        #endregion
    }
    #endregion

    #region Dependecy attributes override
    partial class MaxFlowEvent
    {
        #region Properties

        /// <summary>
        /// Guards every read of watermeter settings. A null ValueObject means the watermeter
        /// register has not been filled yet, so this throws with that register's number instead of
        /// returning settings the event cannot rely on.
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
        /// A new one-element array is built on each call, so a caller that changes the returned
        /// array does not change this register's dependency.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { _watermeter }; }
        }

        /// <summary>
        /// Casts by underlying numeric value between two differently named enum types, so their
        /// members must keep the same numbers.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        /// <summary>
        /// Read at the moment the base asks for it, so it reflects whatever the watermeter register
        /// holds at that moment.
        /// </summary>
        protected override int AverageDurationPeriod
        {
            get { return WatermeterValue.AveragingDurationValue; }
        }
        #endregion
    }
    #endregion

    internal partial class MaxFlowEvent : MaxFlowEventBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;

        private readonly Watermeter _watermeter;

        /// <summary>
        /// Fixed identifier byte of this register.
        /// </summary>
        public override byte Number
        {
            get { return 0x85; }
        }

        #region Events
        public event EventHandler Encoded;

        public event EventHandler Decoded;
        #endregion

        #region Methods
        /// <summary>
        /// Decoded is raised after the base returns, whether the result is true or false; if the
        /// base throws, no event is raised.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            var result = base.Decode(data, isRead);

            if (Decoded != null)
                Decoded(this, EventArgs.Empty);

            return result;
        }

        /// <summary>
        /// Encoded follows the same rule: it is raised after base.Encode returns, whatever its
        /// result, and not at all if it throws.
        /// </summary>
        public override bool Encode(EventData6 value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
                Encoded(this, EventArgs.Empty);

            return result;
        }
        #endregion

        #region Ctors

        internal MaxFlowEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents,
            Watermeter watermeter, Units volumeUnit, Units flowUnit, sbyte volumeDecimalPlaces, sbyte flowDecimalPlaces)
            : base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces, flowDecimalPlaces)
        {
            // Checked before any field is assigned, so a null watermeter ends construction with
            // ArgumentNullException; the base constructor has already run by this point.
            if(watermeter == null)
                throw new ArgumentNullException("watermeter");
            _watermeter = watermeter;
            _volumeUnit = volumeUnit;
            _flowUnit = flowUnit;

            //Events initialization.
            this._dependncyResolver = new RegisterDependncyResolver(this);
            // Registers the watermeter with the resolver created just above, which ties this
            // register to the one it reads pulse type and averaging period from.
            this._dependncyResolver.Add(_watermeter);
        }
        #endregion
    }
}
