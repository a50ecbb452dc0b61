/*
 * Min-flow threshold configuration register. The shared base is given both volume and flow decimal
 * places. This class adds two units fixed at construction, a volume-per-measurement unit and a
 * flow-threshold unit. Pulse type and averaging duration are read from a watermeter register
 * through WatermeterValue. That getter throws AtValueFromRegisterIsNeededException until the
 * watermeter register has been given a value. Decode and Encode call the base first and then raise
 * their event, so subscribers only see completed operations.
 */
using System;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data;
using CALRIVAN.Communication.Exceptions;
using CALRIVAN.Communication.Registers;
using CALRIVAN.Enums;
using CALRIVAN.Models.Parameters;

namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Thresholds
{
    public  class CfgMinFlowEventThreshold : CfgMinFlowEventThresholdBase, IDependentRegister
    {
        /// <summary>
        ///  Manager for the dependency collection.
        /// </summary>
        private readonly RegisterDependncyResolver _dependncyResolver;

        /// <summary>
        /// Never null after construction; all watermeter-derived data is read through
        /// WatermeterValue.
        /// </summary>
        private readonly Watermeter _watermeter;
        /// <summary>
        /// Readonly units, returned unchanged by VolumePerMeasurementUnit and FlowThresholdDtUnit.
        /// </summary>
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
        /// Throws with the watermeter register's Number when its ValueObject is null, so the caller
        /// can see which register must be read first.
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

        public override IRegister[] IsDependentOn
        {
            get
            {
                // A new array each call; the watermeter register is the only dependency listed.
                return new IRegister[] { _watermeter };
            }
        }

        protected override WaterMeterPulseTypes PulseType
        {
            get
            {
                // The raw pulse type is cast to WaterMeterPulseTypes with no range check here.
                return (WaterMeterPulseTypes)WatermeterValue.PulseType;
            }
        }

        protected override int AverageDurationPeriod
        {
            get
            {
                // Throws the same exception as PulseType while the watermeter register is empty.
                return WatermeterValue.AveragingDurationValue;
            }
        }

        /// <inheritdoc/>
        public event EventHandler Encoded;

        /// <inheritdoc/>
        public event EventHandler Decoded;

        /// <inheritdoc />
        public override bool Decode(byte[] data, bool isRead)
        {
            // The base result is kept and returned after Decoded has been raised; the event fires
            // even when the result is false.
            var result = base.Decode(data, isRead);

            if (Decoded != null)
            {
                Decoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <inheritdoc/>
        public override bool Encode(AT_Wmbus_16_1.Registers.Data.MinFlowEventThreshold value)
        {
            // Encoding follows the same order: base first, then Encoded.
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// The two decimal-place arguments go to the base in the same order, volume first and then
        /// flow.
        /// </summary>
        internal CfgMinFlowEventThreshold(Watermeter watermeter, Units volumePerMeasurementUnit, Units flowThresholdDtUnit, sbyte volumeDecimalPlaces, sbyte flowDecimalPlaces)
            : base(volumeDecimalPlaces, flowDecimalPlaces)
        {
            // Checked before any field is set, so the resolver below never sees a null dependency.
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;

            _volumePerMeasurementUnit = volumePerMeasurementUnit;
            _flowThresholdDtUnit = flowThresholdDtUnit;

            // Set up last, once _watermeter holds the dependency it is given.
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        public override byte Number
        {
            get
            {
                return 0xa7;
            }
        }
    }
}
