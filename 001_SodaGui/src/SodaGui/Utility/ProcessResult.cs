namespace SodaGui.Utility
{
    /// <summary>
    /// 外部ツール(mk-insight など)の処理結果
    /// </summary>
    public enum ProcessResult
    {
        /// <summary>未実行</summary>
        NONE,
        /// <summary>成功</summary>
        SUCCESS,
        /// <summary>失敗</summary>
        FAILURE,
        /// <summary>キャンセル</summary>
        CANCELED,
    }
}
