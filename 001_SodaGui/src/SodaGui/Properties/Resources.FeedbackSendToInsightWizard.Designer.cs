namespace SodaGui.Properties {
    /// <summary>
    ///   指定された型が強く型付けされたリソース クラス。
    ///   文字列の検索などを行うためのリソースなどを生成します。
    /// </summary>
    public partial class Resources {
        
        public static string IDS_FeedbackSend_SupportDisplayURL_PRIRATIX {
            get {
                return ResourceManager.GetString("IDS_FeedbackSend_SupportDisplayURL_PRIRATIX", resourceCulture);
            }
        }
        
        public static string IDS_FeedbackSend_SupportURL_RDC {
            get {
                return ResourceManager.GetString("IDS_FeedbackSend_SupportURL_RDC", resourceCulture);
            }
        }
        
        public static string IDS_FeedbackSend_SupportURL_PRIRATIX {
            get {
                return ResourceManager.GetString("IDS_FeedbackSend_SupportURL_PRIRATIX", resourceCulture);
            }
        }
        
        public static string IDS_FeedbackSend_SupportURL_CALLALIO {
            get {
                return ResourceManager.GetString("IDS_FeedbackSend_SupportURL_CALLALIO", resourceCulture);
            }
        }
        
        public static string IDS_FeedbackSend_Title {
            get {
                return ResourceManager.GetString("IDS_FeedbackSend_Title", resourceCulture);
            }
        }
        
        public static string IDS_FileName_Json {
            get {
                return ResourceManager.GetString("IDS_FileName_Json", resourceCulture);
            }
        }
        
        public static string IDS_FileName_manualHtml {
            get {
                return ResourceManager.GetString("IDS_FileName_manualHtml", resourceCulture);
            }
        }
        
        public static string IDS_FileName_ManualPDF {
            get {
                return ResourceManager.GetString("IDS_FileName_ManualPDF", resourceCulture);
            }
        }
        
        public static string IDS_FileName_ManualPDF_NotCdrive {
            get {
                return ResourceManager.GetString("IDS_FileName_ManualPDF_NotCdrive", resourceCulture);
            }
        }
        
        public static string IDS_FileName_TimelineInfluencePath {
            get {
                return ResourceManager.GetString("IDS_FileName_TimelineInfluencePath", resourceCulture);
            }
        }
        
        public static string IDS_FileName_TutorialPDF {
            get {
                return ResourceManager.GetString("IDS_FileName_TutorialPDF", resourceCulture);
            }
        }
        
        public static string IDS_General_ReturnCompareTab {
            get {
                return ResourceManager.GetString("IDS_General_ReturnCompareTab", resourceCulture);
            }
        }
        
        public static string IDS_GraphToolTip_ActualValue {
            get {
                return ResourceManager.GetString("IDS_GraphToolTip_ActualValue", resourceCulture);
            }
        }
        
        public static string IDS_GraphToolTIp_LowerBoundPredValue {
            get {
                return ResourceManager.GetString("IDS_GraphToolTIp_LowerBoundPredValue", resourceCulture);
            }
        }
        
        public static string IDS_GraphToolTIp_PredValue {
            get {
                return ResourceManager.GetString("IDS_GraphToolTIp_PredValue", resourceCulture);
            }
        }
        
        public static string IDS_GraphToolTIp_UpperBoundPredValue {
            get {
                return ResourceManager.GetString("IDS_GraphToolTIp_UpperBoundPredValue", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelp_AppType_Cloud {
            get {
                return ResourceManager.GetString("IDS_InAppHelp_AppType_Cloud", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelp_AppType_Desktop {
            get {
                return ResourceManager.GetString("IDS_InAppHelp_AppType_Desktop", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelp_JsonFilePass {
            get {
                return ResourceManager.GetString("IDS_InAppHelp_JsonFilePass", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelp_Relation {
            get {
                return ResourceManager.GetString("IDS_InAppHelp_Relation", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelp_Title {
            get {
                return ResourceManager.GetString("IDS_InAppHelp_Title", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_AdviceIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_AdviceIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateModelDataCombineIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateModelDataCombineIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateModelDetailSetting {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateModelDetailSetting", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateModelDetailSettingIsStringData {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateModelDetailSettingIsStringData", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateModelDetailSettingIstextData {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateModelDetailSettingIstextData", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateModelDetailSettingNotStringTextData {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateModelDetailSettingNotStringTextData", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateModelIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateModelIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateModelLearning {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateModelLearning", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateModelModelUpdateIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateModelModelUpdateIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateModelRegressionDetailSetting {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateModelRegressionDetailSetting", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateModelRegressionDetailSettingIsStringData {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateModelRegressionDetailSettingIsStringData", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateModelRegressionDetailSettingIsTextData {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateModelRegressionDetailSettingIsTextData", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateModelRegressionDetailSettingNotStringTextData {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateModelRegressionDetailSettingNotStringTextData", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateModelSetting {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateModelSetting", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateModelTimeseriesIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateModelTimeseriesIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateModelTimeseriesSetting {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateModelTimeseriesSetting", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_CreateSlide {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_CreateSlide", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_DataFileIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_DataFileIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_DataPreparationAddStep {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_DataPreparationAddStep", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_DataPreparationCreatedModel {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_DataPreparationCreatedModel", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_DataPreparationDataInput {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_DataPreparationDataInput", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_DataPreparationDataType {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_DataPreparationDataType", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_DataPreparationIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_DataPreparationIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_DataPreparationPreview {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_DataPreparationPreview", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_DataPreparationStepList {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_DataPreparationStepList", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_DataPreparetionTimelineDataConversion {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_DataPreparetionTimelineDataConversion", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_DocumentIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_DocumentIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_FeedbackIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_FeedbackIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_Index {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_Index", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_InsightGenerationIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_InsightGenerationIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelApiIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelApiIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelCompareBin {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelCompareBin", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelCompareIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelCompareIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelCompareMulti {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelCompareMulti", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelCompareRegression {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelCompareRegression", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelContributionContributionNotTextData {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelContributionContributionNotTextData", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelContributionIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelContributionIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelContributionTimeseries {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelContributionTimeseries", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelContributionTimeseriesNotTextData {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelContributionTimeseriesNotTextData", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelDataCombineIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelDataCombineIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelDataInsightIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelDataInsightIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelDetailDetailIsStringData {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelDetailDetailIsStringData", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelDetailDetailIsTextData {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelDetailDetailIsTextData", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelDetailDetailNotStringTextData {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelDetailDetailNotStringTextData", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelDetailindex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelDetailindex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelMonitorIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelMonitorIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelPrecisionBin {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelPrecisionBin", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelPrecisionIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelPrecisionIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelPrecisionMulti {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelPrecisionMulti", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelPrecisionRegression {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelPrecisionRegression", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelPrecisionTimeseries {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelPrecisionTimeseries", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelSummaryBin {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelSummaryBin", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelSummaryIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelSummaryIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelSummaryMulti {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelSummaryMulti", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelSummaryRegression {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelSummaryRegression", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_ModelSummaryTimeseries {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_ModelSummaryTimeseries", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_PredictionIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_PredictionIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_PredictionPreview {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_PredictionPreview", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_PredictionSave {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_PredictionSave", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_PredictionSetting {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_PredictionSetting", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_SettingIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_SettingIndex", resourceCulture);
            }
        }
        
        public static string IDS_InAppHelpPageID_UsageIndex {
            get {
                return ResourceManager.GetString("IDS_InAppHelpPageID_UsageIndex", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Bin_Effectiveness_Format {
            get {
                return ResourceManager.GetString("IDS_Influence_Bin_Effectiveness_Format", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Bin_EffectivenessConstitution {
            get {
                return ResourceManager.GetString("IDS_Influence_Bin_EffectivenessConstitution", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Bin_EffectivenessConstitution_Format {
            get {
                return ResourceManager.GetString("IDS_Influence_Bin_EffectivenessConstitution_Format", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Bin_Efficacy {
            get {
                return ResourceManager.GetString("IDS_Influence_Bin_Efficacy", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Bin_Item {
            get {
                return ResourceManager.GetString("IDS_Influence_Bin_Item", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Bin_Rate {
            get {
                return ResourceManager.GetString("IDS_Influence_Bin_Rate", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Bin_YLabel {
            get {
                return ResourceManager.GetString("IDS_Influence_Bin_YLabel", resourceCulture);
            }
        }
        
        public static string IDS_Influence_DecipherInfluence_Bin_ManualLink {
            get {
                return ResourceManager.GetString("IDS_Influence_DecipherInfluence_Bin_ManualLink", resourceCulture);
            }
        }
        
        public static string IDS_Influence_DecipherInfluence_Mlt_ManualLink {
            get {
                return ResourceManager.GetString("IDS_Influence_DecipherInfluence_Mlt_ManualLink", resourceCulture);
            }
        }
        
        public static string IDS_Influence_DecipherInfluence_Reg_ManualLink {
            get {
                return ResourceManager.GetString("IDS_Influence_DecipherInfluence_Reg_ManualLink", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Description_Format {
            get {
                return ResourceManager.GetString("IDS_Influence_Description_Format", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Effect_Format {
            get {
                return ResourceManager.GetString("IDS_Influence_Effect_Format", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Effectiveness {
            get {
                return ResourceManager.GetString("IDS_Influence_Effectiveness", resourceCulture);
            }
        }
        
        public static string IDS_Influence_HowToDecipher {
            get {
                return ResourceManager.GetString("IDS_Influence_HowToDecipher", resourceCulture);
            }
        }
        
        public static string IDS_Influence_ItemDistribution {
            get {
                return ResourceManager.GetString("IDS_Influence_ItemDistribution", resourceCulture);
            }
        }
        
        public static string IDS_Influence_ItemName {
            get {
                return ResourceManager.GetString("IDS_Influence_ItemName", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Manual_Path {
            get {
                return ResourceManager.GetString("IDS_Influence_Manual_Path", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Num_Negative_Name {
            get {
                return ResourceManager.GetString("IDS_Influence_Num_Negative_Name", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Num_NegativeEffect {
            get {
                return ResourceManager.GetString("IDS_Influence_Num_NegativeEffect", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Num_Positive_Name {
            get {
                return ResourceManager.GetString("IDS_Influence_Num_Positive_Name", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Num_PositiveEffect {
            get {
                return ResourceManager.GetString("IDS_Influence_Num_PositiveEffect", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Order {
            get {
                return ResourceManager.GetString("IDS_Influence_Order", resourceCulture);
            }
        }
        
        public static string IDS_Influence_Series {
            get {
                return ResourceManager.GetString("IDS_Influence_Series", resourceCulture);
            }
        }
        
        public static string IDS_Influence_TabTitle {
            get {
                return ResourceManager.GetString("IDS_Influence_TabTitle", resourceCulture);
            }
        }
        
        public static string IDS_Influence4EachData_Download {
            get {
                return ResourceManager.GetString("IDS_Influence4EachData_Download", resourceCulture);
            }
        }
        
        public static string IDS_InfluenceDataCombine_AllFile {
            get {
                return ResourceManager.GetString("IDS_InfluenceDataCombine_AllFile", resourceCulture);
            }
        }
        
        public static string IDS_InfluenceTab_Multi_ShowAll {
            get {
                return ResourceManager.GetString("IDS_InfluenceTab_Multi_ShowAll", resourceCulture);
            }
        }
        
        public static string IDS_InfluenceTab_MultiComboboxTitle {
            get {
                return ResourceManager.GetString("IDS_InfluenceTab_MultiComboboxTitle", resourceCulture);
            }
        }
        
        public static string IDS_InfluenceTab_SaveCSV {
            get {
                return ResourceManager.GetString("IDS_InfluenceTab_SaveCSV", resourceCulture);
            }
        }
        
        public static string IDS_InfluenceTab_SavePNG {
            get {
                return ResourceManager.GetString("IDS_InfluenceTab_SavePNG", resourceCulture);
            }
        }
        
        public static string IDS_InsightExport_AllFile {
            get {
                return ResourceManager.GetString("IDS_InsightExport_AllFile", resourceCulture);
            }
        }
        
        public static string IDS_InsightExport_Complete {
            get {
                return ResourceManager.GetString("IDS_InsightExport_Complete", resourceCulture);
            }
        }
        
        public static string IDS_InsightExport_Confirm {
            get {
                return ResourceManager.GetString("IDS_InsightExport_Confirm", resourceCulture);
            }
        }
        
        public static string IDS_InsightExport_Failed {
            get {
                return ResourceManager.GetString("IDS_InsightExport_Failed", resourceCulture);
            }
        }
        
        public static string IDS_InsightExport_InsightOnly {
            get {
                return ResourceManager.GetString("IDS_InsightExport_InsightOnly", resourceCulture);
            }
        }
        
        public static string IDS_InsightImport_Complete {
            get {
                return ResourceManager.GetString("IDS_InsightImport_Complete", resourceCulture);
            }
        }
        
        public static string IDS_InsightImport_Failed {
            get {
                return ResourceManager.GetString("IDS_InsightImport_Failed", resourceCulture);
            }
        }
        
        public static string IDS_InsightProgress_InsufficientData_ManualLink {
            get {
                return ResourceManager.GetString("IDS_InsightProgress_InsufficientData_ManualLink", resourceCulture);
            }
        }
        
        public static string IDS_InsightProgress_InsufficientData_ManualText {
            get {
                return ResourceManager.GetString("IDS_InsightProgress_InsufficientData_ManualText", resourceCulture);
            }
        }
        
        public static string IDS_InsightProgress_InsufficientTrainData {
            get {
                return ResourceManager.GetString("IDS_InsightProgress_InsufficientTrainData", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_BasicInfo {
            get {
                return ResourceManager.GetString("IDS_InsightResult_BasicInfo", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_CorCoef {
            get {
                return ResourceManager.GetString("IDS_InsightResult_CorCoef", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_CorrelationCoefficientMessage {
            get {
                return ResourceManager.GetString("IDS_InsightResult_CorrelationCoefficientMessage", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_CorrelationSocreMessage {
            get {
                return ResourceManager.GetString("IDS_InsightResult_CorrelationSocreMessage", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_CorScore {
            get {
                return ResourceManager.GetString("IDS_InsightResult_CorScore", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_CreateDetailedInsight {
            get {
                return ResourceManager.GetString("IDS_InsightResult_CreateDetailedInsight", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_DataCount {
            get {
                return ResourceManager.GetString("IDS_InsightResult_DataCount", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_DataImprovement {
            get {
                return ResourceManager.GetString("IDS_InsightResult_DataImprovement", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_DataQuality_Biased {
            get {
                return ResourceManager.GetString("IDS_InsightResult_DataQuality_Biased", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_DataQuality_Missing {
            get {
                return ResourceManager.GetString("IDS_InsightResult_DataQuality_Missing", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_DataQuality_Outlier {
            get {
                return ResourceManager.GetString("IDS_InsightResult_DataQuality_Outlier", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_DataQuality_Unique {
            get {
                return ResourceManager.GetString("IDS_InsightResult_DataQuality_Unique", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_EmptyNoteMessage {
            get {
                return ResourceManager.GetString("IDS_InsightResult_EmptyNoteMessage", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_Generation_Failed {
            get {
                return ResourceManager.GetString("IDS_InsightResult_Generation_Failed", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_NoInsight_DatasetTooLarge {
            get {
                return ResourceManager.GetString("IDS_InsightResult_NoInsight_DatasetTooLarge", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_NoInsight_Error {
            get {
                return ResourceManager.GetString("IDS_InsightResult_NoInsight_Error", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_NoInsight_HelpButtonLabel {
            get {
                return ResourceManager.GetString("IDS_InsightResult_NoInsight_HelpButtonLabel", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_NoInsight_Manual {
            get {
                return ResourceManager.GetString("IDS_InsightResult_NoInsight_Manual", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_NoInsight_Message {
            get {
                return ResourceManager.GetString("IDS_InsightResult_NoInsight_Message", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_NoInsight_MessageTitle {
            get {
                return ResourceManager.GetString("IDS_InsightResult_NoInsight_MessageTitle", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_NoInsight_OldModel {
            get {
                return ResourceManager.GetString("IDS_InsightResult_NoInsight_OldModel", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_NoInsightMessage {
            get {
                return ResourceManager.GetString("IDS_InsightResult_NoInsightMessage", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_NotableInsights {
            get {
                return ResourceManager.GetString("IDS_InsightResult_NotableInsights", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_NotesOnData {
            get {
                return ResourceManager.GetString("IDS_InsightResult_NotesOnData", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_PairPlotTitle {
            get {
                return ResourceManager.GetString("IDS_InsightResult_PairPlotTitle", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_Tab_ColumnInsight {
            get {
                return ResourceManager.GetString("IDS_InsightResult_Tab_ColumnInsight", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_Tab_PairInsight {
            get {
                return ResourceManager.GetString("IDS_InsightResult_Tab_PairInsight", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_Tab_SummaryInsight {
            get {
                return ResourceManager.GetString("IDS_InsightResult_Tab_SummaryInsight", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_TableOfContents {
            get {
                return ResourceManager.GetString("IDS_InsightResult_TableOfContents", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_TrainDataNotFound {
            get {
                return ResourceManager.GetString("IDS_InsightResult_TrainDataNotFound", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_Value {
            get {
                return ResourceManager.GetString("IDS_InsightResult_Value", resourceCulture);
            }
        }
        
        public static string IDS_InsightResult_ValuesInColumn {
            get {
                return ResourceManager.GetString("IDS_InsightResult_ValuesInColumn", resourceCulture);
            }
        }
        
        public static string IDS_InsightSetting_NotUseTimeline {
            get {
                return ResourceManager.GetString("IDS_InsightSetting_NotUseTimeline", resourceCulture);
            }
        }
        
        public static string IDS_InsightSetting_TimelineMode {
            get {
                return ResourceManager.GetString("IDS_InsightSetting_TimelineMode", resourceCulture);
            }
        }
        
        public static string IDS_InsightSetting_UseTimeline {
            get {
                return ResourceManager.GetString("IDS_InsightSetting_UseTimeline", resourceCulture);
            }
        }
        
        public static string IDS_InsightWizard__DeleteConfirm {
            get {
                return ResourceManager.GetString("IDS_InsightWizard__DeleteConfirm", resourceCulture);
            }
        }
        
        public static string IDS_InsightWizard__DetailSettingTitle {
            get {
                return ResourceManager.GetString("IDS_InsightWizard__DetailSettingTitle", resourceCulture);
            }
        }
        
        public static string IDS_InsightWizard_Cancel {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_Cancel", resourceCulture);
            }
        }
        
        public static string IDS_InsightWizard_CancelConfirmDlg_Msg {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_CancelConfirmDlg_Msg", resourceCulture);
            }
        }
        
        public static string IDS_InsightWizard_CancelDlg_Msg {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_CancelDlg_Msg", resourceCulture);
            }
        }
        
        public static string IDS_InsightWizard_CompleteButton {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_CompleteButton", resourceCulture);
            }
        }
        
        public static string IDS_InsightWizard_CompleteMessage {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_CompleteMessage", resourceCulture);
            }
        }
        
        public static string IDS_InsightWizard_Create {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_Create", resourceCulture);
            }
        }
        
        public static string IDS_InsightWizard_Header {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_Header", resourceCulture);
            }
        }
    }
}
