/*
 * A generic pair that holds a display key and a value, both set once in the constructor and
 * read-only afterwards.
 */
namespace Torroza.Controls.Export.ExportTemplateConfiguration.Classes
{
    public class KeyValueItem<TKey, TValue>
    {
        public TKey Key { get; private set; }

        public TValue Value { get; private set; }

        public KeyValueItem(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }
    }
}
