/*
 * Extension helpers: a cast that yields null on mismatch, and a Dispose call that logs and
 * swallows its exception.
 */
using System;

namespace SodaGui.Utility
{
    public static class ObjectExtension
    {
        /// <summary>
        /// 指定の型にキャストします。キャストできなければnullを返します(as 演算子と同じ)。
        /// </summary>
        public static T As<T>(this object obj) where T : class
        {
            // Returns null both for a null obj and for an object of another type.
            return obj as T;
        }

        /// <summary>
        /// 破棄します。破棄で発生した例外はログに残して無視します(finally 節での後始末用)。
        /// </summary>
        public static void TryDispose(this IDisposable obj)
        {
            try
            {
                obj.Dispose();
            }
            catch (Exception ex)
            {
                // Logs the runtime type name, so the warning shows which object failed.
                Logger.Warn(string.Format("[Warn] TryDispose {0} ErrorMessage = {1}", obj.GetType().Name, ex.Message));
            }
        }
    }
}
