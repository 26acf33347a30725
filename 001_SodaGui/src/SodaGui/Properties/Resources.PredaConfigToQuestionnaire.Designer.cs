namespace SodaGui.Properties {
    public partial class Resources {
        
        public static string IDS_PredaConfig_Key_InternalDistribution {
            get {
                return ResourceManager.GetString("IDS_PredaConfig_Key_InternalDistribution", resourceCulture);
            }
        }
        
        public static string IDS_PredaConfig_Key_Language {
            get {
                return ResourceManager.GetString("IDS_PredaConfig_Key_Language", resourceCulture);
            }
        }
        
        public static string IDS_PredaConfig_Key_NetworkCheck_URL {
            get {
                return ResourceManager.GetString("IDS_PredaConfig_Key_NetworkCheck_URL", resourceCulture);
            }
        }
        
        public static string IDS_PredaConfig_Key_Questionnaire_URL {
            get {
                return ResourceManager.GetString("IDS_PredaConfig_Key_Questionnaire_URL", resourceCulture);
            }
        }
        
        public static string IDS_PredaConfig_Key_UpdateJsonURL {
            get {
                return ResourceManager.GetString("IDS_PredaConfig_Key_UpdateJsonURL", resourceCulture);
            }
        }
        
        public static string IDS_PredaConfig_SurveyJson_URL {
            get {
                return ResourceManager.GetString("IDS_PredaConfig_SurveyJson_URL", resourceCulture);
            }
        }
        
        public static string IDS_Prediction_CancelConfirmDlg_Msg {
            get {
                return ResourceManager.GetString("IDS_Prediction_CancelConfirmDlg_Msg", resourceCulture);
            }
        }
        
        public static string IDS_Prediction_CancelMsg {
            get {
                return ResourceManager.GetString("IDS_Prediction_CancelMsg", resourceCulture);
            }
        }
        
        public static string IDS_Prediction_CopyClipBoard_ButtonLabel {
            get {
                return ResourceManager.GetString("IDS_Prediction_CopyClipBoard_ButtonLabel", resourceCulture);
            }
        }
        
        public static string IDS_Prediction_CopyClipBoard_OutPutFolder {
            get {
                return ResourceManager.GetString("IDS_Prediction_CopyClipBoard_OutPutFolder", resourceCulture);
            }
        }
        
        public static string IDS_Prediction_CopyClipBoard_PredictionFileName {
            get {
                return ResourceManager.GetString("IDS_Prediction_CopyClipBoard_PredictionFileName", resourceCulture);
            }
        }
        
        public static string IDS_Prediction_ModelUpdate_MuxedFileName {
            get {
                return ResourceManager.GetString("IDS_Prediction_ModelUpdate_MuxedFileName", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_Browse {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_Browse", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_Drop {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_Drop", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_Err_ColumnNotMatched {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_Err_ColumnNotMatched", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_Err_DataReadFailed {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_Err_DataReadFailed", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_Err_NoMatch {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_Err_NoMatch", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_Err_PredictionFailed {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_Err_PredictionFailed", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_InvalidSeries {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_InvalidSeries", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_InvalidSeries_OmitCount {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_InvalidSeries_OmitCount", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_OtherFile {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_OtherFile", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_PredDataSelectMsg {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_PredDataSelectMsg", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_Timeline_AutoCreateData {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_Timeline_AutoCreateData", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_Timeline_AutoCreateFileName {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_Timeline_AutoCreateFileName", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_Timeline_DisableAutoCreateData {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_Timeline_DisableAutoCreateData", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_Timeline_EnableAutoCreateData {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_Timeline_EnableAutoCreateData", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_Timeline_PeriodMsg {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_Timeline_PeriodMsg", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataInput_Title {
            get {
                return ResourceManager.GetString("IDS_PredictionDataInput_Title", resourceCulture);
            }
        }
        
        public static string IDS_PredictionDataUsedManual_Path {
            get {
                return ResourceManager.GetString("IDS_PredictionDataUsedManual_Path", resourceCulture);
            }
        }
        
        public static string IDS_PredictionFileSelect_DatacombineDescription {
            get {
                return ResourceManager.GetString("IDS_PredictionFileSelect_DatacombineDescription", resourceCulture);
            }
        }
        
        public static string IDS_PredictionHistory_Date {
            get {
                return ResourceManager.GetString("IDS_PredictionHistory_Date", resourceCulture);
            }
        }
        
        public static string IDS_PredictionHistory_DeleteConfirmMsg {
            get {
                return ResourceManager.GetString("IDS_PredictionHistory_DeleteConfirmMsg", resourceCulture);
            }
        }
        
        public static string IDS_PredictionHistory_Description {
            get {
                return ResourceManager.GetString("IDS_PredictionHistory_Description", resourceCulture);
            }
        }
        
        public static string IDS_PredictionHistory_FileName {
            get {
                return ResourceManager.GetString("IDS_PredictionHistory_FileName", resourceCulture);
            }
        }
        
        public static string IDS_PredictionHistory_Title {
            get {
                return ResourceManager.GetString("IDS_PredictionHistory_Title", resourceCulture);
            }
        }
        
        public static string IDS_PredictionManual_Path {
            get {
                return ResourceManager.GetString("IDS_PredictionManual_Path", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_CalcEstimateTime {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_CalcEstimateTime", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_CreatePreview {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_CreatePreview", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_DoneWithError {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_DoneWithError", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_Error_AutogenRequirement {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_Error_AutogenRequirement", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_Error_IndivisibleDatetime {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_Error_IndivisibleDatetime", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_Error_IndivisibleDatetime_Sub {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_Error_IndivisibleDatetime_Sub", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_Error_InvalidSeries {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_Error_InvalidSeries", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_Error_InvalidSeries_DetailFormat {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_Error_InvalidSeries_DetailFormat", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_Error_OutOfForecastableRange {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_Error_OutOfForecastableRange", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_Error_OutOfForecastableRange_DetailFormat {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_Error_OutOfForecastableRange_DetailFormat", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_Error_UnsupportedDateTimeFormat {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_Error_UnsupportedDateTimeFormat", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_Error_UnsupportedDateTimeFormat_Sub {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_Error_UnsupportedDateTimeFormat_Sub", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_Export {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_Export", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_FailedResultSave {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_FailedResultSave", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_LessThan1Minute {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_LessThan1Minute", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_NoSaveMsg {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_NoSaveMsg", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_PredictionCancel {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_PredictionCancel", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_PredictionFinish {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_PredictionFinish", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_PredictionNow {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_PredictionNow", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_Preview {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_Preview", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_RemainingTimeFormat {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_RemainingTimeFormat", resourceCulture);
            }
        }
        
        public static string IDS_PredictionProgress_TimeDone {
            get {
                return ResourceManager.GetString("IDS_PredictionProgress_TimeDone", resourceCulture);
            }
        }
        
        public static string IDS_PredictionResult_ExecutionDate {
            get {
                return ResourceManager.GetString("IDS_PredictionResult_ExecutionDate", resourceCulture);
            }
        }
        
        public static string IDS_PredictionResult_ExecutionDate_Format {
            get {
                return ResourceManager.GetString("IDS_PredictionResult_ExecutionDate_Format", resourceCulture);
            }
        }
        
        public static string IDS_PredictionResult_Export {
            get {
                return ResourceManager.GetString("IDS_PredictionResult_Export", resourceCulture);
            }
        }
        
        public static string IDS_PredictionResult_PredictionData {
            get {
                return ResourceManager.GetString("IDS_PredictionResult_PredictionData", resourceCulture);
            }
        }
        
        public static string IDS_PredictionResultPreview_PredictCalculate {
            get {
                return ResourceManager.GetString("IDS_PredictionResultPreview_PredictCalculate", resourceCulture);
            }
        }
        
        public static string IDS_PredictionTop_AddOrgData {
            get {
                return ResourceManager.GetString("IDS_PredictionTop_AddOrgData", resourceCulture);
            }
        }
        
        public static string IDS_PredictionTop_AddReason {
            get {
                return ResourceManager.GetString("IDS_PredictionTop_AddReason", resourceCulture);
            }
        }
        
        public static string IDS_PredictionTop_Data {
            get {
                return ResourceManager.GetString("IDS_PredictionTop_Data", resourceCulture);
            }
        }
        
        public static string IDS_PredictionTop_LabelOut_BinaryClassification {
            get {
                return ResourceManager.GetString("IDS_PredictionTop_LabelOut_BinaryClassification", resourceCulture);
            }
        }
        
        public static string IDS_PredictionTop_LabelOut_Other {
            get {
                return ResourceManager.GetString("IDS_PredictionTop_LabelOut_Other", resourceCulture);
            }
        }
        
        public static string IDS_PredictionTop_Option {
            get {
                return ResourceManager.GetString("IDS_PredictionTop_Option", resourceCulture);
            }
        }
        
        public static string IDS_PredictionTop_RowNum {
            get {
                return ResourceManager.GetString("IDS_PredictionTop_RowNum", resourceCulture);
            }
        }
        
        public static string IDS_PredictionTop_SelectColumn {
            get {
                return ResourceManager.GetString("IDS_PredictionTop_SelectColumn", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_AttentionOpenFile {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_AttentionOpenFile", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_AutoGenerateAutoDescription {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_AutoGenerateAutoDescription", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_AutoGenerateAutoLabel {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_AutoGenerateAutoLabel", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_AutoGenerateFileWartermark {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_AutoGenerateFileWartermark", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_AutoGenerateSelectFile {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_AutoGenerateSelectFile", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_AutoGenerateSelectLabel {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_AutoGenerateSelectLabel", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_AutoGenerateTitle {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_AutoGenerateTitle", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_Back {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_Back", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_BrowseSampleOfUse {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_BrowseSampleOfUse", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_CompleteClose {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_CompleteClose", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_CompleteOpenFolder {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_CompleteOpenFolder", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_CompleteOpenHowTo {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_CompleteOpenHowTo", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_CompleteTitle {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_CompleteTitle", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_CompleteTitleWithSkip {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_CompleteTitleWithSkip", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_DatasetPredictDataSelect {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_DatasetPredictDataSelect", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_DatasetPredictDataSelect_NextPage {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_DatasetPredictDataSelect_NextPage", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_InputFileDragAndDrop {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_InputFileDragAndDrop", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_InputFileHowTo {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_InputFileHowTo", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_InputFileOpen {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_InputFileOpen", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_InputFileTitle {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_InputFileTitle", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_InputPreviewDescription {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_InputPreviewDescription", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_InputPreviewNext {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_InputPreviewNext", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_InputPreviewTitle {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_InputPreviewTitle", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_IntroduceBusiness {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_IntroduceBusiness", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_Link_BrowseSampleOfUse {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_Link_BrowseSampleOfUse", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_Link_IntroduceBusiness {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_Link_IntroduceBusiness", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_Next {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_Next", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_NextStep {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_NextStep", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_OutputPreview_AddOldModelPrediction {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_OutputPreview_AddOldModelPrediction", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_OutputPreviewAddIDColumnLeft {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_OutputPreviewAddIDColumnLeft", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_OutputPreviewDescription {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_OutputPreviewDescription", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_OutputPreviewNext {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_OutputPreviewNext", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_OutputPreviewTitle {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_OutputPreviewTitle", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_Phase1 {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_Phase1", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_Phase2 {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_Phase2", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_Phase3 {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_Phase3", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_ProgressDescription {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_ProgressDescription", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_ProgressTitle {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_ProgressTitle", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_TilmelineComplete {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_TilmelineComplete", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_TilmelinePredicting {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_TilmelinePredicting", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_TilmelineReady {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_TilmelineReady", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_TilmelineSave {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_TilmelineSave", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_TilmelineStartPredict {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_TilmelineStartPredict", resourceCulture);
            }
        }
        
        public static string IDS_PredictionWizard_Title {
            get {
                return ResourceManager.GetString("IDS_PredictionWizard_Title", resourceCulture);
            }
        }
        
        public static string IDS_PreviewLoad_Msg {
            get {
                return ResourceManager.GetString("IDS_PreviewLoad_Msg", resourceCulture);
            }
        }
        
        public static string IDS_Processing_FirstSetup {
            get {
                return ResourceManager.GetString("IDS_Processing_FirstSetup", resourceCulture);
            }
        }
        
        public static string IDS_Processing_Msg {
            get {
                return ResourceManager.GetString("IDS_Processing_Msg", resourceCulture);
            }
        }
        
        public static string IDS_Processing_ProjectDeleting {
            get {
                return ResourceManager.GetString("IDS_Processing_ProjectDeleting", resourceCulture);
            }
        }
        
        public static string IDS_ProjectInput_Cancel {
            get {
                return ResourceManager.GetString("IDS_ProjectInput_Cancel", resourceCulture);
            }
        }
        
        public static string IDS_ProjectInput_Decision {
            get {
                return ResourceManager.GetString("IDS_ProjectInput_Decision", resourceCulture);
            }
        }
        
        public static string IDS_ProjectInput_Description {
            get {
                return ResourceManager.GetString("IDS_ProjectInput_Description", resourceCulture);
            }
        }
        
        public static string IDS_ProjectInput_EditTitle {
            get {
                return ResourceManager.GetString("IDS_ProjectInput_EditTitle", resourceCulture);
            }
        }
        
        public static string IDS_ProjectInput_NewTitle {
            get {
                return ResourceManager.GetString("IDS_ProjectInput_NewTitle", resourceCulture);
            }
        }
        
        public static string IDS_ProjectInput_ProjectName {
            get {
                return ResourceManager.GetString("IDS_ProjectInput_ProjectName", resourceCulture);
            }
        }
        
        public static string IDS_ProjectTop_Browse {
            get {
                return ResourceManager.GetString("IDS_ProjectTop_Browse", resourceCulture);
            }
        }
        
        public static string IDS_ProjectTop_Cancel {
            get {
                return ResourceManager.GetString("IDS_ProjectTop_Cancel", resourceCulture);
            }
        }
        
        public static string IDS_ProjectTop_CannotReadTrainFile {
            get {
                return ResourceManager.GetString("IDS_ProjectTop_CannotReadTrainFile", resourceCulture);
            }
        }
        
        public static string IDS_ProjectTop_CSVTSVFilter {
            get {
                return ResourceManager.GetString("IDS_ProjectTop_CSVTSVFilter", resourceCulture);
            }
        }
        
        public static string IDS_ProjectTop_DatasetName {
            get {
                return ResourceManager.GetString("IDS_ProjectTop_DatasetName", resourceCulture);
            }
        }
        
        public static string IDS_ProjectTop_Decision {
            get {
                return ResourceManager.GetString("IDS_ProjectTop_Decision", resourceCulture);
            }
        }
        
        public static string IDS_ProjectTop_Description {
            get {
                return ResourceManager.GetString("IDS_ProjectTop_Description", resourceCulture);
            }
        }
        
        public static string IDS_ProjectTop_Description_New {
            get {
                return ResourceManager.GetString("IDS_ProjectTop_Description_New", resourceCulture);
            }
        }
        
        public static string IDS_ProjectTop_DragAndDrop {
            get {
                return ResourceManager.GetString("IDS_ProjectTop_DragAndDrop", resourceCulture);
            }
        }
        
        public static string IDS_ProjectTop_EditTitle {
            get {
                return ResourceManager.GetString("IDS_ProjectTop_EditTitle", resourceCulture);
            }
        }
        
        public static string IDS_ProjectTop_ModelName {
            get {
                return ResourceManager.GetString("IDS_ProjectTop_ModelName", resourceCulture);
            }
        }
        
        public static string IDS_ProjectTop_Title {
            get {
                return ResourceManager.GetString("IDS_ProjectTop_Title", resourceCulture);
            }
        }
        
        public static string IDS_ProjectTop_Training {
            get {
                return ResourceManager.GetString("IDS_ProjectTop_Training", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_CopyNew {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_CopyNew", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_CopyNew_Disabled {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_CopyNew_Disabled", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_CreateDateTime {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_CreateDateTime", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_DelMsg {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_DelMsg", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_DelMsg_Cancel {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_DelMsg_Cancel", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_DelMsg_OK {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_DelMsg_OK", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Description {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Description", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Loading {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Loading", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_ModelDescriptionEmpty {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_ModelDescriptionEmpty", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_New {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_New", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Order {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Order", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Predictioning {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Predictioning", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_ProjectEditFailed {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_ProjectEditFailed", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Tab_ALL {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Tab_ALL", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Tab_CalcPredictionReason {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Tab_CalcPredictionReason", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Tab_CreateSlide {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Tab_CreateSlide", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Tab_EvaluationData {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Tab_EvaluationData", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Tab_EvaluationValue {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Tab_EvaluationValue", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Tab_Execution {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Tab_Execution", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Tab_LearnMore {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Tab_LearnMore", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Tab_ModelOverview {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Tab_ModelOverview", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Tab_ModelUpdate {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Tab_ModelUpdate", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Tab_NewPrediction {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Tab_NewPrediction", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Tab_PredictionTarget {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Tab_PredictionTarget", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Tab_TrainingData {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Tab_TrainingData", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Tab_TrainingTime {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Tab_TrainingTime", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Tab_UseItem_Format {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Tab_UseItem_Format", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_Tab_UseItems {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_Tab_UseItems", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_TabLabel_Prediction {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_TabLabel_Prediction", resourceCulture);
            }
        }
        
        public static string IDS_ProjectViewer_TabLabel_Summary {
            get {
                return ResourceManager.GetString("IDS_ProjectViewer_TabLabel_Summary", resourceCulture);
            }
        }
        
        public static string IDS_Questionnaire_CancelButton {
            get {
                return ResourceManager.GetString("IDS_Questionnaire_CancelButton", resourceCulture);
            }
        }
    }
}
