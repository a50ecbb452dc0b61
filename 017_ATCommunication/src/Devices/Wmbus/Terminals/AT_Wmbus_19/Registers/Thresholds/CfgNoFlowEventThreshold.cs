/*
 * Adapts the shared no-flow threshold configuration register to this terminal. The per-measurement
 * and per-day volume units and the volume decimal places are fixed when the object is built. The
 * pulse type is pulled from the watermeter register each time the base needs it. That pull throws
 * AtValueFromRegisterIsNeededException until the watermeter register holds a value, and
 * IsDependentOn reports the watermeter for that reason. Decode and Encode run the base conversion
 * and then raise Decoded or Encoded.
 */
using System;
using System.Diagnostics;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.Models.Thresholds;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds
{
    public partial class CfgNoFlowEventThreshold : CfgNoFlowEventThresholdBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;

        private readonly Watermeter _watermeter;

        #region Properties

        /// <summary>
        /// Unit for volume per measurement, given to the constructor.
        /// </summary>
        private readonly Units _volumePerMeasurementUnit;
        public override Units VolumePerMeasurementUnit
        {
            [DebuggerStepThrough]
            get { return _volumePerMeasurementUnit; }
        }

        /// <summary>
        /// Backs VolumePerDayUnit, despite the doubled word in its name.
        /// </summary>
        private readonly Units _volumePerDayUnitUnit;
        public override Units VolumePerDayUnit
        {
            [DebuggerStepThrough]
            get { return _volumePerDayUnitUnit; }
        }

        /// <summary>
        /// Identifier byte of this register.
        /// </summary>
        public override byte Number
        {
            get { return 0xa6; }
        }
        #endregion

        #region Ctors

        internal CfgNoFlowEventThreshold(Watermeter watermeter, Units volumePerMeasurementUnit,
            Units volumePerDayUnitUnit, sbyte volumeDecimalPlaces)
            : base(volumeDecimalPlaces)
        {
            // Stops construction on a null watermeter before any field is assigned.
            if(watermeter == null)
                throw new ArgumentNullException("watermeter");

            _watermeter = watermeter;
            _volumePerMeasurementUnit = volumePerMeasurementUnit;
            _volumePerDayUnitUnit = volumePerDayUnitUnit;

            //Events initialization.
            this._dependncyResolver = new RegisterDependncyResolver(this);
            // Registers the watermeter as this object's only dependency in the resolver.
            this._dependncyResolver.Add(_watermeter);
        }
        #endregion

        /// <summary>
        /// Throws with the watermeter's register number while that register's ValueObject is null;
        /// otherwise returns its value.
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
        /// A fresh single-element array on every access.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { _watermeter }; }
        }

        /// <summary>
        /// Only the pulse type is drawn from the watermeter in this class. It is cast by numeric
        /// value into the base's enum type.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        #region Events
        public event EventHandler Encoded;

        public event EventHandler Decoded;
        #endregion

        #region Methods
        /// <summary>
        /// Decoded is raised after base.Decode returns, for both true and false results.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            var result = base.Decode(data, isRead);

            if (Decoded != null)
                Decoded(this, EventArgs.Empty);

            return result;
        }

        /// <summary>
        /// Encoded is raised after base.Encode returns, for both true and false results.
        /// </summary>
        public override bool Encode(NoFlowEventThreshold value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
                Encoded(this, EventArgs.Empty);

            return result;
        }
        #endregion
    }
}
