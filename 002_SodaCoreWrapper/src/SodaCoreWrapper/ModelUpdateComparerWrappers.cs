/*
 * Wraps the two native comparers used when a model is updated: one evaluates the new and the old
 * model on the same evaluation data, and the other sets their influence analyses side by side.
 * Each comparison is started with a Run...Async call that returns an AsyncApiTaskWrapper. After
 * that, the outcome is read with GetComparationResult, which gives null when the native side
 * returns no result pointer. The evaluation comparer can also write each row's merged predictions
 * from the two models to a file.
 */
namespace SodaCoreWrapper
{
    /// <summary>モデル更新: 新旧モデルを同じ評価データで評価して比べます。</summary>
    public class ModelUpdateEvalRetComparerWrapper : SodaIFWrapper
    {
        /// <summary>
        /// The native pointer comes from
        /// DataAnalyzerProjectAsyncWrapper.CreateModelUpdateEvalRetComparer and is handed to the
        /// SodaIFWrapper base.
        /// </summary>
        internal unsafe ModelUpdateEvalRetComparerWrapper(sodacore.ModelUpdateEvalRetComparer_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>比較を非同期に実行します。通知は登録済みのリスナーに届きます。</summary>
        public unsafe AsyncApiTaskWrapper RunEvalCompareAsync(LearningModelWrapper newModel, LearningModelWrapper oldModel,
            ModelEvaluationResultWrapper oldEvalResult, PathStringWrapper evalDataPath, CoreStringWrapper targetValue,
            int unknownTargetValuePolicy, long reasonCountLimit, OutputFileFormat outFormat, ProcessInfoWrapper procInfo,
            NotificationListenerWrapper sink)
        {
            sodacore.AsyncApiTask_i* task;
            // The two models and the old evaluation result each become a null pointer when their
            // wrapper is null. The output format is converted to its native ID and passed as an
            // int.
            SodaError.Check(IF<sodacore.ModelUpdateEvalRetComparer_i>()->RunEvalCompareAsync(
                newModel == null ? null : (sodacore.LearningModel_i*)newModel.m_pIF,
                oldModel == null ? null : (sodacore.LearningModel_i*)oldModel.m_pIF,
                oldEvalResult == null ? null : (sodacore.ModelEvaluationResult_i*)oldEvalResult.m_pIF,
                PathStringWrapper.Str(evalDataPath), targetValue?.GetStr(), reasonCountLimit, (int)Module1.ToFileOutputFormatID(outFormat),
                procInfo == null ? null : (sodacore.ProcessInfo_i*)procInfo.m_pIF, &task));
            return new AsyncApiTaskWrapper(task);
        }

        /// <summary>比較の結果。</summary>
        public unsafe ModelComparationResultWrapper GetComparationResult()
        {
            var p = IF<sodacore.ModelUpdateEvalRetComparer_i>()->GetComparationResult();
            // A null native pointer gives null instead of a wrapper around nothing.
            return p == null ? null : new ModelComparationResultWrapper(p);
        }

        /// <summary>評価データの行ごとの新旧モデルの予測を書き出します。</summary>
        public unsafe void ExportMergedPredictResult(PathStringWrapper path)
        {
            // path must not be null: GetStr() is called on it directly, so a null path throws
            // NullReferenceException before the native call. The last argument, false, is the only
            // thing that separates this call from ExportMergedPredictResultWithReason.
            SodaError.Check(IF<sodacore.ModelUpdateEvalRetComparer_i>()->ExportMergedPredictResult(path.GetStr(), false));
        }

        /// <summary>評価データの行ごとの新旧モデルの予測を、予測の理由つきで書き出します。</summary>
        public unsafe void ExportMergedPredictResultWithReason(PathStringWrapper path)
        {
            // This uses the same native export as ExportMergedPredictResult with the flag set to
            // true. It has the same rule that path must not be null.
            SodaError.Check(IF<sodacore.ModelUpdateEvalRetComparer_i>()->ExportMergedPredictResult(path.GetStr(), true));
        }
    }

    /// <summary>モデル更新: 新旧モデルの影響度を並べます。</summary>
    public class ModelUpdateAnalysisRetComparerWrapper : SodaIFWrapper
    {
        /// <summary>
        /// The native pointer comes from
        /// DataAnalyzerProjectAsyncWrapper.CreateModelUpdateAnalysisRetComparer.
        /// </summary>
        internal unsafe ModelUpdateAnalysisRetComparerWrapper(sodacore.ModelUpdateAnalysisRetComparer_i* pIF)
            : base(pIF)
        {
        }

        public unsafe AsyncApiTaskWrapper RunAnalysisCompareAsync(LearningModelWrapper newModel, LearningModelWrapper oldModel,
            PathStringWrapper evalDataPath, CoreStringWrapper targetColumnName, CoreStringWrapper targetValue, long limitCount,
            ProcessInfoWrapper procInfo, NotificationListenerWrapper sink)
        {
            sodacore.AsyncApiTask_i* task;
            // The new and old models each become a null pointer when null, and a null targetValue
            // passes a null string. limitCount goes through as a long.
            SodaError.Check(IF<sodacore.ModelUpdateAnalysisRetComparer_i>()->RunAnalysisCompareAsync(
                newModel == null ? null : (sodacore.LearningModel_i*)newModel.m_pIF,
                oldModel == null ? null : (sodacore.LearningModel_i*)oldModel.m_pIF,
                PathStringWrapper.Str(evalDataPath), targetValue?.GetStr(), limitCount, procInfo == null ? null : (sodacore.ProcessInfo_i*)procInfo.m_pIF, &task));
            return new AsyncApiTaskWrapper(task);
        }

        public unsafe AnalysisComparationResultWrapper GetComparationResult()
        {
            var p = IF<sodacore.ModelUpdateAnalysisRetComparer_i>()->GetComparationResult();
            // As in the evaluation comparer, a null native result gives null.
            return p == null ? null : new AnalysisComparationResultWrapper(p);
        }
    }
}
