/*
 * Shared base for numeric parameter types. The value lives in a nullable decimal, ObjectValue
 * accepts anything Convert can turn into a decimal, and ToString formats with the invariant
 * culture. Subclasses supply the Invalid flag and their own byte encoding.
 */
using System;
using Apt.Utils.Conversion;
using System.Globalization;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    public abstract class DecimalTypeBase : TypeBase
    {

        protected DecimalTypeBase(Decimal? value)
        {
            this.Value = value;
        }

        protected DecimalTypeBase()
        {
        }

        protected DecimalTypeBase(TypeBase value)
            : base(value)
        { }


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Invalid wins over the value, so an invalid reading prints "Invalid" even when Value
            // is still set.
            if (this.Invalid) { return "Invalid"; }
            if (Value == null) { return String.Empty; }
            return Value.Value.ToString(CultureInfo.InvariantCulture);
        }

        public override object ObjectValue
        {
            get
            {
                return this.Value;
            }
            set
            {
                if (value == null) { this.Value = null; return; }
                // Convert.ToDecimal takes any IConvertible, e.g. a boxed int 5 becomes 5m. A
                // non-convertible object throws.
                this.Value = Convert.ToDecimal(value);
            }
        }

        public Decimal? Value;

        public static implicit operator Decimal(DecimalTypeBase d)
        {
            // Throws InvalidOperationException when Value is null, unlike the Decimal? conversion
            // below.
            return d.Value.Value;
        }
        public static implicit operator Decimal?(DecimalTypeBase d)
        {
            return d.Value;
        }
    }
}
