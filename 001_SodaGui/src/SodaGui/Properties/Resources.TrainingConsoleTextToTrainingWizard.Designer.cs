namespace SodaGui.Properties {
    public partial class Resources {
        
        public static string IDS_TrainingConsoleText_CreateAddicionalTargetFeatureFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_CreateAddicionalTargetFeatureFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_CreateAddicionalTargetFeatureStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_CreateAddicionalTargetFeatureStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_CreateAddicionalTimeFeatureColumn {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_CreateAddicionalTimeFeatureColumn", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_CreateAddicionalTimeFeatureFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_CreateAddicionalTimeFeatureFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_CreateAddicionalTimeFeatureStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_CreateAddicionalTimeFeatureStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataConcatCalcStatFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataConcatCalcStatFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataConcatCalcStatStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataConcatCalcStatStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataConcatEstimationFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataConcatEstimationFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataConcatEstimationStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataConcatEstimationStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataConcatFeatureSelectFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataConcatFeatureSelectFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataConcatFeatureSelectStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataConcatFeatureSelectStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataConcatJoinTablesFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataConcatJoinTablesFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataConcatJoinTablesStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataConcatJoinTablesStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataConcatMakeSelectedDataFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataConcatMakeSelectedDataFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataConcatMakeSelectedDataStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataConcatMakeSelectedDataStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataEvaluationFileSet {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataEvaluationFileSet", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataLargeSizeInfo {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataLargeSizeInfo", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataSplitAllDataInfo {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataSplitAllDataInfo", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataSplitCVIDInfo {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataSplitCVIDInfo", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataSplitCVInfo {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataSplitCVInfo", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataSplitCVNumberInfo {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataSplitCVNumberInfo", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataSplitFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataSplitFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataSplitInfo {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataSplitInfo", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataSplitStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataSplitStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataTimeBasedSplitInfo {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataTimeBasedSplitInfo", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_DataTotalNum {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_DataTotalNum", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_EvaluationFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_EvaluationFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_EvaluationForecastTimingStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_EvaluationForecastTimingStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_EvaluationStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_EvaluationStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_FeatureVectorCration {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_FeatureVectorCration", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_FeatureVectorCreationFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_FeatureVectorCreationFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_FeatureVectorCreationStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_FeatureVectorCreationStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_FirstLinearModelLearningStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_FirstLinearModelLearningStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_FirstNNModelLearningStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_FirstNNModelLearningStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_FirstTimeXGBModelLearningStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_FirstTimeXGBModelLearningStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_FirstXGBModelLearningStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_FirstXGBModelLearningStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_ForecastSeriesColumnName {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_ForecastSeriesColumnName", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_LearningFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_LearningFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_LearningStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_LearningStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_LinearModelLearningFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_LinearModelLearningFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_LinearModelLearningStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_LinearModelLearningStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_LinearModelSelected {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_LinearModelSelected", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_ModelLearningFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_ModelLearningFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_ModelLearningStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_ModelLearningStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_NNModelLearningFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_NNModelLearningFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_NNModelLearningStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_NNModelLearningStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_NNModelSelected {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_NNModelSelected", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_NNTimeModelLearningFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_NNTimeModelLearningFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_NNTimeModelLearningStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_NNTimeModelLearningStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_RegressionStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_RegressionStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_SearchTimeXGBCrossValidation {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_SearchTimeXGBCrossValidation", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_SubLearningFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_SubLearningFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_SubLearningStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_SubLearningStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_TargetColumnName {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_TargetColumnName", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_TimeAllDataInfo {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_TimeAllDataInfo", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_TimeEstimationFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_TimeEstimationFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_TimeEstimationStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_TimeEstimationStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_TimeLineColumnName {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_TimeLineColumnName", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_TimeLineRegressionStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_TimeLineRegressionStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_TimeModelProgressRatio {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_TimeModelProgressRatio", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_TimeXGBLongLearningTimeNotification {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_TimeXGBLongLearningTimeNotification", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_TimeXGBModelLearningFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_TimeXGBModelLearningFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_TimeXGBModelLearningStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_TimeXGBModelLearningStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_TimeXGBModelSelected {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_TimeXGBModelSelected", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_XGBModelLearningFinish {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_XGBModelLearningFinish", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_XGBModelLearningStart {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_XGBModelLearningStart", resourceCulture);
            }
        }
        
        public static string IDS_TrainingConsoleText_XGBModelSelected {
            get {
                return ResourceManager.GetString("IDS_TrainingConsoleText_XGBModelSelected", resourceCulture);
            }
        }
        
        public static string IDS_TrainingDataColmunHeaderCorCoef {
            get {
                return ResourceManager.GetString("IDS_TrainingDataColmunHeaderCorCoef", resourceCulture);
            }
        }
        
        public static string IDS_TrainingDataInput_Browse {
            get {
                return ResourceManager.GetString("IDS_TrainingDataInput_Browse", resourceCulture);
            }
        }
        
        public static string IDS_TrainingDataInput_Drop {
            get {
                return ResourceManager.GetString("IDS_TrainingDataInput_Drop", resourceCulture);
            }
        }
        
        public static string IDS_TrainingDataInput_Title {
            get {
                return ResourceManager.GetString("IDS_TrainingDataInput_Title", resourceCulture);
            }
        }
        
        public static string IDS_TrainingDetail_HelpManualPath {
            get {
                return ResourceManager.GetString("IDS_TrainingDetail_HelpManualPath", resourceCulture);
            }
        }
        
        public static string IDS_TrainingDetailSetting_SelectItemRange {
            get {
                return ResourceManager.GetString("IDS_TrainingDetailSetting_SelectItemRange", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_AdviceScore1_Comment {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_AdviceScore1_Comment", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_AdviceScore2_Comment {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_AdviceScore2_Comment", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_Canceled {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_Canceled", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_DatasetValied {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_DatasetValied", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_DatasetValiedColumnName {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_DatasetValiedColumnName", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_DifferentColumnCount {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_DifferentColumnCount", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_DifferentColumnCount_Sub {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_DifferentColumnCount_Sub", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_DuplicatedTimestamp_ManualLink {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_DuplicatedTimestamp_ManualLink", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_DuplicatingColumns {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_DuplicatingColumns", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_DuplicatingColumns_ManualLink {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_DuplicatingColumns_ManualLink", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_DuplicatingColumns_ManualText {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_DuplicatingColumns_ManualText", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_DuplicatingColumns_Sub {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_DuplicatingColumns_Sub", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_EmptyData {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_EmptyData", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_InsufficientData_ManualLink {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_InsufficientData_ManualLink", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_InsufficientData_ManualText {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_InsufficientData_ManualText", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_InsufficientEvalData {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_InsufficientEvalData", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_InsufficientTrainData {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_InsufficientTrainData", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_InvalidForecastRange {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_InvalidForecastRange", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_InvalidForecastRange_Sub {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_InvalidForecastRange_Sub", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_IOError {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_IOError", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_LearningFailed {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_LearningFailed", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_NoAvailableFeatures {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_NoAvailableFeatures", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_RequiredColumnNotFound {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_RequiredColumnNotFound", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_RequiredColumnNotFound_Sub_ForEval {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_RequiredColumnNotFound_Sub_ForEval", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_RequiredColumnNotFound_Sub_ForPred {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_RequiredColumnNotFound_Sub_ForPred", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_SingleColumnData {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_SingleColumnData", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_SingleColumnData_ManualLink {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_SingleColumnData_ManualLink", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_SingleColumnData_ManualText {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_SingleColumnData_ManualText", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_StreamOpenFailed {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_StreamOpenFailed", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_TimerEnd {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_TimerEnd", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_TooFewCorrectLabel {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_TooFewCorrectLabel", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_TooLessDataVariation {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_TooLessDataVariation", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_TooManyColumns {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_TooManyColumns", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_TooManyColumns_ManualLink {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_TooManyColumns_ManualLink", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_TooManyColumns_ManualText {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_TooManyColumns_ManualText", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_TooManyDataVariation {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_TooManyDataVariation", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_TooManyDefectiveData {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_TooManyDefectiveData", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_UnavailableTaskType {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_UnavailableTaskType", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_UnsupportedCharset {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_UnsupportedCharset", resourceCulture);
            }
        }
        
        public static string IDS_TrainingProgress_UnsupportedFileType {
            get {
                return ResourceManager.GetString("IDS_TrainingProgress_UnsupportedFileType", resourceCulture);
            }
        }
        
        public static string IDS_TrainingSetting_ItemRangeText_DateFormat {
            get {
                return ResourceManager.GetString("IDS_TrainingSetting_ItemRangeText_DateFormat", resourceCulture);
            }
        }
        
        public static string IDS_TrainingSetting_ItemRangeText_Format {
            get {
                return ResourceManager.GetString("IDS_TrainingSetting_ItemRangeText_Format", resourceCulture);
            }
        }
        
        public static string IDS_TrainingSettingView_DataCombine {
            get {
                return ResourceManager.GetString("IDS_TrainingSettingView_DataCombine", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_AboutTimelinePrediction {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_AboutTimelinePrediction", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_AttentionOpenFile {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_AttentionOpenFile", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_Back {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_Back", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_CancelTraining {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_CancelTraining", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_CreateModel {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_CreateModel", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_DetailSetting {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_DetailSetting", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_DetailSettingDescription {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_DetailSettingDescription", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_DetailSettingPopup_Button {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_DetailSettingPopup_Button", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_DetailSettingPopup_Message {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_DetailSettingPopup_Message", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_DetailSettingPopup_Title {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_DetailSettingPopup_Title", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_DetailSettingTitle {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_DetailSettingTitle", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_FilterWatermark {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_FilterWatermark", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_InputDragAndDrop {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_InputDragAndDrop", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_InputFileOpen {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_InputFileOpen", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_InputHowTo {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_InputHowTo", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_InputMessage {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_InputMessage", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_LagFeatureSetting_SelectAll {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_LagFeatureSetting_SelectAll", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_LagFeatureSettingDescription {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_LagFeatureSettingDescription", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_ModelUpdateDescription {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_ModelUpdateDescription", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_ModelUpdateTitle {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_ModelUpdateTitle", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_Next {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_Next", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_NotUseTimelinePrediction {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_NotUseTimelinePrediction", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_PhaseDataCombine {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_PhaseDataCombine", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_PhaseInput {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_PhaseInput", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_PhaseInput1_DataCombine {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_PhaseInput1_DataCombine", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_PhaseInput1_ModelUpdate {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_PhaseInput1_ModelUpdate", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_PhaseInput2_ModelUpdate {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_PhaseInput2_ModelUpdate", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_PhaseInput3_ModelUpdate {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_PhaseInput3_ModelUpdate", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_PhaseSetting {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_PhaseSetting", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_PhaseTraining {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_PhaseTraining", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_PhaseTraining_DataCombine {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_PhaseTraining_DataCombine", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_PredictionTypeSelectDescription {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_PredictionTypeSelectDescription", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_PredictionTypeSelectTitle {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_PredictionTypeSelectTitle", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_SelectItem {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_SelectItem", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_SelectTimeItem {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_SelectTimeItem", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_SimpleSettingDescription {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_SimpleSettingDescription", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_SimpleSettingTitle {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_SimpleSettingTitle", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_TabName_Dataset {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_TabName_Dataset", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_TabName_FileSelect {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_TabName_FileSelect", resourceCulture);
            }
        }
    }
}
