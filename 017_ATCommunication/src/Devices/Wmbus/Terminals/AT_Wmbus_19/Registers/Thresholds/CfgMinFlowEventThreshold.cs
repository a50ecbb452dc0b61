/*
 * Adapts the shared min-flow threshold configuration register to this terminal's watermeter. Two
 * units and two sets of decimal places are fixed at construction. The pulse type and averaging
 * period come from the watermeter register at the time the base asks for them. Reading either
 * before the watermeter register has a value throws AtValueFromRegisterIsNeededException, which is
 * why IsDependentOn lists the watermeter. Encode and Decode call the base first and then raise
 * Encoded or Decoded.
 */
using System;
using System.Diagnostics;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds
{
    public partial class CfgMinFlowEventThreshold : CfgMinFlowEventThresholdBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;

        private readonly Watermeter _watermeter;

        #region Properties

        /// <summary>
        /// The unit for per-measurement volume, set once by the constructor.
        /// </summary>
        private readonly Units _volumePerMeasurementUnit;
        public override Units VolumePerMeasurementUnit
        {
            [DebuggerStepThrough]
            get { return _volumePerMeasurementUnit; }
        }

        /// <summary>
        /// The flow threshold unit, also set once by the constructor.
        /// </summary>
        private readonly Units _flowThresholdDtUnit;
        public override Units FlowThresholdDtUnit
        {
            [DebuggerStepThrough]
            get { return _flowThresholdDtUnit; }
        }

        /// <summary>
        /// Central guard for watermeter reads. It throws with the watermeter's register number if
        /// that register has no value object yet.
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
        /// Allocates a one-element array with the watermeter on every call.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { _watermeter }; }
        }

        /// <summary>
        /// Casts the watermeter's pulse type into the enum the base uses, matching members by
        /// numeric value.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        /// <summary>
        /// Read directly from the watermeter, so a later change to the watermeter's value is seen
        /// on the next read.
        /// </summary>
        protected override int AverageDurationPeriod
        {
            get { return WatermeterValue.AveragingDurationValue; }
        }

        /// <summary>
        /// Identifier byte of this register.
        /// </summary>
        public override byte Number
        {
            get { return 0xa7; }
        }
        #endregion

        #region Events
        public event EventHandler Encoded;

        public event EventHandler Decoded;
        #endregion

        #region Methods
        /// <summary>
        /// Returns the base result and then raises Decoded, unless the base threw.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            var result = base.Decode(data, isRead);

            if (Decoded != null)
                Decoded(this, EventArgs.Empty);

            return result;
        }

        /// <summary>
        /// The parameter names the type through its full namespace path. Encoded is raised after
        /// the base call returns.
        /// </summary>
        public override bool Encode(AT_Wmbus_16_1.Registers.Data.MinFlowEventThreshold value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
                Encoded(this, EventArgs.Empty);

            return result;
        }
        #endregion

        #region Ctors

        internal CfgMinFlowEventThreshold(Watermeter watermeter, Units volumePerMeasurementUnit, Units flowThresholdDtUnit, sbyte volumeDecimalPlaces, sbyte flowDecimalPlaces)
            : base(volumeDecimalPlaces, flowDecimalPlaces)
        {
            // Throws ArgumentNullException before any field is set when no watermeter is given.
            if (watermeter == null)
                throw new ArgumentNullException("watermeter");
            _watermeter = watermeter;
            _volumePerMeasurementUnit = volumePerMeasurementUnit;
            _flowThresholdDtUnit = flowThresholdDtUnit;

            //Events initialization.
            this._dependncyResolver = new RegisterDependncyResolver(this);
            // Adds the watermeter to the resolver so the dependency is recorded at construction.
            this._dependncyResolver.Add(_watermeter);
        }
        #endregion
    }
}
