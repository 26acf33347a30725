/*
 * Starts the project's native asynchronous jobs (splitting a data file, checking evaluation data,
 * learning, evaluating, analyzing and advising) and hands back a task wrapper around the native
 * task pointer that each job fills in. The public learning and evaluating methods pass their
 * arguments to one of two private helpers, Learning and Evaluator, which choose the native model
 * kind code and call a single native entry point for every kind. Every job method checks the
 * native return code with SodaError.Check before it reads the out-pointer and wraps it. The job's
 * result is read later from the returned wrapper, not from the method's return value. Two factory
 * methods at the end create the comparer wrappers used when a model is updated.
 */
namespace SodaCoreWrapper
{
    public partial class DataAnalyzerProjectAsyncWrapper
    {
        /// <summary>
        /// This is an expression-bodied property, so IF&lt;T&gt;() runs again on every access and
        /// nothing is cached; every method in this part of the class reaches the native async
        /// interface through it.
        /// </summary>
        private unsafe sodacore.DataAnalyzerProjectAsync_i* AsyncProject => IF<sodacore.DataAnalyzerProjectAsync_i>();

        /// <summary>データファイルを学習用 (8 割) と評価用 (2 割) に分けます。結果は GetPathList (学習, 評価)。</summary>
        public unsafe AsyncDataSplittingTaskWrapper SplitDataSetAsync(PathStringWrapper srcDataPath, OutputFileFormat trainFormat,
            OutputFileFormat evalFormat, bool shuffle, ProcessInfoWrapper procInfo)
        {
            // The native call fills this out-pointer, and it is read only after SodaError.Check
            // has seen the call's return code.
            sodacore.AsyncDataSplittingTask_i* task;
            // Both format enums are turned into native IDs by Module1.ToFileOutputFormatID and
            // cast to int, because the native method takes plain integer codes. The shuffle flag
            // is passed through unchanged.
            SodaError.Check(AsyncProject->SplitDataSetAsync(PathStringWrapper.Str(srcDataPath), (int)Module1.ToFileOutputFormatID(trainFormat),
                (int)Module1.ToFileOutputFormatID(evalFormat), shuffle, Ptr(procInfo), &task));
            return new AsyncDataSplittingTaskWrapper(task);
        }

        /// <summary>評価データが読め、統計の列と目的変数がそろっているかを確かめます。失敗は Join で SodaCoreException。</summary>
        public unsafe AsyncApiTaskWrapper CheckCorrectDataAvailabilityAsync(PathStringWrapper evalDataPath, DataSetStatisticsWrapper stats, int flags)
        {
            sodacore.AsyncApiTask_i* task;
            // A null statistics wrapper becomes a null pointer. Otherwise its raw m_pIF is
            // reinterpreted as the native statistics interface.
            SodaError.Check(AsyncProject->CheckCorrectDataAvailabilityAsync(PathStringWrapper.Str(evalDataPath),
                stats == null ? null : (sodacore.DataSetStatistics_i*)stats.m_pIF, flags, &task));
            return new AsyncApiTaskWrapper(task);
        }

        /// <summary>
        /// This is the single path into the native LearningAsync for all three model kinds. The
        /// native argument order puts config before the from/to pair, unlike this helper's
        /// parameter order. For example, LearningTimeRegressionAsync(..., 1, 3, ...) becomes
        /// LearningAsync(kType_TimeRegression, path, stats, config, 1, 3, procInfo, &amp;task).
        /// </summary>
        private unsafe AsyncLearningTaskWrapper Learning(LearnModelType kind, PathStringWrapper trainDataPath, DataSetStatisticsWrapper stats,
            int from, int to, LearningConfigInfoWrapper config, ProcessInfoWrapper procInfo)
        {
            sodacore.AsyncLearningTask_i* task;
            // The kind is cast to int. Null stats and null config each become a null pointer
            // rather than being dereferenced.
            SodaError.Check(AsyncProject->LearningAsync((int)kind, PathStringWrapper.Str(trainDataPath),
                stats == null ? null : (sodacore.DataSetStatistics_i*)stats.m_pIF,
                config == null ? null : (sodacore.LearningConfigInfo_i*)config.m_pIF, from, to, Ptr(procInfo), &task));
            return new AsyncLearningTaskWrapper(task);
        }

        /// <summary>分類 (2 値または多値) のモデルを学習します。statisticsPath は使いません。</summary>
        public AsyncLearningTaskWrapper LearningClassifyAsync(PathStringWrapper trainDataPath, PathStringWrapper statisticsPath,
            DataSetStatisticsWrapper stats, LearningConfigInfoWrapper config, ProcessInfoWrapper procInfo)
        {
            return Learning(LearnModelType.kType_Classify, trainDataPath, stats, 0, 0, config, procInfo);
        }

        /// <summary>
        /// Regression learning goes through the same helper as classification, differing only in
        /// the kind code. It also passes 0 and 0 as the forecast range, as classification does.
        /// </summary>
        public AsyncLearningTaskWrapper LearningRegressionAsync(PathStringWrapper trainDataPath, PathStringWrapper statisticsPath,
            DataSetStatisticsWrapper stats, LearningConfigInfoWrapper config, ProcessInfoWrapper procInfo)
        {
            return Learning(LearnModelType.kType_Regression, trainDataPath, stats, 0, 0, config, procInfo);
        }

        /// <summary>時系列回帰のモデルを学習します。from〜to 時点先を予測します。</summary>
        public AsyncLearningTaskWrapper LearningTimeRegressionAsync(PathStringWrapper trainDataPath, PathStringWrapper statisticsPath,
            DataSetStatisticsWrapper stats, int forecastFrom, int forecastTo, LearningConfigInfoWrapper config, ProcessInfoWrapper procInfo)
        {
            // This is the only learning method that forwards a caller-supplied forecast range to
            // the helper.
            return Learning(LearnModelType.kType_TimeRegression, trainDataPath, stats, forecastFrom, forecastTo, config, procInfo);
        }

        /// <summary>
        /// This is the single path into the native EvaluatorAsync for every model kind. A null
        /// targetValueForROC passes a null string through the null-conditional GetStr. Only the
        /// two-class evaluator supplies one; the other three pass null.
        /// </summary>
        private unsafe AsyncEvaluationTaskWrapper Evaluator(LearnModelType kind, LearningModelWrapper model, PathStringWrapper evalDataPath,
            CoreStringWrapper targetValueForROC, PathStringWrapper outPath, OutputFileFormat outFormat, ProcessInfoWrapper procInfo)
        {
            sodacore.AsyncEvaluationTask_i* task;
            // A null model becomes a null pointer. The output format goes through the same ID
            // conversion as in SplitDataSetAsync.
            SodaError.Check(AsyncProject->EvaluatorAsync((int)kind, model == null ? null : (sodacore.LearningModel_i*)model.m_pIF,
                PathStringWrapper.Str(evalDataPath), targetValueForROC?.GetStr(), PathStringWrapper.Str(outPath), (int)Module1.ToFileOutputFormatID(outFormat), Ptr(procInfo), &task));
            return new AsyncEvaluationTaskWrapper(task);
        }

        /// <summary>2 値分類のモデルを評価データで評価し、予測を outPath に書きます。</summary>
        public AsyncEvaluationTaskWrapper EvaluatorClassifyAsync(LearningModelClassifyWrapper model, PathStringWrapper evalDataPath,
            CoreStringWrapper targetValueForROC, PathStringWrapper outPath, int unknownTargetValuePolicy, OutputFileFormat outFormat, ProcessInfoWrapper procInfo)
        {
            return Evaluator(LearnModelType.kType_Classify, model, evalDataPath, targetValueForROC, outPath, outFormat, procInfo);
        }

        /// <summary>
        /// The model parameter has the classify wrapper type, so it is the kType_MultiClassify
        /// code, not the wrapper's type, that selects multi-class evaluation on the native side.
        /// </summary>
        public AsyncEvaluationTaskWrapper EvaluatorMultiClassifyAsync(LearningModelClassifyWrapper model, PathStringWrapper evalDataPath,
            PathStringWrapper outPath, int unknownTargetValuePolicy, OutputFileFormat outFormat, ProcessInfoWrapper procInfo)
        {
            return Evaluator(LearnModelType.kType_MultiClassify, model, evalDataPath, null, outPath, outFormat, procInfo);
        }

        /// <summary>
        /// This passes null for the ROC target value and the regression kind code.
        /// </summary>
        public AsyncEvaluationTaskWrapper EvaluatorRegressionAsync(LearningModelRegressionWrapper model, PathStringWrapper evalDataPath,
            PathStringWrapper outPath, int unknownTargetValuePolicy, OutputFileFormat outFormat, ProcessInfoWrapper procInfo)
        {
            return Evaluator(LearnModelType.kType_Regression, model, evalDataPath, null, outPath, outFormat, procInfo);
        }

        /// <summary>
        /// This passes null for the ROC target value and the time-regression kind code.
        /// </summary>
        public AsyncEvaluationTaskWrapper EvaluatorTimeRegressionAsync(LearningModelTimeRegressionWrapper model, PathStringWrapper evalDataPath,
            PathStringWrapper outPath, int unknownTargetValuePolicy, OutputFileFormat outFormat, ProcessInfoWrapper procInfo)
        {
            return Evaluator(LearnModelType.kType_TimeRegression, model, evalDataPath, null, outPath, outFormat, procInfo);
        }

        /// <summary>評価データで各列の影響度を分析します。limitCount が正ならその行数まで使います。</summary>
        public unsafe AsyncAnalysisTaskWrapper AnalyzeAsync(LearningModelWrapper model, PathStringWrapper evalDataPath, CoreStringWrapper targetColumnName,
            CoreStringWrapper targetValue, ProcessInfoWrapper procInfo, long limitCount)
        {
            sodacore.AsyncAnalysisTask_i* task;
            // A null model becomes a null pointer and a null targetValue becomes a null string.
            // limitCount is passed as a long here, whereas the synchronous Analyze takes an int.
            SodaError.Check(AsyncProject->AnalyzeAsync(model == null ? null : (sodacore.LearningModel_i*)model.m_pIF,
                PathStringWrapper.Str(evalDataPath), targetValue?.GetStr(), limitCount, Ptr(procInfo), &task));
            return new AsyncAnalysisTaskWrapper(task);
        }

        /// <summary>学習データ・評価データとモデルからアドバイス (点数) を作ります。</summary>
        public unsafe AsyncAdvisingTaskWrapper GenerateAdviceAsync(LearningModelWrapper model, CoreStringWrapper targetColumnName,
            PathStringWrapper trainDataPath, PathStringWrapper evalDataPath, PathStringWrapper evalOutcomePath, ProcessInfoWrapper procInfo)
        {
            sodacore.AsyncAdvisingTask_i* task;
            // A null model becomes a null pointer. The two data paths are converted with
            // PathStringWrapper.Str like every other path in this class.
            SodaError.Check(AsyncProject->GenerateAdviceAsync(model == null ? null : (sodacore.LearningModel_i*)model.m_pIF,
                PathStringWrapper.Str(trainDataPath), PathStringWrapper.Str(evalDataPath), Ptr(procInfo), &task));
            return new AsyncAdvisingTaskWrapper(task);
        }

        /// <summary>
        /// The native factory returns the comparer's interface pointer itself instead of a status
        /// code, so there is no return code to pass to SodaError.Check.
        /// </summary>
        public unsafe ModelUpdateEvalRetComparerWrapper CreateModelUpdateEvalRetComparer()
        {
            return new ModelUpdateEvalRetComparerWrapper(AsyncProject->CreateModelUpdateEvalRetComparer());
        }

        /// <summary>
        /// This is built the same way as CreateModelUpdateEvalRetComparer: the native pointer goes
        /// straight into the wrapper's constructor.
        /// </summary>
        public unsafe ModelUpdateAnalysisRetComparerWrapper CreateModelUpdateAnalysisRetComparer()
        {
            return new ModelUpdateAnalysisRetComparerWrapper(AsyncProject->CreateModelUpdateAnalysisRetComparer());
        }
    }
}
