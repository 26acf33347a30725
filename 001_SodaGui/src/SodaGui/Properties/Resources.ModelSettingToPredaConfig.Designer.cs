namespace SodaGui.Properties {
    public partial class Resources {
        
        public static string IDS_ModelSetting_TabLabel_CombineRelation {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_TabLabel_CombineRelation", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_TabLabel_Hint {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_TabLabel_Hint", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_TabLabel_Influence {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_TabLabel_Influence", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_TabLabel_Insight {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_TabLabel_Insight", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_TabLabel_ModelSummary {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_TabLabel_ModelSummary", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_TabLabel_SettingDetail {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_TabLabel_SettingDetail", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_TimelineModel {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_TimelineModel", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_TimeStampColumn {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_TimeStampColumn", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Title {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Title", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Training_CalcRemainingTime {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Training_CalcRemainingTime", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Training_ForcedTermination {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Training_ForcedTermination", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Training_LessThan1Minute {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Training_LessThan1Minute", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Training_ProgressCompletion {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Training_ProgressCompletion", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Training_ProgressState {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Training_ProgressState", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Training_RemainingTimeFormatM {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Training_RemainingTimeFormatM", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Training_State_Analysis {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Training_State_Analysis", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Training_State_CalculateDataSetStat {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Training_State_CalculateDataSetStat", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Training_State_Evaluator {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Training_State_Evaluator", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Training_State_Learning {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Training_State_Learning", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Training_State_None {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Training_State_None", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Training_Title {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Training_Title", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_TrainingData {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_TrainingData", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_TrainingDataInput_Title {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_TrainingDataInput_Title", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_UseTimelineModel {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_UseTimelineModel", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingDetail_AfterCombineDataName {
            get {
                return ResourceManager.GetString("IDS_ModelSettingDetail_AfterCombineDataName", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingDetail_AutoInputDatas {
            get {
                return ResourceManager.GetString("IDS_ModelSettingDetail_AutoInputDatas", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingDetail_IndividualInputDatas {
            get {
                return ResourceManager.GetString("IDS_ModelSettingDetail_IndividualInputDatas", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingDetail_UniqueCountDescription {
            get {
                return ResourceManager.GetString("IDS_ModelSettingDetail_UniqueCountDescription", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_CantCopyProcessStep {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_CantCopyProcessStep", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_CopyProcessStep {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_CopyProcessStep", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_CreateDataset {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_CreateDataset", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_CreateInsight {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_CreateInsight", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_DatasetCantDeleteMsg {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_DatasetCantDeleteMsg", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_DatasetDeleteMsg {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_DatasetDeleteMsg", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_DatasetFolderCantDeleteMsg {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_DatasetFolderCantDeleteMsg", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_DatasetMultiDeleteMsg {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_DatasetMultiDeleteMsg", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_DatasetTooltip {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_DatasetTooltip", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_DeleteDataset {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_DeleteDataset", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_DeleteInsight {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_DeleteInsight", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_DispFavoriteOnly {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_DispFavoriteOnly", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_EditDataset {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_EditDataset", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_EditInsight {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_EditInsight", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_ExportDataSet {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_ExportDataSet", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_ExportInsight {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_ExportInsight", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_HelpDatasetPopup_Description {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_HelpDatasetPopup_Description", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_HelpDatasetPopup_LinkText {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_HelpDatasetPopup_LinkText", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_HelpDatasetPopup_LinkURL {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_HelpDatasetPopup_LinkURL", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_HelpDatasetPopup_Title {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_HelpDatasetPopup_Title", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_ImportDataset {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_ImportDataset", resourceCulture);
            }
        }
        
        public static string IDS_ModelsettingPage_ImportInsight {
            get {
                return ResourceManager.GetString("IDS_ModelsettingPage_ImportInsight", resourceCulture);
            }
        }
        
        public static string IDS_ModelsettingPage_ImportModel {
            get {
                return ResourceManager.GetString("IDS_ModelsettingPage_ImportModel", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_InsightDeleteMsg {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_InsightDeleteMsg", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_InsightMultiDeleteMsg {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_InsightMultiDeleteMsg", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_ModelListPopup_Button {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_ModelListPopup_Button", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_ModelListPopup_Message {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_ModelListPopup_Message", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_ModelListPopup_Title {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_ModelListPopup_Title", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_ModelMultiDeleteMsg {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_ModelMultiDeleteMsg", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_NewFolderName {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_NewFolderName", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_OutputDatasetData {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_OutputDatasetData", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPage_SameProcessStepUse {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPage_SameProcessStepUse", resourceCulture);
            }
        }
        
        public static string IDS_ModelsettingPage_SelectAndDelete {
            get {
                return ResourceManager.GetString("IDS_ModelsettingPage_SelectAndDelete", resourceCulture);
            }
        }
        
        public static string IDS_ModelsettingPage_SelectAndDelete_NoInsights {
            get {
                return ResourceManager.GetString("IDS_ModelsettingPage_SelectAndDelete_NoInsights", resourceCulture);
            }
        }
        
        public static string IDS_ModelsettingPage_SelectAndDelete_NoModels {
            get {
                return ResourceManager.GetString("IDS_ModelsettingPage_SelectAndDelete_NoModels", resourceCulture);
            }
        }
        
        public static string IDS_ModelsettingPage_SelectAndDelete_NoPreps {
            get {
                return ResourceManager.GetString("IDS_ModelsettingPage_SelectAndDelete_NoPreps", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPageModel_DatasetFolderDeleteMsg {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPageModel_DatasetFolderDeleteMsg", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingPageModel_InsightFolderDeleteMsg {
            get {
                return ResourceManager.GetString("IDS_ModelSettingPageModel_InsightFolderDeleteMsg", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingTab_CV_Description {
            get {
                return ResourceManager.GetString("IDS_ModelSettingTab_CV_Description", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingTab_HintPopup_Description {
            get {
                return ResourceManager.GetString("IDS_ModelSettingTab_HintPopup_Description", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingTab_TimeSpentTitle {
            get {
                return ResourceManager.GetString("IDS_ModelSettingTab_TimeSpentTitle", resourceCulture);
            }
        }
        
        public static string IDS_ModelSettingTab_TimeStartTitle {
            get {
                return ResourceManager.GetString("IDS_ModelSettingTab_TimeStartTitle", resourceCulture);
            }
        }
        
        public static string IDS_ModelSummaryAccuracy_Expensive {
            get {
                return ResourceManager.GetString("IDS_ModelSummaryAccuracy_Expensive", resourceCulture);
            }
        }
        
        public static string IDS_ModelSummaryAccuracy_Low {
            get {
                return ResourceManager.GetString("IDS_ModelSummaryAccuracy_Low", resourceCulture);
            }
        }
        
        public static string IDS_ModelSummaryAccuracy_Standard {
            get {
                return ResourceManager.GetString("IDS_ModelSummaryAccuracy_Standard", resourceCulture);
            }
        }
        
        public static string IDS_ModelSummaryAccuracy_VeryExpensive {
            get {
                return ResourceManager.GetString("IDS_ModelSummaryAccuracy_VeryExpensive", resourceCulture);
            }
        }
        
        public static string IDS_ModelSummaryAccuracy_VeryLow {
            get {
                return ResourceManager.GetString("IDS_ModelSummaryAccuracy_VeryLow", resourceCulture);
            }
        }
        
        public static string IDS_ModelSummaryInfluence_Description {
            get {
                return ResourceManager.GetString("IDS_ModelSummaryInfluence_Description", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_AddItemToolTipContent {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_AddItemToolTipContent", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_AddItemToolTipTitle {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_AddItemToolTipTitle", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_AllOutputFileName {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_AllOutputFileName", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_AllOutputPath {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_AllOutputPath", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_Error_DataLeakDetected {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_Error_DataLeakDetected", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_Error_FewUsedColumns {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_Error_FewUsedColumns", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_Error_NoTargetInNewData {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_Error_NoTargetInNewData", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_Error_TypeCannotArbirate {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_Error_TypeCannotArbirate", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_Error_UniqueCntMismatch {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_Error_UniqueCntMismatch", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_Error_UnknownClassDetected {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_Error_UnknownClassDetected", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_EvalOurputFIleName {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_EvalOurputFIleName", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_EvalOutputPath {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_EvalOutputPath", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_HelpButtonLabel {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_HelpButtonLabel", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_HelpPopup_Contents_First {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_HelpPopup_Contents_First", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_HelpPopup_Heading_First {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_HelpPopup_Heading_First", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_HelpPopup_Heading_Second {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_HelpPopup_Heading_Second", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_HelpPopup_NextModelUpdate {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_HelpPopup_NextModelUpdate", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_HelpPopup_Title {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_HelpPopup_Title", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_LearnOurputFIleName {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_LearnOurputFIleName", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_LearnOutputPath {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_LearnOutputPath", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdate_ManualPath {
            get {
                return ResourceManager.GetString("IDS_ModelUpdate_ManualPath", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateDisableContextMenuText_DataCombine {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateDisableContextMenuText_DataCombine", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateDisableContextMenuText_Dataset {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateDisableContextMenuText_Dataset", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateDisableContextMenuText_NotFoundData {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateDisableContextMenuText_NotFoundData", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateDisableContextMenuText_Timeline {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateDisableContextMenuText_Timeline", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateDisableText_DataCombine {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateDisableText_DataCombine", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateDisableText_Dataset {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateDisableText_Dataset", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateDisableText_NotFoundData {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateDisableText_NotFoundData", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateDisableText_Timeline {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateDisableText_Timeline", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateError_SampleFileSelectError {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateError_SampleFileSelectError", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateEvalFileSelectError_RangeSelectTutorial {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateEvalFileSelectError_RangeSelectTutorial", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateEvalFileSelectError_SampleFileSelectError {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateEvalFileSelectError_SampleFileSelectError", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateResult_LogFormat {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateResult_LogFormat", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateResult_NewLogValueFormat {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateResult_NewLogValueFormat", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateResult_OldLogValueFormat {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateResult_OldLogValueFormat", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateSummary_LogFormat {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateSummary_LogFormat", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateTrainingFileSelect_DataContent {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateTrainingFileSelect_DataContent", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateTrainingFileSelect_Description {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateTrainingFileSelect_Description", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateTrainingFileSelect_FileSelect {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateTrainingFileSelect_FileSelect", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateTrainingFileSelect_NewDataOnly_Description {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateTrainingFileSelect_NewDataOnly_Description", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateTrainingFileSelect_NewDataOnly_Title {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateTrainingFileSelect_NewDataOnly_Title", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateTrainingFileSelect_Title {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateTrainingFileSelect_Title", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateTrainingFileSelect_UseOldData_Description {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateTrainingFileSelect_UseOldData_Description", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateTrainingFileSelect_UseOldData_Title {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateTrainingFileSelect_UseOldData_Title", resourceCulture);
            }
        }
        
        public static string IDS_ModelUpdateWizard_Title {
            get {
                return ResourceManager.GetString("IDS_ModelUpdateWizard_Title", resourceCulture);
            }
        }
        
        public static string IDS_Msg_Cancel {
            get {
                return ResourceManager.GetString("IDS_Msg_Cancel", resourceCulture);
            }
        }
        
        public static string IDS_Msg_Done {
            get {
                return ResourceManager.GetString("IDS_Msg_Done", resourceCulture);
            }
        }
        
        public static string IDS_Msg_OK {
            get {
                return ResourceManager.GetString("IDS_Msg_OK", resourceCulture);
            }
        }
        
        public static string IDS_NewModel_CreateFailed {
            get {
                return ResourceManager.GetString("IDS_NewModel_CreateFailed", resourceCulture);
            }
        }
        
        public static string IDS_NewModel_Delete_Discard {
            get {
                return ResourceManager.GetString("IDS_NewModel_Delete_Discard", resourceCulture);
            }
        }
        
        public static string IDS_NewModel_DeleteConfirm {
            get {
                return ResourceManager.GetString("IDS_NewModel_DeleteConfirm", resourceCulture);
            }
        }
        
        public static string IDS_NewModel_Setting {
            get {
                return ResourceManager.GetString("IDS_NewModel_Setting", resourceCulture);
            }
        }
        
        public static string IDS_NewModelEdit_AnotherFile {
            get {
                return ResourceManager.GetString("IDS_NewModelEdit_AnotherFile", resourceCulture);
            }
        }
        
        public static string IDS_NewModelEdit_ChangeFile {
            get {
                return ResourceManager.GetString("IDS_NewModelEdit_ChangeFile", resourceCulture);
            }
        }
        
        public static string IDS_NewModelEdit_ChooseEvaluation {
            get {
                return ResourceManager.GetString("IDS_NewModelEdit_ChooseEvaluation", resourceCulture);
            }
        }
        
        public static string IDS_NewModelEdit_Extract {
            get {
                return ResourceManager.GetString("IDS_NewModelEdit_Extract", resourceCulture);
            }
        }
        
        public static string IDS_NewModelEdit_PredictFileSelectMsg {
            get {
                return ResourceManager.GetString("IDS_NewModelEdit_PredictFileSelectMsg", resourceCulture);
            }
        }
        
        public static string IDS_NewModelEdit_SampleFileSelectError {
            get {
                return ResourceManager.GetString("IDS_NewModelEdit_SampleFileSelectError", resourceCulture);
            }
        }
        
        public static string IDS_NewModelEdit_SelectFile {
            get {
                return ResourceManager.GetString("IDS_NewModelEdit_SelectFile", resourceCulture);
            }
        }
        
        public static string IDS_NoASCContain_CancelBtn {
            get {
                return ResourceManager.GetString("IDS_NoASCContain_CancelBtn", resourceCulture);
            }
        }
        
        public static string IDS_NoASCContain_TutorialOpenBtn {
            get {
                return ResourceManager.GetString("IDS_NoASCContain_TutorialOpenBtn", resourceCulture);
            }
        }
        
        public static string IDS_OFD_ColumnInfoJsonFilter {
            get {
                return ResourceManager.GetString("IDS_OFD_ColumnInfoJsonFilter", resourceCulture);
            }
        }
        
        public static string IDS_OFD_CSVFilter {
            get {
                return ResourceManager.GetString("IDS_OFD_CSVFilter", resourceCulture);
            }
        }
        
        public static string IDS_OFD_CSVTSVFilter {
            get {
                return ResourceManager.GetString("IDS_OFD_CSVTSVFilter", resourceCulture);
            }
        }
        
        public static string IDS_OFD_PDFFilter {
            get {
                return ResourceManager.GetString("IDS_OFD_PDFFilter", resourceCulture);
            }
        }
        
        public static string IDS_OFD_PPTXFilter {
            get {
                return ResourceManager.GetString("IDS_OFD_PPTXFilter", resourceCulture);
            }
        }
        
        public static string IDS_OFD_TXTFilter {
            get {
                return ResourceManager.GetString("IDS_OFD_TXTFilter", resourceCulture);
            }
        }
        
        public static string IDS_OFD_XMLFilter {
            get {
                return ResourceManager.GetString("IDS_OFD_XMLFilter", resourceCulture);
            }
        }
        
        public static string IDS_OutPut_AccuracyDetail {
            get {
                return ResourceManager.GetString("IDS_OutPut_AccuracyDetail", resourceCulture);
            }
        }
        
        public static string IDS_OutPut_AccuracyDetail_NoProject {
            get {
                return ResourceManager.GetString("IDS_OutPut_AccuracyDetail_NoProject", resourceCulture);
            }
        }
        
        public static string IDS_OutPut_CompareTab {
            get {
                return ResourceManager.GetString("IDS_OutPut_CompareTab", resourceCulture);
            }
        }
        
        public static string IDS_OutPut_CompareTab_NoProject {
            get {
                return ResourceManager.GetString("IDS_OutPut_CompareTab_NoProject", resourceCulture);
            }
        }
        
        public static string IDS_OutPut_Confirm_Msg {
            get {
                return ResourceManager.GetString("IDS_OutPut_Confirm_Msg", resourceCulture);
            }
        }
        
        public static string IDS_OutPut_DataCombine {
            get {
                return ResourceManager.GetString("IDS_OutPut_DataCombine", resourceCulture);
            }
        }
        
        public static string IDS_OutPut_DataCombine_NoProject {
            get {
                return ResourceManager.GetString("IDS_OutPut_DataCombine_NoProject", resourceCulture);
            }
        }
        
        public static string IDS_Output_Error {
            get {
                return ResourceManager.GetString("IDS_Output_Error", resourceCulture);
            }
        }
        
        public static string IDS_OutPut_InfluenceDetail {
            get {
                return ResourceManager.GetString("IDS_OutPut_InfluenceDetail", resourceCulture);
            }
        }
        
        public static string IDS_OutPut_InfluenceDetail＿NoProject {
            get {
                return ResourceManager.GetString("IDS_OutPut_InfluenceDetail＿NoProject", resourceCulture);
            }
        }
        
        public static string IDS_OutPut_ModelSettingDetail {
            get {
                return ResourceManager.GetString("IDS_OutPut_ModelSettingDetail", resourceCulture);
            }
        }
        
        public static string IDS_OutPut_ModelSettingDetail_NoProject {
            get {
                return ResourceManager.GetString("IDS_OutPut_ModelSettingDetail_NoProject", resourceCulture);
            }
        }
        
        public static string IDS_OutPut_ModelSummary {
            get {
                return ResourceManager.GetString("IDS_OutPut_ModelSummary", resourceCulture);
            }
        }
        
        public static string IDS_OutPut_ModelSummary_NoProject {
            get {
                return ResourceManager.GetString("IDS_OutPut_ModelSummary_NoProject", resourceCulture);
            }
        }
        
        public static string IDS_OutputEvaluatePredFile_Error {
            get {
                return ResourceManager.GetString("IDS_OutputEvaluatePredFile_Error", resourceCulture);
            }
        }
        
        public static string IDS_PredaCmdApp_Name {
            get {
                return ResourceManager.GetString("IDS_PredaCmdApp_Name", resourceCulture);
            }
        }
        
        public static string IDS_PredaConfig_FileName {
            get {
                return ResourceManager.GetString("IDS_PredaConfig_FileName", resourceCulture);
            }
        }
        
        public static string IDS_PredaConfig_Key_ConnectionString {
            get {
                return ResourceManager.GetString("IDS_PredaConfig_Key_ConnectionString", resourceCulture);
            }
        }
        
        public static string IDS_PredaConfig_Key_EnableDataPrepCustomDataFormatSettingMenu {
            get {
                return ResourceManager.GetString("IDS_PredaConfig_Key_EnableDataPrepCustomDataFormatSettingMenu", resourceCulture);
            }
        }
        
        public static string IDS_PredaConfig_Key_InstrumentationKey {
            get {
                return ResourceManager.GetString("IDS_PredaConfig_Key_InstrumentationKey", resourceCulture);
            }
        }
    }
}
