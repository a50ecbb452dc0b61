/*
 * Wraps the no-flow threshold configuration register, number 0xA6, for the AT_Wmbus_17 terminal.
 * Units for volume per measurement and volume per day are fixed at construction, and only volume
 * decimal places go to the base class. Only the pulse type is taken from the watermeter register,
 * which must hold a value before it is read. Decode and Encode call the base first and then raise
 * Decoded or Encoded.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.Models.Thresholds;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Thresholds
{
    public class CfgNoFlowEventThreshold : CfgNoFlowEventThresholdBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _volumePerMeasurementUnit;
        /// <summary>
        /// Backs VolumePerDayUnit, despite the doubled Unit in its name.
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
        /// Here the constructor comes before the watermeter accessors, but runs the same steps:
        /// base call, null check, stored units, then dependency registration.
        /// </summary>
        internal CfgNoFlowEventThreshold(Watermeter watermeter, Units volumePerMeasurementUnit, Units volumePerDayUnitUnit, sbyte volumeDecimalPlaces) : base(volumeDecimalPlaces)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;
            _volumePerMeasurementUnit = volumePerMeasurementUnit;
            _volumePerDayUnitUnit = volumePerDayUnitUnit;

            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);        
        }

        /// <summary>
        /// Throws AtValueFromRegisterIsNeededException with the watermeter's register number when
        /// it has no value object.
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
        /// The returned array is new on every access and holds only the watermeter.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[]
                                       {
                                         _watermeter
                                       }; }
        }

        /// <summary>
        /// The only watermeter-derived setting here; unlike most sibling registers, no averaging
        /// duration is overridden.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        /// <summary>
        /// Decoded is raised after base.Decode completes and does not depend on its result.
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
        /// Encoded is raised after base.Encode completes, and the base result is returned as is.
        /// </summary>
        public override bool Encode(NoFlowEventThreshold value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        public override byte Number
        {
            get { return 0xA6; }
        }

    }
}
