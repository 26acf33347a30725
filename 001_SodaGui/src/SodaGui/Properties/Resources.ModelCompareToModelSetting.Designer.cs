namespace SodaGui.Properties {
    public partial class Resources {
        
        public static string IDS_ModelCompare_ComparationMetrics_CSVName {
            get {
                return ResourceManager.GetString("IDS_ModelCompare_ComparationMetrics_CSVName", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompare_ConfusionMatrix_CSVName {
            get {
                return ResourceManager.GetString("IDS_ModelCompare_ConfusionMatrix_CSVName", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompare_CorrectMatrix_CSVName {
            get {
                return ResourceManager.GetString("IDS_ModelCompare_CorrectMatrix_CSVName", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompare_NewModelIconText1 {
            get {
                return ResourceManager.GetString("IDS_ModelCompare_NewModelIconText1", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompare_OldConfusionMatrix_CSVName {
            get {
                return ResourceManager.GetString("IDS_ModelCompare_OldConfusionMatrix_CSVName", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompare_OldModelIconText {
            get {
                return ResourceManager.GetString("IDS_ModelCompare_OldModelIconText", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompare_SumamryComment1 {
            get {
                return ResourceManager.GetString("IDS_ModelCompare_SumamryComment1", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompare_SumamryComment2 {
            get {
                return ResourceManager.GetString("IDS_ModelCompare_SumamryComment2", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompare_SumamryComment3 {
            get {
                return ResourceManager.GetString("IDS_ModelCompare_SumamryComment3", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompare_SumamryComment4 {
            get {
                return ResourceManager.GetString("IDS_ModelCompare_SumamryComment4", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompare_SumamryComment5 {
            get {
                return ResourceManager.GetString("IDS_ModelCompare_SumamryComment5", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_CheckOldModel {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_CheckOldModel", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_CompareOldModel {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_CompareOldModel", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_Contents_Accuracy {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_Contents_Accuracy", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_Contents_EvaluationValue {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_Contents_EvaluationValue", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_Contents_Influence {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_Contents_Influence", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_Contents_InfluenceSummary {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_Contents_InfluenceSummary", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_Contents_Summary {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_Contents_Summary", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_InfluenceDetailCheck {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_InfluenceDetailCheck", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_Output {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_Output", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_Output_EvalPredictFile {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_Output_EvalPredictFile", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_Output_EvalPredictFileWithReason {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_Output_EvalPredictFileWithReason", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_Output_ModelCompareEvalFile {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_Output_ModelCompareEvalFile", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_Output_SavePng {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_Output_SavePng", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_UpdateAfterModelError {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_UpdateAfterModelError", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_UpdateBeforeModelDeterioration {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_UpdateBeforeModelDeterioration", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_UpdateBeforeModelError {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_UpdateBeforeModelError", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTab_UpdateBeforeModelImprovement {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTab_UpdateBeforeModelImprovement", resourceCulture);
            }
        }
        
        public static string IDS_ModelCompareTabBin_Threshold {
            get {
                return ResourceManager.GetString("IDS_ModelCompareTabBin_Threshold", resourceCulture);
            }
        }
        
        public static string IDS_ModelCVDivisionCount {
            get {
                return ResourceManager.GetString("IDS_ModelCVDivisionCount", resourceCulture);
            }
        }
        
        public static string IDS_ModelCVDivisionCount_Five {
            get {
                return ResourceManager.GetString("IDS_ModelCVDivisionCount_Five", resourceCulture);
            }
        }
        
        public static string IDS_ModelCVDivisionCount_Two {
            get {
                return ResourceManager.GetString("IDS_ModelCVDivisionCount_Two", resourceCulture);
            }
        }

        public static string IDS_ModelDataCombine_Title {
            get {
                return ResourceManager.GetString("IDS_ModelDataCombine_Title", resourceCulture);
            }
        }
        
        public static string IDS_ModelEdit_Title {
            get {
                return ResourceManager.GetString("IDS_ModelEdit_Title", resourceCulture);
            }
        }

        public static string IDS_ModelEditDialog_TimelineModel_Disable_ToolTip {
            get {
                return ResourceManager.GetString("IDS_ModelEditDialog_TimelineModel_Disable_ToolTip", resourceCulture);
            }
        }
        
        public static string IDS_ModelEditDialog_TimelineModelToolTip {
            get {
                return ResourceManager.GetString("IDS_ModelEditDialog_TimelineModelToolTip", resourceCulture);
            }
        }
        
        public static string IDS_ModelEditDialog_TimeStampToolTip {
            get {
                return ResourceManager.GetString("IDS_ModelEditDialog_TimeStampToolTip", resourceCulture);
            }
        }
        
        public static string IDS_ModelExport_AllFie {
            get {
                return ResourceManager.GetString("IDS_ModelExport_AllFie", resourceCulture);
            }
        }
        
        public static string IDS_ModelExport_CautionMsg {
            get {
                return ResourceManager.GetString("IDS_ModelExport_CautionMsg", resourceCulture);
            }
        }
        
        public static string IDS_ModelExport_CompleteMsg {
            get {
                return ResourceManager.GetString("IDS_ModelExport_CompleteMsg", resourceCulture);
            }
        }
        
        public static string IDS_ModelExport_ConfirmMsg {
            get {
                return ResourceManager.GetString("IDS_ModelExport_ConfirmMsg", resourceCulture);
            }
        }
        
        public static string IDS_ModelExport_DatasetDirectoryName {
            get {
                return ResourceManager.GetString("IDS_ModelExport_DatasetDirectoryName", resourceCulture);
            }
        }
        
        public static string IDS_ModelExport_Export {
            get {
                return ResourceManager.GetString("IDS_ModelExport_Export", resourceCulture);
            }
        }
        
        public static string IDS_ModelExport_ExportTargetSelect {
            get {
                return ResourceManager.GetString("IDS_ModelExport_ExportTargetSelect", resourceCulture);
            }
        }
        
        public static string IDS_ModelExport_FailedMsg {
            get {
                return ResourceManager.GetString("IDS_ModelExport_FailedMsg", resourceCulture);
            }
        }
        
        public static string IDS_ModelExport_FolderOpen {
            get {
                return ResourceManager.GetString("IDS_ModelExport_FolderOpen", resourceCulture);
            }
        }
        
        public static string IDS_ModelExport_LearnModelOnly {
            get {
                return ResourceManager.GetString("IDS_ModelExport_LearnModelOnly", resourceCulture);
            }
        }
        
        public static string IDS_ModelExport_Progress {
            get {
                return ResourceManager.GetString("IDS_ModelExport_Progress", resourceCulture);
            }
        }
        
        public static string IDS_ModelExport_RefDirName {
            get {
                return ResourceManager.GetString("IDS_ModelExport_RefDirName", resourceCulture);
            }
        }
        
        public static string IDS_ModelImport_Complete {
            get {
                return ResourceManager.GetString("IDS_ModelImport_Complete", resourceCulture);
            }
        }
        
        public static string IDS_ModelImport_Failed {
            get {
                return ResourceManager.GetString("IDS_ModelImport_Failed", resourceCulture);
            }
        }
        
        public static string IDS_ModelImport_Progress {
            get {
                return ResourceManager.GetString("IDS_ModelImport_Progress", resourceCulture);
            }
        }
        
        public static string IDS_ModelInfluence_Order_DataCombineFile {
            get {
                return ResourceManager.GetString("IDS_ModelInfluence_Order_DataCombineFile", resourceCulture);
            }
        }
        
        public static string IDS_ModelList_HeaderTitle {
            get {
                return ResourceManager.GetString("IDS_ModelList_HeaderTitle", resourceCulture);
            }
        }
        
        public static string IDS_ModelList_ModelLoadFailed {
            get {
                return ResourceManager.GetString("IDS_ModelList_ModelLoadFailed", resourceCulture);
            }
        }
        
        public static string IDS_ModelListMenu_AddFavorite {
            get {
                return ResourceManager.GetString("IDS_ModelListMenu_AddFavorite", resourceCulture);
            }
        }
        
        public static string IDS_ModelListMenu_DeleteProject {
            get {
                return ResourceManager.GetString("IDS_ModelListMenu_DeleteProject", resourceCulture);
            }
        }
        
        public static string IDS_ModelListMenu_EditProject {
            get {
                return ResourceManager.GetString("IDS_ModelListMenu_EditProject", resourceCulture);
            }
        }
        
        public static string IDS_ModelListMenu_FailedOutputDataCombineFile {
            get {
                return ResourceManager.GetString("IDS_ModelListMenu_FailedOutputDataCombineFile", resourceCulture);
            }
        }
        
        public static string IDS_ModelListMenu_FolderPath {
            get {
                return ResourceManager.GetString("IDS_ModelListMenu_FolderPath", resourceCulture);
            }
        }
        
        public static string IDS_ModelListMenu_Hide {
            get {
                return ResourceManager.GetString("IDS_ModelListMenu_Hide", resourceCulture);
            }
        }
        
        public static string IDS_ModelListMenu_ModelExport {
            get {
                return ResourceManager.GetString("IDS_ModelListMenu_ModelExport", resourceCulture);
            }
        }
        
        public static string IDS_ModelListMenu_OutputDataCombineFile {
            get {
                return ResourceManager.GetString("IDS_ModelListMenu_OutputDataCombineFile", resourceCulture);
            }
        }
        
        public static string IDS_ModelListMenu_OutputEvaluatePredFile {
            get {
                return ResourceManager.GetString("IDS_ModelListMenu_OutputEvaluatePredFile", resourceCulture);
            }
        }
        
        public static string IDS_ModelListMenu_PredictionHistory {
            get {
                return ResourceManager.GetString("IDS_ModelListMenu_PredictionHistory", resourceCulture);
            }
        }
        
        public static string IDS_ModelListMenu_RemoveFavorite {
            get {
                return ResourceManager.GetString("IDS_ModelListMenu_RemoveFavorite", resourceCulture);
            }
        }
        
        public static string IDS_ModelListMenu_Show {
            get {
                return ResourceManager.GetString("IDS_ModelListMenu_Show", resourceCulture);
            }
        }

        public static string IDS_ModelResult_About_Precision {
            get {
                return ResourceManager.GetString("IDS_ModelResult_About_Precision", resourceCulture);
            }
        }

        public static string IDS_ModelResult_About_Precision_Bin_Link {
            get {
                return ResourceManager.GetString("IDS_ModelResult_About_Precision_Bin_Link", resourceCulture);
            }
        }
        
        public static string IDS_ModelResult_About_Precision_Mul_Link {
            get {
                return ResourceManager.GetString("IDS_ModelResult_About_Precision_Mul_Link", resourceCulture);
            }
        }
        
        public static string IDS_ModelResult_About_Precision_Reg_Link {
            get {
                return ResourceManager.GetString("IDS_ModelResult_About_Precision_Reg_Link", resourceCulture);
            }
        }

        public static string IDS_ModelResult_CalcPredictionReason {
            get {
                return ResourceManager.GetString("IDS_ModelResult_CalcPredictionReason", resourceCulture);
            }
        }

        public static string IDS_ModelResult_ImbalanceDataImprove {
            get {
                return ResourceManager.GetString("IDS_ModelResult_ImbalanceDataImprove", resourceCulture);
            }
        }

        public static string IDS_ModelResult_Note {
            get {
                return ResourceManager.GetString("IDS_ModelResult_Note", resourceCulture);
            }
        }
        
        public static string IDS_ModelResult_Prediction {
            get {
                return ResourceManager.GetString("IDS_ModelResult_Prediction", resourceCulture);
            }
        }
        
        public static string IDS_ModelResult_PredictionDataInput_Title {
            get {
                return ResourceManager.GetString("IDS_ModelResult_PredictionDataInput_Title", resourceCulture);
            }
        }

        public static string IDS_ModelResult_Predictioning {
            get {
                return ResourceManager.GetString("IDS_ModelResult_Predictioning", resourceCulture);
            }
        }
        
        public static string IDS_ModelResult_PredictionPopup_Button {
            get {
                return ResourceManager.GetString("IDS_ModelResult_PredictionPopup_Button", resourceCulture);
            }
        }
        
        public static string IDS_ModelResult_PredictionPopup_Message {
            get {
                return ResourceManager.GetString("IDS_ModelResult_PredictionPopup_Message", resourceCulture);
            }
        }
        
        public static string IDS_ModelResult_PredictionPopup_Title {
            get {
                return ResourceManager.GetString("IDS_ModelResult_PredictionPopup_Title", resourceCulture);
            }
        }

        public static string IDS_ModelResult_Tab_PredictionFailed {
            get {
                return ResourceManager.GetString("IDS_ModelResult_Tab_PredictionFailed", resourceCulture);
            }
        }

        public static string IDS_ModelResult_TabLabel_Influence4EachData {
            get {
                return ResourceManager.GetString("IDS_ModelResult_TabLabel_Influence4EachData", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Change {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Change", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_CrossValidation {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_CrossValidation", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_CrossValidationStatus {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_CrossValidationStatus", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_DatasetCreateEvalName {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_DatasetCreateEvalName", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_DataSetting {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_DataSetting", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_DisableColumnSelect_ToolTip_DateColumn {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_DisableColumnSelect_ToolTip_DateColumn", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_DisableColumnSelect_ToolTip_Decifit {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_DisableColumnSelect_ToolTip_Decifit", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_DisableColumnSelect_ToolTip_SimpleMode {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_DisableColumnSelect_ToolTip_SimpleMode", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_DisableColumnSelect_ToolTip_TextColumn {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_DisableColumnSelect_ToolTip_TextColumn", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_DisableColumnSelect_ToolTip_UniqueCount1 {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_DisableColumnSelect_ToolTip_UniqueCount1", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_DisableColumnSelect_ToolTip_UniqueCount200 {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_DisableColumnSelect_ToolTip_UniqueCount200", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_DisableCreateModel_ToolTip_EvalFileNoSelect {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_DisableCreateModel_ToolTip_EvalFileNoSelect", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_DisableCreateModel_ToolTip_NoRangeSelect {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_DisableCreateModel_ToolTip_NoRangeSelect", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_DisableCreateModel_ToolTip_NoTarget {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_DisableCreateModel_ToolTip_NoTarget", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_DisableCreateModel_ToolTip_NoUseColumn {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_DisableCreateModel_ToolTip_NoUseColumn", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_DisableDataCombine_ToolTip_EvalFileNoSelect {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_DisableDataCombine_ToolTip_EvalFileNoSelect", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_DisableDataCombine_ToolTip_NoTarget {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_DisableDataCombine_ToolTip_NoTarget", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_DisableDataCombine_ToolTip_TimelineUse {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_DisableDataCombine_ToolTip_TimelineUse", resourceCulture);
            }
        }

        public static string IDS_ModelSetting_EvaluationData {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_EvaluationData", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_EvalutionDataInput_Title {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_EvalutionDataInput_Title", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_ExcerptTrainingData {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_ExcerptTrainingData", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Export {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Export", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Export_Failed {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Export_Failed", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Export_Success {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Export_Success", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_FileInfoFormat {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_FileInfoFormat", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_ImbalanceDataImprovement {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_ImbalanceDataImprovement", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_ImbalanceDataImprovement_Tips {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_ImbalanceDataImprovement_Tips", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Import {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Import", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Import_EmptyColumnName {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Import_EmptyColumnName", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Import_EmptyTargetColumn {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Import_EmptyTargetColumn", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Import_Failed {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Import_Failed", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Import_NoSetting {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Import_NoSetting", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Import_NotApplied {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Import_NotApplied", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Import_PartiallySuccess {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Import_PartiallySuccess", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Import_Success {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Import_Success", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_InputItem {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_InputItem", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_InvalidSeries {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_InvalidSeries", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_NoEvaluationFile {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_NoEvaluationFile", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_NoModelMessage {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_NoModelMessage", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_NoModelMessage_Title {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_NoModelMessage_Title", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_OpenFileDirectory {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_OpenFileDirectory", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PredictionInterval {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PredictionInterval", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PredictionPeriod {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PredictionPeriod", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PredictionPeriodFrom {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PredictionPeriodFrom", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PredictionPeriodTo {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PredictionPeriodTo", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PredictionTarget {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PredictionTarget", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PredictionTarget_Default {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PredictionTarget_Default", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PredictionType {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PredictionType", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PredictionValue_Avg {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PredictionValue_Avg", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PredictionValue_Bin {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PredictionValue_Bin", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PredictionValue_Max {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PredictionValue_Max", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PredictionValue_Median {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PredictionValue_Median", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PredictionValue_Min {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PredictionValue_Min", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PredictionValue_Mul {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PredictionValue_Mul", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PredictionValue_Num {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PredictionValue_Num", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PreTypeTooltip_NoSelect {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PreTypeTooltip_NoSelect", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PreTypeTooltip_NumSelect {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PreTypeTooltip_NumSelect", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PreTypeTooltip_NumSelectBin {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PreTypeTooltip_NumSelectBin", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PreTypeTooltip_NumSelectNumber {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PreTypeTooltip_NumSelectNumber", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PreTypeTooltip_StringSelect_Classify {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PreTypeTooltip_StringSelect_Classify", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PreTypeTooltip_StringSelect_MultiClassify {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PreTypeTooltip_StringSelect_MultiClassify", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_PreTypeTooltip_StringSelect_Regression {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_PreTypeTooltip_StringSelect_Regression", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Series {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Series", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_ShowContribution {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_ShowContribution", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_ShowPrecision {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_ShowPrecision", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Tab_EvalDataChangeFailed {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Tab_EvalDataChangeFailed", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Tab_FindItem {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Tab_FindItem", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Tab_InputColumn_CorScore {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Tab_InputColumn_CorScore", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Tab_InputColumn_CorScoreToolTipMsg {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Tab_InputColumn_CorScoreToolTipMsg", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Tab_InputColumn_DataType {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Tab_InputColumn_DataType", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Tab_InputColumn_Deficit {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Tab_InputColumn_Deficit", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Tab_InputColumn_Deficit1000 {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Tab_InputColumn_Deficit1000", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Tab_InputColumn_Name {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Tab_InputColumn_Name", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Tab_InputColumn_UniqueCount {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Tab_InputColumn_UniqueCount", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Tab_InputColumn_UniqueCount1000 {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Tab_InputColumn_UniqueCount1000", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Tab_InputItem {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Tab_InputItem", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Tab_InputItemMemo {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Tab_InputItemMemo", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Tab_TrainFileChangeFailed {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Tab_TrainFileChangeFailed", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Tab_TrainingEvaluation {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Tab_TrainingEvaluation", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_Tab_UniqueCount {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_Tab_UniqueCount", resourceCulture);
            }
        }
        
        public static string IDS_ModelSetting_TabLabel_Accuracy {
            get {
                return ResourceManager.GetString("IDS_ModelSetting_TabLabel_Accuracy", resourceCulture);
            }
        }

    }
}
