/*
 * Pairs a byte and a short value and compares them by value. Two models are equal when both fields
 * match, and the hash mixes the fields with 397 so that equal models hash alike.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class WatermeterModel
    {
        public byte Value1 { get; set; }
        public short Value2 { get; set; }

        #region Overrides of Object

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An instance of a subclass also passes this test and is compared on the same two
            // fields.
            if (!(obj is WatermeterModel)) return false;
            return Equals((WatermeterModel) obj);
        }

        protected bool Equals(WatermeterModel other)
        {
            return Value1 == other.Value1 && Value2 == other.Value2;
        }

        public override int GetHashCode()
        {
            unchecked { return (Value1.GetHashCode() * 397) ^ Value2.GetHashCode(); }
        }

        #endregion
    }
}
