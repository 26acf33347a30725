namespace SodaGui.Properties {
    public partial class Resources {
        
        public static string IDS_TrainingWizard_TimelineExoVariable_ManualLink {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_TimelineExoVariable_ManualLink", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_TimelineExoVariableAuto {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_TimelineExoVariableAuto", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_TimelinePredictionInterval_ManualLink {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_TimelinePredictionInterval_ManualLink", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_TimelineSettingDescription {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_TimelineSettingDescription", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_TimelineSettingTitle {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_TimelineSettingTitle", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_TimeSelectDescription {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_TimeSelectDescription", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_TimeSelectTitle {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_TimeSelectTitle", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_Title {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_Title", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_TrainingProgressComplete {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_TrainingProgressComplete", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_TrainingProgressCreated {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_TrainingProgressCreated", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_TrainingProgressCreating {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_TrainingProgressCreating", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_UseForPrediction {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_UseForPrediction", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_UseItem {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_UseItem", resourceCulture);
            }
        }
        
        public static string IDS_TrainingWizard_UseTimelinePrediction {
            get {
                return ResourceManager.GetString("IDS_TrainingWizard_UseTimelinePrediction", resourceCulture);
            }
        }
        
        public static string IDS_TrialLicenseFileName {
            get {
                return ResourceManager.GetString("IDS_TrialLicenseFileName", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_Category {
            get {
                return ResourceManager.GetString("IDS_Tutorial_Category", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_EvalFile {
            get {
                return ResourceManager.GetString("IDS_Tutorial_EvalFile", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_Genre {
            get {
                return ResourceManager.GetString("IDS_Tutorial_Genre", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_ID {
            get {
                return ResourceManager.GetString("IDS_Tutorial_ID", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_IsDataCombine {
            get {
                return ResourceManager.GetString("IDS_Tutorial_IsDataCombine", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_IsFirstTime {
            get {
                return ResourceManager.GetString("IDS_Tutorial_IsFirstTime", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_IsModelUpdate {
            get {
                return ResourceManager.GetString("IDS_Tutorial_IsModelUpdate", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_IsRangeEval {
            get {
                return ResourceManager.GetString("IDS_Tutorial_IsRangeEval", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_Key_Tips {
            get {
                return ResourceManager.GetString("IDS_Tutorial_Key_Tips", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_Key_Tutorial {
            get {
                return ResourceManager.GetString("IDS_Tutorial_Key_Tutorial", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_NewTrainFile {
            get {
                return ResourceManager.GetString("IDS_Tutorial_NewTrainFile", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_OldTrainFile {
            get {
                return ResourceManager.GetString("IDS_Tutorial_OldTrainFile", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_OpenConfirmation_Cancel {
            get {
                return ResourceManager.GetString("IDS_Tutorial_OpenConfirmation_Cancel", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_OpenConfirmation_Desc {
            get {
                return ResourceManager.GetString("IDS_Tutorial_OpenConfirmation_Desc", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_OpenConfirmation_Ok {
            get {
                return ResourceManager.GetString("IDS_Tutorial_OpenConfirmation_Ok", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_Path {
            get {
                return ResourceManager.GetString("IDS_Tutorial_Path", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_PredFile {
            get {
                return ResourceManager.GetString("IDS_Tutorial_PredFile", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_Subdir {
            get {
                return ResourceManager.GetString("IDS_Tutorial_Subdir", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_Tips {
            get {
                return ResourceManager.GetString("IDS_Tutorial_Tips", resourceCulture);
            }
        }
        
        public static string IDS_Tutorial_Title {
            get {
                return ResourceManager.GetString("IDS_Tutorial_Title", resourceCulture);
            }
        }
        
        public static string IDS_TutorialFile_FilureExtract {
            get {
                return ResourceManager.GetString("IDS_TutorialFile_FilureExtract", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_DocumentAttentionOpenFile {
            get {
                return ResourceManager.GetString("IDS_TutorialView_DocumentAttentionOpenFile", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_DocumentDescription1 {
            get {
                return ResourceManager.GetString("IDS_TutorialView_DocumentDescription1", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_DocumentDescription2 {
            get {
                return ResourceManager.GetString("IDS_TutorialView_DocumentDescription2", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_DocumentDescription3 {
            get {
                return ResourceManager.GetString("IDS_TutorialView_DocumentDescription3", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_DocumentDescription4 {
            get {
                return ResourceManager.GetString("IDS_TutorialView_DocumentDescription4", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_DocumentManual {
            get {
                return ResourceManager.GetString("IDS_TutorialView_DocumentManual", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_DocumentMessage1 {
            get {
                return ResourceManager.GetString("IDS_TutorialView_DocumentMessage1", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_DocumentMessage2 {
            get {
                return ResourceManager.GetString("IDS_TutorialView_DocumentMessage2", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_DocumentSamples {
            get {
                return ResourceManager.GetString("IDS_TutorialView_DocumentSamples", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_DocumentTips {
            get {
                return ResourceManager.GetString("IDS_TutorialView_DocumentTips", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_DocumentTitle {
            get {
                return ResourceManager.GetString("IDS_TutorialView_DocumentTitle", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_Header_BizType {
            get {
                return ResourceManager.GetString("IDS_TutorialView_Header_BizType", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_Header_PredType {
            get {
                return ResourceManager.GetString("IDS_TutorialView_Header_PredType", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_ManualCategory {
            get {
                return ResourceManager.GetString("IDS_TutorialView_ManualCategory", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_ManualMessage {
            get {
                return ResourceManager.GetString("IDS_TutorialView_ManualMessage", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_ManualTitle {
            get {
                return ResourceManager.GetString("IDS_TutorialView_ManualTitle", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_SampleCloseBack {
            get {
                return ResourceManager.GetString("IDS_TutorialView_SampleCloseBack", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_SampleCloseClose {
            get {
                return ResourceManager.GetString("IDS_TutorialView_SampleCloseClose", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_SampleCloseMessage1 {
            get {
                return ResourceManager.GetString("IDS_TutorialView_SampleCloseMessage1", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_SampleCloseMessage2 {
            get {
                return ResourceManager.GetString("IDS_TutorialView_SampleCloseMessage2", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_Samples_FirstTimeIcon {
            get {
                return ResourceManager.GetString("IDS_TutorialView_Samples_FirstTimeIcon", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_Samples_ReturnList {
            get {
                return ResourceManager.GetString("IDS_TutorialView_Samples_ReturnList", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_SamplesBack {
            get {
                return ResourceManager.GetString("IDS_TutorialView_SamplesBack", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_SamplesMessage1 {
            get {
                return ResourceManager.GetString("IDS_TutorialView_SamplesMessage1", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_SamplesMessage2 {
            get {
                return ResourceManager.GetString("IDS_TutorialView_SamplesMessage2", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_SamplesMessage3 {
            get {
                return ResourceManager.GetString("IDS_TutorialView_SamplesMessage3", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_SamplesMessage4 {
            get {
                return ResourceManager.GetString("IDS_TutorialView_SamplesMessage4", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_SamplesMessage5 {
            get {
                return ResourceManager.GetString("IDS_TutorialView_SamplesMessage5", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_SamplesMore {
            get {
                return ResourceManager.GetString("IDS_TutorialView_SamplesMore", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_TabTitle_DataPreparationTutorial {
            get {
                return ResourceManager.GetString("IDS_TutorialView_TabTitle_DataPreparationTutorial", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_TabTitle_Manual {
            get {
                return ResourceManager.GetString("IDS_TutorialView_TabTitle_Manual", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_TabTitle_PredictionModelTutorial {
            get {
                return ResourceManager.GetString("IDS_TutorialView_TabTitle_PredictionModelTutorial", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_TabTitle_Tips {
            get {
                return ResourceManager.GetString("IDS_TutorialView_TabTitle_Tips", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_TipsBack {
            get {
                return ResourceManager.GetString("IDS_TutorialView_TipsBack", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_TipsMessage1 {
            get {
                return ResourceManager.GetString("IDS_TutorialView_TipsMessage1", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_TipsMessage2 {
            get {
                return ResourceManager.GetString("IDS_TutorialView_TipsMessage2", resourceCulture);
            }
        }
        
        public static string IDS_TutorialView_TipsMore {
            get {
                return ResourceManager.GetString("IDS_TutorialView_TipsMore", resourceCulture);
            }
        }
        
        public static string IDS_UIA_Not_Supported {
            get {
                return ResourceManager.GetString("IDS_UIA_Not_Supported", resourceCulture);
            }
        }
        
        public static string IDS_Value_NaN {
            get {
                return ResourceManager.GetString("IDS_Value_NaN", resourceCulture);
            }
        }
        
        public static string IDS_VariousSetting_WorkSpace {
            get {
                return ResourceManager.GetString("IDS_VariousSetting_WorkSpace", resourceCulture);
            }
        }
    }
}
