/*
 * Wraps an engine path string that can be created from a managed string and read or written as
 * text. The static Str helper lets callers pass a null wrapper through as a null string.
 */
namespace SodaCoreWrapper
{
    /// <summary>エンジンのパス文字列 (PathString) です。</summary>
    public class PathStringWrapper : SodaIFWrapper
    {
        internal unsafe PathStringWrapper(sodacore.PathString_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>文字列から作ります。</summary>
        public static unsafe PathStringWrapper FromString(string str)
        {
            // The string goes into a StringValue, and Native.New makes the PathString_i around it.
            return new PathStringWrapper(sodacore.Native.New<sodacore.PathString_i>(new sodacore.Engine.StringValue(str)));
        }

        public unsafe string GetStr()
        {
            return IF<sodacore.PathString_i>()->GetStr();
        }

        public unsafe void SetStr(string str)
        {
            IF<sodacore.PathString_i>()->SetStr(str);
        }

        public override string ToString()
        {
            return GetStr();
        }

        /// <summary>null を許してパス文字列を取り出します。</summary>
        internal static string Str(PathStringWrapper p)
        {
            // For example, Str(null) is null; otherwise the result is the current text.
            return p == null ? null : p.GetStr();
        }
    }
}
