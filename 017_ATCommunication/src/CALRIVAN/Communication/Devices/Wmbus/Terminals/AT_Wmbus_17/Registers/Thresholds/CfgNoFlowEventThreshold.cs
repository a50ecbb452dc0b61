/*
 * No-flow threshold configuration register. The shared base is built with the volume decimal
 * places. This class adds a per-measurement unit and a per-day unit, both fixed at construction,
 * and the pulse type from a watermeter register. It overrides no averaging duration, so PulseType
 * is its only read of the watermeter value. That read throws AtValueFromRegisterIsNeededException
 * while the watermeter register is empty. Decode and Encode defer to the base and then raise
 * Decoded or Encoded.
 */
using System;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using CALRIVAN.Communication.Exceptions;
using CALRIVAN.Communication.Registers;
using CALRIVAN.Enums;
using CALRIVAN.Models.Parameters;

namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Thresholds
{
    public class CfgNoFlowEventThreshold : CfgNoFlowEventThresholdBase, IDependentRegister
    {
        /// <summary>
        ///  Manager for the dependency collection.
        /// </summary>
        private readonly RegisterDependncyResolver _dependncyResolver;

        /// <summary>
        /// Required dependency; rejected when null by the constructor.
        /// </summary>
        private readonly Watermeter _watermeter;
        private readonly Units _volumePerMeasurementUnit;
        /// <summary>
        /// Returned unchanged by VolumePerDayUnit.
        /// </summary>
        private readonly Units _volumePerDayUnitUnit;


        public override Units VolumePerMeasurementUnit
        {
            get { return _volumePerMeasurementUnit; }
        }

        public override Units VolumePerDayUnit
        {
            get { return _volumePerDayUnitUnit; }
        }

        /// <summary>
        /// Here the constructor comes before the properties, but the order of steps inside it is
        /// the same as in the sibling registers.
        /// </summary>
        internal CfgNoFlowEventThreshold(Watermeter watermeter, Units volumePerMeasurementUnit, Units volumePerDayUnitUnit, sbyte volumeDecimalPlaces)
            : base(volumeDecimalPlaces)
        {
            // Guard runs before any assignment, so no resolver is created for a null watermeter.
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;

            _volumePerMeasurementUnit = volumePerMeasurementUnit;
            _volumePerDayUnitUnit = volumePerDayUnitUnit;

            // The resolver is handed this instance and then the watermeter register as its
            // dependency.
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        /// <summary>
        /// A null ValueObject means the watermeter register holds no value yet. The exception
        /// carries that register's Number.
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
                // Builds a new one-element array each call.
                return new IRegister[] { _watermeter };
            }
        }

        protected override WaterMeterPulseTypes PulseType
        {
            get
            {
                // Cast without a range check; fails through WatermeterValue if the watermeter
                // register is empty.
                return (WaterMeterPulseTypes)WatermeterValue.PulseType;
            }
        }

        /// <inheritdoc/>
        public event EventHandler Encoded;

        /// <inheritdoc/>
        public event EventHandler Decoded;

        /// <inheritdoc />
        public override bool Decode(byte[] data, bool isRead)
        {
            // Decoded is raised after the base call, regardless of its result; an exception from
            // the base skips it.
            var result = base.Decode(data, isRead);

            if (Decoded != null)
            {
                Decoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <inheritdoc/>
        public override bool Encode(Models.Thresholds.NoFlowEventThreshold value)
        {
            // Same order for encoding: base first, then Encoded.
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        public override byte Number
        {
            get
            {
                return 0xa6;
            }
        }
    }
}
