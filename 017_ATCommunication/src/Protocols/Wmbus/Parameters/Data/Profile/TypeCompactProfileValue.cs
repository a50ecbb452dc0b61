/*
 * Carries the result of a compact profile decode (the spacing, the increment mode and the decoded
 * entries) and renders them as one line of text.
 */
using System.Text;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data.Profile
{
    public class TypeCompactProfileValue
    {
        public SpacingValue Spacing { get; set; }

        public ProfileValue[] Values { get; set; }

        public ProfileIncrementModes IncrementMode { get; set; }

        public bool IsBaseValueNeeded
        {
            get
            {
                // True for any increment mode whose numeric value is nonzero.
                return IncrementMode != 0;
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(string.Format("Spacing: {0}, ", Spacing != null ? Spacing.ToString() : string.Empty));
            sb.Append(string.Format("IncrementMode: {0}, ", IncrementMode));
            sb.Append(string.Format("Values: ["));
            if (Values != null)
            {
                // Every entry except the last is followed by a comma, so three entries print as
                // "[a, b, c]"; a null or empty array prints "[]".
                for (var i = 0; i < Values.Length - 1; i++)
                {
                    sb.Append(string.Format("{0}, ", Values[i]));
                }
                if (Values.Length != 0)
                    sb.Append(Values[Values.Length - 1]);
            }
            sb.Append("]");
            return sb.ToString();
        }
    }
}
