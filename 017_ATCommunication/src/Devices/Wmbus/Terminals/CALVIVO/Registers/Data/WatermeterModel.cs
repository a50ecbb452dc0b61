/*
 * Holds two numbers with value equality. Two instances are equal when Value1 and Value2 both
 * match, and GetHashCode combines the same two fields, letting the multiplication wrap.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	public class WatermeterModel
	{
		public byte Value1 { get; set; }

		public short Value2 { get; set; }

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			if (!(obj is WatermeterModel))
			{
				return false;
			}

			return Equals((WatermeterModel)obj);
		}

		protected bool Equals(WatermeterModel other)
		{
			return Value1 == other.Value1 && Value2 == other.Value2;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return (Value1.GetHashCode() * 397) ^ Value2.GetHashCode();
			}
		}
	}
}
