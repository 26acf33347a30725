/*
 * Connects the GUI to the SodaCore engine. Instance methods copy .NET strings into path and string
 * wrappers made by one shared class factory, call the matching DataAnalyzerProjectWrapper
 * operation, and keep some results in public properties. PrepareOutputDirs must run first on an
 * instance, because it is the only place the shared DataAnalyzerProject is created and most other
 * instance methods call through it. Prediction and export read the learning-model and
 * evaluation-result properties, so callers set those beforehand. Engine failures arrive as
 * SodaCoreException, which each wrapper method logs by error code and rethrows. Static methods map
 * engine return codes to localized messages through a fallback chain ending in the training
 * handler, and read raw rows from data files.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Properties;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace SodaGui.Utility
{
    /// <summary>
    /// Each instance owns one SodaClassFactoryWrapper and one DataAnalyzerProjectWrapper. Every
    /// wrapper argument the instance methods build comes from that factory, and most engine calls
    /// go through that project object. CreateModelUpdateObj is the exception: it builds a separate
    /// project.
    /// </summary>
    public class SodaCoreWrapperUtility
    {
        #region Constructor
        public SodaCoreWrapperUtility()
        {
            // The factory is made here so it exists before any other member runs. Its setter is
            // private and nothing else in the class assigns it, so every wrapper an instance
            // builds comes from this one factory.
            ClassFactory = new SodaClassFactoryWrapper();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Used for every wrapper built by the instance methods; the static ConvertCoreStringWrap
        /// also borrows it from the instance it is given.
        /// </summary>
        public SodaClassFactoryWrapper ClassFactory { get; private set; }

        /// <summary>
        /// Set only by PrepareOutputDirs, which creates a fresh project on each call. Until then it
        /// is null, and methods calling through it throw NullReferenceException. The
        /// SodaCoreException handlers do not catch that exception; the catch-all in
        /// InitDataCombineObj and InitDatasetPredictionProc logs it instead.
        /// </summary>
        public DataAnalyzerProjectWrapper DataAnalyzerProject { get; private set; }

        public DataSetStatisticsWrapper DataSetStatistics { get; set; }

        /// <summary>
        /// Read by PredictionClassify as the model to predict with, so callers assign it before
        /// that call.
        /// </summary>
        public LearningModelClassifyWrapper LearningModelClassify { get; set; }

        /// <summary>
        /// Read by PredictionRegression as the model to predict with, so callers assign it before
        /// that call.
        /// </summary>
        public LearningModelRegressionWrapper LearningModelRegression { get; set; }

        public LearningModelTimeRegressionWrapper LearningModelTimeRegression { get; set; }

        /// <summary>
        /// First choice of evaluation result in both PredictionClassify and ExportAnalysisResult;
        /// when it is null those methods fall through to the next property.
        /// </summary>
        public ModelEvaluationResultWithGraphPlotsWrapper ModelEvaluationResultWithGraphPlots { get; set; }

        /// <summary>
        /// Used by PredictionClassify when ModelEvaluationResultWithGraphPlots is null, and second
        /// in ExportAnalysisResult's order.
        /// </summary>
        public ModelEvaluationResultMultiClassifyWrapper ModelEvaluationResultMultiClassify { get; set; }

        /// <summary>
        /// First choice in PredictionRegression and third in ExportAnalysisResult's order.
        /// </summary>
        public ModelEvaluationResultRegressionWrapper ModelEvaluationResultRegression { get; set; }

        /// <summary>
        /// PredictionRegression falls back to this when ModelEvaluationResultRegression is null;
        /// ExportAnalysisResult checks it last.
        /// </summary>
        public ModelEvaluationResultTimeRegressionWrapper ModelEvaluationResultTimeRegression { get; set; }

        public ModelComparationResultWrapper ModelComparationResultWrapper { get; set; }

        public AdviceResultWrapper AdviceResult { get; set; }

        /// <summary>
        /// Written by the AnalyzeClassify overload that takes a primary column name. That overload
        /// clears it at the start and assigns it only when Analyze returns, so after a failed call
        /// it is null.
        /// </summary>
        public AnalysisResultWrapper AnalysisResult { get; set; }

        public AnalysisComparationResultWrapper AnalysisComparationResultWrapper { get; set; }

        /// <summary>
        /// Holds the context built by LoadTimelineDataInitialize. It is replaced only after
        /// Initialize succeeds, so a failed load leaves the previous context here.
        /// </summary>
        public TLAnalysisContextWrapper TLAnalysisResult { get; set; }

        /// <summary>
        /// Filled by InitDataCombineObj. When creation fails the failure is only logged and the
        /// previous value stays.
        /// </summary>
        public DataSetPreprocWrapper DatasetPreprocWrap { get; set; }

        /// <summary>
        /// Filled by InitDatasetPredictionProc, with the same keep-previous-value behaviour on
        /// failure.
        /// </summary>
        public DataSetPredictPreprocWrapper DatasetPredictPreprocWrap { get; set; }

        /// <summary>
        /// Filled by CreateModelUpdateObj, with the same keep-previous-value behaviour on failure.
        /// </summary>
        public DataSetMuxerWrapper DataSetMuxerWrap { get; set; }
        public ColumnListWrapper TimelineColumnListWrapper { get; set; }
        public TLForecastSeriesColumnInfoWrapper TLForecastSeriesColumnInfoWrapper { get; set; }
        public TLForecastDataPreprocessorWrapper TLForecastDataPreprocessorWrapper { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// 解析結果出力用のディレクトリを生成する
        /// </summary>
        /// <param name="path">出力先フォルダのパス</param>
        /// <param name="dirName">出力先フォルダ内に作るフォルダ名</param>
        /// <param name="learningPath">学習結果の出力先パス</param>
        /// <param name="predictionPath">予測結果の出力先パス</param>
        public void PrepareOutputDirs( string path, string dirName, out string learningPath, out string predictionPath)
        {
            learningPath = null;
            predictionPath = null;

            #region パスが無いのなら、作る
            // A new project is created on every call and replaces the earlier reference. All later
            // instance calls through DataAnalyzerProject use this one, which is why this method
            // must run before them.
            DataAnalyzerProject = (DataAnalyzerProjectWrapper)ClassFactory.CreateObject(typeof(DataAnalyzerProjectWrapper));


            // Example: path "out" and dirName "run1" give "out\run1" on Windows. If dirName is
            // rooted, Path.Combine returns dirName alone.
            var outputPath = Path.Combine(path, dirName);

            // Directory.CreateDirectory also creates missing parent folders, so a deep path works
            // in one call. It does not fail if the folder already exists by the time it runs.
            if (!FileUtility.ExistsDirectory(outputPath))
            {
                Directory.CreateDirectory(outputPath);
            }
            #endregion

            #region SODAフォルダを作る
            // The engine takes paths and names only as factory-made wrappers, so the fixed folder
            // name and the destination are each copied into one.
            PathStringWrapper sodaFolderName = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
            PathStringWrapper dstPath = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));

            PathStringWrapper resultLearning = null;
            PathStringWrapper resultPredicting = null;

            sodaFolderName.SetStr("SodaCore");
            dstPath.SetStr(outputPath);

            // The engine receives the folder name and the destination folder and hands back the
            // learning and prediction paths as new wrappers through its out parameters.
            DataAnalyzerProject.PrepareOutputDirs(sodaFolderName, dstPath, out resultLearning, out resultPredicting);

            // Only these plain strings leave the method; the wrappers themselves are not kept on
            // the instance.
            learningPath = resultLearning.GetStr();
            predictionPath = resultPredicting.GetStr();
            #endregion
        }

        /// <summary>
        /// ColumnListに必要な情報を入れるだけのメソッド。
        /// </summary>
        /// <param name="dataPath"></param>
        /// <returns></returns>
        public ColumnListWrapper GetColumnListFromDataFile( string dataPath)
        {
            ColumnListWrapper adviceResult = null;
            try
            {
                //initialize
                PathStringWrapper dataPathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                dataPathWrapper.SetStr(dataPath);

                // Needs DataAnalyzerProject from PrepareOutputDirs. The engine builds the column
                // list from the file at dataPath, and it is returned as is.
                adviceResult = DataAnalyzerProject.GetColumnListFromDataFile(dataPathWrapper);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( GetColumnListFromDataFile )} ErrorCode = {ex.ErrorCode}");

                adviceResult = null;
                // A bare throw keeps the original stack trace. Because the exception always leaves
                // the method, callers never receive the null set just above. The same
                // log-and-rethrow pattern is used by the other wrapper methods.
                throw;
            }

            return adviceResult;
        }


        /// <summary>
        /// CalculateDataSetStatClassifyの引数を初期化だけするメソッド。
        /// </summary>
        /// <param name="dataPath"></param>
        /// <returns></returns>
        public DataSetStatisticsWrapper CalculateDataSetStatClassify(
            string dataPath,
            ColumnListWrapper columnList,
            string targetColumnName,
            LearningConfigInfoWrapper cvInfo,
            ProcessInfoWrapper processInfo,
            string targetValue)
        {
            DataSetStatisticsWrapper datasetStatResult = null;
            try
            {
                //initialize
                PathStringWrapper dataPathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                CoreStringWrapper targetColumnNameWrapepr = (CoreStringWrapper)ClassFactory.CreateObject(typeof(CoreStringWrapper));
                CoreStringWrapper targetValueWrapper = (CoreStringWrapper)ClassFactory.CreateObject(typeof(CoreStringWrapper));

                dataPathWrapper.SetStr(dataPath);
                targetColumnNameWrapepr.SetStr(targetColumnName);
                targetValueWrapper.SetStr(targetValue);

                // targetValue is wrapped and passed even when empty, and the engine's last
                // argument is always null from this method. columnList, cvInfo and processInfo are
                // forwarded unchanged.
                datasetStatResult = DataAnalyzerProject.CalculateDataSetStatClassify(dataPathWrapper, columnList, targetColumnNameWrapepr, cvInfo, processInfo, targetValueWrapper, null);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( CalculateDataSetStatClassify )} ErrorCode = {ex.ErrorCode}");

                datasetStatResult = null;
                throw;
            }

            return datasetStatResult;
        }

        /// <summary>
        /// CalculateDataSetStatRegressionの引数を初期化だけするメソッド。
        /// </summary>
        /// <param name="dataPath"></param>
        /// <returns></returns>
        public DataSetStatisticsWrapper CalculateDataSetStatRegression(string dataPath, ColumnListWrapper columnList, string targetColumnName, LearningConfigInfoWrapper cvInfo, ProcessInfoWrapper processInfo)
        {
            DataSetStatisticsWrapper datasetStatResult = null;
            try
            {
                //initialize
                PathStringWrapper dataPathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                CoreStringWrapper targetColumnNameWrapepr = (CoreStringWrapper)ClassFactory.CreateObject(typeof(CoreStringWrapper));

                dataPathWrapper.SetStr(dataPath);
                targetColumnNameWrapepr.SetStr(targetColumnName);

                // Same flow as the classify version without a target value; the engine's last
                // argument is again null.
                datasetStatResult = DataAnalyzerProject.CalculateDataSetStatRegression(dataPathWrapper, columnList, targetColumnNameWrapepr, cvInfo, processInfo, null);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( CalculateDataSetStatRegression )} ErrorCode = {ex.ErrorCode}");

                datasetStatResult = null;
                throw;
            }

            return datasetStatResult;
        }

        /// <summary>
        /// 分類用のsodaを作り終わったのちにその評価を見る。EvaluateModelはWrapperの定義だと
        /// 回帰のモデルが引数に来てたので不本意だけどEvaluatorに置き換えてます
        /// 分類編。
        /// </summary>
        /// <param name="lmc"></param>
        public bool EvaluatorClassify(LearningModelClassifyWrapper lmc, string evalDataFilePath, string targetValueFoeROC, string predFileOutPath, ProcessInfoWrapper processInfo,out ModelEvaluationResultWithGraphPlotsWrapper evalRet)
        {
            // ret becomes false only inside the catch, which rethrows. So any value a caller
            // receives is true, and a failure shows up as the SodaCoreException instead.
            bool ret = true;
            evalRet = null;
            try
            {
                PathStringWrapper evalDataFilePathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                CoreStringWrapper targetValueForROCWrapper = (CoreStringWrapper)ClassFactory.CreateObject(typeof(CoreStringWrapper));
                evalDataFilePathWrapper.SetStr(evalDataFilePath);
                // With a null or empty target value, SetStr is skipped and the wrapper goes to the
                // engine exactly as the factory made it.
                if (!string.IsNullOrEmpty(targetValueFoeROC))
                {
                    targetValueForROCWrapper.SetStr(targetValueFoeROC);
                }
                PathStringWrapper cvPredFileOutPath = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                // Path.Combine with a single element returns that element unchanged, so
                // predFileName equals predFileOutPath. A null path throws ArgumentNullException,
                // which the SodaCoreException handler does not catch.
                string predFileName = System.IO.Path.Combine(new string[] { predFileOutPath });
                cvPredFileOutPath.SetStr(predFileName);

                // The evaluation-result option is fixed to
                // PredictionConfigConstants.EvalRetDefault, and the file at cvPredFileOutPath is
                // requested as CSV.
                evalRet = DataAnalyzerProject.EvaluatorClassify(
                    lmc, evalDataFilePathWrapper, targetValueForROCWrapper, cvPredFileOutPath,
                    PredictionConfigConstants.EvalRetDefault,
                    OutputFileFormat.CSV,
                    processInfo
                    );
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof(EvaluatorClassify)} ErrorCode = {ex.ErrorCode}");
                evalRet = null;
                ret = false;
                throw;
            }
            return ret;
        }

        /// <summary>
        /// 分類用のsodaを作り終わったのちにその評価を見る。EvaluateModelはWrapperの定義だと
        /// 回帰のモデルが引数に来てたので不本意だけどEvaluatorに置き換えてます
        /// 多値分類編。
        /// </summary>
        /// <param name="lmc"></param>
        public bool EvaluatorMultiClassify(LearningModelClassifyWrapper lmc, string evalDataFilePath, string predFileOutPath,ProcessInfoWrapper processInfo, out ModelEvaluationResultMultiClassifyWrapper evalRet)
        {
            bool ret = true;
            evalRet = null;
            try
            {
                // Builds the same two path wrappers as EvaluatorClassify. No ROC target value is
                // passed for the multi-class evaluation.
                PathStringWrapper cvPredFileOutPath = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                string predFileName = System.IO.Path.Combine(new string[] { predFileOutPath });
                cvPredFileOutPath.SetStr(predFileName);

                PathStringWrapper evalDataFilePathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                evalDataFilePathWrapper.SetStr(evalDataFilePath);

                evalRet = DataAnalyzerProject.EvaluatorMultiClassify(
                    lmc, evalDataFilePathWrapper, cvPredFileOutPath,
                    PredictionConfigConstants.EvalRetDefault,
                    OutputFileFormat.CSV,
                    processInfo);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof(EvaluatorMultiClassify)} ErrorCode = {ex.ErrorCode}");
                evalRet = null;
                ret = false;
                throw;
            }
            return ret;
        }

        /// <summary>
        /// 回帰用のsodaを作り終わったのちにその評価を見る
        /// </summary>
        /// <param name="lmr"></param>
        public bool EvaluatorRegression(LearningModelRegressionWrapper lmr, string evalDataFilePath, string predFileOutPath, out ModelEvaluationResultRegressionWrapper evalRet, ProcessInfoWrapper processInfo)
        {
            bool ret = true;
            evalRet = null;
            
            try
            {
                PathStringWrapper cvPredFileOutPath = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                string predFileName = System.IO.Path.Combine(new string[] { predFileOutPath});
                cvPredFileOutPath.SetStr(predFileName);

                PathStringWrapper evalDataFilePathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                evalDataFilePathWrapper.SetStr(evalDataFilePath);

                evalRet = DataAnalyzerProject.EvaluatorRegression(
                    lmr, evalDataFilePathWrapper, cvPredFileOutPath,
                    PredictionConfigConstants.EvalRetDefault,
                    OutputFileFormat.CSV,
                    processInfo);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof(EvaluatorRegression)} ErrorCode = {ex.ErrorCode}");
                evalRet = null;
                ret = false;
                throw;
            }

            return ret;
        }

        /// <summary>
        /// 時系列予測用のsodaを作り終わったのちにその評価を見る
        /// </summary>
        /// <param name="lmr"></param>
        public bool EvaluatorTimeRegression(LearningModelTimeRegressionWrapper lmr, string evalDataFilePath, string predFileOutPath, out ModelEvaluationResultTimeRegressionWrapper evalRet, ProcessInfoWrapper processInfo)
        {
            bool ret = true;
            evalRet = null;
            try
            {
                PathStringWrapper cvPredFileOutPath = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                string predFileName = System.IO.Path.Combine(new string[] { predFileOutPath});
                cvPredFileOutPath.SetStr(predFileName);

                PathStringWrapper evalDataFilePathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                evalDataFilePathWrapper.SetStr(evalDataFilePath);

                // Same flow as EvaluatorRegression with the time-series model and result types,
                // and again EvalRetDefault with CSV output.
                evalRet = DataAnalyzerProject.EvaluatorTimeRegression(
                    lmr, evalDataFilePathWrapper, cvPredFileOutPath,
                    PredictionConfigConstants.EvalRetDefault,
                    OutputFileFormat.CSV,
                    processInfo);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof(EvaluatorTimeRegression)} ErrorCode = {ex.ErrorCode}");
                evalRet = null;
                ret = false;
                throw;
            }

            return ret;
        }
        /// <summary>
        /// 分類モデルの内部計算時に使われたデータを解析する
        /// </summary>
        /// <param name="lm"></param>
        /// <param name="evalDataFilePath"></param>
        public bool AnalyzeClassify(LearningModelWrapper lm, string evalDataFilePath,string targetValueFoeROC, out AnalysisResultWrapper anRet, ProcessInfoWrapper processInfo)
        {
            bool ret = true;
            anRet = null;
            try
            {
                PathStringWrapper evalDataFilePathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                CoreStringWrapper targetValueForROCWrapper = (CoreStringWrapper)ClassFactory.CreateObject(typeof(CoreStringWrapper));

                // This overload never calls SetStr on the primary column name, so that wrapper is
                // passed as the factory made it. The other overload takes the name as an argument.
                CoreStringWrapper primaryColumnNameWrapper = (CoreStringWrapper)ClassFactory.CreateObject(typeof(CoreStringWrapper));

                evalDataFilePathWrapper.SetStr(evalDataFilePath);
                if (!string.IsNullOrEmpty(targetValueFoeROC))
                {
                    targetValueForROCWrapper.SetStr(targetValueFoeROC);
                }
                // SodaConstants.NO_LIMIT is the last argument in both overloads. Here the result
                // is handed back through anRet and not stored on the instance.
                anRet = DataAnalyzerProject.Analyze(
                    lm, evalDataFilePathWrapper, primaryColumnNameWrapper,targetValueForROCWrapper,
                     processInfo,
                     SodaConstants.NO_LIMIT);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( AnalyzeClassify )} ErrorCode = {ex.ErrorCode}");
                anRet = null;
                ret = false;
                throw;
            }
            return ret;
        }
        /// <summary>
        /// Takes the classify model type and stores the result in AnalysisResult instead of
        /// returning it. Unlike the other overload, targetValueFoeROC is set even when null or
        /// empty.
        /// </summary>
        public bool AnalyzeClassify(LearningModelClassifyWrapper lm, string evalDataFilePath, string primaryColumnName, string targetValueFoeROC , ProcessInfoWrapper processInfo)
        {           
            var ret = true;
            try
            {
                // Cleared first so that a failed Analyze does not leave an earlier result in
                // place; the new result is assigned only after the call returns.
                AnalysisResult = null;

                AnalysisResultWrapper ar = null;
                PathStringWrapper evalDataFilePathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                CoreStringWrapper primaryColumnNameWrapper = (CoreStringWrapper)ClassFactory.CreateObject(typeof(CoreStringWrapper));
                CoreStringWrapper targetValueForROCWrapper = (CoreStringWrapper)ClassFactory.CreateObject(typeof(CoreStringWrapper));

                evalDataFilePathWrapper.SetStr(evalDataFilePath);
                primaryColumnNameWrapper.SetStr(primaryColumnName);
                targetValueForROCWrapper.SetStr(targetValueFoeROC);
                ar = DataAnalyzerProject.Analyze(lm, evalDataFilePathWrapper, primaryColumnNameWrapper, targetValueForROCWrapper, processInfo,SodaConstants.NO_LIMIT);

                AnalysisResult = ar;
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( AnalyzeClassify )} ErrorCode = {ex.ErrorCode}");
                ret = false;
                throw;
            }

            return ret;
        }

        /// <summary>
        /// 予測する
        /// </summary>
        public bool PredictionClassify(string dataFilePath, OutputFileFormat outFormat, string validDataPath, string invalidDataPath, string skipDataPath,
            string primaryClumnName, bool isAppendRawData, int limitRowCount, ProcessInfoWrapper processInfo)
        {
            // Needs DataAnalyzerProject, LearningModelClassify and one of the two classify
            // evaluation results to be set beforehand. All five strings, including the valid,
            // invalid and skip data paths, are wrapped for the engine.
            var ret = true;
            try
            {
                PathStringWrapper dataFilePathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                CoreStringWrapper primaryColumnNameWrapper = (CoreStringWrapper)ClassFactory.CreateObject(typeof(CoreStringWrapper));
                PathStringWrapper validDataPathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                PathStringWrapper invalidDataPathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                PathStringWrapper skipDataPathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));

                dataFilePathWrapper.SetStr(dataFilePath);
                validDataPathWrapper.SetStr(validDataPath);
                invalidDataPathWrapper.SetStr(invalidDataPath);
                skipDataPathWrapper.SetStr(skipDataPath);
                primaryColumnNameWrapper.SetStr(primaryClumnName);

                // ?? picks the graph-plot result when it is set, otherwise the multi-class result,
                // which may itself be null. The cast to the common base type lets both operands
                // form one expression.
                var evalRet = ModelEvaluationResultWithGraphPlots ?? (ModelEvaluationResultWrapper)ModelEvaluationResultMultiClassify;
                // The engine takes the append flag as an int: true becomes 1 and false becomes 0.
                var AppendRawData = isAppendRawData ? 1 : 0;
                // outFormat, limitRowCount and processInfo go to the engine unchanged.
                DataAnalyzerProject.Predict(LearningModelClassify, evalRet, dataFilePathWrapper, primaryColumnNameWrapper,
                    outFormat, validDataPathWrapper, invalidDataPathWrapper, skipDataPathWrapper, processInfo, AppendRawData, limitRowCount);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( PredictionClassify )} ErrorCode = {ex.ErrorCode}");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// 予測する
        /// </summary>
        public bool PredictionRegression(string dataFilePath, OutputFileFormat outFormat, string validDataPath, string invalidDataPath, string skipDataPath,
            string primaryClumnName, bool isAppendRawData, int limitRowCount, ProcessInfoWrapper processInfo)
        {
            var ret = true;
            try
            {
                PathStringWrapper dataFilePathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                CoreStringWrapper primaryColumnNameWrapper = (CoreStringWrapper)ClassFactory.CreateObject(typeof(CoreStringWrapper));
                PathStringWrapper validDataPathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                PathStringWrapper invalidDataPathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                PathStringWrapper skipDataPathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));

                dataFilePathWrapper.SetStr(dataFilePath);
                validDataPathWrapper.SetStr(validDataPath);
                invalidDataPathWrapper.SetStr(invalidDataPath);
                skipDataPathWrapper.SetStr(skipDataPath);
                primaryColumnNameWrapper.SetStr(primaryClumnName);

                // Regression counterpart: the plain regression result wins, and the
                // time-regression result is used only when it is null.
                var evalRet = ModelEvaluationResultRegression ?? (ModelEvaluationResultWrapper)ModelEvaluationResultTimeRegression;
                var AppendRawData = isAppendRawData ? 1 : 0;
                DataAnalyzerProject.Predict(LearningModelRegression, evalRet, dataFilePathWrapper, primaryColumnNameWrapper,
                    outFormat, validDataPathWrapper, invalidDataPathWrapper, skipDataPathWrapper, processInfo, AppendRawData, limitRowCount);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( PredictionRegression )} ErrorCode = {ex.ErrorCode}");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// 解析結果を出力する
        /// </summary>
        public bool ExportAnalysisResult(
            LearningModelWrapper lm,
            string dataFilePath, string primaryColumnName, string targetValueFoeROC,
            bool withReason,
            bool appendRawData, OutputFileFormat outFormat, string validDataPath, int limitRowCount,
            ProcessInfoWrapper processInfo)
        {
            // Unlike the prediction methods, the model comes in as an argument, while the
            // evaluation result is still taken from the instance properties below.
            var ret = true;
            try
            {
                PathStringWrapper dataFilePathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                CoreStringWrapper primaryColumnNameWrapper = (CoreStringWrapper)ClassFactory.CreateObject(typeof(CoreStringWrapper));
                CoreStringWrapper targetValueWrapper = (CoreStringWrapper)ClassFactory.CreateObject(typeof(CoreStringWrapper));
                PathStringWrapper validDataPathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));

                dataFilePathWrapper.SetStr(dataFilePath);
                primaryColumnNameWrapper.SetStr(primaryColumnName);
                targetValueWrapper.SetStr(targetValueFoeROC);
                validDataPathWrapper.SetStr(validDataPath);

                // Picks the first non-null result in the order graph-plot, multi-class,
                // regression, time-regression; if none is set, null goes to the engine. Example:
                // with only ModelEvaluationResultRegression set, evRet is that regression result.
                ModelEvaluationResultWrapper evRet = null;
                if (ModelEvaluationResultWithGraphPlots != null)
                {
                    evRet = ModelEvaluationResultWithGraphPlots;
                }
                else if (ModelEvaluationResultMultiClassify != null)
                {
                    evRet = ModelEvaluationResultMultiClassify;
                }
                else if (ModelEvaluationResultRegression != null)
                {
                    evRet = ModelEvaluationResultRegression;
                }
                else if (ModelEvaluationResultTimeRegression != null)
                {
                    evRet = ModelEvaluationResultTimeRegression;
                }
                var AppendRawData = appendRawData ? 1 : 0;
                // The reason count limit comes from SettingManager.PredictReasonCountLimit rather
                // than from a parameter. validDataPath is the only output path given to this call.
                DataAnalyzerProject.PredictWithReason(lm, evRet, dataFilePathWrapper, primaryColumnNameWrapper, outFormat,
                    validDataPathWrapper, processInfo, AppendRawData, limitRowCount, Models.SettingManager.PredictReasonCountLimit);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( ExportAnalysisResult )} ErrorCode = {ex.ErrorCode}");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// 列の選択情報を保存する
        /// </summary>
        /// <param name="saveTo"></param>
        /// <param name="orgList"></param>
        /// <param name="selected"></param>
        /// <returns></returns>
        public bool SaveColumnInfo(string saveTo, ColumnListWrapper orgList, ColumnListWrapper selected)
        {
            // ret starts false and turns true only after the engine call returns. Since failures
            // rethrow, any value a caller receives is true.
            bool ret = false;
            try
            {
                PathStringWrapper psw = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                psw.SetStr(saveTo);

                // Column selection is always written in TSV format, with both the original list
                // and the selected list handed to the engine.
                DataAnalyzerProject.SaveColumnSelectionInfo(psw, OutputFileFormat.TSV, orgList, selected);
                ret = true;
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( SaveColumnInfo )} ErrorCode = {ex.ErrorCode}");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// 列の選択情報を読み込んで適用する
        /// </summary>
        /// <param name="loadFrom"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public bool ApplyColumnInfo(string loadFrom, ColumnListWrapper target)
        {
            bool ret = false;
            try
            {
                PathStringWrapper psw = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                psw.SetStr(loadFrom);

                // The file at loadFrom and the target list go to the engine; this method hands
                // back nothing but the flag.
                DataAnalyzerProject.ApplyColumnSelectionInfo(psw, target);
                ret = true;
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( ApplyColumnInfo )} ErrorCode = {ex.ErrorCode}");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// 学習モデルを読み込む
        /// </summary>
        /// <param name="readFrom"></param>
        /// <returns></returns>
        public bool LoadLearningModel(string readFrom, out LearningModelWrapper model)
        {
            // Which LoadLearningModel overload runs is chosen by the declared type of the caller's
            // out variable. This one returns the model as the engine's base type.
            var ret = true;
            model = null;

            try
            {
                PathStringWrapper readFromWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                readFromWrapper.SetStr(readFrom);

                model = DataAnalyzerProject.LoadLearningModel(readFromWrapper);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( LoadLearningModel )} ErrorCode = {ex.ErrorCode}");
                model = null;
                throw;
            }

            return ret;
        }

        /// <summary>
        /// 分類問題の学習モデルを読み込む
        /// </summary>
        /// <param name="readFrom"></param>
        /// <returns></returns>
        public bool LoadLearningModel(string readFrom, out LearningModelClassifyWrapper model)
        {
            var ret = true;
            model = null;

            try
            {
                PathStringWrapper readFromWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                readFromWrapper.SetStr(readFrom);

                LearningModelWrapper learnModel = null;
                learnModel = DataAnalyzerProject.LoadLearningModel(readFromWrapper);
                // As<T> turns the loaded base model into the classify type. The regression and
                // time-series overloads do the same with their own types.
                model = learnModel.As<LearningModelClassifyWrapper>();
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( LoadLearningModel )} ErrorCode = {ex.ErrorCode}");
                model = null;
                throw;
            }

            return ret;
        }

        /// <summary>
        /// 回帰問題の学習モデルを読み込む
        /// </summary>
        /// <param name="readFrom"></param>
        /// <returns></returns>
        public bool LoadLearningModel(string readFrom, out LearningModelRegressionWrapper model)
        {
            var ret = true;
            model = null;

            try
            {
                PathStringWrapper readFromWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                readFromWrapper.SetStr(readFrom);

                LearningModelWrapper learnModel = null;
                learnModel = DataAnalyzerProject.LoadLearningModel(readFromWrapper);
                model = learnModel.As<LearningModelRegressionWrapper>();
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( LoadLearningModel )} ErrorCode = {ex.ErrorCode}");
                model = null;
                throw;
            }

            return ret;
        }
        /// <summary>
        /// 時系列予測問題の学習モデルを読み込む
        /// </summary>
        /// <param name="readFrom"></param>
        /// <returns></returns>
        public bool LoadLearningModel(string readFrom, out LearningModelTimeRegressionWrapper model)
        {
            var ret = true;
            model = null;

            try
            {
                PathStringWrapper readFromWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                readFromWrapper.SetStr(readFrom);

                LearningModelWrapper learnModel = null;
                learnModel = DataAnalyzerProject.LoadLearningModel(readFromWrapper);
                model = learnModel.As<LearningModelTimeRegressionWrapper>();
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( LoadLearningModel )} ErrorCode = {ex.ErrorCode}");
                model = null;
                throw;
            }

            return ret;
        }
        /// <summary>
        /// 学習評価結果を読み込む
        /// </summary>
        /// <param name="readFrom"></param>
        /// <returns></returns>
        public bool LoadEvaluationResult(string readFrom, out ModelEvaluationResultWrapper evret)
        {
            // The result keeps its base type, so callers pick the concrete evaluation type
            // themselves.
            var ret = true;
            evret = null;

            try
            {
                PathStringWrapper readFromWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                readFromWrapper.SetStr(readFrom);

                evret = DataAnalyzerProject.LoadEvluationResult(readFromWrapper);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] LoadEvluationResult ErrorCode = {ex.ErrorCode}");
                evret = null;
                throw;
            }
            return ret;
        }
        /// <summary>
        /// モデル更新時の学習評価用Wrapperを読み込む
        /// </summary>
        /// <param name="readFrom"></param>
        /// <returns></returns>
        public bool LoadEvaluationResultFromModelUpdate(string readFrom, out ModelComparationResultWrapper compareRet, out ModelEvaluationResultWrapper evret)
        {
            bool ret = true;
            evret = null;
            compareRet = null;

            try
            {
                PathStringWrapper readFromWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                readFromWrapper.SetStr(readFrom);

                // The loaded object is kept only when it is a ModelComparationResultWrapper.
                // Otherwise as yields null, evret stays null and the method still returns true, so
                // callers test compareRet for null.
                compareRet = DataAnalyzerProject.LoadEvluationResult(readFromWrapper) as ModelComparationResultWrapper;
                if (compareRet != null)
                {
                    evret = compareRet.GetNewModelEvaluationResult();
                }
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] LoadEvluationResult ErrorCode = {ex.ErrorCode}");
                evret = null;
                throw;
            }
            return ret;
        }
        /// <summary>
        /// 解析結果を読み込む
        /// </summary>
        /// <param name="readFrom"></param>
        /// <returns></returns>
        public bool LoadAnalysisResult(string readFrom, out AnalysisResultWrapper anret)
        {
            var ret = true;
            anret = null;

            try
            {
                PathStringWrapper readFromWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                readFromWrapper.SetStr(readFrom);

                anret = DataAnalyzerProject.LoadAnalysisResult(readFromWrapper);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( LoadAnalysisResult )} ErrorCode = {ex.ErrorCode}");
                anret = null;
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Unlike the other wrapper methods, this catches every exception, logs an empty error code
        /// and returns normally. Callers learn of a failure only by inspecting DatasetPreprocWrap.
        /// </summary>
        public void InitDataCombineObj()
        {
            try
            {
                DatasetPreprocWrap = DataAnalyzerProject.CreateDataSetJoiner();
            }
            catch
            {
                Logger.Error($"[Error] {nameof( InitDataCombineObj )} ErrorCode = {string.Empty}");
            }
        }
        /// <summary>
        /// Builds the muxer from a new project made by the factory rather than from
        /// DataAnalyzerProject, so it can run before PrepareOutputDirs. Exceptions are caught and
        /// only logged, as in InitDataCombineObj.
        /// </summary>
        public void CreateModelUpdateObj()
        {
            try
            {
                var muxer = ((DataAnalyzerProjectWrapper)ClassFactory.CreateObject(typeof(DataAnalyzerProjectWrapper))).CreateDataSetMuxer();
                DataSetMuxerWrap = muxer;
            }
            catch
            {
                Logger.Error($"[Error] InitModelUpdateObj ErrorCode = {string.Empty}");
            }
        }

        /// <summary>
        /// Same catch-all pattern as InitDataCombineObj, storing the prediction joiner in
        /// DatasetPredictPreprocWrap; needs DataAnalyzerProject.
        /// </summary>
        public void InitDatasetPredictionProc()
        {
            try
            {
                DatasetPredictPreprocWrap = DataAnalyzerProject.CreateDataSetJoinerForPrediction();
            }
            catch
            {
                Logger.Error($"[Error] {nameof( InitDatasetPredictionProc )} ErrorCode = {string.Empty}");
            }
        }





        /// <summary>
        /// 時系列データを読み込み、時系列解析コンテキストを初期化する
        /// </summary>
        /// <param name="readFrom"></param>
        /// <returns></returns>
        public bool LoadTimelineDataInitialize(string readFrom, string timelineColumnName, string targetColumnName, int rowLimit)
        {
            bool ret = true;
            try
            {
                PathStringWrapper readFromWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                readFromWrapper.SetStr(readFrom);

                // When the timeline column name equals the IDS_PredictionTop_RowNum resource
                // string, an empty name goes to the engine instead of that text.
                // timelineColumnName must not be null, since Equals is called on it.
                var convTimelineColumnName = (timelineColumnName.Equals(Resources.IDS_PredictionTop_RowNum)) ? string.Empty : timelineColumnName;
                CoreStringWrapper tlColStrWrap = (CoreStringWrapper)ClassFactory.CreateObject(typeof(CoreStringWrapper));
                tlColStrWrap.SetStr(convTimelineColumnName);

                // The target column is wrapped with the static CoreStringWrapper.FromString rather
                // than through the instance factory used for the other wrappers here.
                CoreStringWrapper targetColumnWrapper = CoreStringWrapper.FromString(targetColumnName);

                var context = DataAnalyzerProject.CreateTimeLineAnalysisContext();

                // The time unit is left UNSPECIFIED, -1L is passed as the fifth argument, and
                // rowLimit is widened to long for the engine.
                context.Initialize(readFromWrapper, tlColStrWrap, targetColumnWrapper, TimeUnitType.UNSPECIFIED,
                    -1L, (long)rowLimit);

                // Stored only after Initialize returns, so a failure leaves the previous
                // TLAnalysisResult untouched.
                TLAnalysisResult = context;
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( LoadAnalysisResult )} ErrorCode = {ex.ErrorCode}");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Delegates straight to the context with no error handling, so any exception reaches the
        /// caller without being logged.
        /// </summary>
        public ColumnListWrapper CreateTimelineColumnList(TLAnalysisContextWrapper tlWrap, ColumnListWrapper orgColumnList)
        {
            return tlWrap.CreateColumnListForTimeLine(orgColumnList);
        }

        /// <summary>
        /// 学習モデルを保存する
        /// </summary>
        /// <param name="saveTo"></param>
        /// <returns></returns>
        public bool SaveLearningModel(string saveTo, LearningModelWrapper model)
        {
            var ret = true;

            try
            {
                PathStringWrapper saveToWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                saveToWrapper.SetStr(saveTo);

                // Writes the model to saveTo through the engine. As with the other save methods,
                // success is signalled by returning true and failure by the rethrown
                // SodaCoreException.
                DataAnalyzerProject.SaveLearningModel(saveToWrapper, model);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( SaveLearningModel )} ErrorCode = {ex.ErrorCode}");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// 評価結果を保存する
        /// </summary>
        /// <param name="saveTo"></param>
        /// <returns></returns>
        public bool SaveEvaluationResult(string saveTo, ModelEvaluationResultWrapper evret)
        {
            var ret = true;

            try
            {
                PathStringWrapper saveToWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                saveToWrapper.SetStr(saveTo);

                DataAnalyzerProject.SaveEvluationResult(saveToWrapper, evret);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] SaveEvluationResult ErrorCode = {ex.ErrorCode}");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// 解析結果を保存する
        /// </summary>
        /// <param name="saveTo"></param>
        /// <returns></returns>
        public bool SaveAnalysisResult(string saveTo, AnalysisResultWrapper anret)
        {
            var ret = true;

            try
            {
                PathStringWrapper saveToWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                saveToWrapper.SetStr(saveTo);

                // Same save pattern for analysis results; the engine writes anret to saveTo.
                DataAnalyzerProject.SaveAnalysisResult(saveToWrapper, anret);
            }
            catch (SodaCoreException ex)
            {
                var errorCode = ex.ErrorCode;
                Logger.Error($"[Error] {nameof( SaveAnalysisResult )} ErrorCode = {ex.ErrorCode}");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Used for model creation. It forwards to GetSodaRetErrorMsgOnTrain without the optional
        /// param, so the forecast-range case never adds its detail line from this entry point.
        /// </summary>
        public static string GetSodaRetErrorMsgOnModelCreation(int sodaRet, out string msgID, out string manualLink, out string manualText, ErrorInfoWrapper errInfo)
        {
            var errMsgID = string.Empty;
            var msg = GetSodaRetErrorMsgOnTrain(sodaRet, out errMsgID, out var link, out var text, errInfo);
            msgID = errMsgID;
            manualLink = link;
            manualText = text;

            return msg;
        }

        /// <summary>
        /// Maps an engine return code to a localized message. It also gives that message's resource
        /// name as msgID, and for some codes a manual link and text. Most other message methods
        /// fall back to this one. param is consulted only for SODA_RET_ERROR_INVALID_FORECAST_TO,
        /// and only when it is a Training.
        /// </summary>
        public static string GetSodaRetErrorMsgOnTrain(int sodaRet, out string msgID, out string manualLink, out string manualText, ErrorInfoWrapper errInfo, object param = null)
        {
            var msg = string.Empty;

            var errMsgID = string.Empty;
            var link = string.Empty;
            var text = string.Empty;

            // The out parameters get empty values up front and are assigned again from the locals
            // at the end, so every path leaves all three set.
            msgID = errMsgID;
            manualLink = link;
            manualText = text;

            try
            {
                // Each case sets the message and, through nameof, the name of the resource it is
                // built from. link and text stay empty unless the case sets them. Codes not listed
                // fall to the default, which reports that the training file cannot be read.
                switch (sodaRet)
                {
                    case ErrorDef.SODA_RET_FILE_NOT_EXIST:
                        msg = Resources.IDS_TrainingProgress_StreamOpenFailed;
                        errMsgID = nameof(Resources.IDS_TrainingProgress_StreamOpenFailed);
                        break;
                    case ErrorDef.SODA_RET_ERROR_FILE_ACCESS:
                        msg = Resources.IDS_TrainingProgress_IOError;
                        errMsgID = nameof(Resources.IDS_TrainingProgress_IOError);
                        break;
                    case ErrorDef.SODA_RET_ERROR_INSUFFICIENT_TRAIN_DATA:
                        msg = Resources.IDS_TrainingProgress_InsufficientTrainData;
                        errMsgID = nameof(Resources.IDS_TrainingProgress_InsufficientTrainData);
                        link = Resources.IDS_TrainingProgress_InsufficientData_ManualLink;
                        text = Resources.IDS_TrainingProgress_InsufficientData_ManualText;
                        break;
                    case ErrorDef.SODA_RET_ERROR_CSV_DUPLICATE_COLUMN_NAME:
                        msg = Resources.IDS_TrainingProgress_DuplicatingColumns;

                        errMsgID = nameof( Resources.IDS_TrainingProgress_DuplicatingColumns );

                        // Cases with a detail template append CRLF plus the template filled from
                        // errInfo. FormatSubMessages returns an empty string for a null errInfo,
                        // leaving just a trailing line break.
                        msg += "\r\n";
                        msg += FormatSubMessages(Resources.IDS_TrainingProgress_DuplicatingColumns_Sub, errInfo);

                        link = Resources.IDS_TrainingProgress_DuplicatingColumns_ManualLink;
                        text = Resources.IDS_TrainingProgress_DuplicatingColumns_ManualText;
                        break;
                    case ErrorDef.SODA_RET_ERROR_NO_VALID_DATA:
                        msg = Resources.IDS_TrainingProgress_EmptyData;
                        errMsgID = nameof( Resources.IDS_TrainingProgress_EmptyData );
                        break;
                    case ErrorDef.SODA_RET_ERROR_COLUMN_NUM_IS_ONE:
                        msg = Resources.IDS_TrainingProgress_SingleColumnData;
                        errMsgID = nameof( Resources.IDS_TrainingProgress_SingleColumnData );
                        link = Resources.IDS_TrainingProgress_SingleColumnData_ManualLink;
                        text = Resources.IDS_TrainingProgress_SingleColumnData_ManualText;
                        break;
                    case ErrorDef.SODA_RET_DOMAIN_ERROR_COMPUTE_EXPLANATORY_COLUMN_COUNT:
                        msg = Resources.IDS_TrainingProgress_TooManyColumns;
                        errMsgID = nameof( Resources.IDS_TrainingProgress_TooManyColumns );
                        link = Resources.IDS_TrainingProgress_TooManyColumns_ManualLink;
                        text = Resources.IDS_TrainingProgress_TooManyColumns_ManualText;
                        break;
                    case ErrorDef.SODA_RET_ERROR_UNSUPPORTED_ENCODING:
                        msg = Resources.IDS_TrainingProgress_UnsupportedCharset;
                        errMsgID = nameof( Resources.IDS_TrainingProgress_UnsupportedCharset );
                        break;
                    case ErrorDef.SODA_RET_ERROR_UNSUPPORTED_DATA_FILE_TYPE:
                        msg = Resources.IDS_TrainingProgress_UnsupportedFileType;
                        errMsgID = nameof( Resources.IDS_TrainingProgress_UnsupportedFileType );
                        break;
                    case ErrorDef.SODA_RET_ERROR_NO_COLUMN_MATCHED_WITH_CSV:
                        msg = Resources.IDS_TrainingProgress_DifferentColumnCount;
                        errMsgID = nameof( Resources.IDS_TrainingProgress_DifferentColumnCount );
                        msg += "\r\n";
                        msg += FormatSubMessages(Resources.IDS_TrainingProgress_DifferentColumnCount_Sub, errInfo);
                        break;
                    case ErrorDef.SODA_RET_ERROR_UNAVAILABLE_TASK_TYPE:
                        msg = Resources.IDS_TrainingProgress_UnavailableTaskType;
                        errMsgID = nameof( Resources.IDS_TrainingProgress_UnavailableTaskType );
                        break;
                    case ErrorDef.SODA_RET_ERROR_TOO_MANY_INVALID_DATA:
                        msg = Resources.IDS_TrainingProgress_TooManyDefectiveData;
                        errMsgID = nameof( Resources.IDS_TrainingProgress_TooManyDefectiveData );
                        break;
                    case ErrorDef.SODA_RET_ERROR_QUERYABLE_DATA_IS_NOT_VARIATIVE:
                        msg = Resources.IDS_TrainingProgress_TooLessDataVariation;
                        errMsgID = nameof( Resources.IDS_TrainingProgress_TooLessDataVariation );
                        link = Resources.IDS_TrainingProgress_InsufficientData_ManualLink;
                        text = Resources.IDS_TrainingProgress_InsufficientData_ManualText;
                        break;
                    case ErrorDef.SODA_RET_ERROR_TOO_LESS_ANSWER_IN_DATA:
                        msg = Resources.IDS_TrainingProgress_TooFewCorrectLabel;
                        errMsgID = nameof( Resources.IDS_TrainingProgress_TooFewCorrectLabel );
                        break;
                    case ErrorDef.SODA_RET_DOMAIN_ERROR_NO_AVAILABLE_QUERY_NODE:
                        msg = Resources.IDS_TrainingProgress_NoAvailableFeatures;
                        errMsgID = nameof( Resources.IDS_TrainingProgress_NoAvailableFeatures );
                        break;
                    case ErrorDef.SODA_RET_ERROR_TOO_MANY_DATA_VARIATION:
                        msg = Resources.IDS_TrainingProgress_TooManyDataVariation;
                        errMsgID = nameof( Resources.IDS_TrainingProgress_TooManyDataVariation );
                        break;
                    case ErrorDef.SODA_RET_ERROR_INVALID_FORECAST_TO:
                        msg = Resources.IDS_TrainingProgress_InvalidForecastRange;
                        errMsgID = nameof( Resources.IDS_TrainingProgress_InvalidForecastRange );

                        // The detail line is added only when the caller passes a Training as
                        // param; otherwise the message is the base text alone.
                        if (param is Training)
                        {
                            msg += "\r\n";

                            // Both TimeUnitInterval and MaxForecastTo must be present in errInfo.
                            // If either is missing, nothing follows the line break already
                            // appended.
                            var infoDic = errInfo.GetInfoDic();
                            MsgParamWrapper tlIntVal = null;
                            MsgParamWrapper fcToVal = null;
                            if (infoDic.TryGetValue("TimeUnitInterval", out tlIntVal) &&
                                infoDic.TryGetValue("MaxForecastTo", out fcToVal))
                            {
                                // Example: TimeUnitInterval "3" and MaxForecastTo "10" give times
                                // 3 and maxVal 30. A value that is not an integer makes int.Parse
                                // throw, and the catch below then turns the whole result into an
                                // empty message and empty msgID.
                                var times = int.Parse(tlIntVal.GetString());
                                var maxVal = int.Parse(fcToVal.GetString()) * times;
                                // The sub template is filled by position with the unit name for
                                // the Training's TimelinePeriodUnit, then maxVal, then times. The
                                // result is then passed through FormatSubMessages with errInfo.
                                var submessage = string.Format(Resources.IDS_TrainingProgress_InvalidForecastRange_Sub,
                                    ValueUtility.GetUnitStr(((Training)param).TimelinePeriodUnit), maxVal.ToString(), times);
                                msg += FormatSubMessages(submessage, errInfo);
                            }
                        }
                        break;
                    case ErrorDef.SODA_RET_ERROR_DUPLICATED_IDENTICAL_TIMESTAMP:
                        msg = Resources.IDS_TimelineEdit_DuplicatedTimestamp;
                        errMsgID = nameof( Resources.IDS_TimelineEdit_DuplicatedTimestamp );

                        link = Resources.IDS_TrainingProgress_DuplicatedTimestamp_ManualLink;
                        text = Resources.IDS_TimelineEdit_DuplicatedTimestamp_ManualText;
                        break;
                    case ErrorDef.SODA_RET_ERROR_EXCEED_SURROGATE_RATE_THRESHOLD:
                        msg = Resources.IDS_TimelineEdit_TooLowEvenIntervalRate;
                        errMsgID = nameof( Resources.IDS_TimelineEdit_TooLowEvenIntervalRate );

                        link = Resources.IDS_TimelineEdit_CommonError_ManualLink;
                        text = Resources.IDS_TimelineEdit_CommonError_ManualText;
                        break;
                    case ErrorDef.SODA_RET_ERROR_EXCEED_ALLOW_IRREGULAR_TIME_DIFF_RATE:
                        msg = Resources.IDS_TimelineEdit_TooLowDataSatisfactionRate;
                        errMsgID = nameof( Resources.IDS_TimelineEdit_TooLowDataSatisfactionRate );

                        link = Resources.IDS_TimelineEdit_CommonError_ManualLink;
                        text = Resources.IDS_TimelineEdit_CommonError_ManualText;
                        break;
                    case ErrorDef.SODA_RET_ERROR_INSUFFICIENT_TIME_UNIT:
                        msg = Resources.IDS_TimelineEdit_UnsupportedTimeUnit;
                        errMsgID = nameof( Resources.IDS_TimelineEdit_UnsupportedTimeUnit );

                        link = Resources.IDS_TimelineEdit_CommonError_ManualLink;
                        text = Resources.IDS_TimelineEdit_CommonError_ManualText;
                        break;
                    case ErrorDef.SODA_RET_ERROR_INSUFFICIENT_SERIES_DATA:
                        msg = Resources.IDS_TimelineEdit_ForecastSeriesRequirement;
                        errMsgID = nameof( Resources.IDS_TimelineEdit_ForecastSeriesRequirement );

                        // For these timeline cases the detail line is added only when errInfo
                        // lists a ColumnName key. A null errInfo throws here and ends in the empty
                        // result from the catch.
                        if (errInfo.GetKeyList().ToStringList().Any(key => key.Equals("ColumnName")))
                        {
                            msg += "\r\n";
                            msg += FormatSubMessages(Resources.IDS_TimelineEdit_ForecastSeriesRequirement_Sub, errInfo);
                        }
                        break;
                    case ErrorDef.SODA_RET_ERROR_TRAINING_DATA_NOT_FOUND:
                        msg = Resources.IDS_TimelineEdit_ForecastSeriesCountRequirement;
                        errMsgID = nameof( Resources.IDS_TimelineEdit_ForecastSeriesCountRequirement );

                        if (errInfo.GetKeyList().ToStringList().Any(key => key.Equals("ColumnName")))
                        {
                            msg += "\r\n";
                            msg += FormatSubMessages(Resources.IDS_TimelineEdit_ForecastSeriesRequirement_Sub, errInfo);
                        }

                        link = Resources.IDS_TimelineEdit_CommonError_ManualLink;
                        text = Resources.IDS_TimelineEdit_CommonError_ManualText;
                        break;
                    case ErrorDef.SODA_RET_ERROR_NO_TIME_STAMP_IN_DATA:
                        msg = Resources.IDS_TimelineEdit_TooFewAvailableTimeStamp;
                        errMsgID = nameof( Resources.IDS_TimelineEdit_TooFewAvailableTimeStamp );

                        if (errInfo.GetKeyList().ToStringList().Any(key => key.Equals("ColumnName")))
                        {
                            msg += "\r\n";
                            msg += FormatSubMessages(Resources.IDS_TimelineEdit_ForecastSeriesRequirement_Sub, errInfo);
                        }

                        link = Resources.IDS_TimelineEdit_CommonError_ManualLink;
                        text = Resources.IDS_TimelineEdit_CommonError_ManualText;
                        break;
                    case ErrorDef.SODA_RET_ERROR_NO_AVAILABLE_DATA_COUNT:
                        msg = Resources.IDS_TimelineEdit_TooFewAvailableDataCount;
                        errMsgID = nameof( Resources.IDS_TimelineEdit_TooFewAvailableDataCount );

                        if (errInfo.GetKeyList().ToStringList().Any(key => key.Equals("ColumnName")))
                        {
                            msg += "\r\n";
                            msg += FormatSubMessages(Resources.IDS_TimelineEdit_ForecastSeriesRequirement_Sub, errInfo);
                        }

                        link = Resources.IDS_TimelineEdit_CommonError_ManualLink;
                        text = Resources.IDS_TimelineEdit_CommonError_ManualText;
                        break;
                    case ErrorDef.SODA_RET_ERROR_INSUFFICIENT_FORECAST_SERIES:
                        msg = Resources.IDS_TimelineEdit_UnsupportedTimeline;
                        errMsgID = nameof( Resources.IDS_TimelineEdit_UnsupportedTimeline );

                        msg += "\r\n";
                        msg += FormatSubMessages(Resources.IDS_TimelineEdit_UnsupportedTimeline_Sub, errInfo);

                        link = Resources.IDS_TimelineEdit_CommonError_ManualLink;
                        text = Resources.IDS_TimelineEdit_CommonError_ManualText;
                        break;
                    case ErrorDef.SODA_RET_ERROR_TOO_MANY_FORECAST_COLUMN:
                        msg = Resources.IDS_TimelineEdit_TooManyColumnsForTimelineMode;
                        errMsgID = nameof( Resources.IDS_TimelineEdit_TooManyColumnsForTimelineMode );

                        msg += "\r\n";
                        msg += FormatSubMessages(Resources.IDS_TimelineEdit_TooManyColumnsForTimelineMode_Sub, errInfo);

                        link = Resources.IDS_TrainingProgress_TooManyColumns_ManualLink;
                        text = Resources.IDS_TrainingProgress_TooManyColumns_ManualText;
                        break;
                    case ErrorDef.SODA_RET_ERROR_NEW_CLASS_FOUND_ON_MODEL_UPDATE:
                        msg = Resources.IDS_ModelUpdate_Error_UnknownClassDetected;
                        errMsgID = nameof( Resources.IDS_ModelUpdate_Error_UnknownClassDetected );
                        break;
                    case ErrorDef.SODA_RET_DOMAIN_ERROR_COLUMN_NUM_MISMATCHED_TRAIN_EVAL:
                        msg = Resources.IDS_TrainingProgress_RequiredColumnNotFound;
                        errMsgID = nameof( Resources.IDS_TrainingProgress_RequiredColumnNotFound );

                        msg += "\r\n";
                        msg += FormatSubMessages(Resources.IDS_TrainingProgress_RequiredColumnNotFound_Sub_ForEval, errInfo);

                        link = Resources.IDS_ERR_NotMatch_TrainingEvaluation_ManualLink;
                        text = Resources.IDS_ERR_NotMatch_TrainingEvaluation_ManualText;
                        break;
                    case ErrorDef.SODA_RET_ERROR_FEW_AVAILABLE_FEATURE_ON_MODELUPDATE:
                        // These model-update cases fill the template itself from the first nested
                        // error entry through AddColumnNameSubMessages, instead of appending a
                        // detail line. If that lookup fails, the raw template is used.
                        msg = AddColumnNameSubMessages(Resources.IDS_ModelUpdate_Error_FewUsedColumns, errInfo);
                        errMsgID = nameof( Resources.IDS_ModelUpdate_Error_FewUsedColumns );
                        break;
                    case ErrorDef.SODA_RET_ERROR_TOO_MANY_DATA_UNIQUE_COUNT_MISMATCH_ON_MODELUPDATE:
                        msg = Resources.IDS_ModelUpdate_Error_UniqueCntMismatch;
                        errMsgID = nameof( Resources.IDS_ModelUpdate_Error_UniqueCntMismatch );
                        break;
                    case ErrorDef.SODA_RET_ERROR_MISSING_TARGET_COLUMN_ON_MODELUPDATE:
                        msg = Resources.IDS_ModelUpdate_Error_NoTargetInNewData;
                        errMsgID = nameof( Resources.IDS_ModelUpdate_Error_NoTargetInNewData );
                        break;
                    case ErrorDef.SODA_RET_ERROR_EVALUATION_RANGE_INSUFFICIENT_TRAIN_DATA:
                        msg = Resources.IDS_EvalRange_Error_AutopickNoTrainData;
                        errMsgID = nameof( Resources.IDS_EvalRange_Error_AutopickNoTrainData );
                        break;
                    case ErrorDef.SODA_RET_ERROR_EVALUATION_RANGE_INSUFFICIENT_EVAL_DATA:
                        msg = Resources.IDS_EvalRange_Error_AutopickNoEvalData;
                        errMsgID = nameof( Resources.IDS_EvalRange_Error_AutopickNoEvalData );
                        break;
                    case ErrorDef.SODA_RET_ERROR_CANNOT_ARBITRATE_TYPE_ON_MODEL_UPDATE:
                        msg = AddColumnNameSubMessages(Resources.IDS_ModelUpdate_Error_TypeCannotArbirate, errInfo);
                        errMsgID = nameof( Resources.IDS_ModelUpdate_Error_TypeCannotArbirate );
                        break;
                    case ErrorDef.SODA_RET_ERROR_COLUMN_NAME_DATA_LEAKED_ON_MODEL_UPDATE:
                        msg = Resources.IDS_ModelUpdate_Error_DataLeakDetected;
                        errMsgID = nameof( Resources.IDS_ModelUpdate_Error_DataLeakDetected );
                        break;
                    default:
                        msg = Resources.IDS_ProjectTop_CannotReadTrainFile;
                        errMsgID = nameof( Resources.IDS_ProjectTop_CannotReadTrainFile );
                        break;
                }
            }
            catch
            {
                // Any exception while building the message, such as a failed int.Parse or a null
                // errInfo in a case that reads it, yields an empty msg and msgID. link and text
                // keep whatever had been set before the exception.
                msg = string.Empty;
                errMsgID = string.Empty;
            }


            msgID = errMsgID;
            manualLink = link;
            manualText = text;
            return msg;
        }
        /// <summary>
        /// Insufficient training data gets a timeline-specific message while keeping the general
        /// insufficient-data manual link and text; every other code is mapped by
        /// GetSodaRetErrorMsgOnTrain.
        /// </summary>
        public static string GetSodaRetErrorMsgOnTimelineLoad(int sodaRet, out string msgID, out string manualLink, out string manualText, ErrorInfoWrapper errInfo)
        {
            var msg = string.Empty;

            var errMsgID = string.Empty;
            var link = string.Empty;
            var text = string.Empty;

            if( sodaRet == ErrorDef.SODA_RET_ERROR_INSUFFICIENT_TRAIN_DATA )
            {
                msg = Resources.IDS_TimelineEdit_InsufficientTrainingData;
                errMsgID = nameof( Resources.IDS_TimelineEdit_InsufficientTrainingData );
                link = Resources.IDS_TrainingProgress_InsufficientData_ManualLink;
                text = Resources.IDS_TrainingProgress_InsufficientData_ManualText;
            }
            else
            {
                msg = GetSodaRetErrorMsgOnTrain(sodaRet, out errMsgID, out link, out text, errInfo);
            }

            msgID = errMsgID;
            manualLink = link;
            manualText = text;
            return msg;
        }
        /// <summary>
        /// Five codes get prediction-specific messages; the rest go through
        /// GetSodaRetErrorMsgOnEvaluate and then GetSodaRetErrorMsgOnTrain. Example:
        /// SODA_RET_ERROR_FILE_ACCESS falls through both defaults and ends as the training IO-error
        /// message.
        /// </summary>
        public static string GetSodaRetErrorMsgOnPredict(int sodaRet, out string msgID, out string manualLink, out string manualText, ErrorInfoWrapper errInfo, object erroObj = null)
        {
            var msg = string.Empty;
            var errMsgID = string.Empty;
            var link = string.Empty;
            var text = string.Empty;

            switch (sodaRet)
            {
                case ErrorDef.SODA_RET_ERROR_NO_MATCHING_EVALUATION_RESULT:
                    msg = Resources.IDS_PredictionDataInput_Err_ColumnNotMatched;
                    errMsgID = nameof( Resources.IDS_PredictionDataInput_Err_ColumnNotMatched );

                    msg += "\r\n";
                    msg += FormatSubMessages(Resources.IDS_TrainingProgress_RequiredColumnNotFound_Sub_ForPred, errInfo);

                    link = Resources.IDS_ERR_NotMatch_TrainingEvaluation_ManualLink;
                    text = Resources.IDS_ERR_NotMatch_TrainingEvaluation_ManualText;
                    break;
                case ErrorDef.SODA_RET_ERROR_FORECAST_OUTSIDE_TRAINED_TERM:
                    msg = Resources.IDS_PredictionProgress_Error_OutOfForecastableRange;
                    errMsgID = nameof( Resources.IDS_PredictionProgress_Error_OutOfForecastableRange );

                    msg += "\r\n";
                    msg += FormatSubMessages(Resources.IDS_PredictionProgress_Error_OutOfForecastableRange_DetailFormat, errInfo);
                    break;
                // The series cases use FormatSeriesMessages, which turns a tab-separated
                // SeriesNameAvailables value into a comma list. link and text stay empty for these
                // cases.
                case ErrorDef.SODA_RET_ERROR_TIME_UNIT_MISS_MATCH_IN_DATETIME_SERIES:
                    msg = Resources.IDS_PredictionProgress_Error_InvalidSeries;
                    msg += "\r\n";
                    msg += FormatSeriesMessages(Resources.IDS_PredictionProgress_Error_InvalidSeries_DetailFormat, errInfo);
                    errMsgID = nameof( Resources.IDS_PredictionProgress_Error_InvalidSeries );
                    break;
                case ErrorDef.SODA_RET_ERROR_SERIES_IS_CONSTANT:
                    msg = Resources.IDS_PredictionProgress_Error_IndivisibleDatetime;
                    msg += "\r\n";
                    msg += FormatSeriesMessages(Resources.IDS_PredictionProgress_Error_IndivisibleDatetime_Sub, errInfo);
                    errMsgID = nameof( Resources.IDS_PredictionProgress_Error_IndivisibleDatetime );

                    if (erroObj is Training)
                    {
                        // With a Training object, the whole composed message, base text plus
                        // detail, goes through string.Format with the unit name as argument 0.
                        // Without one, string.Format is not applied.
                        msg = string.Format(msg, ValueUtility.GetUnitStr(((Training)erroObj).TimelinePeriodUnit));
                    }
                    break;
                case ErrorDef.SODA_RET_ERROR_UNSUPPORTED_FORECAST_SERIES_FORMAT:
                    msg = Resources.IDS_PredictionProgress_Error_UnsupportedDateTimeFormat;
                    msg += "\r\n";
                    msg += FormatSeriesMessages(Resources.IDS_PredictionProgress_Error_UnsupportedDateTimeFormat_Sub, errInfo);
                    errMsgID = nameof( Resources.IDS_PredictionProgress_Error_UnsupportedDateTimeFormat );
                    break;
                case ErrorDef.SODA_RET_ERROR_AUTOGEN_TIMELINE_SERIES_IS_NEEDED:
                    msg = Resources.IDS_PredictionProgress_Error_AutogenRequirement;
                    errMsgID = nameof( Resources.IDS_PredictionProgress_Error_AutogenRequirement );
                    break;
                default:
                    // Falling back to the evaluate handler means an evaluation-only code, such as
                    // insufficient evaluation data, still gets its own message during prediction.
                    msg = GetSodaRetErrorMsgOnEvaluate(sodaRet, out errMsgID, out link, out text, errInfo);
                    break;
            }


            msgID = errMsgID;
            manualLink = link;
            manualText = text;
            return msg;
        }

        /// <summary>
        /// Insufficient evaluation data and the train/eval column mismatch are handled here, and
        /// every other code goes to GetSodaRetErrorMsgOnTrain. The training handler maps the column
        /// mismatch the same way.
        /// </summary>
        public static string GetSodaRetErrorMsgOnEvaluate(int sodaRet, out string msgID, out string manualLink, out string manualText, ErrorInfoWrapper errInfo)
        {
            var msg = string.Empty;

            var errMsgID = string.Empty;
            var link = string.Empty;
            var text = string.Empty;

            switch (sodaRet)
            {
                case ErrorDef.SODA_RET_ERROR_INSUFFICIENT_EVALUATION_DATA:
                    msg = Resources.IDS_TrainingProgress_InsufficientEvalData;
                    errMsgID = nameof( Resources.IDS_TrainingProgress_InsufficientEvalData );
                    link = Resources.IDS_TrainingProgress_InsufficientData_ManualLink;
                    text = Resources.IDS_TrainingProgress_InsufficientData_ManualText;
                    break;
                case ErrorDef.SODA_RET_DOMAIN_ERROR_COLUMN_NUM_MISMATCHED_TRAIN_EVAL:
                    msg = Resources.IDS_TrainingProgress_RequiredColumnNotFound;
                    errMsgID = nameof( Resources.IDS_TrainingProgress_RequiredColumnNotFound );

                    msg += "\r\n";
                    msg += FormatSubMessages(Resources.IDS_TrainingProgress_RequiredColumnNotFound_Sub_ForEval, errInfo);

                    link = Resources.IDS_ERR_NotMatch_TrainingEvaluation_ManualLink;
                    text = Resources.IDS_ERR_NotMatch_TrainingEvaluation_ManualText;
                    break;
                default:
                    msg = GetSodaRetErrorMsgOnTrain(sodaRet, out errMsgID, out link, out text, errInfo);
                    break;
            }


            msgID = errMsgID;
            manualLink = link;
            manualText = text;
            return msg;
        }

        /// <summary>
        /// The column-not-matched case repeats the prediction handler's text, and two join-specific
        /// cases follow. Other codes go directly to GetSodaRetErrorMsgOnTrain, skipping the
        /// evaluate handler.
        /// </summary>
        public static string GetSodaRetErrorMsgOnDataCombine(int sodaRet, out string msgID, out string manualLink, out string manualText, ErrorInfoWrapper errInfo, object erroObj = null)
        {
            var msg = string.Empty;

            var errMsgID = string.Empty;
            var link = string.Empty;
            var text = string.Empty;

            switch (sodaRet)
            {
                case ErrorDef.SODA_RET_ERROR_NO_MATCHING_EVALUATION_RESULT:
                    msg = Resources.IDS_PredictionDataInput_Err_ColumnNotMatched;
                    errMsgID = nameof( Resources.IDS_PredictionDataInput_Err_ColumnNotMatched );

                    msg += "\r\n";
                    msg += FormatSubMessages(Resources.IDS_TrainingProgress_RequiredColumnNotFound_Sub_ForPred, errInfo);

                    link = Resources.IDS_ERR_NotMatch_TrainingEvaluation_ManualLink;
                    text = Resources.IDS_ERR_NotMatch_TrainingEvaluation_ManualText;
                    break;
                case ErrorDef.SODA_RET_ERROR_JOIN_KEY_TYPE_MISMATCH:
                    msg = Resources.IDS_DataCombineError_JoinKeyTypeMismatch;
                    errMsgID = nameof( Resources.IDS_DataCombineError_JoinKeyTypeMismatch );

                    msg += "\r\n";
                    msg += FormatSubMessages(Resources.IDS_DataCombineError_JoinKeyTypeMismatch_Sub, errInfo);
                    break;
                // An exceeded user-defined limit is reported with the duplicate join key message,
                // with details filled from errInfo.
                case ErrorDef.SODA_RET_ERROR_USER_DEFINED_LIMIT_EXCEEDED:
                    msg = Resources.IDS_DataCombineError_DuplicateJoinKey;
                    errMsgID = nameof( Resources.IDS_DataCombineError_DuplicateJoinKey );

                    msg += "\r\n";
                    msg += FormatSubMessages(Resources.IDS_DataCombineError_DuplicateJoinKey_Sub, errInfo);

                    break;
                default:
                    // Because this skips the evaluate handler, insufficient evaluation data, for
                    // example, ends as the default cannot-read-training-file message here.
                    msg = GetSodaRetErrorMsgOnTrain(sodaRet, out errMsgID, out link, out text, errInfo);
                    break;
            }


            msgID = errMsgID;
            manualLink = link;
            manualText = text;
            return msg;
        }

        /// <summary>
        /// Fills named placeholders in msgTemplate from errInfo's dictionary. The callback returns
        /// the matching value, shortened by TrimLongerString and passed through
        /// ConvertLineCodeSpace, or an empty string for a key errInfo lacks. A null errInfo gives
        /// an empty string, not the template.
        /// </summary>
        public static string FormatSubMessages(string msgTemplate, ErrorInfoWrapper errInfo)
        {
            var retMsg = string.Empty;
            if (errInfo != null)
            {
                var tempDic = errInfo.GetInfoDic();

                retMsg = NamedStringFormatter.Format(msgTemplate, key =>
                {
                    var tmpM = string.Empty;
                    MsgParamWrapper mpWrap = null;
                    if (tempDic.TryGetValue(key, out mpWrap))
                    {
                        tmpM = TrimLongerString(mpWrap.GetString()).ConvertLineCodeSpace();
                    }
                    return tmpM;
                });
            }

            return retMsg;
        }
        /// <summary>
        /// Same as FormatSubMessages except for the SeriesNameAvailables key, whose tabs become
        /// commas. Example: "A\tB\tC" becomes "A,B,C". Trimming runs first, so a value of 20 or
        /// more characters is shortened before the tabs are replaced.
        /// </summary>
        public static string FormatSeriesMessages(string msgTemplate, ErrorInfoWrapper errInfo)
        {
            var retMsg = string.Empty;
            if (errInfo != null)
            {
                var tempDic = errInfo.GetInfoDic();

                retMsg = NamedStringFormatter.Format(msgTemplate, key =>
                {
                    var tmpM = string.Empty;
                    MsgParamWrapper mpWrap = null;
                    if (tempDic.TryGetValue(key, out mpWrap))
                    {
                        tmpM = TrimLongerString(mpWrap.GetString()).ConvertLineCodeSpace();

                        if (key.Equals("SeriesNameAvailables"))
                        {
                            if (tmpM.Contains("\t"))
                            {
                                tmpM = tmpM.Replace("\t", ",");
                            }
                        }
                    }
                    return tmpM;
                });
            }

            return retMsg;
        }

        /// <summary>
        /// Fills the template from a nested entry: the first key of errInfo leads to a list of
        /// error infos, and the first of those supplies the dictionary. A null errInfo returns an
        /// empty string; any exception along the way returns msgTemplate unfilled.
        /// </summary>
        public static string AddColumnNameSubMessages(string msgTemplate, ErrorInfoWrapper errInfo)
        {
            var retMsg = string.Empty;

            try
            {
                if (errInfo != null)
                {
                    var wrapWrap = errInfo.GetForKey(errInfo.GetKeyList().GetAt(0));
                    var wrapperList = wrapWrap.GetErrorInfoList();
                    // GetAt(0) at both levels means only the first key and the first nested entry
                    // contribute values; any further keys or entries are not consulted.
                    var tempDic = wrapperList.GetAt(0).GetInfoDic();

                    retMsg = NamedStringFormatter.Format(msgTemplate, key =>
                    {
                        var tmpM = string.Empty;
                        MsgParamWrapper mpWrap = null;
                        if (tempDic.TryGetValue(key, out mpWrap))
                        {
                            tmpM = TrimLongerString(mpWrap.GetString()).ConvertLineCodeSpace();
                        }
                        return tmpM;
                    });
                }
            }
            catch
            {
                return msgTemplate;
            }

            return retMsg;
        }

        /// <summary>
        /// Insufficient training data gets insight-specific message, link and text; every other
        /// code is mapped by GetSodaRetErrorMsgOnTrain.
        /// </summary>
        public static string GetSodaRetErrorMsgOnInsightCreation(int sodaRet, out string msgID, out string manualLink, out string manualText, ErrorInfoWrapper errInfo)
        {
            var msg = string.Empty;

            var errMsgID = string.Empty;
            var link = string.Empty;
            var text = string.Empty;

            if (sodaRet == ErrorDef.SODA_RET_ERROR_INSUFFICIENT_TRAIN_DATA)
            {
                msg = Resources.IDS_InsightProgress_InsufficientTrainData;
                errMsgID = nameof( Resources.IDS_InsightProgress_InsufficientTrainData );
                link = Resources.IDS_InsightProgress_InsufficientData_ManualLink;
                text = Resources.IDS_InsightProgress_InsufficientData_ManualText;
            }
            else
            {
                msg = GetSodaRetErrorMsgOnTrain(sodaRet, out errMsgID, out link, out text, errInfo);
            }

            msgID = errMsgID;
            manualLink = link;
            manualText = text;
            return msg;
        }

        /// <summary>
        /// 中央でエラーメッセージを省略する.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string TrimLongerString(string str)
        {
            // Values of 20 or more characters keep the first 9 and last 8 characters around "...",
            // always giving 20 characters. Example: the 25-character "ABCDEFGHIJKLMNOPQRSTUVWXY"
            // becomes "ABCDEFGHI...RSTUVWXY", and a 19-character value is returned unchanged. str
            // must not be null.
            if (str.Length >= 20)
            {
                str = str.Substring(0, 9) + "..." + str.Substring(str.Length - 8, 8);
            }
            return str;
        }

        /// <summary>
        /// ラッパーの配列をリストに変換
        /// </summary>
        /// <param name="coreStringList"></param>
        /// <returns></returns>
        public static List<string> ConvertWrapperList(CoreStringListWrapper coreStringList)
        {
            // Copies each wrapper's string in index order, re-reading GetSize on each loop test;
            // an empty wrapper list gives an empty List.
            List<string> ret = new List<string>();

            for (int i = 0; i < coreStringList.GetSize(); i++)
            {
                ret.Add(coreStringList.GetAt(i).GetStr());
            }

            return ret;
        }

        /// <summary>
        /// ラッパーの配列をリストに変換
        /// </summary>
        /// <param name="coreStringImmutableList"></param>
        /// <returns></returns>
        public static List<string> ConvertWrapperList(CoreStringImmutableListWrapper coreStringImmutableList)
        {
            // Immutable-list overload with the same index-order copy.
            List<string> ret = new List<string>();
            for (int i = 0; i < coreStringImmutableList.GetSize(); i++)
            {
                ret.Add(coreStringImmutableList.GetAt(i).GetStr());
            }

            return ret;
        }

        /// <summary>
        /// 文字列のWrapperをスパッと作って返す
        /// </summary>
        /// <param name="str"></param>
        /// <param name="core"></param>
        /// <returns></returns>
        public static CoreStringWrapper ConvertCoreStringWrap(string str, SodaCoreWrapperUtility core)
        {
            // The given instance's ClassFactory is read, so core must not be null.
            CoreStringWrapper csw = (CoreStringWrapper)core.ClassFactory.CreateObject(typeof(CoreStringWrapper));
            csw.SetStr(str);
            return csw;
        }

        /// <summary>
        /// 文字列のWrapperをスパッと作って返す
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static PathStringWrapper ConvertPathStringWrap(string str)
        {
            // Creates a short-lived factory just for this wrapper and disposes it before
            // returning, so no SodaCoreWrapperUtility instance is needed. The returned wrapper
            // outlives the factory that made it.
            SodaClassFactoryWrapper factory = new SodaClassFactoryWrapper();
            PathStringWrapper psw = (PathStringWrapper)factory.CreateObject(typeof(PathStringWrapper));
            psw.SetStr(str);
            factory.Dispose();
            return psw;
        }

        /// <summary>
        /// SODAもどきで最初のN行のデータを取得します。
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="maxRowCount"></param>
        /// <param name="columnNames"></param>
        /// <param name="rawData"></param>
        public static void ReadRawData(string filePath, int maxRowCount, out string[] columnNames, out string[][] rawData,
            string maskColName = null, string maskCellValue = null)
        {
            //Get Raw data
            using (var factory = new SodaClassFactoryWrapper())
            {
                // The factory and all four wrappers sit in using blocks, so they are disposed even
                // when Open fails or reading throws. The out arrays reach the caller only on a
                // normal return.
                using (PathStringWrapper dataFilePath = (PathStringWrapper)factory.CreateObject(typeof(PathStringWrapper)))
                using (RowScannerWrapper rowScanner = (RowScannerWrapper)factory.CreateObject(typeof(RowScannerWrapper)))
                using (CoreStringWrapper columnName = (CoreStringWrapper)factory.CreateObject(typeof(CoreStringWrapper)))
                using (CoreStringWrapper maskWord = (CoreStringWrapper)factory.CreateObject(typeof(CoreStringWrapper)))
                {
                    dataFilePath.SetStr(filePath);
                    // A file the scanner cannot open raises a plain Exception naming
                    // RowScannerWrapper, not a SodaCoreException.
                    if (!rowScanner.Open(dataFilePath))
                    {
                        throw new Exception($"Failed {nameof(SodaCoreWrapper.RowScannerWrapper)} Open");
                    }

                    // maxRowCount is handed to the scanner as its read limit; the loop below
                    // simply reads until the scanner returns null.
                    rowScanner.SetReadLimit(maxRowCount);

                    // Masking is registered only when both the column name and the cell value are
                    // given; with either null, no masking is set up.
                    if (maskColName != null && maskCellValue != null)
                    {
                        columnName.SetStr(maskColName);
                        maskWord.SetStr(maskCellValue);
                        rowScanner.RegisterMaskingByColumnName(columnName, maskWord);
                    }

                    List<string>[] resultAry;
                    // The header fixes the column count, and one list per column is prepared so
                    // values are collected column by column.
                    CoreStringListWrapper headerInfo = rowScanner.GetHeaderInfo();
                    int colSize = headerInfo.GetSize();
                    columnNames = new string[colSize];
                    resultAry = new List<string>[colSize];

                    for (int i = 0; i < colSize; i++)
                    {
                        columnNames[i] = headerInfo.GetAt(i).GetStr();
                        resultAry[i] = new List<string>();
                    }

                    int rowCnt = 0;
                    while (true)
                    {
                        // A null row ends the loop.
                        RowWrapper currentRow = rowScanner.GetNextRow();
                        if (currentRow is null)
                        {
                            break;
                        }

                        // Each row is spread over the header's columns: a short row is padded with
                        // empty strings and values beyond the header count are dropped. Example:
                        // with 3 header columns, a 2-value row adds "" to the third column, and a
                        // 4-value row drops its fourth value.
                        for (int columnIndex = 0; columnIndex < resultAry.Length; columnIndex++)
                        {
                            if (columnIndex < currentRow.GetColumnCount())
                            {
                                string observedValue = currentRow.GetColumnValue(columnIndex).GetStr();
                                resultAry[columnIndex].Add(observedValue);
                            }
                            else
                            {
                                resultAry[columnIndex].Add(string.Empty);
                            }
                        };

                        rowCnt++;
                    }

                    // The result is column-major: rawData[c][r] is row r of column c, and every
                    // column array has the same length, the number of rows read.
                    rawData = new string[resultAry.Length][];
                    for (int i = 0; i < resultAry.Length; i++)
                    {
                        rawData[i] = resultAry[i].ToArray();
                    }
                }
            }
        }
        /// <summary>
        /// ReadRawDataを辞書型で結果を返す版。
        /// NOTE: 同一カラム名がある場合は先を優先とする。
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="maxRowCount"></param>
        /// <returns></returns>
        public static Dictionary<string, string[]> ReadRawDataDictionary(string filePath, int maxRowCount)
        {
            // Rows are read as in ReadRawData and then keyed by column name. When a name repeats,
            // the first column keeps the key. Example: columns a, b, a give key a for column 0 and
            // key b for column 1.
            ReadRawData(filePath, maxRowCount, out var columns, out var raws);

            var dicret = new Dictionary<string, string[]>();
            for (int i = 0; i < columns.Length; i++)
            {
                var colName = columns[i];
                if (!dicret.ContainsKey(colName))
                {
                    dicret[colName] = raws[i];
                }
            }

            return dicret;
        }
        #endregion
    }
}
