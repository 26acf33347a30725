/*
 * Wraps a native engine string, so callers can create one from a managed string, read or replace
 * its text, and print it through ToString.
 */
namespace SodaCoreWrapper
{
    /// <summary>エンジンの文字列 (CoreString) です。</summary>
    public class CoreStringWrapper : SodaIFWrapper
    {
        internal unsafe CoreStringWrapper(sodacore.CoreString_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>文字列から作ります。</summary>
        public static unsafe CoreStringWrapper FromString(string str)
        {
            // The managed string is first wrapped in a StringValue, which Native.New takes to
            // create the native object.
            return new CoreStringWrapper(sodacore.Native.New<sodacore.CoreString_i>(new sodacore.Engine.StringValue(str)));
        }

        public unsafe string GetStr()
        {
            return IF<sodacore.CoreString_i>()->GetStr();
        }

        public unsafe void SetStr(string str)
        {
            IF<sodacore.CoreString_i>()->SetStr(str);
        }

        public override string ToString()
        {
            return GetStr();
        }
    }
}
