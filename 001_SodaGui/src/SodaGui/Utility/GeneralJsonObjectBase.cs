/*
 * Holds key/value pairs in a dictionary, for output as one JSON object.
 */
using System.Collections.Generic;

namespace SodaGui.Utility
{
    /// <summary>
    /// キーと値の組をそのままJSONのオブジェクトとして出力するためのクラスの基底
    /// </summary>
    public class GeneralJsonObjectBase
    {
        /// <summary>JSONに出力するキーと値</summary>
        public Dictionary<string, object> ItemDic { get; } = new Dictionary<string, object>();

        /// <summary>
        /// キーの値を追加します(既にあれば置き換えます)。
        /// </summary>
        public void AddOrReplace(string key, object value)
        {
            // Indexer assignment adds or overwrites, so a repeated key never throws.
            ItemDic[key] = value;
        }
    }
}
