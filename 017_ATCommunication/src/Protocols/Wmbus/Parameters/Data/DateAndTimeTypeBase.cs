/*
 * Abstract base for date and time parameter values. It keeps a nullable DateTime in the public
 * Value field, exposes it untyped through ObjectValue, and converts implicitly to DateTime and
 * DateTime?. Subclasses report through HasDate and HasTimeOfDay which parts of the value carry
 * meaning.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    public abstract class DateAndTimeTypeBase : TypeBase
    {
        public DateTime? Value;

        protected DateAndTimeTypeBase(DateTime? value)
        {
            this.Value = value;
        }

        protected DateAndTimeTypeBase(TypeBase value)
            : base(value)
        {
        }

        protected DateAndTimeTypeBase()
        {
        }

        public override object ObjectValue
        {
            get
            {
                return Value;
            }
            set
            {
                // The cast throws InvalidCastException for any non-null object that is not a boxed
                // DateTime.
                Value = (DateTime?)value;
            }
        }
        public static implicit operator DateTime(DateAndTimeTypeBase d)
        {
            // Reading Value.Value throws InvalidOperationException when no date is held.
            return d.Value.Value;
        }
        public static implicit operator DateTime?(DateAndTimeTypeBase d)
        {
            return d.Value;
        }

        public abstract Boolean HasDate { get; }
        public abstract Boolean HasTimeOfDay { get; }
    }
}
