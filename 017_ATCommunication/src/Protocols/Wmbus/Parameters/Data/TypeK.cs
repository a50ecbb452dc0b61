/*
 * Wraps a TypeKValue, made of begin, end and local times plus a signed deviation correction, and
 * exposes it through ObjectValue for generic access; the byte-array constructor decodes its input
 * during construction.
 */
using System;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    public partial class TypeK
       : TypeBase
    {
        protected TypeK(TypeBase value)
            : base(value)
        {
        }
        public TypeK(TypeKValue value)
        {
            Value = value;
        }

        public TypeK(byte[] data)
        {
            Decode(data);
        }

        public override bool Invalid { get; set; }

        public override object ObjectValue
        {
            get
            {
                return Value;
            }
            // The setter casts, so assigning an object of any other type throws
            // InvalidCastException; null is accepted.
            set
            {
                Value = (TypeKValue)value;
            }
        }

        public TypeKValue Value { get; set; }
    }

    public class TypeKValue
    {
        public TypeKValue(DateTime begin,
            DateTime end,
            DateTime localTime,
            sbyte deviationCorrection)
        {
            Begin = begin;
            End = end;
            LocalTime = localTime;
            DeviationCorrection = deviationCorrection;
        }

        public DateTime LocalTime { get; set; }

        public DateTime Begin { get; set; }

        public DateTime End { get; set; }

        /// <summary>
        /// The constructor does not set it, so it stays 0 until assigned.
        /// </summary>
        public byte DeviationFromGreenwichMeanTime { get; set; }

        public sbyte DeviationCorrection { get; set; }
    }
}
