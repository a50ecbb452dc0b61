/*
 * Configures water-leak event threshold register 0xAA over CfgWaterLeakEventThresholdBase, with a
 * fixed flow threshold unit and flow decimal places handed to the base. The pulse type and
 * averaging period come from the watermeter register's decoded value each time the base reads
 * them, so the watermeter must be read or set first. The base converts the WaterLeakageThreshold
 * values, and Encoded or Decoded is raised afterwards.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Events;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;
using Units = AT.Models.Parameters.Units;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds
{
    public class CfgWaterLeakEventThreshold : CfgWaterLeakEventThresholdBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _flowThresholdDtUnit;
        public override Units FlowThresholdDtUnit => _flowThresholdDtUnit;

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        /// <summary>
        /// Until the watermeter register has a value, this throws
        /// AtValueFromRegisterIsNeededException carrying that register's number.
        /// </summary>
        Data.Watermeter WatermeterValue
        {
            get
            {
                if (_watermeter.ValueObject == null)
                {
                    throw new AtValueFromRegisterIsNeededException(_watermeter.Number);
                }

                return _watermeter.Value;
            }
        }


        public override IRegister[] IsDependentOn => new IRegister[] {_watermeter};

        /// <summary>
        /// Converts by numeric value from the data pulse type to the Enums one.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType => (WaterMeterPulseTypes) WatermeterValue.PulseType;

        /// <summary>
        /// Comes from the watermeter's AveragingDurationValue, which is 100 for Seconds100, the
        /// only duration it handles.
        /// </summary>
        protected override int AverageDurationPeriod => WatermeterValue.AveragingDurationValue;

        public override bool Decode(byte[] data, bool isRead)
        {
            bool result = base.Decode(data, isRead);
            // Raised after the base returns, with either result; an exception from the base skips
            // it.
            Decoded?.Invoke(this, EventArgs.Empty);
            return result;
        }

        public override bool Encode(WaterLeakageThreshold value)
        {
            bool result = base.Encode(value);
            Encoded?.Invoke(this, EventArgs.Empty);
            return result;
        }

        /// <summary>
        /// Checks for a null watermeter after the base constructor, then adds the watermeter to a
        /// resolver bound to this register.
        /// </summary>
        internal CfgWaterLeakEventThreshold(Watermeter watermeter, Units flowThresholdDtUnit, sbyte flowDecimalPlaces)
            : base(flowDecimalPlaces)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException(nameof(watermeter));
            }

            _watermeter = watermeter;
            _flowThresholdDtUnit = flowThresholdDtUnit;
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        public override byte Number => 0xAA;
    }
}
