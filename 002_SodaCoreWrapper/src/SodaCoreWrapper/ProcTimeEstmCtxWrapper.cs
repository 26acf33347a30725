/*
 * Estimates processing times. The input is given through one of the three SetInputInfo methods,
 * and the settings through SetLearningConfig and SetTimelineConfig. ExecEstimationAsync then runs
 * the native context and returns a task. The task's GetProcessInfoMap waits for the task and
 * exposes the per-step estimates. Every call goes straight to the native context, and nothing is
 * cached here.
 */
namespace SodaCoreWrapper
{
    /// <summary>学習の各処理 (統計, 学習, 評価, 分析, アドバイス, 結合) の処理時間を見積もります。</summary>
    public class ProcTimeEstmCtxWrapper : SodaIFWrapper
    {
        internal unsafe ProcTimeEstmCtxWrapper(sodacore.ProcTimeEstmCtx_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Fetches the interface pointer anew on each use.
        /// </summary>
        private unsafe sodacore.ProcTimeEstmCtx_i* Ctx => IF<sodacore.ProcTimeEstmCtx_i>();

        public unsafe void SetInputInfo(PathStringWrapper trainDataPath, PathStringWrapper evalDataPath, ColumnListWrapper columnList)
        {
            // A null path wrapper is sent as a null string, and a null column list as a null
            // pointer. The other two input setters treat their arguments the same way.
            Ctx->SetInputInfo(PathStringWrapper.Str(trainDataPath), PathStringWrapper.Str(evalDataPath),
                columnList == null ? null : (sodacore.ColumnList_i*)columnList.m_pIF);
        }

        public unsafe void SetInputInfoWithDataMuxer(DataSetMuxerWrapper muxer)
        {
            Ctx->SetInputInfoWithDataMuxer(muxer == null ? null : (sodacore.DataSetMuxer_i*)muxer.m_pIF);
        }

        public unsafe void SetInputInfoWithJoinPreproc(DataSetPreprocWrapper joiner)
        {
            Ctx->SetInputInfoWithJoinPreproc(joiner == null ? null : (sodacore.DataSetPreproc_i*)joiner.m_pIF);
        }

        public unsafe void SetLearningConfig(LearnModelType modelType, CoreStringWrapper targetColumnName, CoreStringWrapper targetValue,
            LearningConfigInfoWrapper config)
        {
            // The model type is sent as its integer value, and a null config becomes a null
            // pointer.
            Ctx->SetLearningConfig((int)modelType, config == null ? null : (sodacore.LearningConfigInfo_i*)config.m_pIF);
        }

        /// <summary>時系列: 予測する時点 (from〜to 時点先)。</summary>
        public unsafe void SetTimelineConfig(TLForecastSeriesColumnInfoWrapper seriesInfo, int forecastFrom, int forecastTo)
        {
            Ctx->SetTimelineConfig(forecastFrom, forecastTo);
        }

        /// <summary>見積もりを実行します。結果は GetProcessInfoMap。</summary>
        public unsafe AsyncTimeEstimationTaskWrapper ExecEstimationAsync()
        {
            return new AsyncTimeEstimationTaskWrapper(Ctx->ExecEstimationAsync());
        }
    }

    public partial class AsyncTimeEstimationTaskWrapper
    {
        /// <summary>見積もった処理時間 (子の処理ごと)。終わるまで待ち、失敗なら SodaCoreException。</summary>
        public unsafe ProcessInfoMapWrapper GetProcessInfoMap()
        {
            // Join comes first so that the map is read only after the task has finished.
            Join();
            return new ProcessInfoMapWrapper(IF<sodacore.AsyncTimeEstimationTask_i>()->GetProcessInfoMap());
        }
    }
}
