/*
 * Writable four-byte register 2 holding a cumulative pulse count, shown as a volume equal to count
 * × pulse weight, rounded to three places. Decoding and encoding both update NumberOfPulses.
 * GetParameters therefore reports the count from the latest decode or encode, along with the
 * volume in cubic metres.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class Volume : Register<decimal>
    {
        public decimal DefaultValue
        {
            get { return MinValue; }
        }

        public virtual decimal MaxValue
        {
            get
            {
                // Takes the volume for int.MaxValue pulses, floors it with FloorTo9(3) and
                // converts that back to pulses. If that count's volume overshoots the floored
                // figure, it steps down one pulse, so the limit matches a whole pulse count.
                var calculateValue = CalculateValue(int.MaxValue);
                var floorTo9 = calculateValue.FloorTo9(3);
                var numberOfPulses = GetNumberOfPulses(floorTo9);
                var value2 = CalculateValue(numberOfPulses);
                return value2 > floorTo9
                               ? CalculateValue(numberOfPulses - 1)
                               : value2;
            }
        }

        public decimal MinValue
        {
            get { return 0; }
        }

        public override byte Number
        {
            get
            {
                return 0x02;
            }
        }

        public override byte Length
        {
            get { return 4; }
            set
            {
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public int NumberOfPulses { get; private set; }

        public virtual decimal PulseWeight { get; protected set; }

        /// <summary>
        /// Redeclares Value as getter-only, so code that sees the object as Volume gets no setter
        /// from this member.
        /// </summary>
        public new decimal Value { get { return base.Value; } }

        /// <summary>
        /// Leaves PulseWeight at zero, for derived types that set or override it.
        /// </summary>
        protected Volume()
        {
        }

        public Volume(decimal pulseWeight)
        {
            PulseWeight = pulseWeight;
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }
        }

        protected override decimal OnDecode(byte[] data)
        {
            NumberOfPulses = BitConverterExtension.ToInt32(data, 0, true);
            return CalculateValue(NumberOfPulses);
        }

        protected override byte[] OnEncode(decimal value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value",
                    string.Format("value must be in range <{0}, {1}>", MinValue, MaxValue));
            }
            // Example: weight 0.01 and value 12.34 give 1234 pulses, written as four bytes.
            NumberOfPulses = GetNumberOfPulses(value);
            return NumberOfPulses.GetBytes(true);
        }
        protected int GetNumberOfPulses(decimal value)
        {
            return (int)MathExtensions.Round(value / PulseWeight, 0);
        }

        protected decimal CalculateValue(int numberOfPulses)
        {
            return MathExtensions.Round((decimal)numberOfPulses * PulseWeight, 3);
        }

        public override ParameterBase[] GetParameters()
        {
            return new[]
            {
                new Numeric(Types.NumberOfPulses, NumberOfPulses),
                new Numeric(Types.Volume, Value, Units: Units.Meter3)
            };
        }

        internal override bool HasInstantReadParameters { get { return true; } }
    }
}
