/*
 * Adapts the shared max-flow threshold configuration register to this terminal's watermeter. The
 * threshold unit and flow decimal places are set at construction. The pulse type and averaging
 * period are read from the watermeter register whenever the base class needs them. Those reads
 * throw AtValueFromRegisterIsNeededException while the watermeter register holds no value, and
 * IsDependentOn reports the watermeter for that reason. Decoded and Encoded are raised after each
 * base conversion.
 */
using System;
using System.Diagnostics;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds
{
    public partial class CfgMaxFlowEventThreshold : CfgMaxFlowEventThresholdBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;

        private readonly Watermeter _watermeter;

        #region Properties

        /// <summary>
        /// Supplied by the constructor and returned by FlowThresholdDvUnit.
        /// </summary>
        private readonly Units _flowThresholdDvUnit;
        public override Units FlowThresholdDvUnit
        {
            [DebuggerStepThrough]
            get { return _flowThresholdDvUnit; }
        }

        /// <summary>
        /// A null ValueObject on the watermeter makes this throw with the watermeter's register
        /// number, so threshold conversion cannot go ahead without watermeter settings.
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
        /// Returns a new array holding only the watermeter register.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { _watermeter }; }
        }

        /// <summary>
        /// Numeric cast between two enum types with different names; it throws through
        /// WatermeterValue while the watermeter is empty.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        /// <summary>
        /// Taken from the watermeter's current averaging duration each time the base reads it.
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
            get { return 0xa8; }
        }
        #endregion

        #region Events
        public event EventHandler Encoded;

        public event EventHandler Decoded;
        #endregion

        #region Methods
        /// <summary>
        /// Decoded fires once base.Decode returns, regardless of its result.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            var result = base.Decode(data, isRead);

            if (Decoded != null)
                Decoded(this, EventArgs.Empty);

            return result;
        }

        /// <summary>
        /// Encoded fires once base.Encode returns, regardless of its result.
        /// </summary>
        public override bool Encode(MaxFlowEventThreshold value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
                Encoded(this, EventArgs.Empty);

            return result;
        }
        #endregion

        #region Ctors

        internal CfgMaxFlowEventThreshold(Watermeter watermeter, Units flowThresholdDvUnit, sbyte flowDecimalPlaces)
            : base(flowDecimalPlaces)
        {
            // Guards the watermeter before it is stored, because every dependent property reads
            // through it.
            if (watermeter == null)
                throw new ArgumentNullException("watermeter");
            _watermeter = watermeter;
            _flowThresholdDvUnit = flowThresholdDvUnit;

            //Events initialization.
            this._dependncyResolver = new RegisterDependncyResolver(this);
            // Registers the watermeter with this object's resolver.
            this._dependncyResolver.Add(_watermeter);
        }
        #endregion
    }
}
