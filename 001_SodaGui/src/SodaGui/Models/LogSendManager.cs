/*
 * Collects usage telemetry and sends it to Application Insights, and also writes each page view,
 * custom event and exception as one row of a daily local CSV file. The static constructor reads
 * the OS caption and machine model through WMI. It builds three TelemetryClient instances on one
 * configuration: usage, feedback and questionnaire. It also pre-registers every usage key with the
 * NoValue placeholder. Callers store values through SetLogElement or the Set/Clear helpers, which
 * write the usage client's global properties and, for numeric keys, MetricsDic. The Track methods
 * then send whatever state is current, and values stay in place until they are overwritten or
 * cleared.
 */
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SodaCoreWrapper;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Text;
using System.Windows;

namespace SodaGui.Models
{
    /// <summary>
    /// A static class, so every caller on every thread works on the same three clients, the same
    /// global property dictionaries and the same MetricsDic. A value set by one screen is therefore
    /// sent with the events of every later screen until some Clear method or another SetLogElement
    /// call replaces it.
    /// </summary>
    public static class LogSendManager
    {
        /// <summary>
        /// These two texts are the only values that SetTimelineLogInfo writes to the
        /// TimeSeriesLagFeatureSelectMode key. Individual is used when the model's individual input
        /// column list has entries, and Auto when the list exists but is empty. A null list leaves
        /// the field unchanged.
        /// </summary>
        public static readonly string LagFeatureSelectModeAutoText = "Auto";
        public static readonly string LagFeatureSelectModeIndividualText = "Individual";

        /// <summary>
        /// Usage client. It carries the session id, the user id, the long list of pre-registered
        /// global properties and, through the Track calls, MetricsDic. WriteLocalLog reads its
        /// context back to build every CSV row, so the local file reflects exactly what this client
        /// holds at that moment.
        /// </summary>
        private static readonly TelemetryClient tc;
        /// <summary>
        /// Feedback client with its own context, so a feedback event carries only FeedbackMsg, the
        /// app version keys, the user id and the device fields. None of the usage properties pile
        /// onto it.
        /// </summary>
        private static readonly TelemetryClient feedbackTC;
        /// <summary>
        /// Questionnaire client, also used by TrackCreateSlideFeedback. The two methods that send
        /// through it switch its global properties between the questionnaire keys and the
        /// slide-feedback keys before each event.
        /// </summary>
        private static readonly TelemetryClient questionnaireTC;
        /// <summary>
        /// Computed once in the static constructor from the date at start-up. A process that keeps
        /// running past midnight therefore goes on appending to the start-up day's file.
        /// </summary>
        private static string localLogFilePath = string.Empty;
        /// <summary>
        /// Byte budget used by CanSendableByteCounts. TryConcatTextForLog refuses any append that
        /// would push a string past it: a string already measuring 8000 bytes accepts a segment
        /// that brings it to exactly 8192 but rejects one byte more.
        /// </summary>
        private static readonly int MaxLength = 8192;

        /// <summary>
        /// One-shot suppression flag. While it is true, the next TrackPageView sends nothing,
        /// writes no CSV row and resets it to false. Setting it therefore skips exactly one page
        /// view.
        /// </summary>
        public static bool IsStopSendPageView { get; set; }
        /// <summary>
        /// The same one-shot rule for TrackEvent: the next non-null custom event is dropped both
        /// remotely and locally, and the flag is cleared. TrackInsightLog sends through TrackEvent,
        /// so it can be the call that gets swallowed.
        /// </summary>
        public static bool IsStopSendCustomEvent { get; set; }
        /// <summary>
        /// Numeric companions of selected properties, keyed by the same resource key strings as the
        /// global properties. The whole dictionary goes out as the metrics of every page view,
        /// event and exception. An entry appears when its key is first set through SetLogElement,
        /// changes on later numeric values and disappears when a later value fails to parse.
        /// </summary>
        public static Dictionary<string, double> MetricsDic { get; private set; }
        /// <summary>
        /// Reference point for GetSessionTime. Callers assign it; until then it holds DateTime's
        /// default value. It has to be set before the first tracked item for SessionTimeMsec to
        /// mean elapsed session time.
        /// </summary>
        public static DateTime SessionStartTime { get; set; }

        /// <summary>
        /// Runs once, before the first member of the class is used. It collects device data,
        /// creates today's CSV file with its header, builds the three clients and registers every
        /// global key with the NoValue placeholder, so each event carries the full key set and
        /// WriteLocalLog finds the keys it reads. The GlobalProperties Add call throws on a
        /// duplicate key. A key added twice here would therefore abort type initialization, and
        /// every later use of the class would throw TypeInitializationException.
        /// </summary>
        static LogSendManager()
        {
            //  プロセスの情報を取得
            string osVersion = string.Empty;
            string pcModel = string.Empty;

            // WMI が使えない環境 (Windows 以外) では OS・機種名を空のままにする
            try
            {
            // Win32_OperatingSystem usually returns one instance. If several come back, each
            // iteration overwrites osVersion, so the last instance's Caption and Version are the
            // ones formatted in.
            using (var csObject = new ManagementClass("Win32_OperatingSystem").GetInstances())
            {
                foreach (ManagementObject manObject in csObject)
                {
                    // Caption and Version are combined through a format resource. The same text
                    // later becomes the OperatingSystem device field of all three clients.
                    osVersion = string.Format(Properties.Resources.IDS_LogInfo_OSVersion_Format, manObject["Caption"].ToString(), manObject["Version"].ToString());
                }
            }

            using (var searcher = new ManagementObjectSearcher())
            {
                // The product record supplies the model name. As with the OS query, the last
                // returned item wins, and each item is disposed as soon as its Name has been read.
                searcher.Query.QueryString = "SELECT * FROM Win32_ComputerSystemProduct";
                using (var manObj = searcher.Get())
                {
                    foreach (var item in manObj)
                    {
                        pcModel = item.Properties["Name"].Value.ToString();
                        item.Dispose();
                    }
                }
            }
            }
            catch (Exception ex) when (ex is NotImplementedException || ex is PlatformNotSupportedException || ex is ManagementException)
            {
                // Only these three exception types are absorbed; osVersion and pcModel then stay
                // empty and the clients get empty device fields. Any other exception type leaves
                // the constructor and stops the class from initializing.
                Logger.Warn(string.Format("[Warn] LogSendManager WMI ErrorMessage = {0}", ex.Message));
            }

            IsStopSendCustomEvent = false;
            IsStopSendPageView = false;
            // MetricsDic starts empty. The first events of a session carry only SessionTimeMsec,
            // which the Track methods store just before sending, until other numeric keys are set.
            MetricsDic = new Dictionary<string, double>();

            // Path of the daily file: the working base directory, a Log subfolder and the usage
            // file prefix followed by a yyyyMMdd stamp of the converted current time.
            // CreateLocalLog trims old files using the same folder and prefix.
            localLogFilePath = Path.Combine(
                    FileUtility.GetWorkingBaseDirectory(),
                    "Log",
                    string.Format("PredictionOne_usage_{0}.csv", DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now).ToString("yyyyMMdd")));
            //  書き込み先のログファイルは起動時点のものが存在しなければ旧バージョンのものを起動される可能性があるため、起動チェックした時点で作成する
            CreateLocalLog(localLogFilePath);

            //  コンフィグからKeyを取得
            string connectionStr = FileUtility.GetConfigValue(Properties.Resources.IDS_PredaConfig_Key_ConnectionString, Path.Combine(FileUtility.GetApplicationDirectory(), Properties.Resources.IDS_PredaConfig_FileName));

            // One configuration is shared by the three clients, so they all send with the
            // connection string read from the config file in the application directory. Only their
            // contexts differ.
            var configuration = new TelemetryConfiguration() { ConnectionString = connectionStr };

            tc = new TelemetryClient(configuration);

            // The feedback client gets FeedbackMsg pre-registered with the placeholder, so
            // TrackFeedback can replace it with the indexer on every call.
            feedbackTC = new TelemetryClient(configuration);
            //  各フィードバックでRoleInstanceがnullになるとトラブルシュートで報告されたため、fieldを軽量化するのではなく、空文字を設定
            feedbackTC.Context.Cloud.RoleInstance = " ";
            //  フィードバック画面から呼び出されるタイミングのため、デフォルト値を設定
            feedbackTC.Context.GlobalProperties.Add("FeedbackMsg", Properties.Resources.IDS_LogSend_NoValue);
            //  デバイスの情報を設定
            feedbackTC.Context.Device.OperatingSystem = osVersion;
            feedbackTC.Context.Device.Model = pcModel;

            // The questionnaire client starts with the five questionnaire keys registered further
            // down. TrackCreateSlideFeedback removes them before its own events, and
            // TrackQuestionnaire's indexer writes recreate them.
            questionnaireTC = new TelemetryClient(configuration);
            //  各フィードバックでRoleInstanceがnullになるとトラブルシュートで報告されたため、fieldを軽量化するのではなく、空文字を設定
            questionnaireTC.Context.Cloud.RoleInstance = " ";
            //  デバイスの情報を設定
            questionnaireTC.Context.Device.OperatingSystem = osVersion;
            questionnaireTC.Context.Device.Model = pcModel;

            //  デバイスの情報を設定
            tc.Context.Device.OperatingSystem = osVersion;
            tc.Context.Device.Model = pcModel;

            //  セッションIDを発行(起動毎の一意のID)
            tc.Context.Session.Id = Guid.NewGuid().ToString();
            //  各ログでRoleInstanceがnullになるとトラブルシュートで報告されたため、fieldを軽量化するのではなく、空文字を設定
            tc.Context.Cloud.RoleInstance = " ";

            //  GlobalProperty
            //  AppFileName
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_AppFileName, Properties.Resources.IDS_LogSend_NoValue);
            //  AppVersion
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_AppVersion, Properties.Resources.IDS_LogSend_NoValue);
            //  AppVersionType
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_AppVersionType, Properties.Resources.IDS_LogSend_NoValue);
            //  LicenseEndDate
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_LicenseEndDate, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalDataFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalDataFlag, Properties.Resources.IDS_LogSend_NoValue);
            //  CVFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_CVFlag, Properties.Resources.IDS_LogSend_NoValue);
            //  ImbalancedFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_ImbalancedFlag, Properties.Resources.IDS_LogSend_NoValue);
            //  SampleDatasetFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_SampleDatasetFlag, Properties.Resources.IDS_LogSend_NoValue);
            //  KeyColumnChangeFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_KeyColumnChangeFlag, Properties.Resources.IDS_LogSend_NoValue);
            //  ExcecFeatureSelectFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_ExcecFeatureSelectFlag, Properties.Resources.IDS_LogSend_NoValue);
            //  ModelExportIDFrom
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_ModelExportIDFrom, Properties.Resources.IDS_LogSend_NoValue);
            //  ModelExportIDTo
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_ModelExportIDTo, Properties.Resources.IDS_LogSend_NoValue);

            //  メトリクス
            //  ProjectIndex
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_ProjectIndex, Properties.Resources.IDS_LogSend_NoValue);
            //  PredTypeNum
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_PredTypeNum, Properties.Resources.IDS_LogSend_NoValue);
            //  TrainRowNum
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TrainRowNum, Properties.Resources.IDS_LogSend_NoValue);
            //  TrainColNum
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TrainColNum, Properties.Resources.IDS_LogSend_NoValue);
            //  TrainEvalTimeSec
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TrainEvalTimeSec, Properties.Resources.IDS_LogSend_NoValue);
            //  SessionTimeMsec
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_SessionTimeMsec, Properties.Resources.IDS_LogSend_NoValue);
            //  TimeSeriesModelFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TimeSeriesModelFlag, Properties.Resources.IDS_LogSend_NoValue);
            //  ModelUpdateFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_ModelUpdateFlag, Properties.Resources.IDS_LogSend_NoValue);
            //  ModelUpdateResult
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_ModelUpdateResult, Properties.Resources.IDS_LogSend_NoValue);
            //  ModelUpdateOldSummary
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_ModelUpdateOldSummary, Properties.Resources.IDS_LogSend_NoValue);
            //  ModelUpdateNewSummary
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_ModelUpdateNewSummary, Properties.Resources.IDS_LogSend_NoValue);
            //  ModelUpdateOldModelIdx
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_ModelUpdateOldModelIdx, Properties.Resources.IDS_LogSend_NoValue);
            //  ModelUpdateOldProjectIdx
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_ModelUpdateOldProjectIdx, Properties.Resources.IDS_LogSend_NoValue);
            //  RangeEvalFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_RangeEvalFlag, Properties.Resources.IDS_LogSend_NoValue);
            //  RangeEvalParam
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_RangeEvalParam, Properties.Resources.IDS_LogSend_NoValue);
            //  ModelLevel
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_ModelLevel, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricSummary
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricSummary, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricBinAUC
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricBinAUC, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricBinAccuracy
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricBinAccuracy, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricBinPrecision
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricBinPrecision, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricBinRecall
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricBinRecall, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricBinFmeasure
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricBinFmeasure, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricMulAccuracy
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricMulAccuracy, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricMulAvePrecision
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricMulAvePrecision, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricMulAveRecall
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricMulAveRecall, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricMulAveFmeasure
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricMulAveFmeasure, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricRegMedAE
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricRegMedAE, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricRegMedAPE
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricRegMedAPE, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricRegMAE
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricRegMAE, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricRegRMSE
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricRegRMSE, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricRegR2
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricRegR2, Properties.Resources.IDS_LogSend_NoValue);
            //  EvalMetricRegTimeSeries
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_EvalMetricRegTimeSeries, Properties.Resources.IDS_LogSend_NoValue);
            //  TimeSeriesTimeUnit
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TimeSeriesTimeUnit, Properties.Resources.IDS_LogSend_NoValue);
            //  TimeSeriesTimeInterval
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TimeSeriesTimeInterval, Properties.Resources.IDS_LogSend_NoValue);
            //  TimeSeriesForecastFrom
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TimeSeriesForecastFrom, Properties.Resources.IDS_LogSend_NoValue);
            //  TimeSeriesForecastTo
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TimeSeriesForecastTo, Properties.Resources.IDS_LogSend_NoValue);
            //  TimeSeriesBeforeLoadAllFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TimeSeriesBeforeLoadAllFlag, Properties.Resources.IDS_LogSend_NoValue);
            //  TimeSeriesNumSeriesBefore
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TimeSeriesNumSeriesBefore, Properties.Resources.IDS_LogSend_NoValue);
            //  TimeSeriesNumSeriesAfter
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TimeSeriesNumSeriesAfter, Properties.Resources.IDS_LogSend_NoValue);
            //  TimeSeriesNumEval
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TimeSeriesNumEval, Properties.Resources.IDS_LogSend_NoValue);
            //  TimeSeriesPredictAutoFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TimeSeriesPredictAutoFlag, Properties.Resources.IDS_LogSend_NoValue);
            // UsedLicenseState
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_UsedLicenseState, Properties.Resources.IDS_LogSend_NoValue);
            // DetailSettingModeFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_DetailSettingModeFlag, Properties.Resources.IDS_LogSend_NoValue);
            // LabelOutFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_LabelOutFlag, Properties.Resources.IDS_LogSend_NoValue);
            // AddPredictionDataFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_AddPredictionDataFlag, Properties.Resources.IDS_LogSend_NoValue);
            // AddPredictionReasonsFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_AddPredictionReasonsFlag, Properties.Resources.IDS_LogSend_NoValue);
            //  AddPrimaryColumnFlag
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_AddPrimaryColumnFlag, Properties.Resources.IDS_LogSend_NoValue);
            // ModelListOrder
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_ModelListOrder, Properties.Resources.IDS_LogSend_NoValue);
            // TemplateID 
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TemplateID, Properties.Resources.IDS_LogSend_NoValue);
            // DataPatternID
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_DataPatternID, Properties.Resources.IDS_LogSend_NoValue);
            // DatasetStat
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_DatasetStat, Properties.Resources.IDS_LogSend_NoValue);
            // TargetColumnName
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TargetColumnName, Properties.Resources.IDS_LogSend_NoValue);
            // TemplateTargetColumnName
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TemplateTargetColumnName, Properties.Resources.IDS_LogSend_NoValue);
            // BaseTimeColumnName
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_BaseTimeColumnName, Properties.Resources.IDS_LogSend_NoValue);
            // JoinOnColumnName
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_JoinOnColumnName, Properties.Resources.IDS_LogSend_NoValue);
            // CustomWorkFlow
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_CustomWorkFlow, Properties.Resources.IDS_LogSend_NoValue);
            // UsedColumnIndex
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_UsedColumnIndex, Properties.Resources.IDS_LogSend_NoValue);
            // AnalysiStat
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_AnalysiStat, Properties.Resources.IDS_LogSend_NoValue);

            // LicenseIDPrimary
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_LicenseIDPrimary, Properties.Resources.IDS_LogSend_NoValue);
            // LicenseIDPrimaryPaid
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_LicenseIDPrimaryPaid, Properties.Resources.IDS_LogSend_NoValue);

            // IsFavorite
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_IsFavorite, Properties.Resources.IDS_LogSend_NoValue);
            // FavoriteModelCount
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_FavoriteModelCount, Properties.Resources.IDS_LogSend_NoValue);
            // FavoriteDataSetCount
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_FavoriteDataSetCount, Properties.Resources.IDS_LogSend_NoValue);

            //Lag特徴量選択モード
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_TimeSeriesLagFeatureSelectMode, Properties.Resources.IDS_LogSend_NoValue);
            //lag特徴量自動生成を個別指定行っていたカラム
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_LagFeatureIndividualColumns, Properties.Resources.IDS_LogSend_NoValue);
            // ラグ特徴量カラムの存在フラグ
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_ExistLagFeatureColumn, Properties.Resources.IDS_LogSend_NoValue);
            // フォルダ名
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_ModelFolderName, Properties.Resources.IDS_LogSend_NoValue);
            // DatasetStatSimple
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_DatasetStatSimple, Properties.Resources.IDS_LogSend_NoValue);
            // 精度改善アドバイスの送信セット
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_AccuracyAdviceList, Properties.Resources.IDS_LogSend_NoValue);
            // 精度改善アドバイスバックアップの送信セット
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_AccuracyAdviceBackups, Properties.Resources.IDS_LogSend_NoValue);
            // 内部検証用ライセンスキーの有無
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_InternalLicenseKey, Properties.Resources.IDS_LogSend_NoValue);
            //  IsPredictionIntervalEnabled
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_IsPredictionIntervalEnabled, Properties.Resources.IDS_LogSend_NoValue);

            //  CreateSlideModelDesc
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_CreateSlideModelDesc, Properties.Resources.IDS_LogSend_NoValue);
            //  CreateSlideBizProblem
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_CreateSlideBizProblem, Properties.Resources.IDS_LogSend_NoValue);
            //  CreateSlideUsage
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_CreateSlideUsage, Properties.Resources.IDS_LogSend_NoValue);
            //  CreateSlidePhase
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_CreateSlidePhase, Properties.Resources.IDS_LogSend_NoValue);
            //  CreateSlideDocumentID
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_CreateSlideDocumentID, Properties.Resources.IDS_LogSend_NoValue);

            // InsightIndex
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_InsightIndex, Properties.Resources.IDS_LogSend_NoValue);
            // InsightName
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_InsightName, Properties.Resources.IDS_LogSend_NoValue);
            // InsightDescription
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_InsightDescription, Properties.Resources.IDS_LogSend_NoValue);
            // InsightFolderIndex
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_InsightFolderIndex, Properties.Resources.IDS_LogSend_NoValue);
            // InsightFolderName
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_InsightFolderName, Properties.Resources.IDS_LogSend_NoValue);
            // InsightFolderDescription
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_InsightFolderDescription, Properties.Resources.IDS_LogSend_NoValue);
            // InsightExportSetting
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_InsightExportSetting, Properties.Resources.IDS_LogSend_NoValue);
            // InsightDataStat
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_InsightDataStat, Properties.Resources.IDS_LogSend_NoValue);
            // InsightResult
            tc.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_InsightResult, Properties.Resources.IDS_LogSend_NoValue);


            //  GlobalProperty
            //  AppVersion
            feedbackTC.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_AppVersion, Properties.Resources.IDS_LogSend_NoValue);
            //  AppVersionType
            feedbackTC.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_AppVersionType, Properties.Resources.IDS_LogSend_NoValue);

            //  GlobalProperty
            //  AppVersion
            questionnaireTC.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_AppVersion, Properties.Resources.IDS_LogSend_NoValue);
            //  AppVersionType
            questionnaireTC.Context.GlobalProperties.Add(Properties.Resources.IDS_LogSend_Key_AppVersionType, Properties.Resources.IDS_LogSend_NoValue);

            //  QuestionnaireNum
            questionnaireTC.Context.GlobalProperties.Add("QuestionnaireNum", Properties.Resources.IDS_LogSend_NoValue);
            //  QuestionnaireVersion
            questionnaireTC.Context.GlobalProperties.Add("QuestionnaireVersion", Properties.Resources.IDS_LogSend_NoValue);
            //  QuestionnaireAnswerA
            questionnaireTC.Context.GlobalProperties.Add("QuestionnaireAnswerA", Properties.Resources.IDS_LogSend_NoValue);
            //  QuestionnaireAnswerB
            questionnaireTC.Context.GlobalProperties.Add("QuestionnaireAnswerB", Properties.Resources.IDS_LogSend_NoValue);
            //  QuestionnaireFreeEntryMsg
            questionnaireTC.Context.GlobalProperties.Add("QuestionnaireFreeEntryMsg", Properties.Resources.IDS_LogSend_NoValue);
        }

        /// <summary>
        ///  ページビューを送信
        /// </summary>
        /// <param name="pageName">画面名</param>
        public static void TrackPageView(string pageName)
        {
            if (tc == null)
            {
                return;
            }

            // Page view path. When not suppressed, the view is sent to Application Insights only
            // if information sharing is enabled in SettingManager, but the local CSV row is
            // written either way. The local file therefore records activity even when sharing is
            // off.
            if (!IsStopSendPageView)
            {
                if (SettingManager.IsUsingInfoShare)
                {
                    //  GlobalのプロパティにMetricをセット
                    SetLogElement(LogKeyName.SessionTimeMsec, GetSessionTime().ToString());

                    // SessionTimeMsec has just been refreshed as both a property and a MetricsDic
                    // entry, so the loop below picks up the current elapsed time.
                    // PageViewTelemetry has its own Metrics dictionary, which is why the entries
                    // are copied one by one.
                    var pt = new PageViewTelemetry(pageName);

                    foreach (KeyValuePair<string, double> dic in MetricsDic)
                    {
                        pt.Metrics.Add(dic.Key, dic.Value);
                    }

                    //  ページビューログの送信
                    tc.TrackPageView(pt);
                }

                // The local row is written after the send, from the same property state. With
                // sharing off, SessionTimeMsec is not refreshed and the row shows the last stored
                // value.
                WriteLocalLog(localLogFilePath, pageName, "PageView");
            }
            else
            {
                // Suppressed path: nothing is sent or written for this page, and clearing the flag
                // makes the following page view go through normally.
                IsStopSendPageView = false;
            }
        }

        /// <summary>
        ///  カスタムイベントを送信
        /// </summary>
        /// <param name="eventName">イベント名</param>
        public static void TrackEvent(string eventName)
        {
            // A null name returns before the suppression flag is read, so a pending suppression is
            // kept for the next real event rather than used up by a null call.
            if (eventName == null)
            {
                return;
            }

            if (tc == null)
            {
                return;
            }

            // Same structure as TrackPageView: the remote send depends on the sharing setting, the
            // local row does not, and a set flag swallows this one event.
            if (!IsStopSendCustomEvent)
            {
                if (SettingManager.IsUsingInfoShare)
                {
                    //  GlobalのプロパティにMetricをセット
                    SetLogElement(LogKeyName.SessionTimeMsec, GetSessionTime().ToString());

                    // No per-event properties are passed (null). The global properties on tc's
                    // context provide the property set, and MetricsDic provides the numeric
                    // measurements.
                    tc.TrackEvent(eventName, null, MetricsDic);
                }

                // Written even with sharing off. The event name becomes the Name column and
                // CustomEvent the ItemType column.
                WriteLocalLog(localLogFilePath, eventName, "CustomEvent");
            }
            else
            {
                // The flag is cleared after swallowing this event. An event that reaches this
                // branch is lost both remotely and locally.
                IsStopSendCustomEvent = false;
            }
        }

        /// <summary>
        ///  チェックエラーを送信
        /// </summary>
        /// <param name="ex">例外</param>
        public static void TrackException(Exception ex)
        {
            if (tc == null)
            {
                return;
            }

            // Exceptions have no suppression flag. Every call reaches the local CSV, and only the
            // remote send depends on the sharing setting.
            if (SettingManager.IsUsingInfoShare)
            {
                //  AppInsightに送る用のディクショナリ
                Dictionary<string, string> properties = new Dictionary<string, string>();

                //  SodaCoreExceptionの場合は、その戻り値をExceptionログに表示する
                if (ex is SodaCoreException)
                {
                    // For SodaCoreException the core's error code is attached as property SodaRet,
                    // so the remote record shows the core's return value next to the .NET
                    // exception. Other exception types are sent with an empty property dictionary.
                    properties.Add("SodaRet", ((SodaCoreException)ex).ErrorCode.ToString());
                }

                //  GlobalのプロパティにMetricをセット
                SetLogElement(LogKeyName.SessionTimeMsec, GetSessionTime().ToString());

                // Global properties from the context and the current MetricsDic accompany the
                // exception, just as with page views and events.
                tc.TrackException(ex, properties, MetricsDic);
            }

            // Locally only the full type name is recorded as the item name, e.g.
            // System.IO.IOException, with ItemType Exception. The message and stack trace do not
            // reach the CSV.
            WriteLocalLog(localLogFilePath, ex.GetType().ToString(), "Exception");
        }

        /// <summary>
        /// Sends user feedback through its own client. Unlike the usage methods, it ignores the
        /// sharing setting and the suppression flags and writes no local CSV row. FeedbackMsg keeps
        /// the last message on the client context until the next call replaces it.
        /// </summary>
        public static void TrackFeedback(string msg)
        {
            if (feedbackTC == null)
            {
                return;
            }

            // The indexer replaces the placeholder registered in the constructor. The message
            // travels as a global property of the event rather than as an event property.
            feedbackTC.Context.GlobalProperties["FeedbackMsg"] = msg;
            //  CustomEventビューでの表示
            feedbackTC.TrackEvent("sendFeedback");
            //  応答の即時性を確保するためFlush()を実行する
            //    https://docs.microsoft.com/ja-jp/azure/azure-monitor/app/api-custom-events-metrics#flushing-data
            feedbackTC.Flush();
        }

        /// <summary>
        /// Sends one questionnaire answer set through the questionnaire client and flushes right
        /// away. Like feedback, it is not gated by the sharing setting and is not written locally.
        /// Integer arguments are sent as decimal strings, e.g. num 3 and index 2 become "3" and
        /// "2".
        /// </summary>
        public static void TrackQuestionnaire(int num, string version, int index, string id, string freeEntry)
        {
            if (questionnaireTC == null)
            {
                return;
            }

            //  アンケート回収状態を詰める
            questionnaireTC.Context.GlobalProperties["QuestionnaireNum"] = num.ToString();
            // Indexer assignments recreate these keys if TrackCreateSlideFeedback removed them
            // earlier, so the two methods can be called in either order.
            questionnaireTC.Context.GlobalProperties["QuestionnaireVersion"] = version;
            questionnaireTC.Context.GlobalProperties["QuestionnaireAnswerA"] = index.ToString();
            questionnaireTC.Context.GlobalProperties["QuestionnaireAnswerB"] = id.ToString();
            questionnaireTC.Context.GlobalProperties["QuestionnaireFreeEntryMsg"] = freeEntry;

            //  CustomEventビューでの表示
            questionnaireTC.TrackEvent("sendQuestionnaire");
            //  応答の即時性を確保するためFlush()を実行する
            //    https://docs.microsoft.com/ja-jp/azure/azure-monitor/app/api-custom-events-metrics#flushing-data
            questionnaireTC.Flush();
        }

        /// <summary>
        /// Sends slide-generation feedback through the questionnaire client under the caller's
        /// event name. The split part is sent as text, so the default 0 becomes "0", and version
        /// defaults to an empty string.
        /// </summary>
        public static void TrackCreateSlideFeedback(string eventName, string feedback, string modelFolderName, string docID, int part = 0, string version = "")
        {
            if (questionnaireTC == null)
            {
                return;
            }

            //  アンケート回収状態をクリア
            questionnaireTC.Context.GlobalProperties.Remove("QuestionnaireNum");
            // The keys are removed rather than blanked, so slide-feedback events carry no
            // questionnaire fields at all.
            questionnaireTC.Context.GlobalProperties.Remove("QuestionnaireVersion");
            questionnaireTC.Context.GlobalProperties.Remove("QuestionnaireAnswerA");
            questionnaireTC.Context.GlobalProperties.Remove("QuestionnaireAnswerB");
            questionnaireTC.Context.GlobalProperties.Remove("QuestionnaireFreeEntryMsg");

            //  スライド生成フィードバック状態を詰める
            questionnaireTC.Context.GlobalProperties.TryAdd("createSlideFeedbackVersion", version);
            questionnaireTC.Context.GlobalProperties.TryAdd("createSlideFeedbackModelFolderName", modelFolderName);
            questionnaireTC.Context.GlobalProperties.TryAdd("createSlideFeedbackDocumentID", docID);
            questionnaireTC.Context.GlobalProperties.TryAdd("createSlideFeedbackSplitPart", part.ToString());
            questionnaireTC.Context.GlobalProperties.TryAdd("createSlideFeedbackContent", feedback);

            //  CustomEventビューでの表示
            questionnaireTC.TrackEvent(eventName);
            //  応答の即時性を確保するためFlush()を実行する
            //    https://docs.microsoft.com/ja-jp/azure/azure-monitor/app/api-custom-events-metrics#flushing-data
            questionnaireTC.Flush();
        }

        /// <summary>
        /// Central setter for usage state. A null element is ignored and the previous value stays.
        /// An empty string is replaced by the NoValue placeholder, so blank fields still appear in
        /// every event. The text is also parsed as a double for the keys that keep a metric. Most
        /// keys touch only the usage client; UserID, AppVersion and AppVersionType are copied to
        /// all three clients. A key not pre-registered in the constructor is created by the indexer
        /// on first assignment.
        /// </summary>
        public static void SetLogElement(LogKeyName key, string element = "")
        {
            // The null check comes first, so null never replaces anything. Callers that want to
            // blank a field pass an empty string, as all Clear methods here do.
            if (element == null)
            {
                return;
            }
            if (tc == null)
            {
                return;
            }

            // After this line the stored text is never empty when the input was empty, so every
            // property written through this method has some visible value in telemetry and in the
            // CSV.
            element = element.Equals(string.Empty) ? Properties.Resources.IDS_LogSend_NoValue : element;
            double elementVal;
            // double.TryParse without a culture argument uses the current culture. When it fails,
            // elementVal is 0 and ret is false. Both are read only by the metric-bearing cases
            // below; the text-only cases ignore them.
            bool ret = double.TryParse(element, out elementVal);

            switch (key)
            {
                // The user id goes into each client's User context rather than into a global
                // property. The SDK sends it as the user of every item, and WriteLocalLog reads it
                // from tc.Context.User.
                case LogKeyName.UserID:
                    tc.Context.User.Id = element;
                    feedbackTC.Context.User.Id = element;
                    questionnaireTC.Context.User.Id = element;
                    break;
                case LogKeyName.AppFileName:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_AppFileName] = element;
                    break;
                // The app version is stored twice per client, as the component version field and
                // as a global property, so it appears in both places on items from all three
                // clients.
                case LogKeyName.AppVersion:
                    tc.Context.Component.Version = element;
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_AppVersion] = element;
                    feedbackTC.Context.Component.Version = element;
                    feedbackTC.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_AppVersion] = element;
                    questionnaireTC.Context.Component.Version = element;
                    questionnaireTC.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_AppVersion] = element;
                    break;
                // Version type is copied to all three clients, keeping the feedback and
                // questionnaire events tied to the same version as usage events.
                case LogKeyName.AppVersionType:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_AppVersionType] = element;
                    feedbackTC.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_AppVersionType] = element;
                    questionnaireTC.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_AppVersionType] = element;
                    break;
                case LogKeyName.LicenseEndDate:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_LicenseEndDate] = element;
                    break;
                // Metric-bearing case. The text goes to the property and the parsed number into
                // MetricsDic. If the metric already exists, it is updated on a successful parse
                // and removed on a failed one; if it does not exist, it is added with elementVal.
                // E.g. "12" first adds 12.0, a later "15" updates it to 15.0, and a later
                // non-numeric text removes the entry.
                case LogKeyName.ProjectIndex:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ProjectIndex] = element;

                    if (MetricsDic.Any(dic => dic.Key == Properties.Resources.IDS_LogSend_Key_ProjectIndex))
                    {
                        if (ret)
                        {
                            MetricsDic[Properties.Resources.IDS_LogSend_Key_ProjectIndex] = elementVal;
                        }
                        else
                        {
                            MetricsDic.Remove(Properties.Resources.IDS_LogSend_Key_ProjectIndex);
                        }

                    }
                    else
                    {
                        //  ValueはMetricsDicの要素である必要があるため対策必要
                        MetricsDic.Add(Properties.Resources.IDS_LogSend_Key_ProjectIndex, elementVal);
                    }
                    break;
                // Same update/remove/add rule as ProjectIndex. The ModelIndex key is not
                // pre-registered in the constructor, so the property exists only after the first
                // call here, and its CSV column is empty until then.
                case LogKeyName.ModelIndex:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ModelIndex] = element;

                    if (MetricsDic.Any(dic => dic.Key == Properties.Resources.IDS_LogSend_Key_ModelIndex))
                    {
                        if (ret)
                        {
                            MetricsDic[Properties.Resources.IDS_LogSend_Key_ModelIndex] = elementVal;
                        }
                        else
                        {
                            MetricsDic.Remove(Properties.Resources.IDS_LogSend_Key_ModelIndex);
                        }
                    }
                    else
                    {
                        //  ValueはMetricsDicの要素である必要があるため対策必要
                        MetricsDic.Add(Properties.Resources.IDS_LogSend_Key_ModelIndex, elementVal);
                    }
                    break;
                // Same metric rule. SetModelInfoLog passes the class count here, e.g. "2" for
                // binary classification stores property "2" and metric 2.0.
                case LogKeyName.PredTypeNum:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_PredTypeNum] = element;

                    if (MetricsDic.Any(dic => dic.Key == Properties.Resources.IDS_LogSend_Key_PredTypeNum))
                    {
                        if (ret)
                        {
                            MetricsDic[Properties.Resources.IDS_LogSend_Key_PredTypeNum] = elementVal;
                        }
                        else
                        {
                            MetricsDic.Remove(Properties.Resources.IDS_LogSend_Key_PredTypeNum);
                        }
                    }
                    else
                    {
                        //  ValueはMetricsDicの要素である必要があるため対策必要
                        MetricsDic.Add(Properties.Resources.IDS_LogSend_Key_PredTypeNum, elementVal);
                    }
                    break;
                // Both approximate-count keys are accepted and ignored: no property and no metric
                // is written, so passing these keys has no effect.
                case LogKeyName.TrainRowApproxNum:
                    // 0.9.13.3以前の処置
                    break;
                case LogKeyName.TrainColApproxNum:
                    // 0.9.13.3以前の処置
                    break;
                // Same metric rule. SetModelInfoLog passes the actual training row count, and
                // TrackInsightLog later overwrites it with the insight's row count.
                case LogKeyName.TrainRowNum:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TrainRowNum] = element;

                    if (MetricsDic.Any(dic => dic.Key == Properties.Resources.IDS_LogSend_Key_TrainRowNum))
                    {
                        if (ret)
                        {
                            MetricsDic[Properties.Resources.IDS_LogSend_Key_TrainRowNum] = elementVal;
                        }
                        else
                        {
                            MetricsDic.Remove(Properties.Resources.IDS_LogSend_Key_TrainRowNum);
                        }
                    }
                    else
                    {
                        //  ValueはMetricsDicの要素である必要があるため対策必要
                        MetricsDic.Add(Properties.Resources.IDS_LogSend_Key_TrainRowNum, elementVal);
                    }
                    break;
                // Column count with the same metric rule. It is likewise overwritten by
                // TrackInsightLog.
                case LogKeyName.TrainColNum:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TrainColNum] = element;

                    if (MetricsDic.Any(dic => dic.Key == Properties.Resources.IDS_LogSend_Key_TrainColNum))
                    {
                        if (ret)
                        {
                            MetricsDic[Properties.Resources.IDS_LogSend_Key_TrainColNum] = elementVal;
                        }
                        else
                        {
                            MetricsDic.Remove(Properties.Resources.IDS_LogSend_Key_TrainColNum);
                        }
                    }
                    else
                    {
                        //  ValueはMetricsDicの要素である必要があるため対策必要
                        MetricsDic.Add(Properties.Resources.IDS_LogSend_Key_TrainColNum, elementVal);
                    }
                    break;
                // From here, cases that only assign the property keep no metric. The value reaches
                // telemetry only as a string in the global properties and in the CSV column of the
                // same key.
                case LogKeyName.SampleDatasetFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_SampleDatasetFlag] = element;
                    break;
                case LogKeyName.KeyColumnChangeFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_KeyColumnChangeFlag] = element;
                    break;
                case LogKeyName.ExcecFeatureSelectFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ExcecFeatureSelectFlag] = element;
                    break;
                case LogKeyName.ModelExportIDFrom:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ModelExportIDFrom] = element;
                    break;
                case LogKeyName.ModelExportIDTo:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ModelExportIDTo] = element;
                    break;
                case LogKeyName.EvalDataFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalDataFlag] = element;
                    break;
                case LogKeyName.CVFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_CVFlag] = element;
                    break;
                case LogKeyName.ImbalancedDataFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ImbalancedFlag] = element;
                    break;
                // TargetClassRatio is not pre-registered, so its property is absent, and its CSV
                // column empty, until the first call reaches this case.
                case LogKeyName.TargetClassRatio:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TargetClassRatio] = element;
                    break;
                // Training and evaluation seconds, with the same metric rule. SetModelInfoLog
                // passes an empty string when the duration truncates to zero, so the placeholder
                // is stored instead of a number.
                case LogKeyName.TrainEvalTimeSec:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TrainEvalTimeSec] = element;

                    if (MetricsDic.Any(dic => dic.Key == Properties.Resources.IDS_LogSend_Key_TrainEvalTimeSec))
                    {
                        if (ret)
                        {
                            MetricsDic[Properties.Resources.IDS_LogSend_Key_TrainEvalTimeSec] = elementVal;
                        }
                        else
                        {
                            MetricsDic.Remove(Properties.Resources.IDS_LogSend_Key_TrainEvalTimeSec);
                        }
                    }
                    else
                    {
                        //  ValueはMetricsDicの要素である必要があるため対策必要
                        MetricsDic.Add(Properties.Resources.IDS_LogSend_Key_TrainEvalTimeSec, elementVal);
                    }
                    break;
                // Refreshed by TrackPageView, TrackEvent and TrackException just before each send
                // while sharing is on, so the metric holds the elapsed milliseconds at send time,
                // e.g. 90500 after ninety and a half seconds.
                case LogKeyName.SessionTimeMsec:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_SessionTimeMsec] = element;

                    if (MetricsDic.Any(dic => dic.Key == Properties.Resources.IDS_LogSend_Key_SessionTimeMsec))
                    {
                        if (ret)
                        {
                            MetricsDic[Properties.Resources.IDS_LogSend_Key_SessionTimeMsec] = elementVal;
                        }
                        else
                        {
                            MetricsDic.Remove(Properties.Resources.IDS_LogSend_Key_SessionTimeMsec);
                        }
                    }
                    else
                    {
                        //  ValueはMetricsDicの要素である必要があるため対策必要
                        MetricsDic.Add(Properties.Resources.IDS_LogSend_Key_SessionTimeMsec, elementVal);
                    }
                    break;
                case LogKeyName.TimeSeriesModelFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TimeSeriesModelFlag] = element;
                    break;
                case LogKeyName.ModelUpdateFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ModelUpdateFlag] = element;
                    break;
                case LogKeyName.RangeEvalFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_RangeEvalFlag] = element;
                    break;
                case LogKeyName.ModelUpdateResult:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ModelUpdateResult] = element;
                    break;
                case LogKeyName.ModelUpdateOldSummary:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ModelUpdateOldSummary] = element;
                    break;
                case LogKeyName.ModelUpdateNewSummary:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ModelUpdateNewSummary] = element;
                    break;
                case LogKeyName.ModelUpdateOldModelIdx:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ModelUpdateOldModelIdx] = element;
                    break;
                case LogKeyName.ModelUpdateOldProjectIdx:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ModelUpdateOldProjectIdx] = element;
                    break;
                case LogKeyName.RangeEvalParam:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_RangeEvalParam] = element;
                    break;
                // From ModelLevel on, the metric rule is delegated to SetMetric, which behaves
                // like the inline blocks above plus an extra check on the original text.
                case LogKeyName.ModelLevel:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ModelLevel] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_ModelLevel, ret, elementVal, element);
                    break;
                case LogKeyName.EvalMetricSummary:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricSummary] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_EvalMetricSummary, ret, elementVal, element);
                    break;
                case LogKeyName.EvalMetricBinAUC:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricBinAUC] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_EvalMetricBinAUC, ret, elementVal, element);
                    break;
                case LogKeyName.EvalMetricBinAccuracy:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricBinAccuracy] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_EvalMetricBinAccuracy, ret, elementVal, element);
                    break;
                case LogKeyName.EvalMetricBinPrecision:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricBinPrecision] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_EvalMetricBinPrecision, ret, elementVal, element);
                    break;
                case LogKeyName.EvalMetricBinRecall:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricBinRecall] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_EvalMetricBinRecall, ret, elementVal, element);
                    break;
                case LogKeyName.EvalMetricBinFmeasure:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricBinFmeasure] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_EvalMetricBinFmeasure, ret, elementVal, element);
                    break;
                case LogKeyName.EvalMetricMulAccuracy:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricMulAccuracy] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_EvalMetricMulAccuracy, ret, elementVal, element);
                    break;
                case LogKeyName.EvalMetricMulAvePrecision:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricMulAvePrecision] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_EvalMetricMulAvePrecision, ret, elementVal, element);
                    break;
                case LogKeyName.EvalMetricMulAveRecall:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricMulAveRecall] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_EvalMetricMulAveRecall, ret, elementVal, element);
                    break;
                case LogKeyName.EvalMetricMulAveFmeasure:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricMulAveFmeasure] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_EvalMetricMulAveFmeasure, ret, elementVal, element);
                    break;
                case LogKeyName.EvalMetricRegMedAE:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricRegMedAE] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_EvalMetricRegMedAE, ret, elementVal, element);
                    break;
                case LogKeyName.EvalMetricRegMedAPE:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricRegMedAPE] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_EvalMetricRegMedAPE, ret, elementVal, element);
                    break;
                case LogKeyName.EvalMetricRegMAE:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricRegMAE] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_EvalMetricRegMAE, ret, elementVal, element);
                    break;
                case LogKeyName.EvalMetricRegRMSE:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricRegRMSE] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_EvalMetricRegRMSE, ret, elementVal, element);
                    break;
                case LogKeyName.EvalMetricRegR2:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricRegR2] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_EvalMetricRegR2, ret, elementVal, element);
                    break;
                // The time-series result list is text only and keeps no metric, since it is a
                // composite of many values built by CreateTimelineMetrics.
                case LogKeyName.EvalMetricRegTimeSeries:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EvalMetricRegTimeSeries] = element;
                    break;
                case LogKeyName.TimeSeriesTimeUnit:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TimeSeriesTimeUnit] = element;
                    break;
                case LogKeyName.TimeSeriesTimeInterval:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TimeSeriesTimeInterval] = element;
                    // The interval keeps a metric. SetTimelineLogInfo sends an empty value for a
                    // NaN interval, which becomes the placeholder here.
                    SetMetric(Properties.Resources.IDS_LogSend_Key_TimeSeriesTimeInterval, ret, elementVal, element);
                    break;
                case LogKeyName.TimeSeriesForecastFrom:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TimeSeriesForecastFrom] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_TimeSeriesForecastFrom, ret, elementVal, element);
                    break;
                case LogKeyName.TimeSeriesForecastTo:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TimeSeriesForecastTo] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_TimeSeriesForecastTo, ret, elementVal, element);
                    break;
                case LogKeyName.TimeSeriesBeforeLoadAllFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TimeSeriesBeforeLoadAllFlag] = element;
                    break;
                case LogKeyName.TimeSeriesNumSeriesBefore:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TimeSeriesNumSeriesBefore] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_TimeSeriesNumSeriesBefore, ret, elementVal, element);
                    break;
                case LogKeyName.TimeSeriesNumSeriesAfter:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TimeSeriesNumSeriesAfter] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_TimeSeriesNumSeriesAfter, ret, elementVal, element);
                    break;
                case LogKeyName.TimeSeriesNumEval:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TimeSeriesNumEval] = element;
                    break;
                case LogKeyName.TimeSeriesPredictAutoFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TimeSeriesPredictAutoFlag] = element;
                    break;
                // The estimated-time and selected-model-id keys are not pre-registered, so like
                // ModelIndex they join the property set on first use. The estimated seconds and
                // both id keys also keep a metric through SetMetric; the per-model time list does
                // not.
                case LogKeyName.TrainEvalEstimatedTimeSec:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TrainEvalEstimatedTimeSec] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_TrainEvalEstimatedTimeSec, ret, elementVal, element);
                    break;
                case LogKeyName.EstimatedTimeListMsec:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_EstimatedTimeListMsec] = element;
                    break;
                case LogKeyName.NNModelSelectedId:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_NNModelSelectedId] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_NNModelSelectedId, ret, elementVal, element);
                    break;
                case LogKeyName.XGBModelSelectedId:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_XGBModelSelectedId] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_XGBModelSelectedId, ret, elementVal, element);
                    break;
                case LogKeyName.UsedLicenseState:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_UsedLicenseState] = element;
                    break;
                case LogKeyName.DetailSettingModeFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_DetailSettingModeFlag] = element;
                    break;
                case LogKeyName.LabelOutFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_LabelOutFlag] = element;
                    break;
                case LogKeyName.AddPredictionDataFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_AddPredictionDataFlag] = element;
                    break;
                case LogKeyName.AddPredictionReasonsFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_AddPredictionReasonsFlag] = element;
                    break;
                case LogKeyName.ModelListOrder:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ModelListOrder] = element;
                    break;
                case LogKeyName.AddPrimaryColumnFlag:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_AddPrimaryColumnFlag] = element;
                    break;
                case LogKeyName.TemplateID:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TemplateID] = element;
                    break;
                case LogKeyName.DataPatternID:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_DataPatternID] = element;
                    break;
                case LogKeyName.DatasetStat:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_DatasetStat] = element;
                    break;
                case LogKeyName.TargetColumnName:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TargetColumnName] = element;
                    break;
                case LogKeyName.TemplateTargetColumnName:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TemplateTargetColumnName] = element;
                    break;
                case LogKeyName.BaseTimeColumnName:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_BaseTimeColumnName] = element;
                    break;
                case LogKeyName.JoinOnColumnName:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_JoinOnColumnName] = element;
                    break;
                case LogKeyName.CustomWorkFlow:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_CustomWorkFlow] = element;
                    break;
                case LogKeyName.UsedColumnIndex:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_UsedColumnIndex] = element;
                    break;
                case LogKeyName.AnalysiStat:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_AnalysiStat] = element;
                    break;
                case LogKeyName.IsFavorite:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_IsFavorite] = element;
                    break;
                // Favorite counts from SetFavoriteCount keep both the text and a numeric metric,
                // e.g. "3" stores metric 3.0.
                case LogKeyName.FavoriteModelCount:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_FavoriteModelCount] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_FavoriteModelCount, ret, elementVal, element);
                    break;
                case LogKeyName.FavoriteDataSetCount:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_FavoriteDataSetCount] = element;
                    SetMetric(Properties.Resources.IDS_LogSend_Key_FavoriteDataSetCount, ret, elementVal, element);
                    break;
                case LogKeyName.LicenseIDPrimary:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_LicenseIDPrimary] = element;
                    break;
                case LogKeyName.LicenseIDPrimaryPaid:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_LicenseIDPrimaryPaid] = element;
                    break;
                case LogKeyName.TimeSeriesLagFeatureSelectMode:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_TimeSeriesLagFeatureSelectMode] = element;
                    break;
                case LogKeyName.LagFeatureIndividualColumns:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_LagFeatureIndividualColumns] = element;
                    break;
                case LogKeyName.ExistLagFeatureColumn:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ExistLagFeatureColumn] = element;
                    break;
                case LogKeyName.ModelFolderName:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_ModelFolderName] = element;
                    break;
                case LogKeyName.DatasetStatSimple:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_DatasetStatSimple] = element;
                    break;
                case LogKeyName.InternalLicenseKey:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_InternalLicenseKey] = element;
                    break;
                case LogKeyName.AccuracyAdviceList:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_AccuracyAdviceList] = element;
                    break;
                case LogKeyName.AccuracyAdviceBackups:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_AccuracyAdviceBackups] = element;
                    break;
                case LogKeyName.IsPredictionIntervalEnabled:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_IsPredictionIntervalEnabled] = element;
                    break;
                case LogKeyName.CreateSlideModelDescription:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_CreateSlideModelDesc] = element;
                    break;
                case LogKeyName.CreateSlideBizProblem:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_CreateSlideBizProblem] = element;
                    break;
                case LogKeyName.CreateSlideUsage:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_CreateSlideUsage] = element;
                    break;
                case LogKeyName.CreateSlidePhase:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_CreateSlidePhase] = element;
                    break;
                case LogKeyName.CreateSlideDocumentID:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_CreateSlideDocumentID] = element;
                    break;
                case LogKeyName.InsightIndex:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_InsightIndex] = element;
                    break;
                case LogKeyName.InsightName:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_InsightName] = element;
                    break;
                case LogKeyName.InsightDescription:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_InsightDescription] = element;
                    break;
                case LogKeyName.InsightFolderIndex:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_InsightFolderIndex] = element;
                    break;
                case LogKeyName.InsightFolderName:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_InsightFolderName] = element;
                    break;
                case LogKeyName.InsightFolderDescription:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_InsightFolderDescription] = element;
                    break;
                case LogKeyName.InsightExportSetting:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_InsightExportSetting] = element;
                    break;
                case LogKeyName.InsightDataStat:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_InsightDataStat] = element;
                    break;
                case LogKeyName.InsightResult:
                    tc.Context.GlobalProperties[Properties.Resources.IDS_LogSend_Key_InsightResult] = element;
                    break;
                // A key with no case leaves all state unchanged. A new LogKeyName member needs a
                // case here, a constructor registration if it must always be present, and matching
                // header and row entries in CreateLocalLog and WriteLocalLog to reach the CSV.
                default:
                    break;
            }
        }

        /// <summary>
        /// Shared metric rule for MetricsDic. An existing entry is updated when parsing succeeded
        /// and removed when it failed. A missing entry is added unless the original text is null or
        /// empty. E.g. EvalMetricBinAUC with "0.8123" adds 0.8123, and a later unparsable value
        /// removes it again.
        /// </summary>
        public static void SetMetric(string name, bool isPaeseSuccess, double elementVal, string elementValStr)
        {
            if (MetricsDic.Any(dic => dic.Key == name))
            {
                // The parse result is passed in by SetLogElement rather than recomputed, so the
                // metric and the property always come from the same text.
                if (isPaeseSuccess)
                {
                    MetricsDic[name] = elementVal;
                }
                else
                {
                    MetricsDic.Remove(name);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(elementValStr)) return;

                //  ValueはMetricsDicの要素である必要があるため対策必要
                MetricsDic.Add(name, elementVal);
            }
        }

        /// <summary>
        /// Counts favorite items across all given list entries and stores the total under the model
        /// or dataset favorite key, chosen by type. Any other type computes the count but stores
        /// nothing. E.g. two entries with 2 and 1 favorite items give "3"; an empty list gives "0".
        /// </summary>
        public static void SetFavoriteCount(List<ModelListItem> modelListItemList, ModelListItemType type)
        {
            int modelCnt = 0;
            foreach (var modelListItem in modelListItemList)
            {
                // Each entry contributes the number of its ProjectLearnItems flagged as favorite;
                // the per-entry counts are summed.
                modelCnt += modelListItem.ProjectLearnItems.Where(li => li.IsFavoriteItem).ToList().Count;
            }
            switch (type)
            {
                case ModelListItemType.Training:
                    SetLogElement(LogKeyName.FavoriteModelCount, modelCnt.ToString());
                    break;
                case ModelListItemType.Dataset:
                    SetLogElement(LogKeyName.FavoriteDataSetCount, modelCnt.ToString());
                    break;
                default:
                    break;
            }
        }

        ///<summary>
        ///モデルの作成・比較・評価実行時にログ情報を載せる関数。<br />
        ///各処理後に実行することにより作成・比較・評価したモデルの実行を行う。
        ///引数のisLearningBeforeが実行された場合は、作成・比較を行う前に実行します。<br />
        ///指定する値により分岐する。<br />
        ///各分岐には{@code Training.GetDefaultEvaluationType()}により、作成したモデルのタイプ<br />
        ///を判断し設定の処理を作成・評価の時実行する。<br />
        ///作成・評価の時はそれに伴ったログ情報を設定する。<br /><br />
        ///     -作成の時<br />
        ///     -評価の時<br />
        ///<br />
        ///</summary>
        ///<param name = "tm" > モデルの予測情報クラス</param>
        ///<param name = "isLearningBefore" > モデルの作成を行うか(評価時は指定なし)</param>
        public static void SetModelInfoLog(Training tm, bool isLearningBefore = false)
        {
            // All steps share one try block. The first exception logs an error and skips every
            // later field, so fields set before it keep their new values and fields after it keep
            // whatever was stored before.
            try
            {
                // A null model sets nothing. The earlier model's values stay in the properties
                // until ClearModelLogInfo runs.
                if (tm != null)
                {
                    // プロジェクトIndex
                    if (tm.Project != null && tm.Project.ProjectIndex != -1)
                    {
                        // A project index of -1 means none, in which case the previous project
                        // index is left as it was rather than blanked. The model index below
                        // follows the same rule.
                        SetLogElement(LogKeyName.ProjectIndex, tm.Project.ProjectIndex.ToString());
                    }

                    // モデルNo
                    if (tm.ModelIndex != -1)
                    {
                        // ModelIndex keeps a metric, so a valid index also updates MetricsDic
                        // through the rule in SetLogElement.
                        SetLogElement(LogKeyName.ModelIndex, tm.ModelIndex.ToString());
                    }

                    // 予測タイプ数
                    string predType = string.Empty;
                    // Class count by prediction type: binary is fixed at 2, regression at 1, and
                    // multi-class uses the unique count of the target column in TrainingDatas. Any
                    // other type, including time series, gives an empty string, which
                    // SetLogElement turns into the placeholder.
                    switch (tm.PredictionType)
                    {
                        case PredictionType.BinaryClassification:
                            // 分類の場合は2固定
                            predType = "2";
                            break;

                        // The target column is looked up by PredictionTargetIndex, so the value is
                        // that column's unique count, e.g. "5" for five distinct labels.
                        case PredictionType.MultiClassification:
                            // 多値分類の場合は目的変数のユニーク数
                            predType = tm.TrainingDatas[tm.PredictionTargetIndex].UniqueCount.ToString();
                            break;

                        case PredictionType.NumericalPrediction:
                            // 回帰の場合は1固定
                            predType = "1";
                            break;

                        default:
                            predType = string.Empty;
                            break;
                    }

                    SetLogElement(LogKeyName.PredTypeNum, predType);
                    string trainRowApproxNumMax = Math.Pow(10, ValueUtility.CalcDigit(tm.TrainingDataRowCount) - 1).ToString();

                    string trainColApproxNumMax = string.Empty; // 列数が9以下場合はnull
                    if (tm.TrainingDataColumnCount >= 10)
                    {
                        trainColApproxNumMax = (Math.Floor(((double)tm.TrainingDataColumnCount / 10)) * 10).ToString();
                    }

                    // Row and column counts go out as plain integers, e.g. 10000 rows and 25
                    // columns become "10000" and "25", each with a matching metric.
                    string trainRowNum = tm.ActualTrainingDataRowCount.ToString();
                    SetLogElement(LogKeyName.TrainRowNum, trainRowNum);

                    string trainColNum = tm.TrainingDataColumnCount.ToString();
                    SetLogElement(LogKeyName.TrainColNum, trainColNum);

                    // サンプルデータフラグ
                    string sampleDatasetFlag = tm.IsUseSampleData.ToString();
                    // Boolean fields are sent as True or False text from bool.ToString, with no
                    // metric.
                    SetLogElement(LogKeyName.SampleDatasetFlag, sampleDatasetFlag);

                    //  キー列の変更フラグ(モデル作成時用)
                    SetLogElement(LogKeyName.KeyColumnChangeFlag, "");

                    // These three are blanked on every model log, so values from an earlier export
                    // or feature-selection step do not carry over into this model's events.
                    SetLogElement(LogKeyName.ExcecFeatureSelectFlag, "");
                    SetLogElement(LogKeyName.ModelExportIDFrom, "");
                    SetLogElement(LogKeyName.ModelExportIDTo, "");

                    // 評価データ設定フラグ
                    SetLogElement(LogKeyName.EvalDataFlag, tm.IsSpecifiedEvaluationFile.ToString());

                    // 交差指定フラグ
                    SetLogElement(LogKeyName.CVFlag, tm.IsCrossValidation.ToString());

                    // 予測モデルインポート/エクスポートID
                    SetLogElement(LogKeyName.ModelExportIDTo, tm.ModelExportID);

                    // インバランスデータフラグ
                    SetLogElement(LogKeyName.ImbalancedDataFlag, tm.IsImbalanceDataImprovement.ToString());

                    // トレーニングデータのクラス比
                    SetLogElement(LogKeyName.TargetClassRatio, tm.TargetClassRatioText);

                    // モデル検証計算時間(秒)
                    TimeSpan time = tm.TrainingEvaluationEndTime - tm.TrainingEvaluationStartTime;
                    // The duration is truncated to whole seconds: 59.9 s gives 59. Anything under
                    // one second gives 0, which is sent as an empty value, and so as the
                    // placeholder, rather than "0".
                    long trainEvalTimeSec = (long)time.TotalSeconds;
                    string trainEvalTimeSecStr = (trainEvalTimeSec == 0L) ? string.Empty : trainEvalTimeSec.ToString();
                    SetLogElement(LogKeyName.TrainEvalTimeSec, trainEvalTimeSecStr);

                    // 時間予測フラグ
                    string timeSeriesModelFlag = (tm.PredictionType == PredictionType.TimelinePrediction).ToString();
                    SetLogElement(LogKeyName.TimeSeriesModelFlag, timeSeriesModelFlag);

                    //  追加学習モデルフラグ
                    string modelUpdateFlag = tm.IsModelUpdateModel.ToString();
                    // The retrain flag also decides, further down, whether the comparison result
                    // fields are filled.
                    SetLogElement(LogKeyName.ModelUpdateFlag, modelUpdateFlag);

                    // 比較評価期間フラグ
                    string rangeEvalFlag = (tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData).ToString();
                    // True only for the range-picking evaluation data policy.
                    SetLogElement(LogKeyName.RangeEvalFlag, rangeEvalFlag);

                    // 比較評価期間下限値/上限値/境界値
                    if (tm.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                    {
                        // Range parameters are set only for the range-picking policy. For any
                        // other policy, the previous RangeEvalParam value remains unless
                        // ClearModelLogInfo ran before.
                        string rangeEvalParam = string.Format(Properties.Resources.IDS_RangeEvalParam_LogFormat, tm.RangeEvalParamDataType, tm.RangeEvalParamColumnIndex, tm.RangeEvalParamMin, tm.RangeEvalParamMax, tm.RangeEvalParamBoundary, tm.EvaluationRange);
                        SetLogElement(LogKeyName.RangeEvalParam, rangeEvalParam);
                    }

                    // With isLearningBefore true, the whole evaluation block is skipped, so
                    // summary, level and per-type metric fields keep earlier values unless they
                    // have been cleared.
                    if (!isLearningBefore)
                    {
                        // The summary metric is the value of the model's default evaluation type,
                        // formatted with the pattern {0:0.0000} and kept as a metric too.
                        EvaluationType type = tm.GetDefaultEvaluationType();

                        // 評価指標_概要評価指標
                        string evaAccuracy = ValueUtility.ToString(tm.GetEvaluationValue(type), "{0:0.0000}");
                        // Stored under EvalMetricSummary, whose SetMetric path turns the
                        // four-decimal text back into a double for MetricsDic.
                        SetLogElement(LogKeyName.EvalMetricSummary, evaAccuracy);

                        // モデル成績ランク
                        SetLogElement(LogKeyName.ModelLevel, tm.ModelLevel.ToString());

                        // 評価タイプ別の情報設定
                        switch (tm.PredictionType)
                        {
                            // Only the metric group for this model's type is filled. Fields of the
                            // other types keep previous values, so clearing before switching
                            // models stops them from mixing across types.
                            case PredictionType.BinaryClassification:
                                // 2値分類
                                SetBinLogInfo(tm);
                                break;

                            case PredictionType.MultiClassification:
                                // 多値分類
                                SetMultiLogInfo(tm);
                                break;

                            case PredictionType.NumericalPrediction:
                                // 回帰
                                SetNumLogInfo(tm);
                                break;

                            case PredictionType.TimelinePrediction:
                                // 時系列
                                SetTimelineLogInfo(tm);
                                break;

                            default:
                                break;
                        }
                    }

                    // 追加学習で比較実行後の情報設定
                    if (tm.IsModelUpdateModel)
                    {
                        // For retrained models, the comparison result combines the old and new
                        // evaluation values and three comparison tables through a format resource.
                        // The old model's indexes are added only when the old training object is
                        // present.
                        string modelUpdateResult = string.Format(Properties.Resources.IDS_ModelUpdateResult_LogFormat, tm.CompareLogOldEvaValue, tm.CompareLogNewEvaValue, tm.CompareLogOldDataTable, tm.CompareLogNewDataTable, tm.CompareLogCompareDataTable);
                        SetLogElement(LogKeyName.ModelUpdateResult, modelUpdateResult);
                        SetLogElement(LogKeyName.ModelUpdateOldSummary, tm.CompareLogOldSummary);
                        SetLogElement(LogKeyName.ModelUpdateNewSummary, tm.CompareLogNewSummary);

                        // Without the old training object, the old model and project index fields
                        // keep their previous values.
                        if (tm.ModelUpdateOldTraining != null)
                        {
                            SetLogElement(LogKeyName.ModelUpdateOldModelIdx, tm.ModelUpdateOldTraining.ModelIndex.ToString());
                            SetLogElement(LogKeyName.ModelUpdateOldProjectIdx, tm.ModelUpdateOldTraining.Project.ProjectIndex.ToString());
                        }
                    }

                    // お気に入り時の情報
                    SetLogElement(LogKeyName.IsFavorite, tm.IsFavorite.ToString());

                    // The folder name is the last backslash-separated segment of the training
                    // path, e.g. C:\work\models\M001 gives M001. A path ending in a backslash
                    // gives an empty string, which becomes the placeholder.
                    string modelFolderName = tm.TrainingPath.Split(new string[] { "\\" }, StringSplitOptions.None).LastOrDefault();
                    SetLogElement(LogKeyName.ModelFolderName, modelFolderName);
                    // The advice JSON is expected inside the model's own training folder, under a
                    // file name from resources.
                    string adviceFile = Path.Combine(tm.TrainingPath, Properties.Resources.IDS_AccuracyAdvice_OutputJsonFileName);
                    // The advice file is optional. When it is absent, both advice fields keep
                    // their previous values.
                    if (FileUtility.ExistsFile(adviceFile))
                    {
                        string adviceJson = "";
                        // The whole file is read into memory before parsing. The reader is closed
                        // before deserialization starts.
                        using (StreamReader sr = new StreamReader(adviceFile))
                        {
                            adviceJson = sr.ReadToEnd();
                        }

                        // Expected shape: an object keyed by series name whose values are objects
                        // of named tokens. JSON of another shape throws here and ends in the outer
                        // catch.
                        SetAdviceLog(JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, JToken>>>(adviceJson));
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message is logged. Fields already set above keep their new values.
                Logger.Error($"[Error] SetModelInfoLog Error='{e.Message}'");
            }
        }

        /// <summary>
        /// Binary classification metrics: AUC, accuracy, precision, recall and F-measure. Each is
        /// formatted with {0:0.0000} and stored with a metric through SetLogElement and SetMetric.
        /// </summary>
        private static void SetBinLogInfo(Training tm)
        {
            // 2値分類の場合
            // 評価指標_2値分類モデル_AUC(対数)
            string binAUC = ValueUtility.ToString(tm.GetEvaluationValue(EvaluationType.AUC), "{0:0.0000}");
            // AUC is fetched by evaluation type from the model, not from the default type used for
            // the summary, so both can appear side by side.
            SetLogElement(LogKeyName.EvalMetricBinAUC, binAUC);

            // 評価指標_2値分類モデル_正解率
            string binAccuracy = ValueUtility.ToString(tm.GetEvaluationValue(EvaluationType.Accuracy), "{0:0.0000}");
            SetLogElement(LogKeyName.EvalMetricBinAccuracy, binAccuracy);

            // 評価指標_2値分類モデル_適合率
            string binPrecision = ValueUtility.ToString(tm.GetEvaluationValue(EvaluationType.Precision), "{0:0.0000}");
            SetLogElement(LogKeyName.EvalMetricBinPrecision, binPrecision);

            // 評価指標_2値分類モデル_再現率
            string binRecall = ValueUtility.ToString(tm.GetEvaluationValue(EvaluationType.Recall), "{0:0.0000}");
            SetLogElement(LogKeyName.EvalMetricBinRecall, binRecall);

            // 評価指標_2値分類モデル_Fメジャー
            string binFmeasure = ValueUtility.ToString(tm.GetEvaluationValue(EvaluationType.F_measure), "{0:0.0000}");
            SetLogElement(LogKeyName.EvalMetricBinFmeasure, binFmeasure);
        }

        /// <summary>
        /// Multi-class counterparts: accuracy plus averaged precision, recall and F-measure, with
        /// the same formatting and metric handling as the binary group.
        /// </summary>
        private static void SetMultiLogInfo(Training tm)
        {
            //多値分類の場合
            // 評価指標_多値分類モデル_正解率
            string mulAccuracy = ValueUtility.ToString(tm.GetEvaluationValue(EvaluationType.Accuracy), "{0:0.0000}");
            SetLogElement(LogKeyName.EvalMetricMulAccuracy, mulAccuracy);

            // 評価指標_多値分類モデル_適合率_平均
            string mulPresision = ValueUtility.ToString(tm.GetEvaluationValue( EvaluationType.PrecisionAvg), "{0:0.0000}");
            SetLogElement(LogKeyName.EvalMetricMulAvePrecision, mulPresision);

            // 評価指標_多値分類モデル_再現率_平均
            string mulRecall = ValueUtility.ToString(tm.GetEvaluationValue(EvaluationType.RecallAvg), "{0:0.0000}");
            SetLogElement(LogKeyName.EvalMetricMulAveRecall, mulRecall);

            // 評価指標_多値分類モデル_Fメジャー_平均
            string mulFmeasure = ValueUtility.ToString(tm.GetEvaluationValue(EvaluationType.F_measureAvg), "{0:0.0000}");
            SetLogElement(LogKeyName.EvalMetricMulAveFmeasure, mulFmeasure);
        }

        /// <summary>
        /// Regression metrics: median absolute error, median relative error, mean absolute error,
        /// RMSE and R squared, with the same formatting and metric handling.
        /// </summary>
        private static void SetNumLogInfo(Training tm)
        {
            // 回帰の場合
            // 評価指標_回帰モデル_絶対誤差_中央値
            string regMedAE = ValueUtility.ToString(tm.GetEvaluationValue(EvaluationType.ErrorMedian), "{0:0.0000}");
            SetLogElement(LogKeyName.EvalMetricRegMedAE, regMedAE);

            // 評価指標_回帰モデル_相対誤差_中央値
            string regMedAPE = ValueUtility.ToString(tm.GetEvaluationValue(EvaluationType.ErrorRateMedian), "{0:0.0000}");
            SetLogElement(LogKeyName.EvalMetricRegMedAPE, regMedAPE);

            // 評価指標_回帰モデル_絶対誤差_平均
            string regMAE = ValueUtility.ToString(tm.GetEvaluationValue(EvaluationType.ErrorMean), "{0:0.0000}");
            SetLogElement(LogKeyName.EvalMetricRegMAE, regMAE);

            // 評価指標_回帰モデル_RMSE
            string regRMSE = ValueUtility.ToString(tm.GetEvaluationValue(EvaluationType.RMSE), "{0:0.0000}");
            SetLogElement(LogKeyName.EvalMetricRegRMSE, regRMSE);

            // 評価指標_回帰モデル_決定係数
            string regR2 = ValueUtility.ToString(tm.GetEvaluationValue(EvaluationType.RSquared), "{0:0.0000}");
            SetLogElement(LogKeyName.EvalMetricRegR2, regR2);
        }

        /// <summary>
        /// Time-series fields: the composite result list, the period unit and interval, the
        /// forecast range, the series counts and the lag feature mode. NaN counts and intervals are
        /// sent as empty values, which become the placeholder.
        /// </summary>
        private static void SetTimelineLogInfo(Training tm)
        {
            // 時系列予測の場合
            // 評価指標_時系列予測モデル_回帰結果一覧
            string timelineMetrics = CreateTimelineMetrics(tm);
            // The model keeps a copy of the same, possibly truncated, string that is logged.
            tm.TimeSeriesMetricReg = timelineMetrics;
            SetLogElement(LogKeyName.EvalMetricRegTimeSeries, timelineMetrics);

            // パラメータ設定_時系列予測実行時
            // 予測するRowの間隔の単位
            string timeLineTimeUnit = tm.TimelinePeriodUnit.ToString();
            SetLogElement(LogKeyName.TimeSeriesTimeUnit, timeLineTimeUnit);

            // 時系列間隔
            string timelineinterval = double.IsNaN(tm.TimelineInterval) ? string.Empty : tm.TimelineInterval.ToString();
            // A NaN interval is sent empty. Any other value uses double.ToString in the current
            // culture, e.g. 7 gives "7".
            SetLogElement(LogKeyName.TimeSeriesTimeInterval, timelineinterval);

            // 評価期間FROM
            string timelinePeriodFrom = tm.TimelinePeriodFromValue.ToString();
            // The forecast range bounds keep metrics, so numeric bounds also reach MetricsDic.
            SetLogElement(LogKeyName.TimeSeriesForecastFrom, timelinePeriodFrom);

            // 評価期間TO
            string timelinePeriodTo = tm.TimelinePeriodToValue.ToString();
            SetLogElement(LogKeyName.TimeSeriesForecastTo, timelinePeriodTo);

            // 予測系列名一括読込
            string timelineIsAllLoad = tm.IsTimeSeriesBeforeLoadAll == null ? string.Empty : tm.IsTimeSeriesBeforeLoadAll.ToString();
            // A null flag gives an empty value; otherwise the text is True or False.
            SetLogElement(LogKeyName.TimeSeriesBeforeLoadAllFlag, timelineIsAllLoad);

            // 訓練系列数
            string timelineSeriesNumBefore = double.IsNaN(tm.TimelineSeriesNumBefore) ? string.Empty : tm.TimelineSeriesNumBefore.ToString();
            // The before and after series counts follow the same NaN-to-empty rule as the
            // interval.
            SetLogElement(LogKeyName.TimeSeriesNumSeriesBefore, timelineSeriesNumBefore);

            // 予測系列数
            string timelineSeriesNumAfter = double.IsNaN(tm.TimelineSeriesNumAfter) ? string.Empty : tm.TimelineSeriesNumAfter.ToString();
            SetLogElement(LogKeyName.TimeSeriesNumSeriesAfter, timelineSeriesNumAfter);

            // 評価予測数
            string timelineEvalCount = tm.TimelineSeriesEvalCount;
            // The evaluation count is already a string on the model and is passed through as it
            // is.
            SetLogElement(LogKeyName.TimeSeriesNumEval, timelineEvalCount);

            // 時系列予測自動指定フラグ
            string timelineLagFeatureSelectMode = string.Empty;
            // The auto flag is sent blank here. The lag selection mode is carried by
            // TimeSeriesLagFeatureSelectMode below instead.
            SetLogElement(LogKeyName.TimeSeriesPredictAutoFlag, timelineLagFeatureSelectMode);

            // ラグ特徴量カラムの存在フラグ
            SetLogElement(LogKeyName.ExistLagFeatureColumn, tm.IsExistLagFeatureColumn.ToString());

            //追加カラム情報が設定されているかどうかで設定の方式を判断する
            if (tm.TimelineIndividualInputColumnNameDatas != null)
            {
                // A null column list leaves the mode field untouched. An empty list means Auto and
                // a non-empty one means Individual.
                string lagFeatureSelectMode = tm.TimelineIndividualInputColumnNameDatas.Any() ?
                    LagFeatureSelectModeIndividualText : LagFeatureSelectModeAutoText;
                SetLogElement(LogKeyName.TimeSeriesLagFeatureSelectMode, lagFeatureSelectMode);
            }
        }

        /// <summary>
        ///  評価指標_時系列予測モデル_回帰結果一覧の作成
        /// </summary>
        /// <param name="tm"></param>
        /// <returns></returns>
        private static string CreateTimelineMetrics(Training tm)
        {
            // Flattens the core's three-dimensional metric matrix into one text. Each series
            // contributes blocks of timing_metric1_metric2, separated by ':', and series are
            // separated by '='. E.g. timings 1 and 2 with interval 7 and metrics MAE and RMSE for
            // series A and B give "7_0.100000_0.200000:14_0.300000_0.400000=" followed by B's
            // part. Whole series are appended only while the total stays within MaxLength.
            string timelineMetrics = string.Empty;
            List<List<List<double>>> logOutValues = new List<List<List<double>>>();
            List<string> timelineForecastSeriesName = new List<string>();
            List<long> timelineForecastTimings = new List<long>();
            List<string> timelineMetricsName = new List<string>();

            // A null model, core or result returns an empty string, which SetLogElement turns into
            // the placeholder.
            ModelEvaluationResultTimeRegressionWrapper timelineResult = tm?.Core?.ModelEvaluationResultTimeRegression;
            if (timelineResult == null)
            {
                return timelineMetrics;
            }

            // Raw timings from the core are multiplied by this interval, so a timing of 3 with
            // interval 7 is logged as 21.
            int interval = timelineResult.GetTimeUnitInterval();
            // The matrix is read later with GetAt(series, timing, metric); its dimension order
            // differs from the order the text is written in.
            DoubleImmutable3DListWrapper timelineMetricsMatrix = timelineResult.GetMetricMatrixList();

            CoreStringImmutableListWrapper timelineFSNameMatrix = timelineResult.GetForecastSeriesItemList();
            timelineForecastSeriesName = timelineFSNameMatrix.ToStringList();

            // With no named series, one empty name is used so the loops below still produce one
            // unnamed block.
            if (!timelineForecastSeriesName.Any())
            {
                timelineForecastSeriesName.Add(string.Empty);
            }

            // 予測系列を加味した要素数
            int seriesCount = timelineFSNameMatrix.ToStringList().Select(sn => string.Format(Properties.Resources.IDS_EvaluationResult_Timeline_PredSeriesResultName, sn)).Count();
            // The series count equals the number of names from the core. Zero is raised to one to
            // match the single empty name added above, so logOutValues gets one outer entry per
            // entry of timelineForecastSeriesName.
            if (seriesCount == 0)
            {
                seriesCount++;
            }

            SIntImmutableListWrapper timelineTimingsMatrix = timelineResult.GetForecastTimingsList();
            // Each timing is cast to long before the multiplication, so the product is computed in
            // 64 bits.
            timelineForecastTimings = timelineTimingsMatrix.ToList().Select(timing => (long)timing * interval).ToList();

            CoreStringImmutableListWrapper timelineMetricsNameMatrix = timelineResult.GetMetricsNameList();
            // Metric names come back in core order, and that order fixes the order of the values
            // after each timing in the output.
            timelineMetricsName = SodaCoreWrapperUtility.ConvertWrapperList(timelineMetricsNameMatrix);

            // Reorders the core matrix into [series][metric][timing]. GetAt takes (series, timing,
            // metric), which is why i, k and j are passed in that order.
            for (int i = 0; i < seriesCount; i++)
            {
                List<List<double>> outValues = new List<List<double>>();
                for (int j = 0; j < timelineMetricsNameMatrix.GetSize(); j++)
                {
                    List<double> metricVals = new List<double>();
                    for (int k = 0; k < timelineTimingsMatrix.GetSize(); k++)
                    {
                        try
                        {
                            // A position the matrix cannot serve is skipped by the empty catch.
                            // The inner list then comes out shorter, and the later lookup for that
                            // position yields NaN.
                            metricVals.Add(timelineMetricsMatrix.GetAt(i, k, j));
                        }
                        catch { }
                    }

                    // One list per metric name, even if all of its reads failed, so the metric
                    // index stays aligned with timelineMetricsName.
                    outValues.Add(metricVals);
                }
                logOutValues.Add(outValues);
            }

            // IndexOf returns the first match, so duplicate series names, timings or metric names
            // all read the values of their first occurrence.
            foreach (var fs in timelineForecastSeriesName)
            {
                string toConcat = string.Empty;
                int fsIdx = timelineForecastSeriesName.IndexOf(fs);
                // The '=' separator follows every series except the last one in the name list.
                string sep = fsIdx < timelineForecastSeriesName.Count - 1 ? @"=" : string.Empty;
                // Within a series, each timing writes its scaled value first, then an
                // underscore-prefixed value for every metric.
                foreach (var ft in timelineForecastTimings)
                {
                    int ttIdx = timelineForecastTimings.IndexOf(ft);
                    toConcat += ft.ToString();
                    foreach (var mn in timelineMetricsName)
                    {
                        int mnIdx = timelineMetricsName.IndexOf(mn);
                        // A value missing from logOutValues stays NaN and is formatted with the
                        // same {0:0.000000} pattern as real values.
                        double val = double.NaN;
                        try
                        {
                            val = logOutValues[fsIdx][mnIdx][ttIdx];
                        }
                        catch { }
                        toConcat += "_" + ValueUtility.ToString(val, "{0:0.000000}");
                    }
                    // ':' goes between timings but not after the last one of a series.
                    if (ttIdx < timelineForecastTimings.Count - 1)
                    {
                        toConcat += @":";
                    }
                }
                // Each series is appended whole or not at all. Once one would push the text past
                // MaxLength, measured without Base64, the loop stops, so later series are dropped
                // and the text can end with '='.
                if (!TryConcatTextForLog(ref timelineMetrics, toConcat + sep, false))
                {
                    break;
                }
            }

            return timelineMetrics;
        }

        /// <summary>
        /// Turns the advice JSON into two summary strings. For each series, its advice ids and
        /// versions form a key, and series sharing a key are grouped; backups are grouped the same
        /// way with their backup property names as suffix. E.g. series s1 and s2, both with advice
        /// 3 version 1 and 5 version 2 under A/B type A, yield "s1,s2_3:1,5:2_A". Groups are joined
        /// with '='.
        /// </summary>
        private static void SetAdviceLog(Dictionary<string, Dictionary<string, JToken>> advDict)
        {
            try
            {
                // 精度改善アドバイスの送信セットの作成
                // 精度改善アドバイスID:指標名 , 時間系列名,AB比較記号
                Dictionary<string, string> adv = new Dictionary<string, string>();
                Dictionary<string, string> qa = new Dictionary<string, string>();
                // Each top-level key is a series name, and its value holds the A/B type, the
                // current contents and the backups for that series.
                foreach (var item in advDict)
                {
                    var seriesName = item.Key;
                    var abType = "";
                    if (item.Value.ContainsKey(Properties.Resources.IDS_AccuracyAdvice_ab_test_type))
                    {
                        if (item.Value[Properties.Resources.IDS_AccuracyAdvice_ab_test_type].Type == Newtonsoft.Json.Linq.JTokenType.String)
                        {
                            // The A/B type is read only when its token is a JSON string. Any other
                            // token type leaves it empty, and the key then gets no suffix.
                            abType = (item.Value[Properties.Resources.IDS_AccuracyAdvice_ab_test_type] as JValue).Value.As<string>() ?? string.Empty;
                        }
                    }

                    if (item.Value.ContainsKey(Properties.Resources.IDS_AccuracyAdvice_contents))
                    {
                        // Current advice contents go into adv. Backups go into the separate qa
                        // dictionary below, so the two never share groups.
                        AdviceContentToLogModel(item.Value[Properties.Resources.IDS_AccuracyAdvice_contents], seriesName, abType, ref adv);
                    }

                    // 精度改善アドバイスバックアップの送信セットの作成
                    // 精度改善アドバイスID:指標名 , 時間系列名,AB比較記号
                    if (item.Value.ContainsKey(Properties.Resources.IDS_AccuracyAdvice_backup))
                    {
                        // Each child of the backup object that is a JSON property contributes its
                        // contents with the property's name as suffix. Other token kinds are
                        // skipped.
                        foreach (var backupItem in item.Value[Properties.Resources.IDS_AccuracyAdvice_backup])
                        {
                            var backupSlide = backupItem as JProperty;
                            if (backupSlide != null)
                            {
                                var idx = backupSlide.Name;
                                AdviceContentToLogModel(backupSlide.Value[Properties.Resources.IDS_AccuracyAdvice_contents], seriesName, idx, ref qa);
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                }

                // Groups appear in the dictionary's enumeration order. Each prints as the series
                // list, an underscore, then the key.
                string backupLogStr = string.Join("=", qa.Select(pair => pair.Value + "_" + pair.Key));
                SetLogElement(LogKeyName.AccuracyAdviceBackups, backupLogStr);

                // The current advice list is built and stored after the backups. Both come from
                // the same pass over the JSON.
                string adviceLogStr = string.Join("=", adv.Select(pair => pair.Value + "_" + pair.Key));
                SetLogElement(LogKeyName.AccuracyAdviceList, adviceLogStr);
            }
            catch (Exception e)
            {
                // Any problem with the JSON shape ends here. When it happens inside the loop,
                // neither advice field is updated, since both SetLogElement calls come after the
                // loop.
                Logger.Error($"[Error] LogSendManager SetAdviceLog Error='{e.Message}'");
            }
        }

        /// <summary>
        /// Builds a key from the advice entries as id:version pairs joined by commas, suffixed with
        /// an underscore and the A/B type when one is given. It then records the series name under
        /// that key in ret.
        /// </summary>
        private static void AdviceContentToLogModel(JToken jAdviceContents, string seriesName, string abTestType, ref Dictionary<string, string> ret)
        {
            // Each advice entry is read through SelectToken for its id and version tokens, whose
            // names come from resources.
            var adviceList = jAdviceContents.Select(adv => adv.SelectToken(Properties.Resources.IDS_AccuracyAdvice_id).ToString() + ":" + adv.SelectToken(Properties.Resources.IDS_AccuracyAdvice_JsonKey_AdviceVer).ToString());
            string key;
            // An empty A/B type means no suffix, so advice without a test type groups separately
            // from the same advice under a type.
            if (!string.IsNullOrEmpty(abTestType))
            {
                key = string.Join(",", adviceList) + "_" + abTestType;
            }
            else
            {
                key = string.Join(",", adviceList) ?? "";
            }

            // When the key was seen before, the series name is appended, e.g. "s1" becomes
            // "s1,s2". A new key starts its list with this series.
            if (ret.ContainsKey(key))
            {
                ret[key] = ret[key] + "," + seriesName;
            }
            else
            {
                ret.Add(key, seriesName);
            }
        }

        /// <summary>
        ///  送信データにモデル系をnull、emptyをセット
        /// </summary>
        public static void ClearModelLogInfo()
        {
            // モデルNo
            SetLogElement(LogKeyName.ModelIndex, "");

            // 予測タイプ数
            SetLogElement(LogKeyName.PredTypeNum, "");

            // サンプルデータフラグ
            SetLogElement(LogKeyName.SampleDatasetFlag, "");

            // 学習対象行数
            SetLogElement(LogKeyName.TrainRowNum, "");

            // 学習対象列数
            SetLogElement(LogKeyName.TrainColNum, "");

            // Model-related keys are reset through SetLogElement with an empty string, so each
            // becomes the placeholder, and a metric kept for a key is removed when the placeholder
            // does not parse as a number. Project index, the estimated-time keys and the lag
            // column list are not reset here.
            SetLogElement(LogKeyName.KeyColumnChangeFlag, "");
            SetLogElement(LogKeyName.ExcecFeatureSelectFlag, "");
            SetLogElement(LogKeyName.ModelExportIDFrom, "");
            SetLogElement(LogKeyName.ModelExportIDTo, "");
            // 評価データ設定フラグ
            SetLogElement(LogKeyName.EvalDataFlag, "");

            // 交差指定フラグ
            SetLogElement(LogKeyName.CVFlag, "");

            // 予測モデルインポート/エクスポートID
            SetLogElement(LogKeyName.ModelExportIDTo, "");

            // インバランスデータフラグ
            SetLogElement(LogKeyName.ImbalancedDataFlag, "");

            // トレーニングデータ目的変数値
            SetLogElement(LogKeyName.TargetClassRatio, "");

            // モデル情報更新計算時間(秒)
            SetLogElement(LogKeyName.TrainEvalTimeSec, "");

            // 時間予測フラグ
            SetLogElement(LogKeyName.TimeSeriesModelFlag, "");

            //  追加学習モデルフラグ
            SetLogElement(LogKeyName.ModelUpdateFlag, "");

            // 比較評価期間フラグ
            SetLogElement(LogKeyName.RangeEvalFlag, "");

            // 比較評価結果
            SetLogElement(LogKeyName.ModelUpdateResult, "");

            // 概要評価比較前
            SetLogElement(LogKeyName.ModelUpdateOldSummary, "");

            //  概要評価比較後
            SetLogElement(LogKeyName.ModelUpdateNewSummary, "");

            //  比較前モデルNo
            SetLogElement(LogKeyName.ModelUpdateOldModelIdx, "");

            //  比較前プロジェクトIndex
            SetLogElement(LogKeyName.ModelUpdateOldProjectIdx, "");

            // 比較評価期間下限値/上限値/境界値
            SetLogElement(LogKeyName.RangeEvalParam, "");

            // 成績ランク
            SetLogElement(LogKeyName.ModelLevel, "");

            // 評価指標_概要評価指標
            SetLogElement(LogKeyName.EvalMetricSummary, "");

            //2値分類モデル
            // 評価指標_2値分類モデル_ROCスコア
            SetLogElement(LogKeyName.EvalMetricBinAUC, "");

            // 評価指標_2値分類モデル_正解率
            SetLogElement(LogKeyName.EvalMetricBinAccuracy, "");

            // 評価指標_2値分類モデル_適合率
            SetLogElement(LogKeyName.EvalMetricBinPrecision, "");

            // 評価指標_2値分類モデル_再現率
            SetLogElement(LogKeyName.EvalMetricBinRecall, "");

            // 評価指標_2値分類モデル_Fメジャー
            SetLogElement(LogKeyName.EvalMetricBinFmeasure, "");

            //多値分類の場合
            // 評価指標_多値分類モデル_正解率
            SetLogElement(LogKeyName.EvalMetricMulAccuracy, "");

            // 評価指標_多値分類モデル_適合率_平均
            SetLogElement(LogKeyName.EvalMetricMulAvePrecision, "");

            // 評価指標_多値分類モデル_再現率_平均
            SetLogElement(LogKeyName.EvalMetricMulAveRecall, "");

            // 評価指標_多値分類モデル_Fメジャー_平均
            SetLogElement(LogKeyName.EvalMetricMulAveFmeasure, "");

            //回帰の場合
            // 評価指標_回帰モデル_絶対誤差_中央値
            SetLogElement(LogKeyName.EvalMetricRegMedAE, "");

            // 評価指標_回帰モデル_相対誤差_中央値
            SetLogElement(LogKeyName.EvalMetricRegMedAPE, "");

            // 評価指標_回帰モデル_絶対誤差_平均
            SetLogElement(LogKeyName.EvalMetricRegMAE, "");

            // 評価指標_回帰モデル_RMSE
            SetLogElement(LogKeyName.EvalMetricRegRMSE, "");

            // 評価指標_回帰モデル_決定係数
            SetLogElement(LogKeyName.EvalMetricRegR2, "");

            // 時系列予測の場合
            // 評価指標_時系列予測モデル_回帰結果一覧
            SetLogElement(LogKeyName.EvalMetricRegTimeSeries, "");

            // パラメータ設定_時系列予測実行時
            // 予測するRowの間隔の単位
            SetLogElement(LogKeyName.TimeSeriesTimeUnit, "");

            // 時系列間隔
            SetLogElement(LogKeyName.TimeSeriesTimeInterval, "");

            // 評価期間FROM
            SetLogElement(LogKeyName.TimeSeriesForecastFrom, "");

            // 評価期間TO
            SetLogElement(LogKeyName.TimeSeriesForecastTo, "");

            // 予測系列名一括読込
            SetLogElement(LogKeyName.TimeSeriesBeforeLoadAllFlag, "");

            // 訓練系列数
            SetLogElement(LogKeyName.TimeSeriesNumSeriesBefore, "");

            // 予測系列数
            SetLogElement(LogKeyName.TimeSeriesNumSeriesAfter, "");

            // 評価予測数
            SetLogElement(LogKeyName.TimeSeriesNumEval, "");

            // 時系列予測自動指定フラグ
            SetLogElement(LogKeyName.TimeSeriesPredictAutoFlag, "");

            // Contribution analysis, the favorite flag and the lag mode are cleared with the
            // model, as are the folder name and both advice fields below.
            SetLogElement(LogKeyName.AnalysiStat, "");

            SetLogElement(LogKeyName.IsFavorite, "");

            SetLogElement(LogKeyName.TimeSeriesLagFeatureSelectMode, "");

            //  フォルダ名
            SetLogElement(LogKeyName.ModelFolderName, "");

            // 精度改善アドバイスの送信セット
            SetLogElement(LogKeyName.AccuracyAdviceList, "");

            // 精度改善アドバイスバックアップの送信セット
            SetLogElement(LogKeyName.AccuracyAdviceBackups, "");
        }

        /// <summary>
        ///  送信データにデータセットの登録系項目をnull、emptyをセット
        /// </summary>
        public static void ClearDatasetLogInfo()
        {
            // Resets the dataset registration fields to the placeholder. TargetColumnName and
            // UsedColumnIndex are left to ClearLearningInfo, which also resets both dataset
            // statistics strings.
            SetLogElement(LogKeyName.TemplateID, "");
            SetLogElement(LogKeyName.DataPatternID, "");
            SetLogElement(LogKeyName.DatasetStat, "");
            SetLogElement(LogKeyName.DatasetStatSimple, "");
            SetLogElement(LogKeyName.TemplateTargetColumnName, "");
            SetLogElement(LogKeyName.BaseTimeColumnName, "");
            SetLogElement(LogKeyName.JoinOnColumnName, "");
            SetLogElement(LogKeyName.CustomWorkFlow, "");
        }

        /// <summary>
        /// Stores the insight index and, as folder index, the last backslash-separated segment of
        /// the project path, e.g. a path ending in \projects\12 gives 12. Name, description and
        /// folder name are not set here, although ClearInsightLogInfo resets them.
        /// </summary>
        public static void SetInsightLogInfo(DataInsight insight)
        {
            SetLogElement(LogKeyName.InsightIndex, insight.InsightIndex.ToString());
            // The split uses the same backslash rule as the model folder name in SetModelInfoLog.
            var folderIndex = insight.Project.ProjectPath.Split(new string[] { "\\" }, StringSplitOptions.None).LastOrDefault();
            SetLogElement(LogKeyName.InsightFolderIndex, folderIndex);
        }

        /// <summary>
        /// Resets five insight fields. Export setting, data statistics, result and folder
        /// description are not touched here; InsightResult is reset by TrackInsightLog right after
        /// its own event.
        /// </summary>
        public static void ClearInsightLogInfo()
        {
            SetLogElement(LogKeyName.InsightIndex, "");
            SetLogElement(LogKeyName.InsightFolderIndex, "");
            SetLogElement(LogKeyName.InsightFolderName, "");
            SetLogElement(LogKeyName.InsightName, "");
            SetLogElement(LogKeyName.InsightDescription, "");
        }


        /// <summary>
        /// Resets the fields filled while setting up and running learning: feature selection, time
        /// estimates, selected model ids, both dataset statistics, the target and used columns, the
        /// lag settings and the prediction interval flag.
        /// </summary>
        public static void ClearLearningInfo()
        {
            // 特徴選択フラグ
            SetLogElement(LogKeyName.ExcecFeatureSelectFlag, "");

            // モデル作成時間(秒推定)
            SetLogElement(LogKeyName.TrainEvalEstimatedTimeSec, "");

            // [作成・予測モデル一覧] 作成して計算時間(モデル毎)
            SetLogElement(LogKeyName.EstimatedTimeListMsec, "");

            // [作成・予測モデル一覧] NNで作成する場合SelectedID
            SetLogElement(LogKeyName.NNModelSelectedId, "");

            // [作成・予測モデル一覧] XGBで作成する場合SelectedID
            SetLogElement(LogKeyName.XGBModelSelectedId, "");

            //  特徴量チェック
            SetLogElement(LogKeyName.DatasetStat, "");
            SetLogElement(LogKeyName.DatasetStatSimple, "");

            //  入力データチェック
            SetLogElement(LogKeyName.TargetColumnName, "");
            SetLogElement(LogKeyName.UsedColumnIndex, "");

            //  モデル作成ラグ特徴量自動作成を個別指定の送信ログ
            SetLogElement(LogKeyName.LagFeatureIndividualColumns, "");

            // ラグ特徴量カラムの存在フラグ
            SetLogElement(LogKeyName.ExistLagFeatureColumn, "");

            //  予測区間を算出指定
            SetLogElement(LogKeyName.IsPredictionIntervalEnabled, "");
        }

        /// <summary>
        /// Resets four slide fields. The slide document id keeps its value.
        /// </summary>
        public static void ClearCleateSlideInfo()
        {
            // モデルの説明
            SetLogElement(LogKeyName.CreateSlideModelDescription, "");

            // ビジネス課題
            SetLogElement(LogKeyName.CreateSlideBizProblem, "");

            // 用途
            SetLogElement(LogKeyName.CreateSlideUsage, "");

            // 適用範囲
            SetLogElement(LogKeyName.CreateSlidePhase, "");
        }

        /// <summary>
        ///  ローカルにログ作成
        /// </summary>
        private static void CreateLocalLog(string logFilePath)
        {
            // Creates the CSV only when it is missing. It writes the header row, whose column list
            // must match the argument order of the data row in WriteLocalLog, then trims old usage
            // logs. An existing file is left alone, so trimming runs only on a call that creates a
            // new file.
            if (!FileUtility.ExistsFile(logFilePath))
            {
                try
                {
                    // The false argument means overwrite, and since the file does not exist yet,
                    // the header is its first line.
                    using (var sw = new StreamWriter(logFilePath, false))
                    {
                        // The header and the data rows share one format resource. Adding a column
                        // means adding a key here, a value at the same position in WriteLocalLog
                        // and a placeholder in the format.
                        sw.WriteLine(string.Format(Properties.Resources.IDS_LogSend_LocalSaveFormat,
                                Properties.Resources.IDS_LogSend_Key_Timestamp,
                                Properties.Resources.IDS_LogSend_Key_Name,
                                Properties.Resources.IDS_LogSend_Key_ItemType,
                                Properties.Resources.IDS_LogSend_Key_Session_ID,
                                Properties.Resources.IDS_LogSend_Key_User_ID,
                                Properties.Resources.IDS_LogSend_Key_AppFileName,
                                Properties.Resources.IDS_LogSend_Key_AppVersion,
                                Properties.Resources.IDS_LogSend_Key_AppVersionType,
                                Properties.Resources.IDS_LogSend_Key_LicenseEndDate,
                                Properties.Resources.IDS_LogSend_Key_ProjectIndex,
                                Properties.Resources.IDS_LogSend_Key_ModelIndex,
                                Properties.Resources.IDS_LogSend_Key_ModelExportIDFrom,
                                Properties.Resources.IDS_LogSend_Key_ModelExportIDTo,
                                Properties.Resources.IDS_LogSend_Key_PredTypeNum,
                                Properties.Resources.IDS_LogSend_Key_TrainRowNum,
                                Properties.Resources.IDS_LogSend_Key_TrainColNum,
                                Properties.Resources.IDS_LogSend_Key_SampleDatasetFlag,
                                Properties.Resources.IDS_LogSend_Key_KeyColumnChangeFlag,
                                Properties.Resources.IDS_LogSend_Key_ExcecFeatureSelectFlag,
                                Properties.Resources.IDS_LogSend_Key_EvalDataFlag,
                                Properties.Resources.IDS_LogSend_Key_CVFlag,
                                Properties.Resources.IDS_LogSend_Key_ImbalancedFlag,
                                Properties.Resources.IDS_LogSend_Key_TargetClassRatio,
                                Properties.Resources.IDS_LogSend_Key_TrainEvalTimeSec,
                                Properties.Resources.IDS_LogSend_Key_SessionTimeMsec,
                                Properties.Resources.IDS_LogSend_Key_TimeSeriesModelFlag,
                                Properties.Resources.IDS_LogSend_Key_ModelUpdateFlag,
                                Properties.Resources.IDS_LogSend_Key_ModelUpdateResult,
                                Properties.Resources.IDS_LogSend_Key_ModelUpdateOldSummary,
                                Properties.Resources.IDS_LogSend_Key_ModelUpdateNewSummary,
                                Properties.Resources.IDS_LogSend_Key_ModelUpdateOldModelIdx,
                                Properties.Resources.IDS_LogSend_Key_ModelUpdateOldProjectIdx,
                                Properties.Resources.IDS_LogSend_Key_RangeEvalFlag,
                                Properties.Resources.IDS_LogSend_Key_RangeEvalParam,
                                Properties.Resources.IDS_LogSend_Key_ModelLevel,
                                Properties.Resources.IDS_LogSend_Key_TrainEvalEstimatedTimeSec,
                                Properties.Resources.IDS_LogSend_Key_EstimatedTimeListMsec,
                                Properties.Resources.IDS_LogSend_Key_NNModelSelectedId,
                                Properties.Resources.IDS_LogSend_Key_XGBModelSelectedId,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricSummary,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricBinAUC,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricBinAccuracy,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricBinPrecision,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricBinRecall,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricBinFmeasure,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricMulAccuracy,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricMulAvePrecision,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricMulAveRecall,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricMulAveFmeasure,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricRegMedAE,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricRegMedAPE,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricRegMAE,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricRegRMSE,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricRegR2,
                                Properties.Resources.IDS_LogSend_Key_EvalMetricRegTimeSeries,
                                Properties.Resources.IDS_LogSend_Key_TimeSeriesTimeUnit,
                                Properties.Resources.IDS_LogSend_Key_TimeSeriesTimeInterval,
                                Properties.Resources.IDS_LogSend_Key_TimeSeriesForecastFrom,
                                Properties.Resources.IDS_LogSend_Key_TimeSeriesForecastTo,
                                Properties.Resources.IDS_LogSend_Key_TimeSeriesBeforeLoadAllFlag,
                                Properties.Resources.IDS_LogSend_Key_TimeSeriesNumSeriesBefore,
                                Properties.Resources.IDS_LogSend_Key_TimeSeriesNumSeriesAfter,
                                Properties.Resources.IDS_LogSend_Key_TimeSeriesNumEval,
                                Properties.Resources.IDS_LogSend_Key_TimeSeriesPredictAutoFlag,
                                Properties.Resources.IDS_LogSend_Key_UsedLicenseState,
                                Properties.Resources.IDS_LogSend_Key_DetailSettingModeFlag,
                                Properties.Resources.IDS_LogSend_Key_LabelOutFlag,
                                Properties.Resources.IDS_LogSend_Key_AddPredictionDataFlag,
                                Properties.Resources.IDS_LogSend_Key_AddPredictionReasonsFlag,
                                Properties.Resources.IDS_LogSend_Key_AddPrimaryColumnFlag,
                                Properties.Resources.IDS_LogSend_Key_ModelListOrder,
                                Properties.Resources.IDS_LogSend_Key_TemplateID,
                                Properties.Resources.IDS_LogSend_Key_DataPatternID,
                                Properties.Resources.IDS_LogSend_Key_DatasetStat,
                                Properties.Resources.IDS_LogSend_Key_TargetColumnName,
                                Properties.Resources.IDS_LogSend_Key_TemplateTargetColumnName,
                                Properties.Resources.IDS_LogSend_Key_BaseTimeColumnName,
                                Properties.Resources.IDS_LogSend_Key_JoinOnColumnName,
                                Properties.Resources.IDS_LogSend_Key_CustomWorkFlow,
                                Properties.Resources.IDS_LogSend_Key_UsedColumnIndex,
                                Properties.Resources.IDS_LogSend_Key_AnalysiStat,
                                Properties.Resources.IDS_LogSend_Key_LicenseIDPrimary,
                                Properties.Resources.IDS_LogSend_Key_LicenseIDPrimaryPaid,
                                Properties.Resources.IDS_LogSend_Key_IsFavorite,
                                Properties.Resources.IDS_LogSend_Key_FavoriteModelCount,
                                Properties.Resources.IDS_LogSend_Key_FavoriteDataSetCount,
                                Properties.Resources.IDS_LogSend_Key_TimeSeriesLagFeatureSelectMode,
                                Properties.Resources.IDS_LogSend_Key_LagFeatureIndividualColumns,
                                Properties.Resources.IDS_LogSend_Key_ExistLagFeatureColumn,
                                Properties.Resources.IDS_LogSend_Key_ModelFolderName,
                                Properties.Resources.IDS_LogSend_Key_DatasetStatSimple,
                                Properties.Resources.IDS_LogSend_Key_InternalLicenseKey,
                                Properties.Resources.IDS_LogSend_Key_AccuracyAdviceList,
                                Properties.Resources.IDS_LogSend_Key_IsPredictionIntervalEnabled,
                                Properties.Resources.IDS_LogSend_Key_CreateSlideModelDesc,
                                Properties.Resources.IDS_LogSend_Key_CreateSlideBizProblem,
                                Properties.Resources.IDS_LogSend_Key_CreateSlideUsage,
                                Properties.Resources.IDS_LogSend_Key_CreateSlidePhase,
                                Properties.Resources.IDS_LogSend_Key_CreateSlideDocumentID,
                                Properties.Resources.IDS_LogSend_Key_InsightIndex,
                                Properties.Resources.IDS_LogSend_Key_InsightName,
                                Properties.Resources.IDS_LogSend_Key_InsightDescription,
                                Properties.Resources.IDS_LogSend_Key_InsightFolderIndex,
                                Properties.Resources.IDS_LogSend_Key_InsightFolderName,
                                Properties.Resources.IDS_LogSend_Key_InsightFolderDescription,
                                Properties.Resources.IDS_LogSend_Key_InsightExportSetting,
                                Properties.Resources.IDS_LogSend_Key_InsightDataStat,
                                Properties.Resources.IDS_LogSend_Key_InsightResult,
                                Properties.Resources.IDS_LogSend_Key_AccuracyAdviceBackups));
                    }

                    //  100ファイルより多い場合は、古い物から削除
                    var logDir = Path.Combine(FileUtility.GetWorkingBaseDirectory(), "Log");
                    // Collects every file in the Log folder first and filters by name in the next
                    // step.
                    var files = new List<string>();
                    files.AddRange(Directory.GetFiles(logDir, "*"));
                    // Only files whose path contains the usage prefix are counted or deleted.
                    // Other files in the Log folder stay untouched.
                    files = files.Where(fileName => fileName.Contains("PredictionOne_usage_")).ToList();
                    // Keeps at most 100 usage files. With 103 present, the first three paths in
                    // the list returned by Directory.GetFiles are deleted. The file just created
                    // counts toward the 100.
                    if (files.Count > 100)
                    {
                        // 100個になるまでファイルを削除
                        int filedeletecount = files.Count - 100;
                        for (int i = 0; i < filedeletecount; i++)
                        {
                            // A delete that fails throws into the catch below, so files after it
                            // in the list are not deleted on this call.
                            File.Delete(files[i]);
                        }
                    }

                }
                catch (Exception e)
                {
                    // A failure while creating or trimming is logged and swallowed. WriteLocalLog
                    // tries the creation again on its next call if the file is still missing.
                    Logger.Error(string.Format("[Error] Load ErrorMessage = {0}", e.Message));
                }
            }
        }

        /// <summary>
        /// Writing CSV : ダブルクオートの置き換え
        /// ダブルクォート⇒ダブルクォート×2
        /// </summary>
        /// <param name="content">置き換え前文字列</param>
        /// <returns>変換後文字列</returns>
        private static string EscapeDoubleQuart(string content)
        {
            // Doubles every double quote so the value can sit inside a quoted CSV field, e.g. a"b
            // becomes a""b. Capacity is set at 1.5 times the input length. The content must not be
            // null; the callers here pass values of keys registered in the constructor.
            StringBuilder sb = new StringBuilder((int)(content.Length * 1.5));  //  1.5要素数をする予定
            foreach (char c in content)
            {
                if (c == '"')
                {
                    // The quote character is appended twice, which is the CSV escape for a quote
                    // inside a quoted field.
                    sb.Append(c, 2);
                }
                else
                {
                    sb.Append(c, 1);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reading CSV : ダブルクオートの置き換え
        /// ダブルクォート×2⇒ダブルクォート
        /// </summary>
        /// <param name="content">置き換え前文字列</param>
        /// <returns>変換後文字列</returns>
        private static string UnescapeDoubleQuart(string content)
        {
            StringBuilder sb = new StringBuilder(content.Length);
            char dq_char = '\0';
            foreach (char c in content)
            {
                if (c == '"')
                {
                    if (dq_char == '"')
                    {
                        sb.Append(dq_char, 1);
                        dq_char = '\0';
                    }
                    else
                    {
                        dq_char = c;
                    }
                }
                else
                {
                    if (dq_char == '"')
                    {
                        sb.Append(dq_char, 1);
                        dq_char = '\0';
                    }
                    sb.Append(c, 1);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        ///  ローカルにログ作成
        /// </summary>
        /// <param name="logFilePath">ログファイルのパス</param>
        /// <param name="name">送信名</param>
        /// <param name="itemType">送信タイプ</param>
        private static void WriteLocalLog(string logFilePath, string name, string itemType)
        {
            // Appends one CSV row for the item just tracked, built from the current state of tc's
            // context. If the file was deleted since start-up, it is first recreated with its
            // header.
            if (!FileUtility.ExistsFile(logFilePath))
            {
                // Recreation also runs the old-file trimming, as at start-up.
                CreateLocalLog(logFilePath);
            }

            string appFileName = string.Empty;
            // TryGetValue sets the out value to null for an absent key, replacing the initial
            // string.Empty. string.Format renders null as an empty field, so keys never registered
            // or set, such as ModelIndex, show as empty columns.
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_AppFileName, out appFileName);

            string appVersion = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_AppVersion, out appVersion);

            string appVersionType = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_AppVersionType, out appVersionType);

            string licenseEndDate = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_LicenseEndDate, out licenseEndDate);

            string projectIndex = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ProjectIndex, out projectIndex);

            string modelIndex = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ModelIndex, out modelIndex);

            string modelExportIDFrom = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ModelExportIDFrom, out modelExportIDFrom);

            string modelExportIDTo = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ModelExportIDTo, out modelExportIDTo);

            string predTypeNum = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_PredTypeNum, out predTypeNum);

            string trainRowNum = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TrainRowNum, out trainRowNum);

            string trainColNum = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TrainColNum, out trainColNum);

            string sampleDatasetFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_SampleDatasetFlag, out sampleDatasetFlag);

            string keyColumnChangeFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_KeyColumnChangeFlag, out keyColumnChangeFlag);

            string excecFeatureSelectFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ExcecFeatureSelectFlag, out excecFeatureSelectFlag);

            string evalDataFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalDataFlag, out evalDataFlag);

            string cvFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_CVFlag, out cvFlag);

            string imbalancedFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ImbalancedFlag, out imbalancedFlag);

            string targetClassRatio = string.Empty;
            // TargetClassRatio is one of the keys not registered in the constructor, so this read
            // can yield null until the key is first set.
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TargetClassRatio, out targetClassRatio);

            string trainEvalTimeSec = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TrainEvalTimeSec, out trainEvalTimeSec);

            string sessionTimeMsec = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_SessionTimeMsec, out sessionTimeMsec);

            string timeSeriesModelFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TimeSeriesModelFlag, out timeSeriesModelFlag);

            string modelUpdateFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ModelUpdateFlag, out modelUpdateFlag);

            string rangeEvalFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_RangeEvalFlag, out rangeEvalFlag);

            string modelUpdateResult = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ModelUpdateResult, out modelUpdateResult);

            string modelUpdateOldSummary = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ModelUpdateOldSummary, out modelUpdateOldSummary);

            string modelUpdateNewSummary = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ModelUpdateNewSummary, out modelUpdateNewSummary);

            string modelUpdateOldModelIdx = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ModelUpdateOldModelIdx, out modelUpdateOldModelIdx);

            string modelUpdateOldProjectIdx = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ModelUpdateOldProjectIdx, out modelUpdateOldProjectIdx);

            string rangeEvalParam = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_RangeEvalParam, out rangeEvalParam);

            string modelLevel = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ModelLevel, out modelLevel);

            string evalMetricSummary = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricSummary, out evalMetricSummary);

            string evalMetricBinAUC = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricBinAUC, out evalMetricBinAUC);

            string evalMetricBinAccuracy = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricBinAccuracy, out evalMetricBinAccuracy);

            string evalMetricBinPrecision = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricBinPrecision, out evalMetricBinPrecision);

            string evalMetricBinRecall = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricBinRecall, out evalMetricBinRecall);

            string evalMetricBinFmeasure = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricBinFmeasure, out evalMetricBinFmeasure);

            string evalMetricMulAccuracy = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricMulAccuracy, out evalMetricMulAccuracy);

            string evalMetricMulAvePrecision = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricMulAvePrecision, out evalMetricMulAvePrecision);

            string evalMetricMulAveRecall = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricMulAveRecall, out evalMetricMulAveRecall);

            string evalMetricMulAveFmeasure = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricMulAveFmeasure, out evalMetricMulAveFmeasure);

            string evalMetricRegMedAE = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricRegMedAE, out evalMetricRegMedAE);

            string evalMetricRegMedAPE = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricRegMedAPE, out evalMetricRegMedAPE);

            string evalMetricRegMAE = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricRegMAE, out evalMetricRegMAE);

            string evalMetricRegRMSE = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricRegRMSE, out evalMetricRegRMSE);

            string evalMetricRegR2 = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricRegR2, out evalMetricRegR2);

            string evalMetricRegTimeSeries = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EvalMetricRegTimeSeries, out evalMetricRegTimeSeries);

            string timeSeriesTimeUnit = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TimeSeriesTimeUnit, out timeSeriesTimeUnit);

            string timeSeriesTimeInterval = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TimeSeriesTimeInterval, out timeSeriesTimeInterval);

            string timeSeriesForecastFrom = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TimeSeriesForecastFrom, out timeSeriesForecastFrom);

            string timeSeriesForecastTo = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TimeSeriesForecastTo, out timeSeriesForecastTo);

            string timeSeriesBeforeLoadAllFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TimeSeriesBeforeLoadAllFlag, out timeSeriesBeforeLoadAllFlag);

            string timeSeriesNumSeriesBefore = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TimeSeriesNumSeriesBefore, out timeSeriesNumSeriesBefore);

            string timeSeriesNumSeriesAfter = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TimeSeriesNumSeriesAfter, out timeSeriesNumSeriesAfter);

            string timeSeriesNumEval = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TimeSeriesNumEval, out timeSeriesNumEval);

            string timeSeriesPredictAutoFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TimeSeriesPredictAutoFlag, out timeSeriesPredictAutoFlag);

            string trainEvalEstimatedTimeSec = string.Empty;
            // The estimated-time and selected-model-id keys are read the same way and may be
            // absent in the same way.
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TrainEvalEstimatedTimeSec, out trainEvalEstimatedTimeSec);

            string estimatedTimeListMsec = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_EstimatedTimeListMsec, out estimatedTimeListMsec);

            string nnModelSelectedId = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_NNModelSelectedId, out nnModelSelectedId);

            string xgbModelSelectedId = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_XGBModelSelectedId, out xgbModelSelectedId);

            string usedLicenseState = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_UsedLicenseState, out usedLicenseState);

            string detailSettingModeFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_DetailSettingModeFlag, out detailSettingModeFlag);

            string labelOutFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_LabelOutFlag, out labelOutFlag);

            string addPredictionDataFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_AddPredictionDataFlag, out addPredictionDataFlag);

            string addPredictionReasonsFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_AddPredictionReasonsFlag, out addPredictionReasonsFlag);

            string addPrimaryColumnFlag = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_AddPrimaryColumnFlag, out addPrimaryColumnFlag);

            string modelListOrder = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ModelListOrder, out modelListOrder);

            string templateID = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TemplateID, out templateID);

            string dataPatternID = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_DataPatternID, out dataPatternID);

            string datasetStat = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_DatasetStat, out datasetStat);

            string targetColumnName = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TargetColumnName, out targetColumnName);

            string templateTargetColumnName = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TemplateTargetColumnName, out templateTargetColumnName);

            string baseTimeColumnName = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_BaseTimeColumnName, out baseTimeColumnName);

            string joinOnColumnName = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_JoinOnColumnName, out joinOnColumnName);

            string customWorkFlow = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_CustomWorkFlow, out customWorkFlow);

            string usedColumnIndex = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_UsedColumnIndex, out usedColumnIndex);

            string analysiStat = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_AnalysiStat, out analysiStat);

            string licenseIDPrimary = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_LicenseIDPrimary, out licenseIDPrimary);

            string licenseIDPrimaryPaid = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_LicenseIDPrimaryPaid, out licenseIDPrimaryPaid);

            string isFavorite = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_IsFavorite, out isFavorite);

            string favoriteModelCount = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_FavoriteModelCount, out favoriteModelCount);

            string favoriteDataSetCount = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_FavoriteDataSetCount, out favoriteDataSetCount);
            string timeSeriesLagFeatureSelectMode = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_TimeSeriesLagFeatureSelectMode, out timeSeriesLagFeatureSelectMode);
            string lagFeatureIndividualColumns = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_LagFeatureIndividualColumns, out lagFeatureIndividualColumns);
            string existLagFeatureColumn = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ExistLagFeatureColumn, out existLagFeatureColumn);
            string modelFolderName = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_ModelFolderName, out modelFolderName);
            string DatasetStatSimple = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_DatasetStatSimple, out DatasetStatSimple);
            string internalLicenseKey = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_InternalLicenseKey, out internalLicenseKey);
            string accuracyAdviceList = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_AccuracyAdviceList, out accuracyAdviceList);
            string accuracyAdviceBackups = string.Empty;
            // The backups value is read after the list value, but in the row it is placed as the
            // final column, matching its last position in the header.
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_AccuracyAdviceBackups, out accuracyAdviceBackups);
            string isPredictionIntervalEnabled = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_IsPredictionIntervalEnabled, out isPredictionIntervalEnabled);

            string createSlideModelDescription = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_CreateSlideModelDesc, out createSlideModelDescription);
            string createSlideBizProblem = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_CreateSlideBizProblem, out createSlideBizProblem);
            string createSlideUsage = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_CreateSlideUsage, out createSlideUsage);
            string createSlidePhase = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_CreateSlidePhase, out createSlidePhase);
            string createSlideDocumentID = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_CreateSlideDocumentID, out createSlideDocumentID);

            string insightIndex = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_InsightIndex, out insightIndex);
            string insightName = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_InsightName, out insightName);
            string insightDescription = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_InsightDescription, out insightDescription);
            string insightFolderIndex = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_InsightFolderIndex, out insightFolderIndex);
            string insightFolderName = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_InsightFolderName, out insightFolderName);
            string insightFolderDescription = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_InsightFolderDescription, out insightFolderDescription);
            string insightExportSetting = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_InsightExportSetting, out insightExportSetting);
            string insightDataStat = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_InsightDataStat, out insightDataStat);
            string insightResult = string.Empty;
            tc.Context.GlobalProperties.TryGetValue(Properties.Resources.IDS_LogSend_Key_InsightResult, out insightResult);

            // File writing is wrapped so that an I/O failure only logs; the item has already been
            // sent, or skipped, by then.
            try
            {
                //ダブルクオート置き換え
                accuracyAdviceList = EscapeDoubleQuart(accuracyAdviceList);
                // Only the three free-form fields are escaped here and then wrapped in quotes in
                // the row. The remaining values are written as they are.
                insightResult = EscapeDoubleQuart(insightResult);
                accuracyAdviceBackups = EscapeDoubleQuart(accuracyAdviceBackups);
                // The true argument means append. The writer is opened and closed for each row, so
                // the row is on disk when this block ends.
                using (var sw = new StreamWriter(logFilePath, true))
                {
                    // The timestamp has a colon before the milliseconds (HH:mm:ss:fff). It is
                    // derived from DateTime.UtcNow, while the file name date is derived from
                    // DateTime.Now, both passed through ConvertCurrentCultureDatetime.
                    sw.WriteLine(string.Format(Properties.Resources.IDS_LogSend_LocalSaveFormat,
                            DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.UtcNow).ToString("yyyy/MM/dd HH:mm:ss:fff"),
                            name,
                            itemType,
                            tc.Context.Session.Id,
                            tc.Context.User.Id,
                            appFileName,
                            appVersion,
                            appVersionType,
                            licenseEndDate,
                            projectIndex,
                            modelIndex,
                            modelExportIDFrom,
                            modelExportIDTo,
                            predTypeNum,
                            trainRowNum,
                            trainColNum,
                            sampleDatasetFlag,
                            keyColumnChangeFlag,
                            excecFeatureSelectFlag,
                            evalDataFlag,
                            cvFlag,
                            imbalancedFlag,
                            targetClassRatio,
                            trainEvalTimeSec,
                            sessionTimeMsec,
                            timeSeriesModelFlag,
                            modelUpdateFlag,
                            modelUpdateResult,
                            modelUpdateOldSummary,
                            modelUpdateNewSummary,
                            modelUpdateOldModelIdx,
                            modelUpdateOldProjectIdx,
                            rangeEvalFlag,
                            rangeEvalParam,
                            modelLevel,
                            trainEvalEstimatedTimeSec,
                            estimatedTimeListMsec,
                            nnModelSelectedId,
                            xgbModelSelectedId,
                            evalMetricSummary,
                            evalMetricBinAUC,
                            evalMetricBinAccuracy,
                            evalMetricBinPrecision,
                            evalMetricBinRecall,
                            evalMetricBinFmeasure,
                            evalMetricMulAccuracy,
                            evalMetricMulAvePrecision,
                            evalMetricMulAveRecall,
                            evalMetricMulAveFmeasure,
                            evalMetricRegMedAE,
                            evalMetricRegMedAPE,
                            evalMetricRegMAE,
                            evalMetricRegRMSE,
                            evalMetricRegR2,
                            evalMetricRegTimeSeries,
                            timeSeriesTimeUnit,
                            timeSeriesTimeInterval,
                            timeSeriesForecastFrom,
                            timeSeriesForecastTo,
                            timeSeriesBeforeLoadAllFlag,
                            timeSeriesNumSeriesBefore,
                            timeSeriesNumSeriesAfter,
                            timeSeriesNumEval,
                            timeSeriesPredictAutoFlag,
                            usedLicenseState,
                            detailSettingModeFlag,
                            labelOutFlag,
                            addPredictionDataFlag,
                            addPredictionReasonsFlag,
                            addPrimaryColumnFlag,
                            modelListOrder,
                            templateID,
                            dataPatternID,
                            datasetStat,
                            targetColumnName,
                            templateTargetColumnName,
                            baseTimeColumnName,
                            joinOnColumnName,
                            customWorkFlow,
                            usedColumnIndex,
                            analysiStat,
                            licenseIDPrimary,
                            licenseIDPrimaryPaid,
                            isFavorite,
                            favoriteModelCount,
                            favoriteDataSetCount,
                            timeSeriesLagFeatureSelectMode,
                            lagFeatureIndividualColumns,
                            existLagFeatureColumn,
                            modelFolderName,
                            DatasetStatSimple,
                            internalLicenseKey,
                            "\"" + accuracyAdviceList + "\"",
                            isPredictionIntervalEnabled,
                            createSlideModelDescription,
                            createSlideBizProblem,
                            createSlideUsage,
                            createSlidePhase,
                            createSlideDocumentID,
                            insightIndex,
                            insightName,
                            insightDescription,
                            insightFolderIndex,
                            insightFolderName,
                            insightFolderDescription,
                            insightExportSetting,
                            insightDataStat,
                            "\"" + insightResult + "\"",
                            "\"" + accuracyAdviceBackups + "\""
                        ));
                }
            }
            catch (Exception e)
            {
                // Only the stack trace is logged here, without the exception message.
                Logger.Error(e.StackTrace);
            }
        }

        /// <summary>
        ///  Flushメソッド実行
        /// </summary>
        public static void Flush()
        {
            // Sends out buffered usage telemetry. The feedback and questionnaire clients flush
            // after each of their own sends instead.
            if (tc != null)
            {
                tc.Flush();
            }
        }

        /// <summary>
        ///  Datasetの静的情報をセット
        /// </summary>
        /// <param name="columnListWrappers">カラムの情報</param>
        /// <param name="logFileCountMax">ログに含めるファイルの最大数</param>
        public static void SetDatasetStaticLog(List<ColumnListWrapper> columnListWrappers, int logFileCountMax = 10)
        {
            // Encodes column statistics of up to logFileCountMax column lists into two Base64
            // strings. The full one (name, range, mean, median, missing and text measures,
            // correlation) goes to DatasetStat; the simple one (type letter and name) goes to
            // DatasetStatSimple. Each list is labelled with a 1-based identification name. E.g. 15
            // lists with the default 10 give ten entries joined by nine commas.
            var logFiles = new StringBuilder();
            var fieldStaticFiles = new StringBuilder();
            string logFileStr;
            string fieldStaticsFilesStr;

            // An empty input returns before anything is set, so both dataset fields keep their
            // previous values.
            if (!columnListWrappers.Any())
            {
                return;
            }

            try
            {
            int fileLogCount = 0;
            // max is at least 1 here because the input has at least one list, unless
            // logFileCountMax itself is below 1.
            int max = Math.Min(logFileCountMax, columnListWrappers.Count());
            foreach (var columnListWrapper in columnListWrappers)
            {
                string logFile = string.Empty;
                string fieldStaticsFile = string.Empty;
                var fieldStaticsFiles = new StringBuilder();
                var fieldStaticsSimpleFiles = new StringBuilder();

                    for (int i = 0; i < columnListWrapper.GetSize(); i++)
                    {
                        // Columns are read by position, from 0 up to the size reported by the list
                        // wrapper.
                        ColumnWrapper columnWrapper = columnListWrapper.GetAt(i);

                        // One statistics object serves all measures of the column. Correlation
                        // values are fetched again from the column further down.
                        var statisticsWrapper = columnWrapper.GetStatistics();
                        //  各行の改行削除はここで実施
                        string columnName = DateTimeExtension.ConvertJsonFormatChar(columnWrapper.GetColumnName().ToString());
                        string maxValue = DateTimeExtension.ConvertJsonFormatChar(statisticsWrapper.GetMaxValue().ToString());
                        string minValue = DateTimeExtension.ConvertJsonFormatChar(statisticsWrapper.GetMinValue().ToString());
                        string avgValue = DateTimeExtension.ConvertJsonFormatChar(statisticsWrapper.GetMean().ToString());
                        string medValue = DateTimeExtension.ConvertJsonFormatChar(statisticsWrapper.GetMedian().ToString());
                        string lossFlag = DateTimeExtension.ConvertJsonFormatChar(statisticsWrapper.IsHasLossValue().ToString());
                        string textDataExistFlag = DateTimeExtension.ConvertJsonFormatChar(statisticsWrapper.IsHasTextData().ToString());
                        string textAverageLength = DateTimeExtension.ConvertJsonFormatChar(statisticsWrapper.GetTextAverageLength().ToString());
                        string textLengthUniqueNum = DateTimeExtension.ConvertJsonFormatChar(statisticsWrapper.GetTextLengthUniqueNum().ToString());
                        string uniqueNum = DateTimeExtension.ConvertJsonFormatChar(statisticsWrapper.GetUniqueNum().ToString());
                        string missingNum = DateTimeExtension.ConvertJsonFormatChar(statisticsWrapper.GetMissingNum().ToString());
                        string selectedDateFormatPattern = DateTimeExtension.ConvertJsonFormatChar(statisticsWrapper.GetSelectedDateFormatPattern().ToString());
                        string corCoef = DateTimeExtension.ConvertJsonFormatChar(columnWrapper.GetStatistics().GetCoRCoef().ToString());
                        string corScore = DateTimeExtension.ConvertJsonFormatChar(columnWrapper.GetStatistics().GetCoRScore().ToString());

                        // One statistics record per column, built from a format resource with
                        // fourteen values in this order. The resource must have matching
                        // placeholders.
                        fieldStaticsFile = string.Format(Properties.Resources.IDS_LogSend_ColumnStaticsFormat,
                                            new object[]
                                            {
                                                columnName, maxValue, minValue, avgValue, medValue,
                                                lossFlag, textDataExistFlag, textAverageLength, textLengthUniqueNum, uniqueNum, missingNum, selectedDateFormatPattern, corCoef, corScore
                                            });

                        var dataType = columnWrapper.GetColumnType();
                        string dataTypeString = string.Empty;
                        // Type letters for the simple record: d for date-time, n for real or
                        // integer, c for string, t for text. Any other column type gives an empty
                        // letter.
                        switch (dataType)
                        {
                            case ColumnWrapper.ColumnTypeID.DATETIME:
                                {
                                    dataTypeString = "d";
                                    break;
                                }
                            case ColumnWrapper.ColumnTypeID.REAL:
                            case ColumnWrapper.ColumnTypeID.INTEGER:
                                {
                                    dataTypeString = "n";
                                    break;
                                }
                            case ColumnWrapper.ColumnTypeID.STRING:
                                {
                                    dataTypeString = "c";
                                    break;
                                }
                            case ColumnWrapper.ColumnTypeID.TEXT:
                                {
                                    dataTypeString = "t";
                                    break;
                                }
                        }
                        // The simple record carries only the type letter and the cleaned column
                        // name, which keeps DatasetStatSimple far shorter than DatasetStat.
                        var fieldStaticsSimpleFile = string.Format(Properties.Resources.IDS_LogSend_ColumnStaticsSimpleFormat,
                                            dataTypeString,
                                            columnName);

                        fieldStaticsFiles.Append(fieldStaticsFile);
                        fieldStaticsSimpleFiles.Append(fieldStaticsSimpleFile);
                        // Commas go between columns, not after the last one.
                        if (i != columnListWrapper.GetSize() - 1)
                        {
                            fieldStaticsFiles.Append(",");
                            fieldStaticsSimpleFiles.Append(",");
                        }
                    }

                    // Identification names are numbered from 1 in input order, so the second list
                    // gets index 2.
                    var fileIndex = fileLogCount + 1;
                    var tarminalFileName = string.Format(Properties.Resources.IDS_LogSend_StaticsFileIdentificationName, (fileIndex).ToString());
                    // The full and simple strings for a list share the same identification name,
                    // so entries in the two fields can be matched.
                    logFile = string.Format(Properties.Resources.IDS_LogSend_ColumnListStaticsFormat, tarminalFileName, fieldStaticsFiles.ToString());
                    string fieldStaticsSimpleFileList = string.Format(Properties.Resources.IDS_LogSend_ColumnListStaticsSimpleFormat, tarminalFileName, fieldStaticsSimpleFiles.ToString());

                    logFiles.Append(logFile);
                    fieldStaticFiles.Append(fieldStaticsSimpleFileList);
                    fileLogCount++;
                    // Stops after max lists. The comma is appended only when another list follows.
                    if (fileLogCount >= max)
                    {
                        break;
                    }
                    logFiles.Append(",");
                    fieldStaticFiles.Append(",");
                }
            }
            catch (Exception e)
            {
                // An exception midway is logged, and what was built so far is still wrapped,
                // encoded and stored below, so the fields can hold a partial list.
                Logger.Error($"[Error] LogSendManager SetDatasetStaticLog Error='{e.Message}'");
            }

            // Both strings are wrapped in the same outer format before Base64 encoding, and no
            // MaxLength check is made on them.
            logFileStr = string.Format(Properties.Resources.IDS_LogSend_fileStaticsFormat, logFiles.ToString());
            // 送信サイズ削減のためBASE64にエンコード
            logFileStr = DateTimeExtension.ConvertBase64(logFileStr);
            SetLogElement(LogKeyName.DatasetStat, logFileStr);

            fieldStaticsFilesStr = string.Format(Properties.Resources.IDS_LogSend_fileStaticsFormat, fieldStaticFiles.ToString());
            // 送信サイズ削減のためBASE64にエンコード
            fieldStaticsFilesStr = DateTimeExtension.ConvertBase64(fieldStaticsFilesStr);
            SetLogElement(LogKeyName.DatasetStatSimple, fieldStaticsFilesStr);
        }
        /// <summary>
        /// モデル評価時の寄与度の分析情報をセット
        /// </summary>
        /// <param name="analysisResult"></param>
        /// <param name="tm"></param>
        public static void SetAnalysisLog(AnalysisResultWrapper analysisResult, Training tm)
        {
            // Builds the contribution summary for each series at the first timing only. Each
            // effectiveness entry is written with its positive and negative scores and, per
            // feature, its score and share; multi-class models group features per class instead.
            // The text grows only while it fits MaxLength measured with Base64, and the result is
            // wrapped, Base64-encoded and stored in AnalysiStat.
            try
            {
                // A null result returns inside the try, so nothing is set and the previous
                // AnalysiStat stays.
                if (analysisResult == null)
                {
                    return;
                }

                // InfluenceManager supplies the effectiveness list per series and timing.
                var influenceManager = new InfluenceManager();

                var logMessages = string.Empty;
                // Only the first timing is analysed. An empty timing list gives 0.
                var timing = (int)analysisResult.GetTimingList().ToList().FirstOrDefault();
                var seriesCnt = analysisResult.GetSeriesNameList().GetSize();
                // Series are visited in the order of the result's series name list, which is
                // converted to strings on each pass to pick out the current name.
                for (int si = 0; si < seriesCnt; si++)
                {
                    var isAppend = true;
                    var sn = analysisResult.GetSeriesNameList().ToStringList().ElementAt(si);
                    // The list comes from the model, the series name and the single timing chosen
                    // above.
                    var evaList = influenceManager.GetEffectiveness(tm, sn, timing);
                    int evaCnt = 0;
                    for (int ei = 0; ei < evaList.Count; ei++)
                    {
                        var effectiveness = evaList[ei];
                        var posList = string.Empty;
                        var negList = string.Empty;
                        var evaName = $"{effectiveness.Name}";
                        var evaScorePos = $"{ effectiveness.PositiveScore}";
                        var evaScoreNeg = $"{ effectiveness.NegativeScore}";
                        // The comma follows every entry of a series except its last.
                        var sep = evaCnt != evaList.Count - 1 ? "," : "";
                        // Multi-class results have per-class feature lists instead of positive and
                        // negative lists, so they use a different entry format.
                        if (tm.PredictionType == PredictionType.MultiClassification)
                        {
                            var classCnt = 0;
                            foreach (var featureAndScore in effectiveness.ClassFeatureAndScore)
                            {
                                var featureName = featureAndScore.Name;
                                var featureAndScoresCnt = 0;
                                var tmpFunc = string.Empty;
                                foreach (var score in featureAndScore.FeatureAndScores)
                                {
                                    var scoreName = score.Name;
                                    var scoreVal = score.Score.ToString();
                                    // The share is written as a whole percentage, e.g. 0.256
                                    // formats as 26%, with spacing and sign following the current
                                    // culture.
                                    var occupancy = string.Format("{0:P0}", score.Occupancy);
                                    var result = string.Format(Properties.Resources.IDS_LogSend_PositiveNegativeFormat, scoreName, scoreVal, occupancy);
                                    tmpFunc += result;
                                    if (featureAndScoresCnt != featureAndScore.FeatureAndScores.Count - 1)
                                    {
                                        tmpFunc += ",";
                                    }

                                    featureAndScoresCnt++;
                                }
                                // Each class contributes its name and its comma-joined feature
                                // records, with commas between classes.
                                posList += string.Format(Properties.Resources.IDS_LogSend_MultiPositiveFormat, featureName, tmpFunc);
                                if (classCnt != effectiveness.ClassFeatureAndScore.Count - 1)
                                {
                                    posList += ",";
                                }
                                classCnt++;
                            }
                            // The entry format has no negative list in the multi-class case; the
                            // positive slot carries the per-class groups.
                            var toAppend = string.Format(Properties.Resources.IDS_LogSend_MultiEffectiveLogFormat, evaName, evaScorePos, evaScoreNeg, posList);
                            // Whole entries only. A rejected entry leaves logMessages unchanged
                            // and sets isAppend to false, which leaves the entry loop and then the
                            // series loop.
                            isAppend = TryConcatTextForLog(ref logMessages, toAppend + sep, true);
                            Console.WriteLine(logMessages);

                        }
                        else
                        {
                            // Binary and regression entries list positive and negative
                            // contributors separately, each comma-joined.
                            var posCnt = 0;
                            foreach (var posFeatureAndScore in effectiveness.PositiveFeatureAndScores)
                            {
                                var featureName = posFeatureAndScore.Name;
                                var val = posFeatureAndScore.Score.ToString();
                                var occupancy = string.Format("{0:P0}", posFeatureAndScore.Occupancy);
                                var result = string.Format(Properties.Resources.IDS_LogSend_PositiveNegativeFormat, featureName, val, occupancy);
                                posList += result;
                                if (posCnt != effectiveness.PositiveFeatureAndScores.Count - 1)
                                {
                                    posList += ",";
                                }
                                posCnt++;
                            }
                            var negCnt = 0;
                            foreach (var negFeatureAndScore in effectiveness.NegativeFeatureAndScores)
                            {
                                var featureName = negFeatureAndScore.Name;
                                var val = negFeatureAndScore.Score.ToString();
                                var occupancy = string.Format("{0:P0}", negFeatureAndScore.Occupancy);
                                var result = string.Format(Properties.Resources.IDS_LogSend_PositiveNegativeFormat, featureName, val, occupancy);
                                negList += result;
                                if (negCnt != effectiveness.NegativeFeatureAndScores.Count - 1)
                                {
                                    negList += ",";
                                }
                                negCnt++;
                            }
                            // The standard entry format takes the name, both scores and both
                            // contributor lists.
                            var toAppend = string.Format(Properties.Resources.IDS_LogSend_EffectiveLogFormat, evaName, evaScorePos, evaScoreNeg, posList, negList);
                            isAppend = TryConcatTextForLog(ref logMessages, toAppend + sep, true);
                        }
                        // Once an entry does not fit, no later entry of any series is tried, even
                        // a shorter one.
                        if (!isAppend)
                        {
                            break;
                        }
                        evaCnt++;
                    }
                    if (!isAppend)
                    {
                        break;
                    }
                }

                logMessages = string.Format(Properties.Resources.IDS_LogSend_fileStaticsFormat, logMessages);
                // 送信サイズ削減のためBASE64にエンコード
                logMessages = DateTimeExtension.ConvertBase64(logMessages);
                // The Base64 text replaces any previous analysis. ClearModelLogInfo resets it to
                // the placeholder.
                SetLogElement(LogKeyName.AnalysiStat, logMessages);
            }
            catch (Exception e)
            {
                // Any failure leaves AnalysiStat at its previous value, because the store is the
                // last step of the try.
                Logger.Error($"[Error] LogSendManager SetAnalysisLog Error='{e.Message}'");
            }
        }

        /// <summary>
        /// カスタムワークフローの処理内容をセット
        /// </summary>
        /// <param name="dataset"></param>
        public static void SetCustomWorkFlowLog(DataSet dataset)
        {
            // Serializes the dataset's processing workflow. For each display step it writes the
            // step name in the current culture, the name of its first input preview dataset and
            // its parameter JSON. These are comma-joined, wrapped and Base64-encoded into
            // CustomWorkFlow. Without both the process content and its builder, nothing is set.
            try
            {
                var processContent = dataset.ProcessContentWrap;
                var processContentBuilder = dataset.ProcessContentBuilderWrapper;
                // Both objects are needed: the content gives the step names and parameters, and
                // the builder gives the input datasets.
                if (processContent != null && processContentBuilder != null)
                {
                    string work_flow_log = string.Empty;
                    for (int i = 0; i < processContent.GetDisplayStepCount(); i++)
                    {
                        // Step names are requested in the culture named in SettingManager, so the
                        // same workflow logs differently under different UI languages.
                        string taskName = processContent.GetDisplayStep(PathStringWrapper.FromString(SettingManager.CultureName), i).GetName().ToString();
                        // The builder is queried with i + 1 for display index i, so its step
                        // numbering runs one ahead of the display index.
                        string inputDataset = processContentBuilder.GetStepInputPreviewDatasets(i + 1).FirstOrDefault().GetName().GetStr();
                        // Parameters are taken as the JSON text the content produces for the step.
                        var taskJson = processContent.GetDisplayStepParamsJson(i);
                        work_flow_log += string.Format(Properties.Resources.IDS_LogSend_WorkFlowLogFormat, taskName, inputDataset, taskJson);
                        if (i != processContent.GetDisplayStepCount() - 1)
                        {
                            work_flow_log += ",";
                        }
                    }
                    // The outer format wraps the comma-joined steps before encoding.
                    work_flow_log = string.Format(Properties.Resources.IDS_LogSend_WorkFlowFormat, work_flow_log);
                    // 送信サイズ削減のためBASE64にエンコード
                    work_flow_log = DateTimeExtension.ConvertBase64(work_flow_log);
                    // The encoded workflow replaces the previous value; ClearDatasetLogInfo resets
                    // it.
                    SetLogElement(LogKeyName.CustomWorkFlow, work_flow_log);
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged, and CustomWorkFlow keeps its previous value.
                string message = ex.Message ?? string.Empty;
                Logger.Error($"[Error] SetCustomWorkFlowLog ErrorMessage = '{message}'");
            }

        }

        /// <summary>
        /// Records each column's individual lag feature flag as one element, e.g. (Sales, true)
        /// gives an element holding Sales and True. Elements are comma-joined, wrapped and
        /// Base64-encoded into LagFeatureIndividualColumns. A null list sets nothing, and an empty
        /// list stores the wrapper with no elements.
        /// </summary>
        public static void SetLagFeatureIndividualColumns(List<Tuple<string, bool>> lagFeatureSettingList)
        {
            try
            {
                // Errors inside this block are swallowed by an empty catch, so a failure leaves
                // the field unchanged and logs nothing.
                if (lagFeatureSettingList != null)
                {
                    int fileLogCount = 0;
                    string lagFeatureIndividualcolumn = string.Empty;
                    foreach (var lag in lagFeatureSettingList)
                    {
                        // Column names go through ConvertJsonFormatChar before formatting, as in
                        // SetDatasetStaticLog.
                        string lagColumnName = lag.Item1.ConvertJsonFormatChar();
                        bool lagFlag = lag.Item2;

                        lagFeatureIndividualcolumn += string.Format(Properties.Resources.IDS_LogSend_LagFeatureColumnElementFormat, lagColumnName, lagFlag.ToString());
                        // The comma goes between elements, not after the last one.
                        if (fileLogCount != lagFeatureSettingList.Count - 1)
                        {
                            lagFeatureIndividualcolumn += ",";
                        }
                        fileLogCount++;

                    }
                    // The outer format wraps the joined elements before Base64 encoding.
                    string logFile = string.Format(Properties.Resources.IDS_LogSend_LagFeatureColumnFormat, lagFeatureIndividualcolumn);
                    // 送信サイズ削減のためBASE64にエンコード
                    logFile = DateTimeExtension.ConvertBase64(logFile);
                    SetLogElement(LogKeyName.LagFeatureIndividualColumns, logFile);
                }

            }
            catch { }

        }

        /// <summary>
        /// Sends one insight result event. It sets the insight's row and column counts, replacing
        /// any model counts, stores the serialized log model in InsightResult, tracks
        /// InsightCreateResult, then blanks InsightResult so later events do not repeat it.
        /// </summary>
        public static void TrackInsightLog(DataInsight insight, InsightLogModel logModel)
        {
            // The row count overwrites TrainRowNum and its metric, so later events report the
            // insight's rows until a model log sets them again.
            var insightTarainingRowNum = insight.ActualTrainingDataRowCount.ToString();
            SetLogElement(LogKeyName.TrainRowNum, insightTarainingRowNum);

            var insightTarainingColNum = insight.TrainingDataColumnCount.ToString();
            SetLogElement(LogKeyName.TrainColNum, insightTarainingColNum);

            // The whole log model is serialized with Json.NET default settings.
            var _result = JsonConvert.SerializeObject(logModel);
            // The size is measured as it would be with Base64 against MaxLength. Only when it is
            // over are the score matrices dropped.
            if (!CanSendableByteCounts(_result, doBase64: true))
            {
                // This changes the caller's logModel: after the call, the Scores of every
                // correlation score and coefficient item are empty lists.
                logModel.MultivariateLogModel.CorScore.ForEach(item => item.Scores = new List<List<double>>());
                logModel.MultivariateLogModel.CorCoef.ForEach(item => item.Scores = new List<List<double>>());

                _result = JsonConvert.SerializeObject(logModel);
            }

            // The JSON is stored raw, without Base64. WriteLocalLog quotes and escapes this field
            // in the CSV.
            SetLogElement(LogKeyName.InsightResult, _result);
            // Sent through TrackEvent, so the sharing setting and the one-shot suppression flag
            // apply, and a local CSV row holding the result is written.
            TrackEvent("InsightCreateResult");
            // Resetting to the placeholder right after the event keeps the large JSON out of every
            // later event and CSV row.
            SetLogElement(LogKeyName.InsightResult, "");
        }

        /// <summary>
        ///  ログ送信時、Session開始からの経過時間(ms)算出
        /// </summary>
        /// <returns>経過時間(ms)</returns>
        private static int GetSessionTime()
        {
            // Milliseconds since SessionStartTime, truncated to int, e.g. two minutes three and a
            // half seconds give 123500. An int holds about 24.8 days of milliseconds.
            return (int)(DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now) - SessionStartTime).TotalMilliseconds;
        }

        private static bool TryConcatTextForLog(ref string src, string target, bool doBase64 = false)
        {
            // Appends target to src only if the combined text fits within MaxLength. When it does
            // not fit, src is left untouched and false is returned, so callers keep whole segments
            // only.
            var concattedText = src + target;
            if (CanSendableByteCounts(concattedText, doBase64))
            {
                src = concattedText;
                return true;
            }

            // The caller decides what to do on false; all callers here stop appending.
            return false;
        }

        private static bool CanSendableByteCounts(string target, bool doBase64 = false)
        {
            // Compares the encoded byte count from the GetEncodedByteCount extension, with the
            // doBase64 choice passed through, against MaxLength. A count equal to the limit still
            // passes.
            return target.GetEncodedByteCount(doBase64: doBase64) <= MaxLength;
        }
    }
}
