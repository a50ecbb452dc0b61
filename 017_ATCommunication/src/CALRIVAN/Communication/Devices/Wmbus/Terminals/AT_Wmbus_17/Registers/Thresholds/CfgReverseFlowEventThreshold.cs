/*
 * Reverse-flow threshold configuration register. It takes a plain decimal threshold, encoded by
 * the shared base with the volume decimal places given at construction. This class supplies a
 * single unit and, from a watermeter register, the pulse type and averaging duration. Both of
 * those go through WatermeterValue and throw AtValueFromRegisterIsNeededException while that
 * register is empty. Encode and Decode forward to the base and then raise their events.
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
    public  class CfgReverseFlowEventThreshold : CfgReverseFlowEventThresholdBase, IDependentRegister
    {
        /// <summary>
        ///  Manager for the dependency collection.
        /// </summary>
        private readonly RegisterDependncyResolver _dependncyResolver;

        private readonly Watermeter _watermeter;
        /// <summary>
        /// The only unit this register reports, set once by the constructor.
        /// </summary>
        private readonly Units _unit;

        public override Units Unit
        {
            get { return _unit; }
        }

        /// <summary>
        /// Throws with the watermeter register's Number until that register has a value.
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
                // A fresh array per call, listing only the watermeter register.
                return new IRegister[] { _watermeter };
            }
        }

        protected override WaterMeterPulseTypes PulseType
        {
            get
            {
                return (WaterMeterPulseTypes)WatermeterValue.PulseType;
            }
        }

        protected override int AverageDurationPeriod
        {
            get
            {
                // Same dependency and the same failure as PulseType when no watermeter value is
                // present.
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
            // The event is raised after decoding, whatever boolean the base returned.
            var result = base.Decode(data, isRead);

            if (Decoded != null)
            {
                Decoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <inheritdoc/>
        public override bool Encode(decimal value)
        {
            // The base encodes the decimal first; Encoded then fires even when the result is
            // false.
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        internal CfgReverseFlowEventThreshold(Watermeter watermeter, Units unit, sbyte volumeDecimalPlaces)
            : base(volumeDecimalPlaces)
        {
            // A null watermeter is rejected before any field or resolver is set up.
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;

            _unit = unit;

            // Built after _watermeter is assigned, because it is handed that register as the
            // dependency of this instance.
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        public override byte Number
        {
            get
            {
                return 0xa9;
            }
        }
    }
}
