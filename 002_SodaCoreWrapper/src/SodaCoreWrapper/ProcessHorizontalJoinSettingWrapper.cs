/*
 * Exposes the engine's horizontal-join setting as managed lists that are built anew on every
 * property read. The relation, aggregation-file and aggregation-column objects carry the native
 * setting pointer and their indexes, and go through the pointer on each access. Because of this,
 * the selected indexes they report are always the engine's current ones. Page steps and index
 * setters pass through SodaError.Check, so a negative result becomes a SodaCoreException.
 */
using System.Collections.Generic;

namespace SodaCoreWrapper
{
    /// <summary>
    /// 横結合の設定です。1 ページ目でメインのデータを選び (SetMainDataAndInitPage2)、2 ページ目で関係ごとのキーを選び
    /// (RelationList)、3 ページ目でキーが重複する側の列の集計方法を選びます (InitPage3, AggregationFileList)。
    /// </summary>
    public class ProcessHorizontalJoinSettingWrapper : SodaIFWrapper
    {
        internal unsafe ProcessHorizontalJoinSettingWrapper(sodacore.ProcessHorizontalJoinSetting_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Fetches the interface pointer anew on each use.
        /// </summary>
        private unsafe sodacore.ProcessHorizontalJoinSetting_i* Setting => IF<sodacore.ProcessHorizontalJoinSetting_i>();

        /// <summary>結合できるデータセット。</summary>
        public unsafe List<PHJSDataset> DatasetList
        {
            get
            {
                var rc = new List<PHJSDataset>();
                int cnt = Setting->GetDatasetCount();
                for (int i = 0; i < cnt; i++)
                {
                    // Name and column list are taken at read time and are not refreshed
                    // afterwards.
                    rc.Add(new PHJSDataset { Name = Setting->GetDatasetName(i), ColumnList = Setting->GetDatasetColumns(i) });
                }
                return rc;
            }
        }

        public unsafe void SetMainDataAndInitPage2(int index)
        {
            // A failed selection throws SodaCoreException here.
            SodaError.Check(Setting->SetMainDataAndInitPage2(index));
        }

        public unsafe string MainDataName => Setting->GetMainDataName();

        /// <summary>メインとほかのデータセットの関係。</summary>
        public unsafe List<PHJSRelation> RelationList
        {
            get
            {
                var rc = new List<PHJSRelation>();
                int cnt = Setting->GetRelationCount();
                for (int i = 0; i < cnt; i++)
                {
                    // Each relation gets the setting pointer and its relation index, which every
                    // later read and write uses.
                    rc.Add(new PHJSRelation(Setting, i));
                }
                return rc;
            }
        }

        /// <summary>キーを確かめ、キーが重複する側の集計の設定を作ります。</summary>
        public unsafe void InitPage3()
        {
            // A failed key check throws SodaCoreException here.
            SodaError.Check(Setting->InitPage3());
        }

        /// <summary>集計の要るデータセット (キーが重複する側)。</summary>
        public unsafe List<PHJSAggregationFile> AggregationFileList
        {
            get
            {
                var rc = new List<PHJSAggregationFile>();
                // The engine returns relation indexes, so only relations that need aggregation
                // appear. For example, with relations 0, 1 and 2 where only 2 has duplicate keys,
                // the list holds one file whose relation index is 2.
                foreach (int rel in Setting->GetAggregationRelations())
                {
                    rc.Add(new PHJSAggregationFile(Setting, rel));
                }
                return rc;
            }
        }
    }

    public partial class PHJSRelation
    {
        /// <summary>
        /// Read live through the stored relation index.
        /// </summary>
        public unsafe string Name => ptr_->GetRelationName(relIndex_);

        /// <summary>メイン側のキーの候補。</summary>
        public unsafe List<string> LeftJoinKeys => ptr_->GetLeftJoinKeys(relIndex_);

        /// <summary>相手側のキーの候補 (選んだメイン側のキーと型の合う列)。</summary>
        public unsafe List<string> RightJoinKeys => ptr_->GetRightJoinKeys(relIndex_);

        /// <summary>
        /// The index refers to LeftJoinKeys. RightJoinKeys lists columns whose type matches the
        /// chosen left key, so read it again after setting this.
        /// </summary>
        public unsafe int SelectedLeftJoinKeyIndex
        {
            get { return ptr_->GetSelectedLeftJoinKeyIndex(relIndex_); }
            set { SodaError.Check(ptr_->SetSelectedLeftJoinKeyIndex(relIndex_, value)); }
        }

        /// <summary>
        /// The index refers to RightJoinKeys as read after the left key was chosen.
        /// </summary>
        public unsafe int SelectedRightJoinKeyIndex
        {
            get { return ptr_->GetSelectedRightJoinKeyIndex(relIndex_); }
            set { SodaError.Check(ptr_->SetSelectedRightJoinKeyIndex(relIndex_, value)); }
        }
    }

    public partial class PHJSAggregationFile
    {
        /// <summary>
        /// This is the relation's name, read through the stored relation index.
        /// </summary>
        public unsafe string Name => ptr_->GetRelationName(relIndex_);

        /// <summary>集計する列。</summary>
        public unsafe List<PHJSAggregationColumn> ColumnList
        {
            get
            {
                var rc = new List<PHJSAggregationColumn>();
                int cnt = ptr_->GetAggregationColumnCount(relIndex_);
                for (int i = 0; i < cnt; i++)
                {
                    rc.Add(new PHJSAggregationColumn(ptr_, relIndex_, i));
                }
                return rc;
            }
        }
    }

    public partial class PHJSAggregationColumn
    {
        /// <summary>
        /// The name, column type and method list are read once here and cached. Only
        /// SelectedMethodIndex goes back to the engine later.
        /// </summary>
        internal unsafe PHJSAggregationColumn(sodacore.ProcessHorizontalJoinSetting_i* ptr, int relIndex, int aggColumnIndex)
        {
            ptr_ = ptr;
            relIndex_ = relIndex;
            aggColumnIndex_ = aggColumnIndex;
            name_ = ptr->GetAggregationColumnName(relIndex, aggColumnIndex);
            columnType_ = (ColumnWrapper.ColumnTypeID)ptr->GetAggregationColumnType(relIndex, aggColumnIndex);
            // GetAggregationMethods takes no indexes, so every column gets the same method list.
            methodList_ = ptr->GetAggregationMethods();
        }

        /// <summary>選んだ集計方法 (MethodList の番号)。</summary>
        public unsafe int SelectedMethodIndex
        {
            // Reads and writes use both the relation index and the column index, so each column
            // keeps its own choice.
            get { return ptr_->GetSelectedMethodIndex(relIndex_, aggColumnIndex_); }
            set { SodaError.Check(ptr_->SetSelectedMethodIndex(relIndex_, aggColumnIndex_, value)); }
        }
    }
}
