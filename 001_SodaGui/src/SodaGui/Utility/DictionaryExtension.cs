/*
 * Dictionary helper that writes a key/value pair whether or not the key already exists, plus a
 * TryAdd alias that does the same.
 */
using System.Collections.Generic;

namespace SodaGui.Utility
{
    public static class DictionaryExtension
    {
        /// <summary>
        /// InsertOrUpdate文のようなDictionaryの操作
        /// </summary>
        /// <typeparam name="K"></typeparam>
        /// <typeparam name="V"></typeparam>
        /// <param name="dic"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        public static void AddOrReplace<K, V>(this IDictionary<K, V> dic, K key, V val)
        {
            // The key is checked first so that Add never meets a duplicate and throws; an existing
            // value is overwritten.
            if (dic.ContainsKey(key))
            {
                dic[key] = val;
            }
            else
            {
                dic.Add(key, val);
            }
        }
        /// <summary>
        /// Despite its name this overwrites an existing value through AddOrReplace rather than
        /// keeping it, and it returns nothing to tell whether a key was added.
        /// </summary>
        public static void TryAdd<K, V>(this IDictionary<K, V> dict, K key, V value) => dict.AddOrReplace(key, value);

    }
}
