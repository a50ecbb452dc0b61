/*
 * Configuration register 161 holds a volume whose upper limit and pulse settings come from the
 * watermeter register it is given. MaxValue, PulseType and AverageDurationPeriod all go through
 * WatermeterValue. Each of them therefore throws AtValueFromRegisterIsNeededException until the
 * watermeter register holds a value. Encode and Decode defer to the base class and then raise
 * Encoded or Decoded.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Cfg
{
    public class CfgVolume : CfgVolumeBase, IDependentRegister  
    {
        public override decimal MaxValue
        {
            get
            {
                decimal watermeterPulserWeight = WatermeterValue.PulseWeight;
                // Scales int.MaxValue pulses to a volume. With a pulse weight of 10 and 2 decimal
                // places: 10 × 1000 × 2147483647 / 100 = 214748364700, which is then passed to
                // Floor with the same decimal places. A negative ValueDecimalPlaces makes the
                // divisor a fraction and raises the result.
                decimal maximalPossibleVolume = watermeterPulserWeight * 1000.0M * int.MaxValue / (decimal)Math.Pow(10, ValueDecimalPlaces);
                return maximalPossibleVolume.Floor(ValueDecimalPlaces);
            }
        }

        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _unit;
        private readonly sbyte _decimalPlaces;

        /// <summary>
        /// Tests ValueObject before returning the typed Value, so a register that was never read or
        /// set raises the exception instead of yielding null.
        /// </summary>
        private AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data.Watermeter WatermeterValue
        {
            get 
            {
                if (_watermeter.ValueObject == null)
                {
                    throw new AT.Communication.Exceptions.AtValueFromRegisterIsNeededException(_watermeter.Number);
                }
                return _watermeter.Value; 
            }
        }
        /// <summary>
        /// Builds a new one-element array on each call, so a caller that changes it does not affect
        /// the register.
        /// </summary>
        public override IRegister[] IsDependentOn { get { return new IRegister[] { _watermeter }; } }

        protected override AT.Enums.WaterMeterPulseTypes PulseType
        { 
            get { return (AT.Enums.WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }
        protected override int AverageDurationPeriod
        {
            get { return WatermeterValue.AveragingDurationValue; }
        }


        public override Units Unit { get { return _unit; } }


        public event EventHandler Encoded;
        public event EventHandler Decoded;

        /// <summary>
        /// Decoded is raised after the base decode whatever it returns. Handlers get no result flag
        /// and must inspect the register themselves.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            bool result = base.Decode(data, isRead);

            if (Decoded != null)
			{
				Decoded(this, EventArgs.Empty);
			}

            return result;
        }

        public override bool Encode(decimal value)
        {
            bool result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// The resolver is created only after the fields are set, with the watermeter added as its
        /// one dependency.
        /// </summary>
        internal CfgVolume(Watermeter watermeter, Units unit, sbyte decimalPlaces)
        {
            if (watermeter == null) { throw new ArgumentNullException("watermeter"); }

            _watermeter = watermeter;
            _unit = unit;
            _decimalPlaces = decimalPlaces;

            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        public override byte Number
        {
            get { return 161; }
        }
        public override sbyte ValueDecimalPlaces
        {
            get { return _decimalPlaces; }
        }
    }
}
