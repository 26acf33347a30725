/*
 * Describes how a data set was assembled: which source tables were stacked, which tables were
 * joined side by side and through which relations, and where each output column came from. Each
 * piece is read with a count getter paired with an index getter. Every index call builds a new
 * wrapper around the engine object it gets back, without a null check.
 */
namespace SodaCoreWrapper
{
    /// <summary>結合後の列がどの表 (TableIndex) のどの列 (ColumnName) から来たかです。</summary>
    public class DataSourceColumnInfo
    {
        /// <summary>
        /// An immutable pair set once in the constructor. Nothing here validates the name or the
        /// index.
        /// </summary>
        public DataSourceColumnInfo(CoreStringWrapper columnName, int tableIndex)
        {
            ColumnName = columnName;
            TableIndex = tableIndex;
        }

        public CoreStringWrapper ColumnName { get; }

        public int TableIndex { get; }
    }

    /// <summary>データセットの組み立て方 (元の表, 横結合の表と関係, 列の出どころ) です。</summary>
    public class DataSetConcatInfoWrapper : SodaIFWrapper
    {
        internal unsafe DataSetConcatInfoWrapper(sodacore.DataSetConcatInfo_i* pIF)
            : base(pIF)
        {
        }

        private unsafe sodacore.DataSetConcatInfo_i* Info => IF<sodacore.DataSetConcatInfo_i>();

        /// <summary>適用した生成ルールのテンプレート ID (なければ -1)。</summary>
        public unsafe int GetAppliedGenerationRuleTemplateID()
        {
            return Info->GetAppliedGenerationRuleTemplateID();
        }

        public unsafe int GetSourceColumnInfoLength()
        {
            return Info->GetSourceColumnInfoLength();
        }

        public unsafe DataSourceColumnInfo GetSourceColumnInfoByIndex(int index)
        {
            // The name and the table index come from two separate engine calls with the same index
            // and are combined into one value object.
            return new DataSourceColumnInfo(CoreStringWrapper.FromString(Info->GetSourceColumnName(index)), Info->GetSourceColumnTableIndex(index));
        }

        /// <summary>元の表 (縦に結合するデータセットの集まり)。</summary>
        public unsafe DataSetTableWrapper GetSourceDataSetTable(int index)
        {
            return new DataSetTableWrapper(Info->GetSourceDataSetTable(index));
        }

        public unsafe int GetTableCount()
        {
            return Info->GetTableCount();
        }

        public unsafe JGTableWrapper GetTable(int index)
        {
            return new JGTableWrapper(Info->GetTable(index));
        }

        public unsafe int GetTableRelationCount()
        {
            return Info->GetTableRelationCount();
        }

        public unsafe JGTableRelationWrapper GetTableRelation(int index)
        {
            return new JGTableRelationWrapper(Info->GetTableRelation(index));
        }
    }
}
