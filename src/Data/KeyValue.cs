using System;

namespace DorraTec.Data
{
    /// <summary>
    /// A mutable key/value pair. Both fields are marked Savable.
    /// </summary>
    [Serializable]
    public class KeyValue<K, V>
    {
        [Savable]
        public K Key;
        [Savable]
        public V Value;

        public KeyValue(K key, V value)
        {
            Key = key;
            Value = value;
        }

        public override string ToString()
        {
            // Calls ToString on both Key and Value, so a null in either throws.
            return string.Format("{0}, {1}", Key.ToString(), Value.ToString());
        }
    }
}
