/*
 * Key and value pair with a parameterless constructor and settable properties, which XmlSerializer
 * needs; ChartData uses it for SourceDataAxis.
 */
namespace Torroza.Database.Reports.DocumentData
{
    public class SerializableKeyValuePair<TKey, TValue>
    {
        public SerializableKeyValuePair() { }

        public SerializableKeyValuePair(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; set; }

        public TValue Value { get; set; }
    }
}
