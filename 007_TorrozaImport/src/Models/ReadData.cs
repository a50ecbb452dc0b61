/*
 * Minimal read data entry whose Dispose clears the back reference to its read.
 */
using Torroza.Models.Reads;


namespace Torroza.Import.Models
{
    internal class ReadData : IReadData
    {
        public IRead Read { get; set; }

        public void Dispose() => Read = null;
    }
}
