namespace SodaCoreWrapper
{
    /// <summary>ファイルに書き出せるデータセットです。</summary>
    public class ExportableDataSetWrapper : SodaIFWrapper
    {
        internal unsafe ExportableDataSetWrapper(sodacore.ExportableDataSet_i* pIF)
            : base(pIF)
        {
        }

        private protected unsafe ExportableDataSetWrapper(void* pIF)
            : base(pIF)
        {
        }
    }
}
