namespace SodaGui.Properties {
    public partial class Resources {
        
        public static string IDS_Questionnaire_Title {
            get {
                return ResourceManager.GetString("IDS_Questionnaire_Title", resourceCulture);
            }
        }
        
        public static string IDS_RangeEvalParam_LogFormat {
            get {
                return ResourceManager.GetString("IDS_RangeEvalParam_LogFormat", resourceCulture);
            }
        }
        
        public static string IDS_Registry_Key_EnableTelemetry {
            get {
                return ResourceManager.GetString("IDS_Registry_Key_EnableTelemetry", resourceCulture);
            }
        }
        
        public static string IDS_Registry_Key_EnableUpdateNotify {
            get {
                return ResourceManager.GetString("IDS_Registry_Key_EnableUpdateNotify", resourceCulture);
            }
        }
        
        public static string IDS_Registry_SettingChangeNotyfy_Telemetry {
            get {
                return ResourceManager.GetString("IDS_Registry_SettingChangeNotyfy_Telemetry", resourceCulture);
            }
        }
        
        public static string IDS_Registry_SettingChangeNotyfy_Update {
            get {
                return ResourceManager.GetString("IDS_Registry_SettingChangeNotyfy_Update", resourceCulture);
            }
        }
        
        public static string IDS_Setting_LicenseStateInvalid {
            get {
                return ResourceManager.GetString("IDS_Setting_LicenseStateInvalid", resourceCulture);
            }
        }
        
        public static string IDS_Setting_LicenseStateTimeFormat {
            get {
                return ResourceManager.GetString("IDS_Setting_LicenseStateTimeFormat", resourceCulture);
            }
        }
        
        public static string IDS_Setting_LicenseStateValue {
            get {
                return ResourceManager.GetString("IDS_Setting_LicenseStateValue", resourceCulture);
            }
        }
        
        public static string IDS_Setting_LicenseTypePredict {
            get {
                return ResourceManager.GetString("IDS_Setting_LicenseTypePredict", resourceCulture);
            }
        }
        
        public static string IDS_Setting_LicenseTypeStandard {
            get {
                return ResourceManager.GetString("IDS_Setting_LicenseTypeStandard", resourceCulture);
            }
        }
        
        public static string IDS_Setting_LicenseTypeStandardPlus {
            get {
                return ResourceManager.GetString("IDS_Setting_LicenseTypeStandardPlus", resourceCulture);
            }
        }
        
        public static string IDS_Setting_LicenseTypeTrial {
            get {
                return ResourceManager.GetString("IDS_Setting_LicenseTypeTrial", resourceCulture);
            }
        }
        
        public static string IDS_Setting_TabLabel_SoftwareInfo {
            get {
                return ResourceManager.GetString("IDS_Setting_TabLabel_SoftwareInfo", resourceCulture);
            }
        }
        
        public static string IDS_Setting_TabLabel_VariousSetting {
            get {
                return ResourceManager.GetString("IDS_Setting_TabLabel_VariousSetting", resourceCulture);
            }
        }
        
        public static string IDS_SettingRedisplay_Description {
            get {
                return ResourceManager.GetString("IDS_SettingRedisplay_Description", resourceCulture);
            }
        }
        
        public static string IDS_SettingRedisplay_OKButton {
            get {
                return ResourceManager.GetString("IDS_SettingRedisplay_OKButton", resourceCulture);
            }
        }
        
        public static string IDS_SoftwareInfo_Email_Subject {
            get {
                return ResourceManager.GetString("IDS_SoftwareInfo_Email_Subject", resourceCulture);
            }
        }
        
        public static string IDS_SoftwareInfo_URL_Address_SNC {
            get {
                return ResourceManager.GetString("IDS_SoftwareInfo_URL_Address_SNC", resourceCulture);
            }
        }
        
        public static string IDS_SoftwareInfo_URL_InAppHelp_Form_SNC {
            get {
                return ResourceManager.GetString("IDS_SoftwareInfo_URL_InAppHelp_Form_SNC", resourceCulture);
            }
        }
        
        public static string IDS_SoftwareInfoTab_VersionLastUpdate_Format {
            get {
                return ResourceManager.GetString("IDS_SoftwareInfoTab_VersionLastUpdate_Format", resourceCulture);
            }
        }
        
        public static string IDS_Summary_Accuracy_ToolTip {
            get {
                return ResourceManager.GetString("IDS_Summary_Accuracy_ToolTip", resourceCulture);
            }
        }
        
        public static string IDS_Summary_AUC_ToolTip {
            get {
                return ResourceManager.GetString("IDS_Summary_AUC_ToolTip", resourceCulture);
            }
        }
        
        public static string IDS_Summary_ErrorMedium_ToolTip {
            get {
                return ResourceManager.GetString("IDS_Summary_ErrorMedium_ToolTip", resourceCulture);
            }
        }
        
        public static string IDS_Summary_RSquared_ToolTip {
            get {
                return ResourceManager.GetString("IDS_Summary_RSquared_ToolTip", resourceCulture);
            }
        }
        
        public static string IDS_TemplateCategoryName_CatBaisic {
            get {
                return ResourceManager.GetString("IDS_TemplateCategoryName_CatBaisic", resourceCulture);
            }
        }
        
        public static string IDS_TemplateCategoryName_CatBaisic_Description {
            get {
                return ResourceManager.GetString("IDS_TemplateCategoryName_CatBaisic_Description", resourceCulture);
            }
        }
        
        public static string IDS_TemplateCategoryName_CatDemandForecast {
            get {
                return ResourceManager.GetString("IDS_TemplateCategoryName_CatDemandForecast", resourceCulture);
            }
        }
        
        public static string IDS_TemplateCategoryName_CatDemandForecast_Description {
            get {
                return ResourceManager.GetString("IDS_TemplateCategoryName_CatDemandForecast_Description", resourceCulture);
            }
        }
        
        public static string IDS_TemplateCategoryName_CatManagement {
            get {
                return ResourceManager.GetString("IDS_TemplateCategoryName_CatManagement", resourceCulture);
            }
        }
        
        public static string IDS_TemplateCategoryName_CatManagement_Description {
            get {
                return ResourceManager.GetString("IDS_TemplateCategoryName_CatManagement_Description", resourceCulture);
            }
        }
        
        public static string IDS_TemplateCategoryName_CatManufacturing {
            get {
                return ResourceManager.GetString("IDS_TemplateCategoryName_CatManufacturing", resourceCulture);
            }
        }
        
        public static string IDS_TemplateCategoryName_CatManufacturing_Description {
            get {
                return ResourceManager.GetString("IDS_TemplateCategoryName_CatManufacturing_Description", resourceCulture);
            }
        }
        
        public static string IDS_TemplateCategoryName_CatMarketing {
            get {
                return ResourceManager.GetString("IDS_TemplateCategoryName_CatMarketing", resourceCulture);
            }
        }
        
        public static string IDS_TemplateCategoryName_CatMarketing_Description {
            get {
                return ResourceManager.GetString("IDS_TemplateCategoryName_CatMarketing_Description", resourceCulture);
            }
        }
        
        public static string IDS_TemplateCategoryName_CatRAndD {
            get {
                return ResourceManager.GetString("IDS_TemplateCategoryName_CatRAndD", resourceCulture);
            }
        }
        
        public static string IDS_TemplateCategoryName_CatRAndD_Description {
            get {
                return ResourceManager.GetString("IDS_TemplateCategoryName_CatRAndD_Description", resourceCulture);
            }
        }
        
        public static string IDS_TemplateComplete_Description {
            get {
                return ResourceManager.GetString("IDS_TemplateComplete_Description", resourceCulture);
            }
        }
        
        public static string IDS_TemplateComplete_Title {
            get {
                return ResourceManager.GetString("IDS_TemplateComplete_Title", resourceCulture);
            }
        }
        
        public static string IDS_TemplateFileSelect_FileInputErrorMsg {
            get {
                return ResourceManager.GetString("IDS_TemplateFileSelect_FileInputErrorMsg", resourceCulture);
            }
        }
        
        public static string IDS_TemplateTab_CreateTemplate_HelpDirID {
            get {
                return ResourceManager.GetString("IDS_TemplateTab_CreateTemplate_HelpDirID", resourceCulture);
            }
        }
        
        public static string IDS_TemplateTab_CreateTemplate_HelpURL {
            get {
                return ResourceManager.GetString("IDS_TemplateTab_CreateTemplate_HelpURL", resourceCulture);
            }
        }
        
        public static string IDS_TemplateWizard_CancelCreateDatasetMsg {
            get {
                return ResourceManager.GetString("IDS_TemplateWizard_CancelCreateDatasetMsg", resourceCulture);
            }
        }
        
        public static string IDS_TemplateWizard_LastStepTitle {
            get {
                return ResourceManager.GetString("IDS_TemplateWizard_LastStepTitle", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_CommonError_ManualLink {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_CommonError_ManualLink", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_CommonError_ManualText {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_CommonError_ManualText", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_DuplicatedTimestamp {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_DuplicatedTimestamp", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_DuplicatedTimestamp_ManualText {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_DuplicatedTimestamp_ManualText", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_ForecastSeriesCountRequirement {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_ForecastSeriesCountRequirement", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_ForecastSeriesRequirement {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_ForecastSeriesRequirement", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_ForecastSeriesRequirement_Sub {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_ForecastSeriesRequirement_Sub", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_InsufficientTrainingData {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_InsufficientTrainingData", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_PredPeriodUnit_After {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_PredPeriodUnit_After", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_PredPeriodUnit_Day {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_PredPeriodUnit_Day", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_PredPeriodUnit_Hour {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_PredPeriodUnit_Hour", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_PredPeriodUnit_Minute {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_PredPeriodUnit_Minute", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_PredPeriodUnit_Month {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_PredPeriodUnit_Month", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_PredPeriodUnit_Row {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_PredPeriodUnit_Row", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_PredPeriodUnit_RowNum {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_PredPeriodUnit_RowNum", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_PredPeriodUnit_Year {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_PredPeriodUnit_Year", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_PredSeries_NoTarget {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_PredSeries_NoTarget", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_TooFewAvailableDataCount {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_TooFewAvailableDataCount", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_TooFewAvailableTimeStamp {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_TooFewAvailableTimeStamp", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_TooLowDataSatisfactionRate {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_TooLowDataSatisfactionRate", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_TooLowEvenIntervalRate {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_TooLowEvenIntervalRate", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_TooManyColumnsForTimelineMode {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_TooManyColumnsForTimelineMode", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_TooManyColumnsForTimelineMode_Sub {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_TooManyColumnsForTimelineMode_Sub", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_UnsupportedTimeline {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_UnsupportedTimeline", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_UnsupportedTimeline_Sub {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_UnsupportedTimeline_Sub", resourceCulture);
            }
        }
        
        public static string IDS_TimelineEdit_UnsupportedTimeUnit {
            get {
                return ResourceManager.GetString("IDS_TimelineEdit_UnsupportedTimeUnit", resourceCulture);
            }
        }
        
        public static string IDS_TimeXGBModelLearningFailed {
            get {
                return ResourceManager.GetString("IDS_TimeXGBModelLearningFailed", resourceCulture);
            }
        }
        
        public static string IDS_TimeXGBModelLearningSuccess {
            get {
                return ResourceManager.GetString("IDS_TimeXGBModelLearningSuccess", resourceCulture);
            }
        }
        
        public static string IDS_Training_Finish {
            get {
                return ResourceManager.GetString("IDS_Training_Finish", resourceCulture);
            }
        }
        
        public static string IDS_Training_Progress {
            get {
                return ResourceManager.GetString("IDS_Training_Progress", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_AdviceCreationFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_AdviceCreationFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_AdviceCreationStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_AdviceCreationStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_AnalysisFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_AnalysisFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_AnalysisStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_AnalysisStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_ClassificationStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_ClassificationStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_ColumnStatInfo {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_ColumnStatInfo", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_CreateAddicionalTargetFeatureColumn {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_CreateAddicionalTargetFeatureColumn", resourceCulture);
            }
        }
    }
}
