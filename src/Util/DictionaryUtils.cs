/*
 * Dictionary helpers: lookups that fall back to a default instead of throwing on a missing key,
 * and a brace-delimited text dump of any non-generic dictionary for logging.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Util
{
    public class DictionaryUtils
    {
        /// <summary>
        /// A missing key gives default(V), which is null for reference types and 0 for numbers, so
        /// a stored default cannot be told apart from an absent key.
        /// </summary>
        public static V GetParam<K, V>(Dictionary<K, V> map, K key)
        {
            return GetParam<K, V>(map, key, default(V));
        }

        public static V GetParam<K, V>(Dictionary<K, V> map, K key, V defaultValue)
        {
            V value;
            return map.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Each entry is followed by a comma, so {a:1, b:2} prints as "{a=1,b=2,}" and an empty map
        /// prints as "{}".
        /// </summary>
        public static string ToString(IDictionary map)
        {
            var sb = new StringBuilder();
            sb.Append("{");
            foreach (DictionaryEntry entry in map)
            {
                sb.Append(entry.Key);
                sb.Append("=");
                sb.Append(entry.Value);
                sb.Append(",");
            }
            sb.Append("}");
            return sb.ToString();
        }
    }
}
