/*
 * Wraps a native context for computing dataset statistics. Setters pass the model type, the
 * columns together with the learning config, the dataset path, the target column info and an
 * optional model to watch for unknown labels into the native context. CalculateStatisticsAsync
 * then starts a computation, and the task wrapper it returns waits for the statistics and reads
 * them.
 */
namespace SodaCoreWrapper
{
    /// <summary>学習データの統計を計算する設定です。DataAnalyzerProjectWrapper.CreateCalcStatContext で作ります。</summary>
    public class CalcStatCtxWrapper : SodaIFWrapper
    {
        internal unsafe CalcStatCtxWrapper(sodacore.CalcStatCtx_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Every member reaches the native context through this typed pointer.
        /// </summary>
        private unsafe sodacore.CalcStatCtx_i* Ctx => IF<sodacore.CalcStatCtx_i>();

        /// <summary>学習の種類 (LearnModelType の値)。</summary>
        public unsafe void SetModelType(int modelType)
        {
            Ctx->SetModelType(modelType);
        }

        /// <summary>使う列 (型つき) と学習設定。</summary>
        public unsafe void SetCalcConfig(ColumnListWrapper columnList, LearningConfigInfoWrapper config)
        {
            // A null wrapper is passed as a null pointer; otherwise the wrapper's raw pointer is
            // cast to its interface type.
            Ctx->SetCalcConfig(columnList == null ? null : (sodacore.ColumnList_i*)columnList.m_pIF,
                config == null ? null : (sodacore.LearningConfigInfo_i*)config.m_pIF);
        }

        public unsafe void SetDataSetPath(PathStringWrapper path)
        {
            // path must not be null: it is dereferenced with no check, unlike the nullable
            // arguments of the other setters.
            Ctx->SetDataSetPath(path.GetStr());
        }

        /// <summary>目的変数の列名と、2 値分類の正例の値。</summary>
        public unsafe void SetTargetColumnInfo(CoreStringWrapper targetColumnName, CoreStringWrapper targetValue)
        {
            Ctx->SetTargetColumnInfo(targetColumnName?.GetStr(), targetValue?.GetStr());
        }

        /// <summary>モデル更新で、新しいデータに学習済みモデルの知らないラベルがないかを見るモデル。</summary>
        public unsafe void SetUnknownTargetLabelSurveillance(LearningModelWrapper model)
        {
            // A null model is passed as a null pointer.
            Ctx->SetUnknownTargetLabelSurveillance(model == null ? null : (sodacore.LearningModel_i*)model.m_pIF);
        }

        /// <summary>統計を非同期に計算します。</summary>
        public unsafe AsyncCalcStatTaskWrapper CalculateStatisticsAsync(ProcessInfoWrapper processInfo)
        {
            // A null processInfo is passed as a null pointer.
            return new AsyncCalcStatTaskWrapper(Ctx->CalculateStatisticsAsync(processInfo == null ? null : (sodacore.ProcessInfo_i*)processInfo.m_pIF));
        }
    }
}
