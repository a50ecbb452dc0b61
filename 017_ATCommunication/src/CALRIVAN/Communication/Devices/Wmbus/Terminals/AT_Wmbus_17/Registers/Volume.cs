/*
 * Read-only volume register. Its unit and decimal places are fixed at construction, while the
 * pulse type, averaging duration and upper bound come from a watermeter register. MaxValue,
 * PulseType and AverageDurationPeriod all read through WatermeterValue. Each of them therefore
 * throws AtValueFromRegisterIsNeededException until the watermeter register has a value. Encode
 * and Decode delegate to VolumeBase and then raise Encoded or Decoded.
 */
using System;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data;
using CALRIVAN.Communication.Exceptions;
using CALRIVAN.Communication.Registers;
using CALRIVAN.Enums;
using CALRIVAN.Models.Parameters;
using CALRIVAN.Utils;

namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers
{
    public class Volume : VolumeBase, IDependentRegister
    {
        /// <summary>
        ///  Manager for the dependency collection.
        /// </summary>
        private readonly RegisterDependncyResolver _dependncyResolver;

        private readonly Watermeter _watermeter;
        private readonly Units _unit;
        /// <summary>
        /// Returned by ValueDecimalPlaces and used as the scale in MaxValue.
        /// </summary>
        private readonly sbyte _decimalPlaces;

        public override decimal MaxValue
        {
            get
            {
                // Scales the pulse weight by 1000 and by int.MaxValue, divides by 10 to the power
                // of the decimal places, then hands the result and the places to
                // MathExtensions.Floor. For example, pulse weight 0.001 with 3 places gives 1 ×
                // 2147483647 / 1000 = 2147483.647 before the Floor call. Math.Pow returns a
                // double, which is cast to decimal for the division. A negative sbyte value gives
                // a divisor below 1 and so raises the result.
                return
                    MathExtensions.Floor(WatermeterValue.PulseWeight * 1000.0M * int.MaxValue / (decimal)Math.Pow(10, ValueDecimalPlaces), ValueDecimalPlaces);
            }
        }

        public override sbyte ValueDecimalPlaces
        {
            get { return _decimalPlaces; }
        }

        private Data.Watermeter WatermeterValue
        {
            get
            {
                // MaxValue depends on this too, so even reading the limit needs the watermeter
                // register to have a value.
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
                // Returns a new one-element array each call.
                return new IRegister[] {_watermeter};
            }
        }

        /// <inheritdoc/>
        public event EventHandler Encoded;

        /// <inheritdoc/>
        public event EventHandler Decoded;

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
                return WatermeterValue.AveragingDurationValue;
            }
        }

        public override Units Unit
        {
            get { return _unit; }
        }

        /// <inheritdoc />
        public override bool Decode(byte[] data, bool isRead)
        {
            // Decoded fires after the base decode, whether it returned true or false.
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
            // Encoded follows the base encode in the same way.
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// Calls the parameterless base constructor; unit and decimal places are kept here instead.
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

            // Created last, once _watermeter is set, and given this register and its single
            // dependency.
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        public override byte Number
        {
            get { return 16; }
        }

        public override bool IsReadOnly
        {
            // Always true for this register.
            get { return true; }
        }
    }
}
