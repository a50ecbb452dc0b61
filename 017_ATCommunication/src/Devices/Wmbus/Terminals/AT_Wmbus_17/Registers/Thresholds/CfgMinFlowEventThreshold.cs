/*
 * Wraps the minimum-flow threshold configuration register, number 0xA7, for the AT_Wmbus_17
 * terminal. It holds two units fixed at construction, one for volume per measurement and one for
 * the flow threshold. Volume and flow decimal places go to the base class. Pulse type and
 * averaging duration come from the watermeter register and throw
 * AtValueFromRegisterIsNeededException until that register has a value. Decode and Encode raise
 * their events only after the base method returns.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Thresholds
{
    public class CfgMinFlowEventThreshold : CfgMinFlowEventThresholdBase, IDependentRegister
    {
        /// <summary>
        /// Holds this register together with the watermeter, added once in the constructor.
        /// </summary>
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _volumePerMeasurementUnit;
        private readonly Units _flowThresholdDtUnit;

        public override Units VolumePerMeasurementUnit
        {
            get { return _volumePerMeasurementUnit; }
        }

        public override Units FlowThresholdDtUnit
        {
            get { return _flowThresholdDtUnit; }
        }

        /// <summary>
        /// The null ValueObject check guards every property below that reads watermeter settings.
        /// </summary>
        private Data.Watermeter WatermeterValue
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

        /// <summary>
        /// Each call allocates a new single-entry array containing the watermeter.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[]
                                       {
                                         _watermeter
                                       }; }
        }

        /// <summary>
        /// Read on demand, so it reflects whatever value the watermeter register holds at that
        /// moment.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        /// <summary>
        /// Taken from the watermeter's AveragingDurationValue; throws like WatermeterValue when
        /// there is no value.
        /// </summary>
        protected override int AverageDurationPeriod
        {
            get { return WatermeterValue.AveragingDurationValue; }
        }

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        /// <summary>
        /// The base decode runs first, then Decoded is raised, then the base result is returned,
        /// even if false.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            var result = base.Decode(data, isRead);

            if (Decoded != null)
            {
                Decoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// Encoded is skipped if base.Encode throws; otherwise it fires whatever the result.
        /// </summary>
        public override bool Encode(MinFlowEventThreshold value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// Argument order matters: volumeDecimalPlaces goes first and flowDecimalPlaces second to
        /// the base constructor. The two units are stored here after the null check.
        /// </summary>
        internal CfgMinFlowEventThreshold(Watermeter watermeter, Units volumePerMeasurementUnit, Units flowThresholdDtUnit, sbyte volumeDecimalPlaces, sbyte flowDecimalPlaces) :
            base(volumeDecimalPlaces, flowDecimalPlaces)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;
            _volumePerMeasurementUnit = volumePerMeasurementUnit;
            _flowThresholdDtUnit = flowThresholdDtUnit;

            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);        
        }

        public override byte Number
        {
            get { return 0xA7; }
        }

    }
}
