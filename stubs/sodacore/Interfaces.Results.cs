// Stand-in for the native SodaCore engine: evaluation results, analysis results and the value lists they hand out.
using System;
using System.Collections.Generic;
using System.Linq;
using sodacore.Engine;

namespace sodacore
{
    [EngineClass(typeof(EvalResult))]
    public unsafe partial struct ModelEvaluationResult_i
    {
        private EvalResult O => (EvalResult)Native.Target(self);
        public int GetModelLevel() => O.ModelLevel;
    }

    [EngineClass(typeof(ClassifyEvalResult))]
    public unsafe partial struct ModelEvaluationResultClassify_i
    {
    }

    /// <summary>2 値分類の評価結果 (しきい値ごとの指標, ROC, 分布, リフト)。</summary>
    [EngineClass(typeof(ClassifyEvalResult))]
    public unsafe partial struct ModelEvaluationResultWithGraphPlots_i
    {
        private ClassifyEvalResult O => (ClassifyEvalResult)Native.Target(self);
        public double GetAccuracy() => O.Default.Accuracy;
        public double GetAuc() => O.Auc;
        public double GetPrecision() => O.Default.Precision;
        public double GetRecall() => O.Default.Recall;
        public double GetFmeasure() => O.Default.FMeasure;
        public double GetThres() => O.Default.Thres;
        public DoubleImmutableMatrix_i* GetConfusionMatrix() => Native.New<DoubleImmutableMatrix_i>(O.Default.Confusion);
        public CoreStringImmutableList_i* GetConfusionMatrixLabels() => Native.New<CoreStringImmutableList_i>(O.Labels.ToList());
        public int GetDefaultMetricsIndex() => O.DefaultIndex;
        public int GetMetricsCount() => O.Metrics.Count;
        public EvalMetricsInfoList_i* GetMetricsList() => Native.New<EvalMetricsInfoList_i>(O.Metrics);
        public Plots_i* GetROCPlot() => Native.New<Plots_i>(O.Roc);
        public Plots_i* GetDistGraphPosiPlots() => Native.New<Plots_i>(O.PosiDist);
        public Plots_i* GetDistGraphNegaPlots() => Native.New<Plots_i>(O.NegaDist);
        public double GetDistTopAverageRate() => O.DistTopAverageRate;
        public CoreStringImmutableList_i* GetDistTopAxisNames() => Native.New<CoreStringImmutableList_i>(O.DistTopAxisNames.ToList());
        public DoubleImmutableList_i* GetDistTopProbs() => Native.New<DoubleImmutableList_i>(O.DistTopProbs.ToList());
        public double GetPredDistAverageRate() => O.PredDistAverageRate;
        public CoreStringImmutableList_i* GetPredDistAxisNames() => Native.New<CoreStringImmutableList_i>(O.PredDistAxisNames.ToList());
        public SIntImmutableList_i* GetPredDistNegaNums() => Native.New<SIntImmutableList_i>(O.PredDistNegaNums.ToList());
        public SIntImmutableList_i* GetPredDistPosiNums() => Native.New<SIntImmutableList_i>(O.PredDistPosiNums.ToList());
        public DoubleImmutableList_i* GetPredDistProbs() => Native.New<DoubleImmutableList_i>(O.PredDistProbs.ToList());
    }

    [EngineClass(typeof(MultiClassifyEvalResult))]
    public unsafe partial struct ModelEvaluationResultMultiClassify_i
    {
        private MultiClassifyEvalResult O => (MultiClassifyEvalResult)Native.Target(self);
        public double GetAccuracy() => O.Accuracy;
        public double GetPrecision() => O.Precision;
        public double GetRecall() => O.Recall;
        public double GetFmeasure() => O.FMeasure;
        public DoubleImmutableMatrix_i* GetConfusionMatrix() => Native.New<DoubleImmutableMatrix_i>(O.Confusion);
        public CoreStringImmutableList_i* GetConfusionMatrixLabels() => Native.New<CoreStringImmutableList_i>(O.Labels.ToList());
        public DoubleImmutableMap_i* GetPrecisionMap() => Native.New<DoubleImmutableMap_i>(O.PrecisionMap);
        public DoubleImmutableMap_i* GetRecallMap() => Native.New<DoubleImmutableMap_i>(O.RecallMap);
    }

    [EngineClass(typeof(RegressionEvalResult))]
    public unsafe partial struct ModelEvaluationResultRegression_i
    {
        private RegressionMetrics O => (RegressionMetrics)Native.Target(self);
        public double GetRootMeanSquaredError() => O.Rmse;
        public double GetMeanAbsoluteError() => O.Mae;
        public double GetMedianAbsoluteError() => O.MedianAe;
        public double GetMedianAbsoluteErrorRate() => O.MedianAeRate;
        public double GetRSquared() => O.R2;
        public double GetDistAxisMin() => O.DistAxisMin;
        public double GetDistAxisMax() => O.DistAxisMax;
        public Plots_i* GetDistPlots() => Native.New<Plots_i>(O.DistPlots);
        public CoreStringImmutableList_i* GetErrorDistAxisNames() => Native.New<CoreStringImmutableList_i>(O.ErrorDistAxisNames.ToList());
        public DoubleImmutableList_i* GetErrorDistAxisPlots() => Native.New<DoubleImmutableList_i>(O.ErrorDistAxisPlots.ToList());
    }

    [EngineClass(typeof(TimeRegressionEvalResult))]
    public unsafe partial struct ModelEvaluationResultTimeRegression_i
    {
        private TimeRegressionEvalResult O => (TimeRegressionEvalResult)Native.Target(self);
        public double GetRootMeanSquaredError() => O.Rmse;
        public double GetMeanAbsoluteError() => O.Mae;
        public double GetMedianAbsoluteError() => O.MedianAe;
        public double GetMedianAbsoluteErrorRate() => O.MedianAeRate;
        public double GetRSquared() => O.R2;
        public CoreStringImmutableList_i* GetForecastSeriesItemList() => Native.New<CoreStringImmutableList_i>(O.SeriesNames.ToList());
        public SIntImmutableList_i* GetForecastTimingsList() => Native.New<SIntImmutableList_i>(O.Timings.ToList());
        public CoreStringImmutableList_i* GetMetricsNameList() => Native.New<CoreStringImmutableList_i>(O.MetricNames.ToList());
        public DoubleImmutable3DList_i* GetMetricMatrixList() => Native.New<DoubleImmutable3DList_i>(O.MetricMatrix);
        public int GetTimeUnitInterval() => O.TimeUnitInterval;
        public CoreString_i* GetTimeAtXisZero() => Native.New<CoreString_i>(new StringValue(O.TimeAtXisZero));
        public PlotsLists_i* GetTargetPlotsData() => Native.New<PlotsLists_i>(O.TargetPlots);
        public PlotsLists_i* GetPredictionPlotDataMap() => Native.New<PlotsLists_i>(O.PredictionPlots);
        public PlotsLists_i* GetPredictionUpperBoundPlotDataMap() => Native.New<PlotsLists_i>(O.PredictionUpper);
        public PlotsLists_i* GetPredictionLowerBoundPlotDataMap() => Native.New<PlotsLists_i>(O.PredictionLower);
        public PlotsLists_i* GetErrorPlotDataMap() => Native.New<PlotsLists_i>(O.ErrorPlots);
        // バックテスト: 評価期間の各時点から予測した値 (この代替品では評価の予測と同じもの)
        public PlotsLists_i* GetBackTestResultPlotDataMap() => Native.New<PlotsLists_i>(O.PredictionPlots);
        public PlotsLists_i* GetBackTestResultUpperBoundMap() => Native.New<PlotsLists_i>(O.PredictionUpper);
        public PlotsLists_i* GetBackTestResultLowerBoundMap() => Native.New<PlotsLists_i>(O.PredictionLower);
    }

    [EngineClass(typeof(ComparationResult))]
    public unsafe partial struct ModelComparationResult_i
    {
        private ComparationResult O => (ComparationResult)Native.Target(self);
        public ModelEvaluationResult_i* GetNewModelEvaluationResult() => Native.New<ModelEvaluationResult_i>(O.New);
        public ModelEvaluationResult_i* GetOldModelEvaluationResult() => Native.New<ModelEvaluationResult_i>(O.Old);
        public double GetErrorGraphAxisMin() => O.AxisMin;
        public double GetErrorGraphAxisMax() => O.AxisMax;
        public Plots_i* GetErrorGraphImprovePlots() => Native.New<Plots_i>(O.Improve);
        public Plots_i* GetErrorGraphWorsenPlots() => Native.New<Plots_i>(O.Worsen);

        /// <summary>旧・新モデルの正誤の表を書く。</summary>
        public int ExportCorrectMatrix(int format, string path)
        {
            try
            {
                var t = new Table(new[] { string.Empty, "New: correct", "New: incorrect" });
                var names = new[] { "Old: correct", "Old: incorrect" };
                for (int i = 0; i < O.CorrectMatrix.Count; i++)
                {
                    t.Rows.Add(new[] { names[i] }.Concat(O.CorrectMatrix[i].Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture))).ToArray());
                }
                t.Write(path, Evaluator.OutputFormat(path, (FileFormat)format));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        /// <summary>新旧モデルの主な指標を並べて書く。</summary>
        public int ExportComparationMetrics(int format, string path)
        {
            try
            {
                var t = new Table(new[] { "Metric", "New", "Old" });
                foreach (var m in Metrics(O.New))
                {
                    var old = Metrics(O.Old).Where(x => x.Key == m.Key).Select(x => x.Value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)).FirstOrDefault() ?? string.Empty;
                    t.Rows.Add(new[] { m.Key, m.Value.ToString("R", System.Globalization.CultureInfo.InvariantCulture), old });
                }
                t.Write(path, Evaluator.OutputFormat(path, (FileFormat)format));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        private static IEnumerable<KeyValuePair<string, double>> Metrics(EvalResult r)
        {
            if (r is ClassifyEvalResult b)
            {
                return new Dictionary<string, double> { { "AUC", b.Auc }, { "Accuracy", b.Default.Accuracy }, { "Precision", b.Default.Precision }, { "Recall", b.Default.Recall }, { "F-measure", b.Default.FMeasure } };
            }
            if (r is MultiClassifyEvalResult m)
            {
                return new Dictionary<string, double> { { "Accuracy", m.Accuracy }, { "Precision", m.Precision }, { "Recall", m.Recall }, { "F-measure", m.FMeasure } };
            }
            if (r is RegressionMetrics g)
            {
                return new Dictionary<string, double> { { "RMSE", g.Rmse }, { "MAE", g.Mae }, { "MedianAE", g.MedianAe }, { "R2", g.R2 } };
            }
            return Enumerable.Empty<KeyValuePair<string, double>>();
        }
    }

    public unsafe partial struct EvalMetricsInfo_i
    {
        private IntPtr self;
        private EvalMetrics O => (EvalMetrics)Native.Target(self);
        public double GetAccuracy() => O.Accuracy;
        public double GetPrecision() => O.Precision;
        public double GetRecall() => O.Recall;
        public double GetFMeasure() => O.FMeasure;
        public double GetThres() => O.Thres;
        public DoubleImmutableMatrix_i* GetConfusionMatrix() => Native.New<DoubleImmutableMatrix_i>(O.Confusion);
    }

    public unsafe partial struct EvalMetricsInfoList_i
    {
        private IntPtr self;
        private List<EvalMetrics> O => (List<EvalMetrics>)Native.Target(self);
        public int GetSize() => O.Count;
        public EvalMetricsInfo_i* GetAt(int index) => Native.New<EvalMetricsInfo_i>(O[index]);
    }

    public unsafe partial struct Plots_i
    {
        private IntPtr self;
        private Plots O => (Plots)Native.Target(self);
        public ulong GetSize() => (ulong)O.X.Count;

        public void GetAt(ulong index, out double x, out double y)
        {
            x = O.X[(int)index];
            y = O.Y[(int)index];
        }
    }

    /// <summary>点の並びの 2 次元のリスト。</summary>
    public unsafe partial struct PlotsLists_i
    {
        private IntPtr self;
        private List<List<Plots>> O => (List<List<Plots>>)Native.Target(self);
        public int GetSize() => O.Count;
        public int GetListSizeOf(int index) => index >= 0 && index < O.Count ? O[index].Count : 0;
        public Plots_i* GetAt(int i, int j) => Native.New<Plots_i>(O[i][j]);
    }

    public unsafe partial struct DoubleImmutableList_i
    {
        private IntPtr self;
        private List<double> O => (List<double>)Native.Target(self);
        public int GetSize() => O.Count;
        public double GetAt(int index) => O[index];
    }

    public unsafe partial struct DoubleImmutableMap_i
    {
        private IntPtr self;
        private Dictionary<string, double> O => (Dictionary<string, double>)Native.Target(self);

        public double GetValue(string key)
        {
            double v;
            return key != null && O.TryGetValue(key, out v) ? v : 0;
        }
    }

    public unsafe partial struct DoubleImmutableMatrix_i
    {
        private IntPtr self;
        private List<List<double>> O => (List<List<double>>)Native.Target(self);

        public void GetDims(out int rows, out int cols)
        {
            rows = O.Count;
            cols = O.Count > 0 ? O[0].Count : 0;
        }

        public double GetAt(int row, int col) => O[row][col];
        public List<List<double>> Get2DList() => O.Select(r => r.ToList()).ToList();
    }

    public unsafe partial struct DoubleImmutable3DList_i
    {
        private IntPtr self;
        private List<List<List<double>>> O => (List<List<List<double>>>)Native.Target(self);
        public double GetAt(int i, int j, int k) => O[i][j][k];
    }

    [EngineClass(typeof(AnalysisResult))]
    public unsafe partial struct AnalysisResult_i
    {
        private AnalysisResult O => (AnalysisResult)Native.Target(self);
        public SummarizedResultEntryList_i* GetSummarizedResult() => Native.New<SummarizedResultEntryList_i>(O.Entries);
        public CoreStringImmutableList_i* GetSeriesNameList() => Native.New<CoreStringImmutableList_i>(O.SeriesNames.ToList());
        public SIntImmutableList_i* GetTimingList() => Native.New<SIntImmutableList_i>(O.Timings.ToList());

        /// <summary>系列と予測時点 (何時点先か) のまとめ。無ければ空。</summary>
        public SummarizedResultEntryList_i* GetSummarizedResultOfSeries(string series, int timing)
        {
            int timingIndex = O.Timings.IndexOf(timing);
            int s = O.SeriesNames.IndexOf(series ?? string.Empty);
            if (s < 0 && O.SeriesNames.Count == 1 && string.IsNullOrEmpty(series))
            {
                s = 0;
            }
            var list = s >= 0 && s < O.SeriesEntries.Count && timingIndex >= 0 && timingIndex < O.SeriesEntries[s].Count
                ? O.SeriesEntries[s][timingIndex]
                : new List<ResultEntry>();
            return Native.New<SummarizedResultEntryList_i>(list);
        }
    }

    [EngineClass(typeof(AnalysisComparation))]
    public unsafe partial struct AnalysisComparationResult_i
    {
        private AnalysisComparation O => (AnalysisComparation)Native.Target(self);
        public AnalysisResult_i* GetNewModelAnalysisResult() => Native.New<AnalysisResult_i>(O.New);
    }

    public unsafe partial struct SummarizedResultEntryList_i
    {
        private IntPtr self;
        private List<ResultEntry> O => (List<ResultEntry>)Native.Target(self);
        public int GetSize() => O.Count;
        public SummarizedResultEntry_i* GetAt(int index) => Native.New<SummarizedResultEntry_i>(O[index]);
    }

    public unsafe partial struct SummarizedResultEntry_i
    {
        private IntPtr self;
        private ResultEntry O => (ResultEntry)Native.Target(self);
        public string GetColumnName() => O.ColumnName;
        public int GetRank() => O.Rank;
        public double GetPositiveScore() => O.PositiveScore;
        public double GetNegativeScore() => O.NegativeScore;
        public float GetTotalScoreOfAllClasses() => (float)O.TotalScore;
        public CoreStringImmutableList_i* GetClassList() => Native.New<CoreStringImmutableList_i>(O.Classes.ToList());
        public SummarizedFeatureAndScoreList_i* GetPositiveFeatureAndScores() => Native.New<SummarizedFeatureAndScoreList_i>(O.Positive);
        public SummarizedFeatureAndScoreList_i* GetNegativeFeatureAndScores() => Native.New<SummarizedFeatureAndScoreList_i>(O.Negative);

        public double GetScoreForClass(string cls)
        {
            int i = O.Classes.IndexOf(cls);
            return i >= 0 ? O.ClassScores[i] : 0;
        }

        public SummarizedFeatureAndScoreList_i* GetFeatureAndScoreForClass(string cls)
        {
            int i = O.Classes.IndexOf(cls);
            return Native.New<SummarizedFeatureAndScoreList_i>(i >= 0 ? O.ClassFeatures[i] : new List<FeatureScore>());
        }
    }

    public unsafe partial struct SummarizedFeatureAndScoreList_i
    {
        private IntPtr self;
        private List<FeatureScore> O => (List<FeatureScore>)Native.Target(self);
        public ulong GetSize() => (ulong)O.Count;
        public SummarizedFeatureAndScore_i* GetAt(ulong index) => Native.New<SummarizedFeatureAndScore_i>(O[(int)index]);
    }

    public unsafe partial struct SummarizedFeatureAndScore_i
    {
        private IntPtr self;
        private FeatureScore O => (FeatureScore)Native.Target(self);
        public string GetFeatureName() => O.Name;
        public int GetRank() => O.Rank;
        public float GetScore() => (float)O.Score;
        public double GetOccupancy() => O.Occupancy;
        public double GetLowerBound() => O.Lower;
        public double GetUpperBound() => O.Upper;
        public bool IsValueRange() => O.IsRange;
        public bool IsValueRangeTypeItem() => O.IsRange;
    }
}

namespace sodacore
{
    public unsafe partial struct CorrelationCalcCtx_i
    {
        private IntPtr self;
        private CorrelationContext O => (CorrelationContext)Native.Target(self);

        public int CalucCorrelationScore(Column_i* target, ColumnList_i* list)
        {
            try
            {
                O.Calculate((Column)Native.Target(target), (ColumnList)Native.Target(list));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public void CommitUpdatedScore(ColumnList_i* list) => O.Commit((ColumnList)Native.Target(list));
    }
}
