using log4net;
using SodaCoreWrapper;
using SodaGui.Constants;
using SodaGui.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace SodaGui.Models.Overlay
{
    /// <summary> 学習情報のモデルクラスです。 </summary>
    public class TrainingProgressModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrainingProgressModel()
        {
            // The instance starts in None with an empty estimate list and empty selected-id
            // strings, so readers of these properties get usable values before the first run.
            // ConsoleText, NotificationSink and ProcessInfMap stay null until a run sets them, and
            // GetNowlearningRemainingTime returns 0 while ProcessInfMap is null.
            this.LearningState = LearningState.None;
            EstimateProcessTime = new List<Tuple<long, long>>();
            MsgNNSelectedId = string.Empty;
            MsgXGBSelectedId = string.Empty;
        }

        /// <summary> モデルの学習状態 </summary>
        public LearningState LearningState { get; private set; }

        /// <summary> 学習処理の予測時間 </summary>
        public List<Tuple<long, long>> EstimateProcessTime { get; private set; }

        /// <summary> 学習中ウィンドウのコンソールテキスト </summary>
        public string ConsoleText { get; private set; }

        /// <summary> コンソールテキスト、学習状態のセットクラス </summary>
        public ConsoleObject ConsoleObj { get; private set; }

        /// <summary> 通知リスナー </summary>
        public NotificationListenerWrapper NotificationSink { get; private set; }

        /// <summary> XGB採用モデルID </summary>
        public string MsgXGBSelectedId { get; private set; }

        /// <summary> NN採用モデルID </summary>
        public string MsgNNSelectedId { get; private set; }

        /// <summary> プロセス情報リスト </summary>
        public ProcessInfoMapWrapper ProcessInfMap { get; private set; }

        /// <summary> 学習開始時間 </summary>
        public DateTime LearningStartDate { get; private set; }

        /// <summary>
        /// モデルの学習と評価を実施する
        /// </summary>
        public SodaGuiResult RunTraining(Training tm, IOperationToken token)
        {
            // Stays Success unless a data check or the evaluator returns a failure. Failures found
            // by checks are returned early. Exceptions are never turned into a result code: each
            // catch below logs the exception and rethrows it.
            SodaGuiResult returnResult = SodaGuiResult.Success;

            // Every catch at the end logs a message for its exception type and rethrows it with a
            // bare throw, so the caller receives the original exception object. The only
            // non-success results come from the explicit returns inside this block.
            try
            {
                //状態の初期化
                this.LearningState = LearningState.None;
                // Reset on every run because each evaluator appends one pair of child key and
                // estimated time per process-info child. Without this reset, a second run on the
                // same instance would keep the first run's estimates ahead of its own.
                EstimateProcessTime = new List<Tuple<long, long>>();

                //入力チェック
                if (tm == null)
                {
                    // A null Training is reported as an argument error before any core object,
                    // listener or file is touched, and before LearningStartDate changes.
                    return SodaGuiResult.E_Argument;
                }

                // Insight is generated only for training data below 20 MiB. The limit is 20 × 1024
                // × 1024 = 20,971,520 bytes, so a file of 20,971,519 bytes qualifies and a file of
                // exactly 20,971,520 bytes does not. The size used is whatever TrainingDataSize
                // holds before any split or join in this run.
                bool canGenerateInsight = tm.TrainingDataSize < 20L * 1024 * 1024;

                // The context is null when insight is skipped. A using statement accepts null, and
                // every evaluator tests the context for null or calls it with the null-conditional
                // operator, so the whole insight path drops out without further checks.
                using (MkInsightRunCtx insightCtx = (! canGenerateInsight) ? null : new MkInsightRunCtx())
                {
                    if (insightCtx != null)
                    {
                        // Only the training directory and output options are set here. The data
                        // file, target and column list are given to the context later by the
                        // evaluator, once the final training path and the working column list are
                        // known.
                        insightCtx.Initialize(tm.TrainingPath);
                        // The insight input is kept only when the setting asks for it. Otherwise
                        // the context is marked for automatic deletion.
                        insightCtx.AutoDelete = SettingManager.SaveMkInsightInputParam ? false : true;
                        insightCtx.Mode = MkInsightMode.SUMMARY;
                        insightCtx.ColumnsPerPage = -1;
                    }

                    //通知リスナーを作成して登録する
                    NotificationSink = tm.Core.ClassFactory.CreateObject(typeof(NotificationListenerWrapper)).As<NotificationListenerWrapper>();
                    // A fresh listener is created and registered on every run. Each evaluator
                    // subscribes to this instance and attaches its console handler to it, and the
                    // join, comparison and analysis tasks report through it. It must therefore
                    // exist before the evaluator is chosen below.
                    tm.Core.DataAnalyzerProject.RegisterNotificationListener(NotificationSink);

                    //学習に使う列情報を作成
                    ColumnListWrapper columnList = CreateUsedColumnList(tm);

                    // On the plain path (no data combine, no model update, no range picking) the
                    // files are prepared and checked here. In the other three modes the training
                    // and evaluation files are only produced inside the evaluator, by the joiner
                    // or the muxer, so the evaluator does the preparation and checks for them.
                    if (!tm.IsUseDataCombine && !tm.IsModelUpdateModel && tm.EvalDataPolisy != DataProcPolicyIDs.RangePickingEvalData)
                    {
                        //学習に使う列の情報をファイルにする
                        tm.SaveColumnSelectionInfo(columnList);

                        //学習情報、評価情報を整える
                        PrepareDataSet(tm, token);

                        //学習、評価ファイルの利用可否を確認
                        returnResult = CheckDataFileAvailability(tm, tm.EvalutionDataPath, columnList);
                        // A failed availability check ends the run before any learning, statistics
                        // or saving. The Training is left with the paths and counts that
                        // PrepareDataSet may already have rewritten.
                        if (! returnResult.IsSucceeded())
                        {
                            return returnResult;
                        }
                    }

                    //各出力の変数宣言
                    DateTime trainingStart = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);
                    // Set here and again inside the evaluator just before data preparation and
                    // statistics. Observers therefore have a start time during the estimation
                    // stage as well.
                    LearningStartDate = trainingStart;
                    // Both locals are overwritten through the evaluator's out parameters. They
                    // change from the evaluator's own start time only if its learn step actually
                    // runs.
                    DateTime trainingEnd = trainingStart;

                    // Numerical and timeline prediction share the regression evaluator, which
                    // branches on the timeline flag internally. Any other prediction type gives an
                    // internal error without touching the core.
                    switch (tm.PredictionType)
                    {
                        case PredictionType.BinaryClassification://２値分類
                            returnResult = LearningEvaluatorClassify(tm, columnList, token, out trainingStart, out trainingEnd, insightCtx);
                            break;
                        case PredictionType.MultiClassification://多値分類
                            returnResult = LearningEvaluatorMultiClassify(tm, columnList, token, out trainingStart, out trainingEnd, insightCtx);
                            break;
                        case PredictionType.NumericalPrediction://回帰
                        case PredictionType.TimelinePrediction://時系列
                            returnResult = LearningEvaluatorRegression(tm, columnList, token, out trainingStart, out trainingEnd, insightCtx);
                            break;
                        default:
                            returnResult = SodaGuiResult.E_Internal;
                            break;
                    }

                    // Evaluator failures, such as a failed file check or no evaluation input in a
                    // mode that needs one, return here. That happens before insight is saved,
                    // before evaluation values are set and before anything is written.
                    if (!returnResult.IsSucceeded())
                    {
                        return returnResult;
                    }

                    // The summary is saved only when the context exists, reports SUCCESS and was
                    // not marked abandoned. The evaluators mark it abandoned when one of their
                    // stages throws.
                    if (insightCtx != null && insightCtx.ProcessResult == ProcessResult.SUCCESS && !insightCtx.Abandoned)
                    {
                        var filename = Properties.Resources.IDS_DataInsight_SummaryFileName;
                        // The summary is written into the training directory under a file name
                        // taken from the resources.
                        var insightPath = Path.Combine(tm.TrainingPath, filename);

                        //SummaryInsightを保存
                        insightCtx.SaveInsight(insightPath);

                        // HasInsight is set only after SaveInsight returns. When insight was
                        // skipped, failed or was abandoned, the flag is not touched.
                        tm.HasInsight = true;
                    }

                    //評価値を設定する
                    tm.SetEvaluationValue();

                    // These times cover only the learn task, because the evaluator takes them just
                    // before and just after that task. The whole pipeline's end is recorded
                    // separately a few lines below.
                    tm.TrainingStartTime = trainingStart;
                    tm.TrainingEndTime = trainingEnd;
                }

                // The advice score is read only when the core holds an analysis result, and 0 is
                // stored otherwise. The score comes from AdviceResult, which the evaluator stores
                // in the advice stage just before the analysis stage.
                tm.AdviceScore = tm.Core.AnalysisResult == null ? 0 : (int)tm.Core.AdviceResult.GetScore();
                // Taken after the using block has closed, so this time includes evaluation,
                // advice, analysis and waiting for insight, not just learning.
                tm.TrainingEvaluationEndTime = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);

                // For model update, only the directory name of the source training is kept. The
                // reference to the old Training is then dropped before saving, so Save and
                // SaveCoreObject run without it.
                if (tm.IsModelUpdateModel)
                {
                    tm.UpdateSourceModelDirectory = FileUtility.GetFileName(tm.ModelUpdateOldTraining.TrainingPath);
                    tm.ModelUpdateOldTraining = null;
                }

                //学習モデルを保存する
                if (!tm.Save())
                {
                    // A failed save or a failed core serialization returns E_Failed, and the
                    // external command below is never started.
                    return SodaGuiResult.E_Failed;
                }

                //Coreオブジェクトをシリアライズして保存する
                if (!tm.SaveCoreObject())
                {
                    return SodaGuiResult.E_Failed;
                }

                var filepath = tm.TrainingPath;

                DaaRunParamBuilder daaJsonBuilder = new DaaRunParamBuilder();
                // The parameter JSON is built from the Training after it has been saved. The 20
                // passed here is forwarded unchanged to the builder.
                using (AutoFileInfo paramJsonAFile = daaJsonBuilder.BuildParamJson(tm, 20))
                {
                    // The JSON file is marked for automatic deletion unless the setting asks to
                    // keep the input. The comment at the end of the block explains why it is not
                    // deleted by hand.
                    paramJsonAFile.AutoDelete = SettingManager.SaveDaaInputParam ? false : true;

                    string adviceInputJson = paramJsonAFile.Path;
                    //アドバイス生成結果のファイル名
                    string adviceOutputJson = Path.Combine(filepath, Properties.Resources.IDS_AccuracyAdvice_OutputJsonFileName);

                    // The command line is a resource format string filled with two values: the
                    // path of the input JSON and the path of the output JSON in the training
                    // directory.
                    string argument = string.Format(Properties.Resources.IDS_Learning_AdviceCmdArgsFormat, adviceInputJson, adviceOutputJson);
                    string path = FileUtility.GetPredictionOneCmdPath();

                    using (Process proc = new Process())
                    {
                        proc.StartInfo.FileName = path;
                        proc.StartInfo.Arguments = argument;
                        //ウィンドウ非表示設定
                        proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        // The command runs with a hidden window. WaitForExit without an argument
                        // blocks this thread until the process ends, so RunTraining does not
                        // return while the command is still running.
                        proc.Start();
                        proc.WaitForExit();

                        int prcRet = proc.ExitCode;
                        // A nonzero exit code is only logged. RunTraining still returns the
                        // evaluator's result, and the Training has already been saved.
                        if (prcRet != 0)
                        {
                            Logger.Error(string.Format("[Error] TrainingProgressModel - Run-Daa Process ResultCode = {0}", prcRet));
                        }
                    }
                    //判断理由を取得するdaaコマンドに値を渡す前提だけは保持しておくため明示的削除をしない
                }
            }
            catch (SodaCoreException e)
            {
                // Core exceptions are logged with their numeric error code and then rethrown
                // unchanged.
                int aa = e.ErrorCode;
                Logger.Error(string.Format("[Error] TrainingProgressModel - RunTraining ErrorCode = {0}", aa));
                throw;
            }
            catch (SodaWrapperException e)
            {
                string aa = e.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] TrainingProgressModel - RunTraining ErrorCode = {0}", aa));
                throw;
            }
            catch (Win32Exception e)
            {
                string aa = e.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] TrainingProgressModel - Win32Error. RunTraining ErrorCode = {0}", aa));
                throw;
            }
            catch (SystemException e)
            {
                // Win32Exception derives from SystemException through ExternalException. It must
                // therefore be caught above this clause, or its own log message would never be
                // written.
                string aa = e.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] TrainingProgressModel - SystemError. RunTraining ErrorCode = {0}", aa));
                throw;
            }

            // Reached only when the run completes without an early return, and then equals the
            // evaluator's result.
            return returnResult;
        }

        /// <summary>
        /// 学習に使う列情報を作成します。
        /// </summary>
        private ColumnListWrapper CreateUsedColumnList(Training tm)
        {
            // Stays null if creating the list or changing a column throws a core exception.
            // Callers pass the returned value on unchanged to saving and to the availability
            // check.
            ColumnListWrapper columnList = null;

            try
            {
                columnList = tm.Core.ClassFactory.CreateObject(typeof(ColumnListWrapper)).As<ColumnListWrapper>();

                // Only entries marked as used are appended, in TrainingDatas order. Unused columns
                // never reach the core list, so they take no part in checks, statistics or
                // learning.
                foreach (TrainingData td in tm.TrainingDatas)
                {
                    if (td.IsUsed)
                    {
                        ColumnWrapper column = td.Column;

                        // The GUI data type is mapped to a core column type before the column is
                        // appended. Any type other than Date, Number or Text becomes None.
                        switch (td.DataType)
                        {
                            case TrainingDataType.Date:
                                column.SetColumnType(ColumnWrapper.ColumnTypeID.DATE);
                                break;
                            case TrainingDataType.Number:
                                column.SetColumnType(ColumnWrapper.ColumnTypeID.REAL);
                                break;
                            case TrainingDataType.Text:
                                column.SetColumnType(ColumnWrapper.ColumnTypeID.TEXT);
                                break;
                            default:
                                column.SetColumnType(ColumnWrapper.ColumnTypeID.None);
                                break;
                        }

                        // Inserting at the current size appends the column at the end. For three
                        // used columns the insert positions are 0, 1 and 2.
                        columnList.InsertAt(columnList.GetSize(), column);
                    }
                }
            }
            catch (SodaCoreException e)
            {
                int aa = e.ErrorCode;
                Logger.Error(string.Format("[Error] CreateUsedColumnList ErrorCode = {0}", e.ErrorCode));
                columnList = null;
            }

            return columnList;
        }

        /// <summary>
        /// 学習、評価データを準備します。
        /// </summary>
        private SodaGuiResult PrepareDataSet(Training tm, IOperationToken token, bool dataShuffle = true)
        {
            // The result is never changed from Success. The method's effect lies only in what it
            // writes to tm: evaluation path, sizes, row and column counts, the cross-validation
            // flag, and the split files it creates.
            SodaGuiResult returnResult = SodaGuiResult.Success;

            // Timeline is tested before cross-validation, so a timeline job with CV configured
            // still ends with IsCrossValidation false. In both branches the training file also
            // serves as the evaluation file, and one set of size, column and row counts is copied
            // to both sides.
            if (tm.PredictionType == PredictionType.TimelinePrediction)
            {
                // 時系列の評価方式モデルの場合、学習データをそのまま評価データとして扱う
                tm.EvalutionDataPath = tm.TrainingDataPath;
                long fileSize;
                int columnCount, rowCount;
                // The training file is read once, and the same values are used for both the
                // training and the evaluation side.
                FileUtility.GetDataFileInfo(tm, tm.TrainingDataPath, out fileSize, out columnCount, out rowCount);
                tm.TrainingDataSize = fileSize;
                tm.TrainingDataColumnCount = columnCount;
                tm.TrainingDataRowCount = rowCount;
                tm.EvalutionDataSize = fileSize;
                tm.EvalutionDataColumnCount = columnCount;
                tm.IsCrossValidation = false;
                tm.EvalutionDataRowCount = rowCount;
            }
            else if (tm.CvInfo.IsDoCV())
            {
                // CVの場合、学習データをそのまま評価データとして扱う
                tm.EvalutionDataPath = tm.TrainingDataPath;
                long fileSize;
                int columnCount, rowCount;
                FileUtility.GetDataFileInfo(tm, tm.TrainingDataPath, out fileSize, out columnCount, out rowCount);
                tm.TrainingDataSize = fileSize;
                tm.TrainingDataColumnCount = columnCount;
                tm.TrainingDataRowCount = rowCount;
                tm.EvalutionDataSize = fileSize;
                tm.EvalutionDataColumnCount = columnCount;
                tm.IsCrossValidation = true;
                tm.EvalutionDataRowCount = rowCount;
            }
            else if (string.IsNullOrEmpty(tm.EvalutionDataPath) && tm.EvalDataPolisy == DataProcPolicyIDs.AutoPickingEvalData)
            {
                //評価データが指定されていない場合

                string splittedTrainDataPath = string.Empty; //分割された学習データのパス
                // Splitting happens only when no evaluation path is set and the policy is
                // automatic picking. If a path is given, or the policy is something else, and
                // neither timeline nor CV applies, the method leaves tm unchanged.
                string splittedEvalDataPath = string.Empty; //分割された評価データのパス

                //分割された学習、評価データの出力形式を決める
                string ext = Path.GetExtension(tm.TrainingDataPath);
                OutputFileFormat dataOutputFormat = OutputFileFormat.CSV;
                // The extension is compared in lower case, so .TSV and .tsv both give TSV output.
                // Every other extension, including none, keeps CSV, and the same format is used
                // for both output parts.
                switch (ext.ToLower())
                {
                    case ".tsv":
                        dataOutputFormat = OutputFileFormat.TSV;
                        break;
                    default:
                        break;
                }

                //元の評価データ元ファイル用のパス変数をつくる
                PathStringWrapper srcFilePath = tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                srcFilePath.SetStr(tm.TrainingDataPath);

                //学習データ、評価データを分割する
                DataAnalyzerProjectAsyncWrapper async = tm.Core.DataAnalyzerProject.As<DataAnalyzerProjectAsyncWrapper>();
                // If the project does not offer the async interface, no split runs and both split
                // paths stay empty when the moves below run.
                if (async != null)
                {
                    // Splits the source into a training part and an evaluation part, shuffling
                    // rows when dataShuffle is true, which is the default for every caller here.
                    var asyncRes = async.SplitDataSetAsync(srcFilePath, dataOutputFormat, dataOutputFormat, dataShuffle, null);
                    // The running task is handed to the token while the loop polls it in
                    // one-second slices. The loop ends on any wait result other than a timeout,
                    // and the proxy is cleared afterwards so the token never holds a finished
                    // task. The same pattern is used for every async core call in this class.
                    token.SetAsyncTaskProxy(asyncRes);
                    do { } while (asyncRes.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                    token.SetAsyncTaskProxy(null);

                    var psList = asyncRes.GetPathList();
                    // Paths are taken only when exactly two come back: index 0 is the training
                    // part and index 1 is the evaluation part.
                    if (psList.GetSize() == 2)
                    {
                        //学習、評価データを格納する為の変数宣言
                        splittedTrainDataPath = psList.GetAt(0).ToString();
                        splittedEvalDataPath = psList.GetAt(1).ToString();
                    }

                }

                //既存のファイルが残っていれば削除して設定したファイル名で分割ファイルをリネームする
                string srcFilenameFromO = Path.GetFileNameWithoutExtension(tm.TrainingDataPath);
                // Target names combine a fixed prefix, the source name without its extension and
                // the original extension. For example, data.csv becomes
                // extracted_for_train_from_data.csv and extracted_for_eval_from_data.csv in the
                // training directory.
                string newTrainingDataPath = Path.Combine(tm.TrainingPath, "extracted_for_train_from_" + srcFilenameFromO + ext);
                string newTestDataPath = Path.Combine(tm.TrainingPath, "extracted_for_eval_from_" + srcFilenameFromO + ext);
                // File.Delete does nothing when the file is absent. File.Move refuses an existing
                // destination, so deleting first lets a rerun into the same directory replace the
                // old split files.
                File.Delete(newTrainingDataPath);
                File.Delete(newTestDataPath);
                File.Move(splittedTrainDataPath, newTrainingDataPath);
                File.Move(splittedEvalDataPath, newTestDataPath);

                // 学習データに分割元のファイルを設定し、評価データに分割したファイルを設定する
                tm.OriginalTrainingDataPath = tm.RelationTrainingDataPath;
                // OriginalTrainingDataPath is given RelationTrainingDataPath before
                // TrainingDataPath is replaced. Message 308 and the insight source both rely on
                // this field being non-empty after a split.
                tm.TrainingDataPath = newTrainingDataPath;
                tm.EvalutionDataPath = newTestDataPath;

                {
                    //ファイルサイズ、行数、列数を学習データ、評価データに設定
                    long fileSize;
                    int columnCount, rowCount;

                    // On the training side only the column and row counts are updated from the new
                    // file. The evaluation side gets size, column count and row count.
                    FileUtility.GetDataFileInfo(tm, newTrainingDataPath, out fileSize, out columnCount, out rowCount);
                    tm.TrainingDataColumnCount = columnCount;
                    tm.TrainingDataRowCount = rowCount;

                    FileUtility.GetDataFileInfo(tm, newTestDataPath, out fileSize, out columnCount, out rowCount);
                    tm.EvalutionDataSize = fileSize;
                    tm.EvalutionDataColumnCount = columnCount;
                    tm.EvalutionDataRowCount = rowCount;
                }
            }

            return returnResult;
        }

        /// <summary>
        /// Only the range-picking policy is handled. The muxer splits the data, the two parts are
        /// exported and renamed, and tm is pointed at the new files. With any other policy the
        /// method does nothing.
        /// </summary>
        private void PrepareEvalRangeSelectDataSet(Training tm, IOperationToken token)
        {
            if (tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
            {
                string splittedTrainDataPath = string.Empty; //分割された学習データのパス
                string splittedEvalDataPath = string.Empty; //分割された評価データのパス

                //分割された学習、評価データの拡張子
                string ext = Path.GetExtension(tm.TrainingDataPath);

                //前もってMuxerを初期化しておく
                if (tm.Core.DataSetMuxerWrap == null)
                {
                    // If the core has no muxer yet, one is created and given the policy
                    // properties, with no column list and no target, so the build below has a
                    // configured muxer to run.
                    this.SettingMuxedProperty(tm, null, null);
                }

                //Muxerを使ってデータを振り分ける
                DataSetMuxerWrapper dataSetMuxerWrapper = tm.Core.DataSetMuxerWrap;
                // Builds the muxed data set with the usual token polling. Afterwards the muxer
                // returns separate training and evaluation data sets.
                AsyncApiTaskWrapper asyncRes = dataSetMuxerWrapper.BuildMuxedDataSetAsync(null);
                token.SetAsyncTaskProxy(asyncRes);
                do { } while (asyncRes.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                token.SetAsyncTaskProxy(null);

                var trainDataset = dataSetMuxerWrapper.GetTrainDataSet();

                //学習データをファイル書き出し
                var newTrainFileName = Path.Combine(tm.TrainingPath, "ModelUpdateTrain.csv");
                ((ExportableDataSetWrapper)trainDataset).Export(PathStringWrapper.FromString(newTrainFileName), OutputFileFormat.CSV);

                // Both parts are first exported as CSV under fixed intermediate names in the
                // training directory. They are then moved to names derived from the source file,
                // as in PrepareDataSet.
                splittedTrainDataPath = newTrainFileName;

                //evalデータをファイル書き出
                var evalDataset = dataSetMuxerWrapper.GetEvalDataSet();
                var newEvalFileName = Path.Combine(tm.TrainingPath, "ModelUpdateEval.csv");
                ((ExportableDataSetWrapper)evalDataset).Export(PathStringWrapper.FromString(newEvalFileName), OutputFileFormat.CSV);

                splittedEvalDataPath = newEvalFileName;

                //既存のファイルが残っていれば削除して設定したファイル名で分割ファイルをリネームする
                string srcFilenameFromO = Path.GetFileNameWithoutExtension(tm.TrainingDataPath);
                string newTrainingDataPath = Path.Combine(tm.TrainingPath, "extracted_for_train_from_" + srcFilenameFromO + ext);
                string newTestDataPath = Path.Combine(tm.TrainingPath, "extracted_for_eval_from_" + srcFilenameFromO + ext);
                // Existing targets are deleted before moving, so File.Move does not fail on a
                // rerun that left files with the same names.
                File.Delete(newTrainingDataPath);
                File.Delete(newTestDataPath);
                File.Move(splittedTrainDataPath, newTrainingDataPath);
                File.Move(splittedEvalDataPath, newTestDataPath);

                // 学習データに分割元のファイルを設定し、評価データに分割したファイルを設定する
                tm.OriginalTrainingDataPath = tm.RelationTrainingDataPath;
                tm.TrainingDataPath = newTrainingDataPath;
                tm.EvalutionDataPath = newTestDataPath;

                {
                    //ファイルサイズ、行数、列数を学習データ、評価データに設定
                    long fileSize;
                    int columnCount, rowCount;

                    // The training side receives column and row counts, and the evaluation side
                    // receives size, column count and row count, read from the renamed files.
                    FileUtility.GetDataFileInfo(tm, newTrainingDataPath, out fileSize, out columnCount, out rowCount);
                    tm.TrainingDataColumnCount = columnCount;
                    tm.TrainingDataRowCount = rowCount;

                    FileUtility.GetDataFileInfo(tm, newTestDataPath, out fileSize, out columnCount, out rowCount);
                    tm.EvalutionDataSize = fileSize;
                    tm.EvalutionDataColumnCount = columnCount;
                    tm.EvalutionDataRowCount = rowCount;
                }
            }
        }

        /// <summary>
        /// 学習、評価データを準備します。
        /// </summary>
        private SodaGuiResult PrepareDataSetDataCombine(Training tm, IOperationToken token, bool dataShuffle = true)
        {
            // The data-combine counterpart of PrepareDataSet. It has no timeline branch, splits
            // whenever the evaluation path is empty whatever the policy, and records the pre-split
            // TrainingDataPath as the original instead of RelationTrainingDataPath. It always
            // returns Success.
            SodaGuiResult returnResult = SodaGuiResult.Success;

            // With cross-validation, the training file is also the evaluation file: both sides
            // share one path and one set of counts, and IsCrossValidation is set to true.
            if (tm.CvInfo.IsDoCV())
            {
                // CVの場合、学習データをそのまま評価データとして扱う
                tm.EvalutionDataPath = tm.TrainingDataPath;
                long fileSize;
                int columnCount, rowCount;
                FileUtility.GetDataFileInfo(tm, tm.TrainingDataPath, out fileSize, out columnCount, out rowCount);
                tm.TrainingDataSize = fileSize;
                tm.TrainingDataColumnCount = columnCount;
                tm.TrainingDataRowCount = rowCount;
                tm.EvalutionDataSize = fileSize;
                tm.EvalutionDataColumnCount = columnCount;
                tm.IsCrossValidation = true;
                tm.EvalutionDataRowCount = rowCount;
            }
            else if (string.IsNullOrEmpty(tm.EvalutionDataPath))
            {
                //評価データが指定されていない場合

                //分割された学習、評価データの出力形式を決める
                string ext = Path.GetExtension(tm.TrainingDataPath);
                OutputFileFormat dataOutputFormat = OutputFileFormat.CSV;
                switch (ext.ToLower())
                {
                    case ".tsv":
                        dataOutputFormat = OutputFileFormat.TSV;
                        break;
                    default:
                        break;
                }

                //元の評価データ元ファイル用のパス変数をつくる
                PathStringWrapper srcFilePath = tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                srcFilePath.SetStr(tm.TrainingDataPath);

                // These hold the core path objects from the split. They stay null unless the async
                // interface exists and the split returns exactly two paths.
                PathStringWrapper out0FilePath = null;
                PathStringWrapper out1FilePath = null;
                //学習データ、評価データを分割する
                DataAnalyzerProjectAsyncWrapper async = tm.Core.DataAnalyzerProject.As<DataAnalyzerProjectAsyncWrapper>();
                if (async != null)
                {
                    var asyncRes = async.SplitDataSetAsync(srcFilePath, dataOutputFormat, dataOutputFormat, dataShuffle, null);
                    token.SetAsyncTaskProxy(asyncRes);
                    do { } while (asyncRes.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                    token.SetAsyncTaskProxy(null);

                    var psList = asyncRes.GetPathList();
                    if (psList.GetSize() == 2)
                    {
                        //学習、評価データを格納する為の変数宣言
                        out0FilePath = psList.GetAt(0);
                        out1FilePath = psList.GetAt(1);
                    }

                }

                //既存のファイルが残っていれば削除して設定したファイル名で分割ファイルをリネームする
                string srcFilenameFromO = Path.GetFileNameWithoutExtension(tm.TrainingDataPath);
                string newTrainingDataPath = Path.Combine(tm.TrainingPath, "extracted_for_train_from_" + srcFilenameFromO + ext);
                string newTestDataPath = Path.Combine(tm.TrainingPath, "extracted_for_eval_from_" + srcFilenameFromO + ext);
                File.Delete(newTrainingDataPath);
                File.Delete(newTestDataPath);
                // The core path objects are converted to strings with GetStr for the moves. As in
                // PrepareDataSet, existing targets were deleted first so the moves can replace
                // them.
                File.Move(out0FilePath.GetStr(), newTrainingDataPath);
                File.Move(out1FilePath.GetStr(), newTestDataPath);

                // 学習データに分割元のファイルを設定し、評価データに分割したファイルを設定する
                tm.OriginalTrainingDataPath = tm.TrainingDataPath;
                // At this point OriginalTrainingDataPath already holds the pre-split combined
                // file, and TrainingDataPath now points to its training part.
                tm.TrainingDataPath = newTrainingDataPath;
                tm.EvalutionDataPath = newTestDataPath;

                {
                    //ファイルサイズ、行数、列数を学習データ、評価データに設定
                    long fileSize;
                    int columnCount, rowCount;

                    FileUtility.GetDataFileInfo(tm, newTrainingDataPath, out fileSize, out columnCount, out rowCount);
                    tm.TrainingDataColumnCount = columnCount;
                    tm.TrainingDataRowCount = rowCount;

                    FileUtility.GetDataFileInfo(tm, newTestDataPath, out fileSize, out columnCount, out rowCount);
                    tm.EvalutionDataSize = fileSize;
                    tm.EvalutionDataColumnCount = columnCount;
                    tm.EvalutionDataRowCount = rowCount;
                }
            }


            return returnResult;
        }

        /// <summary>
        /// 学習データや評価データを利用する前に最低限の条件を満たしているか確認する。
        /// </summary>
        private SodaGuiResult CheckDataFileAvailability(Training tm, string dataFilePath, ColumnListWrapper columnList)
        {
            // The core check reports problems by throwing. Returning normally means the file
            // passed, and a thrown core error code is turned into a GUI result below.
            SodaGuiResult returnResult = SodaGuiResult.Success;
            try
            {
                var core = tm.Core;
                string targetName = tm.PredictionTargetName;

                PathStringWrapper pathStr = core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                CoreStringWrapper targetStr = core.ClassFactory.CreateObject(typeof(CoreStringWrapper)).As<CoreStringWrapper>();
                pathStr.SetStr(dataFilePath);
                targetStr.SetStr(targetName);

                //利用する列と目的変数を含めた形でチェックを実施する
                bool isTimeline = tm.PredictionType == PredictionType.TimelinePrediction;
                // The data file is checked together with the used columns and the target column
                // name. The timeline flag tells the core whether the job is a time-series job.
                core.DataAnalyzerProject.CheckDataFileAvailability(pathStr, columnList, targetStr, isTimeline);

            }
            catch (SodaCoreException ce)
            {
                int errtype = ce.ErrorCode;
                Logger.Error(string.Format("[Error] CheckDataFileAvailability ErrorCode = {0}", ce.ErrorCode));
                // In this method this code maps to insufficient test data, whereas
                // GetSodaGuiResultFromSodaRet maps the same code to insufficient training data.
                // Testing it first gives it the evaluation-file meaning here.
                if (errtype == -2147483627)
                {
                    returnResult = SodaGuiResult.E_InsufficientTestData;
                }
                else
                {
                    returnResult = GetSodaGuiResultFromSodaRet(errtype);
                }
            }

            return returnResult;
        }

        /// <summary>
        /// SodaCoreの戻り値を判定する
        /// </summary>
        private SodaGuiResult GetSodaGuiResultFromSodaRet(int sodaRet)
        {
            // Codes that are not listed fall back to E_Failed. Only two error codes and 0 have
            // their own mapping, and 0 maps to Success.
            SodaGuiResult returnResult = SodaGuiResult.E_Failed;

            switch (sodaRet)
            {
                case -2147483629://申請データの形式に問題があります
                    returnResult = SodaGuiResult.E_NotSupportFile;
                    break;
                case -2147483627://申請データが不足しています
                    returnResult = SodaGuiResult.E_InsufficientTrainData;
                    break;
                case 0://success
                    returnResult = SodaGuiResult.Success;
                    break;
                default:
                    break;
            }

            return returnResult;
        }

        /// <summary>
        /// Binary classification pipeline. It returns Success or a data-check failure, rethrows
        /// core errors and whatever ThrowIfCancelRequested throws, and reports the learn step's
        /// start and end through the out parameters.
        /// </summary>
        private SodaGuiResult LearningEvaluatorClassify(Training tm, ColumnListWrapper columnList, IOperationToken token,
            out DateTime trainingStart, out DateTime trainingEnd, MkInsightRunCtx mkinsCtx = null)
        {
            SodaGuiResult returnResult = SodaGuiResult.Success;

            //初期化
            trainingStart = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);
            // Both out values begin as the same current time. They differ only if the learn step
            // runs, so an early return leaves start equal to end.
            trainingEnd = trainingStart;
            SodaCoreWrapperUtility core = tm.Core;
            LearningConfigInfoWrapper cvInfo = tm.CvInfo;
            ColumnListWrapper usedColumnList = columnList;

            //通知を購読してコンソールテキストを更新する
            NotificationSink.Subscribe(1);
            NotificationSink.CoreNotificationReceived += (NotificationWrapper notification) =>
            {
                MessageNotificationWrapper message = notification.As<MessageNotificationWrapper>();
                int messageId = message.GetMessageID();
                int paramCount = message.GetParamCount();
                List<MsgParamWrapper> paramList = new List<MsgParamWrapper>();
                for (int paramIndex = 0; paramIndex < paramCount; paramIndex++)
                {
                    paramList.Add(message.GetParamAt(paramIndex));
                }

                // The console text grows by one line per notification. An id that
                // CreateConsoleText does not map still adds an empty line, since only the line
                // break is appended. RunTraining never clears ConsoleText, so lines from earlier
                // runs on this instance stay at the top.
                ConsoleText = ConsoleText + CreateConsoleText(paramList, messageId, tm) + "\r\n";

                // A new ConsoleObject value is filled and then assigned in one step, so a reader
                // of ConsoleObj gets text and state from the same notification.
                ConsoleObject consoleObject = default(ConsoleObject);
                consoleObject.Text = ConsoleText;
                consoleObject.state = this.LearningState;
                ConsoleObj = consoleObject;
            };

            try
            {
                // The async interface may be null. The statistics, check, learn, evaluate, advice
                // and analysis stages each run only when it is present.
                DataAnalyzerProjectAsyncWrapper async = core.DataAnalyzerProject.As<DataAnalyzerProjectAsyncWrapper>();

                string trainDataPath = tm.TrainingDataPath;
                string targetColumnName = tm.PredictionTargetName;
                string targetColumnValue = tm.PredictionTargetValue;
                string evalDataPath = string.Empty;

                // An evaluation file is required unless data combine, model update or range
                // picking will produce one later. If none of these apply and there is no path, the
                // method returns E_Internal before clearing any core result.
                if (!string.IsNullOrEmpty(tm.EvalutionDataPath) || tm.IsUseDataCombine || tm.IsModelUpdateModel ||
                    tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                {
                    evalDataPath = tm.EvalutionDataPath;
                }
                else
                {
                    return SodaGuiResult.E_Internal;
                }

                //データ分析結果を格納する変数
                core.DataSetStatistics = null;

                // Previous results on the shared core object are cleared before anything runs. A
                // run that fails or is cancelled part way therefore leaves none of the last run's
                // model, evaluation, analysis or statistics behind.
                core.LearningModelClassify = null;
                core.LearningModelRegression = null;

                core.ModelEvaluationResultMultiClassify = null;
                core.ModelEvaluationResultWithGraphPlots = null;
                core.ModelEvaluationResultRegression = null;
                core.AnalysisResult = null;


                //キャンセル確認。
                if (token.IsCancelRequested())
                {
                    // Cancellation is checked between stages. The warning records the stage
                    // reached, and then the token raises the cancellation.
                    Logger.Warn(string.Format("[Cancel] LearningEvaluatorMultiAnalyzeClassify Canceled. state={0}", LearningState));
                    token.ThrowIfCancelRequested();
                }

                //パスの保持用クラス
                PathStringWrapper pathTrainDataPath = core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                PathStringWrapper pathTestDataPath = core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                PathStringWrapper pathStatisticsPath = core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();

                //文字列の保持用クラス
                CoreStringWrapper targetStrColumnName = core.ClassFactory.CreateObject(typeof(CoreStringWrapper)).As<CoreStringWrapper>();
                CoreStringWrapper tgSrcStrColumnName = core.ClassFactory.CreateObject(typeof(CoreStringWrapper)).As<CoreStringWrapper>();
                CoreStringWrapper predTgValue = core.ClassFactory.CreateObject(typeof(CoreStringWrapper)).As<CoreStringWrapper>();

                pathTrainDataPath.SetStr(trainDataPath);
                targetStrColumnName.SetStr(targetColumnName);
                // predTgValue carries PredictionTargetValue. It is later passed as the second
                // target argument to the estimation config, the statistics context, plain
                // evaluation and analysis.
                predTgValue.SetStr(targetColumnValue);
                // The evaluation path is left unset when none exists yet. The preparation branches
                // below set it once they have produced evaluation files.
                if (! string.IsNullOrEmpty(evalDataPath))
                {
                    pathTestDataPath.SetStr(evalDataPath);
                }

                TempTzMaintainerWrapper tempTzWrapper = null;
                // For model update, a temporary timezone maintainer is created from the old
                // training's model, and its timezone id is written into CvInfo. The using
                // statement below disposes it when the pipeline ends, and a null wrapper is
                // accepted by using.
                if (tm.IsModelUpdateModel)
                {
                    tempTzWrapper = async.CreateTemporaryTimezoneMaintainer(tm.ModelUpdateOldTraining.UsingLeaningModel);
                    var tempTz = tempTzWrapper.GetTempTz();
                    tm.CvInfo.SetModelTimeZoneID(tempTz);
                }
                using (tempTzWrapper)
                {
                    if (!tm.IsUseDataCombine)
                    {
                        // The muxer is given the current columns and target before estimation,
                        // because in these modes the estimation context reads its input from the
                        // muxer.
                        if (tm.IsModelUpdateModel || tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                        {
                            this.SettingMuxedProperty(tm, usedColumnList, targetStrColumnName);
                        }
                    }

                    DataAnalyzerProjectWrapper formal = core.DataAnalyzerProject;
                    if (formal != null)
                    {
                        using (ProcTimeEstmCtxWrapper ctx = formal.CreateProcTimeEstimationContext())
                        {
                            AsyncTimeEstimationTaskWrapper estimationTimerTask = null;

                            // The estimation input follows the mode: the join preprocessor for
                            // data combine, the muxer for model update or range picking, and the
                            // raw training and evaluation files with the used columns otherwise.
                            if (tm.IsUseDataCombine)
                            {
                                ctx.SetInputInfoWithJoinPreproc(core.DatasetPreprocWrap);
                                ctx.SetLearningConfig(LearnModelType.kType_Classify, targetStrColumnName, predTgValue, cvInfo);
                            }
                            else if (tm.IsModelUpdateModel || tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                            {
                                ctx.SetInputInfoWithDataMuxer(core.DataSetMuxerWrap);
                                ctx.SetLearningConfig(LearnModelType.kType_Classify, targetStrColumnName, predTgValue, cvInfo);
                            }
                            else
                            {
                                ctx.SetInputInfo(pathTrainDataPath, pathTestDataPath, usedColumnList);
                                ctx.SetLearningConfig(LearnModelType.kType_Classify, targetStrColumnName, predTgValue, cvInfo);
                            }

                            // Estimation uses the usual token polling. Its process-info map then
                            // supplies the per-stage info objects handed to every later core task.
                            estimationTimerTask = ctx.ExecEstimationAsync();
                            token.SetAsyncTaskProxy(estimationTimerTask);
                            do { } while (estimationTimerTask.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                            token.SetAsyncTaskProxy(null);


                            // Every child key and its estimated time is appended to
                            // EstimateProcessTime, which RunTraining reset. The map itself stays
                            // in ProcessInfMap, where GetNowlearningRemainingTime reads it.
                            ProcessInfMap = estimationTimerTask.GetProcessInfoMap();
                            List<long> lstKey = ProcessInfMap.GetChildKeyList().ToList();
                            var procStatus = ProcessInfMap.GetProcessStatus();
                            for (int i = 0; i < lstKey.Count; i++)
                            {
                                var info = ProcessInfMap.GetChildInfo(lstKey[i]);
                                EstimateProcessTime.Add(new Tuple<long, long>(lstKey[i], info.GetEstimatedProcessTime()));
                            }

                        }
                    }

                    //ステータスを更新
                    this.LearningState = LearningState.CalculateDataSetStat;

                    //キャンセル確認。
                    if (token.IsCancelRequested())
                    {
                        Logger.Warn(string.Format("[Cancel] LearningEvaluatorMultiAnalyzeClassify Canceled. state={0}", LearningState));
                        token.ThrowIfCancelRequested();
                    }

                    // LearningStartDate is refreshed here, after estimation and before data
                    // preparation and statistics.
                    LearningStartDate = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);

                    if (tm.IsUseDataCombine)
                    {
                        //データコンバインの場合

                        //データセット再構成処理を実行する。
                        var pi = this.ProcessInfMap.GetChildInfo(8L);
                        // The child info under key 8 is given to the join. BuildJoinedDataSet
                        // exports the joined files, may set the evaluation path and reloads
                        // TrainingDatas from the joined data.
                        this.BuildJoinedDataSet(tm, token, pi);

                        //結分析列リストを作成する
                        ColumnListWrapper usedColumnListNew = null;
                        // With range picking, the muxer is rebuilt from tm.TrainingDataPath,
                        // because isMuxerInit is true, and the range split runs before the column
                        // list is rebuilt. Otherwise the list is rebuilt and saved first, and the
                        // joined data is split by PrepareDataSetDataCombine.
                        if (tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                        {
                            this.SettingMuxedProperty(tm, null, null, true);
                            this.PrepareEvalRangeSelectDataSet(tm, token);

                            // The list is rebuilt from TrainingDatas because BuildJoinedDataSet
                            // has just reloaded them. The list that RunTraining passed in still
                            // describes the columns from before the join.
                            usedColumnListNew = this.CreateUsedColumnList(tm);
                            tm.SaveColumnSelectionInfo(usedColumnListNew);
                        }
                        else
                        {
                            usedColumnListNew = this.CreateUsedColumnList(tm);
                            tm.SaveColumnSelectionInfo(usedColumnListNew);

                            //学習情報、評価情報を整える
                            PrepareDataSetDataCombine(tm, token);
                        }

                        //学習、評価ファイルの利用可否を確認
                        returnResult = CheckDataFileAvailability(tm, tm.EvalutionDataPath, usedColumnListNew);
                        if (! returnResult.IsSucceeded())
                        {
                            return returnResult;
                        }

                        //結分析列リストをＤＡＡに設定する
                        usedColumnList = usedColumnListNew;

                        //分析に使うファイルを更新
                        pathTrainDataPath.SetStr(tm.TrainingDataPath);
                        if (! string.IsNullOrEmpty(tm.EvalutionDataPath))
                        {
                            pathTestDataPath.SetStr(tm.EvalutionDataPath);
                        }
                    }

                    if (tm.IsModelUpdateModel)
                    {
                        //モデル引き継ぎの場合

                        //データセット再構成処理を実行する。
                        var pi = this.ProcessInfMap.GetChildInfo(0L);
                        // The child info under key 0 is passed to BuildMuxedDataSet, which sets a
                        // non-empty evaluation path. The PrepareDataSet call after it therefore
                        // changes tm only when cross-validation is on, in which case the
                        // evaluation path is pointed back at the training file.
                        this.BuildMuxedDataSet(tm, pi);

                        //使用列情報を保存
                        tm.SaveColumnSelectionInfo(columnList);

                        //ＣＶの場合は学習、計算データの分割も行う
                        PrepareDataSet(tm, token);

                        //学習、評価ファイルの利用可否を確認
                        returnResult = CheckDataFileAvailability(tm, tm.EvalutionDataPath, columnList);
                        if (! returnResult.IsSucceeded())
                        {
                            return returnResult;
                        }

                        //分析に使うファイルを更新
                        usedColumnList = columnList;
                        pathTrainDataPath.SetStr(tm.TrainingDataPath);
                        if (! string.IsNullOrEmpty(tm.EvalutionDataPath))
                        {
                            pathTestDataPath.SetStr(tm.EvalutionDataPath);
                        }

                    }

                    // Range picking without data combine and without model update is split here by
                    // the muxer configured before estimation. The data-combine case already
                    // handled range picking above.
                    if (!tm.IsModelUpdateModel && !tm.IsUseDataCombine && tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                    {

                        PrepareEvalRangeSelectDataSet(tm, token);

                        tm.SaveColumnSelectionInfo(columnList);

                        //分析備具ファイルのチェック
                        returnResult = CheckDataFileAvailability(tm, tm.EvalutionDataPath, columnList);
                        if (! returnResult.IsSucceeded())
                        {
                            return returnResult;
                        }

                        usedColumnList = columnList;

                        pathTrainDataPath.SetStr(tm.TrainingDataPath);
                        if (! string.IsNullOrEmpty(tm.EvalutionDataPath))
                        {
                            pathTestDataPath.SetStr(tm.EvalutionDataPath);
                        }
                    }
                    // Insight reads the recorded original file when one exists, for example the
                    // pre-split file, and otherwise the current training file. It uses the final
                    // working column list.
                    if (mkinsCtx != null)
                    {
                        string origdata = string.IsNullOrEmpty(tm.OriginalTrainingDataPath) ? tm.TrainingDataPath
                            : tm.OriginalTrainingDataPath;
                        string target = targetStrColumnName.ToString();

                        mkinsCtx.SetDataFileInfo(origdata, target, usedColumnList);
                    }

                    // Insight starts asynchronously here and runs alongside statistics, learning
                    // and evaluation. The task is null when insight is skipped, and using accepts
                    // that.
                    using (var insightTask = mkinsCtx?.GenerateInsightAsync(token.GetCancelToken()))
                    {
                        try
                        {
                            if (async != null)
                            {
                                //データ統計計算を実行する
                                var pi = this.ProcessInfMap.GetChildInfo(0L);

                                // Statistics are computed on the training file with the working
                                // columns and CvInfo. The model type passed to the context is 1 in
                                // this routine.
                                using (CalcStatCtxWrapper ctx = formal.CreateCalcStatContext())
                                {
                                    ctx.SetModelType(1);
                                    ctx.SetCalcConfig(usedColumnList, cvInfo);
                                    ctx.SetDataSetPath(pathTrainDataPath);
                                    ctx.SetTargetColumnInfo(targetStrColumnName, predTgValue);

                                    if (tm.IsModelUpdateModel)
                                    {
                                        ctx.SetUnknownTargetLabelSurveillance(tm.ModelUpdateOldTraining.UsingLeaningModel);
                                    }

                                    var calcStatTask = ctx.CalculateStatisticsAsync(pi);
                                    token.SetAsyncTaskProxy(calcStatTask);
                                    do { } while (calcStatTask.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                    token.SetAsyncTaskProxy(null);
                                    // The statistics are stored on the core, where the data check
                                    // and the learn step read them next.
                                    core.DataSetStatistics = calcStatTask.GetStatistics();

                                }
                            }

                            // With data combine, the joiner's build configuration is attached to
                            // the statistics computed above.
                            if (tm.IsUseDataCombine)
                            {
                                DataSetConcatInfoWrapper dataSetInfo = tm.Core.DatasetPreprocWrap.ExportBuildConfig();
                                core.DataSetStatistics.SetDataSetConcatInfo(dataSetInfo);
                            }

                            //ステータスを更新
                            this.LearningState = LearningState.Learning;

                            //キャンセル確認。
                            if (token.IsCancelRequested())
                            {
                                Logger.Warn(string.Format("[Cancel] LearningEvaluatorMultiAnalyzeClassify Canceled. state={0}", LearningState));
                                token.ThrowIfCancelRequested();
                            }

                            //学習・評価データの特徴チェック
                            if (async != null)
                            {
                                //評価データの読み込みが正常に行えるかのチェック
                                var checkTask = async.CheckCorrectDataAvailabilityAsync(pathTestDataPath, core.DataSetStatistics, 1);
                                token.SetAsyncTaskProxy(checkTask);
                                do { } while (checkTask.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                token.SetAsyncTaskProxy(null);
                                checkTask.Join();
                            }

                            //キャンセル確認。
                            if (token.IsCancelRequested())
                            {
                                Logger.Warn(string.Format("[Cancel] LearningEvaluatorMultiAnalyzeClassify Canceled. state={0}", LearningState));
                                token.ThrowIfCancelRequested();
                            }

                            //学習の実行
                            if (async != null)
                            {
                                // Start and end are taken around the learn task only. They become
                                // the out parameters that RunTraining stores as the training start
                                // and end.
                                var pi = this.ProcessInfMap.GetChildInfo(1L);

                                var start = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);

                                //学習実行
                                var learnTask = async.LearningClassifyAsync(pathTrainDataPath, pathStatisticsPath, core.DataSetStatistics, cvInfo, pi);
                                token.SetAsyncTaskProxy(learnTask);
                                do { } while (learnTask.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                token.SetAsyncTaskProxy(null);

                                var end = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);

                                trainingStart = start;
                                trainingEnd = end;

                                // The generic model is converted to the classify wrapper and
                                // stored on the core, where evaluation, advice and analysis read
                                // it.
                                LearningModelWrapper modelWrap = learnTask.GetModel();
                                core.LearningModelClassify = modelWrap.As<LearningModelClassifyWrapper>();
                            }

                            // Runs only after the core holds the new statistics and the new model,
                            // and before evaluation begins.
                            tm.SubstituteStatAndLearningModelObject();

                            //ステータスを更新
                            this.LearningState = LearningState.Evaluator;

                            //キャンセル確認。
                            if (token.IsCancelRequested())
                            {
                                Logger.Warn(string.Format("[Cancel] LearningEvaluatorMultiAnalyzeClassify Canceled. state={0}", LearningState));
                                token.ThrowIfCancelRequested();
                            }

                            //モデル評価の実行
                            if (async != null)
                            {
                                var pi = this.ProcessInfMap.GetChildInfo(2L);

                                //出力パスを設定
                                PathStringWrapper pathEvalOutcome = core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                                // The plain evaluation writes its output under a resource-defined
                                // name in the training directory. The comparer is given its output
                                // paths only after it finishes.
                                string evalOutcomePath = Path.Combine(tm.TrainingPath, Properties.Resources.IDS_Evaluation_OutputFileName);
                                pathEvalOutcome.SetStr(evalOutcomePath);


                                AsyncApiTaskWrapper taskEvalTask = null;

                                ModelUpdateEvalRetComparerWrapper comp = null;

                                //評価結果を確認するプロセスの処理
                                if (tm.IsModelUpdateModel)
                                {
                                    // Model update compares the new model with the old model and
                                    // the old graph-plot evaluation result on the same evaluation
                                    // file. It uses the reason-count limit from the settings and
                                    // reports progress through the listener.
                                    var trainPre = tm.ModelUpdateOldTraining;

                                    //評価結果比較用をのインスタンスを生成
                                    comp = async.CreateModelUpdateEvalRetComparer();

                                    var UnknownTargetValuePolicy = PredictionConfigConstants.EvalRetDefault;
                                    var reasonCountLimit = SettingManager.PredictReasonCountLimit;

                                    taskEvalTask = comp.RunEvalCompareAsync(core.LearningModelClassify, trainPre.UsingLeaningModel,
                                        trainPre.Core.ModelEvaluationResultWithGraphPlots, pathTestDataPath, predTgValue, UnknownTargetValuePolicy,
                                        reasonCountLimit, OutputFileFormat.Default, pi, NotificationSink);

                                }
                                else
                                {
                                    // Plain evaluation uses predTgValue and writes its result file
                                    // directly.
                                    taskEvalTask = async.EvaluatorClassifyAsync(core.LearningModelClassify, pathTestDataPath, predTgValue, pathEvalOutcome,
                                        PredictionConfigConstants.EvalRetDefault, OutputFileFormat.Default, pi);
                                }

                                token.SetAsyncTaskProxy(taskEvalTask);
                                do { } while (taskEvalTask.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                token.SetAsyncTaskProxy(null);

                                // The task type decides how the result is read. An evaluation task
                                // gives a result converted to the graph-plot wrapper, which stays
                                // null if the core returns none. Otherwise the comparer's outputs
                                // are exported and its new-model result is stored.
                                if (taskEvalTask is AsyncEvaluationTaskWrapper)
                                {
                                    ModelEvaluationResultWithGraphPlotsWrapper resultRet = null;

                                    ModelEvaluationResultWrapper result = ((AsyncEvaluationTaskWrapper)taskEvalTask).GetEvalResult();

                                    if (result != null)
                                    {
                                        resultRet = result.As<ModelEvaluationResultWithGraphPlotsWrapper>();
                                    }

                                    core.ModelEvaluationResultWithGraphPlots = resultRet;
                                }
                                else if (comp != null)
                                {
                                    // The comparison is joined before anything is exported. The
                                    // merged results, with and without reasons, and the comparison
                                    // result are written into the training directory, and the
                                    // comparison object is kept on the core.
                                    taskEvalTask.Join();

                                    PathStringWrapper pathEvalWithReasonOutcome = PathStringWrapper.FromString(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_Evaluation_OutputFileName));
                                    PathStringWrapper pathTargetChangedPredRet = PathStringWrapper.FromString(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_Evaluation_OutputFileWithReasonName));
                                    PathStringWrapper pathCorrect2IncorrectPred = PathStringWrapper.FromString(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_MergedPredictResult_OutputFileName));
                                    PathStringWrapper pathErrorDetailViewFile = PathStringWrapper.FromString(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_CorrectToIncorrect_OutputFileName));
                                    PathStringWrapper pathComparisonPredResult = PathStringWrapper.FromString(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_CompareEvaluationResult_OutputFileName));
                                    comp.ExportMergedPredictResult(pathEvalWithReasonOutcome);

                                    //理由付き評価ファイル生成
                                    comp.ExportMergedPredictResultWithReason(pathTargetChangedPredRet);

                                    var compRet = comp.GetComparationResult();
                                    async.SaveEvluationResult(pathComparisonPredResult, compRet);

                                    // If the comparison has no new-model result, the
                                    // null-conditional operator leaves the graph-plot result null.
                                    core.ModelEvaluationResultWithGraphPlots = compRet.GetNewModelEvaluationResult()?.As<ModelEvaluationResultWithGraphPlotsWrapper>();
                                    core.ModelComparationResultWrapper = compRet;
                                }
                            }

                            if (async != null)
                            {
                                //アドバイスを生成する
                                var pi = this.ProcessInfMap.GetChildInfo(4L);

                                AdviceResultWrapper adviceRet = null;

                                // Advice is generated from the classify model and the training and
                                // evaluation files, with the evaluation path passed for two
                                // parameters and the child info under key 4.
                                var task = async.GenerateAdviceAsync(core.LearningModelClassify, tgSrcStrColumnName, pathTrainDataPath, pathTestDataPath,
                                    pathTestDataPath, pi);
                                token.SetAsyncTaskProxy(task);
                                do { } while (task.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                token.SetAsyncTaskProxy(null);

                                // The advice result is stored on the core. RunTraining reads its
                                // score only when an analysis result is stored as well.
                                adviceRet = task.GetAdviceResult();
                                core.AdviceResult = adviceRet;

                            }

                            //ステータスを更新
                            this.LearningState = LearningState.Analysis;

                            if (async != null)
                            {
                                var pi = this.ProcessInfMap.GetChildInfo(3L);
                                AnalysisResultWrapper analysisRet = null;
                                AsyncApiTaskWrapper task = null;
                                ModelUpdateAnalysisRetComparerWrapper comp = null;
                                // Analysis uses the child info under key 3 and no row limit. Model
                                // update compares against the old model through the listener;
                                // otherwise the new model is analysed on its own on the evaluation
                                // file.
                                if (tm.IsModelUpdateModel)
                                {
                                    var trainPre = tm.ModelUpdateOldTraining;
                                    comp = async.CreateModelUpdateAnalysisRetComparer();
                                    task = comp.RunAnalysisCompareAsync(core.LearningModelClassify, trainPre.UsingLeaningModel, pathTestDataPath, tgSrcStrColumnName,
                                        predTgValue, (long)SodaConstants.NO_LIMIT, pi, NotificationSink);
                                }
                                else
                                {
                                    task = async.AnalyzeAsync(core.LearningModelClassify, pathTestDataPath, tgSrcStrColumnName,
                                        predTgValue, pi, (long)SodaConstants.NO_LIMIT);
                                }

                                token.SetAsyncTaskProxy(task);
                                do { } while (task.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                token.SetAsyncTaskProxy(null);

                                // An analysis task returns its result directly. The comparer path
                                // joins, keeps the comparison and stores the new-model analysis as
                                // AnalysisResult.
                                if (task is AsyncAnalysisTaskWrapper)
                                {
                                    analysisRet = ((AsyncAnalysisTaskWrapper)task).GetAnalysisResult();
                                    core.AnalysisResult = analysisRet;
                                }
                                else if (comp != null)
                                {
                                    task.Join();

                                    var compRes = comp.GetComparationResult();
                                    core.AnalysisComparationResultWrapper = compRes;
                                    core.AnalysisResult = compRes.GetNewModelAnalysisResult();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            //アブソートを通知
                            if (mkinsCtx != null)
                            {
                                // An exception in any stage marks insight as abandoned before it
                                // propagates, so the summary is never saved from a broken run.
                                mkinsCtx.Abandoned = true;
                                Logger.Warn(string.Format("Making insight is abandoned by exception. type='{0}'", ex.GetType().FullName));
                            }

                            throw;
                        }
                        finally
                        {
                            // The insight task is always waited for once it exists, even after an
                            // exception or a cancellation, so it never outlives the evaluator.
                            if (mkinsCtx != null && insightTask != null)
                            {
                                try
                                {
                                    // Polls in two-second slices. A faulted or cancelled task
                                    // surfaces from Wait or Result as an AggregateException, which
                                    // is logged and swallowed so an insight failure never fails
                                    // training.
                                    do { } while (! insightTask.Wait(2000));
                                    var ret = insightTask.Result;
                                }
                                catch (AggregateException aex)
                                {
                                    var m = aex.Flatten().Message;
                                    Logger.Warn(string.Format("Exception from mkInsight : msg='{0}'", m));
                                }
                            }
                        }
                    }
                    //学習結果
                    this.LearningState = LearningState.Done;
                }
            }
            catch (SodaCoreException ce)
            {
                // Core errors are logged with their numeric code and rethrown. On every exit from
                // the try, the finally below registers null as the project's listener.
                int errtype = ce.ErrorCode;
                Logger.Error(string.Format("[Error] LearningEvaluatorMultiAnalyzeClassify ErrorCode = {0}", ce.ErrorCode));
                returnResult = GetSodaGuiResultFromSodaRet(errtype);

                throw;
            }
            finally
            {
                // 通知受信抑止のためnullで更新
                tm.Core.DataAnalyzerProject.RegisterNotificationListener(null);
            }

            // Success, unless a data check returned a failure earlier.
            return returnResult;
        }

        /// <summary>
        /// Multi-class pipeline with the same stage order as binary classification. Here the
        /// estimation config and the statistics take tgSrcStrColumnName as the second target
        /// argument, the model type is 2, evaluation stores a multi-class result without a target
        /// value, and advice and analysis get predTgValue.
        /// </summary>
        private SodaGuiResult LearningEvaluatorMultiClassify(Training tm, ColumnListWrapper columnList, IOperationToken token,
            out DateTime trainingStart, out DateTime trainingEnd, MkInsightRunCtx mkinsCtx = null)
        {
            SodaGuiResult returnResult = SodaGuiResult.Success;
            //初期化
            trainingStart = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);
            trainingEnd = trainingStart;
            ColumnListWrapper usedColumnList = columnList;

            try
            {
                SodaCoreWrapperUtility core = tm.Core;
                LearningConfigInfoWrapper cvInfo = tm.CvInfo;
                var async = core.DataAnalyzerProject.As<DataAnalyzerProjectAsyncWrapper>();

                //通知を購読してコンソールテキストを更新する
                NotificationSink.Subscribe(1);
                // Same handler as in the binary routine: one console line per notification,
                // republished together with the current LearningState.
                NotificationSink.CoreNotificationReceived += (NotificationWrapper notification) =>
                {
                    MessageNotificationWrapper message = notification.As<MessageNotificationWrapper>();
                    int messageId = message.GetMessageID();
                    int paramCount = message.GetParamCount();
                    List<MsgParamWrapper> paramList = new List<MsgParamWrapper>();
                    for (int paramIndex = 0; paramIndex < paramCount; paramIndex++)
                    {
                        paramList.Add(message.GetParamAt(paramIndex));
                    }

                    ConsoleText = ConsoleText + CreateConsoleText(paramList, messageId, tm) + "\r\n";

                    ConsoleObject consoleObject = default(ConsoleObject);
                    consoleObject.Text = ConsoleText;
                    consoleObject.state = this.LearningState;
                    ConsoleObj = consoleObject;
                };

                string trainDataPath = tm.TrainingDataPath;
                string targetColumnName = tm.PredictionTargetName;
                string evalDataPath = string.Empty;


                // As in the binary routine, the method returns E_Internal when there is no
                // evaluation path and none of combine, model update or range picking will supply
                // one.
                if (!string.IsNullOrEmpty(tm.EvalutionDataPath) || tm.IsUseDataCombine || tm.IsModelUpdateModel ||
                    tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                {
                    evalDataPath = tm.EvalutionDataPath;
                }
                else
                {
                    return SodaGuiResult.E_Internal;
                }


                //データ分析結果を格納する変数
                core.DataSetStatistics = null;

                // The shared results on the core are cleared first, so a failed run leaves no
                // stale model or result behind.
                core.LearningModelClassify = null;
                core.LearningModelRegression = null;

                core.ModelEvaluationResultMultiClassify = null;
                core.ModelEvaluationResultWithGraphPlots = null;
                core.ModelEvaluationResultRegression = null;
                core.AnalysisResult = null;

                //キャンセル確認。
                if (token.IsCancelRequested())
                {
                    Logger.Warn(string.Format("[Cancel] LearningEvaluatorMultiClassify Canceled. state={0}", LearningState));
                    token.ThrowIfCancelRequested();
                }

                //パスの保持用クラス
                PathStringWrapper pathTrainDataPath = core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                PathStringWrapper pathTestDataPath = core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                PathStringWrapper pathStatisticsPath = core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();

                //文字列の保持用クラス
                CoreStringWrapper targetStrColumnName = core.ClassFactory.CreateObject(typeof(CoreStringWrapper)).As<CoreStringWrapper>();
                CoreStringWrapper tgSrcStrColumnName = core.ClassFactory.CreateObject(typeof(CoreStringWrapper)).As<CoreStringWrapper>();
                CoreStringWrapper predTgValue = core.ClassFactory.CreateObject(typeof(CoreStringWrapper)).As<CoreStringWrapper>();

                pathTrainDataPath.SetStr(trainDataPath);
                targetStrColumnName.SetStr(targetColumnName);
                if (! string.IsNullOrEmpty(evalDataPath))
                {
                    pathTestDataPath.SetStr(evalDataPath);
                }

                TempTzMaintainerWrapper tempTzWrapper = null;
                if (tm.IsModelUpdateModel)
                {
                    tempTzWrapper = async.CreateTemporaryTimezoneMaintainer(tm.ModelUpdateOldTraining.UsingLeaningModel);
                    var tempTz = tempTzWrapper.GetTempTz();
                    tm.CvInfo.SetModelTimeZoneID(tempTz);
                }
                using (tempTzWrapper)
                {

                    if (!tm.IsUseDataCombine)
                    {
                        //モデル更新 or 指定範囲で分類の場合
                        if (tm.IsModelUpdateModel || tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                        {
                            // The muxer receives columns and target before the estimation context
                            // reads its input from it.
                            SettingMuxedProperty(tm, usedColumnList, targetStrColumnName);
                        }
                    }

                    DataAnalyzerProjectWrapper formal = core.DataAnalyzerProject;
                    if (formal != null)
                    {
                        using (ProcTimeEstmCtxWrapper ctx = formal.CreateProcTimeEstimationContext())
                        {
                            AsyncTimeEstimationTaskWrapper estimationTimerTask = null;

                            if (tm.IsUseDataCombine)
                            {
                                ctx.SetInputInfoWithJoinPreproc(core.DatasetPreprocWrap);
                                // In all three estimation branches the second target argument is
                                // tgSrcStrColumnName rather than a target value.
                                ctx.SetLearningConfig(LearnModelType.kType_MultiClassify, targetStrColumnName, tgSrcStrColumnName, cvInfo);
                            }
                            else if (tm.IsModelUpdateModel || tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                            {
                                ctx.SetInputInfoWithDataMuxer(core.DataSetMuxerWrap);
                                ctx.SetLearningConfig(LearnModelType.kType_MultiClassify, targetStrColumnName, tgSrcStrColumnName, cvInfo);
                            }
                            else
                            {
                                ctx.SetInputInfo(pathTrainDataPath, pathTestDataPath, usedColumnList);
                                ctx.SetLearningConfig(LearnModelType.kType_MultiClassify, targetStrColumnName, tgSrcStrColumnName, cvInfo);
                            }

                            estimationTimerTask = ctx.ExecEstimationAsync();
                            token.SetAsyncTaskProxy(estimationTimerTask);
                            do { } while (estimationTimerTask.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                            token.SetAsyncTaskProxy(null);

                            // Fills ProcessInfMap and appends the per-stage estimates, as in the
                            // binary routine.
                            ProcessInfMap = estimationTimerTask.GetProcessInfoMap();
                            List<long> lstKey = ProcessInfMap.GetChildKeyList().ToList();
                            var procStatus = ProcessInfMap.GetProcessStatus();
                            for (int i = 0; i < lstKey.Count; i++)
                            {
                                var info = ProcessInfMap.GetChildInfo(lstKey[i]);
                                EstimateProcessTime.Add(new Tuple<long, long>(lstKey[i], info.GetEstimatedProcessTime()));
                            }

                        }
                    }

                    //ステータスを更新
                    this.LearningState = LearningState.CalculateDataSetStat;

                    //キャンセル確認。
                    if (token.IsCancelRequested())
                    {
                        Logger.Warn(string.Format("[Cancel] LearningEvaluatorMultiClassify Canceled. state={0}", LearningState));
                        token.ThrowIfCancelRequested();
                    }

                    LearningStartDate = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);

                    if (tm.IsUseDataCombine)
                    {
                        //データコンバインの場合

                        //データセット再構成処理を実行する。
                        var pi = ProcessInfMap.GetChildInfo(8L);
                        // Data combine rebuilds joined files, column list and wrapped paths in the
                        // same sequence as the binary routine, using the child info under key 8.
                        this.BuildJoinedDataSet(tm, token, pi);

                        //結分析列リストを作成する
                        ColumnListWrapper usedColumnListNew = null;
                        if (tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                        {
                            this.SettingMuxedProperty(tm, null, null, true);
                            this.PrepareEvalRangeSelectDataSet(tm, token);

                            usedColumnListNew = this.CreateUsedColumnList(tm);
                            tm.SaveColumnSelectionInfo(usedColumnListNew);
                        }
                        else
                        {
                            usedColumnListNew = this.CreateUsedColumnList(tm);
                            tm.SaveColumnSelectionInfo(usedColumnListNew);

                            //学習情報、評価情報を整える
                            PrepareDataSetDataCombine(tm, token);
                        }

                        //学習、評価ファイルの利用可否を確認
                        returnResult = CheckDataFileAvailability(tm, tm.EvalutionDataPath, usedColumnListNew);
                        if (! returnResult.IsSucceeded())
                        {
                            return returnResult;
                        }

                        //結分析列リストをＤＡＡに設定する
                        usedColumnList = usedColumnListNew;

                        //分析に使うファイルを更新
                        pathTrainDataPath.SetStr(tm.TrainingDataPath);
                        if (! string.IsNullOrEmpty(tm.EvalutionDataPath))
                        {
                            pathTestDataPath.SetStr(tm.EvalutionDataPath);
                        }
                    }

                    if (tm.IsModelUpdateModel)
                    {
                        //モデル引き継ぎの場合

                        //データセット再構成処理を実行する。
                        var pi = this.ProcessInfMap.GetChildInfo(0L);
                        // The evaluation path was just set by the muxer build, so the
                        // PrepareDataSet call that follows changes tm only when cross-validation
                        // is on.
                        this.BuildMuxedDataSet(tm, pi);

                        //使用列情報を保存
                        tm.SaveColumnSelectionInfo(columnList);

                        //ＣＶの場合は学習、計算データの分割も行う
                        PrepareDataSet(tm, token);

                        //学習、評価ファイルの利用可否を確認
                        returnResult = CheckDataFileAvailability(tm, tm.EvalutionDataPath, columnList);
                        if (! returnResult.IsSucceeded())
                        {
                            return returnResult;
                        }

                        //分析に使うファイルを更新
                        usedColumnList = columnList;
                        pathTrainDataPath.SetStr(tm.TrainingDataPath);
                        if (! string.IsNullOrEmpty(tm.EvalutionDataPath))
                        {
                            pathTestDataPath.SetStr(tm.EvalutionDataPath);
                        }
                    }

                    // Range picking on its own is split and checked here, after estimation has
                    // read the muxer.
                    if (!tm.IsUseDataCombine && !tm.IsModelUpdateModel && tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                    {
                        PrepareEvalRangeSelectDataSet(tm, token);

                        tm.SaveColumnSelectionInfo(columnList);

                        //分析備具ファイルのチェック
                        returnResult = CheckDataFileAvailability(tm, tm.EvalutionDataPath, columnList);
                        if (! returnResult.IsSucceeded())
                        {
                            return returnResult;
                        }

                        usedColumnList = columnList;

                        pathTrainDataPath.SetStr(tm.TrainingDataPath);
                        if (! string.IsNullOrEmpty(tm.EvalutionDataPath))
                        {
                            pathTestDataPath.SetStr(tm.EvalutionDataPath);
                        }
                    }

                    if (mkinsCtx != null)
                    {
                        string origdata = string.IsNullOrEmpty(tm.OriginalTrainingDataPath) ? tm.TrainingDataPath
                            : tm.OriginalTrainingDataPath;
                        string target = targetStrColumnName.ToString();

                        mkinsCtx.SetDataFileInfo(origdata, target, usedColumnList);
                    }

                    // Insight runs alongside the remaining stages, and is waited for in the
                    // finally below.
                    using (var insightTask = mkinsCtx?.GenerateInsightAsync(token.GetCancelToken()))
                    {
                        try
                        {
                            if (async != null)
                            {
                                //データ統計計算を実行する
                                var pi = this.ProcessInfMap.GetChildInfo(0L);

                                using (CalcStatCtxWrapper ctx = formal.CreateCalcStatContext())
                                {
                                    // Statistics use model type 2 and take tgSrcStrColumnName as
                                    // the second argument of the target info.
                                    ctx.SetModelType(2);
                                    ctx.SetCalcConfig(usedColumnList, cvInfo);
                                    ctx.SetDataSetPath(pathTrainDataPath);
                                    ctx.SetTargetColumnInfo(targetStrColumnName, tgSrcStrColumnName);

                                    if (tm.IsModelUpdateModel)
                                    {
                                        ctx.SetUnknownTargetLabelSurveillance(tm.ModelUpdateOldTraining.UsingLeaningModel);
                                    }
                                    var calcStatTask = ctx.CalculateStatisticsAsync(pi);
                                    token.SetAsyncTaskProxy(calcStatTask);
                                    do { } while (calcStatTask.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                    token.SetAsyncTaskProxy(null);
                                    core.DataSetStatistics = calcStatTask.GetStatistics();
                                }
                            }

                            if (tm.IsUseDataCombine)
                            {
                                DataSetConcatInfoWrapper dataSetInfo = tm.Core.DatasetPreprocWrap.ExportBuildConfig();
                                core.DataSetStatistics.SetDataSetConcatInfo(dataSetInfo);
                            }

                            //ステータスを更新
                            this.LearningState = LearningState.Learning;

                            //キャンセル確認。
                            if (token.IsCancelRequested())
                            {
                                Logger.Warn(string.Format("[Cancel] LearningEvaluatorMultiClassify Canceled. state={0}", LearningState));
                                token.ThrowIfCancelRequested();
                            }

                            //学習・評価データの特徴チェック
                            if (async != null)
                            {
                                //評価データ
                                var checkTask = async.CheckCorrectDataAvailabilityAsync(pathTestDataPath, core.DataSetStatistics, 1);
                                token.SetAsyncTaskProxy(checkTask);
                                do { } while (checkTask.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut); ;
                                token.SetAsyncTaskProxy(null);
                                checkTask.Join();
                            }

                            //キャンセル確認。
                            if (token.IsCancelRequested())
                            {
                                Logger.Warn(string.Format("[Cancel] LearningEvaluatorMultiClassify Canceled. state={0}", LearningState));
                                token.ThrowIfCancelRequested();
                            }

                            //学習の実行
                            if (async != null)
                            {
                                var pi = ProcessInfMap.GetChildInfo(1L);

                                var start = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);

                                //学習実行
                                var learnTask = async.LearningClassifyAsync(pathTrainDataPath, pathStatisticsPath, core.DataSetStatistics, cvInfo, pi);
                                token.SetAsyncTaskProxy(learnTask);
                                do { } while (learnTask.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                token.SetAsyncTaskProxy(null);

                                var end = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);

                                trainingStart = start;
                                trainingEnd = end;

                                LearningModelWrapper modelWrap = learnTask.GetModel();
                                core.LearningModelClassify = modelWrap.As<LearningModelClassifyWrapper>();
                            }

                            tm.SubstituteStatAndLearningModelObject();

                            //ステータスを更新
                            this.LearningState = LearningState.Evaluator;

                            //キャンセル確認。
                            if (token.IsCancelRequested())
                            {
                                Logger.Warn(string.Format("[Cancel] LearningEvaluatorMultiClassify Canceled. state={0}", LearningState));
                                token.ThrowIfCancelRequested();
                            }

                            //モデル評価の実行
                            if (async != null)
                            {
                                var pi = ProcessInfMap.GetChildInfo(2L);

                                //出力パスを設定
                                PathStringWrapper pathEvalOutcome = core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                                string evalOutcomePath = Path.Combine(tm.TrainingPath, Properties.Resources.IDS_Evaluation_OutputFileName);
                                pathEvalOutcome.SetStr(evalOutcomePath);

                                AsyncApiTaskWrapper taskEvalTask = null;

                                ModelUpdateEvalRetComparerWrapper comp = null;

                                //評価結果を確認するプロセスの処理
                                if (tm.IsModelUpdateModel)
                                {
                                    // The comparison uses the old training's multi-class
                                    // evaluation result and tgSrcStrColumnName.
                                    var trainPre = tm.ModelUpdateOldTraining;

                                    //評価結果比較用をのインスタンスを生成
                                    comp = async.CreateModelUpdateEvalRetComparer();

                                    var UnknownTargetValuePolicy = PredictionConfigConstants.EvalRetDefault;
                                    var reasonCountLimit = SettingManager.PredictReasonCountLimit;

                                    taskEvalTask = comp.RunEvalCompareAsync(core.LearningModelClassify, trainPre.UsingLeaningModel, trainPre.Core.ModelEvaluationResultMultiClassify,
                                        pathTestDataPath, tgSrcStrColumnName, UnknownTargetValuePolicy, reasonCountLimit, OutputFileFormat.Default, pi,
                                        NotificationSink);
                                }
                                else
                                {
                                    // Plain multi-class evaluation takes no target-value argument,
                                    // unlike the binary call.
                                    taskEvalTask = async.EvaluatorMultiClassifyAsync(core.LearningModelClassify, pathTestDataPath, pathEvalOutcome,
                                        PredictionConfigConstants.EvalRetDefault, OutputFileFormat.Default, pi);
                                }

                                token.SetAsyncTaskProxy(taskEvalTask);
                                do { } while (taskEvalTask.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                token.SetAsyncTaskProxy(null);

                                // An evaluation task's result is converted to the multi-class
                                // wrapper, and stays null if the core returns none.
                                if (taskEvalTask is AsyncEvaluationTaskWrapper)
                                {
                                    ModelEvaluationResultMultiClassifyWrapper resultRet = null;

                                    ModelEvaluationResultWrapper result = ((AsyncEvaluationTaskWrapper)taskEvalTask).GetEvalResult();

                                    if (result != null)
                                    {
                                        resultRet = result.As<ModelEvaluationResultMultiClassifyWrapper>();
                                    }

                                    core.ModelEvaluationResultMultiClassify = resultRet;
                                }
                                else if (comp != null)
                                {
                                    taskEvalTask.Join();

                                    PathStringWrapper pathEvalWithReasonOutcome = PathStringWrapper.FromString(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_Evaluation_OutputFileName));
                                    PathStringWrapper pathTargetChangedPredRet = PathStringWrapper.FromString(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_Evaluation_OutputFileWithReasonName));
                                    PathStringWrapper pathCorrect2IncorrectPred = PathStringWrapper.FromString(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_MergedPredictResult_OutputFileName));
                                    PathStringWrapper pathErrorDetailViewFile = PathStringWrapper.FromString(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_CorrectToIncorrect_OutputFileName));
                                    PathStringWrapper pathComparisonPredResult = PathStringWrapper.FromString(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_CompareEvaluationResult_OutputFileName));
                                    comp.ExportMergedPredictResult(pathEvalWithReasonOutcome);

                                    //理由付き評価ファイル生成
                                    comp.ExportMergedPredictResultWithReason(pathTargetChangedPredRet);

                                    var compRet = comp.GetComparationResult();
                                    async.SaveEvluationResult(pathComparisonPredResult, compRet);

                                    core.ModelEvaluationResultMultiClassify = compRet.GetNewModelEvaluationResult()?.As<ModelEvaluationResultMultiClassifyWrapper>();
                                    core.ModelComparationResultWrapper = compRet;
                                }
                            }

                            if (async != null)
                            {
                                //アドバイスを生成する
                                var pi = ProcessInfMap.GetChildInfo(4L);

                                AdviceResultWrapper adviceRet = null;

                                // Advice receives predTgValue here, where the binary routine
                                // passes tgSrcStrColumnName.
                                var task = async.GenerateAdviceAsync(core.LearningModelClassify, predTgValue, pathTrainDataPath, pathTestDataPath,
                                    pathTestDataPath, pi);
                                token.SetAsyncTaskProxy(task);
                                do { } while (task.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                token.SetAsyncTaskProxy(null);

                                adviceRet = task.GetAdviceResult();
                                core.AdviceResult = adviceRet;
                            }

                            //ステータスを更新
                            this.LearningState = LearningState.Analysis;

                            if (async != null)
                            {
                                var pi = ProcessInfMap.GetChildInfo(3L);
                                AnalysisResultWrapper analysisRet = null;
                                AsyncApiTaskWrapper task = null;
                                ModelUpdateAnalysisRetComparerWrapper comp = null;
                                // The comparer receives predTgValue followed by
                                // tgSrcStrColumnName. Plain analysis receives predTgValue and
                                // null.
                                if (tm.IsModelUpdateModel)
                                {
                                    var trainPre = tm.ModelUpdateOldTraining;
                                    comp = async.CreateModelUpdateAnalysisRetComparer();
                                    task = comp.RunAnalysisCompareAsync(core.LearningModelClassify, trainPre.UsingLeaningModel, pathTestDataPath, predTgValue,
                                        tgSrcStrColumnName, (long)SodaConstants.NO_LIMIT, pi, NotificationSink);
                                }
                                else
                                {
                                    task = async.AnalyzeAsync(core.LearningModelClassify, pathTestDataPath, predTgValue, null, pi, (long)SodaConstants.NO_LIMIT);
                                }

                                token.SetAsyncTaskProxy(task);
                                do { } while (task.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                token.SetAsyncTaskProxy(null);

                                if (task is AsyncAnalysisTaskWrapper)
                                {
                                    analysisRet = ((AsyncAnalysisTaskWrapper)task).GetAnalysisResult();
                                    core.AnalysisResult = analysisRet;
                                }
                                else if (comp != null)
                                {
                                    task.Join();

                                    var compRes = comp.GetComparationResult();
                                    core.AnalysisComparationResultWrapper = compRes;
                                    core.AnalysisResult = compRes.GetNewModelAnalysisResult();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            //アブソートを通知
                            if (mkinsCtx != null)
                            {
                                mkinsCtx.Abandoned = true;
                                Logger.Warn(string.Format("Making insight is abandoned by exception. type='{0}'", ex.GetType().FullName));
                            }

                            throw;
                        }
                        finally
                        {
                            if (mkinsCtx != null && insightTask != null)
                            {
                                try
                                {
                                    do { } while (!insightTask.Wait(2000));
                                    var ret = insightTask.Result;
                                }
                                catch (AggregateException aex)
                                {
                                    var m = aex.Flatten().Message;
                                    Logger.Warn(string.Format("Exception from mkInsight : msg='{0}'", m));
                                }
                            }
                        }
                    }
                    //学習結果
                    this.LearningState = LearningState.Done;
                }
            }
            catch (SodaCoreException ce)
            {
                int errtype = ce.ErrorCode;
                Logger.Error(string.Format("[Error] LearningEvaluatorMultiClassify ErrorCode = {0}", ce.ErrorCode));
                returnResult = GetSodaGuiResultFromSodaRet(errtype);
                throw;
            }

            return returnResult;
        }

        /// <summary>
        /// Pipeline for both numerical and timeline prediction. isTimeLine switches files, column
        /// list, learning, evaluation, advice and analysis to their timeline forms. Numerical jobs
        /// follow the classification stage order and pass no target value.
        /// </summary>
        private SodaGuiResult LearningEvaluatorRegression(Training tm, ColumnListWrapper columnList, IOperationToken token,
            out DateTime trainingStart, out DateTime trainingEnd, MkInsightRunCtx mkinsCtx = null)
        {
            SodaGuiResult returnResult = SodaGuiResult.Success;
            //初期化
            trainingStart = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);
            trainingEnd = trainingStart;
            ColumnListWrapper usedColumnList = columnList;

            try
            {
                // Decided once from the prediction type. Every timeline-specific branch below
                // tests this flag.
                bool isTimeLine = tm.PredictionType == PredictionType.TimelinePrediction;
                SodaCoreWrapperUtility core = tm.Core;
                LearningConfigInfoWrapper cvInfo = tm.CvInfo;
                var async = core.DataAnalyzerProject.As<DataAnalyzerProjectAsyncWrapper>();

                //通知を購読してコンソールテキストを更新する
                NotificationSink.Subscribe(1);
                NotificationSink.CoreNotificationReceived += (NotificationWrapper notification) =>
                {
                    MessageNotificationWrapper message = notification.As<MessageNotificationWrapper>();
                    int messageId = message.GetMessageID();
                    int paramCount = message.GetParamCount();
                    List<MsgParamWrapper> paramList = new List<MsgParamWrapper>();
                    for (int paramIndex = 0; paramIndex < paramCount; paramIndex++)
                    {
                        paramList.Add(message.GetParamAt(paramIndex));
                    }

                    ConsoleText = ConsoleText + CreateConsoleText(paramList, messageId, tm) + "\r\n";

                    ConsoleObject consoleObject = default(ConsoleObject);
                    consoleObject.Text = ConsoleText;
                    consoleObject.state = this.LearningState;
                    ConsoleObj = consoleObject;
                };

                string trainDataPath = tm.TrainingDataPath;
                string targetColumnName = tm.PredictionTargetName;
                string evalDataPath = string.Empty;

                if (!string.IsNullOrEmpty(tm.EvalutionDataPath) || tm.IsUseDataCombine || tm.IsModelUpdateModel ||
                    tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                {
                    evalDataPath = tm.EvalutionDataPath;
                }
                else
                {
                    return SodaGuiResult.E_Internal;
                }

                //データ分析結果を格納する変数
                core.DataSetStatistics = null;

                core.LearningModelClassify = null;
                core.LearningModelRegression = null;

                core.ModelEvaluationResultMultiClassify = null;
                core.ModelEvaluationResultWithGraphPlots = null;
                core.ModelEvaluationResultRegression = null;
                core.AnalysisResult = null;

                //キャンセル確認。
                if (token.IsCancelRequested())
                {
                    Logger.Warn(string.Format("[Cancel] LearningEvaluatorRegression Canceled. state={0}", LearningState));
                    token.ThrowIfCancelRequested();
                }

                //パスの保持用クラス
                PathStringWrapper pathTrainDataPath = core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                PathStringWrapper pathTestDataPath = core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                CoreStringWrapper targetStrColumnName = core.ClassFactory.CreateObject(typeof(CoreStringWrapper)).As<CoreStringWrapper>();
                PathStringWrapper pathStatisticsPath = core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                CoreStringWrapper strTargetStr = core.ClassFactory.CreateObject(typeof(CoreStringWrapper)).As<CoreStringWrapper>();

                TempTzMaintainerWrapper tempTzWrapper = null;
                if (tm.IsModelUpdateModel)
                {
                    tempTzWrapper = async.CreateTemporaryTimezoneMaintainer(tm.ModelUpdateOldTraining.UsingLeaningModel);
                    var tempTz = tempTzWrapper.GetTempTz();
                    tm.CvInfo.SetModelTimeZoneID(tempTz);
                }
                using (tempTzWrapper)
                {
                    // Timeline jobs export their own timeline.csv and timeline_eval.csv into the
                    // training directory from the forecast-series info and point tm at them. The
                    // relation path is kept as OriginalTrainingDataPath.
                    if (isTimeLine)
                    {
                        string newTrainFileName = Path.Combine(tm.TrainingPath, "timeline.csv");
                        string newEvalFileName = Path.Combine(tm.TrainingPath, "timeline_eval.csv");

                        pathTrainDataPath.SetStr(newTrainFileName);
                        pathTestDataPath.SetStr(newEvalFileName);

                        //学習データ、評価データのファイルパスを置換 学習データには評価データからファイルパスをコピー
                        tm.OriginalTrainingDataPath = tm.RelationTrainingDataPath;
                        tm.TrainingDataPath = newTrainFileName;
                        tm.EvalutionDataPath = newEvalFileName;

                        // 時系列予測結果表示モデルの取得
                        if (core.TLForecastSeriesColumnInfoWrapper == null)
                        {
                            // timelineカラムリストの作成
                            if (core.TimelineColumnListWrapper == null)
                            {
                                // The timeline column list and the forecast-series info are
                                // created only while the core slot is null, and are reused by
                                // later runs as long as they stay set.
                                core.TimelineColumnListWrapper = core.CreateTimelineColumnList(core.TLAnalysisResult, usedColumnList);
                            }
                            string tlTgName = tm.TimelinePredSeriesName;
                            // The "no target" label from the resources is turned into an empty
                            // series name. Any other label is used as the series name unchanged.
                            var tgNameStr = Utility.SodaCoreWrapperUtility.ConvertCoreStringWrap(tlTgName.Equals(Properties.Resources.IDS_TimelineEdit_PredSeries_NoTarget) ? "" : tlTgName, core);
                            TLForecastSeriesColumnInfoWrapper forecastSeriesColumnInfo = core.TLAnalysisResult
                                .CreateForecastSeriesColumnInfo(core.TimelineColumnListWrapper, tgNameStr);
                            // Series statistics are prepared once, when the forecast-series info
                            // is created, before it is stored on the core.
                            forecastSeriesColumnInfo.PrepareSeriesStatistics();
                            core.TLForecastSeriesColumnInfoWrapper = forecastSeriesColumnInfo;
                        }

                        // 学習データ出力
                        core.TLForecastSeriesColumnInfoWrapper.ExportTimelineTrainingData(pathTrainDataPath, OutputFileFormat.CSV);
                        // 予測対象データ出力
                        core.TLForecastSeriesColumnInfoWrapper.ExportTimelineEvaluationData(pathTestDataPath, OutputFileFormat.CSV);

                    }
                    else
                    {
                        // Non-timeline jobs keep the training and evaluation paths read at the
                        // start of the method.
                        pathTrainDataPath.SetStr(trainDataPath);
                        if (! string.IsNullOrEmpty(evalDataPath))
                        {
                            pathTestDataPath.SetStr(evalDataPath);
                        }
                    }

                    // The target name is set after the timeline branch. The muxer setup and the
                    // estimation context below both read it.
                    targetStrColumnName.SetStr(targetColumnName);

                    if (!tm.IsUseDataCombine)
                    {
                        if (tm.IsModelUpdateModel || tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                        {
                            SettingMuxedProperty(tm, usedColumnList, targetStrColumnName);
                        }
                    }

                    DataAnalyzerProjectWrapper formal = core.DataAnalyzerProject;
                    if (formal != null)
                    {
                        using (ProcTimeEstmCtxWrapper ctx = formal.CreateProcTimeEstimationContext())
                        {
                            AsyncTimeEstimationTaskWrapper estimationTimerTask = null;

                            // Timeline estimation uses the exported timeline files, the timeline
                            // column list, the forecast-series info and the period range. The
                            // combine and muxer inputs are used only for non-timeline jobs.
                            if (isTimeLine)
                            {
                                ctx.SetInputInfo(pathTrainDataPath, pathTestDataPath, core.TimelineColumnListWrapper);
                                ctx.SetTimelineConfig(core.TLForecastSeriesColumnInfoWrapper, tm.TimelinePeriodFromValue, tm.TimelinePeriodToValue);
                                ctx.SetLearningConfig(LearnModelType.kType_TimeRegression, targetStrColumnName, null, cvInfo);
                            }
                            else
                            {
                                if (tm.IsUseDataCombine)
                                {
                                    ctx.SetInputInfoWithJoinPreproc(core.DatasetPreprocWrap);
                                    ctx.SetLearningConfig(LearnModelType.kType_Regression, targetStrColumnName, null, cvInfo);
                                }
                                else if (tm.IsModelUpdateModel || tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                                {
                                    ctx.SetInputInfoWithDataMuxer(core.DataSetMuxerWrap);
                                    ctx.SetLearningConfig(LearnModelType.kType_Regression, targetStrColumnName, null, cvInfo);
                                }
                                else
                                {
                                    ctx.SetInputInfo(pathTrainDataPath, pathTestDataPath, usedColumnList);
                                    ctx.SetLearningConfig(LearnModelType.kType_Regression, targetStrColumnName, null, cvInfo);
                                }
                            }

                            estimationTimerTask = ctx.ExecEstimationAsync();
                            token.SetAsyncTaskProxy(estimationTimerTask);
                            do { } while (estimationTimerTask.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                            token.SetAsyncTaskProxy(null);

                            ProcessInfMap = estimationTimerTask.GetProcessInfoMap();
                            List<long> lstKey = ProcessInfMap.GetChildKeyList().ToList();
                            var procStatus = ProcessInfMap.GetProcessStatus();
                            for (int i = 0; i < lstKey.Count; i++)
                            {
                                var info = ProcessInfMap.GetChildInfo(lstKey[i]);
                                EstimateProcessTime.Add(new Tuple<long, long>(lstKey[i], info.GetEstimatedProcessTime()));
                            }

                        }
                    }

                    //ステータスを更新
                    this.LearningState = LearningState.CalculateDataSetStat;

                    //キャンセル確認。
                    if (token.IsCancelRequested())
                    {
                        Logger.Warn(string.Format("[Cancel] LearningEvaluatorRegression Canceled. state={0}", LearningState));
                        token.ThrowIfCancelRequested();
                    }

                    LearningStartDate = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);

                    // Data combine runs the join, the column rebuild and the availability check
                    // here in the same sequence as the classification routines.
                    if (tm.IsUseDataCombine)
                    {
                        //データコンバインの場合

                        //データセット再構成処理を実行する。
                        var pi = ProcessInfMap.GetChildInfo(8L);
                        this.BuildJoinedDataSet(tm, token, pi);

                        //結分析列リストを作成する
                        ColumnListWrapper usedColumnListNew = null;
                        if (tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                        {
                            this.SettingMuxedProperty(tm, null, null, true);
                            this.PrepareEvalRangeSelectDataSet(tm, token);

                            usedColumnListNew = this.CreateUsedColumnList(tm);
                            tm.SaveColumnSelectionInfo(usedColumnListNew);
                        }
                        else
                        {
                            usedColumnListNew = this.CreateUsedColumnList(tm);
                            tm.SaveColumnSelectionInfo(usedColumnListNew);

                            //学習情報、評価情報を整える
                            PrepareDataSetDataCombine(tm, token);
                        }

                        //学習、評価ファイルの利用可否を確認
                        returnResult = CheckDataFileAvailability(tm, tm.EvalutionDataPath, usedColumnListNew);
                        if (! returnResult.IsSucceeded())
                        {
                            return returnResult;
                        }

                        //結分析列リストをＤＡＡに設定する
                        usedColumnList = usedColumnListNew;

                        //分析に使うファイルを更新
                        pathTrainDataPath.SetStr(tm.TrainingDataPath);
                        if (! string.IsNullOrEmpty(tm.EvalutionDataPath))
                        {
                            pathTestDataPath.SetStr(tm.EvalutionDataPath);
                        }
                    }

                    // After the muxer build, the PrepareDataSet call that follows changes tm only
                    // for timeline or cross-validation jobs; for timeline it points the evaluation
                    // path back at the training file.
                    if (tm.IsModelUpdateModel)
                    {
                        //モデル引き継ぎの場合

                        //データセット再構成処理を実行する。
                        var pi = this.ProcessInfMap.GetChildInfo(0L);
                        this.BuildMuxedDataSet(tm, pi);

                        //使用列情報を保存
                        tm.SaveColumnSelectionInfo(columnList);

                        //ＣＶの場合は学習、計算データの分割も行う
                        PrepareDataSet(tm, token);

                        //学習、評価ファイルの利用可否を確認
                        returnResult = CheckDataFileAvailability(tm, tm.EvalutionDataPath, columnList);
                        if (! returnResult.IsSucceeded())
                        {
                            return returnResult;
                        }

                        //分析に使うファイルを更新
                        usedColumnList = columnList;
                        pathTrainDataPath.SetStr(tm.TrainingDataPath);
                        if (! string.IsNullOrEmpty(tm.EvalutionDataPath))
                        {
                            pathTestDataPath.SetStr(tm.EvalutionDataPath);
                        }
                    }

                    if (!tm.IsUseDataCombine && !tm.IsModelUpdateModel && tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                    {
                        PrepareEvalRangeSelectDataSet(tm, token);

                        tm.SaveColumnSelectionInfo(columnList);

                        //分析備具ファイルのチェック
                        returnResult = CheckDataFileAvailability(tm, tm.EvalutionDataPath, columnList);
                        if (! returnResult.IsSucceeded())
                        {
                            return returnResult;
                        }

                        usedColumnList = columnList;

                        pathTrainDataPath.SetStr(tm.TrainingDataPath);
                        if (! string.IsNullOrEmpty(tm.EvalutionDataPath))
                        {
                            pathTestDataPath.SetStr(tm.EvalutionDataPath);
                        }
                    }

                    if (mkinsCtx != null)
                    {
                        // The bitwise OR evaluates both operands. Timeline always uses the current
                        // training file (timeline.csv), even when an original path was recorded,
                        // while other jobs prefer the recorded original.
                        string origdata = string.IsNullOrEmpty(tm.OriginalTrainingDataPath) | isTimeLine ? tm.TrainingDataPath
                            : tm.OriginalTrainingDataPath;
                        string target = targetStrColumnName.ToString();

                        mkinsCtx.SetDataFileInfo(origdata, target, usedColumnList);

                        // Timeline insight also receives the timeline analysis result and the
                        // forecast-series info.
                        if (isTimeLine)
                        {
                            var timelineResult = tm.Core.TLAnalysisResult;
                            var timelineSeriesInfo = tm.Core.TLForecastSeriesColumnInfoWrapper;

                            mkinsCtx.SetTimelineObjects(timelineResult, timelineSeriesInfo, false);
                        }
                    }

                    using (var insightTask = mkinsCtx?.GenerateInsightAsync(token.GetCancelToken()))
                    {
                        try
                        {
                            if (async != null)
                            {
                                //データ統計計算を実行する
                                var pi = ProcessInfMap.GetChildInfo(0L);

                                using (CalcStatCtxWrapper ctx = formal.CreateCalcStatContext())
                                {
                                    ctx.SetDataSetPath(pathTrainDataPath);
                                    ctx.SetTargetColumnInfo(targetStrColumnName, null);

                                    if (isTimeLine)
                                    {
                                        // Timeline statistics use model type 4 with the
                                        // forecast-series info and the timeline column list.
                                        // Numerical statistics use model type 3 with the working
                                        // columns, and with model update they also get the old
                                        // model.
                                        ctx.SetModelType(4);
                                        ctx.SetTLForecastSeriesColumnInfo(tm.Core.TLForecastSeriesColumnInfoWrapper);
                                        ctx.SetCalcConfig(tm.Core.TimelineColumnListWrapper, cvInfo);
                                    }
                                    else
                                    {
                                        ctx.SetCalcConfig(usedColumnList, cvInfo);

                                        ctx.SetModelType(3);

                                        if (tm.IsModelUpdateModel)
                                        {
                                            ctx.SetUnknownTargetLabelSurveillance(tm.ModelUpdateOldTraining.UsingLeaningModel);
                                        }
                                    }

                                    var calcStatTask = ctx.CalculateStatisticsAsync(pi);
                                    token.SetAsyncTaskProxy(calcStatTask);
                                    do { } while (calcStatTask.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                    token.SetAsyncTaskProxy(null);
                                    core.DataSetStatistics = calcStatTask.GetStatistics();
                                }
                            }

                            if (tm.IsUseDataCombine)
                            {
                                DataSetConcatInfoWrapper dataSetInfo = tm.Core.DatasetPreprocWrap.ExportBuildConfig();
                                core.DataSetStatistics.SetDataSetConcatInfo(dataSetInfo);
                            }

                            //ステータスを更新
                            this.LearningState = LearningState.Learning;

                            //キャンセル確認。
                            if (token.IsCancelRequested())
                            {
                                Logger.Warn(string.Format("[Cancel] LearningEvaluatorRegression Canceled. state={0}", LearningState));
                                token.ThrowIfCancelRequested();
                            }

                            if (async != null)
                            {
                                //確認
                                AsyncApiTaskWrapper check = null;
                                check = async.CheckCorrectDataAvailabilityAsync(pathTestDataPath, core.DataSetStatistics, 1);
                                token.SetAsyncTaskProxy(check);
                                do { } while (check.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                token.SetAsyncTaskProxy(null);
                                check.Join();
                            }

                            //キャンセル確認。
                            if (token.IsCancelRequested())
                            {
                                Logger.Warn(string.Format("[Cancel] LearningEvaluatorRegression Canceled. state={0}", LearningState));
                                token.ThrowIfCancelRequested();
                            }

                            //学習の実行
                            if (async != null)
                            {
                                var pi = ProcessInfMap.GetChildInfo(1L);

                                //学習実行
                                var start = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);

                                AsyncLearningTaskWrapper learnTask = null;
                                // Timeline learning adds the period range. The model is then
                                // stored in the timeline slot or the numerical slot accordingly.
                                if (isTimeLine)
                                {
                                    learnTask = async.LearningTimeRegressionAsync(pathTrainDataPath, pathStatisticsPath, core.DataSetStatistics,
                                        tm.TimelinePeriodFromValue, tm.TimelinePeriodToValue, cvInfo, pi);
                                }
                                else
                                {
                                    learnTask = async.LearningRegressionAsync(pathTrainDataPath, pathStatisticsPath, core.DataSetStatistics, cvInfo, pi);
                                }

                                token.SetAsyncTaskProxy(learnTask);
                                do { } while (learnTask.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                token.SetAsyncTaskProxy(null);

                                var end = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);

                                trainingStart = start;
                                trainingEnd = end;

                                LearningModelWrapper modelWrap = learnTask.GetModel();
                                if (isTimeLine)
                                {
                                    core.LearningModelTimeRegression = modelWrap.As<LearningModelTimeRegressionWrapper>();
                                }
                                else
                                {
                                    core.LearningModelRegression = modelWrap.As<LearningModelRegressionWrapper>();
                                }
                            }

                            tm.SubstituteStatAndLearningModelObject();

                            //ステータスを更新
                            this.LearningState = LearningState.Evaluator;

                            //キャンセル確認。
                            if (token.IsCancelRequested())
                            {
                                Logger.Warn(string.Format("[Cancel] LearningEvaluatorRegression Canceled. state={0}", LearningState));
                                token.ThrowIfCancelRequested();
                            }

                            //モデル評価の実行
                            if (async != null)
                            {
                                var pi = this.ProcessInfMap.GetChildInfo(2L);

                                AsyncApiTaskWrapper taskEvalTask = null;

                                //出力パスを設定
                                PathStringWrapper pathEvalOutcome = core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                                string evalOutcomePath = Path.Combine(tm.TrainingPath, Properties.Resources.IDS_Evaluation_OutputFileName);
                                pathEvalOutcome.SetStr(evalOutcomePath);

                                ModelUpdateEvalRetComparerWrapper comp = null;

                                // Timeline evaluation is chosen before the model-update test, so a
                                // timeline job never uses the comparer. The comparer receives an
                                // empty column-name string.
                                if (isTimeLine)
                                {
                                    taskEvalTask = async.EvaluatorTimeRegressionAsync(core.LearningModelTimeRegression, pathTestDataPath, pathEvalOutcome,
                                        PredictionConfigConstants.EvalRetDefault, OutputFileFormat.Default, pi);
                                }
                                else if (tm.IsModelUpdateModel)
                                {
                                    var trainPre = tm.ModelUpdateOldTraining;

                                    var tmpColName = CoreStringWrapper.FromString("");

                                    //評価結果比較用をのインスタンスを生成
                                    comp = async.CreateModelUpdateEvalRetComparer();

                                    var UnknownTargetValuePolicy = PredictionConfigConstants.EvalRetDefault;
                                    var reasonCountLimit = SettingManager.PredictReasonCountLimit;

                                    taskEvalTask = comp.RunEvalCompareAsync(core.LearningModelRegression, trainPre.UsingLeaningModel,
                                        trainPre.Core.ModelEvaluationResultRegression, pathTestDataPath, tmpColName, UnknownTargetValuePolicy,
                                        reasonCountLimit, OutputFileFormat.Default, pi, NotificationSink);
                                }
                                else
                                {
                                    taskEvalTask = async.EvaluatorRegressionAsync(core.LearningModelRegression, pathTestDataPath, pathEvalOutcome,
                                        PredictionConfigConstants.EvalRetDefault, OutputFileFormat.Default, pi);
                                }

                                token.SetAsyncTaskProxy(taskEvalTask);
                                do { } while (taskEvalTask.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                token.SetAsyncTaskProxy(null);

                                // Timeline results are read by casting the task directly. Other
                                // results are told apart by task type, as in the other routines.
                                if (isTimeLine)
                                {
                                    ModelEvaluationResultTimeRegressionWrapper resultRet = null;

                                    ModelEvaluationResultWrapper result = ((AsyncEvaluationTaskWrapper)taskEvalTask).GetEvalResult();

                                    if (result != null)
                                    {
                                        resultRet = result.As<ModelEvaluationResultTimeRegressionWrapper>();
                                    }

                                    core.ModelEvaluationResultTimeRegression = resultRet;
                                }
                                else if (taskEvalTask is AsyncEvaluationTaskWrapper)
                                {
                                    ModelEvaluationResultRegressionWrapper resultRet = null;

                                    ModelEvaluationResultWrapper result = ((AsyncEvaluationTaskWrapper)taskEvalTask).GetEvalResult();

                                    if (result != null)
                                    {
                                        resultRet = result.As<ModelEvaluationResultRegressionWrapper>();
                                    }

                                    core.ModelEvaluationResultRegression = resultRet;
                                }
                                else if (comp != null)
                                {
                                    taskEvalTask.Join();

                                    PathStringWrapper pathEvalWithReasonOutcome = PathStringWrapper.FromString(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_Evaluation_OutputFileName));
                                    PathStringWrapper pathPredictRetWithReason = PathStringWrapper.FromString(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_Evaluation_OutputFileWithReasonName));
                                    PathStringWrapper pathCorrect2IncorrectPred = PathStringWrapper.FromString(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_MergedPredictResult_OutputFileName));
                                    PathStringWrapper pathErrorDetailViewFile = PathStringWrapper.FromString(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_CorrectToIncorrect_OutputFileName));
                                    PathStringWrapper pathComparisonPredResult = PathStringWrapper.FromString(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_CompareEvaluationResult_OutputFileName));
                                    comp.ExportMergedPredictResult(pathEvalWithReasonOutcome);
                                    comp.ExportMergedPredictResultWithReason(pathPredictRetWithReason);

                                    var compRet = comp.GetComparationResult();
                                    async.SaveEvluationResult(pathComparisonPredResult, compRet);

                                    core.ModelEvaluationResultRegression = compRet.GetNewModelEvaluationResult()?.As<ModelEvaluationResultRegressionWrapper>();
                                    core.ModelComparationResultWrapper = compRet;
                                }
                            }

                            if (async != null)
                            {
                                //アドバイスを生成する
                                var pi = ProcessInfMap.GetChildInfo(4L);

                                AdviceResultWrapper adviceRet = null;

                                AsyncAdvisingTaskWrapper task;
                                // Advice uses the timeline or the numerical model, with
                                // strTargetStr as the target argument.
                                if (isTimeLine)
                                {
                                    task = async.GenerateAdviceAsync(core.LearningModelTimeRegression, strTargetStr, pathTrainDataPath, pathTestDataPath,
                                        pathTestDataPath, pi);
                                }
                                else
                                {
                                    task = async.GenerateAdviceAsync(core.LearningModelRegression, strTargetStr, pathTrainDataPath, pathTestDataPath,
                                        pathTestDataPath, pi);
                                }

                                token.SetAsyncTaskProxy(task);
                                do { } while (task.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                token.SetAsyncTaskProxy(null);

                                adviceRet = task.GetAdviceResult();
                                core.AdviceResult = adviceRet;

                            }

                            //ステータスを更新
                            this.LearningState = LearningState.Analysis;

                            if (async != null)
                            {
                                var pi = ProcessInfMap.GetChildInfo(3L);

                                AnalysisResultWrapper analysisRet = null;
                                AsyncApiTaskWrapper task = null;
                                ModelUpdateAnalysisRetComparerWrapper comp = null;
                                // Timeline again takes priority over model update. The comparer
                                // receives an empty source string, and plain analysis gets null.
                                if (isTimeLine)
                                {
                                    task = async.AnalyzeAsync(core.LearningModelTimeRegression, pathTestDataPath, strTargetStr,
                                        null, pi, (long)SodaConstants.NO_LIMIT);
                                }
                                else if (tm.IsModelUpdateModel)
                                {
                                    var trainPre = tm.ModelUpdateOldTraining;
                                    CoreStringWrapper tgSrc = CoreStringWrapper.FromString("");
                                    comp = async.CreateModelUpdateAnalysisRetComparer();
                                    task = comp.RunAnalysisCompareAsync(core.LearningModelRegression, trainPre.UsingLeaningModel, pathTestDataPath, strTargetStr,
                                        tgSrc, (long)SodaConstants.NO_LIMIT, pi, NotificationSink);
                                }
                                else
                                {
                                    task = async.AnalyzeAsync(core.LearningModelRegression, pathTestDataPath, strTargetStr, null, pi, (long)SodaConstants.NO_LIMIT);
                                }

                                token.SetAsyncTaskProxy(task);
                                do { } while (task.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                                token.SetAsyncTaskProxy(null);

                                if (task is AsyncAnalysisTaskWrapper)
                                {
                                    analysisRet = ((AsyncAnalysisTaskWrapper)task).GetAnalysisResult();
                                    core.AnalysisResult = analysisRet;
                                }
                                else if (comp != null)
                                {
                                    task.Join();

                                    var compRes = comp.GetComparationResult();
                                    core.AnalysisComparationResultWrapper = compRes;
                                    core.AnalysisResult = compRes.GetNewModelAnalysisResult();
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            //アブソートを通知
                            if (mkinsCtx != null)
                            {
                                mkinsCtx.Abandoned = true;
                                Logger.Warn(string.Format("Making insight is abandoned by exception. type='{0}'", ex.GetType().FullName));
                            }

                            throw;
                        }
                        finally
                        {
                            if (mkinsCtx != null && insightTask != null)
                            {
                                try
                                {
                                    do { } while (!insightTask.Wait(2000));
                                    var ret = insightTask.Result;
                                }
                                catch (AggregateException aex)
                                {
                                    var m = aex.Flatten().Message;
                                    Logger.Warn(string.Format("Exception from mkInsight : msg='{0}'", m));
                                }
                            }
                        }
                    }

                    //学習結果
                    this.LearningState = LearningState.Done;
                }
            }
            catch (SodaCoreException ce)
            {
                int errtype = ce.ErrorCode;
                Logger.Error(string.Format("[Error] LearningEvaluatorRegression ErrorCode = {0}", ce.ErrorCode));
                throw;
            }

            return returnResult;
        }

        /// <summary>
        /// データコンバイン用のデータ再構築処理を実行します。
        /// </summary>
        private void BuildJoinedDataSet(Training tm, IOperationToken token, ProcessInfoWrapper pi)
        {
            // Runs the join preprocessor, exports its outputs as CSV into the training directory,
            // points tm at them and reloads TrainingDatas. Any failure is rethrown to the calling
            // evaluator.
            try
            {
                var pp = tm.Core.DatasetPreprocWrap;

                var reduct = pp.GetExecFeatureSelect();

                // The join runs with CvInfo, the given process info and the listener, so its
                // progress messages become console lines.
                var task = pp.BuildJoinedDataSetAsync(tm.CvInfo, pi, NotificationSink); ;
                token.SetAsyncTaskProxy(task);
                do { } while (task.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
                token.SetAsyncTaskProxy(null);

                //キャンセル確認。
                if (token.IsCancelRequested())
                {
                    // A cancellation requested during the join is raised here, before any file is
                    // exported.
                    Logger.Warn(string.Format("[Cancel] LearningEvaluatorMultiAnalyzeClassify Canceled. state={0}", LearningState));
                    token.ThrowIfCancelRequested();
                }

                // The joined training set and the selection-applied training set are exported
                // under two resource-defined names in the training directory.
                string joinedDataPath = Path.Combine(tm.TrainingPath, Properties.Resources.IDS_DataCombin_LearnOutPutName);

                var joinedDataPathW = tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                joinedDataPathW.SetStr(joinedDataPath);

                pp.GetOutputTrainDataSet().Export(joinedDataPathW, OutputFileFormat.CSV);

                string targetDataPath = Path.Combine(tm.TrainingPath, Properties.Resources.IDS_DataCombine_AppliedTrainDataName);

                var joinedTargetDataPathW = tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                joinedTargetDataPathW.SetStr(targetDataPath);

                pp.GetSelectionAppliedTrainDataSet().Export(joinedTargetDataPathW, OutputFileFormat.CSV);

                // An evaluation file is exported and made the evaluation path when the user
                // specified an evaluation file or cross-validation is off. With CV and no
                // specified file, the evaluation path is left as it was.
                if (tm.IsSpecifiedEvaluationFile == true || tm.CvInfo.IsDoCV() == false)
                {
                    string joinedEvalPath = Path.Combine(tm.TrainingPath, Properties.Resources.IDS_DataCombin_EvalOutPutName);
                    var joinedEvalPathW = tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper)).As<PathStringWrapper>();
                    joinedEvalPathW.SetStr(joinedEvalPath);

                    pp.GetOutputEvalDataSet().Export(joinedEvalPathW, OutputFileFormat.CSV);

                    //evalの確定
                    tm.EvalutionDataPath = joinedEvalPath;
                }

                // DataCombineOutputLearnPath records the full joined file, not the
                // selection-applied one.
                tm.DataCombineOutputLearnPath = joinedDataPath;

                //アプライ済みの列リストを作成
                var usedColumnListForTrain = tm.Core.DataAnalyzerProject.CalcTrainColumnListForJoindData(pp);

                //学習データを読み込み
                tm.LoadTrainingDataForDataCombne(joinedDataPath, usedColumnListForTrain);

                //Featureセレクトに引っかかって一列もないものが作成されてないことを確認
                int check = 0;
                // Counts used columns and stops at two. For example, a single used column gives
                // check = 1 and the method throws; two or more end the loop with check = 2.
                foreach (TrainingData td in tm.TrainingDatas)
                {
                    if (td.IsUsed == true)
                    {
                        check += 1;
                        if (check >= 2)
                        {
                            break;
                        }
                    }
                }
                // Fewer than two used columns after the join aborts data combine with an
                // exception, which the evaluator turns into insight abandonment and a rethrow.
                if (check < 2)
                {
                    throw new Exception("not enough used column");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Makes sure the core has a muxer and sets its build properties for the current
        /// evaluation-data policy. Callers pass null columns and target to set only the policy, and
        /// isMuxerInit true to force a new muxer.
        /// </summary>
        void SettingMuxedProperty(Training tm, ColumnListWrapper usedColumnList, CoreStringWrapper targetColumnName, bool isMuxerInit = false)
        {
            try
            {
                // A new muxer is created when none exists or when reinitialisation is requested.
                // The slot is cleared first, then refilled by the core, and the muxer is
                // initialised from tm.TrainingDataPath with its other arguments null or 0.
                if (tm.Core.DataSetMuxerWrap == null || isMuxerInit)
                {
                    tm.Core.DataSetMuxerWrap = null;
                    tm.Core.CreateModelUpdateObj();
                    tm.Core.DataSetMuxerWrap.Initialize(PathStringWrapper.FromString(tm.TrainingDataPath), null, null, 0, null);
                }

                var dataSetMuxerWrapper = tm.Core.DataSetMuxerWrap;

                // Columns and target are applied only when a list is given. A target name that is
                // not in the list is skipped without an error.
                if (usedColumnList != null)
                {
                    dataSetMuxerWrapper.SetSelectedColumnList(usedColumnList);
                    var targetColumn = usedColumnList.GetByName(targetColumnName);
                    if (targetColumn != null)
                    {
                        dataSetMuxerWrapper.SetTargetColumn(targetColumn);
                    }
                }

                // A new property set is built on every call and handed to the muxer at the end.
                var prop = dataSetMuxerWrapper.CreatePropertySet();
                switch (tm.EvalDataPolisy)
                {
                    case DataProcPolicyIDs.UseCustomEvalData:
                        // Custom evaluation sets the policy id and the path only when a path
                        // exists. With an empty path the property set stays empty.
                        if (! string.IsNullOrEmpty(tm.EvalutionDataPath))
                        {
                            PathStringWrapper path = PathStringWrapper.FromString(tm.EvalutionDataPath);
                            prop.SetI32(CoreStringWrapper.FromString(PropertySetKeys.DataProcessPolicyID), (int)DataProcPolicyIDs.UseCustomEvalData);
                            prop.SetPath(CoreStringWrapper.FromString(PropertySetKeys.NewEvalDataPath), path);
                        }
                        break;
                    case DataProcPolicyIDs.RangePickingEvalData:
                        // Range picking always records the policy id and the judging column. The
                        // type of the threshold written below depends on the range type.
                        prop.SetI32(CoreStringWrapper.FromString(PropertySetKeys.DataProcessPolicyID), (int)DataProcPolicyIDs.RangePickingEvalData);
                        prop.SetStr(CoreStringWrapper.FromString(PropertySetKeys.ValueJudgingColumnName), CoreStringWrapper.FromString(tm.EvaluationRangeColumnname));
                        // For DATAORDER the threshold is written only when EvaluationRange holds a
                        // double; an int writes nothing. For other range types it is cast to long.
                        // For example, 0.8 boxed as a double is written as 0.8.
                        if (tm.EvaluationRangeType == TimeUnitType.DATAORDER)
                        {
                            if (!(tm.EvaluationRange is int))
                            {
                                if (tm.EvaluationRange is double)
                                {
                                    prop.SetDouble(CoreStringWrapper.FromString(PropertySetKeys.ValueJudgingThreshold), (Double)tm.EvaluationRange);
                                }
                            }
                        }
                        else
                        {
                            prop.SetI64(CoreStringWrapper.FromString(PropertySetKeys.ValueJudgingThreshold), (long)tm.EvaluationRange);
                        }
                        // When old learning data is reused and the old training also used range
                        // picking, its evaluation file is passed on, but only if it still exists
                        // on disk.
                        if (tm.IsUseOldLearningData == true)
                        {
                            var oldT = tm.ModelUpdateOldTraining;

                            if (oldT.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                            {
                                if (System.IO.File.Exists(oldT.EvalutionDataPath))
                                {
                                    prop.SetPath(CoreStringWrapper.FromString(PropertySetKeys.OldEvalDataPath), 
                                        PathStringWrapper.FromString(oldT.EvalutionDataPath));
                                }
                            }
                        }

                        if (tm.ModelUpdateOldTraining != null)
                        {
                            // If there is an old training whose range and column are set, its
                            // column and threshold are recorded as the assertion values. DATAORDER
                            // casts the threshold to double, other types to long.
                            if (tm.ModelUpdateOldTraining.EvaluationRange != null && tm.ModelUpdateOldTraining.EvaluationRangeColumnname != string.Empty)
                            {
                                var oldT = tm.ModelUpdateOldTraining;

                                //学習済みのモデルの評価データの条件を解析
                                prop.SetStr(CoreStringWrapper.FromString(PropertySetKeys.ValueJudgingColumnNameForAssert), CoreStringWrapper.FromString(oldT.EvaluationRangeColumnname));
                                if (oldT.EvaluationRangeType == TimeUnitType.DATAORDER)
                                {
                                    prop.SetDouble(CoreStringWrapper.FromString(PropertySetKeys.ValueJudgingThresholdForAssert), (Double)oldT.EvaluationRange);
                                }
                                else
                                {
                                    prop.SetI64(CoreStringWrapper.FromString(PropertySetKeys.ValueJudgingThresholdForAssert), (long)oldT.EvaluationRange);
                                }
                            }
                        }
                        break;
                    // Automatic picking sets only the policy id. A policy with no case here leaves
                    // the property set empty.
                    case DataProcPolicyIDs.AutoPickingEvalData:
                        prop.SetI32(CoreStringWrapper.FromString(PropertySetKeys.DataProcessPolicyID), (int)DataProcPolicyIDs.AutoPickingEvalData);
                        break;
                }

                dataSetMuxerWrapper.SetBuildPropertySet(prop);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds the muxed data synchronously, exports the training and evaluation sets as CSV
        /// into subfolders of the training directory, and stores their paths relative to that
        /// directory on tm.
        /// </summary>
        public void BuildMuxedDataSet(Training tm, ProcessInfoWrapper pi)
        {
            try
            {

                var dataSetMuxerWrapper = tm.Core.DataSetMuxerWrap;

                // The build runs synchronously with the given process info and is not handed to a
                // token.
                dataSetMuxerWrapper.BuildMuxedDataSet(pi);

                var trainDataset = dataSetMuxerWrapper.GetTrainDataSet();

                var newTrainDirPath = Path.Combine(tm.TrainingPath, Properties.Resources.IDS_ModelUpdate_LearnOutputPath);
                var newTrainFileName = Path.Combine(newTrainDirPath, Properties.Resources.IDS_ModelUpdate_LearnOurputFIleName);

                // CreateDirectory does nothing when the folder already exists, so a rerun writes
                // into the same folder.
                Directory.CreateDirectory(newTrainDirPath);

                //学習データをファイル書き出し
                ((ExportableDataSetWrapper)trainDataset).Export(PathStringWrapper.FromString(newTrainFileName), OutputFileFormat.CSV);

                // TrainingDataPath becomes the resource folder name plus the resource file name,
                // relative to the training directory. The file-info reads at the end of the method
                // are given these relative paths along with tm.
                var trainRelativePath = Path.Combine(Properties.Resources.IDS_ModelUpdate_LearnOutputPath, Properties.Resources.IDS_ModelUpdate_LearnOurputFIleName);
                //新しい学習データのパス部分を置き換え
                tm.TrainingDataPath = trainRelativePath;

                var evalDataset = dataSetMuxerWrapper.GetEvalDataSet();

                var newEvalDirPath = Path.Combine(tm.TrainingPath, Properties.Resources.IDS_ModelUpdate_EvalOutputPath);
                var newEvalFileName = Path.Combine(newEvalDirPath, Properties.Resources.IDS_ModelUpdate_EvalOurputFIleName);

                Directory.CreateDirectory(newEvalDirPath);

                var evalRelativePath = Path.Combine(Properties.Resources.IDS_ModelUpdate_EvalOutputPath, Properties.Resources.IDS_ModelUpdate_EvalOurputFIleName);

                //evalデータをファイル書き出
                ((ExportableDataSetWrapper)evalDataset).Export(PathStringWrapper.FromString(newEvalFileName), OutputFileFormat.CSV);

                //新しい評価データのパスを差し換え
                tm.EvalutionDataPath = evalRelativePath;

                // Range picking also exports the unextracted source set into its own folder. That
                // path is not stored on tm.
                if (tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                {
                    var sourceDataSet = dataSetMuxerWrapper.GetUnextractedSourceDataSet();

                    var sourceDataFileDirPath = Path.Combine(tm.TrainingPath, Properties.Resources.IDS_ModelUpdate_AllOutputPath);
                    var newSourceDataFilePath = Path.Combine(sourceDataFileDirPath, Properties.Resources.IDS_ModelUpdate_AllOutputFileName);

                    Directory.CreateDirectory(sourceDataFileDirPath);

                    ((ExportableDataSetWrapper)sourceDataSet).Export(PathStringWrapper.FromString(newSourceDataFilePath), OutputFileFormat.CSV);
                }

                //ファイルサイズ、行数、列数を学習データ、評価データに設定
                long fileSize;
                int columnCount, rowCount;

                // Size, column count and row count are refreshed for both sides from the newly
                // exported files.
                FileUtility.GetDataFileInfo(tm, tm.TrainingDataPath, out fileSize, out columnCount, out rowCount);
                tm.TrainingDataSize = fileSize;
                tm.TrainingDataColumnCount = columnCount;
                tm.TrainingDataRowCount = rowCount;

                FileUtility.GetDataFileInfo(tm, tm.EvalutionDataPath, out fileSize, out columnCount, out rowCount);
                tm.EvalutionDataSize = fileSize;
                tm.EvalutionDataColumnCount = columnCount;
                tm.EvalutionDataRowCount = rowCount;
            }
            catch (Exception ex)
            {
                // The message is logged and the exception is rethrown to the calling evaluator.
                Logger.Error(string.Format("[Error] BuildMuxedDataSet ErrorCode = {0}", ex.Message));
                throw ex;
            }
        }

        public long GetNowlearningRemainingTime()
        {
            // Sums the estimated time of every child in ProcessInfMap, as stored by the last
            // estimation stage. Returns 0 before any estimation.
            long restTime = 0;
            if (this.ProcessInfMap == null)
            {
                return restTime;
            }

            List<long> lstKey = ProcessInfMap.GetChildKeyList().ToList();
            for (int i = 0; i < lstKey.Count; i++)
            {
                long time = ProcessInfMap.GetChildInfo(lstKey[i]).GetEstimatedProcessTime();
                // Each child counts as at least 1000. For example, estimates of 200, 5000 and 0
                // give 1000 + 5000 + 1000 = 7000.
                if (time < 1000) { time = 1000; }
                restTime += time;
            }
            return restTime;
        }
        /// <summary>
        /// Maps a core message id to a resource format string and fills it with the message
        /// parameters. Ids 107, 110 and 119 also record a selected model id, and any id without a
        /// case returns an empty string.
        /// </summary>
        string CreateConsoleText(List<MsgParamWrapper> msgParamList, int messageID, Training tm)
        {
            string consoleText = string.Empty;

            switch (messageID)
            {
                //分類学習開始通知
                case 95:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_ClassificationStart);
                    break;
                //回帰学習開始通知
                case 96:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_RegressionStart);
                    break;
                //時系列学習開始通知
                case 97:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_TimeLineRegressionStart);
                    break;
                //サブ学習開始通知
                case 103:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_SubLearningStart);
                    break;
                //サブ学習終了通知
                case 104:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_SubLearningFinish);
                    break;
                //データ分割開始通知
                case 201:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataSplitStart);
                    break;
                //データ分割終了通知
                case 202:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataSplitFinish);
                    break;
                //処理時間推定開始通知
                case 301:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_TimeEstimationStart);
                    break;
                //処理時間推定終了通知
                case 302:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_TimeEstimationFinish);
                    break;
                //データ分割CV情報通知
                case 304:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataSplitCVInfo);
                    break;
                //データ分割CV数通知
                case 305:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataSplitCVNumberInfo);
                    break;
                //特徴ベクトル作成開始通知
                case 401:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_FeatureVectorCreationStart);
                    break;
                //特徴ベクトル作成終了通知
                case 402:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_FeatureVectorCreationFinish);
                    break;
                //時刻特徴生成列名通知
                case 410:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_CreateAddicionalTimeFeatureColumn);
                    break;
                //目的変数特徴列名通知
                case 413:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_CreateAddicionalTargetFeatureColumn);
                    break;
                //時刻特徴生成開始通知（与えられた時刻列からx列獲得）
                case 411:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_CreateAddicionalTimeFeatureStart);
                    break;
                //時刻特徴生成終了通知（x列獲得）
                case 412:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_CreateAddicionalTimeFeatureStart);
                    break;
                //目的変数特徴生成開始通知
                case 414:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_CreateAddicionalTargetFeatureStart);
                    break;
                //目的変数特徴生成終了通知
                case 415:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_CreateAddicionalTargetFeatureFinish);
                    break;
                //目的変数列名通知
                case 403:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_TargetColumnName);
                    break;
                //時系列予測における予測対象の時系列列名通知
                case 404:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_TimeLineColumnName);
                    break;
                //時系列予測における予測対象の時系列列名の系列名通知
                case 406:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_ForecastSeriesColumnName);
                    break;
                //カラムごとの統計情報取得通知
                case 407:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_ColumnStatInfo);
                    break;
                //特徴ベクトル作成通知
                case 408:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_FeatureVectorCration);
                    break;
                //特徴ベクトル統合通知
                case 409:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataTotalNum);
                    break;

                //MSG_ID_module_TRAIN_NN_START_FIRST
                case 100:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_FirstNNModelLearningStart);
                    break;
                //NN学習開始通知
                case 105:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_NNModelLearningStart);
                    break;
                //NN学習終了通知
                case 106:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_NNModelLearningFinish);
                    break;
                //予測する時系列用モデルのNN学習開始通知
                case 120:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_NNTimeModelLearningStart);
                    break;
                //予測する時系列用モデルのNN学習終了通知
                case 121:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_NNTimeModelLearningFinish);
                    break;
                //予測する時系列用モデルのXGB学習時間超過通知
                case 122:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_TimeXGBLongLearningTimeNotification);
                    break;
                //XGBパラメータ探索へ移行通知
                case 123:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_SearchTimeXGBCrossValidation);
                    break;
                //NN採用モデルID通知
                case 107:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_NNModelSelected);
                    // The first parameter's string becomes MsgNNSelectedId. Each later 107 message
                    // overwrites it.
                    MsgNNSelectedId = msgParamList.FirstOrDefault().GetString();
                    break;
                //MSG_ID_module_TRAIN_XGBOOST_START_FIRST
                case 99:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_FirstXGBModelLearningStart);
                    break;
                //MSG_ID_module_TIME_TRAIN_XGBOOST_START_FIRST
                case 101:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_FirstTimeXGBModelLearningStart);
                    break;
                //XGBoost学習開始通知
                case 108:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_XGBModelLearningStart);
                    break;
                //XGBoost学習終了通知
                case 109:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_XGBModelLearningFinish);
                    break;
                //XGBoost採用モデルID通知
                case 110:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_XGBModelSelected);
                    // The first parameter's string becomes MsgXGBSelectedId. A later 110 message,
                    // or a qualifying 119 message, overwrites it.
                    MsgXGBSelectedId = msgParamList.FirstOrDefault().GetString();
                    break;
                //予測する時系列用モデルのXGB学習開始通知
                case 114:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_TimeXGBModelLearningStart);
                    break;
                //予測する時系列用モデルのXGB学習終了通知
                case 115:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_TimeXGBModelLearningFinish);
                    break;
                //予測する時系列用モデルのXGB採用モデルID通知
                case 116:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_TimeXGBModelSelected);
                    break;
                //MSG_ID_module_TRAIN_LINEAR_START_FIRST
                case 98:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_FirstLinearModelLearningStart);
                    break;
                //線形モデル学習開始通知
                case 111:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_LinearModelLearningStart);
                    break;
                //線形モデル学習終了通知
                case 112:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_LinearModelLearningFinish);
                    break;
                //線形モデル採用モデルID通知
                case 113:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_LinearModelSelected);
                    break;
                //評価処理開始通知
                case 501:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_EvaluationStart);
                    break;
                //評価処理終了通知
                case 502:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_EvaluationFinish);
                    break;
                //時系列予測実行通知
                case 507:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_EvaluationForecastTimingStart);
                    break;
                //予測する時系列用モデル処理状況通知
                case 119:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_TimeModelProgressRatio);
                    //"100"も来るので最後の"XGBの場合でテキスト出力後にセット
                    if (msgParamList.FirstOrDefault().GetString() == "100" && msgParamList.Count == 2)
                    {
                        MsgXGBSelectedId = msgParamList.LastOrDefault().GetString();
                    }
                    break;
                //採用分析結果取得通知
                case 503:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_AnalysisStart);
                    break;
                //分析実行通知
                case 504:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_AnalysisFinish);
                    break;
                //AnalysisResultを受けてのアドバイス通知
                case 505:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_AdviceCreationStart);
                    break;
                //アドバイス実行通知
                case 506:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_AdviceCreationFinish);
                    break;
                //MSG_ID_module_TRAIN_LEARNING_START
                case 601:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_LearningStart);
                    break;
                //MSG_ID_module_TRAIN_LEARNING_END
                case 602:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_LearningFinish);
                    break;
                //MSG_ID_DATASPLIT_CV_ID
                case 306:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataSplitCVIDInfo);
                    break;
                //MSG_ID_DATASPLIT_ALLDATA
                case 307:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataSplitAllDataInfo);
                    break;
                // 時刻ベースの分割が行われた場合
                case 310:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataTimeBasedSplitInfo);
                    break;
                // 時刻ベースでの分割でデータが未分割であった場合
                case 311:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_TimeAllDataInfo);
                    break;
                //評価データが正しくセットされたことの通知
                case 308:
                    // 308 chooses between two texts: the evaluation-file text when no original
                    // path was recorded, and the split-info text when a split or other preparation
                    // recorded one.
                    consoleText = string.IsNullOrEmpty(tm.OriginalTrainingDataPath) ? MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataEvaluationFileSet)
                        : MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataSplitInfo);
                    break;
                //学習データ量が多いことによる自動分割の通知（この通知は「発生した場合のみ通知する」で、通知がありえる）
                case 309:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataLargeSizeInfo);
                    break;
                case 703:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TimeXGBModelLearningSuccess);
                    break;
                case 704:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TimeXGBModelLearningFailed);
                    break;
                //データコンバイン時間測定　処理開始通知
                case 801:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataConcatEstimationStart);
                    break;
                //データコンバイン時間測定　処理終了通知
                case 802:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataConcatEstimationFinish);
                    break;
                //データコンバインカラム統計計算開始
                case 811:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataConcatCalcStatStart);
                    break;
                //データコンバインカラム統計計算終了
                case 812:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataConcatCalcStatFinish);
                    break;
                //データコンバイン　テーブル結合開始
                case 813:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataConcatJoinTablesStart);
                    break;
                //データコンバイン　テーブル結合終了
                case 814:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataConcatJoinTablesFinish);
                    break;
                //データコンバインフィチャーセレクト開始
                case 815:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataConcatFeatureSelectStart);
                    break;
                //データコンバインフィチャーセレクト終了
                case 816:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataConcatFeatureSelectFinish);
                    break;
                //データコンバイン選択済みデータのファイルの作成開始
                case 817:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataConcatMakeSelectedDataStart);
                    break;
                //データコンバイン選択済みデータのファイルの作成終了
                case 818:
                    consoleText = MakeConsoleText(msgParamList, Properties.Resources.IDS_TrainingConsoleText_DataConcatMakeSelectedDataFinish);
                    break;
            }

            // Empty when the id has no case. The handler still appends it followed by a line
            // break.
            return consoleText;
        }
        /// <summary>
        /// Fills the format with up to five parameters, in order, through string.Format, which
        /// formats each wrapper with its ToString. With six or more parameters no case matches and
        /// the result is empty. For example, the format "{0}/{1}" with two parameters whose
        /// ToString gives 3 and 10 produces "3/10".
        /// </summary>
        string MakeConsoleText(List<MsgParamWrapper> msgParamList, string TrainingConsoleText)
        {
            string makeText = string.Empty;
            int count = msgParamList.Count();
            switch (count)
            {
                case 0:
                    // Even with no parameters the format goes through string.Format, so doubled
                    // braces collapse to single ones, and a placeholder makes string.Format throw
                    // FormatException.
                    makeText = string.Format(TrainingConsoleText);
                    break;
                case 1:
                    MsgParamWrapper onlyParam = msgParamList.FirstOrDefault();
                    makeText = string.Format(TrainingConsoleText, onlyParam);
                    break;
                case 2:
                    MsgParamWrapper firstOfTwo = msgParamList.FirstOrDefault();
                    MsgParamWrapper lastOfTwo = msgParamList.LastOrDefault();
                    makeText = string.Format(TrainingConsoleText, firstOfTwo, lastOfTwo);
                    break;
                case 3:
                    MsgParamWrapper firstOfThree = msgParamList.FirstOrDefault();
                    // Middle elements are read by index. FirstOrDefault and LastOrDefault return
                    // the first and last elements for these counts, so argument order matches
                    // parameter order.
                    MsgParamWrapper secondOfThree = msgParamList[1];
                    MsgParamWrapper lastOfThree = msgParamList.LastOrDefault();
                    makeText = string.Format(TrainingConsoleText, firstOfThree, secondOfThree, lastOfThree);
                    break;
                case 4:
                    MsgParamWrapper firstOfFour = msgParamList.FirstOrDefault();
                    MsgParamWrapper secondOfFour = msgParamList[1];
                    MsgParamWrapper thirdOfFour = msgParamList[2];
                    MsgParamWrapper lastOfFour = msgParamList.LastOrDefault();
                    makeText = string.Format(TrainingConsoleText, firstOfFour, secondOfFour, thirdOfFour, lastOfFour);
                    break;
                case 5:
                    MsgParamWrapper firstOfFive = msgParamList.FirstOrDefault();
                    MsgParamWrapper secondOfFive = msgParamList[1];
                    MsgParamWrapper thirdOfFive = msgParamList[2];
                    MsgParamWrapper fourthOfFive = msgParamList[3];
                    MsgParamWrapper lastOfFive = msgParamList.LastOrDefault();
                    makeText = string.Format(TrainingConsoleText, firstOfFive, secondOfFive, thirdOfFive, fourthOfFive, lastOfFive);
                    break;
            }
            return makeText;
        }
    }
}
