/*
 * Links a parameter to a read with its string value and optional alarm information; Dispose clears
 * only the read link.
 */
using AT.Models.Parameters;
using Torroza.Models.Reads;


namespace Torroza.Import.Models
{
    internal class ReadParameter : IReadParameter
    {
        public IRead Read { get; set; }
        public IParameter Parameter { get; set; }
        public string Value { get; set; }
        public object AlarmInfo { get; set; }

        public void Dispose() => Read = null;
    }
}
