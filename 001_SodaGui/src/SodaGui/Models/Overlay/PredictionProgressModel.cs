/*
 * Runs batch prediction for a training through the SodaCore wrapper and reports progress and
 * errors back to the caller. PredictionEx drives the whole flow: it can run a data join, then
 * either builds an auto-created input file or preprocesses the given one. It then asks the core
 * for a time estimate and runs Prediction while two timers feed progressCallback. Each long core
 * call follows the same pattern: start an async task, register it on the operation token so
 * cancellation can reach it, poll WaitFor(1000) until it stops timing out, clear the token, then
 * Join. Results go to fixed CSV names under the training folder, and the export methods copy the
 * valid-rows file to a chosen path and register a cloned Prediction for it.
 */
using Microsoft.ApplicationInsights;
using SodaCoreWrapper;
using SodaGui.Constants;
using SodaGui.Properties;
using SodaGui.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

namespace SodaGui.Models.Overlay
{
    /// <summary>
    /// 予測進捗画面のModel
    /// </summary>
    public class PredictionProgressModel
    {
        /// <summary>
        ///  自動作成予測データを作成する
        ///  戻り値として作成した自動作成予測データファイルのパスを返却する
        /// 
        /// </summary>
        /// <param name="errInfo"></param>
        /// <returns></returns>
        public string AutoCreatePredictionFile(Training tm, out ErrorInfoWrapper errInfo)
        {
            var autoCreatePredictDataFilePath = string.Empty;
            // The out parameter starts as null, so if the forecast preprocessor below is absent
            // and the null-conditional call is skipped, the caller sees no error info.
            errInfo = null;

            var dataAnalyzerProject = tm.Core.DataAnalyzerProject.As<DataAnalyzerProjectAsyncWrapper>();
            var timeRegressionForecast = tm.Core.LearningModelTimeRegression;

            // The file name comes from a resource and sits directly in the training folder, so
            // every call targets the same file and overwrites any earlier output.
            autoCreatePredictDataFilePath = Path.Combine(tm.TrainingPath, Resources.IDS_PredictionDataInput_Timeline_AutoCreateFileName);

            // Core calls take paths as PathStringWrapper objects made by the core's class factory
            // rather than plain strings; the cast assumes the factory returns that type for this
            // request.
            var outputPath = (PathStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper));
            outputPath.SetStr(autoCreatePredictDataFilePath);

            //	自動作成予測データを作成する
            var datasetForecastPreproc = tm.Core.TLForecastDataPreprocessorWrapper;
            // When TLForecastDataPreprocessorWrapper is null nothing is generated here, yet the
            // method still returns the computed path; callers must check errInfo and the file
            // itself rather than rely on the return value alone.
            datasetForecastPreproc?.GenerateForecastingData(timeRegressionForecast, outputPath, out errInfo);

            // PredictionEx stores this path as InputPredictionDataPath and passes it on to both
            // the time estimate and the prediction run.
            return autoCreatePredictDataFilePath;
        }

        /// <summary>
        /// 指定したdataFilePathのCSVファイルを用いて予測バッチが実行可能な
        /// CSVファイルを生成する
        /// </summary>
        /// <returns></returns>
        public string PreprocessPredictionData(string dataFilePath, Training tm, out ErrorInfoWrapper errInfo, bool isPreviewMode = false)
        {
            // Defaults to the input path unchanged, so trainings that are neither timeline
            // predictions nor model updates predict on the caller's file exactly as given.
            string preprocessDataFile = dataFilePath;
            errInfo = null;

            try
            {
                // The timeline check comes first, so a timeline training that is also a model
                // update is only forecast-preprocessed and never muxed.
                if (tm.PredictionType == PredictionType.TimelinePrediction)
                {
                    var dataAnalyzerProject = tm.Core.DataAnalyzerProject.As<DataAnalyzerProjectAsyncWrapper>();
                    var timeRegressionForecast = tm.Core.LearningModelTimeRegression;

                    var filePath = (PathStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper));
                    filePath.SetStr(dataFilePath);

                    var outputPath = (PathStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper));
                    // A fixed "preprocess.csv" in the training folder receives the output and is
                    // overwritten on each call.
                    var preProcOutFile = Path.Combine(tm.TrainingPath, "preprocess.csv");
                    outputPath.SetStr(preProcOutFile);

                    var datasetForecastPreproc = tm.Core.TLForecastDataPreprocessorWrapper;
                    // Errors from the preprocessor come back only through errInfo; the returned
                    // path still switches to preprocess.csv, whether or not the preprocessor ran
                    // or reported an error.
                    datasetForecastPreproc?.PreprocessForecastingData(timeRegressionForecast, filePath, outputPath, out errInfo);

                    preprocessDataFile = preProcOutFile;
                }
                //	モデル更新予測の場合
                else if (tm.IsModelUpdateModel && tm.ModelUpdateOldTraining != null)
                {
                    var dataAnalyzerProject = tm.Core.DataAnalyzerProject.As<DataAnalyzerProjectAsyncWrapper>();
                    // The muxer combines the input with both the current model and the old
                    // training's model, so ModelUpdateOldTraining must be non-null, which the
                    // branch condition guarantees.
                    var datasetPredictionWrp = dataAnalyzerProject.CreateDataSetPredictMuxer();

                    //	新旧モデルを用いたデータセットマージを実施
                    datasetPredictionWrp.Initialize(PathStringWrapper.FromString(dataFilePath), tm.UsingLeaningModel, tm.ModelUpdateOldTraining.UsingLeaningModel);
                    // Preview mode uses the two-argument overload with 10 as its first argument,
                    // and normal mode uses the one-argument overload. In both cases the returned
                    // ErrorInfoWrapper becomes errInfo, and the export below runs regardless.
                    errInfo = isPreviewMode
                            ? datasetPredictionWrp.BuildMuxedDataSet(10, null)
                            : datasetPredictionWrp.BuildMuxedDataSet(null);

                    //	マージした予測データセットを出力
                    var preprocessPredictDataFilePrefix = Path.Combine(FileUtility.GetCoreWorkPath(), Resources.IDS_Prediction_ModelUpdate_MuxedFileName);
                    ((ExportableDataSetWrapper)datasetPredictionWrp.GetPredictionDataSet()).Export(PathStringWrapper.FromString(preprocessPredictDataFilePrefix), OutputFileFormat.CSV);

                    // The muxed file goes to the core work folder under a resource name, not the
                    // training folder, and that path replaces the input for the rest of the
                    // prediction flow.
                    preprocessDataFile = preprocessPredictDataFilePrefix;
                }
            }
            catch (SodaCoreException ex)
            {
                // Only SodaCoreException is handled. The code is logged and recorded on the
                // training through UpdatePredictionErrors, then rethrown so the caller still
                // fails; any other exception type propagates without being recorded.
                Logger.Error(string.Format("[Error] Prediction ErrorCode = {0}", ex.ErrorCode));
                tm.UpdatePredictionErrors(ex.ErrorCode);
                throw;
            }

            return preprocessDataFile;
        }

        /// <summary>
        /// 予測プレプロセスの予測処理推定時間の算出
        /// </summary>
        /// <param name="predictionPreprocWrap">予測のプレプロセス情報</param>
        /// <param name="token">推定結果に応じて設定するトークン</param>
        /// <returns>推定時間リスト(ミリセカンド)</returns>
        public Task<List<long>> GetDataCombineTime(DataSetPredictPreprocWrapper predictionPreprocWrap, IOperationToken token)
        {
            // The whole estimate runs on a thread-pool task because the polling loop below blocks
            // its thread until the core finishes.
            return Task.Run(() =>
            {
                var estimateTimeList = new List<long>();

                try
                {
                    AsyncTimeEstimationTaskWrapper estimateTask = null;

                    //	見積のタスクを起動
                    estimateTask = predictionPreprocWrap.EstimateBuildJoinedDataSetAsync();

                    //	キャンセルや、実行中断が発生したときのために
                    //	タスクをトークンと対応づけておく
                    token.SetAsyncTaskProxy(estimateTask);

                    //	推定終了待ち
                    while (estimateTask.WaitFor(1000U) == IAsyncTaskProxy.WaitResult.WaitTimeOut)
                    {
                        //	待ち状態
                    }

                    //	結果回収
                    estimateTask.Join();

                    //	推定結果を取得
                    var pim = estimateTask.GetProcessInfoMap();
                    // The key list fixes the order of the returned times, so index positions match
                    // the order in which the process info map reports its children.
                    var keyList = pim.GetChildKeyList().ToList();

                    //	実行時間を取得し推定リストに追加
                    for (int i = 0; i < keyList.Count; ++i)
                    {
                        var info = pim.GetChildInfo(keyList[i]);
                        var et = info.GetEstimatedProcessTime();
                        // Each child key contributes exactly one entry, its estimated process time
                        // in milliseconds.
                        estimateTimeList.Add(info.GetEstimatedProcessTime());
                    }
                }
                catch
                {

                }

                // Because the catch above absorbs every exception, the task never faults; it
                // returns whatever entries were gathered before a failure, which may be an empty
                // list.
                return estimateTimeList;
            });
        }

        /// <summary>
        /// 予測処理推定時間リスト作成
        /// </summary>
        /// <param name="tm"></param>
        /// <param name="estmFlag"></param>
        /// <param name="dataFilePath"></param>
        /// <param name="token"></param>
        /// <param name="pim">推定結果(予測を実行時再取得用)</param>
        /// <returns></returns>
        public List<long> GetEstimateTimeList(Training tm
                                              , PredictEstimationTypeFlags estmFlag
                                              , string dataFilePath
                                              , IOperationToken token
                                              , out ProcessInfoMapWrapper pim)
        {
            var estimateTimeList = new List<long>();

            try
            {
                // The project is viewed through its async wrapper, which is the interface that
                // exposes the estimation task started below.
                var dataAnalyzerProject = tm.Core.DataAnalyzerProject.As<DataAnalyzerProjectAsyncWrapper>();
                AsyncTimeEstimationTaskWrapper taskTimeEstimation = null;

                LearningModelWrapper modelClf = tm.Core.LearningModelClassify;
                PathStringWrapper filePath = (PathStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper));
                filePath.SetStr(dataFilePath);

                // The estimate is always made for the training's model in use, whatever
                // LearningModelClassify held.
                modelClf = tm.UsingLeaningModel;

                //予測実行推定のタスクを起動
                taskTimeEstimation = dataAnalyzerProject.EstimateProcessTimePredictionAsync(modelClf, estmFlag, filePath);

                //キャンセルや、実行中断が発生したときのために
                //タスクをトークンと対応づけておく
                token.SetAsyncTaskProxy(taskTimeEstimation);

                //推定終了待ち
                while (taskTimeEstimation.WaitFor(1000U) == IAsyncTaskProxy.WaitResult.WaitTimeOut)
                {
                    //待ち状態
                }
                // The token is cleared once the wait ends, so a later cancel request does not
                // target a task that has already finished.
                token.SetAsyncTaskProxy(null);

                //結果回収
                taskTimeEstimation.Join();

                //推定結果を取得
                pim = taskTimeEstimation.GetProcessInfoMap();
                // pim is returned to the caller as well as read here, so the same map can be
                // handed to Prediction and polled for updated totals during the run.
                var estimateKeys = pim.GetChildKeyList().ToList();

                //推定時間を取得しテキストを作成
                for (int i = 0; i < estimateKeys.Count; ++i)
                {
                    var info = pim.GetChildInfo(estimateKeys[i]);
                    var et = info.GetEstimatedProcessTime();
                    // Times are added in key order, one per child of the map, in milliseconds.
                    estimateTimeList.Add(info.GetEstimatedProcessTime());
                }
            }
            catch (SodaCoreException ex)
            {
                // Unlike PreprocessPredictionData this path only logs before rethrowing; it does
                // not call UpdatePredictionErrors on the training.
                Logger.Error(string.Format("[Error] Prediction ErrorCode = {0}", ex.ErrorCode));
                throw;
            }

            return estimateTimeList;
        }

        /// <summary>
        /// Runs the core's join of the prediction input on a thread-pool task, waits for it with
        /// the usual token-and-poll pattern, and exports the joined data set as CSV into the
        /// training folder. It returns the output path together with any error info the task
        /// reported, and it can only produce a result when the training's DatasetPredictPreprocWrap
        /// is set up for joining.
        /// </summary>
        public Task<Tuple<string, ErrorInfoWrapper>> ExecuteDataCombine(Training training, OperationTokenSource tokenSrc)
        {
            var datasetPredictionPreproc = training.Core.DatasetPredictPreprocWrap;
            var predictOutPutPath = string.Empty;
            // These locals are captured by the lambda and are the values returned on the
            // early-exit path, giving an empty path and null error.
            ErrorInfoWrapper errorInfo = null;

            return Task.Run(() =>
            {
                //	実行開始
                var taskDataCombine = datasetPredictionPreproc.BuildJoinedDataSetAsync(null, null);
                // If the core returns no task, the method returns the empty path. PredictionEx
                // then sets that empty string as PredictionDataPath, so the prediction step that
                // follows receives no input file unless auto-creation is used.
                if(taskDataCombine == null)
                {
                    return Tuple.Create(predictOutPutPath, errorInfo);
                }                    

                //	SodaWrapperのタスク完了待ち、タスクはダイアログから取得
                //	キャンセルや、実行中断が発生したときのためにタスクを
                //	トークンソースと対応づけておく
                tokenSrc.SetAsyncTaskProxy(taskDataCombine);

                //推定終了待ち
                while (taskDataCombine.WaitFor(1000U) == IAsyncTaskProxy.WaitResult.WaitTimeOut)
                {
                    //待ち状態
                }
                // The token is cleared before Join so that cancellation no longer reaches the
                // finished join task.
                tokenSrc.SetAsyncTaskProxy(null);

                //結果回収
                taskDataCombine.Join();

                // Error info is collected but does not stop the export below, so a CSV is written
                // even when the join reported an error; the caller receives both.
                if (taskDataCombine.HasErrorInfo())
                {
                    errorInfo = taskDataCombine.GetErrorInfo();
                }

                //	結果出力
                predictOutPutPath = Path.Combine(training.TrainingPath, Resources.IDS_DataCombin_PredictOutPutName);

                // The output wrapper is created from the core factory and set to the
                // resource-named file in the training folder, which Export overwrites.
                var outputPath = (PathStringWrapper)training.Core.ClassFactory.CreateObject(typeof(PathStringWrapper));
                outputPath.SetStr(predictOutPutPath);

                ((ExportableDataSetWrapper)datasetPredictionPreproc.GetOutputPredictDataSet()).Export(outputPath, OutputFileFormat.CSV);

                // Item1 is the exported join file path and Item2 is the join task's error info,
                // null if none was reported.
                return Tuple.Create(predictOutPutPath, errorInfo);
            });
        }

        /// <summary>
        /// 予測処理実行(SodaCoreのPredictionEx()に対応)
        /// </summary>
        /// <param name="training"></param>
        /// <param name="prediction"></param>
        /// <param name="outputPath"></param>
        /// <param name="tokenSrc"></param>
        /// <param name="progressCallback"></param>
        /// <param name="isExecuteDataCombine">データ結合を実行するか</param>
        /// <returns></returns>
        public async Task<Tuple<ErrorInfoWrapper, ErrorInfoWrapper>> PredictionEx(Training training, Prediction prediction, string outputPath, OperationTokenSource tokenSrc, Action<double, string> progressCallback, bool isExecuteDataCombine)
        {
            // 予測処理かかる時間を算出
            progressCallback(0.0, Resources.IDS_PredictionProgress_CalcEstimateTime);

            //[Init] ProgressBar	予測推定
            //[Init] Message		予測推定

            ErrorInfoWrapper combineErrInfo = null;
            var combineOutPutPath = string.Empty;
            var predictionDataPath = string.Empty;

            // The join runs only when the training uses data combining. The time estimate for the
            // join is awaited first, so its core task completes before the join starts.
            if (training.IsUseDataCombine)
            {
                //	データ結合の事前見積
                await GetDataCombineTime(training.Core.DatasetPredictPreprocWrap, tokenSrc);

                //	データ結合実行
                Tuple<string, ErrorInfoWrapper> dataCombineResult = await ExecuteDataCombine(training, tokenSrc);
                combineOutPutPath = dataCombineResult.Item1;
                combineErrInfo = dataCombineResult.Item2;
                // The joined CSV becomes PredictionDataPath, which the preprocessing branch below
                // uses as its input. The original base file is kept as InputPredictionDataPath for
                // display.
                prediction.PredictionDataPath = combineOutPutPath;

                //	予測入力
                prediction.InputPredictionDataPath = prediction.DataCombineBasePredictFilePath;
            }

            // Both branches below assign this through their out parameter, and it is returned as
            // Item1 of the result.
            ErrorInfoWrapper predictionErrInfo;
            // Auto-creation takes precedence over PredictionDataPath, so when it is enabled any
            // joined file set above is not used as prediction input.
            if (prediction.IsAutoCreatePredictionFile)
            {
                predictionDataPath = AutoCreatePredictionFile(training, out predictionErrInfo);
                //	予測入力
                prediction.InputPredictionDataPath = predictionDataPath;
            }
            else
            {
                //	予測入力
                predictionDataPath = PreprocessPredictionData(prediction.PredictionDataPath, training, out predictionErrInfo);
            }

            // The same IsAddPredictionReasons setting later selects the with-reason prediction
            // call, so the estimate and the actual run cover the same kind of work.
            var estmFlag = prediction.IsAddPredictionReasons
                                ? PredictEstimationTypeFlags.TargetWithReason
                                : PredictEstimationTypeFlags.Target;

            // This is set inside the estimation task and read both by the 5-second timer and by
            // Prediction, which looks up its per-step info from it.
            ProcessInfoMapWrapper processInfoMap = null;

            // GetEstimateTimeList blocks while polling the core, so it runs on the thread pool
            // while this method awaits it.
            var predictionEstimateTimeList = await Task.Run(() =>
            {
                ProcessInfoMapWrapper pim = null;
                var etl = GetEstimateTimeList(training, estmFlag, predictionDataPath, tokenSrc, out pim);
                processInfoMap = pim;

                return etl;
            });

            // 残り時間計算
            // 推定実行の時間要素として、[予測実行(1)] と [予測理由付(5)] しかなく
            // [予測実行／理由付(6)] ではその１要素が返却されるため
            // 推定結果は [予測実行(1)]が2番目(1),[予測理由付(5)]が今の所最後(N)に並ぶと考えられる
            // N=2となる場合 [予測理由付(5)] に対してデータ結合を追加する観点から
            // [予測理由(5)]とデータ結合時間の合算となるため、１要素目を取得する必要がある
            // 推定結果は [予測実行／理由付(6)]の一要素しかないが、将来を考え
            // [予測実行／理由付(6)]を正しく解釈するように特別に処理する
            long predictionEstimateTime;
            // The estimate is picked by position. With reasons and at least two entries the second
            // is used; otherwise the first is used. For example, [1200, 45000] gives 45000 ms with
            // reasons and 1200 ms without, and an empty list gives 0.
            if(predictionEstimateTimeList.Any())
            {
                if(prediction.IsAddPredictionReasons && predictionEstimateTimeList.Count >= 2)
                {
                    predictionEstimateTime = predictionEstimateTimeList[1];
                }
                else
                {
                    predictionEstimateTime = predictionEstimateTimeList.FirstOrDefault();
                }
            }
            else
            {
                // Zero keeps the 500 ms timer from updating progress, because its update requires
                // a positive estimate.
                predictionEstimateTime = 0;
            }

            // For example, an estimate of 45000 ms is 45 s, which is not over 60 s, so the first
            // message is the less-than-one-minute text.
            progressCallback(0.0, GetRemainingTimeStr(predictionEstimateTime));

            //進捗状態表示用タイマー
            using (var timer = new Timer())
            using (var remainTimer = new Timer())
            {
                // Shared with the timer callback and set only after the prediction returns, so
                // ticks after completion stop changing the bar.
                var isPredictionFinish = false;
                // Elapsed time is measured from this moment, after the estimate, so time spent on
                // preprocessing and estimating is excluded from the bar.
                var startTime = DateTime.Now.ConvertCurrentCultureDatetime();

                // System.Timers.Timer raises Elapsed on thread-pool threads when no synchronizing
                // object is set, so progressCallback is called from those threads, concurrently
                // with the prediction task.
                timer.Elapsed += (sender, e) =>
                {
                    // 予測処理に掛かる時間を減らし１００％になった場合、タイマーをストップするが
                    // 予測処理を実行し100%を超えるため、プログレスバーが100を超えた位置に表示
                    // 100以上を超えた場合、プログレスバーが99に固定されます予測が完了した際に100に変更
                    if (0 < predictionEstimateTime && !isPredictionFinish)
                    {
                        var tmpTime = (long)(DateTime.Now.ConvertCurrentCultureDatetime() - startTime).TotalMilliseconds;
                        // Uses long integer division before the cast. For example, 12345 ms
                        // elapsed of a 45000 ms estimate gives 1234500 / 45000 = 27, so the bar
                        // shows 27.0 with no fraction.
                        var tmpProg = (double)(tmpTime * 100 / predictionEstimateTime);
                        // This turns negative once elapsed time passes the estimate, which
                        // GetRemainingTimeStr renders as the less-than-one-minute text.
                        var tmpRemMilliSec = predictionEstimateTime - tmpTime;

                        // Message
                        tmpProg = tmpProg < 100 ? tmpProg : 99;
                        var tmpRemTimeMsg = GetRemainingTimeStr(tmpRemMilliSec);

                        progressCallback(tmpProg, tmpRemTimeMsg);
                    }
                };
                timer.Interval = 500;
                timer.AutoReset = true;
                timer.Start();

                // Every 5 s the estimate is replaced with the map's overall estimated time. The
                // percentage denominator can therefore change during the run, and the bar can jump
                // either way; a refreshed value of 0 stops the updates.
                remainTimer.Elapsed += (sender, e) =>
                {
                    if (processInfoMap != null)
                    {
                        predictionEstimateTime = processInfoMap.GetEstimatedProcessTime();
                    }
                };
                remainTimer.Interval = 5000;
                remainTimer.AutoReset = true;
                remainTimer.Start();

                // 予測処理
                if (await Task.Run(() =>
                {
                    // Stays E_Failed only if neither call below assigns it, which cannot happen
                    // since one branch always runs.
                    var result = SodaGuiResult.E_Failed;

                    // Binary classification passes prediction.Threshold as the eleventh argument,
                    // a double, so the overload with a threshold is chosen and outputPath binds to
                    // limitValidDataPath.
                    if (training.PredictionType == PredictionType.BinaryClassification)
                    {
                        result = Prediction(predictionDataPath
                                           , training
                                           , prediction.IsAddPredictionReasons
                                           , prediction.PrimaryColumnName
                                           , prediction.IsAddOriginalData
                                           , prediction.IsLabelOut
                                           , prediction.IsOmitID
                                           , SodaConstants.NO_LIMIT
                                           , tokenSrc
                                           , processInfoMap
                                           , prediction.Threshold
                                           , outputPath
                                           , prediction.IsAddOldModelRes
                                           );
                    }
                    else
                    {
                        // Here the eleventh argument is the string outputPath, so the overload
                        // without a threshold is chosen and outputPath binds to
                        // limitValidDataPath, redirecting valid rows away from
                        // Prediction_Valid.csv when it is non-empty.
                        result = Prediction(predictionDataPath
                                           , training
                                           , prediction.IsAddPredictionReasons
                                           , prediction.PrimaryColumnName
                                           , prediction.IsAddOriginalData
                                           , prediction.IsLabelOut
                                           , prediction.IsOmitID
                                           , SodaConstants.NO_LIMIT
                                           , tokenSrc
                                           , processInfoMap
                                           , outputPath
                                           , prediction.IsAddOldModelRes);
                    }

                    return result;
                }) != 0)
                {
                    // Any non-zero result throws. Exceptions raised inside Prediction also
                    // propagate through the await, and in both cases the using blocks dispose both
                    // timers without reaching the 100% report.
                    throw new Exception("Prediction Error");
                }

                timer.Stop();
                remainTimer.Stop();
                // Set after stopping the timers, so any tick that still runs after this point
                // skips its update and cannot overwrite the final state.
                isPredictionFinish = true;

                // Progress customize
                progressCallback(100, Resources.IDS_PredictionProgress_TimeDone);
            }

            // Item1 holds errors from auto-creation or preprocessing, and Item2 holds errors from
            // the data join; Item2 is null when no join ran.
            return Tuple.Create(predictionErrInfo, combineErrInfo);
        }

        /// <summary>
        /// 推定時間から案内文言の時分送りを作る
        /// </summary>
        /// <param name="estimateMiliSec">推定時間</param>
        /// <returns>案内文言</returns>
        private string GetRemainingTimeStr(long estimateMiliSec)
        {
            string miliMessage = string.Empty;

            // Integer division truncates to whole seconds, so 59999 ms counts as 59 s.
            var estimateSec = estimateMiliSec / 1000;

            // Only durations strictly above 60 s get a time breakdown; exactly 60 s, shorter spans
            // and negative values all yield the less-than-one-minute text.
            if (60 < estimateSec)
            {
                var tmpRemTimeHour = Math.Floor((double)estimateSec / 3600);

                var tmpRem = 3600 * tmpRemTimeHour;
                var tmpRemTimeMin = Math.Floor((double)(estimateSec - tmpRem) / 60);

                tmpRem = 3600 * tmpRemTimeHour + 60 * tmpRemTimeMin;
                // For example, 3725000 ms is 3725 s, which gives 1 hour, floor(125 / 60) = 2
                // minutes and 5 seconds, formatted as "01", "02", "05". PadLeft only pads, so 100
                // or more hours prints three digits.
                var tmpRemTimeSec = Math.Floor((double)(estimateSec - tmpRem));
                miliMessage = string.Format(Resources.IDS_PredictionProgress_RemainingTimeFormat
                                                         , tmpRemTimeHour.ToString().PadLeft(2, '0')
                                                         , tmpRemTimeMin.ToString().PadLeft(2, '0')
                                                         , tmpRemTimeSec.ToString().PadLeft(2, '0'));
            }
            else
            {
                miliMessage = Resources.IDS_PredictionProgress_LessThan1Minute;
            }
            return miliMessage;
        }


        /// <summary>
        /// 予測処理実行
        /// </summary>
        /// <param name="dataFilePath"></param>
        /// <param name="tm"></param>
        /// <returns></returns>
        public SodaGuiResult Prediction(string dataFilePath
                                      , Training tm
                                      , bool withReason
                                      , string primaryColumnName
                                      , bool isAppendRawDara
                                      , bool isLabelOut
                                      , bool isOmitID
                                      , int limitRowCount
                                      , IOperationToken token
                                      , ProcessInfoMapWrapper pim
                                      , string limitValidDataPath = ""
                                      , bool isOldModelPredict = false)
        {
            // After the try completes this is still Success; the catch assigns a mapped code but
            // then rethrows, so the method returns either Success or the E_Failed from the guard
            // below.
            SodaGuiResult errcode = SodaGuiResult.Success;
            // An empty input path or a null training fails fast before any files are touched or
            // core objects are created.
            if (string.IsNullOrEmpty(dataFilePath) || tm == null)
            {
                return SodaGuiResult.E_Failed;
            }
            OutputFileFormat outFileFmt = OutputFileFormat.CSV;

            // Only the valid-rows file can be redirected by limitValidDataPath; the invalid and
            // skipped files always go to fixed names in the training folder.
            var csvFileOutputPath = string.IsNullOrEmpty(limitValidDataPath) ? Path.Combine(tm.TrainingPath, "Prediction_Valid.csv") : limitValidDataPath;
            var invalidFileOutputPath = Path.Combine(tm.TrainingPath, "Prediction_Invalid.csv");
            var skipFileOutputPath = Path.Combine(tm.TrainingPath, "Prediction_Skip.csv");

            //	予測処理実行前の事前依存性チェックは別途実施する

            //出力ファイルが存在するか確認
            var outputPathPre = new List<string> { csvFileOutputPath, invalidFileOutputPath, skipFileOutputPath };
            // Outputs from a previous run are deleted first, so checks such as CanExport, which
            // only test File.Exists, cannot mistake an old file for a new result.
            foreach (var outputPathInfo in outputPathPre)
            {
                if (File.Exists(outputPathInfo))
                {
                    File.Delete(outputPathInfo);
                }
            }

            //予測処理実行
            try
            {
                AsyncPredictionTaskWrapper predictionTask = null;

                var dataAnalyzerProject = tm.Core.DataAnalyzerProject.As<DataAnalyzerProjectAsyncWrapper>();
                // The model in use is the one predicted with, unless the model-update branches
                // below substitute both the new and the old model.
                LearningModelWrapper modelClassify = tm.UsingLeaningModel;
                PathStringWrapper inputFilePath = (PathStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper));
                CoreStringWrapper primaryColName = (CoreStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(CoreStringWrapper));
                PathStringWrapper validRowOutputPath = (PathStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper));
                PathStringWrapper invalidRowOutputPath = (PathStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper));
                PathStringWrapper skippedOutputPath = (PathStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper));

                inputFilePath.SetStr(dataFilePath);
                primaryColName.SetStr(primaryColumnName);
                validRowOutputPath.SetStr(csvFileOutputPath);
                invalidRowOutputPath.SetStr(invalidFileOutputPath);
                skippedOutputPath.SetStr(skipFileOutputPath);

                ModelEvaluationResultWrapper modelEvalRes = null;

                // The first non-null evaluation result in this fixed order is used: graph plots,
                // multi-classify, regression, time regression. If all are null, null is passed to
                // the core.
                if (tm.Core.ModelEvaluationResultWithGraphPlots != null)
                {
                    modelEvalRes = tm.Core.ModelEvaluationResultWithGraphPlots;
                }
                else if (tm.Core.ModelEvaluationResultMultiClassify != null)
                {
                    modelEvalRes = tm.Core.ModelEvaluationResultMultiClassify;
                }
                else if (tm.Core.ModelEvaluationResultRegression != null)
                {
                    modelEvalRes = tm.Core.ModelEvaluationResultRegression;
                }
                else if (tm.Core.ModelEvaluationResultTimeRegression != null)
                {
                    modelEvalRes = tm.Core.ModelEvaluationResultTimeRegression;
                }

                // Options are OR-ed into one flag set and passed to the core as an int, so any
                // combination of the three may be sent.
                PredictionConfigFlagIDs flags = PredictionConfigFlagIDs.None;
                if (isAppendRawDara)
                {
                    flags |= PredictionConfigFlagIDs.AppendRow;
                }
                if (isLabelOut)
                {
                    flags |= PredictionConfigFlagIDs.LabelOut;
                }
                if (isOmitID)
                {
                    flags |= PredictionConfigFlagIDs.OmitID;
                }
                //予測理由付きで実行するか
                if (withReason)
                {
                    // The with-reason run looks up child key 6 of the estimate map, while plain
                    // prediction uses key 5. When pim is null, null is passed as the process info.
                    var caPimInfo = pim?.GetChildInfo(6L);

                    //モデル更新予測か
                    if (isOldModelPredict)
                    {
                        // When isOldModelPredict is true, ModelUpdateOldTraining must be set; a
                        // null here raises NullReferenceException, which the catch below does not
                        // handle.
                        var mOldModelClf = tm.ModelUpdateOldTraining.UsingLeaningModel;
                        LearningModelWrapper mModelClf = tm.UsingLeaningModel;
                        // The two 0.0 arguments occupy the positions that the threshold overload
                        // fills with threshould.
                        predictionTask = dataAnalyzerProject.PredictWithReasonAsync(mModelClf, mOldModelClf, inputFilePath, primaryColName, outFileFmt,
                                                    validRowOutputPath, caPimInfo, (int)flags,
                                                    0.0, 0.0, limitRowCount, SettingManager.PredictReasonCountLimit);
                    }
                    else
                    {
                        predictionTask = dataAnalyzerProject.PredictWithReasonAsync(modelClassify, modelEvalRes,
                                                    inputFilePath, primaryColName, outFileFmt,
                                                    validRowOutputPath, caPimInfo, (int)flags, limitRowCount, SettingManager.PredictReasonCountLimit);
                    }
                }
                else
                {
                    //予測のみ実行する
                    var caPimInfo = pim?.GetChildInfo(5L);
                    //モデル更新予測か
                    if (isOldModelPredict)
                    {
                        var mOldModelClf = tm.ModelUpdateOldTraining.UsingLeaningModel;
                        LearningModelWrapper mModelClf = tm.UsingLeaningModel;
                        predictionTask = dataAnalyzerProject.PredictAsync(mModelClf, mOldModelClf, inputFilePath, primaryColName, outFileFmt,
                                                    validRowOutputPath, invalidRowOutputPath, skippedOutputPath, caPimInfo, (int)flags,
                                                    0.0, 0.0, limitRowCount);
                    }
                    else
                    {
                        // Plain prediction is the only case given separate invalid-row and
                        // skipped-row output paths; the with-reason calls receive only the
                        // valid-row path.
                        predictionTask = dataAnalyzerProject.PredictAsync(modelClassify, modelEvalRes, inputFilePath, primaryColName,
                                                    outFileFmt, validRowOutputPath, invalidRowOutputPath, skippedOutputPath, caPimInfo, (int)flags, limitRowCount);
                    }
                }

                //タスクをスタートしたあとキャンセルなどの操作に
                //備えてタスクをトークンと対応づけておく
                token.SetAsyncTaskProxy(predictionTask);

                //タスク終了待ち
                while (predictionTask.WaitFor(1000U) == IAsyncTaskProxy.WaitResult.WaitTimeOut)
                {
                    //待ち状態
                }
                // The token is released before Join, so cancellation no longer targets a task that
                // has finished waiting.
                token.SetAsyncTaskProxy(null);

                //結果回収
                predictionTask.Join();

            }
            catch (SodaCoreException ex)
            {
                Logger.Error(string.Format("[Error] Prediction ErrorCode = {0}", ex.ErrorCode));
                // The error is recorded on the training before the rethrow, so the training keeps
                // the core's code even though the caller gets the exception.
                tm.UpdatePredictionErrors(ex.ErrorCode);
                errcode = this.GetSodaGuiResultFromSodaRet(ex.ErrorCode);
                throw;
            }

            return errcode;
        }

        /// <summary>
        /// Does the same work as the overload above, but passes threshould to every core prediction
        /// call. Overload resolution picks this version when a double comes eleventh, which is how
        /// PredictionEx routes binary classification here.
        /// </summary>
        public SodaGuiResult Prediction(string dataFilePath
                                      , Training tm
                                      , bool withReason
                                      , string primaryColumnName
                                      , bool isAppendRawDara
                                      , bool isLabelOut
                                      , bool isOmitID
                                      , int limitRowCount
                                      , IOperationToken token
                                      , ProcessInfoMapWrapper pim
                                      , double threshould
                                      , string limitValidDataPath = ""
                                      , bool isOldModelPredict = false)
        {
            SodaGuiResult errcode = SodaGuiResult.Success;
            if (string.IsNullOrEmpty(dataFilePath) || tm == null)
            {
                return SodaGuiResult.E_Failed;
            }
            OutputFileFormat outFileFmt = OutputFileFormat.CSV;

            // The output naming is the same as in the other overload: only the valid-rows path can
            // be redirected, and the invalid and skipped files stay in the training folder.
            var csvFileOutputPath = string.IsNullOrEmpty(limitValidDataPath) ? Path.Combine(tm.TrainingPath, "Prediction_Valid.csv") : limitValidDataPath;
            var invalidFileOutputPath = Path.Combine(tm.TrainingPath, "Prediction_Invalid.csv");
            var skipFileOutputPath = Path.Combine(tm.TrainingPath, "Prediction_Skip.csv");

            //	予測処理実行前の事前依存性チェックは別途実施する

            //出力ファイルが存在するか確認
            var outputPathPre = new List<string> { csvFileOutputPath, invalidFileOutputPath, skipFileOutputPath };
            // Stale result files are removed before the run for the same reason as in the other
            // overload.
            foreach (var outputPathInfo in outputPathPre)
            {
                if (File.Exists(outputPathInfo))
                {
                    File.Delete(outputPathInfo);
                }
            }

            //予測処理実行
            try
            {
                AsyncPredictionTaskWrapper predictionTask = null;

                var dataAnalyzerProject = tm.Core.DataAnalyzerProject.As<DataAnalyzerProjectAsyncWrapper>();
                LearningModelWrapper modelClassify = tm.UsingLeaningModel;

                PathStringWrapper inputFilePath = (PathStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper));
                CoreStringWrapper primaryColName = (CoreStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(CoreStringWrapper));
                PathStringWrapper validRowOutputPath = (PathStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper));
                PathStringWrapper invalidRowOutputPath = (PathStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper));
                PathStringWrapper skippedOutputPath = (PathStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper));

                inputFilePath.SetStr(dataFilePath);
                primaryColName.SetStr(primaryColumnName);
                validRowOutputPath.SetStr(csvFileOutputPath);
                invalidRowOutputPath.SetStr(invalidFileOutputPath);
                skippedOutputPath.SetStr(skipFileOutputPath);

                ModelEvaluationResultWrapper modelEvalRes = null;

                // The evaluation result is chosen in the same fixed priority order as in the other
                // overload, with null passed when none is set.
                if (tm.Core.ModelEvaluationResultWithGraphPlots != null)
                {
                    modelEvalRes = tm.Core.ModelEvaluationResultWithGraphPlots;
                }
                else if (tm.Core.ModelEvaluationResultMultiClassify != null)
                {
                    modelEvalRes = tm.Core.ModelEvaluationResultMultiClassify;
                }
                else if (tm.Core.ModelEvaluationResultRegression != null)
                {
                    modelEvalRes = tm.Core.ModelEvaluationResultRegression;
                }
                else if (tm.Core.ModelEvaluationResultTimeRegression != null)
                {
                    modelEvalRes = tm.Core.ModelEvaluationResultTimeRegression;
                }

                PredictionConfigFlagIDs flags = PredictionConfigFlagIDs.None;
                if (isAppendRawDara)
                {
                    flags |= PredictionConfigFlagIDs.AppendRow;
                }
                if (isLabelOut)
                {
                    flags |= PredictionConfigFlagIDs.LabelOut;
                }
                if (isOmitID)
                {
                    flags |= PredictionConfigFlagIDs.OmitID;
                }
                
                //予測理由付きで実行するか
                if (withReason)
                {
                    // Key 6 for the with-reason run and key 5 for plain prediction, matching the
                    // other overload.
                    var caPimInfo = pim?.GetChildInfo(6L);

                    //モデル更新予測か
                    if (isOldModelPredict)
                    {
                        var mOldModelClf = tm.ModelUpdateOldTraining.UsingLeaningModel;
                        LearningModelWrapper mModelClf = tm.UsingLeaningModel;
                        // The model-update call passes threshould twice, in the two positions
                        // where the other overload passes 0.0.
                        predictionTask = dataAnalyzerProject.PredictWithReasonAsync(mModelClf, mOldModelClf, inputFilePath, primaryColName, outFileFmt,
                                                    validRowOutputPath, caPimInfo, (int)flags,
                                                    threshould, threshould, limitRowCount, SettingManager.PredictReasonCountLimit);
                    }
                    else
                    {
                        // Without the old model, the core takes a single threshold value next to
                        // the flags.
                        predictionTask = dataAnalyzerProject.PredictWithReasonAsync(modelClassify, modelEvalRes,
                                                    inputFilePath, primaryColName, outFileFmt,
                                                    validRowOutputPath, caPimInfo, (int)flags,
                                                    threshould, limitRowCount, SettingManager.PredictReasonCountLimit);
                    }
                }
                else
                {
                    //予測のみ実行する
                    var caPimInfo = pim?.GetChildInfo(5L);

                    //モデル更新予測か
                    if (isOldModelPredict)
                    {
                        var mOldModelClf = tm.ModelUpdateOldTraining.UsingLeaningModel;
                        LearningModelWrapper mModelClf = tm.UsingLeaningModel;
                        predictionTask = dataAnalyzerProject.PredictAsync(mModelClf, mOldModelClf, inputFilePath, primaryColName, outFileFmt,
                                                    validRowOutputPath, invalidRowOutputPath, skippedOutputPath, caPimInfo, (int)flags,
                                                    threshould, threshould, limitRowCount);
                    }
                    else
                    {
                        // The threshold sits between the flags and the row limit, in the same
                        // relative position as in the with-reason call.
                        predictionTask = dataAnalyzerProject.PredictAsync(modelClassify, modelEvalRes, inputFilePath, primaryColName,
                                                    outFileFmt, validRowOutputPath, invalidRowOutputPath, skippedOutputPath, caPimInfo, 
                                                    (int)flags, threshould, limitRowCount);
                    }
                }

                //タスクをスタートしたあとキャンセルなどの操作に
                //備えてタスクをトークンと対応づけておく
                token.SetAsyncTaskProxy(predictionTask);

                //タスク終了待ち
                while (predictionTask.WaitFor(1000U) == IAsyncTaskProxy.WaitResult.WaitTimeOut)
                {
                    //待ち状態
                }
                // The token is cleared only after the wait ends normally; if WaitFor throws, it
                // stays attached to the task.
                token.SetAsyncTaskProxy(null);

                //結果回収
                predictionTask.Join();

            }
            catch (SodaCoreException ex)
            {
                Logger.Error(string.Format("[Error] Prediction ErrorCode = {0}", ex.ErrorCode));
                tm.UpdatePredictionErrors(ex.ErrorCode);
                // The mapped code is computed but the exception is still rethrown, so callers see
                // the exception rather than this value.
                errcode = this.GetSodaGuiResultFromSodaRet(ex.ErrorCode);
                throw;
            }

            return errcode;
        }

        /// <summary>
        /// 結果ファイルがエクスポート可能な状態か
        /// </summary>
        /// <returns></returns>
        private bool CanExport(Training training, Prediction prediction)
        {
            // The prediction's own FilePath is checked first, and the default valid-rows path in
            // the training folder is used when it is empty.
            var path = prediction.FilePath;
            //	指定したパスが空の場合は予測差げんファイルのパスを流用する
            if (string.IsNullOrEmpty(path))
            {
                path = this.GetPredictionCacheFilePath(training);
            }
            // Exportability means only that the file exists, not that it belongs to the current
            // run; Prediction deletes old outputs first so the two coincide.
            return File.Exists(path);
        }

        /// <summary>
        /// 予測結果ファイルを名前をつけて保存する
        /// </summary>
        /// <param name="outputPath"></param>
        /// <returns></returns>
        public bool ExportPredictionResultFile(Training training, Prediction prediction, string outputPath)
        {
            var result = false;
            // A prediction without its own file is exported from the training's default valid-rows
            // file; otherwise its recorded file is the source.
            if (string.IsNullOrEmpty(prediction.FilePath))
            {
                result = ExportPredictionResultFile(training, outputPath);
            }
            else
            {
                result = ExportPredictionResultFile(prediction.FilePath, outputPath);
            }
            
            if (result)
            {
                // A clone is registered so the original prediction keeps its FilePath; every
                // successful export adds another prediction pointing at the new destination.
                var newPrediction = (Prediction)prediction.Clone();
                newPrediction.FilePath = outputPath;
                training.AddPrediction(newPrediction);
            }
            return result;
        }

        /// <summary>
        /// 直近予測処理の結果を指定のファイルへエクスポートを行う
        /// </summary>
        /// <returns></returns>
        private bool ExportPredictionResultFile(Training tm, string dstFilePath)
        {
            var exportResult = true;
            try
            {
                // The checks sit inside the try, so a null training or empty destination returns
                // false without logging.
                if (tm == null || string.IsNullOrEmpty(dstFilePath))
                {
                    return false;
                }

                // The default valid-rows path of the training is the copy source, which is empty
                // only when the training is null, already excluded above.
                var srcFilePath = GetPredictionCacheFilePath(tm);
                exportResult = ExportPredictionResultFile(srcFilePath, dstFilePath);
            }
            catch (Exception ex)
            {
                var test = ex.Message;
                Logger.Error(string.Format("[Error] ExportPredictionResultFile ErrorMessage = {0}", ex.Message));
                exportResult = false;
            }

            return exportResult;
        }

        /// <summary>
        ///  srcFilePathファイルをdstFilePathにコピーする
        /// </summary>
        /// <param name="srcFilePath"></param>
        /// <param name="dstFilePath"></param>
        /// <returns></returns>
        private bool ExportPredictionResultFile(string srcFilePath, string dstFilePath)
        {
            var exportResult = true;
            try
            {
                if (string.IsNullOrEmpty(srcFilePath) || string.IsNullOrEmpty(dstFilePath))
                {
                    return false;
                }

                // Paths are compared after full resolution and without regard to case. Without
                // this check the Delete below would remove the source before the copy, so the
                // same-file case reports success when the source exists.
                if (string.Equals(Path.GetFullPath(srcFilePath), Path.GetFullPath(dstFilePath), StringComparison.OrdinalIgnoreCase))
                {
                    return File.Exists(srcFilePath);
                }

                // File.Copy without the overwrite flag fails when the destination exists, so any
                // existing destination file is deleted first.
                if (File.Exists(dstFilePath))
                {
                    File.Delete(dstFilePath);
                }
                File.Copy(srcFilePath, dstFilePath);
            }
            catch (Exception ex)
            {
                var test = ex.Message;
                Logger.Error(string.Format("[Error] ExportPredictionResultFile ErrorMessage = {0}", ex.Message));
                // Any I/O failure, such as a missing source or a locked destination, is logged and
                // turned into false rather than thrown.
                exportResult = false;
            }

            return exportResult;
        }

        /// <summary>
        /// 予測対象データファイルパス規定のファイルパス――trainingPath/Prediction_Valid.csv、を取得する
        /// </summary>
        /// <param name="tm"></param>
        /// <returns></returns>
        public string GetPredictionCacheFilePath(Training tm)
        {
            string cachePredictionOutCsvFilePath = string.Empty;
            if (tm != null)
            {
                // Matches the default valid-rows name used by Prediction, so this path names the
                // latest run's results when no redirect path was given.
                cachePredictionOutCsvFilePath = Path.Combine(tm.TrainingPath, "Prediction_Valid.csv");
            }

            // A null training yields an empty string, which the export overloads treat as failure.
            return cachePredictionOutCsvFilePath;
        }

        /// <summary>
        /// SodaCoreの戻り値をGuiResultに変換する
        /// </summary>
        /// <param name="sodaRet"></param>
        /// <returns></returns>
        private SodaGuiResult GetSodaGuiResultFromSodaRet(int sodaRet)
        {
            // Codes not listed below fall through to E_Failed; only 0 maps to Success, and two
            // specific core codes map to dedicated results.
            SodaGuiResult ecode = SodaGuiResult.E_Failed;
            switch (sodaRet)
            {
                case - 2147483629: // ERROR_UNSUPPORTED_DATA
                    ecode = SodaGuiResult.E_NotSupportFile;
                    break;

                case - 2147483627: // ERROR_COL_RECOGNITION
                    ecode = SodaGuiResult.E_InsufficientTrainData;
                    break;

                case 0:
                    ecode = SodaGuiResult.Success;
                    break;
            }
            return ecode;
        }
    }
}
