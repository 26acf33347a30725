namespace SodaGui.Properties {
    public partial class Resources {

        public static string IDS_Enum_PredictionType_NumericalPrediction {
            get {
                return ResourceManager.GetString("IDS_Enum_PredictionType_NumericalPrediction", resourceCulture);
            }
        }
        
        public static string IDS_Enum_PredictionType_TimelinePrediction {
            get {
                return ResourceManager.GetString("IDS_Enum_PredictionType_TimelinePrediction", resourceCulture);
            }
        }
        
        public static string IDS_Enum_PredictionType_Unset {
            get {
                return ResourceManager.GetString("IDS_Enum_PredictionType_Unset", resourceCulture);
            }
        }
        
        public static string IDS_Enum_SortType_Name {
            get {
                return ResourceManager.GetString("IDS_Enum_SortType_Name", resourceCulture);
            }
        }
        
        public static string IDS_Enum_SortType_UpdateDate {
            get {
                return ResourceManager.GetString("IDS_Enum_SortType_UpdateDate", resourceCulture);
            }
        }
        
        public static string IDS_Enum_TrainingDataType_Date {
            get {
                return ResourceManager.GetString("IDS_Enum_TrainingDataType_Date", resourceCulture);
            }
        }
        
        public static string IDS_Enum_TrainingDataType_Number {
            get {
                return ResourceManager.GetString("IDS_Enum_TrainingDataType_Number", resourceCulture);
            }
        }
        
        public static string IDS_Enum_TrainingDataType_String {
            get {
                return ResourceManager.GetString("IDS_Enum_TrainingDataType_String", resourceCulture);
            }
        }
        
        public static string IDS_Enum_TrainingDataType_Text {
            get {
                return ResourceManager.GetString("IDS_Enum_TrainingDataType_Text", resourceCulture);
            }
        }
        
        public static string IDS_EnvironmentValiable_HTTPProxy {
            get {
                return ResourceManager.GetString("IDS_EnvironmentValiable_HTTPProxy", resourceCulture);
            }
        }
        
        public static string IDS_EnvironmentValiable_HTTPSProxy {
            get {
                return ResourceManager.GetString("IDS_EnvironmentValiable_HTTPSProxy", resourceCulture);
            }
        }
        
        public static string IDS_ERR_NotMatch_TrainingEvaluation {
            get {
                return ResourceManager.GetString("IDS_ERR_NotMatch_TrainingEvaluation", resourceCulture);
            }
        }
        
        public static string IDS_ERR_NotMatch_TrainingEvaluation_ManualLink {
            get {
                return ResourceManager.GetString("IDS_ERR_NotMatch_TrainingEvaluation_ManualLink", resourceCulture);
            }
        }
        
        public static string IDS_ERR_NotMatch_TrainingEvaluation_ManualText {
            get {
                return ResourceManager.GetString("IDS_ERR_NotMatch_TrainingEvaluation_ManualText", resourceCulture);
            }
        }
        
        public static string IDS_ErrorMsg_DatacombineEvaluationError {
            get {
                return ResourceManager.GetString("IDS_ErrorMsg_DatacombineEvaluationError", resourceCulture);
            }
        }
        
        public static string IDS_ErrorMsg_FileOpenFailed {
            get {
                return ResourceManager.GetString("IDS_ErrorMsg_FileOpenFailed", resourceCulture);
            }
        }
        
        public static string IDS_ErrorMsg_InsightSourceFileSizeToLarge {
            get {
                return ResourceManager.GetString("IDS_ErrorMsg_InsightSourceFileSizeToLarge", resourceCulture);
            }
        }
        
        public static string IDS_ErrorMsg_NoASCContain {
            get {
                return ResourceManager.GetString("IDS_ErrorMsg_NoASCContain", resourceCulture);
            }
        }
        
        public static string IDS_ErrorMsg_SampleDataOpenFailed {
            get {
                return ResourceManager.GetString("IDS_ErrorMsg_SampleDataOpenFailed", resourceCulture);
            }
        }
        
        public static string IDS_EvalRange_Error_AutopickNoEvalData {
            get {
                return ResourceManager.GetString("IDS_EvalRange_Error_AutopickNoEvalData", resourceCulture);
            }
        }
        
        public static string IDS_EvalRange_Error_AutopickNoTrainData {
            get {
                return ResourceManager.GetString("IDS_EvalRange_Error_AutopickNoTrainData", resourceCulture);
            }
        }
        
        public static string IDS_EvalRange_Error_FailedSetRangeValue {
            get {
                return ResourceManager.GetString("IDS_EvalRange_Error_FailedSetRangeValue", resourceCulture);
            }
        }
        
        public static string IDS_EvalRegManual_Path {
            get {
                return ResourceManager.GetString("IDS_EvalRegManual_Path", resourceCulture);
            }
        }
        
        public static string IDS_Evaluation_OutputFileName {
            get {
                return ResourceManager.GetString("IDS_Evaluation_OutputFileName", resourceCulture);
            }
        }
        
        public static string IDS_Evaluation_OutputFileWithReasonName {
            get {
                return ResourceManager.GetString("IDS_Evaluation_OutputFileWithReasonName", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationFileSelect_Description {
            get {
                return ResourceManager.GetString("IDS_EvaluationFileSelect_Description", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationFileSelect_HelpEvaluationData {
            get {
                return ResourceManager.GetString("IDS_EvaluationFileSelect_HelpEvaluationData", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationFileSelect_HelpevaluationDataPath {
            get {
                return ResourceManager.GetString("IDS_EvaluationFileSelect_HelpevaluationDataPath", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationFileSelect_RangeSelect {
            get {
                return ResourceManager.GetString("IDS_EvaluationFileSelect_RangeSelect", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationFileSelect_RangeSelect_ButtonTxt {
            get {
                return ResourceManager.GetString("IDS_EvaluationFileSelect_RangeSelect_ButtonTxt", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationFileSelect_SelectFile {
            get {
                return ResourceManager.GetString("IDS_EvaluationFileSelect_SelectFile", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationFileSelect_SelectFIle_ButtonTxt {
            get {
                return ResourceManager.GetString("IDS_EvaluationFileSelect_SelectFIle_ButtonTxt", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationFileSelect_Title {
            get {
                return ResourceManager.GetString("IDS_EvaluationFileSelect_Title", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationRangeSelect_Description {
            get {
                return ResourceManager.GetString("IDS_EvaluationRangeSelect_Description", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationRangeSelect_Description_NumHead {
            get {
                return ResourceManager.GetString("IDS_EvaluationRangeSelect_Description_NumHead", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationRangeSelect_Description_TimeHead {
            get {
                return ResourceManager.GetString("IDS_EvaluationRangeSelect_Description_TimeHead", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationRangeSelect_Title {
            get {
                return ResourceManager.GetString("IDS_EvaluationRangeSelect_Title", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Accuracy {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Accuracy", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_AUC {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_AUC", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_ConfusionMatrix_Memo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_ConfusionMatrix_Memo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_ConfusionMatrix_TotalRowCount {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_ConfusionMatrix_TotalRowCount", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_DataDestribution_Memo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_DataDestribution_Memo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_DataDistribution {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_DataDistribution", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Distribution {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Distribution", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Distribution_Border {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Distribution_Border", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Distribution_Memo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Distribution_Memo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Distribution_XLabel {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Distribution_XLabel", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Distribution_YLabel1 {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Distribution_YLabel1", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Distribution_YLabel2 {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Distribution_YLabel2", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_DistributionTop {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_DistributionTop", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_DistributionTop_Memo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_DistributionTop_Memo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_DistributionTop_XLabel {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_DistributionTop_XLabel", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Evaluation_Result_Memo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Evaluation_Result_Memo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Evaluation_Result_ToolTipAccuracyMemo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Evaluation_Result_ToolTipAccuracyMemo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Evaluation_Result_ToolTipAUCMemo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Evaluation_Result_ToolTipAUCMemo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Evaluation_Result_ToolTipFValueMemo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Evaluation_Result_ToolTipFValueMemo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Evaluation_Result_ToolTipPredictionMemo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Evaluation_Result_ToolTipPredictionMemo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Evaluation_Result_ToolTipRecallMemo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Evaluation_Result_ToolTipRecallMemo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Graph {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Graph", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Graph_AUC {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Graph_AUC", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Graph_Memo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Graph_Memo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Mixingmatrix {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Mixingmatrix", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_PositiveRate {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_PositiveRate", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_Prediction {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_Prediction", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_RealNumber {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_RealNumber", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_SampleCount {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_SampleCount", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Bin_ThresholdFormat {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Bin_ThresholdFormat", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_ClassificationAccuracy {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_ClassificationAccuracy", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Coverage {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Coverage", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Decimal_Num {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Decimal_Num", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_ErrorMedian {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_ErrorMedian", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_ErrorRateMedian {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_ErrorRateMedian", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_EvaluationValue {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_EvaluationValue", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_F_measure {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_F_measure", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_MAE {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_MAE", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_MeanAbsoluteError {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_MeanAbsoluteError", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Mlt_ConfusionMatrix_Result_Memo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Mlt_ConfusionMatrix_Result_Memo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Mlt_Evaluation_Result_Memo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Mlt_Evaluation_Result_Memo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Mlt_Evaluation_Result_ToolTipAccuracyMemo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Mlt_Evaluation_Result_ToolTipAccuracyMemo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Mlt_Evaluation_Result_ToolTipFValueMemos {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Mlt_Evaluation_Result_ToolTipFValueMemos", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Mlt_Evaluation_Result_ToolTipPrecitionMemo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Mlt_Evaluation_Result_ToolTipPrecitionMemo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Mlt_Evaluation_Result_ToolTipRecallMemo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Mlt_Evaluation_Result_ToolTipRecallMemo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Mlt_ExportCSV {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Mlt_ExportCSV", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Mlt_Mixingmatrix {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Mlt_Mixingmatrix", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Mlt_Prediction {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Mlt_Prediction", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Mlt_Prediction_Total {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Mlt_Prediction_Total", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Mlt_RealNumber {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Mlt_RealNumber", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Mlt_RealNumber_Total {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Mlt_RealNumber_Total", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Mlt_TotalRow {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Mlt_TotalRow", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_ModelLevel {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_ModelLevel", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_ModelLevel1_Comment {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_ModelLevel1_Comment", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_ModelLevel2_Comment {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_ModelLevel2_Comment", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_ModelLevel3_Comment {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_ModelLevel3_Comment", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_ModelLevel4_Comment {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_ModelLevel4_Comment", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_ModelLevel5_Comment {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_ModelLevel5_Comment", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Num_DataDistribution {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Num_DataDistribution", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Num_DataDistribution_Memo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Num_DataDistribution_Memo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Num_DataRatio {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Num_DataRatio", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Num_Error {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Num_Error", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Num_Evaluation_Result_Memo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Num_Evaluation_Result_Memo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Num_Evaluation_Result_ToolTipErrorMediunMemos {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Num_Evaluation_Result_ToolTipErrorMediunMemos", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Num_Evaluation_Result_ToolTipErrorMediunRateMemos {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Num_Evaluation_Result_ToolTipErrorMediunRateMemos", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Num_Evaluation_Result_ToolTipMeanAbsErrorMemos {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Num_Evaluation_Result_ToolTipMeanAbsErrorMemos", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Num_Evaluation_Result_ToolTipRMSEMemos {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Num_Evaluation_Result_ToolTipRMSEMemos", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Num_Evaluation_Result_ToolTipRSquaredMemos {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Num_Evaluation_Result_ToolTipRSquaredMemos", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Num_PredictionErrorDistribution {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Num_PredictionErrorDistribution", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Num_PredictionErrorDistribution_Memo {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Num_PredictionErrorDistribution_Memo", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Num_PredictionValue {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Num_PredictionValue", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Num_RealNumber {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Num_RealNumber", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Num_ScatterGraphName {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Num_ScatterGraphName", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Precision {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Precision", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Recall {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Recall", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_RMSE {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_RMSE", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_RSquared {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_RSquared", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_ThresholdSetting {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_ThresholdSetting", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_EvaluationPeriod {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_EvaluationPeriod", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_LearningPeriod {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_LearningPeriod", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_MetrixDescription {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_MetrixDescription", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_MetrixDescription_NoDisp {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_MetrixDescription_NoDisp", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_MetrixDescription_OldVer {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_MetrixDescription_OldVer", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_PredAndReal {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_PredAndReal", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_PredBound {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_PredBound", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_PredictActualDescription {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_PredictActualDescription", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_PredSeriesResultName {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_PredSeriesResultName", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_PredTimingSuffix {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_PredTimingSuffix", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_PredTimingSuffix2 {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_PredTimingSuffix2", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_PredValue {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_PredValue", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_RangeDescriptionText {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_RangeDescriptionText", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_RealValue {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_RealValue", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_SeriesName {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_SeriesName", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_TargetName {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_TargetName", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_TimingName {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_TimingName", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResult_Timeline_UnitNmeSuffix {
            get {
                return ResourceManager.GetString("IDS_EvaluationResult_Timeline_UnitNmeSuffix", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResultTimeline_CoverageToolTip {
            get {
                return ResourceManager.GetString("IDS_EvaluationResultTimeline_CoverageToolTip", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResultTimeline_ErrorMediumToolTip {
            get {
                return ResourceManager.GetString("IDS_EvaluationResultTimeline_ErrorMediumToolTip", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationResultTimeline_ErrorRateMediumToolTip {
            get {
                return ResourceManager.GetString("IDS_EvaluationResultTimeline_ErrorRateMediumToolTip", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationSummary_Accuracy {
            get {
                return ResourceManager.GetString("IDS_EvaluationSummary_Accuracy", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationSummary_AUC {
            get {
                return ResourceManager.GetString("IDS_EvaluationSummary_AUC", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationSummary_ErrorMedium {
            get {
                return ResourceManager.GetString("IDS_EvaluationSummary_ErrorMedium", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationSummary_Num_LargeError {
            get {
                return ResourceManager.GetString("IDS_EvaluationSummary_Num_LargeError", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationSummary_Num_SmallError {
            get {
                return ResourceManager.GetString("IDS_EvaluationSummary_Num_SmallError", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationSummary_RSquared {
            get {
                return ResourceManager.GetString("IDS_EvaluationSummary_RSquared", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationSummary_TopEffectiveness {
            get {
                return ResourceManager.GetString("IDS_EvaluationSummary_TopEffectiveness", resourceCulture);
            }
        }
        
        public static string IDS_EvaluationValueUpManual_Path {
            get {
                return ResourceManager.GetString("IDS_EvaluationValueUpManual_Path", resourceCulture);
            }
        }
        
        public static string IDS_Feedback_CreateSlide_Title {
            get {
                return ResourceManager.GetString("IDS_Feedback_CreateSlide_Title", resourceCulture);
            }
        }
        
        public static string IDS_FeedBack_HeaderTitle {
            get {
                return ResourceManager.GetString("IDS_FeedBack_HeaderTitle", resourceCulture);
            }
        }
        
        public static string IDS_FeedbackSend_CompleteMsg {
            get {
                return ResourceManager.GetString("IDS_FeedbackSend_CompleteMsg", resourceCulture);
            }
        }
        
        public static string IDS_FeedbackSend_Description {
            get {
                return ResourceManager.GetString("IDS_FeedbackSend_Description", resourceCulture);
            }
        }
        
        public static string IDS_FeedbackSend_Description_Sub1 {
            get {
                return ResourceManager.GetString("IDS_FeedbackSend_Description_Sub1", resourceCulture);
            }
        }
        
        public static string IDS_FeedbackSend_Description_Sub2_RDC {
            get {
                return ResourceManager.GetString("IDS_FeedbackSend_Description_Sub2_RDC", resourceCulture);
            }
        }
        
        public static string IDS_FeedbackSend_Description_Sub2_SFG {
            get {
                return ResourceManager.GetString("IDS_FeedbackSend_Description_Sub2_SFG", resourceCulture);
            }
        }
        
        public static string IDS_FeedbackSend_Description_Sub2_SNC {
            get {
                return ResourceManager.GetString("IDS_FeedbackSend_Description_Sub2_SNC", resourceCulture);
            }
        }
        
        public static string IDS_FeedbackSend_SendButton {
            get {
                return ResourceManager.GetString("IDS_FeedbackSend_SendButton", resourceCulture);
            }
        }
        
        public static string IDS_FeedbackSend_SendingError {
            get {
                return ResourceManager.GetString("IDS_FeedbackSend_SendingError", resourceCulture);
            }
        }
        
        public static string IDS_FeedbackSend_SendingMsg {
            get {
                return ResourceManager.GetString("IDS_FeedbackSend_SendingMsg", resourceCulture);
            }
        }
    }
}
