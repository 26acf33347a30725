namespace SodaGui.Properties {
    public partial class Resources {
        
        public static string IDS_LicenseError_LicensePaidContact {
            get {
                return ResourceManager.GetString("IDS_LicenseError_LicensePaidContact", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_LicensePaidLink {
            get {
                return ResourceManager.GetString("IDS_LicenseError_LicensePaidLink", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_LicensePaidLinkInfo {
            get {
                return ResourceManager.GetString("IDS_LicenseError_LicensePaidLinkInfo", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_LimitFunction {
            get {
                return ResourceManager.GetString("IDS_LicenseError_LimitFunction", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_LoginConflict {
            get {
                return ResourceManager.GetString("IDS_LicenseError_LoginConflict", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_NetworkError {
            get {
                return ResourceManager.GetString("IDS_LicenseError_NetworkError", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_NetworkHTTPError {
            get {
                return ResourceManager.GetString("IDS_LicenseError_NetworkHTTPError", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_NetworkNameResolve {
            get {
                return ResourceManager.GetString("IDS_LicenseError_NetworkNameResolve", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_NetworkProxyAuthFailed {
            get {
                return ResourceManager.GetString("IDS_LicenseError_NetworkProxyAuthFailed", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_NetworkTimeOut {
            get {
                return ResourceManager.GetString("IDS_LicenseError_NetworkTimeOut", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_NoExecuteCreateDataset {
            get {
                return ResourceManager.GetString("IDS_LicenseError_NoExecuteCreateDataset", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_NoExecuteCreateInsight {
            get {
                return ResourceManager.GetString("IDS_LicenseError_NoExecuteCreateInsight", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_NoExecuteCreateLearnModel {
            get {
                return ResourceManager.GetString("IDS_LicenseError_NoExecuteCreateLearnModel", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_NoExecutePrediction {
            get {
                return ResourceManager.GetString("IDS_LicenseError_NoExecutePrediction", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_RevokedLicense {
            get {
                return ResourceManager.GetString("IDS_LicenseError_RevokedLicense", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_Ticket_Lock_Mismatch {
            get {
                return ResourceManager.GetString("IDS_LicenseError_Ticket_Lock_Mismatch", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_TrialLicenseRevoke {
            get {
                return ResourceManager.GetString("IDS_LicenseError_TrialLicenseRevoke", resourceCulture);
            }
        }
        
        public static string IDS_LicenseError_UnavailableVersion {
            get {
                return ResourceManager.GetString("IDS_LicenseError_UnavailableVersion", resourceCulture);
            }
        }
        
        public static string IDS_LicenseHome_TrialLicenseDropMsg {
            get {
                return ResourceManager.GetString("IDS_LicenseHome_TrialLicenseDropMsg", resourceCulture);
            }
        }
        
        public static string IDS_LicenseRegister_NotEnabledLicenseFile {
            get {
                return ResourceManager.GetString("IDS_LicenseRegister_NotEnabledLicenseFile", resourceCulture);
            }
        }
        
        public static string IDS_LicenseRegisterFailed_Title {
            get {
                return ResourceManager.GetString("IDS_LicenseRegisterFailed_Title", resourceCulture);
            }
        }
        
        public static string IDS_LicenseRegisterSuccess_Msg {
            get {
                return ResourceManager.GetString("IDS_LicenseRegisterSuccess_Msg", resourceCulture);
            }
        }
        
        public static string IDS_LicenseRegisterSuccess_Title {
            get {
                return ResourceManager.GetString("IDS_LicenseRegisterSuccess_Title", resourceCulture);
            }
        }
        
        public static string IDS_LogInfo_AppVersionType {
            get {
                return ResourceManager.GetString("IDS_LogInfo_AppVersionType", resourceCulture);
            }
        }
        
        public static string IDS_LogInfo_OSVersion_Format {
            get {
                return ResourceManager.GetString("IDS_LogInfo_OSVersion_Format", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_ColumnListStaticsFormat {
            get {
                return ResourceManager.GetString("IDS_LogSend_ColumnListStaticsFormat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_ColumnListStaticsSimpleFormat {
            get {
                return ResourceManager.GetString("IDS_LogSend_ColumnListStaticsSimpleFormat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_ColumnStaticsFormat {
            get {
                return ResourceManager.GetString("IDS_LogSend_ColumnStaticsFormat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_ColumnStaticsSimpleFormat {
            get {
                return ResourceManager.GetString("IDS_LogSend_ColumnStaticsSimpleFormat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_EffectiveLogFormat {
            get {
                return ResourceManager.GetString("IDS_LogSend_EffectiveLogFormat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_fileStaticsFormat {
            get {
                return ResourceManager.GetString("IDS_LogSend_fileStaticsFormat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_InstrumentationKey {
            get {
                return ResourceManager.GetString("IDS_LogSend_InstrumentationKey", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_AccuracyAdviceBackups {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_AccuracyAdviceBackups", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_AccuracyAdviceList {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_AccuracyAdviceList", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_AddPredictionDataFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_AddPredictionDataFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_AddPredictionReasonsFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_AddPredictionReasonsFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_AddPrimaryColumnFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_AddPrimaryColumnFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_AnalysiStat {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_AnalysiStat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_AppFileName {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_AppFileName", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_AppVersion {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_AppVersion", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_AppVersionType {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_AppVersionType", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_BaseTimeColumnName {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_BaseTimeColumnName", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_CreateSlideBizProblem {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_CreateSlideBizProblem", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_CreateSlideDocumentID {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_CreateSlideDocumentID", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_CreateSlideModelDesc {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_CreateSlideModelDesc", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_CreateSlidePhase {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_CreateSlidePhase", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_CreateSlideUsage {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_CreateSlideUsage", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_CustomWorkFlow {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_CustomWorkFlow", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_CVFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_CVFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_DataPatternID {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_DataPatternID", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_DatasetStat {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_DatasetStat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_DatasetStatSimple {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_DatasetStatSimple", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_DetailSettingModeFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_DetailSettingModeFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EstimatedTimeListMsec {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EstimatedTimeListMsec", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalDataFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalDataFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricBinAccuracy {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricBinAccuracy", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricBinAUC {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricBinAUC", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricBinFmeasure {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricBinFmeasure", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricBinPrecision {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricBinPrecision", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricBinRecall {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricBinRecall", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricMulAccuracy {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricMulAccuracy", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricMulAveFmeasure {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricMulAveFmeasure", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricMulAvePrecision {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricMulAvePrecision", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricMulAveRecall {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricMulAveRecall", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricRegMAE {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricRegMAE", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricRegMedAE {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricRegMedAE", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricRegMedAPE {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricRegMedAPE", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricRegR2 {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricRegR2", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricRegRMSE {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricRegRMSE", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricRegTimeSeries {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricRegTimeSeries", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_EvalMetricSummary {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_EvalMetricSummary", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ExcecFeatureSelectFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ExcecFeatureSelectFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ExistLagFeatureColumn {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ExistLagFeatureColumn", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_FavoriteDataSetCount {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_FavoriteDataSetCount", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_FavoriteModelCount {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_FavoriteModelCount", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ImbalancedFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ImbalancedFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_InsightDataStat {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_InsightDataStat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_InsightDescription {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_InsightDescription", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_InsightExportSetting {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_InsightExportSetting", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_InsightFolderDescription {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_InsightFolderDescription", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_InsightFolderIndex {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_InsightFolderIndex", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_InsightFolderName {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_InsightFolderName", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_InsightIndex {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_InsightIndex", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_InsightName {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_InsightName", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_InsightResult {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_InsightResult", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_InternalLicenseKey {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_InternalLicenseKey", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_IsFavorite {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_IsFavorite", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_IsPredictionIntervalEnabled {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_IsPredictionIntervalEnabled", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ItemType {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ItemType", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_JoinOnColumnName {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_JoinOnColumnName", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_KeyColumnChangeFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_KeyColumnChangeFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_LabelOutFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_LabelOutFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_LagFeatureIndividualColumns {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_LagFeatureIndividualColumns", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_LicenseEndDate {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_LicenseEndDate", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_LicenseIDPrimary {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_LicenseIDPrimary", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_LicenseIDPrimaryPaid {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_LicenseIDPrimaryPaid", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ModelExportIDFrom {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ModelExportIDFrom", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ModelExportIDTo {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ModelExportIDTo", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ModelFolderName {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ModelFolderName", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ModelIndex {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ModelIndex", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ModelLevel {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ModelLevel", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ModelListOrder {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ModelListOrder", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ModelUpdateFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ModelUpdateFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ModelUpdateNewSummary {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ModelUpdateNewSummary", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ModelUpdateOldModelIdx {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ModelUpdateOldModelIdx", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ModelUpdateOldProjectIdx {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ModelUpdateOldProjectIdx", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ModelUpdateOldSummary {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ModelUpdateOldSummary", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ModelUpdateResult {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ModelUpdateResult", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_Name {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_Name", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_NNModelSelectedId {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_NNModelSelectedId", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_PredTypeNum {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_PredTypeNum", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_ProjectIndex {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_ProjectIndex", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_RangeEvalFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_RangeEvalFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_RangeEvalParam {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_RangeEvalParam", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_SampleDatasetFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_SampleDatasetFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_Session_ID {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_Session_ID", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_SessionTimeMsec {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_SessionTimeMsec", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TargetClassRatio {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TargetClassRatio", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TargetColumnName {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TargetColumnName", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TemplateID {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TemplateID", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TemplateTargetColumnName {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TemplateTargetColumnName", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TimeSeriesBeforeLoadAllFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TimeSeriesBeforeLoadAllFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TimeSeriesForecastFrom {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TimeSeriesForecastFrom", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TimeSeriesForecastTo {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TimeSeriesForecastTo", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TimeSeriesLagFeatureSelectMode {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TimeSeriesLagFeatureSelectMode", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TimeSeriesModelFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TimeSeriesModelFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TimeSeriesNumEval {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TimeSeriesNumEval", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TimeSeriesNumSeriesAfter {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TimeSeriesNumSeriesAfter", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TimeSeriesNumSeriesBefore {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TimeSeriesNumSeriesBefore", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TimeSeriesPredictAutoFlag {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TimeSeriesPredictAutoFlag", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TimeSeriesTimeInterval {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TimeSeriesTimeInterval", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TimeSeriesTimeUnit {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TimeSeriesTimeUnit", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_Timestamp {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_Timestamp", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TrainColApproxNum {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TrainColApproxNum", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TrainColNum {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TrainColNum", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TrainEvalEstimatedTimeSec {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TrainEvalEstimatedTimeSec", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TrainEvalTimeSec {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TrainEvalTimeSec", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TrainRowApproxNum {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TrainRowApproxNum", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_TrainRowNum {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_TrainRowNum", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_UsedColumnIndex {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_UsedColumnIndex", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_UsedLicenseState {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_UsedLicenseState", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_User_ID {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_User_ID", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_Key_XGBModelSelectedId {
            get {
                return ResourceManager.GetString("IDS_LogSend_Key_XGBModelSelectedId", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_LagFeatureColumnElementFormat {
            get {
                return ResourceManager.GetString("IDS_LogSend_LagFeatureColumnElementFormat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_LagFeatureColumnFormat {
            get {
                return ResourceManager.GetString("IDS_LogSend_LagFeatureColumnFormat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_LagFeatureListFormat {
            get {
                return ResourceManager.GetString("IDS_LogSend_LagFeatureListFormat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_LocalSaveFormat {
            get {
                return ResourceManager.GetString("IDS_LogSend_LocalSaveFormat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_MultiEffectiveLogFormat {
            get {
                return ResourceManager.GetString("IDS_LogSend_MultiEffectiveLogFormat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_MultiPositiveFormat {
            get {
                return ResourceManager.GetString("IDS_LogSend_MultiPositiveFormat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_NoValue {
            get {
                return ResourceManager.GetString("IDS_LogSend_NoValue", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_PositiveNegativeFormat {
            get {
                return ResourceManager.GetString("IDS_LogSend_PositiveNegativeFormat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_StaticsFileIdentificationName {
            get {
                return ResourceManager.GetString("IDS_LogSend_StaticsFileIdentificationName", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_WorkFlowFormat {
            get {
                return ResourceManager.GetString("IDS_LogSend_WorkFlowFormat", resourceCulture);
            }
        }
        
        public static string IDS_LogSend_WorkFlowLogFormat {
            get {
                return ResourceManager.GetString("IDS_LogSend_WorkFlowLogFormat", resourceCulture);
            }
        }
        
        public static string IDS_MainWindow_Title {
            get {
                return ResourceManager.GetString("IDS_MainWindow_Title", resourceCulture);
            }
        }
        
        public static string IDS_MainWindow_Title_RDC_Suffix {
            get {
                return ResourceManager.GetString("IDS_MainWindow_Title_RDC_Suffix", resourceCulture);
            }
        }
        
        public static string IDS_MainWindow_Title_SFG_Suffix {
            get {
                return ResourceManager.GetString("IDS_MainWindow_Title_SFG_Suffix", resourceCulture);
            }
        }
        
        public static string IDS_Manual_HeaderTitle {
            get {
                return ResourceManager.GetString("IDS_Manual_HeaderTitle", resourceCulture);
            }
        }
        
        public static string IDS_ManualPopup_Text {
            get {
                return ResourceManager.GetString("IDS_ManualPopup_Text", resourceCulture);
            }
        }
        
        public static string IDS_MergedPredictResult_OutputFileName {
            get {
                return ResourceManager.GetString("IDS_MergedPredictResult_OutputFileName", resourceCulture);
            }
        }
        
        public static string IDS_Message_AppCloseMsg {
            get {
                return ResourceManager.GetString("IDS_Message_AppCloseMsg", resourceCulture);
            }
        }
        
        public static string IDS_Model_HeaderTitle {
            get {
                return ResourceManager.GetString("IDS_Model_HeaderTitle", resourceCulture);
            }
        }
        
        public static string IDS_ModelAccuracyAdvice_AdviceCloseLogFormat {
            get {
                return ResourceManager.GetString("IDS_ModelAccuracyAdvice_AdviceCloseLogFormat", resourceCulture);
            }
        }
        
        public static string IDS_ModelAccuracyAdvice_AdviceOpenLogFormat {
            get {
                return ResourceManager.GetString("IDS_ModelAccuracyAdvice_AdviceOpenLogFormat", resourceCulture);
            }
        }
    }
}
