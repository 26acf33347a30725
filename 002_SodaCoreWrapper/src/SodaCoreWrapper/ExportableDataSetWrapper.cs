/*
 * Wraps a native data set that can write itself to a file; the typed constructor wraps directly,
 * and the untyped protected one lets subclasses pass their own interface pointer.
 */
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

        /// <summary>CSV/TSV (UTF-8) で書き出します。</summary>
        public unsafe void Export(PathStringWrapper path, OutputFileFormat format)
        {
            // The format is mapped to its native ID before the call, and the returned status goes
            // to SodaError.Check; path must not be null, as GetStr is called on it directly.
            SodaError.Check(IF<sodacore.ExportableDataSet_i>()->Export(path.GetStr(), (int)Module1.ToFileOutputFormatID(format)));
        }
    }
}
