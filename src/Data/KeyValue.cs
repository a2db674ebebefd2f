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
            // A null Key or Value formats as an empty string.
            return string.Format("{0}, {1}", Key, Value);
        }
    }
}
