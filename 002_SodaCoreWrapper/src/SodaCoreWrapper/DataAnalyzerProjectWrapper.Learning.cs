/*
 * Runs the project's synchronous operations directly on its native DataAnalyzerProject_i
 * interface: evaluation, influence analysis, prediction, saving and loading of models, evaluation
 * results and analysis results, and exports. Each method returns only after the native call has
 * come back and SodaError.Check has looked at its return code. Results arrive through
 * out-pointers, which the static Wrap factories turn into wrapper objects. The four public
 * evaluators share one private Evaluate call and then downcast its base result to the type for
 * their model kind. The Ptr overloads are the shared conversion from a wrapper, or null, to the
 * raw native pointer.
 */
namespace SodaCoreWrapper
{
    public partial class DataAnalyzerProjectWrapper
    {
        /// <summary>
        /// A null wrapper becomes a null pointer, so the native side receives "no model" instead of
        /// a dereferenced null. Otherwise m_pIF is reinterpreted as the model interface.
        /// </summary>
        private static unsafe sodacore.LearningModel_i* Ptr(LearningModelWrapper model)
        {
            return model == null ? null : (sodacore.LearningModel_i*)model.m_pIF;
        }

        /// <summary>
        /// This applies the same null-to-null-pointer rule to evaluation results. It is used by
        /// Predict, the save method and ExportConfusionMatrix.
        /// </summary>
        private static unsafe sodacore.ModelEvaluationResult_i* Ptr(ModelEvaluationResultWrapper result)
        {
            return result == null ? null : (sodacore.ModelEvaluationResult_i*)result.m_pIF;
        }

        /// <summary>
        /// This overload is protected, unlike the other two, so derived classes can use the same
        /// conversion for process-info objects.
        /// </summary>
        protected static unsafe sodacore.ProcessInfo_i* Ptr(ProcessInfoWrapper procInfo)
        {
            return procInfo == null ? null : (sodacore.ProcessInfo_i*)procInfo.m_pIF;
        }

        /// <summary>
        /// This is one native Evaluate entry point for every model kind, selected by the kind code
        /// cast to int. A null targetValueForROC passes a null string. The out-pointer p is wrapped
        /// only after SodaError.Check.
        /// </summary>
        private unsafe ModelEvaluationResultWrapper Evaluate(LearnModelType kind, LearningModelWrapper model, PathStringWrapper evalDataPath,
            CoreStringWrapper targetValueForROC, PathStringWrapper outPath, OutputFileFormat outFormat, ProcessInfoWrapper procInfo)
        {
            sodacore.ModelEvaluationResult_i* p;
            SodaError.Check(IF<sodacore.DataAnalyzerProject_i>()->Evaluate((int)kind, Ptr(model), PathStringWrapper.Str(evalDataPath),
                targetValueForROC?.GetStr(), PathStringWrapper.Str(outPath), (int)Module1.ToFileOutputFormatID(outFormat), Ptr(procInfo), &p));
            return ModelEvaluationResultWrapper.Wrap(p);
        }

        /// <summary>2 値分類のモデルを評価データで評価します。予測を outPath に書きます。</summary>
        public ModelEvaluationResultWithGraphPlotsWrapper EvaluatorClassify(LearningModelClassifyWrapper model, PathStringWrapper evalDataPath,
            CoreStringWrapper targetValueForROC, PathStringWrapper outPath, int unknownTargetValuePolicy, OutputFileFormat outFormat, ProcessInfoWrapper procInfo)
        {
            // The explicit cast requires Wrap to have produced a
            // ModelEvaluationResultWithGraphPlotsWrapper, or a subclass of it, for a two-class
            // result. A null result stays null; any other wrapper type throws
            // InvalidCastException. The same rule holds for the other three evaluators and their
            // result types.
            return (ModelEvaluationResultWithGraphPlotsWrapper)Evaluate(LearnModelType.kType_Classify, model, evalDataPath, targetValueForROC, outPath, outFormat, procInfo);
        }

        public ModelEvaluationResultMultiClassifyWrapper EvaluatorMultiClassify(LearningModelClassifyWrapper model, PathStringWrapper evalDataPath,
            PathStringWrapper outPath, int unknownTargetValuePolicy, OutputFileFormat outFormat, ProcessInfoWrapper procInfo)
        {
            // The model parameter has the classify wrapper type, so the kType_MultiClassify code
            // is what asks the native side for a multi-class result.
            return (ModelEvaluationResultMultiClassifyWrapper)Evaluate(LearnModelType.kType_MultiClassify, model, evalDataPath, null, outPath, outFormat, procInfo);
        }

        public ModelEvaluationResultRegressionWrapper EvaluatorRegression(LearningModelRegressionWrapper model, PathStringWrapper evalDataPath,
            PathStringWrapper outPath, int unknownTargetValuePolicy, OutputFileFormat outFormat, ProcessInfoWrapper procInfo)
        {
            return (ModelEvaluationResultRegressionWrapper)Evaluate(LearnModelType.kType_Regression, model, evalDataPath, null, outPath, outFormat, procInfo);
        }

        public ModelEvaluationResultTimeRegressionWrapper EvaluatorTimeRegression(LearningModelTimeRegressionWrapper model, PathStringWrapper evalDataPath,
            PathStringWrapper outPath, int unknownTargetValuePolicy, OutputFileFormat outFormat, ProcessInfoWrapper procInfo)
        {
            return (ModelEvaluationResultTimeRegressionWrapper)Evaluate(LearnModelType.kType_TimeRegression, model, evalDataPath, null, outPath, outFormat, procInfo);
        }

        /// <summary>評価データで各列の影響度を分析します。limitCount が正ならその行数まで使います。</summary>
        public unsafe AnalysisResultWrapper Analyze(LearningModelWrapper model, PathStringWrapper evalDataPath, CoreStringWrapper primaryColumnName,
            CoreStringWrapper targetValue, ProcessInfoWrapper procInfo, int limitCount)
        {
            sodacore.AnalysisResult_i* p;
            // The native Analyze gets the model, the evaluation path, the optional target value (a
            // null wrapper gives a null string), the int row limit and the process info.
            SodaError.Check(IF<sodacore.DataAnalyzerProject_i>()->Analyze(Ptr(model), PathStringWrapper.Str(evalDataPath), targetValue?.GetStr(),
                limitCount, Ptr(procInfo), &p));
            return AnalysisResultWrapper.Wrap(p);
        }

        /// <summary>予測して結果を validDataPath に書きます (使えない行は invalidDataPath, 上限を超えた行は skipDataPath)。</summary>
        public unsafe void Predict(LearningModelWrapper model, ModelEvaluationResultWrapper evalResult, PathStringWrapper dataFilePath,
            CoreStringWrapper primaryColumnName, OutputFileFormat outFormat, PathStringWrapper validDataPath, PathStringWrapper invalidDataPath,
            PathStringWrapper skipDataPath, ProcessInfoWrapper procInfo, int outputConfig, int limitCount)
        {
            // This native Predict call ends with 0 and false. PredictWithReason calls the same
            // native method with a reason-count limit and true, which is all that separates the
            // two methods at this level.
            SodaError.Check(IF<sodacore.DataAnalyzerProject_i>()->Predict(Ptr(model), Ptr(evalResult), PathStringWrapper.Str(dataFilePath),
                primaryColumnName?.GetStr(), (int)Module1.ToFileOutputFormatID(outFormat), PathStringWrapper.Str(validDataPath),
                PathStringWrapper.Str(invalidDataPath), PathStringWrapper.Str(skipDataPath), outputConfig, limitCount, 0, false));
        }

        /// <summary>予測の理由 (寄与の大きい列) つきで予測し、結果を outDataPath に書きます。</summary>
        public unsafe void PredictWithReason(LearningModelWrapper model, ModelEvaluationResultWrapper evalResult, PathStringWrapper dataFilePath,
            CoreStringWrapper primaryColumnName, OutputFileFormat outFormat, PathStringWrapper outDataPath, ProcessInfoWrapper procInfo,
            int outputConfig, int limitCount, long reasonCountLimit)
        {
            // This passes null for the invalid-row and skipped-row paths, so outDataPath is the
            // only output path given to the native call.
            SodaError.Check(IF<sodacore.DataAnalyzerProject_i>()->Predict(Ptr(model), Ptr(evalResult), PathStringWrapper.Str(dataFilePath),
                primaryColumnName?.GetStr(), (int)Module1.ToFileOutputFormatID(outFormat), PathStringWrapper.Str(outDataPath),
                null, null, outputConfig, limitCount, reasonCountLimit, true));
        }

        /// <summary>学習済みモデルを保存します (JSON)。</summary>
        public unsafe void SaveLearningModel(PathStringWrapper path, LearningModelWrapper model)
        {
            // A null model reaches the native save as a null pointer through Ptr.
            SodaError.Check(IF<sodacore.DataAnalyzerProject_i>()->SaveLearningModel(PathStringWrapper.Str(path), Ptr(model)));
        }

        /// <summary>保存した学習済みモデルを読みます。種類 (分類, 回帰, 時系列回帰) のラッパーを返します。</summary>
        public unsafe LearningModelWrapper LoadLearningModel(PathStringWrapper path)
        {
            sodacore.LearningModel_i* p;
            // The native call fills p, and Wrap then builds the wrapper for the stored model kind
            // from it.
            SodaError.Check(IF<sodacore.DataAnalyzerProject_i>()->LoadLearningModel(PathStringWrapper.Str(path), &p));
            return LearningModelWrapper.Wrap(p);
        }

        public unsafe void SaveEvluationResult(PathStringWrapper path, ModelEvaluationResultWrapper result)
        {
            // A null result reaches the native SaveEvaluationResult as a null pointer through the
            // Ptr overload for evaluation results.
            SodaError.Check(IF<sodacore.DataAnalyzerProject_i>()->SaveEvaluationResult(PathStringWrapper.Str(path), Ptr(result)));
        }

        /// <summary>保存した評価結果を読みます。種類 (比較, 2 値分類, 多値分類, 回帰, 時系列回帰) のラッパーを返します。</summary>
        public unsafe ModelEvaluationResultWrapper LoadEvluationResult(PathStringWrapper path)
        {
            sodacore.ModelEvaluationResult_i* p;
            // Wrap(p) decides the returned wrapper's type, so callers downcast it as the Evaluator
            // methods above do.
            SodaError.Check(IF<sodacore.DataAnalyzerProject_i>()->LoadEvaluationResult(PathStringWrapper.Str(path), &p));
            return ModelEvaluationResultWrapper.Wrap(p);
        }

        public unsafe void SaveAnalysisResult(PathStringWrapper path, AnalysisResultWrapper result)
        {
            // The conversion is written inline because none of the Ptr overloads in this class
            // takes an AnalysisResultWrapper.
            SodaError.Check(IF<sodacore.DataAnalyzerProject_i>()->SaveAnalysisResult(PathStringWrapper.Str(path),
                result == null ? null : (sodacore.AnalysisResult_i*)result.m_pIF));
        }

        public unsafe AnalysisResultWrapper LoadAnalysisResult(PathStringWrapper path)
        {
            sodacore.AnalysisResult_i* p;
            // The out-pointer is wrapped by AnalysisResultWrapper.Wrap, the same factory Analyze
            // uses, so loaded and freshly computed results come back through the same path.
            SodaError.Check(IF<sodacore.DataAnalyzerProject_i>()->LoadAnalysisResult(PathStringWrapper.Str(path), &p));
            return AnalysisResultWrapper.Wrap(p);
        }

        /// <summary>分類の評価結果の混同行列を書き出します。</summary>
        public unsafe void ExportConfusionMatrix(ModelEvaluationResultWrapper result, OutputFileFormat outFormat, PathStringWrapper path)
        {
            // The result goes through Ptr, the format through Module1.ToFileOutputFormatID and the
            // path through PathStringWrapper.Str before the native export.
            SodaError.Check(IF<sodacore.DataAnalyzerProject_i>()->ExportConfusionMatrix(Ptr(result), (int)Module1.ToFileOutputFormatID(outFormat), PathStringWrapper.Str(path)));
        }

        /// <summary>影響度のまとめを順位の昇順で書き出します。className は多値分類のクラス, seriesName は時系列の系列。</summary>
        public unsafe void ExportAnalysisSummaryWithRankAscendingOrder(AnalysisResultWrapper result, ModelEvaluationResultWrapper evalResult,
            OutputFileFormat outFormat, PathStringWrapper path, CoreStringWrapper cultureName, SummaryFilterFlag filter,
            CoreStringWrapper className, CoreStringWrapper seriesName, CoreStringListWrapper displayNames)
        {
            // The summary filter flags are passed as their int value. A null className or
            // seriesName wrapper passes a null string.
            SodaError.Check(IF<sodacore.DataAnalyzerProject_i>()->ExportAnalysisSummaryWithRankAscendingOrder(
                result == null ? null : (sodacore.AnalysisResult_i*)result.m_pIF, (int)Module1.ToFileOutputFormatID(outFormat), PathStringWrapper.Str(path),
                (int)filter, className?.GetStr(), seriesName?.GetStr()));
        }

        /// <summary>古いモデルのタイムゾーンを一時的に使うためのものを作ります。</summary>
        public unsafe TempTzMaintainerWrapper CreateTemporaryTimezoneMaintainer(LearningModelWrapper model)
        {
            // The native method returns the maintainer pointer directly, with no status code to
            // check, and it is wrapped as is.
            return new TempTzMaintainerWrapper(IF<sodacore.DataAnalyzerProject_i>()->CreateTemporaryTimezoneMaintainer(Ptr(model)));
        }

        /// <summary>学習済みモデルが参照するデータファイルを dstDir にコピーします。</summary>
        public unsafe void CopyModelReferencedDataFiles(LearningModelWrapper model, PathStringWrapper dstDir)
        {
            // A null model passes a null pointer, and the destination folder goes through
            // PathStringWrapper.Str like the other paths.
            SodaError.Check(IF<sodacore.DataAnalyzerProject_i>()->CopyModelReferencedDataFiles(Ptr(model), PathStringWrapper.Str(dstDir)));
        }
    }
}
