/*
 * Wraps a native row scanner. A path is opened, and the read can be limited, filtered by columns
 * and masked per column. The header and rows are then read, with GetNextRow returning null when no
 * row is left. Each method calls the native scanner directly.
 */
namespace SodaCoreWrapper
{
    /// <summary>データファイルを先頭から 1 行ずつ読みます。</summary>
    public class RowScannerWrapper : SodaIFWrapper
    {
        internal unsafe RowScannerWrapper(sodacore.RowScanner_i* pIF)
            : base(pIF)
        {
        }

        private unsafe sodacore.RowScanner_i* Scanner => IF<sodacore.RowScanner_i>();

        /// <summary>ファイルを開きます。開けなければ SodaCoreException。</summary>
        public unsafe bool Open(PathStringWrapper path)
        {
            // Failures throw, so the method either returns true or does not return at all.
            SodaError.Check(Scanner->Open(path.GetStr()));
            return true;
        }

        /// <summary>読む行数の上限。</summary>
        public unsafe void SetReadLimit(int limit)
        {
            Scanner->SetReadLimit(limit);
        }

        /// <summary>読む列をリストの列に絞ります。</summary>
        public unsafe void SetColumnFilterWithColumnList(ColumnListWrapper columnList)
        {
            // columnList must not be null, because its interface pointer is read directly.
            Scanner->SetColumnFilter((sodacore.ColumnList_i*)columnList.m_pIF);
        }

        /// <summary>その列の値を maskWord に置き換えて読みます。</summary>
        public unsafe void RegisterMaskingByColumnName(CoreStringWrapper columnName, CoreStringWrapper maskWord)
        {
            // Both arguments must be non-null.
            Scanner->RegisterMaskingByColumnName(columnName.GetStr(), maskWord.GetStr());
        }

        /// <summary>列名 (ヘッダー行)。</summary>
        public unsafe CoreStringListWrapper GetHeaderInfo()
        {
            return new CoreStringListWrapper(Scanner->GetHeaderInfo());
        }

        /// <summary>次の行。終わりなら null。</summary>
        public unsafe RowWrapper GetNextRow()
        {
            var p = Scanner->GetNextRow();
            // A null native row ends the scan and is returned as null rather than wrapped.
            return p == null ? null : new RowWrapper(p);
        }

        /// <summary>これまでに読んだ行数。</summary>
        public unsafe int GetCurrentRowCount()
        {
            return Scanner->GetCurrentRowCount();
        }
    }
}
