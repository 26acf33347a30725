/*
 * Exposes an engine error as a code, a message and key/value parameters, and can copy all the
 * parameters into a dictionary.
 */
using System.Collections.Generic;

namespace SodaCoreWrapper
{
    /// <summary>エンジンのエラー情報 (キーと値) です。</summary>
    public class ErrorInfoWrapper : SodaIFWrapper
    {
        internal unsafe ErrorInfoWrapper(sodacore.ErrorInfo_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>エラーコード (SodaResult)。</summary>
        public unsafe int GetErrorCode()
        {
            return IF<sodacore.ErrorInfo_i>()->GetCode();
        }

        /// <summary>エラーメッセージ。</summary>
        public unsafe string GetMessage()
        {
            return IF<sodacore.ErrorInfo_i>()->GetMessage();
        }

        public unsafe CoreStringImmutableListWrapper GetKeyList()
        {
            return new CoreStringImmutableListWrapper(IF<sodacore.ErrorInfo_i>()->GetKeyList());
        }

        /// <summary>キーの値。ないときは null。</summary>
        public unsafe MsgParamWrapper GetForKey(CoreStringWrapper key)
        {
            // Converts the key with GetStr and hands the result to the other lookup.
            return GetForKey(key.GetStr());
        }

        public unsafe MsgParamWrapper GetForKey(string key)
        {
            var p = IF<sodacore.ErrorInfo_i>()->GetForKey(key);
            return p == null ? null : new MsgParamWrapper(p);
        }

        /// <summary>キーと値の辞書にします。</summary>
        public Dictionary<string, MsgParamWrapper> GetInfoDic()
        {
            // Each key in the list is looked up once, and a missing value is stored as null. A
            // repeated key overwrites the earlier entry instead of throwing. For keys ["a", "b"]
            // where only "a" has a value, the result is {a: wrapper, b: null}.
            var rc = new Dictionary<string, MsgParamWrapper>();
            foreach (var key in GetKeyList().ToStringList())
            {
                rc[key] = GetForKey(key);
            }
            return rc;
        }
    }
}
