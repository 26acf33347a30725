/*
 * Converts engine result codes into exceptions, attaching the engine's last error information when
 * it belongs to the same code.
 */
namespace SodaCoreWrapper
{
    /// <summary>エンジンの戻り値 (SodaResult) を例外に変換します。</summary>
    internal static unsafe class SodaError
    {
        /// <summary>失敗 (負の値) なら、エンジンの最後のエラー情報を付けて SodaCoreException を投げます。</summary>
        internal static int Check(int rc)
        {
            if (rc < 0)
            {
                throw Create(rc);
            }
            // Zero and positive codes are returned unchanged, so callers can still use a positive
            // result.
            return rc;
        }

        internal static SodaCoreException Create(int rc)
        {
            var last = sodacore.Engine.ErrorInfo.Last;
            // The last error is used only when its code equals rc. Otherwise the message is the
            // SodaResult name, or the number itself if the enum has no name for that code.
            if (last == null || last.Code != rc)
            {
                return new SodaCoreException(rc, ((SodaResult)rc).ToString());
            }
            return new SodaCoreException(rc, last.Message, new ErrorInfoWrapper(sodacore.Native.New<sodacore.ErrorInfo_i>(last)));
        }
    }
}
