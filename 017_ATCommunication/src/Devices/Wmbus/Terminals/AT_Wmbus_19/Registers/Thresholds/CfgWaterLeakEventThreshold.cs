/*
 * Adapts the shared water-leak threshold configuration register to this terminal's watermeter. The
 * flow threshold unit and flow decimal places are fixed by the constructor. The pulse type and
 * averaging period are taken from the watermeter register whenever the base needs them. Those
 * reads throw AtValueFromRegisterIsNeededException until the watermeter register has a value,
 * which is why IsDependentOn reports it. Each base Encode or Decode is followed by the matching
 * Encoded or Decoded event.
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
    public partial class CfgWaterLeakEventThreshold : CfgWaterLeakEventThresholdBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;

        private readonly Watermeter _watermeter;

        #region Properties

        /// <summary>
        /// Unit of the flow threshold, passed to the constructor and not changed afterwards.
        /// </summary>
        private readonly Units _flowThresholdDtUnit;
        public override Units FlowThresholdDtUnit
        {
            [DebuggerStepThrough]
            get { return _flowThresholdDtUnit; }
        }

        /// <summary>
        /// Throws with the watermeter's register number if that register has no value object, so no
        /// default settings are used silently here.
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
        /// Returns a freshly created array containing just the watermeter.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { _watermeter }; }
        }

        /// <summary>
        /// Numeric-value cast between two enum types with different names, read through the guarded
        /// WatermeterValue.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        /// <summary>
        /// Current averaging duration taken from the watermeter value.
        /// </summary>
        protected override int AverageDurationPeriod
        {
            get { return WatermeterValue.AveragingDurationValue; }
        }

        /// <summary>
        /// Identifier byte of this register, the highest of the five threshold registers, which run
        /// from 0xa6 to 0xaa.
        /// </summary>
        public override byte Number
        {
            get { return 0xaa; }
        }
        #endregion

        #region Events
        public event EventHandler Encoded;

        public event EventHandler Decoded;
        #endregion

        #region Methods
        /// <summary>
        /// Raises Decoded after the base returns, keeping its result unchanged.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            var result = base.Decode(data, isRead);

            if (Decoded != null)
                Decoded(this, EventArgs.Empty);

            return result;
        }

        /// <summary>
        /// Raises Encoded after the base returns, keeping its result unchanged.
        /// </summary>
        public override bool Encode(WaterLeakageThreshold value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
                Encoded(this, EventArgs.Empty);

            return result;
        }
        #endregion

        #region Ctors

        internal CfgWaterLeakEventThreshold(Watermeter watermeter, Units flowThresholdDtUnit, sbyte flowDecimalPlaces)
            : base(flowDecimalPlaces)
        {
            // Ensures every watermeter read later has a register to read from.
            if (watermeter == null)
                throw new ArgumentNullException("watermeter");
            _watermeter = watermeter;
            _flowThresholdDtUnit = flowThresholdDtUnit;

            //Events initialization.
            this._dependncyResolver = new RegisterDependncyResolver(this);
            // Adds the watermeter to the resolver, linking the two registers.
            this._dependncyResolver.Add(_watermeter);
        }
        #endregion
    }
}
