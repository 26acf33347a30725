/*
 * Joins prediction data into the same tables and relations that were used for training, then
 * builds the joined prediction set. Initialize takes the training data's concat info to lay out
 * the tables. Callers create data sets from files, find or test compatible tables, add or remove
 * data sets by table index and inspect a table's contents. A time estimate and an asynchronous
 * join follow; the join covers the whole data or only its leading rows. The joined output is read
 * back at the end, and the project gains a factory that creates this joiner.
 */
using System.Collections.Generic;

namespace SodaCoreWrapper
{
    /// <summary>予測データの結合 (学習のときと同じ表と関係に予測するデータセットを入れて結合) です。</summary>
    public class DataSetPredictPreprocWrapper : SodaIFWrapper
    {
        internal unsafe DataSetPredictPreprocWrapper(sodacore.DataSetPredictPreproc_i* pIF)
            : base(pIF)
        {
        }

        private unsafe sodacore.DataSetPredictPreproc_i* Joiner => IF<sodacore.DataSetPredictPreproc_i>();

        /// <summary>学習データの組み立て方から、表と関係を用意します。</summary>
        public unsafe void Initialize(DataSetConcatInfoWrapper concatInfo)
        {
            // A null concatInfo reaches the engine as a null pointer.
            Joiner->Initialize(concatInfo == null ? null : (sodacore.DataSetConcatInfo_i*)concatInfo.m_pIF);
        }

        public unsafe DataSetWrapper CreateDataSet(PathStringWrapper path)
        {
            sodacore.DataSet_i* p;
            SodaError.Check(Joiner->CreateDataSet(PathStringWrapper.Str(path), &p));
            return new DataSetWrapper(p);
        }

        /// <summary>
        /// dataSet is dereferenced to get its pointer, so a null dataSet throws before the engine
        /// is called. An add the engine rejects surfaces as an exception from the check.
        /// </summary>
        public unsafe void AddDataSetToTable(int tableIndex, DataSetWrapper dataSet)
        {
            SodaError.Check(Joiner->AddDataSetToTable(tableIndex, (sodacore.DataSet_i*)dataSet.m_pIF));
        }

        public unsafe void RemoveDataSetFromTable(int tableIndex, DataSetWrapper dataSet)
        {
            SodaError.Check(Joiner->RemoveDataSetFromTable(tableIndex, (sodacore.DataSet_i*)dataSet.m_pIF));
        }

        /// <summary>データセットが表の列をすべて持つか。</summary>
        public unsafe bool IsCompatibleTable(int tableIndex, DataSetWrapper dataSet)
        {
            // Answers for one table only, while FindCompatibleTableIndexes returns every matching
            // index at once. That list holds 64-bit values, although the table methods here take
            // an int.
            return Joiner->IsCompatibleTable(tableIndex, (sodacore.DataSet_i*)dataSet.m_pIF);
        }

        /// <summary>データセットを入れられる表の番号。</summary>
        public unsafe SInt64ImmutableListWrapper FindCompatibleTableIndexes(DataSetWrapper dataSet)
        {
            return new SInt64ImmutableListWrapper(Joiner->FindCompatibleTableIndexes((sodacore.DataSet_i*)dataSet.m_pIF));
        }

        public unsafe DataSetTablePredictWrapper GetDataSetTableForPredict(int tableIndex)
        {
            sodacore.DataSetTablePredict_i* p;
            SodaError.Check(Joiner->GetDataSetTableForPredict(tableIndex, &p));
            return new DataSetTablePredictWrapper(p);
        }

        /// <summary>結合します。</summary>
        public unsafe AsyncApiTaskWrapper BuildJoinedDataSetAsync(ProcessInfoWrapper procInfo, NotificationListenerWrapper sink)
        {
            // A limitCount of 0 asks for the whole data set rather than a preview.
            return BuildJoinedDataSetAsync(0, procInfo, sink);
        }

        /// <summary>予測するデータの先頭 limitCount 行だけを結合します (プレビュー)。</summary>
        public unsafe AsyncApiTaskWrapper BuildJoinedDataSetAsync(int limitCount, ProcessInfoWrapper procInfo, NotificationListenerWrapper sink)
        {
            // Process info is optional and becomes a null pointer. The returned task is wrapped
            // without a result check.
            return new AsyncApiTaskWrapper(Joiner->BuildJoinedDataSetAsync(limitCount, procInfo == null ? null : (sodacore.ProcessInfo_i*)procInfo.m_pIF));
        }

        public unsafe AsyncTimeEstimationTaskWrapper EstimateBuildJoinedDataSetAsync()
        {
            return new AsyncTimeEstimationTaskWrapper(Joiner->EstimateBuildJoinedDataSetAsync());
        }

        public unsafe ExportableDataSetWrapper GetOutputPredictDataSet()
        {
            return new ExportableDataSetWrapper(Joiner->GetOutputPredictDataSet());
        }
    }

    public partial class DataAnalyzerProjectWrapper
    {
        /// <summary>予測データを結合するものを作ります。</summary>
        public unsafe DataSetPredictPreprocWrapper CreateDataSetJoinerForPrediction()
        {
            return new DataSetPredictPreprocWrapper(IF<sodacore.DataAnalyzerProject_i>()->CreateDataSetJoinerForPrediction());
        }
    }
}
