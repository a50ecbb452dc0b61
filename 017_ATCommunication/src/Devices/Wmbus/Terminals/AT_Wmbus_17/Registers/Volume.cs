/*
 * Exposes the read-only volume register, number 0x10, for the AT_Wmbus_17 terminal, with unit and
 * decimal places fixed at construction. Its upper limit MaxValue is computed from the pulse weight
 * held by the watermeter register. Pulse type and averaging duration also come from that register.
 * Every one of these throws AtValueFromRegisterIsNeededException until the watermeter has a value.
 * Decode and Encode forward to the base class and raise Decoded or Encoded afterwards.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers
{
    /// <summary>
    /// Impulzusszámláló.
    /// </summary>
    public class Volume : VolumeBase, IDependentRegister
    {
        /// <summary>
        /// Registers the watermeter as this register's dependency, set up once in the constructor.
        /// </summary>
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _unit;
        private readonly sbyte _decimalPlaces;

        /// <summary>
        /// PulseWeight times 1000 times int.MaxValue is divided by ten to the power
        /// ValueDecimalPlaces, then passed with ValueDecimalPlaces to MathExtensions.Floor. For
        /// example, PulseWeight 0.5 with 3 decimal places gives 0.5 * 1000 * 2147483647 / 1000 =
        /// 1073741823.5. A negative decimal place count makes the divisor below 1, which enlarges
        /// the result.
        /// </summary>
        public override decimal MaxValue
        {
            get { return MathExtensions.Floor(WatermeterValue.PulseWeight * 1000.0m * int.MaxValue / (decimal)Math.Pow(10, ValueDecimalPlaces), ValueDecimalPlaces); }
        }

        public override sbyte ValueDecimalPlaces
        {
            get { return _decimalPlaces; }
        }

        /// <summary>
        /// Throws AtValueFromRegisterIsNeededException with the watermeter's register number when
        /// it has no value, which also makes MaxValue throw.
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
        /// Returns a new array each time with the watermeter as the sole dependency.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[]
                                       {
                                         _watermeter
                                       }; }
        }

        /// <summary>
        /// Cast from the watermeter's pulse type; read fresh on each access.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        protected override int AverageDurationPeriod
        {
            get { return WatermeterValue.AveragingDurationValue; }
        }

        public override Units Unit
        {
            get { return _unit; }
        }

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        /// <summary>
        /// Decoded is raised once the base decode returns, independent of its result.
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
        /// Encoded is raised after base.Encode, whose result is returned unchanged.
        /// </summary>
        public override bool Encode(decimal value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// No base arguments are passed; unit and decimal places are stored only after the
        /// watermeter passes the null check.
        /// </summary>
        internal Volume(Watermeter watermeter, Units unit, sbyte decimalPlaces)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;
            _unit = unit;
            _decimalPlaces = decimalPlaces;
            
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);        
        }

        public override byte Number
        {
            get { return 0x10; }
        }

        /// <summary>
        /// Always true, so this register is reported as read-only.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }
    }
}
