// Stand-in for the native SodaCore engine: learning, evaluation, analysis, advice and prediction interfaces of the
// analyzer project, the async tasks that carry their results, the models and the results.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using sodacore.Engine;

namespace sodacore
{
    /// <summary>処理の進捗 (ProcessInfo) を始め・終わりに更新する。</summary>
    internal static unsafe class ProgressTracker
    {
        internal static ApiTask Track(ProcessInfo_i* procInfo, ApiTask task)
        {
            var pi = (ProcessInfo)Native.Target(procInfo);
            if (pi != null)
            {
                pi.Status = 1;
                System.Threading.Tasks.Task.Run(() =>
                {
                    task.WaitFor(uint.MaxValue);
                    pi.Progress = 1.0;
                    pi.Status = 2;
                });
            }
            return task;
        }

        /// <summary>同期の処理の始まり (done = false) と終わりを処理情報に書く。</summary>
        internal static void Mark(ProcessInfo_i* procInfo, bool done)
        {
            var pi = (ProcessInfo)Native.Target(procInfo);
            if (pi != null)
            {
                pi.Progress = done ? 1.0 : 0.0;
                pi.Status = done ? 2 : 1;
            }
        }

        internal static FileFormat Format(int format) => (FileFormat)format;
    }

    public unsafe partial struct DataAnalyzerProjectAsync_i
    {
        public int SplitDataSetAsync(string srcPath, int trainFormat, int evalFormat, bool shuffle, ProcessInfo_i* procInfo, AsyncDataSplittingTask_i** task)
        {
            try
            {
                *task = Native.New<AsyncDataSplittingTask_i>(ProgressTracker.Track(procInfo, O.SplitDataSetAsync(srcPath, (FileFormat)trainFormat, (FileFormat)evalFormat, shuffle)));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *task = null;
                return ErrorInfo.Fail(e);
            }
        }

        public int CheckCorrectDataAvailabilityAsync(string evalPath, DataSetStatistics_i* stats, int flags, AsyncApiTask_i** task)
        {
            try
            {
                *task = Native.New<AsyncApiTask_i>(O.CheckCorrectDataAvailabilityAsync(evalPath, (DataSetStats)Native.Target(stats), flags));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *task = null;
                return ErrorInfo.Fail(e);
            }
        }

        /// <summary>学習を始める。kind は ModelKind (分類は 2 値・多値をデータから決める)。</summary>
        public int LearningAsync(int kind, string trainPath, DataSetStatistics_i* stats, LearningConfigInfo_i* config, int from, int to,
            ProcessInfo_i* procInfo, AsyncLearningTask_i** task)
        {
            try
            {
                *task = Native.New<AsyncLearningTask_i>(ProgressTracker.Track(procInfo, O.LearningAsync((ModelKind)kind, trainPath,
                    (DataSetStats)Native.Target(stats), (LearningConfig)Native.Target(config), from, to)));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *task = null;
                return ErrorInfo.Fail(e);
            }
        }

        public int EvaluatorAsync(int kind, LearningModel_i* model, string evalPath, string targetValue, string outPath, int format, ProcessInfo_i* procInfo,
            AsyncEvaluationTask_i** task)
        {
            try
            {
                *task = Native.New<AsyncEvaluationTask_i>(ProgressTracker.Track(procInfo,
                    O.EvaluateAsync((ModelKind)kind, (LearningModel)Native.Target(model), evalPath, outPath, (FileFormat)format, targetValue)));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *task = null;
                return ErrorInfo.Fail(e);
            }
        }

        public int AnalyzeAsync(LearningModel_i* model, string evalPath, string targetValue, long limit, ProcessInfo_i* procInfo, AsyncAnalysisTask_i** task)
        {
            try
            {
                *task = Native.New<AsyncAnalysisTask_i>(ProgressTracker.Track(procInfo, O.AnalyzeAsync((LearningModel)Native.Target(model), evalPath, targetValue, limit)));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *task = null;
                return ErrorInfo.Fail(e);
            }
        }

        public int GenerateAdviceAsync(LearningModel_i* model, string trainPath, string evalPath, ProcessInfo_i* procInfo, AsyncAdvisingTask_i** task)
        {
            try
            {
                *task = Native.New<AsyncAdvisingTask_i>(ProgressTracker.Track(procInfo, O.GenerateAdviceAsync((LearningModel)Native.Target(model), trainPath, evalPath)));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *task = null;
                return ErrorInfo.Fail(e);
            }
        }

        public ModelUpdateEvalRetComparer_i* CreateModelUpdateEvalRetComparer() => Native.New<ModelUpdateEvalRetComparer_i>(new EvalComparerHolder(O));

        public ModelUpdateAnalysisRetComparer_i* CreateModelUpdateAnalysisRetComparer() => Native.New<ModelUpdateAnalysisRetComparer_i>(new AnalysisComparer());

    }

    /// <summary>新旧モデルの評価の比較 (プロジェクトを覚えておく)。</summary>
    public class EvalComparerHolder
    {
        public EvalComparerHolder(Project project) { Project = project; }

        public Project Project { get; }

        public EvalComparer Comparer { get; } = new EvalComparer();
    }

    public unsafe partial struct DataAnalyzerProject_i
    {
        /// <summary>古いモデルのタイムゾーンを一時的に使う。</summary>
        public TempTzMaintainer_i* CreateTemporaryTimezoneMaintainer(LearningModel_i* model) =>
            Native.New<TempTzMaintainer_i>(new StringValue(((LearningModel)Native.Target(model))?.TimeZoneId ?? string.Empty));

        public int Evaluate(int kind, LearningModel_i* model, string evalPath, string targetValue, string outPath, int format, ProcessInfo_i* procInfo,
            ModelEvaluationResult_i** result)
        {
            try
            {
                ProgressTracker.Mark(procInfo, false);
                *result = Native.New<ModelEvaluationResult_i>(O.Evaluate((ModelKind)kind, (LearningModel)Native.Target(model), evalPath, outPath, (FileFormat)format,
                    targetValue, CancellationToken.None));
                ProgressTracker.Mark(procInfo, true);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *result = null;
                return ErrorInfo.Fail(e);
            }
        }

        public int Analyze(LearningModel_i* model, string evalPath, string targetValue, long limit, ProcessInfo_i* procInfo, AnalysisResult_i** result)
        {
            try
            {
                ProgressTracker.Mark(procInfo, false);
                *result = Native.New<AnalysisResult_i>(Analyzer.Analyze((LearningModel)Native.Target(model), evalPath, targetValue, limit, CancellationToken.None));
                ProgressTracker.Mark(procInfo, true);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *result = null;
                return ErrorInfo.Fail(e);
            }
        }

        public int Predict(LearningModel_i* model, ModelEvaluationResult_i* eval, string dataFilePath, string primaryColumnName, int outFormat,
            string validDataPath, string invalidDataPath, string skipDataPath, int outputConfig, long limitCount, long reasonCountLimit, bool withReason)
        {
            try
            {
                var er = Native.Target(eval) as ClassifyEvalResult;
                Predictor.Predict(O, (LearningModel)Native.Target(model), null, dataFilePath, primaryColumnName, (FileFormat)outFormat,
                    validDataPath, invalidDataPath, skipDataPath, outputConfig, er != null ? er.Default.Thres : -1, -1, limitCount, reasonCountLimit, withReason,
                    CancellationToken.None);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int SaveLearningModel(string path, LearningModel_i* model)
        {
            try
            {
                Require(model).Save(path);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int LoadLearningModel(string path, LearningModel_i** model)
        {
            try
            {
                *model = Native.New<LearningModel_i>(LearningModel.Load(path));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *model = null;
                return ErrorInfo.Fail(e);
            }
        }

        public int SaveEvaluationResult(string path, ModelEvaluationResult_i* result)
        {
            try
            {
                Require<EvalResult>(result).Save(path);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int LoadEvaluationResult(string path, ModelEvaluationResult_i** result)
        {
            try
            {
                *result = Native.New<ModelEvaluationResult_i>(EvalResult.Load(path));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *result = null;
                return ErrorInfo.Fail(e);
            }
        }

        public int SaveAnalysisResult(string path, AnalysisResult_i* result)
        {
            try
            {
                Require<AnalysisResult>(result).Save(path);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int LoadAnalysisResult(string path, AnalysisResult_i** result)
        {
            try
            {
                *result = Native.New<AnalysisResult_i>(AnalysisResult.Load(path));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *result = null;
                return ErrorInfo.Fail(e);
            }
        }

        public int ExportConfusionMatrix(ModelEvaluationResult_i* result, int format, string path)
        {
            try
            {
                O.ExportConfusionMatrix(Require<EvalResult>(result), (FileFormat)format, path);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int ExportAnalysisSummaryWithRankAscendingOrder(AnalysisResult_i* result, int format, string path, int filter, string className, string seriesName)
        {
            try
            {
                O.ExportAnalysisSummary(Require<AnalysisResult>(result), (FileFormat)format, path, filter, className, seriesName);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        /// <summary>学習済みモデルが参照するデータファイル (学習データ) を dstDir にコピーする。</summary>
        public int CopyModelReferencedDataFiles(LearningModel_i* model, string dstDir)
        {
            try
            {
                var m = Require(model);
                if (!string.IsNullOrEmpty(m.TrainDataPath) && System.IO.File.Exists(m.TrainDataPath))
                {
                    System.IO.Directory.CreateDirectory(dstDir);
                    System.IO.File.Copy(m.TrainDataPath, System.IO.Path.Combine(dstDir, System.IO.Path.GetFileName(m.TrainDataPath)), true);
                }
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        private static LearningModel Require(LearningModel_i* model) => Require<LearningModel>(model);

        private static T Require<T>(void* p) where T : class
        {
            var o = Native.Target(p) as T;
            if (o == null)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "No " + typeof(T).Name + " is given.");
            }
            return o;
        }
    }

    public unsafe partial struct AsyncDataSplittingTask_i
    {
        private ApiTask O => (ApiTask)Native.Target(self);
        public PathStringImmutableList_i* GetPathList() => Native.New<PathStringImmutableList_i>(new List<string>((List<string>)O.Result ?? new List<string>()));
    }

    public unsafe partial struct AsyncLearningTask_i
    {
        private ApiTask O => (ApiTask)Native.Target(self);
        public LearningModel_i* GetModel() => Native.New<LearningModel_i>(O.Result as LearningModel);
    }

    public unsafe partial struct AsyncEvaluationTask_i
    {
        private ApiTask O => (ApiTask)Native.Target(self);
        public ModelEvaluationResult_i* GetEvalResult() => Native.New<ModelEvaluationResult_i>(O.Result as EvalResult);
    }

    public unsafe partial struct AsyncAnalysisTask_i
    {
        private ApiTask O => (ApiTask)Native.Target(self);
        public AnalysisResult_i* GetAnalysisResult() => Native.New<AnalysisResult_i>(O.Result as AnalysisResult);
    }

    public unsafe partial struct AsyncAdvisingTask_i
    {
        private ApiTask O => (ApiTask)Native.Target(self);
        public AdviceResult_i* GetAdviceResult() => Native.New<AdviceResult_i>(O.Result as AdviceResult);
    }

    public unsafe partial struct AdviceResult_i
    {
        private IntPtr self;
        private AdviceResult O => (AdviceResult)Native.Target(self);
        public double GetScore() => O.Score;
    }

    public unsafe partial struct TempTzMaintainer_i
    {
        private IntPtr self;
        private StringValue O => (StringValue)Native.Target(self);
        public string GetTempTz() => O.Value;
    }

    /// <summary>学習済みモデル (分類・回帰・時系列回帰とも同じオブジェクト)。</summary>
    [EngineClass(typeof(LearningModel))]
    public unsafe partial struct LearningModel_i
    {
        private LearningModel O => (LearningModel)Native.Target(self);
        public int GetKind() => (int)O.Kind;
        public DataSetStatistics_i* GetDataSetStatistics() => Native.New<DataSetStatistics_i>(O.Statistics as DataSetStats);
        public LearningConfigInfo_i* GetLearningConfigInfo() => Native.New<LearningConfigInfo_i>(O.Config ?? new LearningConfig(O.DoCV ? O.KFold : 1, null));
    }

    [EngineClass(typeof(LearningModel))]
    public partial struct LearningModelClassify_i
    {
    }

    [EngineClass(typeof(LearningModel))]
    public partial struct LearningModelRegression_i
    {
    }

    [EngineClass(typeof(LearningModel))]
    public partial struct LearningModelTimeRegression_i
    {
    }

    public unsafe partial struct ModelUpdateEvalRetComparer_i
    {
        private IntPtr self;
        private EvalComparerHolder O => (EvalComparerHolder)Native.Target(self);

        public int RunEvalCompareAsync(LearningModel_i* newModel, LearningModel_i* oldModel, ModelEvaluationResult_i* oldEvalResult, string evalPath,
            string targetValue, long reasonCountLimit, int format, ProcessInfo_i* procInfo, AsyncApiTask_i** task)
        {
            try
            {
                *task = Native.New<AsyncApiTask_i>(ProgressTracker.Track(procInfo, O.Comparer.RunAsync(O.Project, (LearningModel)Native.Target(newModel),
                    (LearningModel)Native.Target(oldModel), Native.Target(oldEvalResult) as EvalResult, evalPath, targetValue, reasonCountLimit, (FileFormat)format)));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *task = null;
                return ErrorInfo.Fail(e);
            }
        }

        public ModelComparationResult_i* GetComparationResult() => Native.New<ModelComparationResult_i>(O.Comparer.Result);

        public int ExportMergedPredictResult(string path, bool withReason)
        {
            try
            {
                O.Comparer.ExportMerged(path, withReason);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }
    }

    public unsafe partial struct ModelUpdateAnalysisRetComparer_i
    {
        private IntPtr self;
        private AnalysisComparer O => (AnalysisComparer)Native.Target(self);

        public int RunAnalysisCompareAsync(LearningModel_i* newModel, LearningModel_i* oldModel, string evalPath, string targetValue, long limit, ProcessInfo_i* procInfo,
            AsyncApiTask_i** task)
        {
            try
            {
                *task = Native.New<AsyncApiTask_i>(ProgressTracker.Track(procInfo, O.RunAsync((LearningModel)Native.Target(newModel), (LearningModel)Native.Target(oldModel),
                    evalPath, targetValue, limit)));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *task = null;
                return ErrorInfo.Fail(e);
            }
        }

        public AnalysisComparationResult_i* GetComparationResult() => Native.New<AnalysisComparationResult_i>(O.Result);
    }
}
