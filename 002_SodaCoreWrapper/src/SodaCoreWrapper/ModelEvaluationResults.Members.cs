/*
 * Thin managed accessors over the native interfaces of each evaluation-result kind: graph-plot
 * classification, multi-class, regression, time-series regression and model comparison. Each class
 * reads its interface through a Result property and returns scalars as the native call gives them.
 * Every returned native collection, plot set or string is wrapped in a new wrapper object. The
 * comparison result sends its new and old model results back through Wrap, so they come out as
 * typed subclasses, and its export methods translate the file format before calling native code.
 */
namespace SodaCoreWrapper
{
    public partial class ModelEvaluationResultWithGraphPlotsWrapper
    {
        /// <summary>
        /// Re-evaluated on every access: each getter makes its own IF&lt;T&gt; call, and nothing is
        /// cached.
        /// </summary>
        private unsafe sodacore.ModelEvaluationResultWithGraphPlots_i* Result => IF<sodacore.ModelEvaluationResultWithGraphPlots_i>();

        /// <summary>
        /// Scalar getters pass the native value through with no range check or conversion.
        /// </summary>
        public unsafe double GetAuc() { return Result->GetAuc(); }

        public unsafe double GetAccuracy() { return Result->GetAccuracy(); }

        public unsafe double GetPrecision() { return Result->GetPrecision(); }

        public unsafe double GetRecall() { return Result->GetRecall(); }

        public unsafe double GetFmeasure() { return Result->GetFmeasure(); }

        /// <summary>既定のしきい値。</summary>
        public unsafe double GetThres() { return Result->GetThres(); }

        /// <summary>
        /// Each call builds a new wrapper, so two calls give two distinct objects; callers that
        /// need one object should keep the first.
        /// </summary>
        public unsafe DoubleImmutableMatrixWrapper GetConfusionMatrix() { return new DoubleImmutableMatrixWrapper(Result->GetConfusionMatrix()); }

        public unsafe CoreStringImmutableListWrapper GetConfusionMatrixLabels() { return new CoreStringImmutableListWrapper(Result->GetConfusionMatrixLabels()); }

        /// <summary>
        /// Returned as a plain int; this wrapper does not check it against GetMetricsCount.
        /// </summary>
        public unsafe int GetDefaultMetricsIndex() { return Result->GetDefaultMetricsIndex(); }

        public unsafe int GetMetricsCount() { return Result->GetMetricsCount(); }

        public unsafe EvalMetricsInfoListWrapper GetMetricsList() { return new EvalMetricsInfoListWrapper(Result->GetMetricsList()); }

        /// <summary>
        /// The ROC plot and the positive and negative distribution plots come from separate native
        /// calls, one PlotsWrapper each.
        /// </summary>
        public unsafe PlotsWrapper GetROCPlot() { return new PlotsWrapper(Result->GetROCPlot()); }

        public unsafe PlotsWrapper GetDistGraphPosiPlots() { return new PlotsWrapper(Result->GetDistGraphPosiPlots()); }

        public unsafe PlotsWrapper GetDistGraphNegaPlots() { return new PlotsWrapper(Result->GetDistGraphNegaPlots()); }

        public unsafe double GetDistTopAverageRate() { return Result->GetDistTopAverageRate(); }

        public unsafe CoreStringImmutableListWrapper GetDistTopAxisNames() { return new CoreStringImmutableListWrapper(Result->GetDistTopAxisNames()); }

        public unsafe DoubleImmutableListWrapper GetDistTopProbs() { return new DoubleImmutableListWrapper(Result->GetDistTopProbs()); }

        public unsafe double GetPredDistAverageRate() { return Result->GetPredDistAverageRate(); }

        public unsafe CoreStringImmutableListWrapper GetPredDistAxisNames() { return new CoreStringImmutableListWrapper(Result->GetPredDistAxisNames()); }

        /// <summary>
        /// Counts come back as signed-int list wrappers, unlike the double-valued probability
        /// lists.
        /// </summary>
        public unsafe SIntImmutableListWrapper GetPredDistPosiNums() { return new SIntImmutableListWrapper(Result->GetPredDistPosiNums()); }

        public unsafe SIntImmutableListWrapper GetPredDistNegaNums() { return new SIntImmutableListWrapper(Result->GetPredDistNegaNums()); }

        public unsafe DoubleImmutableListWrapper GetPredDistProbs() { return new DoubleImmutableListWrapper(Result->GetPredDistProbs()); }
    }

    public partial class ModelEvaluationResultMultiClassifyWrapper
    {
        /// <summary>
        /// Same accessor pattern as the graph-plot class; the model type below is a fixed constant,
        /// not read from the native side.
        /// </summary>
        private unsafe sodacore.ModelEvaluationResultMultiClassify_i* Result => IF<sodacore.ModelEvaluationResultMultiClassify_i>();

        public unsafe double GetAccuracy() { return Result->GetAccuracy(); }

        public unsafe double GetPrecision() { return Result->GetPrecision(); }

        public unsafe double GetRecall() { return Result->GetRecall(); }

        public unsafe double GetFmeasure() { return Result->GetFmeasure(); }

        public unsafe DoubleImmutableMatrixWrapper GetConfusionMatrix() { return new DoubleImmutableMatrixWrapper(Result->GetConfusionMatrix()); }

        public unsafe CoreStringImmutableListWrapper GetConfusionMatrixLabels() { return new CoreStringImmutableListWrapper(Result->GetConfusionMatrixLabels()); }

        /// <summary>
        /// The precision and recall maps come back as double map wrappers, separate from the scalar
        /// GetPrecision and GetRecall.
        /// </summary>
        public unsafe DoubleImmutableMapWrapper GetPrecisionMap() { return new DoubleImmutableMapWrapper(Result->GetPrecisionMap()); }

        public unsafe DoubleImmutableMapWrapper GetRecallMap() { return new DoubleImmutableMapWrapper(Result->GetRecallMap()); }

        /// <summary>モデルの種類 (多値分類)。</summary>
        public LearnModelType GetModelType() { return LearnModelType.kType_MultiClassify; }
    }

    public partial class ModelEvaluationResultRegressionWrapper
    {
        private unsafe sodacore.ModelEvaluationResultRegression_i* Result => IF<sodacore.ModelEvaluationResultRegression_i>();

        public unsafe double GetRootMeanSquaredError() { return Result->GetRootMeanSquaredError(); }

        public unsafe double GetMeanAbsoluteError() { return Result->GetMeanAbsoluteError(); }

        public unsafe double GetMedianAbsoluteError() { return Result->GetMedianAbsoluteError(); }

        public unsafe double GetMedianAbsoluteErrorRate() { return Result->GetMedianAbsoluteErrorRate(); }

        public unsafe double GetRSquared() { return Result->GetRSquared(); }

        /// <summary>
        /// The axis min and max are separate native calls; nothing here checks min &lt;= max.
        /// </summary>
        public unsafe double GetDistAxisMin() { return Result->GetDistAxisMin(); }

        public unsafe double GetDistAxisMax() { return Result->GetDistAxisMax(); }

        /// <summary>実際の値 (x) と予測値 (y) の点。</summary>
        public unsafe PlotsWrapper GetDistPlots() { return new PlotsWrapper(Result->GetDistPlots()); }

        /// <summary>
        /// Error-distribution names and values come from two separate calls, as string and double
        /// list wrappers.
        /// </summary>
        public unsafe CoreStringImmutableListWrapper GetErrorDistAxisNames() { return new CoreStringImmutableListWrapper(Result->GetErrorDistAxisNames()); }

        public unsafe DoubleImmutableListWrapper GetErrorDistAxisPlots() { return new DoubleImmutableListWrapper(Result->GetErrorDistAxisPlots()); }
    }

    public partial class ModelEvaluationResultTimeRegressionWrapper
    {
        /// <summary>
        /// Shares the five error metrics with the regression wrapper but reads them through its own
        /// time-regression interface.
        /// </summary>
        private unsafe sodacore.ModelEvaluationResultTimeRegression_i* Result => IF<sodacore.ModelEvaluationResultTimeRegression_i>();

        public unsafe double GetRootMeanSquaredError() { return Result->GetRootMeanSquaredError(); }

        public unsafe double GetMeanAbsoluteError() { return Result->GetMeanAbsoluteError(); }

        public unsafe double GetMedianAbsoluteError() { return Result->GetMedianAbsoluteError(); }

        public unsafe double GetMedianAbsoluteErrorRate() { return Result->GetMedianAbsoluteErrorRate(); }

        public unsafe double GetRSquared() { return Result->GetRSquared(); }

        public unsafe CoreStringImmutableListWrapper GetForecastSeriesItemList() { return new CoreStringImmutableListWrapper(Result->GetForecastSeriesItemList()); }

        /// <summary>予測時点 (何時点先か)。</summary>
        public unsafe SIntImmutableListWrapper GetForecastTimingsList() { return new SIntImmutableListWrapper(Result->GetForecastTimingsList()); }

        /// <summary>
        /// Metric names are a flat string list; the values sit in the three-level list below.
        /// </summary>
        public unsafe CoreStringImmutableListWrapper GetMetricsNameList() { return new CoreStringImmutableListWrapper(Result->GetMetricsNameList()); }

        /// <summary>[系列][予測時点][指標]。</summary>
        public unsafe DoubleImmutable3DListWrapper GetMetricMatrixList() { return new DoubleImmutable3DListWrapper(Result->GetMetricMatrixList()); }

        public unsafe int GetTimeUnitInterval() { return Result->GetTimeUnitInterval(); }

        /// <summary>x = 0 の時刻 (yyyyMMdd)。</summary>
        public unsafe CoreStringWrapper GetTimeAtXisZero() { return new CoreStringWrapper(Result->GetTimeAtXisZero()); }

        /// <summary>
        /// Every plot-data getter in this group returns a fresh PlotsListsWrapper per call.
        /// </summary>
        public unsafe PlotsListsWrapper GetTargetPlotsData() { return new PlotsListsWrapper(Result->GetTargetPlotsData()); }

        public unsafe PlotsListsWrapper GetPredictionPlotDataMap() { return new PlotsListsWrapper(Result->GetPredictionPlotDataMap()); }

        /// <summary>
        /// The upper and lower bounds are separate calls, one wrapper each.
        /// </summary>
        public unsafe PlotsListsWrapper GetPredictionUpperBoundPlotDataMap() { return new PlotsListsWrapper(Result->GetPredictionUpperBoundPlotDataMap()); }

        public unsafe PlotsListsWrapper GetPredictionLowerBoundPlotDataMap() { return new PlotsListsWrapper(Result->GetPredictionLowerBoundPlotDataMap()); }

        public unsafe PlotsListsWrapper GetErrorPlotDataMap() { return new PlotsListsWrapper(Result->GetErrorPlotDataMap()); }

        /// <summary>バックテストの予測 (評価データでの予測時点ごとの予測)。</summary>
        public unsafe PlotsListsWrapper GetBackTestResultPlotDataMap() { return new PlotsListsWrapper(Result->GetBackTestResultPlotDataMap()); }

        public unsafe PlotsListsWrapper GetBackTestResultUpperBoundMap() { return new PlotsListsWrapper(Result->GetBackTestResultUpperBoundMap()); }

        public unsafe PlotsListsWrapper GetBackTestResultLowerBoundMap() { return new PlotsListsWrapper(Result->GetBackTestResultLowerBoundMap()); }
    }

    public partial class ModelComparationResultWrapper
    {
        private unsafe sodacore.ModelComparationResult_i* Result => IF<sodacore.ModelComparationResult_i>();

        /// <summary>
        /// Unlike the other getters, these two go through Wrap: a null native pointer yields null,
        /// and a non-null one becomes the most specific result wrapper.
        /// </summary>
        public unsafe ModelEvaluationResultWrapper GetNewModelEvaluationResult() { return Wrap(Result->GetNewModelEvaluationResult()); }

        public unsafe ModelEvaluationResultWrapper GetOldModelEvaluationResult() { return Wrap(Result->GetOldModelEvaluationResult()); }

        /// <summary>
        /// The error-graph axis min and max are two separate native calls.
        /// </summary>
        public unsafe double GetErrorGraphAxisMin() { return Result->GetErrorGraphAxisMin(); }

        public unsafe double GetErrorGraphAxisMax() { return Result->GetErrorGraphAxisMax(); }

        /// <summary>新モデルで誤差が小さくなった行 (x = 行番号, y = 誤差の差)。</summary>
        public unsafe PlotsWrapper GetErrorGraphImprovePlots() { return new PlotsWrapper(Result->GetErrorGraphImprovePlots()); }

        /// <summary>
        /// Worsened rows are fetched apart from improved rows, and the two plot sets are not merged
        /// here.
        /// </summary>
        public unsafe PlotsWrapper GetErrorGraphWorsenPlots() { return new PlotsWrapper(Result->GetErrorGraphWorsenPlots()); }

        public unsafe void ExportCorrectMatrix(OutputFileFormat format, PathStringWrapper path)
        {
            // The managed format goes through Module1.ToFileOutputFormatID and is cast to int for
            // the native call. The native return code goes to SodaError.Check instead of back to
            // the caller. path must be non-null because GetStr is called on it directly.
            SodaError.Check(Result->ExportCorrectMatrix((int)Module1.ToFileOutputFormatID(format), path.GetStr()));
        }

        public unsafe void ExportComparationMetrics(OutputFileFormat format, PathStringWrapper path)
        {
            // Same format conversion and error check as ExportCorrectMatrix.
            SodaError.Check(Result->ExportComparationMetrics((int)Module1.ToFileOutputFormatID(format), path.GetStr()));
        }
    }
}
