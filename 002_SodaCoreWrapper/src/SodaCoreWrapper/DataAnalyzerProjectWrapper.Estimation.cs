/*
 * Adds factory methods to both project wrappers: an estimation context, data muxers and a joiner,
 * a train column list for joined data, and an asynchronous prediction time estimate. Plain
 * factories wrap whatever pointer the native project returns, while the two calls that report a
 * status write their result through an out-pointer, pass the status to SodaError.Check and then
 * wrap it.
 */
namespace SodaCoreWrapper
{
    public partial class DataAnalyzerProjectWrapper
    {
        /// <summary>学習の処理時間を見積もるものを作ります。</summary>
        public unsafe ProcTimeEstmCtxWrapper CreateProcTimeEstimationContext()
        {
            // Wraps the returned context with no status check.
            return new ProcTimeEstmCtxWrapper(IF<sodacore.DataAnalyzerProject_i>()->CreateProcTimeEstimationContext());
        }

        /// <summary>モデル更新のデータを組み立てるものを作ります。</summary>
        public unsafe DataSetMuxerWrapper CreateDataSetMuxer()
        {
            return new DataSetMuxerWrapper(IF<sodacore.DataAnalyzerProject_i>()->CreateDataSetMuxer());
        }

        /// <summary>学習データを結合するものを作ります。</summary>
        public unsafe DataSetPreprocWrapper CreateDataSetJoiner()
        {
            return new DataSetPreprocWrapper(IF<sodacore.DataAnalyzerProject_i>()->CreateDataSetJoiner());
        }

        /// <summary>結合したデータの学習に使う列。</summary>
        public unsafe ColumnListWrapper CalcTrainColumnListForJoindData(DataSetPreprocWrapper joiner)
        {
            // The native call writes the column list into p; a null joiner becomes a null pointer,
            // and p is wrapped after SodaError.Check.
            sodacore.ColumnList_i* p;
            SodaError.Check(IF<sodacore.DataAnalyzerProject_i>()->CalcTrainColumnListForJoindData(
                joiner == null ? null : (sodacore.DataSetPreproc_i*)joiner.m_pIF, &p));
            return new ColumnListWrapper(p);
        }
    }

    public partial class DataAnalyzerProjectAsyncWrapper
    {
        /// <summary>予測の処理時間を見積もります。</summary>
        public unsafe AsyncTimeEstimationTaskWrapper EstimateProcessTimePredictionAsync(LearningModelWrapper model, PredictEstimationTypeFlags flags,
            PathStringWrapper dataFilePath)
        {
            sodacore.AsyncTimeEstimationTask_i* task;
            // flags is sent as its integer value, so combined PredictEstimationTypeFlags arrive as
            // one bit set; a null model becomes a null pointer.
            SodaError.Check(IF<sodacore.DataAnalyzerProjectAsync_i>()->EstimateProcessTimePredictionAsync(
                model == null ? null : (sodacore.LearningModel_i*)model.m_pIF, (int)flags, PathStringWrapper.Str(dataFilePath), &task));
            return new AsyncTimeEstimationTaskWrapper(task);
        }

        /// <summary>モデル更新の予測データを組み立てるものを作ります。</summary>
        public unsafe DataSetPredictMuxerWrapper CreateDataSetPredictMuxer()
        {
            // Wraps the returned muxer with no status check, like the factories above.
            return new DataSetPredictMuxerWrapper(IF<sodacore.DataAnalyzerProjectAsync_i>()->CreateDataSetPredictMuxer());
        }
    }
}
