/*
 * Runs prediction asynchronously on the native project through four public overloads that all
 * funnel into one private Predict. The overloads differ in whether a previous model or an
 * evaluation result supplies the context, and in whether prediction reasons are written. Arguments
 * that a variant does not use are filled with fixed values: null paths, an old threshold of -1.0,
 * or a reason limit of 0.
 */
namespace SodaCoreWrapper
{
    public partial class DataAnalyzerProjectAsyncWrapper
    {
        /// <summary>予測を非同期に実行します。threshold は分類のしきい値 (負なら評価結果のもの)。</summary>
        public unsafe AsyncPredictionTaskWrapper PredictAsync(LearningModelWrapper lm, ModelEvaluationResultWrapper em,
            PathStringWrapper dataFilePath, CoreStringWrapper primaryColumnName, OutputFileFormat outFormat,
            PathStringWrapper validDataPath, PathStringWrapper invalidDataPath, PathStringWrapper skipDataPath,
            ProcessInfoWrapper procInfo, int outputConfig, double threshold, long limitCount)
        {
            // The plain variant has no old model, uses em for context, fixes the old threshold at
            // -1.0, and sets the reason limit to 0 with reasons off.
            return Predict(lm, null, em, dataFilePath, primaryColumnName, outFormat, validDataPath, invalidDataPath, skipDataPath,
                procInfo, outputConfig, threshold, -1.0, limitCount, 0, false);
        }

        /// <summary>モデル更新時の予測 (新しいモデルと古いモデル) を非同期に実行します。</summary>
        public unsafe AsyncPredictionTaskWrapper PredictAsync(LearningModelWrapper lm, LearningModelWrapper oldLm,
            PathStringWrapper dataFilePath, CoreStringWrapper primaryColumnName, OutputFileFormat outFormat,
            PathStringWrapper validDataPath, PathStringWrapper invalidDataPath, PathStringWrapper skipDataPath,
            ProcessInfoWrapper procInfo, int outputConfig, double threshold, double oldThreshold, long limitCount)
        {
            // The model-update variant passes oldLm with its own oldThreshold and sends no
            // evaluation result.
            return Predict(lm, oldLm, null, dataFilePath, primaryColumnName, outFormat, validDataPath, invalidDataPath, skipDataPath,
                procInfo, outputConfig, threshold, oldThreshold, limitCount, 0, false);
        }

        /// <summary>予測理由付きの予測を非同期に実行します。</summary>
        public unsafe AsyncPredictionTaskWrapper PredictWithReasonAsync(LearningModelWrapper lm, ModelEvaluationResultWrapper em,
            PathStringWrapper dataFilePath, CoreStringWrapper primaryColumnName, OutputFileFormat outFormat,
            PathStringWrapper outDataPath, ProcessInfoWrapper procInfo, int outputConfig, double threshold,
            long limitCount, long reasonCountLimit)
        {
            // The reason variants write a single output: outDataPath goes into the valid-data
            // slot, and the invalid and skip paths are null.
            return Predict(lm, null, em, dataFilePath, primaryColumnName, outFormat, outDataPath, null, null,
                procInfo, outputConfig, threshold, -1.0, limitCount, reasonCountLimit, true);
        }

        /// <summary>モデル更新時の予測理由付きの予測を非同期に実行します。</summary>
        public unsafe AsyncPredictionTaskWrapper PredictWithReasonAsync(LearningModelWrapper lm, LearningModelWrapper oldLm,
            PathStringWrapper dataFilePath, CoreStringWrapper primaryColumnName, OutputFileFormat outFormat,
            PathStringWrapper outDataPath, ProcessInfoWrapper procInfo, int outputConfig, double threshold, double oldThreshold,
            long limitCount, long reasonCountLimit)
        {
            // Same as the overload above, but with the old model and its threshold in place of an
            // evaluation result.
            return Predict(lm, oldLm, null, dataFilePath, primaryColumnName, outFormat, outDataPath, null, null,
                procInfo, outputConfig, threshold, oldThreshold, limitCount, reasonCountLimit, true);
        }

        /// <summary>
        /// Collects every variant's arguments in the order of the native PredictAsync, so adding a
        /// parameter there means changing this method and all four callers.
        /// </summary>
        private unsafe AsyncPredictionTaskWrapper Predict(LearningModelWrapper lm, LearningModelWrapper oldLm, ModelEvaluationResultWrapper em,
            PathStringWrapper dataFilePath, CoreStringWrapper primaryColumnName, OutputFileFormat outFormat,
            PathStringWrapper validDataPath, PathStringWrapper invalidDataPath, PathStringWrapper skipDataPath,
            ProcessInfoWrapper procInfo, int outputConfig, double threshold, double oldThreshold, long limitCount, long reasonCountLimit,
            bool withReason)
        {
            sodacore.AsyncPredictionTask_i* task;
            // Null wrappers other than lm are turned into null pointers explicitly; a null
            // primaryColumnName reaches native code as null through ?.GetStr(); the task is
            // written through &task and wrapped after SodaError.Check.
            SodaError.Check(IF<sodacore.DataAnalyzerProjectAsync_i>()->PredictAsync(
                (sodacore.LearningModel_i*)lm?.m_pIF, oldLm == null ? null : (sodacore.LearningModel_i*)oldLm.m_pIF,
                em == null ? null : (sodacore.ModelEvaluationResult_i*)em.m_pIF,
                PathStringWrapper.Str(dataFilePath), primaryColumnName?.GetStr(), (int)Module1.ToFileOutputFormatID(outFormat),
                PathStringWrapper.Str(validDataPath), PathStringWrapper.Str(invalidDataPath), PathStringWrapper.Str(skipDataPath),
                procInfo == null ? null : (sodacore.ProcessInfo_i*)procInfo.m_pIF,
                outputConfig, threshold, oldThreshold, limitCount, reasonCountLimit, withReason, &task));
            return new AsyncPredictionTaskWrapper(task);
        }
    }
}
