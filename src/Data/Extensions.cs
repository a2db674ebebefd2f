/*
 * Small helpers: start and stop for System.Threading.Timer, and linear key lookups over sequences
 * of KeyValue pairs, which AppendValues uses to merge integer totals. Lookups scan in order and
 * return the first match.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace DorraTec.Data
{
    public static class Extensions
    {
        public static void Stop(this Timer timer)
        {
            // Infinite due time and period disable the timer without disposing it.
            timer.Change(Timeout.Infinite, Timeout.Infinite);
        }
        public static void Start(this Timer timer, int interval)
        {
            // First callback after interval milliseconds, then every interval.
            timer.Change(interval, interval);
        }

        public static bool ContainsKey<K, V>(this IEnumerable<KeyValue<K, V>> keyValues, K key)
        {
            foreach (var item in keyValues)
            {
                if (item.Key.Equals(key))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns default(V) when absent, so a missing key and a stored 0 or null look the same.
        /// </summary>
        public static V GetValue<K, V>(this IEnumerable<KeyValue<K, V>> keyValues, K key)
        {
            foreach (var item in keyValues)
            {
                if (item.Key.Equals(key))
                {
                    return item.Value;
                }
            }
            return default(V);
        }
        public static KeyValue<K, V> Get<K, V>(this IEnumerable<KeyValue<K, V>> keyValues, K key)
        {
            foreach (var item in keyValues)
            {
                if (item.Key.Equals(key))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Merges by key: source [(a,2)] plus others [(a,3),(b,1)] gives [(a,5),(b,1)]. New keys
        /// get their own KeyValue, and a key repeated in others is summed into the entry added for
        /// its first occurrence.
        /// </summary>
        public static void AppendValues<K>(this List<KeyValue<K, int>> source, List<KeyValue<K, int>> others)
        {
            foreach (var item in others)
            {
                if (source.ContainsKey(item.Key))
                {
                    source.Get(item.Key).Value += item.Value;
                }
                else
                {
                    source.Add(new KeyValue<K, int>(item.Key, item.Value));
                }
            }
        }
    }
}
