/*
 * Holds one trained model's settings, data-file paths and scores, and stores them as a model.xml
 * file in the model's own folder under the project. The heavy objects (learning model, evaluation
 * and analysis results, statistics) live in a SodaCoreWrapperUtility held in Core, which reads and
 * writes them as separate files in the same folder. Create picks a timestamped folder and writes
 * model.xml through Save. LoadTraining and Load rebuild instances mainly from that XML, and
 * LoadCoreObject then fills Core and switches EvaluationValue from the stored scores to live ones.
 * The LoadTrainingData variants fill TrainingDatas and the column lists from a data file before
 * learning, and SaveCoreObject and SubstituteStatAndLearningModelObject write results back to the
 * folder.
 */
using LiveCharts;
using Microsoft.ApplicationInsights;
using SodaCoreWrapper;
using SodaGui.Converter;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;

namespace SodaGui.Models
{
    /// <summary>
    /// One model folder's state. Each instance owns its own Core, so Core objects loaded for one
    /// model are never shared with another. Save and LoadTraining must stay in step: every element
    /// Save writes is matched by name in LoadTraining, and elements LoadTraining does not recognise
    /// are skipped without error.
    /// </summary>
    public class Training : LearnObjectBase
    {
        /// <summary>
        /// File names of prediction outputs inside a model folder. This class only declares them;
        /// they are public so that other code can join them to TrainingPath.
        /// </summary>
        public const string Prediction_ValidDataName = "Prediction_Valid.csv";
        public const string Prediction_PrepareValidDataName = "Prediction_Prepare_Valid.csv";
        public const string Prediction_InvalidDataName = "Prediction_Invalid.csv";
        public const string Prediction_SkipDataName = "Prediction_Skip.csv";
        /// <summary>
        /// LearningModel.dat holds the serialized learning model. IsTrainingDirectory accepts a
        /// folder only when this file sits next to model.xml. LoadCoreObject reads it, and
        /// SubstituteStatAndLearningModelObject deletes and rewrites it.
        /// </summary>
        public const string LearningModel_DataName = "LearningModel.dat";
        /// <summary>
        /// EvaluationResult.dat and AnalysisResult.dat hold the normal results. The Compare
        /// variants that follow are used instead when IsModelUpdateModel is true, in
        /// LoadCoreObject, SaveCoreObject and CheckIndispensableFile.
        /// </summary>
        public const string EvaluationResult_DataName = "EvaluationResult.dat";
        public const string AnalysisResult_DataName = "AnalysisResult.dat";
        public const string CompareEvaluationResult_DataName = "CompareEvaluationResult.dat";
        public const string CompareAnalysisResult_DataName = "CompareAnalysisResult.dat";
        public const string ColumnInfo_DataName = "ColumnInfo.csv";
        public const string EvaluatePredictionOutput_DataName = "EvaluatePredictionOutput.csv";
        public const string EvaluatePredictionOutputSrc_DataName = "EvaluatePredictionOutput.src.csv";
        /// <summary>
        /// Base names of the copies SaveCoreObject makes of the training and evaluation data files
        /// inside the model folder. The source file's extension is appended, so a CSV source
        /// becomes TrainingData.csv, which is the file InitializeTimelineDataWithClone reads back.
        /// </summary>
        public const string Training_DataName = "TrainingData";
        public const string Evalution_DataName = "EvalutionData";
        public const string Extracted_TrainingData_BaseName = "extracted_for_train_from_";
        public const string Extracted_EvalutionData_BaseName = "extracted_for_eval_from_";
        /// <summary>
        /// Name of the XML file Save writes and LoadTraining, GetModelNameFromFile and
        /// IsTrainingDirectory look for in every model folder.
        /// </summary>
        public const string InfoFileName = "model.xml";
        /// <summary>
        /// Sub-folder name passed to PrepareOutputDirs by SetUpCore, so Core's working files go
        /// under TrainingPath\Works.
        /// </summary>
        private const string WorksDirName = "Works";
        /// <summary>
        /// XML element names of the model.xml format. Save writes these strings and LoadTraining
        /// compares each child element's name to them with a case-sensitive String.Compare.
        /// Changing a value means files written earlier no longer match that element, and the
        /// property silently keeps its constructor default.
        /// </summary>
        private const string ElmName_PredictionType = "PredictionType";
        private const string ElmName_Predictions = "Predictions";
        private const string ElmName_Name = "Name";
        private const string ElmName_Description = "Description";
        private const string ElmName_TrainingData = "TrainingData";
        private const string ElmName_EvalutionData = "EvalutionData";
        private const string ElmName_FilePath = "FilePath";
        private const string ElmName_FileSize = "FileSize";
        private const string ElmName_OriginalFilePath = "OriginalFilePath";
        private const string ElmName_ColumnCount = "ColumnCount";
        private const string ElmName_RowCount = "RowCount";
        private const string ElmName_IsCrossValidation = "IsCrossValidation";
        private const string ElmName_IsUseDataCombine = "IsUseDataCombine";
        private const string ElmName_IsModelUpdateModel = "IsModelUpdateModel";
        private const string ElmName_IsCrossValidationChecked = "IsCrossValidationChecked";
        private const string ElmName_IsSpecifiedEvaluationFile = "IsSpecifiedEvaluationFile";
        private const string ElmName_TrainingStartTime = "TrainingStartTime";
        private const string ElmName_TrainingStartTimeISO8601 = "TrainingStartTimeISO8601";
        private const string ElmName_TrainingEndTime = "TrainingEndTime";
        private const string ElmName_TrainingEndTimeISO8601 = "TrainingEndTimeISO8601";
        private const string ElmName_TrainingEvaluationStartTime = "TrainingEvaluationStartTime";
        private const string ElmName_TrainingEvaluationStartTimeISO8601 = "TrainingEvaluationStartTimeISO8601";
        /// <summary>
        /// The stored element name is the string value, not the constant's name. Both Save and
        /// LoadTraining use the value, so existing files depend on it staying exactly as written.
        /// </summary>
        private const string ElmName_TrainingEvaluationEndTime = "TrainingEvaluaitonEndTime";
        private const string ElmName_TrainingEvaluationEndTimeISO8601 = "TrainingEvaluaitonEndTimeISO8601";
        private const string ElmName_AppVersion = "AppVersion";
        private const string ElmName_PredictionTargetName = "PredictionTargetName";
        private const string ElmName_PredictionTargetValue = "PredictionTargetValue";
        private const string ElmName_AdviceScoreValue = "AdviceScore";
        private const string ElmName_ModelIndexText = "ModelIndex";
        private const string ElmName_IsUseSampleData = "IsUseSampleData";
        private const string ElmName_TimelinePeriodFromValue = "TimelinePeriodFromValue";
        private const string ElmName_TimelinePeriodToValue = "TimelinePeriodToValue";
        private const string ElmName_DataCombineSourceFilePath = "DataCombineSourceFilePath";
        private const string ElmName_DataCombineSourceEvalFilePath = "DataCombineSourceEvalFilePath";
        private const string ElmName_TimelinePeriodUnit = "TimelinePeriodUnit";
        private const string ElmName_TimelinePredSeriesName = "TimelinePredSeriesName";
        private const string ElmName_TimelinePredStartTimeValue = "TimelinePredStartValue";
        private const string ElmName_TimelinePredEndTimeValue = "TimelinePredEndValue";
        private const string ElmName_TimelineTargetName = "TimelineTargetname";
        private const string ElmName_IsUseOldLearningData = "IsUseOldLearningData";
        private const string ElmName_AUC = "AUC";
        private const string ElmName_Accuracy = "Accuracy";
        private const string ElmName_Precision = "Precision";
        private const string ElmName_Recall = "Recall";
        private const string ElmName_F_measure = "F_measure";
        private const string ElmName_PrecisionAvg = "PrecisionAvg";
        private const string ElmName_RecallAvg = "RecallAvg";
        private const string ElmName_F_measureAvg = "F_measureAvg";
        private const string ElmName_ErrorMedian = "ErrorMedian";
        private const string ElmName_ErrorRateMedian = "ErrorRateMedian";
        private const string ElmName_RMSE = "RMSE";
        private const string ElmName_RSquared = "RSquared";
        private const string ElmName_ErrorMean = "ErrorMean";
        private const string ElmName_IsCreateMetaData = "IsCreateMetaData";
        private const string ElmName_IsCrashItem = "IsCrashItem";
        private const string ElmName_UpdateTime = "UpdateTime";
        private const string ElmName_UpdateTimeISO8601 = "UpdateTimeISO8601";
        private const string ElmName_IsImbalanceDataImprovement = "IsImbalanceDataImprovement";
        /// <summary>
        /// The data-combine table map is stored as a DataCombineIndexInfos list of
        /// DataCombineIndexInfo items. Each item holds a TableID element and an Index element. Save
        /// writes it only when IsUseDataCombine is true.
        /// </summary>
        private const string ElmName_DataCombineIndexInfos = "DataCombineIndexInfos";
        private const string ElmName_DataCombineIndexInfo = "DataCombineIndexInfo";
        private const string ElmName_DataCombineIndex = "Index";
        private const string ElmName_DataCombineTableID = "TableID";
        private const string ElmName_ModelExportID = "ModelExportID";
        private const string ElmName_UpdateSourceModelPath = "UpdateSourceModelPath";
        private const string ElmName_UpdateSourceModelName = "UpdateSourceModelName";
        private const string ElmName_EvalDataPolisyID = "EvalDataPolisyID";
        private const string ElmName_EvaluationRange = "EvaluationRange";
        private const string ElmName_EvaluationRangeType = "EvaluationRangeType";
        private const string ElmName_EvaluationRangeColumnname = "EvaluationRangeColumnname";
        private const string ElmName_RangeEvalParamDataType = "RangeEvalParamDataType";
        private const string ElmName_RangeEvalParamColumnIndex = "RangeEvalParamColumnIndex";
        private const string ElmName_RangeEvalParamMin = "RangeEvalParamMin";
        private const string ElmName_RangeEvalParamMax = "RangeEvalParamMax";
        private const string ElmName_RangeEvalParamBoundary = "RangeEvalParamBoundary";
        private const string ElmName_IsCreateFromDataset = "IsCreateFromDataset";
        private const string ElmName_SourceDatasetPath = "SourceDatasetPath";
        private const string ElmName_IsFavoriteModel = "IsFavoriteModel";
        private const string ElmName_IsExistLagFeatureColumn = "IsExistLagFeatureColumn";
        private const string ElmName_IsCreatedByCopyNew = "IsCreatedByCopyNew";
        private const string ElmName_IsPredictionInterval = "IsPredictionInterval";
        /// <summary>
        /// Container for the advice and prediction-error history that saveModelOperationHistory
        /// writes and loadModelOperationHistory reads back.
        /// </summary>
        private const string ElmName_ModelOperationHistory = "ModelOperationHistory";
        private const string ElmName_DisplayedAdviceIDInfo = "DisplayedAdviceIDInfo";
        private const string ElmName_ClickedAdviceIDInfo = "ClickedAdviceIDInfo";
        private const string ElmName_EvaluatedAdviceInfo = "EvaluatedAdviceInfo";
        private const string ElmName_Series = "Series";
        private const string ElmName_IDList = "IDList";
        private const string ElmName_IsUsedForPrediction = "IsUsedForPrediction";
        private const string ElmName_PastPredictionErrors = "PastPredictionErrors";
        private const string ElmName_ID = "ID";
        private const string ElmName_AdviceEvaluation = "AdviceEval";
        private const string ElmName_AdviceContent = "AdviceContent";
        /// <summary>
        /// Booleans are written as exactly these two strings. On load a value counts as true only
        /// if it equals TrueText ordinally, so "true" or "TRUE" reads as false.
        /// </summary>
        private const string TrueText = "True";
        private const string FalseText = "False";

        /// <summary>
        /// Live scores computed from the Core evaluation result by SetEvaluationValue. They are
        /// keyed by the EvaluationType description string that EnumDescriptionTypeConverter
        /// returns, and EvaluationValue exposes them once IsGetFullTrainingData is true.
        /// </summary>
        private Dictionary<string, double> evaluationValue;
        /// <summary>
        /// Scores read from model.xml by LoadTraining through SetXmlEvaluationValue, under the same
        /// keys as evaluationValue. They let the model list show scores without loading the binary
        /// results, and EvaluationValue exposes them while IsGetFullTrainingData is false.
        /// </summary>
        private Dictionary<string, double> xmlEvaluationValue;
        /// <summary>
        /// Raw stored paths. Each may be rooted or relative to TrainingPath. Save writes these raw
        /// values, so a relative path stays relative in model.xml, and the matching public
        /// properties resolve them when read.
        /// </summary>
        private string trainingDataPath;
        private string originalTrainingDataPath;
        private string evalutionDataPath;
        private string dataCombineSourceEvalPath;
        private string dataCombineSourceFilePath;
        private bool isCreateFromDataset;

        /// <summary>
        /// Model folder. Every relative data path, the insight file and all result files are
        /// resolved against it. If it is null while a stored path is relative, the Path.Combine in
        /// the path getters throws ArgumentNullException.
        /// </summary>
        public string TrainingPath { get; set; }
        public PredictionType PredictionType { get; set; }

        public List<Prediction> Predictions { get; set; }
        /// <summary>
        /// Returns an empty string when nothing is stored, the stored value when it is rooted, and
        /// otherwise the stored value joined to TrainingPath. For example, "TrainingData.csv" with
        /// TrainingPath "X:\m1" gives "X:\m1\TrainingData.csv". The setter stores the value
        /// unchanged.
        /// </summary>
        public string TrainingDataPath
        {
            get
            {
                String TrainingDataPath = String.Empty;
                if (String.IsNullOrEmpty(trainingDataPath))
                {
                    return TrainingDataPath;
                }
                if (System.IO.Path.IsPathRooted(trainingDataPath))
                {
                    TrainingDataPath = trainingDataPath;
                }
                else
                {
                    TrainingDataPath = System.IO.Path.Combine(TrainingPath, trainingDataPath);
                }
                return TrainingDataPath;
            }
            set
            {
                trainingDataPath = value;
            }
        }

        /// <summary>
        /// Raw stored value without resolution against TrainingPath, so a relative path comes back
        /// relative and null stays null.
        /// </summary>
        public string RelationTrainingDataPath
        {
            get
            {
                return trainingDataPath;
            }
        }



        public long TrainingDataSize { get; set; }

        /// <summary>
        /// Resolves the stored original-data path the same way TrainingDataPath does.
        /// SaveCoreObject and LoadTrainingDataForModelUpdate treat a non-empty result as a sign
        /// that the training file was derived from another file.
        /// </summary>
        public string OriginalTrainingDataPath
        {
            get
            {
                string originalTrainingDataPath = String.Empty;
                if (String.IsNullOrEmpty(this.originalTrainingDataPath))
                {
                    return originalTrainingDataPath;
                }
                if (System.IO.Path.IsPathRooted(this.originalTrainingDataPath))
                {
                    originalTrainingDataPath = this.originalTrainingDataPath;
                }
                else
                {
                    originalTrainingDataPath = System.IO.Path.Combine(TrainingPath, this.originalTrainingDataPath);
                }
                return originalTrainingDataPath;
            }
            set
            {
                this.originalTrainingDataPath = value;
            }
        }

        public string RelationOrginalTrainingDataPath
        {
            get
            {
                return originalTrainingDataPath;
            }
        }



        public string OriginalTrainingDataSize { get; set; }

        public int TrainingDataColumnCount { get; set; }

        public int TrainingDataRowCount { get; set; }

        /// <summary>
        /// Resolved evaluation data path, with the same empty/rooted/relative rules as
        /// TrainingDataPath. Create may store null here, and the getter then returns an empty
        /// string.
        /// </summary>
        public string EvalutionDataPath
        {
            get
            {
                String evalutionDataPath = String.Empty;
                if (String.IsNullOrEmpty(this.evalutionDataPath))
                {
                    return evalutionDataPath;
                }
                if (System.IO.Path.IsPathRooted(this.evalutionDataPath))
                {
                    evalutionDataPath = this.evalutionDataPath;
                }
                else
                {
                    evalutionDataPath = System.IO.Path.Combine(TrainingPath, this.evalutionDataPath);
                }
                return evalutionDataPath;
            }
            set
            {
                this.evalutionDataPath = value;
            }
        }

        public string RelationEvaluationDataPath
        {
            get
            {
                return evalutionDataPath;
            }
        }



        public long EvalutionDataSize { get; set; }

        public int EvalutionDataColumnCount { get; set; }

        public int EvalutionDataRowCount { get; set; }

        public DateTime TrainingStartTime { get; set; }
        public DateTime TrainingEvaluationStartTime { get; set; }
        public DateTime TrainingEndTime { get; set; }
        public DateTime TrainingEvaluationEndTime { get; set; }
        public DateTime UpdateTime { get; set; }
        public List<TrainingData> TrainingDatas { get; set; }
        public ColumnListWrapper OrgColumnList { get; set; }
        public LearningConfigInfoWrapper CvInfo { get; set; }
        public int PredictionTargetIndex { get; set; }
        public string PredictionTargetName { get; set; }
        public string TimelineTargetName { get; set; }
        public string PredictionTargetValue { get; set; }
        public SodaCoreWrapperUtility Core { get; private set; }
        public Dictionary<string, List<string>> HorizontalDatacombineColumnDictionary { get; private set; }
        public List<CombinedTable> CombinedTableList { get; private set; }
        public List<string> VerticalDataCombineNameList { get; private set; }
        /// <summary>
        /// Resolved data-combine source paths, same rules as TrainingDataPath. Save writes each
        /// only when its raw value is non-empty.
        /// </summary>
        public string DataCombineSourceFilePath
        {
            get
            {
                String DataCombineSourceFilePath = String.Empty;
                if (String.IsNullOrEmpty(dataCombineSourceFilePath))
                {
                    return DataCombineSourceFilePath;
                }
                if (System.IO.Path.IsPathRooted(dataCombineSourceFilePath))
                {
                    DataCombineSourceFilePath = dataCombineSourceFilePath;
                }
                else
                {
                    DataCombineSourceFilePath = System.IO.Path.Combine(TrainingPath, dataCombineSourceFilePath);
                }
                return DataCombineSourceFilePath;
            }
            set
            {
                dataCombineSourceFilePath = value;
            }
        }

        public string DataCombineSourceEvalPath
        {
            get
            {
                String DataCombineSourceEvalPath = String.Empty;
                if (String.IsNullOrEmpty(dataCombineSourceEvalPath))
                {
                    return DataCombineSourceEvalPath;
                }
                if (System.IO.Path.IsPathRooted(dataCombineSourceEvalPath))
                {
                    DataCombineSourceEvalPath = dataCombineSourceEvalPath;
                }
                else
                {
                    DataCombineSourceEvalPath = System.IO.Path.Combine(TrainingPath, dataCombineSourceEvalPath);
                }
                return DataCombineSourceEvalPath;
            }
            set
            {
                dataCombineSourceEvalPath = value;
            }
        }



        /// <summary>
        /// Picks the Core learning model slot that matches PredictionType: both classification
        /// kinds share LearningModelClassify. The result is null for PredictionType.Unset or when
        /// the slot has not been loaded. LoadTrainingDataForModelUpdate passes the older model's
        /// value to the core.
        /// </summary>
        public SodaCoreWrapper.LearningModelWrapper UsingLeaningModel
        {
            get
            {
                SodaCoreWrapper.LearningModelWrapper usingLearnModel = null;
                if (PredictionType == PredictionType.BinaryClassification
                    || PredictionType == PredictionType.MultiClassification)
                {
                    usingLearnModel = this.Core.LearningModelClassify;
                }
                else if (PredictionType == PredictionType.NumericalPrediction)
                {
                    usingLearnModel = this.Core.LearningModelRegression;
                }
                else if (PredictionType == PredictionType.TimelinePrediction)
                {
                    usingLearnModel = this.Core.LearningModelTimeRegression;
                }
                return usingLearnModel;
            }
        }

        /// <summary>
        /// Set to true only at the end of a successful LoadCoreObject, and reset to false by the
        /// LoadTrainingData variants. It decides whether EvaluationValue and Save read live scores
        /// or the ones from model.xml.
        /// </summary>
        public bool IsGetFullTrainingData { get; private set; }
        /// <summary>
        /// Row count actually used for learning. LoadCoreObject takes it from the first column with
        /// real statistics, and the LoadTrainingData variants copy it from TrainingDataRowCount.
        /// </summary>
        public long ActualTrainingDataRowCount { get; private set; }

        public bool IsCrossValidation { get; set; }
        public bool IsUseDataCombine { get; set; }
        public bool IsModelUpdateModel { get; set; }
        public string DataCombineOutputLearnPath { get; set; }
        public bool IsCrossValidationChecked { get; set; }
        public int AdviceScore { get; set; }
        public bool IsSpecifiedEvaluationFile { get; set; }
        public int ModelIndex { get; set; }
        public bool IsUseSampleData { get; set; }
        public Version AppVersion { get; private set; }
        public int TimelinePeriodFromValue { get; set; }
        public int TimelinePeriodToValue { get; set; }
        public PredPeriodUnit TimelinePeriodUnit { get; set; }
        public string TimelinePredSeriesName { get; set; }
        public double TimelinePredStartTimeValue { get; set; }
        public double TimelinePredEndTimeValue { get; set; }
        public string TimelineCopySourceTargetName { get; set; }
        public double ModelLevel { get; set; }
        public double TimelineInterval { get; set; }
        public double TimelineSeriesNumBefore { get; set; }
        public double TimelineSeriesNumAfter { get; set; }
        public string TimelineSeriesEvalCount { get; set; }
        public bool? IsTimeSeriesBeforeLoadAll { get; set; }
        public string TimeSeriesMetricReg { get; set; }
        public bool IsCreateMetaData { get; private set; }

        /// <summary>
        /// Returns xmlEvaluationValue until LoadCoreObject has set IsGetFullTrainingData, and
        /// evaluationValue afterwards. GetEvaluationValue and HasEvaluation both go through this
        /// property, so they follow the same switch.
        /// </summary>
        public Dictionary<string, double> EvaluationValue
        {
            get
            {
                if (!IsGetFullTrainingData)
                {
                    return xmlEvaluationValue;
                }
                return evaluationValue;
            }
        }

        /// <summary>
        /// Starts at 1. LoadCoreObject replaces it with the K-fold count from the loaded model's
        /// learning config, and LoadTrainingDataForDataCombne uses it to choose the learning config
        /// when cross validation is on.
        /// </summary>
        public int CvCount { get; set; }
        public bool IsImbalanceDataImprovement { get; set; }
        public bool IsUseOldLearningData { get; set; }
        public int HorizontalDataCombineCount { get; set; }
        public int VerticalDataCombineCount { get; set; }
        public List<string> RelationPathList { get; set; }
        /// <summary>
        /// Maps a data-combine table ID, as a decimal string, to the index used for display. It
        /// round-trips through model.xml and is the lookup CreateRelationIndexConverter depends on.
        /// A relation whose table ID is absent makes that method throw.
        /// </summary>
        public Dictionary<string, int> DataCombineTableIndexDictionary { get; set; }
        public string ModelExportID { get; set; }
        public string TargetClassRatioText { get; set; }
        /// <summary>
        /// LoadTraining sets a double when EvaluationRangeType is DATAORDER and an Int64 otherwise.
        /// Save writes it with ToString and omits the element when it is null.
        /// </summary>
        public object EvaluationRange { get; set; }
        public TimeUnitType EvaluationRangeType { get; set; }
        public string EvaluationRangeColumnname { get; set; }
        public DataProcPolicyIDs EvalDataPolisy { get; set; }
        /// <summary>
        /// Model being updated. LoadTrainingDataForModelUpdate reads its target settings, data
        /// paths, learning model and column usage, so it must be assigned before that call.
        /// </summary>
        public Training ModelUpdateOldTraining { get; set; }
        public string UpdateSourceModelDirectory { get; set; }
        public string UpdateSourceModelName { get; set; }
        public string UpdateLearningPath { get; set; }
        public string UpdateEvalPath { get; set; }
        public string CompareLogOldEvaValue { get; set; }
        public string CompareLogNewEvaValue { get; set; }
        public string CompareLogOldDataTable { get; set; }
        public string CompareLogNewDataTable { get; set; }
        public string CompareLogOldSummary { get; set; }
        public string CompareLogNewSummary { get; set; }
        public string CompareLogCompareDataTable { get; set; }
        public string RangeEvalParamDataType { get; set; }

        public string RangeEvalParamColumnIndex { get; set; }

        public string RangeEvalParamMin { get; set; }

        public string RangeEvalParamMax { get; set; }

        public string RangeEvalParamBoundary { get; set; }


        public bool IsCreateFromDataset
        {
            get
            {
                return isCreateFromDataset;
            }
            set
            {
                this.isCreateFromDataset = value;
            }
        }

        public string SourceDatasetPathName { get; set; }
        public DataSet BaseDataset { get; set; }
        /// <summary>
        /// One flag per column of OrgColumnList, false for columns the core rejected in
        /// makeDiscriminatedList. Only LoadTrainingData assigns it.
        /// </summary>
        public List<bool> DiscriminatedList { get; private set; }
        public ObservableCollection<string> TimelineAutoInputColumnNameDatas { get; set; }
        public ObservableCollection<string> TimelineIndividualInputColumnNameDatas { get; set; }

        public bool IsExistLagFeatureColumn { get; set; }
        public bool IsPredictionInterval { get; set; }
        public bool IsCreatedByCopyNew { get; set; }
        /// <summary>
        /// Per-series lists of advice IDs that were displayed and that were clicked, plus an
        /// evaluation per advice ID. Only Training(Project) creates these collections, and
        /// saveModelOperationHistory iterates all of them.
        /// </summary>
        public Dictionary<string, List<int>> DisplayedAdvIDListDic { get; set; }
        public Dictionary<string, List<int>> ClickedAdvIDHistryDic { get; set; }
        public bool IsUsedForPrediction { get; set; }
        /// <summary>
        /// Distinct prediction error codes in the order first seen. UpdatePredictionErrors adds to
        /// it, and Save writes the codes as eight-digit hex.
        /// </summary>
        public List<int> PastPredictionErrors { get; set; }
        public Dictionary<string, AdviceEvaluation> EvaluatedAdvDic { get; set; }

        public bool HasInsight { get; set; }
        public string NoInsightMessage { get; set; }
        /// <summary>
        /// Insight summary file inside the model folder, or an empty string when TrainingPath is
        /// not set. LoadTraining sets HasInsight from whether this file exists.
        /// </summary>
        public string ModelInsightFilePath
        {
            get
            {
                if (!String.IsNullOrEmpty(TrainingPath))
                {
                    return System.IO.Path.Combine(TrainingPath, Properties.Resources.IDS_DataInsight_SummaryFileName);
                }
                return string.Empty;
            }
        }

        public bool HasLagFeatureAutoGenColumnExists { get; set; }
        public string TrainDataStartTime { get; set; }
        public string TrainDataEndTime { get; set; }

        /// <summary>
        /// Builds an instance with no project. Unlike Training(Project), it sets UpdateTime to
        /// DateTime's default value, and it leaves the advice-history dictionaries and
        /// PastPredictionErrors unassigned.
        /// </summary>
        public Training()
        {
            this.evaluationValue = new Dictionary<string, double>();
            this.xmlEvaluationValue = new Dictionary<string, double>();
            this.Predictions = new List<Prediction>();
            this.TrainingDatas = new List<TrainingData>();
            this.Core = new SodaCoreWrapperUtility();
            this.HorizontalDatacombineColumnDictionary = new Dictionary<string, List<string>>();
            this.CombinedTableList = new List<CombinedTable>();
            this.VerticalDataCombineNameList = new List<string>();
            this.TrainingDataPath = String.Empty;
            this.OriginalTrainingDataPath = String.Empty;
            this.EvalutionDataPath = String.Empty;
            this.IsCrossValidation = false;
            this.IsUseDataCombine = false;
            this.IsModelUpdateModel = false;
            this.IsCrossValidationChecked = false;
            this.IsSpecifiedEvaluationFile = false;
            this.PredictionTargetIndex = -1;
            this.PredictionTargetName = String.Empty;
            this.PredictionTargetValue = String.Empty;
            this.PredictionType = PredictionType.Unset;
            this.TrainingDataSize = 0;
            this.TrainingDataColumnCount = 0;
            this.TrainingDataRowCount = 0;
            this.EvalutionDataSize = 0;
            this.EvalutionDataColumnCount = 0;
            this.EvalutionDataRowCount = 0;
            this.ModelIndex = -1;
            // Version of the running application, taken from the entry assembly or from this
            // assembly when there is no entry assembly. LoadTraining overwrites it with the
            // version recorded in model.xml, and NoInsightMessage and LoadCoreObject compare
            // against that stored value.
            this.AppVersion = (System.Reflection.Assembly.GetEntryAssembly() ?? typeof(Training).Assembly).GetName().Version;
            this.TimelinePeriodFromValue = 0;
            this.TimelinePeriodToValue = 0;
            this.TimelinePeriodUnit = PredPeriodUnit.Default;
            this.TimelinePredSeriesName = String.Empty;
            this.TimelinePredStartTimeValue = 0;
            this.TimelinePredEndTimeValue = 0;
            this.TrainingEvaluationStartTime = DateTime.Now.ConvertCurrentCultureDatetime();
            this.TrainingEvaluationEndTime = DateTime.Now.ConvertCurrentCultureDatetime();
            this.TimelineSeriesEvalCount = String.Empty;
            this.TimeSeriesMetricReg = string.Empty;
            this.TimelineSeriesNumBefore = Double.NaN;
            this.ModelLevel = Double.NaN;
            this.TimelineInterval = Double.NaN;
            this.TimelineSeriesNumAfter = Double.NaN;
            this.IsTimeSeriesBeforeLoadAll = null;
            this.TimelineTargetName = String.Empty;
            this.IsCrashData = false;
            this.UpdateTime = new DateTime();
            this.CvCount = 1;
            this.HorizontalDataCombineCount = 0;
            this.VerticalDataCombineCount = 0;
            this.DataCombineTableIndexDictionary = new Dictionary<string, int>();
            this.RelationPathList = new List<string>();
            this.TargetClassRatioText = string.Empty;
            this.UpdateSourceModelName = String.Empty;
            this.IsUseOldLearningData = false;
            this.EvaluationRangeType = TimeUnitType.UNSPECIFIED;
            this.EvalDataPolisy = DataProcPolicyIDs.AutoPickingEvalData;
            this.CompareLogCompareDataTable = String.Empty;
            this.CompareLogNewDataTable = String.Empty;
            this.CompareLogNewEvaValue = String.Empty;
            this.CompareLogOldDataTable = String.Empty;
            this.CompareLogOldEvaValue = String.Empty;
            this.CompareLogNewSummary = String.Empty;
            this.CompareLogOldSummary = String.Empty;
            this.RangeEvalParamBoundary = String.Empty;
            this.RangeEvalParamColumnIndex = String.Empty;
            this.RangeEvalParamDataType = String.Empty;
            this.RangeEvalParamMax = String.Empty;
            this.RangeEvalParamMin = String.Empty;
            this.IsCreateFromDataset = false;
            this.IsFavorite = false;
            this.IsCreatedByCopyNew = false;
            this.TimelineAutoInputColumnNameDatas = new ObservableCollection<string>();
            this.TimelineIndividualInputColumnNameDatas = new ObservableCollection<string>();
        }

        /// <summary>
        /// プロジェクト内のTrainingの管理情報を読み込んでで作成する。
        /// </summary>
        /// <param name="project">プロジェクト情報</param>
        public Training(Project project)
        {
            // Constructor LoadTraining uses. It sets the same defaults as the parameterless one,
            // but UpdateTime is the current time and all advice and prediction-error collections
            // are created empty, so loadModelOperationHistory can add to them.
            // PredictionTargetIndex and ModelIndex start at -1, which marks "not found / not set".
            this.Project = project;
            this.evaluationValue = new Dictionary<string, double>();
            this.xmlEvaluationValue = new Dictionary<string, double>();
            this.Predictions = new List<Prediction>();
            this.TrainingDatas = new List<TrainingData>();
            this.Core = new SodaCoreWrapperUtility();
            this.HorizontalDatacombineColumnDictionary = new Dictionary<string, List<string>>();
            this.CombinedTableList = new List<CombinedTable>();
            this.VerticalDataCombineNameList = new List<string>();
            this.TrainingDataPath = String.Empty;
            this.OriginalTrainingDataPath = String.Empty;
            this.EvalutionDataPath = String.Empty;
            this.PredictionTargetIndex = -1;
            this.PredictionTargetName = String.Empty;
            this.PredictionTargetValue = String.Empty;
            this.PredictionType = PredictionType.Unset;
            this.TrainingDataSize = 0;
            this.TrainingDataColumnCount = 0;
            this.TrainingDataRowCount = 0;
            this.EvalutionDataSize = 0;
            this.EvalutionDataColumnCount = 0;
            this.EvalutionDataRowCount = 0;
            this.ModelIndex = -1;
            this.AppVersion = (System.Reflection.Assembly.GetEntryAssembly() ?? typeof(Training).Assembly).GetName().Version;
            this.TimelinePeriodFromValue = 0;
            this.TimelinePeriodToValue = 0;
            this.TimelinePeriodUnit = PredPeriodUnit.Default;
            this.TimelinePredSeriesName = String.Empty;
            this.TimelinePredStartTimeValue = 0;
            this.TimelineSeriesEvalCount = String.Empty;
            this.TimelinePredEndTimeValue = 0;
            this.TrainingEvaluationStartTime = DateTime.Now.ConvertCurrentCultureDatetime();
            this.TrainingEvaluationEndTime = DateTime.Now.ConvertCurrentCultureDatetime();
            this.TimeSeriesMetricReg = string.Empty;
            this.TimelineSeriesNumBefore = Double.NaN;
            this.ModelLevel = Double.NaN;
            this.TimelineInterval = Double.NaN;
            this.TimelineSeriesNumAfter = Double.NaN;
            this.IsTimeSeriesBeforeLoadAll = null;
            this.TimelineTargetName = String.Empty;
            this.IsCrashData = false;
            this.UpdateTime = DateTime.Now.ConvertCurrentCultureDatetime();
            this.CvCount = 1;
            this.DataCombineTableIndexDictionary = new Dictionary<string, int>();
            this.TargetClassRatioText = string.Empty;
            this.RelationPathList = new List<string>();
            this.UpdateSourceModelName = String.Empty;
            this.IsUseOldLearningData = false;
            this.EvaluationRangeType = TimeUnitType.UNSPECIFIED;
            this.EvalDataPolisy = DataProcPolicyIDs.AutoPickingEvalData;
            this.CompareLogCompareDataTable = String.Empty;
            this.CompareLogNewDataTable = String.Empty;
            this.CompareLogNewEvaValue = String.Empty;
            this.CompareLogOldDataTable = String.Empty;
            this.CompareLogOldEvaValue = String.Empty;
            this.CompareLogNewSummary = String.Empty;
            this.CompareLogOldSummary = String.Empty;
            this.RangeEvalParamBoundary = String.Empty;
            this.RangeEvalParamColumnIndex = String.Empty;
            this.RangeEvalParamDataType = String.Empty;
            this.RangeEvalParamMax = String.Empty;
            this.RangeEvalParamMin = String.Empty;
            this.IsCreateFromDataset = false;
            this.IsFavorite = false;
            this.TimelineAutoInputColumnNameDatas = new ObservableCollection<string>();
            this.TimelineIndividualInputColumnNameDatas = new ObservableCollection<string>();
            this.IsCreatedByCopyNew = false;
            this.DisplayedAdvIDListDic = new Dictionary<string, List<int>>();
            this.ClickedAdvIDHistryDic = new Dictionary<string, List<int>>();
            this.IsUsedForPrediction = false;
            this.PastPredictionErrors = new List<int>();
            this.EvaluatedAdvDic = new Dictionary<string, AdviceEvaluation>();
            HasLagFeatureAutoGenColumnExists = false;
        }

        /// <summary>
        /// 学習データから検証の組み合わせの学習情報を作成
        /// </summary>
        /// <remarks>
        /// 学習データ、評価データにパスを設定する
        /// １：保存更新しない場合、一時ファイルのパスを設定
        /// ２：保存更新する場合、パス設定のみ（パスの更新はSave時に実行）
        /// </remarks>
        /// <param name="name">名前</param>
        /// <param name="description">説明</param>
        /// <param name="trainingDataPath">学習データファイルのパス</param>
        /// <param name="evaluationDataPath">評価データファイルのパス</param>
        /// <returns>実施結果　true:正常、false:エラー</returns>
        public bool Create(Project project, string name, string description, string trainingDataPath, string evaluationDataPath = null)
        {
            // One timestamp serves as start time, end time and the folder name. The data paths are
            // stored as given, and Save writes them raw into model.xml. The method returns Save's
            // result, which is true unless Save throws.
            DateTime now = DateTime.Now;
            this.Project = project;
            this.Name = name;
            this.Description = description;
            this.TrainingDataPath = trainingDataPath;
            this.EvalutionDataPath = evaluationDataPath;
            this.TrainingStartTime = now;
            this.TrainingEndTime = this.TrainingStartTime;

            // Folder name pattern of date, underscore, time and milliseconds. Two Create calls in
            // the same millisecond for one project would get the same folder.
            string dirName = now.ToString("yyyyMMdd_HHmmss.fff");

            string path = System.IO.Path.Combine(project.ProjectPath, dirName);
            this.TrainingPath = path;

            // Lets Core prepare its Works output folder under the new TrainingPath before anything
            // is written.
            SetUpCore(TrainingPath);

            bool ret = Save(now);

            return ret;
        }

        /// <summary>
        /// パスを基にして、保存用ファイルを初期化する。
        /// </summary>
        /// <remarks>
        /// 保存用ファイルパスは、学習データと評価データで指定した場所に保存する
        /// 他のファイルはWorkspace\Works フォルダに保存する
        /// </remarks>
        public override bool Save()
        {
            // Saves using the current time. The DateTime overload does not read its argument, so
            // both overloads write the same content.
            return Save(DateTime.Now.ConvertCurrentCultureDatetime());
        }

        /// <summary>
        /// Rebuilds model.xml from scratch out of the current property values and replaces any
        /// existing file. The result is true, and any exception is logged and rethrown, so callers
        /// see either true or an exception. Element order matters to LoadTraining in two places: an
        /// ISO time element comes after its plain twin, and EvaluationRangeType comes before
        /// EvaluationRange.
        /// </summary>
        public bool Save(DateTime now)
        {
            bool ret = true;
            try
            {
                // CreateDirectory also creates missing parent folders, so a new model folder is
                // made here on the first Save after Create.
                if (!System.IO.Directory.Exists(this.TrainingPath))
                {
                    System.IO.Directory.CreateDirectory(this.TrainingPath);
                }

                XmlDocument doc = new XmlDocument();

                System.Xml.XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(dec);

                XmlElement root = doc.CreateElement("root");
                doc.AppendChild(root);

                XmlElement name = doc.CreateElement(ElmName_Name);
                name.InnerText = this.Name;
                root.AppendChild(name);

                XmlElement description = doc.CreateElement(ElmName_Description);
                description.InnerText = this.Description;
                root.AppendChild(description);

                XmlElement createTime = doc.CreateElement(ElmName_TrainingStartTime);
                // Each time is written twice: a slash-separated form without offset, then an ISO
                // 8601 form with the local offset. LoadTraining walks elements in file order, so
                // the ISO value read second replaces the plain one. Files holding only the plain
                // form still load through DateTime.Parse.
                createTime.InnerText = this.TrainingStartTime.ToString("yyyy/MM/dd HH:mm:ss.fff");
                root.AppendChild(createTime);

                XmlElement createTimeISO8601 = doc.CreateElement(ElmName_TrainingStartTimeISO8601);
                createTimeISO8601.InnerText = this.TrainingStartTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz");
                root.AppendChild(createTimeISO8601);

                XmlElement endTime = doc.CreateElement(ElmName_TrainingEndTime);
                endTime.InnerText = this.TrainingEndTime.ToString("yyyy/MM/dd HH:mm:ss.fff");
                root.AppendChild(endTime);

                XmlElement endTimeISO8601 = doc.CreateElement(ElmName_TrainingEndTimeISO8601);
                endTimeISO8601.InnerText = this.TrainingEndTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz");
                root.AppendChild(endTimeISO8601);

                XmlElement startEvalTime = doc.CreateElement(ElmName_TrainingEvaluationStartTime);
                startEvalTime.InnerText = this.TrainingEvaluationStartTime.ToString("yyyy/MM/dd HH:mm:ss.fff");
                root.AppendChild(startEvalTime);

                XmlElement startEvalTimeISO8601 = doc.CreateElement(ElmName_TrainingEvaluationStartTimeISO8601);
                startEvalTimeISO8601.InnerText = this.TrainingEvaluationStartTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz");
                root.AppendChild(startEvalTimeISO8601);

                XmlElement endEvalTime = doc.CreateElement(ElmName_TrainingEvaluationEndTime);
                endEvalTime.InnerText = this.TrainingEvaluationEndTime.ToString("yyyy/MM/dd HH:mm:ss.fff");
                root.AppendChild(endEvalTime);

                XmlElement endEvalTimeISO8601 = doc.CreateElement(ElmName_TrainingEvaluationEndTimeISO8601);
                endEvalTimeISO8601.InnerText = this.TrainingEvaluationEndTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz");
                root.AppendChild(endEvalTimeISO8601);

                XmlElement type = doc.CreateElement(ElmName_PredictionType);
                // Stored as the enum member name. LoadTraining turns it back with Enum.Parse,
                // which throws on an unknown name and makes that model unreadable.
                type.InnerText = this.PredictionType.ToString();
                root.AppendChild(type);

                XmlElement trainingData = doc.CreateElement(ElmName_TrainingData);
                root.AppendChild(trainingData);

                XmlElement trainingDataPath = doc.CreateElement(ElmName_FilePath);
                // The raw field is written, not the resolved property, so a relative path stays
                // relative to the model folder in the file.
                trainingDataPath.InnerText = this.trainingDataPath;

                // ModelExportID is a child of root even though it is built in the middle of the
                // TrainingData section.
                XmlElement modelExportID = doc.CreateElement(ElmName_ModelExportID);
                modelExportID.InnerText = this.ModelExportID;
                root.AppendChild(modelExportID);

                trainingData.AppendChild(trainingDataPath);
                // These three paths are written only when non-empty. On load, an absent element
                // leaves the property at its constructor value of empty or null.
                if (!String.IsNullOrEmpty(this.originalTrainingDataPath))
                {

                    XmlElement originalTrainingDataPath = doc.CreateElement(ElmName_OriginalFilePath);
                    originalTrainingDataPath.InnerText = this.originalTrainingDataPath;

                    trainingData.AppendChild(originalTrainingDataPath);

                }
                if (!String.IsNullOrEmpty(this.dataCombineSourceFilePath))
                {

                    XmlElement datacombineSourceFilePath = doc.CreateElement(ElmName_DataCombineSourceFilePath);
                    datacombineSourceFilePath.InnerText = this.dataCombineSourceFilePath;

                    trainingData.AppendChild(datacombineSourceFilePath);

                }
                if (!String.IsNullOrEmpty(this.dataCombineSourceEvalPath))
                {

                    XmlElement datacombineSourceEvalPath = doc.CreateElement(ElmName_DataCombineSourceEvalFilePath);
                    datacombineSourceEvalPath.InnerText = this.dataCombineSourceEvalPath;

                    trainingData.AppendChild(datacombineSourceEvalPath);

                }
                // Size, column and row counts are written with ToString. LoadTraining reads them
                // with TryParse and falls back to 0 on a bad value.
                XmlElement trainingDataSize = doc.CreateElement(ElmName_FileSize);
                trainingDataSize.InnerText = this.TrainingDataSize.ToString();
                trainingData.AppendChild(trainingDataSize);

                XmlElement trainingDataColumnCount = doc.CreateElement(ElmName_ColumnCount);
                trainingDataColumnCount.InnerText = this.TrainingDataColumnCount.ToString();
                trainingData.AppendChild(trainingDataColumnCount);

                XmlElement trainingDataRowCount = doc.CreateElement(ElmName_RowCount);
                trainingDataRowCount.InnerText = this.TrainingDataRowCount.ToString();
                trainingData.AppendChild(trainingDataRowCount);

                // Flags are written as TrueText or FalseText and read back by comparison with
                // TrueText.
                XmlElement isCrossValidation = doc.CreateElement(ElmName_IsCrossValidation);
                isCrossValidation.InnerText = (this.IsCrossValidation ? TrueText : FalseText);
                trainingData.AppendChild(isCrossValidation);

                XmlElement isUseDataCombine = doc.CreateElement(ElmName_IsUseDataCombine);
                isUseDataCombine.InnerText = (this.IsUseDataCombine ? TrueText : FalseText);
                trainingData.AppendChild(isUseDataCombine);

                XmlElement isModelUpdateModel = doc.CreateElement(ElmName_IsModelUpdateModel);
                isModelUpdateModel.InnerText = (this.IsModelUpdateModel ? TrueText : FalseText);
                trainingData.AppendChild(isModelUpdateModel);
                XmlElement isExistLagFeatureColumn = doc.CreateElement(ElmName_IsExistLagFeatureColumn);
                isExistLagFeatureColumn.InnerText = (this.IsExistLagFeatureColumn ? TrueText : FalseText);
                trainingData.AppendChild(isExistLagFeatureColumn);

                XmlElement isPredictionInterval = doc.CreateElement(ElmName_IsPredictionInterval);
                isPredictionInterval.InnerText = (this.IsPredictionInterval ? TrueText : FalseText);
                trainingData.AppendChild(isPredictionInterval);
                XmlElement updateSourceModelDirectory = doc.CreateElement(ElmName_UpdateSourceModelPath);
                updateSourceModelDirectory.InnerText = UpdateSourceModelDirectory;
                trainingData.AppendChild(updateSourceModelDirectory);

                XmlElement updateSourceModelName = doc.CreateElement(ElmName_UpdateSourceModelName);
                updateSourceModelName.InnerText = UpdateSourceModelName;
                trainingData.AppendChild(updateSourceModelName);

                XmlElement isCrossValidationChecked = doc.CreateElement(ElmName_IsCrossValidationChecked);
                isCrossValidationChecked.InnerText = (this.IsCrossValidationChecked ? TrueText : FalseText);
                trainingData.AppendChild(isCrossValidationChecked);

                XmlElement isSpecifiedEvaluationFile = doc.CreateElement(ElmName_IsSpecifiedEvaluationFile);
                isSpecifiedEvaluationFile.InnerText = (this.IsSpecifiedEvaluationFile ? TrueText : FalseText);
                trainingData.AppendChild(isSpecifiedEvaluationFile);

                XmlElement isImbalanceDataImprovement = doc.CreateElement(ElmName_IsImbalanceDataImprovement);
                isImbalanceDataImprovement.InnerText = (this.IsImbalanceDataImprovement ? TrueText : FalseText);
                trainingData.AppendChild(isImbalanceDataImprovement);


                XmlElement isUseOldLearningData = doc.CreateElement(ElmName_IsUseOldLearningData);
                isUseOldLearningData.InnerText = (this.IsUseOldLearningData ? TrueText : FalseText);
                trainingData.AppendChild(isUseOldLearningData);

                // Timeline settings: the two period integers, the unit as an enum name, the series
                // name and the two doubles. They are written with the current culture's number
                // formatting, and the doubles are read back with Double.TryParse under the current
                // culture.
                XmlElement timelinePeriodFromValue = doc.CreateElement(ElmName_TimelinePeriodFromValue);
                timelinePeriodFromValue.InnerText = this.TimelinePeriodFromValue.ToString();
                trainingData.AppendChild(timelinePeriodFromValue);

                XmlElement timelinePeriodToValue = doc.CreateElement(ElmName_TimelinePeriodToValue);
                timelinePeriodToValue.InnerText = this.TimelinePeriodToValue.ToString();
                trainingData.AppendChild(timelinePeriodToValue);

                XmlElement timelinePeriodUnit = doc.CreateElement(ElmName_TimelinePeriodUnit);
                timelinePeriodUnit.InnerText = this.TimelinePeriodUnit.ToString();
                trainingData.AppendChild(timelinePeriodUnit);

                XmlElement timelinePredSeriesName = doc.CreateElement(ElmName_TimelinePredSeriesName);
                timelinePredSeriesName.InnerText = this.TimelinePredSeriesName;
                trainingData.AppendChild(timelinePredSeriesName);

                XmlElement timelinePredStartTimeValue = doc.CreateElement(ElmName_TimelinePredStartTimeValue);
                timelinePredStartTimeValue.InnerText = this.TimelinePredStartTimeValue.ToString();
                trainingData.AppendChild(timelinePredStartTimeValue);

                XmlElement timelinePredEndTimeValue = doc.CreateElement(ElmName_TimelinePredEndTimeValue);
                timelinePredEndTimeValue.InnerText = this.TimelinePredEndTimeValue.ToString();
                trainingData.AppendChild(timelinePredEndTimeValue);

                XmlElement timelineTargetName = doc.CreateElement(ElmName_TimelineTargetName);
                timelineTargetName.InnerText = this.TimelineTargetName;
                trainingData.AppendChild(timelineTargetName);

                // The plain UpdateTime uses the default ToString of the current culture.
                // LoadTraining parses it with DateTime.Parse under the current culture and then
                // replaces it with the ISO value that follows.
                XmlElement updateTime = doc.CreateElement(ElmName_UpdateTime);
                updateTime.InnerText = this.UpdateTime.ToString();
                root.AppendChild(updateTime);

                XmlElement updateTimeISO8601 = doc.CreateElement(ElmName_UpdateTimeISO8601);
                updateTimeISO8601.InnerText = this.UpdateTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz");
                root.AppendChild(updateTimeISO8601);
                //評価値を出力ファイルに書き出すための値を用意する
                bool evaluationWrited = false;
                double evaluationValue = 0.0;
                string HaveValue = String.Empty;

                HaveValue = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.AUC);
                // Scores come from the live dictionary once LoadCoreObject has run, and otherwise
                // from the values read from model.xml, so re-saving an unloaded model keeps its
                // stored scores.
                var dc = this.IsGetFullTrainingData ? this.evaluationValue : xmlEvaluationValue;
                // Each metric is written only if its key exists, with the key produced by the same
                // converter SetEvaluationValue uses. A binary classification model thus writes
                // AUC, Accuracy, Precision, Recall and F_measure. A numerical model writes
                // ErrorMedian, ErrorRateMedian, RMSE, RSquared and ErrorMean.
                if (dc.TryGetValue(HaveValue, out evaluationValue))
                {
                    XmlElement auc = doc.CreateElement(ElmName_AUC);
                    auc.InnerText = evaluationValue.ToString();
                    trainingData.AppendChild(auc);
                    evaluationWrited = true;
                }
                HaveValue = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.Accuracy);
                if (dc.TryGetValue(HaveValue, out evaluationValue))
                {
                    XmlElement accuracy = doc.CreateElement(ElmName_Accuracy);
                    accuracy.InnerText = evaluationValue.ToString();
                    trainingData.AppendChild(accuracy);
                    evaluationWrited = true;
                }
                HaveValue = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.Precision);
                if (dc.TryGetValue(HaveValue, out evaluationValue))
                {
                    XmlElement precision = doc.CreateElement(ElmName_Precision);
                    precision.InnerText = evaluationValue.ToString();
                    trainingData.AppendChild(precision);
                    evaluationWrited = true;
                }
                HaveValue = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.Recall);
                if (dc.TryGetValue(HaveValue, out evaluationValue))
                {
                    XmlElement recall = doc.CreateElement(ElmName_Recall);
                    recall.InnerText = evaluationValue.ToString();
                    trainingData.AppendChild(recall);
                    evaluationWrited = true;
                }
                HaveValue = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.F_measure);
                if (dc.TryGetValue(HaveValue, out evaluationValue))
                {
                    XmlElement f_measure = doc.CreateElement(ElmName_F_measure);
                    f_measure.InnerText = evaluationValue.ToString();
                    trainingData.AppendChild(f_measure);
                    evaluationWrited = true;
                }
                HaveValue = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.PrecisionAvg);
                if (dc.TryGetValue(HaveValue, out evaluationValue))
                {
                    XmlElement precisionAvg = doc.CreateElement(ElmName_PrecisionAvg);
                    precisionAvg.InnerText = evaluationValue.ToString();
                    trainingData.AppendChild(precisionAvg);
                    evaluationWrited = true;
                }
                HaveValue = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.RecallAvg);
                if (dc.TryGetValue(HaveValue, out evaluationValue))
                {
                    XmlElement recallAvg = doc.CreateElement(ElmName_RecallAvg);
                    recallAvg.InnerText = evaluationValue.ToString();
                    trainingData.AppendChild(recallAvg);
                    evaluationWrited = true;
                }
                HaveValue = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.F_measureAvg);
                if (dc.TryGetValue(HaveValue, out evaluationValue))
                {
                    XmlElement f_measureAvg = doc.CreateElement(ElmName_F_measureAvg);
                    f_measureAvg.InnerText = evaluationValue.ToString();
                    trainingData.AppendChild(f_measureAvg);
                    evaluationWrited = true;
                }
                HaveValue = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.ErrorMedian);
                if (dc.TryGetValue(HaveValue, out evaluationValue))
                {
                    XmlElement errorMedian = doc.CreateElement(ElmName_ErrorMedian);
                    errorMedian.InnerText = evaluationValue.ToString();
                    trainingData.AppendChild(errorMedian);
                    evaluationWrited = true;
                }
                HaveValue = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.ErrorRateMedian);
                if (dc.TryGetValue(HaveValue, out evaluationValue))
                {
                    XmlElement errorRateMedian = doc.CreateElement(ElmName_ErrorRateMedian);
                    errorRateMedian.InnerText = evaluationValue.ToString();
                    trainingData.AppendChild(errorRateMedian);
                    evaluationWrited = true;
                }
                HaveValue = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.RMSE);
                if (dc.TryGetValue(HaveValue, out evaluationValue))
                {
                    XmlElement rmse = doc.CreateElement(ElmName_RMSE);
                    rmse.InnerText = evaluationValue.ToString();
                    trainingData.AppendChild(rmse);
                    evaluationWrited = true;
                }

                HaveValue = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.RSquared);
                if (dc.TryGetValue(HaveValue, out evaluationValue))
                {
                    XmlElement rSquared = doc.CreateElement(ElmName_RSquared);
                    rSquared.InnerText = evaluationValue.ToString();
                    trainingData.AppendChild(rSquared);
                    evaluationWrited = true;
                }
                HaveValue = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.ErrorMean);
                if (dc.TryGetValue(HaveValue, out evaluationValue))
                {
                    XmlElement errorMean = doc.CreateElement(ElmName_ErrorMean);
                    errorMean.InnerText = evaluationValue.ToString();
                    trainingData.AppendChild(errorMean);
                    evaluationWrited = true;
                }

                // Writes one TableID/Index pair per DataCombineTableIndexDictionary entry, in the
                // dictionary's enumeration order. Nothing is written when data combine is off,
                // even if the dictionary has entries.
                if (this.IsUseDataCombine)
                {
                    XmlElement dataCombineindexList = doc.CreateElement(ElmName_DataCombineIndexInfos);
                    trainingData.AppendChild(dataCombineindexList);
                    foreach (var data in this.DataCombineTableIndexDictionary)
                    {
                        XmlElement dataCombineindex = doc.CreateElement(ElmName_DataCombineIndexInfo);
                        XmlElement dataCombineinfoTableID = doc.CreateElement(ElmName_DataCombineTableID);
                        dataCombineinfoTableID.InnerText = data.Key;
                        dataCombineindex.AppendChild(dataCombineinfoTableID);
                        XmlElement dataCombineinfo = doc.CreateElement(ElmName_DataCombineIndex);
                        dataCombineinfo.InnerText = data.Value.ToString();
                        dataCombineindex.AppendChild(dataCombineinfo);
                        dataCombineindexList.AppendChild(dataCombineindex);
                    }
                }

                // The evaluation section is always written. A null raw path becomes an empty
                // FilePath element.
                XmlElement evaluationData = doc.CreateElement(ElmName_EvalutionData);
                root.AppendChild(evaluationData);

                XmlElement evaluationDataPath = doc.CreateElement(ElmName_FilePath);
                evaluationDataPath.InnerText = (this.evalutionDataPath != null) ? this.evalutionDataPath : String.Empty;
                evaluationData.AppendChild(evaluationDataPath);

                XmlElement evaluationDataSize = doc.CreateElement(ElmName_FileSize);
                evaluationDataSize.InnerText = this.EvalutionDataSize.ToString();
                evaluationData.AppendChild(evaluationDataSize);

                XmlElement evaluationDataColumn = doc.CreateElement(ElmName_ColumnCount);
                evaluationDataColumn.InnerText = this.EvalutionDataColumnCount.ToString();
                evaluationData.AppendChild(evaluationDataColumn);

                XmlElement evaluationDataRowCount = doc.CreateElement(ElmName_RowCount);
                evaluationDataRowCount.InnerText = this.EvalutionDataRowCount.ToString();
                evaluationData.AppendChild(evaluationDataRowCount);

                XmlElement evalDataPolisyID = doc.CreateElement(ElmName_EvalDataPolisyID);
                evalDataPolisyID.InnerText = this.EvalDataPolisy.ToString();
                evaluationData.AppendChild(evalDataPolisyID);

                // EvaluationRangeType must come before EvaluationRange, because LoadTraining
                // chooses double or Int64 parsing from the range type it has already read.
                XmlElement evaluationRangeType = doc.CreateElement(ElmName_EvaluationRangeType);
                evaluationRangeType.InnerText = this.EvaluationRangeType.ToString();
                evaluationData.AppendChild(evaluationRangeType);
                // When EvaluationRange is null the element is left out, and the loaded model keeps
                // EvaluationRange null.
                if (this.EvaluationRange != null)
                {
                    XmlElement evaluationRange = doc.CreateElement(ElmName_EvaluationRange);
                    evaluationRange.InnerText = this.EvaluationRange.ToString();
                    evaluationData.AppendChild(evaluationRange);
                }



                XmlElement evaluationRangeColumnname = doc.CreateElement(ElmName_EvaluationRangeColumnname);
                evaluationRangeColumnname.InnerText = this.EvaluationRangeColumnname;
                evaluationData.AppendChild(evaluationRangeColumnname);

                XmlElement rangeEvalParamDataType = doc.CreateElement(ElmName_RangeEvalParamDataType);
                rangeEvalParamDataType.InnerText = this.RangeEvalParamDataType;
                evaluationData.AppendChild(rangeEvalParamDataType);

                XmlElement rangeEvalParamColumnIndex = doc.CreateElement(ElmName_RangeEvalParamColumnIndex);
                rangeEvalParamColumnIndex.InnerText = this.RangeEvalParamColumnIndex;
                evaluationData.AppendChild(rangeEvalParamColumnIndex);

                XmlElement rangeEvalParamMin = doc.CreateElement(ElmName_RangeEvalParamMin);
                rangeEvalParamMin.InnerText = this.RangeEvalParamMin;
                evaluationData.AppendChild(rangeEvalParamMin);

                XmlElement rangeEvalParamMax = doc.CreateElement(ElmName_RangeEvalParamMax);
                rangeEvalParamMax.InnerText = this.RangeEvalParamMax;
                evaluationData.AppendChild(rangeEvalParamMax);

                XmlElement rangeEvalParamBoundary = doc.CreateElement(ElmName_RangeEvalParamBoundary);
                rangeEvalParamBoundary.InnerText = this.RangeEvalParamBoundary;
                evaluationData.AppendChild(rangeEvalParamBoundary);



                // Target name and value live on root, not in the TrainingData section.
                // LoadCoreObject later replaces both from the learning model's statistics.
                XmlElement targetColumn = doc.CreateElement(ElmName_PredictionTargetName);
                targetColumn.InnerText = this.PredictionTargetName;
                root.AppendChild(targetColumn);

                XmlElement targetValue = doc.CreateElement(ElmName_PredictionTargetValue);
                targetValue.InnerText = this.PredictionTargetValue;
                root.AppendChild(targetValue);

                // The empty Predictions element is attached now and filled after the other root
                // elements are built.
                XmlElement predictions = doc.CreateElement(ElmName_Predictions);
                root.AppendChild(predictions);

                XmlElement adScore = doc.CreateElement(ElmName_AdviceScoreValue);
                adScore.InnerText = System.Convert.ToString(this.AdviceScore);
                root.AppendChild(adScore);

                XmlElement appVersion = doc.CreateElement(ElmName_AppVersion);
                appVersion.InnerText = this.AppVersion.ToString();
                root.AppendChild(appVersion);

                XmlElement xmlModelIndex = doc.CreateElement(ElmName_ModelIndexText);
                xmlModelIndex.InnerText = System.Convert.ToString(this.ModelIndex);
                root.AppendChild(xmlModelIndex);

                XmlElement xmlisUseSampleData = doc.CreateElement(ElmName_IsUseSampleData);
                xmlisUseSampleData.InnerText = (this.IsUseSampleData ? TrueText : FalseText);
                root.AppendChild(xmlisUseSampleData);

                // Written as True when the loaded flag was already true or when any score was
                // written above. A model saved with scores therefore reports meta data on its next
                // load.
                XmlElement xmlIsCreateMetaData = doc.CreateElement(ElmName_IsCreateMetaData);
                bool createmetaData = this.IsCreateMetaData;
                xmlIsCreateMetaData.InnerText = ((createmetaData || evaluationWrited) ? TrueText : FalseText);
                root.AppendChild(xmlIsCreateMetaData);

                XmlElement xmlisCrashData = doc.CreateElement(ElmName_IsCrashItem);
                xmlisCrashData.InnerText = (this.IsCrashData ? TrueText : FalseText);
                root.AppendChild(xmlisCrashData);

                XmlElement xmlSetFromDataSetData = doc.CreateElement(ElmName_IsCreateFromDataset);
                xmlSetFromDataSetData.InnerText = (this.IsCreateFromDataset ? TrueText : FalseText);
                root.AppendChild(xmlSetFromDataSetData);

                XmlElement xmlDataSetPathData = doc.CreateElement(ElmName_SourceDatasetPath);
                xmlDataSetPathData.InnerText = this.SourceDatasetPathName;
                root.AppendChild(xmlDataSetPathData);

                XmlElement xmlIsFavorite = doc.CreateElement(ElmName_IsFavoriteModel);
                xmlIsFavorite.InnerText = (this.IsFavorite ? TrueText : FalseText);
                root.AppendChild(xmlIsFavorite);
                XmlElement xmlIsCreatedByCopyNew = doc.CreateElement(ElmName_IsCreatedByCopyNew);
                xmlIsCreatedByCopyNew.InnerText = (this.IsCreatedByCopyNew ? TrueText : FalseText);
                root.AppendChild(xmlIsCreatedByCopyNew);


                // Each Prediction serializes itself into an element of this document. The list
                // order, newest first after AddPrediction or LoadTraining sorting, becomes the
                // file order.
                foreach (var prediction in this.Predictions)
                {
                    var el = prediction.Create(doc);
                    predictions.AppendChild(el);
                }

                // The history block is appended last to root.
                saveModelOperationHistory(root, doc);
                string xmlPath = System.IO.Path.Combine(this.TrainingPath, InfoFileName);
                // The old file is deleted before the write. If the write then fails, the folder
                // has no model.xml, and IsTrainingDirectory and Load skip it until it is saved
                // again.
                if (!String.IsNullOrEmpty(xmlPath) && System.IO.File.Exists(xmlPath))
                {
                    System.IO.File.Delete(xmlPath);
                }
                // FileMode.Create truncates an existing file, and SetLength(0) does the same for
                // the open stream, so no bytes from an older, longer file remain.
                using (FileStream stream = new FileStream(xmlPath, FileMode.Create, FileAccess.Write))
                {
                    stream.SetLength(0);
                    doc.Save(stream);
                    stream.Flush();
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown, so callers of Save see the exception. Save never
                // returns false.
                string msg = ex.Message;
                Logger.Error($"[Error] Save ErrorMessage = {ex.Message}");
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Writes IsUsedForPrediction, PastPredictionErrors, then one Series element (Name plus
        /// comma-joined IDList) per displayed and clicked series, and one AdviceContent (ID plus
        /// AdviceEval) per evaluated advice. loadModelOperationHistory finds these by name, not by
        /// position.
        /// </summary>
        private void saveModelOperationHistory(XmlElement root, XmlDocument doc)
        {
            var modelOperationHistoryElm = doc.CreateElement(ElmName_ModelOperationHistory);

            // 予測に使用された
            var isUsedForPredictionElm = doc.CreateElement(Training.ElmName_IsUsedForPrediction);
            var isUsedForPrediction = doc.CreateTextNode(this.IsUsedForPrediction ? Training.TrueText : Training.FalseText);
            isUsedForPredictionElm.AppendChild(isUsedForPrediction);
            modelOperationHistoryElm.AppendChild(isUsedForPredictionElm);

            // 予測エラー
            var badEvaluations = this.PastPredictionErrors;
            var bvaNumStrList = new List<string>();
            if (badEvaluations != null)
            {
                foreach (var bva in badEvaluations)
                {
                    // Each code is written as "0x" plus eight lowercase hex digits of its two's
                    // complement form. For example, 255 becomes "0x000000ff" and -1 becomes
                    // "0xffffffff". loadModelOperationHistory reverses this.
                    string numStr = string.Format("0x{0:x8}", bva);
                    bvaNumStrList.Add(numStr);
                }
            }
            var badEvaluationsCommaJoinedStr = bvaNumStrList.MakeConcatedString(',');
            var pastPredictionErrorsText = doc.CreateTextNode(badEvaluationsCommaJoinedStr);
            var pastPredictionErrorsElm = doc.CreateElement(ElmName_PastPredictionErrors);
            pastPredictionErrorsElm.AppendChild(pastPredictionErrorsText);
            modelOperationHistoryElm.AppendChild(pastPredictionErrorsElm);

            // 表示したAdviceIDリスト
            var displAdviceIDListElm = doc.CreateElement(ElmName_DisplayedAdviceIDInfo);
            // Each series becomes a Series element holding its name and its advice IDs joined by
            // commas. For example, series "A" with IDs 3 and 7 stores the name "A" and the IDList
            // "3,7".
            foreach (var pair in this.DisplayedAdvIDListDic)
            {
                var seriesName = pair.Key;
                var advIdList = pair.Value;
                var strList = advIdList.Select(advid => advid.ToString()).ToList();
                var id2strStr = strList.MakeConcatedString(',');

                var seriesNameText = doc.CreateTextNode(seriesName);
                var id2strStrText = doc.CreateTextNode(id2strStr);

                var nameElm = doc.CreateElement(ElmName_Name);
                var idListElm = doc.CreateElement(ElmName_IDList);

                nameElm.AppendChild(seriesNameText);
                idListElm.AppendChild(id2strStrText);

                var seriesElm = doc.CreateElement(ElmName_Series);
                seriesElm.AppendChild(nameElm);
                seriesElm.AppendChild(idListElm);

                displAdviceIDListElm.AppendChild(seriesElm);
            }
            modelOperationHistoryElm.AppendChild(displAdviceIDListElm);


            // クリックしたAdviceIDの履歴
            var clickedAdviceIDInfoListElm = doc.CreateElement(ElmName_ClickedAdviceIDInfo);
            // Same layout as the displayed list, but written from the clicked-ID history.
            foreach (var pair in this.ClickedAdvIDHistryDic)
            {
                var seriesName = pair.Key;
                var advIdList = pair.Value;
                var strList = advIdList.Select(advid => advid.ToString()).ToList();
                var id2strStr = strList.MakeConcatedString(',');

                var seriesNameText = doc.CreateTextNode(seriesName);
                var nameElm = doc.CreateElement(ElmName_Name);
                nameElm.AppendChild(seriesNameText);

                var id2strStrText = doc.CreateTextNode(id2strStr);
                var idListElm = doc.CreateElement(ElmName_IDList);
                idListElm.AppendChild(id2strStrText);

                var seriesElm = doc.CreateElement(ElmName_Series);
                seriesElm.AppendChild(nameElm);
                seriesElm.AppendChild(idListElm);

                clickedAdviceIDInfoListElm.AppendChild(seriesElm);
            }
            modelOperationHistoryElm.AppendChild(clickedAdviceIDInfoListElm);


            // 評価したAdvice
            var evaluatedAdviceInfoListElm = doc.CreateElement(ElmName_EvaluatedAdviceInfo);
            // One AdviceContent element per evaluated advice ID.
            foreach (var pair in this.EvaluatedAdvDic)
            {
                // 評価半円の中身
                var adviceInfoSetElm = doc.CreateElement(ElmName_AdviceContent);
                // AdviceID部分
                var adviceIDElm = doc.CreateElement(ElmName_ID);
                adviceIDElm.InnerText = pair.Key;
                adviceInfoSetElm.AppendChild(adviceIDElm);

                // 評価部分
                var adviceValuationElm = doc.CreateElement(ElmName_AdviceEvaluation);
                // The evaluation is stored as its enum member name, which
                // loadModelOperationHistory parses back with Enum.Parse.
                adviceValuationElm.InnerText = pair.Value.ToString();
                adviceInfoSetElm.AppendChild(adviceValuationElm);

                evaluatedAdviceInfoListElm.AppendChild(adviceInfoSetElm);
            }
            modelOperationHistoryElm.AppendChild(evaluatedAdviceInfoListElm);

            // modelOpertionHistoryIO をModelXML内に追加
            root.AppendChild(modelOperationHistoryElm);
        }

        /// <summary>
        /// トレーニング情報をロードして作成する
        /// </summary>
        /// <param name="project">プロジェクト情報</param>
        /// <param name="path">トレーニング保存場所</param>
        /// <returns>トレーニング情報</returns>
        public static Training LoadTraining(Project project, string path)
        {
            // Returns a Training built from path\model.xml, or null when reading or parsing fails
            // for any reason. Only the XML is read here; Core holds no model or results until
            // LoadCoreObject is called.
            Training training = null;
            try
            {
                training = new Training(project);
                // Defaults for files that lack time elements. The end time copies the start time,
                // and the evaluation times are DateTime's default value.
                training.TrainingStartTime = DateTime.Now.ConvertCurrentCultureDatetime();
                training.TrainingEvaluationStartTime = new DateTime();
                training.TrainingEvaluationEndTime = new DateTime();
                training.TrainingEndTime = training.TrainingStartTime;
                training.TrainingPath = path;

                training.Name = String.Empty;
                training.Description = String.Empty;

                // Checked before the XML is read, because ModelInsightFilePath needs only
                // TrainingPath.
                training.HasInsight = File.Exists(training.ModelInsightFilePath);
                training.SetUpCore(training.TrainingPath);

                // Tracks whether either UpdateTime element was present. If neither was, UpdateTime
                // falls back to TrainingEndTime after the loop.
                bool hasUpdateTime = false;

                using (FileStream stream = new FileStream(Path.Combine(path, InfoFileName), FileMode.Open,
                FileAccess.Read, FileShare.Read))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // With DTD processing prohibited and no resolver, a DTD in the file makes Load
                    // throw, and no external resources are fetched.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    XmlReader reader = XmlTextReader.Create(stream, settings);
                    XmlDocument doc = new XmlDocument();

                    doc.Load(reader);
                    // Root children are handled one by one in document order, so when an element
                    // appears more than once the last occurrence wins. Unknown names are ignored.
                    foreach (var item in doc.DocumentElement.ChildNodes)
                    {
                        XmlNode el = item as XmlNode;
                        if (String.Compare(ElmName_Name, el.Name) == 0)
                        {
                            training.Name = el.InnerText;
                        }
                        else if (String.Compare(ElmName_Description, el.Name) == 0)
                        {
                            training.Description = el.InnerText;
                        }
                        else if (String.Compare(ElmName_TrainingStartTime, el.Name) == 0)
                        {
                            // The plain form is parsed with the current culture. An unparseable
                            // value throws, and LoadTraining returns null.
                            training.TrainingStartTime = DateTime.Parse(el.InnerText);
                        }
                        else if (String.Compare(ElmName_TrainingStartTimeISO8601, el.Name) == 0)
                        {
                            // RoundtripKind keeps the offset or Kind information of the ISO string
                            // instead of converting it.
                            training.TrainingStartTime = DateTime.Parse(el.InnerText, null, System.Globalization.DateTimeStyles.RoundtripKind);
                        }
                        else if (String.Compare(ElmName_TrainingEndTime, el.Name) == 0)
                        {
                            training.TrainingEndTime = DateTime.Parse(el.InnerText);
                        }
                        else if (String.Compare(ElmName_TrainingEndTimeISO8601, el.Name) == 0)
                        {
                            training.TrainingEndTime = DateTime.Parse(el.InnerText, null, System.Globalization.DateTimeStyles.RoundtripKind);
                        }
                        else if (String.Compare(ElmName_TrainingEvaluationStartTime, el.Name) == 0)
                        {
                            training.TrainingEvaluationStartTime = DateTime.Parse(el.InnerText);
                        }
                        else if (String.Compare(ElmName_TrainingEvaluationStartTimeISO8601, el.Name) == 0)
                        {
                            training.TrainingEvaluationStartTime = DateTime.Parse(el.InnerText, null, System.Globalization.DateTimeStyles.RoundtripKind);
                        }
                        else if (String.Compare(ElmName_TrainingEvaluationEndTime, el.Name) == 0)
                        {
                            training.TrainingEvaluationEndTime = DateTime.Parse(el.InnerText);
                        }
                        else if (String.Compare(ElmName_TrainingEvaluationEndTimeISO8601, el.Name) == 0)
                        {
                            training.TrainingEvaluationEndTime = DateTime.Parse(el.InnerText, null, System.Globalization.DateTimeStyles.RoundtripKind);
                        }
                        else if (String.Compare(ElmName_PredictionType, el.Name) == 0)
                        {
                            // An unknown PredictionType name throws here, and the whole model
                            // fails to load.
                            training.PredictionType = (PredictionType)Enum.Parse(typeof(PredictionType), el.InnerText);
                        }
                        else if (String.Compare(ElmName_AppVersion, el.Name) == 0)
                        {
                            // Replaces the running application's version with the one that wrote
                            // the file. NoInsightMessage and LoadCoreObject's timeline branch
                            // compare against this value.
                            training.AppVersion = System.Version.Parse(el.InnerText);
                        }
                        else if (String.Compare(ElmName_TrainingData, el.Name) == 0)
                        {
                            // Fields under TrainingData. FilePath and FileSize are tested in one
                            // if-chain and the remaining names in a second chain. Since a child
                            // has a single name, at most one branch of either chain applies.
                            foreach (var trainingItem in el.ChildNodes)
                            {
                                XmlNode trainingEl = trainingItem as XmlNode;
                                if (String.Compare(ElmName_FilePath, trainingEl.Name) == 0)
                                {
                                    // Goes through the property setter, which stores the raw text.
                                    // A relative path is resolved only when TrainingDataPath is
                                    // read.
                                    training.TrainingDataPath = trainingEl.InnerText;
                                }
                                else if (String.Compare(ElmName_FileSize, trainingEl.Name) == 0)
                                {
                                    long size;
                                    // A missing or non-numeric size becomes 0 instead of failing
                                    // the load. The counts below use the same rule.
                                    if (!Int64.TryParse(trainingEl.InnerText, out size))
                                    {
                                        size = 0;
                                    }
                                    training.TrainingDataSize = size;
                                }
                                if (String.Compare(ElmName_OriginalFilePath, trainingEl.Name) == 0)
                                {
                                    training.OriginalTrainingDataPath = trainingEl.InnerText;
                                }
                                else if (String.Compare(ElmName_DataCombineSourceFilePath, trainingEl.Name) == 0)
                                {
                                    training.DataCombineSourceFilePath = trainingEl.InnerText;
                                }
                                else if (String.Compare(ElmName_DataCombineSourceEvalFilePath, trainingEl.Name) == 0)
                                {
                                    training.DataCombineSourceEvalPath = trainingEl.InnerText;
                                }
                                else if (String.Compare(ElmName_ColumnCount, trainingEl.Name) == 0)
                                {
                                    int count;
                                    if (!int.TryParse(trainingEl.InnerText, out count))
                                    {
                                        count = 0;
                                    }
                                    training.TrainingDataColumnCount = count;
                                }
                                else if (String.Compare(ElmName_RowCount, trainingEl.Name) == 0)
                                {
                                    int count;
                                    if (!int.TryParse(trainingEl.InnerText, out count))
                                    {
                                        count = 0;
                                    }
                                    training.TrainingDataRowCount = count;
                                }
                                else if (String.Compare(ElmName_IsCrossValidation, trainingEl.Name) == 0)
                                {
                                    // Only the exact text "True" gives true; any other text,
                                    // including an empty element, gives false.
                                    training.IsCrossValidation = trainingEl.InnerText.Equals(TrueText);
                                }
                                else if (String.Compare(ElmName_IsUseDataCombine, trainingEl.Name) == 0)
                                {
                                    training.IsUseDataCombine = trainingEl.InnerText.Equals(TrueText);
                                }
                                else if (String.Compare(ElmName_IsModelUpdateModel, trainingEl.Name) == 0)
                                {
                                    training.IsModelUpdateModel = trainingEl.InnerText.Equals(TrueText);
                                }
                                else if (String.Compare(ElmName_UpdateSourceModelPath, trainingEl.Name) == 0)
                                {
                                    training.UpdateSourceModelDirectory = trainingEl.InnerText;
                                }
                                else if (String.Compare(ElmName_UpdateSourceModelName, trainingEl.Name) == 0)
                                {
                                    training.UpdateSourceModelName = trainingEl.InnerText;
                                }
                                else if (String.Compare(ElmName_IsCrossValidationChecked, trainingEl.Name) == 0)
                                {
                                    training.IsCrossValidationChecked = trainingEl.InnerText.Equals(TrueText);
                                }
                                else if (String.Compare(ElmName_IsSpecifiedEvaluationFile, trainingEl.Name) == 0)
                                {
                                    training.IsSpecifiedEvaluationFile = trainingEl.InnerText.Equals(TrueText);
                                }
                                else if (String.Compare(ElmName_IsImbalanceDataImprovement, trainingEl.Name) == 0)
                                {
                                    training.IsImbalanceDataImprovement = trainingEl.InnerText.Equals(TrueText);
                                }
                                else if (String.Compare(ElmName_IsUseOldLearningData, trainingEl.Name) == 0)
                                {
                                    training.IsUseOldLearningData = trainingEl.InnerText.Equals(TrueText);
                                }
                                else if (String.Compare(ElmName_TimelinePeriodFromValue, trainingEl.Name) == 0)
                                {
                                    int value;
                                    if (!int.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0;
                                    }
                                    training.TimelinePeriodFromValue = value;
                                }
                                else if (String.Compare(ElmName_TimelinePeriodToValue, trainingEl.Name) == 0)
                                {
                                    int value;
                                    if (!int.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0;
                                    }
                                    training.TimelinePeriodToValue = value;
                                }
                                else if (String.Compare(ElmName_TimelinePeriodUnit, trainingEl.Name) == 0)
                                {
                                    // Enum.Parse throws on an unknown unit name, failing the whole
                                    // load.
                                    training.TimelinePeriodUnit = (PredPeriodUnit)Enum.Parse(typeof(PredPeriodUnit), trainingEl.InnerText);
                                }
                                else if (String.Compare(ElmName_TimelinePredSeriesName, trainingEl.Name) == 0)
                                {
                                    training.TimelinePredSeriesName = trainingEl.InnerText;
                                }
                                else if (String.Compare(ElmName_TimelinePredStartTimeValue, trainingEl.Name) == 0)
                                {
                                    double value;
                                    if (!Double.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0.0;
                                    }
                                    training.TimelinePredStartTimeValue = value;
                                }
                                else if (String.Compare(ElmName_TimelinePredEndTimeValue, trainingEl.Name) == 0)
                                {
                                    double value;
                                    if (!Double.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0.0;
                                    }
                                    training.TimelinePredEndTimeValue = value;
                                }
                                else if (String.Compare(ElmName_TimelineTargetName, trainingEl.Name) == 0)
                                {
                                    training.TimelineTargetName = trainingEl.InnerText;
                                }
                                else if (String.Compare(ElmName_AUC, trainingEl.Name) == 0)
                                {
                                    double value;
                                    if (!Double.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0.0;
                                    }
                                    // Goes into xmlEvaluationValue, not the live scores. A present
                                    // but unparseable value is stored as 0.0, so HasEvaluation
                                    // reports it as present with value 0.
                                    training.SetXmlEvaluationValue(EvaluationType.AUC, value);
                                }
                                else if (String.Compare(ElmName_Accuracy, trainingEl.Name) == 0)
                                {
                                    double value;
                                    if (!Double.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0.0;
                                    }
                                    training.SetXmlEvaluationValue(EvaluationType.Accuracy, value);
                                }
                                else if (String.Compare(ElmName_Precision, trainingEl.Name) == 0)
                                {
                                    double value;
                                    if (!Double.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0.0;
                                    }
                                    training.SetXmlEvaluationValue(EvaluationType.Precision, value);
                                }
                                else if (String.Compare(ElmName_Recall, trainingEl.Name) == 0)
                                {
                                    double value;
                                    if (!Double.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0.0;
                                    }
                                    training.SetXmlEvaluationValue(EvaluationType.Recall, value);
                                }
                                else if (String.Compare(ElmName_F_measure, trainingEl.Name) == 0)
                                {
                                    double value;
                                    if (!Double.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0.0;
                                    }
                                    training.SetXmlEvaluationValue(EvaluationType.F_measure, value);
                                }
                                else if (String.Compare(ElmName_PrecisionAvg, trainingEl.Name) == 0)
                                {
                                    double value;
                                    if (!Double.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0.0;
                                    }
                                    training.SetXmlEvaluationValue(EvaluationType.PrecisionAvg, value);
                                }
                                else if (String.Compare(ElmName_RecallAvg, trainingEl.Name) == 0)
                                {
                                    double value;
                                    if (!Double.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0.0;
                                    }
                                    training.SetXmlEvaluationValue(EvaluationType.RecallAvg, value);
                                }
                                else if (String.Compare(ElmName_F_measureAvg, trainingEl.Name) == 0)
                                {
                                    double value;
                                    if (!Double.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0.0;
                                    }
                                    training.SetXmlEvaluationValue(EvaluationType.F_measureAvg, value);
                                }
                                else if (String.Compare(ElmName_ErrorMedian, trainingEl.Name) == 0)
                                {
                                    double value;
                                    if (!Double.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0.0;
                                    }
                                    training.SetXmlEvaluationValue(EvaluationType.ErrorMedian, value);
                                }
                                else if (String.Compare(ElmName_ErrorRateMedian, trainingEl.Name) == 0)
                                {
                                    double value;
                                    if (!Double.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0.0;
                                    }
                                    training.SetXmlEvaluationValue(EvaluationType.ErrorRateMedian, value);
                                }
                                else if (String.Compare(ElmName_RMSE, trainingEl.Name) == 0)
                                {
                                    double value;
                                    if (!Double.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0.0;
                                    }
                                    training.SetXmlEvaluationValue(EvaluationType.RMSE, value);
                                }
                                else if (String.Compare(ElmName_RSquared, trainingEl.Name) == 0)
                                {
                                    double value;
                                    if (!Double.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0.0;
                                    }
                                    training.SetXmlEvaluationValue(EvaluationType.RSquared, value);
                                }
                                else if (String.Compare(ElmName_ErrorMean, trainingEl.Name) == 0)
                                {
                                    double value;
                                    if (!Double.TryParse(trainingEl.InnerText, out value))
                                    {
                                        value = 0.0;
                                    }
                                    training.SetXmlEvaluationValue(EvaluationType.ErrorMean, value);
                                }
                                else if (String.Compare(ElmName_DataCombineIndexInfos, trainingEl.Name) == 0)
                                {
                                    // Each DataCombineIndexInfo item becomes one dictionary entry.
                                    // A non-numeric Index makes Int32.Parse throw, and a repeated
                                    // TableID makes Dictionary.Add throw; either way LoadTraining
                                    // returns null.
                                    foreach (var indexInfoObj in trainingEl.ChildNodes)
                                    {
                                        XmlNode indexInfo = indexInfoObj as XmlNode;
                                        String tableID = string.Empty;
                                        int index = 0;
                                        foreach (var combineinfo in indexInfo.ChildNodes)
                                        {
                                            XmlNode combineinfoNode = combineinfo as XmlNode;
                                            if (String.Compare(ElmName_DataCombineIndex, combineinfoNode.Name) == 0)
                                            {
                                                index = Int32.Parse(combineinfoNode.InnerText);
                                            }
                                            else if (String.Compare(ElmName_DataCombineTableID, combineinfoNode.Name) == 0)
                                            {
                                                tableID = combineinfoNode.InnerText;
                                            }
                                        }
                                        // An item without TableID is added under an empty key, and
                                        // one without Index gets index 0.
                                        training.DataCombineTableIndexDictionary.Add(tableID, index);
                                    }
                                }
                                else if (String.Compare(ElmName_IsExistLagFeatureColumn, trainingEl.Name) == 0)
                                {
                                    training.IsExistLagFeatureColumn = trainingEl.InnerText.Equals(TrueText);
                                }
                                else if (String.Compare(ElmName_IsPredictionInterval, trainingEl.Name) == 0)
                                {
                                    training.IsPredictionInterval = trainingEl.InnerText.Equals(TrueText);
                                }
                            }
                        }
                        else if (String.Compare(ElmName_EvalutionData, el.Name) == 0)
                        {
                            foreach (var evaItem in el.ChildNodes)
                            {
                                XmlNode evaEl = evaItem as XmlNode;
                                if (String.Compare(ElmName_FilePath, evaEl.Name) == 0)
                                {
                                    training.EvalutionDataPath = evaEl.InnerText;
                                }
                                else if (String.Compare(ElmName_FileSize, evaEl.Name) == 0)
                                {
                                    long size;
                                    if (!Int64.TryParse(evaEl.InnerText, out size))
                                    {
                                        size = 0;
                                    }
                                    training.EvalutionDataSize = size;
                                }
                                else if (String.Compare(ElmName_ColumnCount, evaEl.Name) == 0)
                                {
                                    int count;
                                    if (!int.TryParse(evaEl.InnerText, out count))
                                    {
                                        count = 0;
                                    }
                                    training.EvalutionDataColumnCount = count;
                                }
                                else if (String.Compare(ElmName_RowCount, evaEl.Name) == 0)
                                {
                                    int count;
                                    if (!int.TryParse(evaEl.InnerText, out count))
                                    {
                                        count = 0;
                                    }
                                    training.EvalutionDataRowCount = count;
                                }
                                else if (String.Compare(ElmName_EvalDataPolisyID, evaEl.Name) == 0)
                                {
                                    // Enum.Parse throws on an unknown policy or range type name,
                                    // and LoadTraining then returns null.
                                    training.EvalDataPolisy = (DataProcPolicyIDs)(Enum.Parse(typeof(DataProcPolicyIDs), evaEl.InnerText));
                                }
                                else if (String.Compare(ElmName_EvaluationRangeType, evaEl.Name) == 0)
                                {
                                    training.EvaluationRangeType = (TimeUnitType)(Enum.Parse(typeof(TimeUnitType), evaEl.InnerText));
                                }
                                else if (String.Compare(ElmName_EvaluationRange, evaEl.Name) == 0)
                                {

                                    // The range type read earlier in this section decides the
                                    // type. DATAORDER stores a double; any other type stores an
                                    // Int64. Bad text becomes 0 of that type.
                                    if (training.EvaluationRangeType == TimeUnitType.DATAORDER)
                                    {
                                        Double Value;
                                        if (!Double.TryParse(evaEl.InnerText, out Value))
                                        {
                                            Value = 0.0;
                                        }
                                        training.EvaluationRange = Value;

                                    }
                                    else
                                    {
                                        Int64 Value;
                                        if (!Int64.TryParse(evaEl.InnerText, out Value))
                                        {
                                            Value = 0;
                                        }
                                        training.EvaluationRange = Value;
                                    }
                                }
                                else if (String.Compare(ElmName_EvaluationRangeColumnname, evaEl.Name) == 0)
                                {
                                    training.EvaluationRangeColumnname = evaEl.InnerText;
                                }
                                else if (String.Compare(ElmName_RangeEvalParamBoundary, evaEl.Name) == 0)
                                {
                                    training.RangeEvalParamBoundary = evaEl.InnerText;
                                }
                                else if (String.Compare(ElmName_RangeEvalParamDataType, evaEl.Name) == 0)
                                {
                                    training.RangeEvalParamDataType = evaEl.InnerText;
                                }
                                else if (String.Compare(ElmName_RangeEvalParamMax, evaEl.Name) == 0)
                                {
                                    training.RangeEvalParamMax = evaEl.InnerText;
                                }
                                else if (String.Compare(ElmName_RangeEvalParamMin, evaEl.Name) == 0)
                                {
                                    training.RangeEvalParamMin = evaEl.InnerText;
                                }
                                else if (String.Compare(ElmName_RangeEvalParamColumnIndex, evaEl.Name) == 0)
                                {
                                    training.RangeEvalParamColumnIndex = evaEl.InnerText;
                                }
                            }
                        }
                        else if (String.Compare(ElmName_PredictionTargetName, el.Name) == 0)
                        {
                            training.PredictionTargetName = el.InnerText;
                        }
                        else if (String.Compare(ElmName_PredictionTargetValue, el.Name) == 0)
                        {
                            training.PredictionTargetValue = el.InnerText;
                        }
                        else if (String.Compare(ElmName_Predictions, el.Name) == 0)
                        {
                            foreach (var predictionObj in el.ChildNodes)
                            {
                                XmlNode pEl = predictionObj as XmlNode;
                                // Each child is handed to Prediction.Load with this training as
                                // owner. A null result skips that prediction instead of failing
                                // the model.
                                var prediction = Prediction.Load(training, pEl);
                                if (prediction != null)
                                {
                                    training.Predictions.Add(prediction);
                                }
                            }
                            // Re-sorted newest first by Date, the same order AddPrediction keeps.
                            training.Predictions = new List<Prediction>(training.Predictions.OrderByDescending(n => n.Date));
                        }
                        else if (String.Compare(ElmName_AdviceScoreValue, el.Name) == 0)
                        {
                            int value;
                            if (!Int32.TryParse(el.InnerText, out value))
                            {
                                value = 0;
                            }
                            training.AdviceScore = value;
                        }
                        else if (String.Compare(ElmName_ModelIndexText, el.Name) == 0)
                        {
                            int value;
                            if (!Int32.TryParse(el.InnerText, out value))
                            {
                                value = 0;
                            }
                            // A non-numeric ModelIndex becomes 0, while a missing element leaves
                            // the constructor's -1.
                            training.ModelIndex = value;
                        }
                        else if (String.Compare(ElmName_IsUseSampleData, el.Name) == 0)
                        {
                            training.IsUseSampleData = el.InnerText.Equals(TrueText);
                        }
                        else if (String.Compare(ElmName_IsCreateMetaData, el.Name) == 0)
                        {
                            // IsCreateMetaData has a private setter, so model.xml is the only
                            // source of this value.
                            training.IsCreateMetaData = (el.InnerText.Equals(TrueText));
                        }
                        else if (String.Compare(ElmName_IsCrashItem, el.Name) == 0)
                        {
                            training.IsCrashData = el.InnerText.Equals(TrueText);
                        }
                        else if (String.Compare(ElmName_UpdateTime, el.Name) == 0)
                        {
                            // A plain-format UpdateTime counts as present too. The ISO element, if
                            // it follows, replaces the parsed value.
                            training.UpdateTime = DateTime.Parse(el.InnerText);
                            hasUpdateTime = true;
                        }
                        else if (String.Compare(ElmName_UpdateTimeISO8601, el.Name) == 0)
                        {
                            training.UpdateTime = DateTime.Parse(el.InnerText, null, System.Globalization.DateTimeStyles.RoundtripKind);
                            hasUpdateTime = true;
                        }
                        else if (String.Compare(ElmName_ModelExportID, el.Name) == 0)
                        {
                            training.ModelExportID = el.InnerText;
                        }

                        else if (String.Compare(ElmName_IsCreateFromDataset, el.Name) == 0)
                        {
                            training.IsCreateFromDataset = el.InnerText.Equals(TrueText);
                        }
                        else if (String.Compare(ElmName_SourceDatasetPath, el.Name) == 0)
                        {
                            training.SourceDatasetPathName = el.InnerText;
                        }
                        else if (String.Compare(ElmName_IsFavoriteModel, el.Name) == 0)
                        {
                            training.IsFavorite = el.InnerText.Equals(TrueText);
                        }
                        else if (String.Compare(ElmName_IsCreatedByCopyNew, el.Name) == 0)
                        {
                            training.IsCreatedByCopyNew = el.InnerText.Equals(TrueText);
                        }
                        else if (String.Compare(ElmName_ModelOperationHistory, el.Name) == 0)
                        {
                            // Fills the history collections that Training(Project) created empty.
                            training.loadModelOperationHistory(el);
                        }
                    }
                    stream.Close();
                }
                training.NoInsightMessage = training.HasInsight ? String.Empty : (training.AppVersion < System.Version.Parse("4.1.0.0")) ?
                    Resources.IDS_InsightResult_NoInsight_OldModel : Resources.IDS_InsightResult_NoInsight_Error;

                // Older files without an update time show the training end time instead.
                if (!hasUpdateTime)
                {
                    training.UpdateTime = training.TrainingEndTime;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing model.xml, bad XML or a parse exception, is
                // logged and turned into a null result. Load then leaves that folder out of the
                // list.
                string msg = ex.Message;
                Logger.Error($"[Error] LoadTraining ErrorMessage = {ex.Message}");
                training = null;
            }
            return training;
        }


        /// <summary>
        /// First finds the five known child elements by name, keeping the last one of each, then
        /// fills the matching collections. Each part is applied only if its element exists, so a
        /// file with no history leaves the constructor's empty collections untouched.
        /// </summary>
        private void loadModelOperationHistory(XmlNode elm)
        {
            XmlElement modelOperationHistoryElm = elm as XmlElement;

            XmlElement DisplayedAdviceIDInfoListElm = null;
            XmlElement ClickedAdviceIDInfoListElm = null;
            XmlElement IsUsedForPredictionElm       = null;
            XmlElement PastPredictionErrorsElm      = null;
            XmlElement EvaluatedAdviceInfoListElm   = null;

            foreach (var node in modelOperationHistoryElm.ChildNodes)
            {
                XmlElement elmettte = node as XmlElement;
                if (String.Compare(ElmName_DisplayedAdviceIDInfo, elmettte.Name) == 0)
                {
                    DisplayedAdviceIDInfoListElm = elmettte;
                }
                else if (String.Compare(ElmName_ClickedAdviceIDInfo, elmettte.Name) == 0)
                {
                    ClickedAdviceIDInfoListElm = elmettte;
                }
                else if (String.Compare(ElmName_PastPredictionErrors, elmettte.Name) == 0)
                {
                    PastPredictionErrorsElm = elmettte;
                }
                else if( String.Compare( ElmName_IsUsedForPrediction, elmettte.Name) == 0)
                {
                    IsUsedForPredictionElm = elmettte;
                }
                else if (String.Compare(ElmName_EvaluatedAdviceInfo, elmettte.Name) == 0)
                {
                    EvaluatedAdviceInfoListElm = elmettte;
                }
            }

            if(IsUsedForPredictionElm != null)
            {
                // An empty element has no text child, so the value falls back to an empty string
                // and reads as false.
                string isUsedForPredictionStr = IsUsedForPredictionElm.FirstChild?.As<XmlText>()?.Data ?? string.Empty;
                IsUsedForPrediction = isUsedForPredictionStr.Equals(TrueText);
            }

            if (PastPredictionErrorsElm != null)
            {
                string badeStr = PastPredictionErrorsElm.FirstChild?.As<XmlText>()?.Data ?? string.Empty;
                // The stored text is split on commas. The list is cleared first, so a second load
                // replaces earlier codes instead of appending to them.
                List<string> bvaNumStrList = badeStr.MakeListFromSeparatedString(',');
                List<int> badEvaluations = PastPredictionErrors;
                badEvaluations.Clear();
                foreach (var bvaNumStr in bvaNumStrList)
                {
                    int bva = 0;
                    string numStr = bvaNumStr;
                    // Strips the "0x" prefix Save adds. Entries written without it are parsed as
                    // bare hex.
                    if (bvaNumStr.IndexOf("0x") == 0) numStr = bvaNumStr.Substring(2);
                    // HexNumber parsing reads eight digits as a two's complement Int32. For
                    // example, "ffffffff" gives -1 and "000000ff" gives 255. An entry that does
                    // not parse is dropped without error.
                    if (int.TryParse(numStr, System.Globalization.NumberStyles.HexNumber, null, out bva))
                    {
                        badEvaluations.Add(bva);
                    }
                }
            }

            if (DisplayedAdviceIDInfoListElm != null)
            {
                foreach (var node in DisplayedAdviceIDInfoListElm.ChildNodes)
                {
                    XmlElement seriesElm = node as XmlElement;
                    if (String.Compare(ElmName_Series, seriesElm.Name) == 0)
                    {
                        string seriesName = null;
                        List<int> advIDList = null;

                        foreach (var valueNode in (seriesElm as XmlElement).ChildNodes)
                        {
                            XmlElement valueElm = valueNode as XmlElement;
                            if (String.Compare(ElmName_Name, valueElm.Name) == 0)
                            {
                                seriesName = valueElm.FirstChild?.As<XmlText>()?.Data ?? string.Empty;
                            }
                            else if (String.Compare(ElmName_IDList, valueElm.Name) == 0)
                            {
                                string strIDList = valueElm.FirstChild?.As<XmlText>()?.Data ?? string.Empty;
                                List<string> strList = strIDList.MakeListFromSeparatedString(',');
                                // Each ID is parsed with int.Parse, so a non-numeric entry throws,
                                // and LoadTraining then logs the failure and returns null for the
                                // whole model.
                                advIDList = strList.Select(strid => int.Parse(strid)).ToList();
                            }
                        }

                        // Stored per series name. A Series without a Name element uses a null key,
                        // and one without IDList stores a null list.
                        DisplayedAdvIDListDic.AddOrReplace(seriesName, advIDList);
                    }
                }
            }


            if (ClickedAdviceIDInfoListElm != null)
            {
                foreach (var node in ClickedAdviceIDInfoListElm.ChildNodes)
                {
                    XmlElement seriesElm = node as XmlElement;
                    if (String.Compare(ElmName_Series, seriesElm.Name) == 0)
                    {
                        string seriesName = null;
                        List<int> advIDList = null;

                        foreach (var valueNode in (seriesElm as XmlElement).ChildNodes)
                        {
                            XmlElement valueElm = valueNode as XmlElement;
                            if (String.Compare(ElmName_Name, valueElm.Name) == 0)
                            {
                                seriesName = valueElm.FirstChild?.As<XmlText>()?.Data ?? string.Empty;
                            }
                            else if (String.Compare(ElmName_IDList, valueElm.Name) == 0)
                            {
                                string strIDList = valueElm.FirstChild?.As<XmlText>()?.Data ?? string.Empty;
                                List<string> strList = strIDList.MakeListFromSeparatedString(',');
                                advIDList = strList.Select(strid => int.Parse(strid)).ToList();
                            }
                        }

                        ClickedAdvIDHistryDic.AddOrReplace(seriesName, advIDList);
                    }
                }
            }

            if (EvaluatedAdviceInfoListElm != null)
            {
                foreach (var node in EvaluatedAdviceInfoListElm.ChildNodes)
                {
                    XmlElement adviceInfoElm = node as XmlElement;
                    if (String.Compare(ElmName_AdviceContent, adviceInfoElm.Name) == 0)
                    {
                        string adviceID = string.Empty;
                        AdviceEvaluation adviceEval = AdviceEvaluation.NONE;

                        foreach (var valueNode in (adviceInfoElm as XmlElement).ChildNodes)
                        {
                            XmlElement valueElm = valueNode as XmlElement;
                            if (String.Compare(ElmName_ID, valueElm.Name) == 0)
                            {
                                adviceID = valueElm.InnerText;
                            }
                            else if (String.Compare(ElmName_AdviceEvaluation, valueElm.Name) == 0)
                            {
                                // An unknown evaluation name throws here and fails the whole model
                                // load. An element without AdviceEval keeps AdviceEvaluation.NONE.
                                adviceEval = (AdviceEvaluation)Enum.Parse(typeof(AdviceEvaluation), valueElm.InnerText);
                            }
                        }

                        // An AdviceContent without an ID element is stored under an empty string.
                        EvaluatedAdvDic.AddOrReplace(adviceID, adviceEval);
                    }
                }
            }

        }



        /// <summary>
        /// トレーニング情報をロードして作成する
        /// </summary>
        /// <param name="project">プロジェクト情報</param>
        /// <param name="path">トレーニング保存場所</param>
        /// <returns>トレーニング一覧</returns>
        public static ObservableCollection<Training> Load(Project project, string path)
        {
            // Lists the models of a project folder. Each direct sub-folder that passes
            // IsTrainingDirectory is loaded, and the list is sorted by TrainingEndTime, newest
            // first. Nested folders are not searched, and GetDirectories throws if path does not
            // exist.
            ObservableCollection<Training> trainings = new ObservableCollection<Training>();

            var dirs = System.IO.Directory.GetDirectories(path, "*", System.IO.SearchOption.TopDirectoryOnly);
            foreach (var dir in dirs)
            {
                //トレーニングデータを消していないが、フォルダを移動してしまった場合は出力しない
                if (IsTrainingDirectory(dir))
                {
                    Training training = LoadTraining(project, dir);
                    // Folders whose model.xml fails to load, or which store PredictionType Unset,
                    // are left out of the list without error.
                    if (training != null && training.PredictionType != PredictionType.Unset)
                    {
                        trainings.Add(training);
                    }
                }
            }
            // The sort builds a new collection, so the returned instance is not the one filled
            // above.
            trainings = new ObservableCollection<Training>(trainings.OrderByDescending(n => n.TrainingEndTime));
            return trainings;
        }

        /// <summary>
        /// 指定されたパスがトレーニング保存先として正しいか確認
        /// </summary>
        /// <param name="dirPath">対象パス</param>
        /// <returns>true：トレーニング情報あり　、false：なし</returns>
        public static bool IsTrainingDirectory(string dirPath)
        {
            // A folder counts as a model only when both model.xml and LearningModel.dat exist in
            // it. A null or empty path returns false.
            bool ret = false;
            if (String.IsNullOrEmpty(dirPath))
            {
                return false;
            }

            var xmlPath = Path.Combine(dirPath, InfoFileName);
            var modelPath = Path.Combine(dirPath, LearningModel_DataName);
            if (File.Exists(xmlPath) && File.Exists(modelPath))
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Reads the name from dir\model.xml without building a Training.
        /// </summary>
        public static string GetModelNameFromDir(string path)
        {
            return GetModelNameFromFile(Path.Combine(path, InfoFileName));
        }

        /// <summary>
        /// Returns the text of the first Name element directly under root, or an empty string if
        /// there is none or the file cannot be read. Reading uses the same DTD settings as
        /// LoadTraining.
        /// </summary>
        public static string GetModelNameFromFile(string path)
        {
            string modelName = String.Empty;
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    XmlReader reader = XmlReader.Create(stream, settings);
                    XmlDocument doc = new XmlDocument();

                    doc.Load(reader);
                    foreach (var item in doc.DocumentElement.ChildNodes)
                    {
                        XmlNode el = item as XmlNode;
                        if (String.Compare(ElmName_Name, el.Name) == 0)
                        {
                            modelName = el.InnerText;
                            break;
                        }
                    }
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"[Error] GetModelNameFromFile ErrorMessage = {ex.Message}");
                modelName = String.Empty;
            }
            return modelName;
        }

        /// <summary>
        /// 保存済みの学習モデル・評価結果・分析結果を読み込む
        /// </summary>
        /// <returns>true:正常、false:エラー</returns>
        public bool LoadCoreObject()
        {
            // Loads the learning model, statistics, evaluation result and analysis result of an
            // already loaded model into Core, then rebuilds TrainingDatas and the live scores. It
            // returns false when a core load fails or when no learning model file exists.
            // Unexpected exceptions are logged and rethrown. IsGetFullTrainingData becomes true
            // only if every step before it succeeds.
            bool result = true;
            try
            {
                string learningModelPath = System.IO.Path.Combine(TrainingPath, LearningModel_DataName);
                string evaluationResultPath = System.IO.Path.Combine(TrainingPath, EvaluationResult_DataName);
                string analysisResultPath = System.IO.Path.Combine(TrainingPath, AnalysisResult_DataName);
                string compareEvaluationResultPath = System.IO.Path.Combine(TrainingPath, Resources.IDS_CompareEvaluationResult_OutputFileName);
                string compareAnalysisResultPath = System.IO.Path.Combine(TrainingPath, CompareAnalysisResult_DataName);

                LearningModelClassifyWrapper classifyModel = null;
                LearningModelRegressionWrapper regressionModel = null;
                LearningModelTimeRegressionWrapper timeRegressionModel = null;
                DataSetStatisticsWrapper statistics = null;

                // Each prediction type loads into its own typed wrapper. Both classification kinds
                // share the classify wrapper. When the file is missing, all wrappers and
                // statistics stay null.
                if (File.Exists(learningModelPath))
                {
                    LearningModelWrapper learningModel = null;
                    switch (this.PredictionType)
                    {
                        case PredictionType.BinaryClassification:
                        case PredictionType.MultiClassification:
                            result = this.Core.LoadLearningModel(learningModelPath, out classifyModel);
                            learningModel = classifyModel;
                            break;
                        case PredictionType.NumericalPrediction:
                            result = this.Core.LoadLearningModel(learningModelPath, out regressionModel);
                            learningModel = regressionModel;
                            break;
                        case PredictionType.TimelinePrediction:
                            result = this.Core.LoadLearningModel(learningModelPath, out timeRegressionModel);
                            learningModel = timeRegressionModel;
                            break;
                    }
                    if (!result)
                    {
                        return result;
                    }
                    // Statistics and the K-fold count come from the model itself. For example, a
                    // model trained with 5 folds sets CvCount to 5.
                    statistics = learningModel.GetDataSetStatistics();
                    this.CvCount = learningModel.GetLearningConfigInfo().GetKFold();
                }
                // All four Core slots are assigned even when nothing was loaded. Calling this on a
                // folder without a model clears any model Core held before.
                this.Core.DataSetStatistics = statistics;
                this.Core.LearningModelClassify = classifyModel;
                this.Core.LearningModelRegression = regressionModel;
                this.Core.LearningModelTimeRegression = timeRegressionModel;

                List<TrainingData> trainingDatas = new List<TrainingData>();
                // Without statistics there is no column or target information, so the method stops
                // with false. Core's model slots are already null at this point.
                if (statistics == null)
                {
                    return false;
                }

                // Target name and value are taken from the model's statistics and replace those
                // read from model.xml. The target index is recomputed below.
                this.PredictionTargetValue = statistics.GetTargetValue().GetStr();
                this.PredictionTargetName = statistics.GetTargetColumn().GetColumnName().GetStr();
                this.PredictionTargetIndex = -1;

                // Columns in the ID-map list are the ones that carry full column data. Their names
                // decide which headers get a real TrainingData.
                List<string> usedColumnNames = new List<string>();
                ColumnListWrapper idMapColumns = statistics.GetColumnListForIdMap();
                int idMapCount = idMapColumns.GetSize();
                for (int i = 0; i < idMapCount; i++)
                {
                    usedColumnNames.Add(idMapColumns.GetAt(i).GetColumnName().GetStr());
                }

                // One TrainingData per header, in header order. A header found in the ID-map list
                // is built from that column; any other header gets a name-only placeholder.
                CoreStringListWrapper headers = statistics.GetColumnHeaders();
                int headerCount = headers.GetSize();
                for (int i = 0; i < headerCount; i++)
                {
                    string header = headers.GetAt(i).GetStr();
                    TrainingData data = null;
                    if (usedColumnNames.Contains(header))
                    {
                        for (int j = 0; j < idMapCount; j++)
                        {
                            if (idMapColumns.GetAt(j).GetColumnName().GetStr().Equals(header))
                            {
                                data = new TrainingData(idMapColumns.GetAt(j));
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Placeholder for a header without column data. IsUsed is false here
                        // because the name was not in usedColumnNames, and -1 for UniqueCount and
                        // Deficit marks "no statistics".
                        data = new TrainingData();
                        data.Name = header;
                        data.IsUsed = usedColumnNames.Contains(data.Name);
                        data.UniqueCount = -1;
                        data.Deficit = -1;
                    }
                    trainingDatas.Add(data);
                    // The first header whose name equals the target name sets the index. For
                    // headers [id, x, y] with target "y", PredictionTargetIndex becomes 2.
                    if (this.PredictionTargetIndex < 0 && data.Name.Equals(this.PredictionTargetName))
                    {
                        this.PredictionTargetIndex = i;
                    }
                }

                this.TrainingDatas = trainingDatas;
                // Taken from the first column that has real statistics, with UniqueCount not -1.
                // If every column is a placeholder, the count stays 0.
                this.ActualTrainingDataRowCount = 0;
                foreach (var td in trainingDatas)
                {
                    if (td.UniqueCount != -1)
                    {
                        this.ActualTrainingDataRowCount = td.DataCount;
                        break;
                    }
                }

                // A model-update model keeps its results in the comparison file, which yields both
                // the comparison and the evaluation result. Other models read the plain evaluation
                // file.
                ModelEvaluationResultWrapper evaluationResult = null;
                if (this.IsModelUpdateModel)
                {
                    ModelComparationResultWrapper comparationResult = null;
                    result = this.Core.LoadEvaluationResultFromModelUpdate(compareEvaluationResultPath, out comparationResult, out evaluationResult);
                    this.Core.ModelComparationResultWrapper = comparationResult;
                }
                else
                {
                    result = this.Core.LoadEvaluationResult(evaluationResultPath, out evaluationResult);
                }

                ModelEvaluationResultWithGraphPlotsWrapper binaryResult = null;
                ModelEvaluationResultMultiClassifyWrapper multiResult = null;
                ModelEvaluationResultRegressionWrapper regressionResult = null;
                ModelEvaluationResultTimeRegressionWrapper timeRegressionResult = null;
                // The cast is chosen by prediction type. A result of another type becomes null in
                // its slot without an error.
                switch (this.PredictionType)
                {
                    case PredictionType.BinaryClassification:
                        binaryResult = evaluationResult as ModelEvaluationResultWithGraphPlotsWrapper;
                        break;
                    case PredictionType.MultiClassification:
                        multiResult = evaluationResult as ModelEvaluationResultMultiClassifyWrapper;
                        break;
                    case PredictionType.NumericalPrediction:
                        regressionResult = evaluationResult as ModelEvaluationResultRegressionWrapper;
                        break;
                    case PredictionType.TimelinePrediction:
                        timeRegressionResult = evaluationResult as ModelEvaluationResultTimeRegressionWrapper;
                        break;
                }
                // The load result is checked only after the casts, so on failure Core's evaluation
                // slots keep their earlier values.
                if (!result)
                {
                    return result;
                }
                this.Core.ModelEvaluationResultWithGraphPlots = binaryResult;
                this.Core.ModelEvaluationResultMultiClassify = multiResult;
                this.Core.ModelEvaluationResultRegression = regressionResult;
                this.Core.ModelEvaluationResultTimeRegression = timeRegressionResult;
                // Recomputes the live scores from the evaluation result just stored in Core.
                SetEvaluationValue();

                AnalysisResultWrapper analysisResult = null;
                // For every type except timeline, the analysis file is required, and a failed load
                // ends the method with false. A model-update model reads the comparison analysis
                // file instead.
                if (this.PredictionType != PredictionType.TimelinePrediction)
                {
                    if (this.IsModelUpdateModel)
                    {
                        analysisResultPath = compareAnalysisResultPath;
                    }
                    result = this.Core.LoadAnalysisResult(analysisResultPath, out analysisResult);
                    if (!result)
                    {
                        return result;
                    }
                }
                else
                {
                    // For timeline models the analysis result is optional. A missing file or any
                    // exception while loading leaves it null, and the method continues.
                    try
                    {
                        if (File.Exists(analysisResultPath))
                        {
                            result = this.Core.LoadAnalysisResult(analysisResultPath, out analysisResult);
                        }
                        else
                        {
                            analysisResult = null;
                        }
                    }
                    catch
                    {
                        analysisResult = null;
                    }
                }

                // A comparison analysis is stored whole, and AnalysisResult is set to the new
                // model's part of it. Other results, or null, are stored as they are.
                if (analysisResult is AnalysisComparationResultWrapper)
                {
                    this.Core.AnalysisComparationResultWrapper = analysisResult as AnalysisComparationResultWrapper;
                    this.Core.AnalysisResult = this.Core.AnalysisComparationResultWrapper.GetNewModelAnalysisResult();
                }
                else
                {
                    this.Core.AnalysisResult = analysisResult;
                }

                // Timeline models also get a preprocessor from the core project. Their input
                // column lists are built from TrainingDatas, which was filled above.
                if (this.PredictionType == PredictionType.TimelinePrediction)
                {
                    var asyncProject = this.Core.DataAnalyzerProject.As<DataAnalyzerProjectAsyncWrapper>();
                    this.Core.TLForecastDataPreprocessorWrapper = asyncProject.CreateTimeLineForecastingDataPreprocessor();
                    if (System.Version.Parse("3.1.0.0") >= this.AppVersion)
                    {
                        this.TimelineIndividualInputColumnNameDatas = GetTimelineTrainingData(true, true);
                    }
                    else
                    {
                        this.TimelineAutoInputColumnNameDatas = GetTimelineTrainingData(false, false);
                        this.TimelineIndividualInputColumnNameDatas = GetTimelineTrainingData(true, false);
                    }
                }

                // From here on, EvaluationValue and Save use the live scores.
                this.IsGetFullTrainingData = true;

                // The horizontal count is the number of table relations, and the vertical count is
                // the number of datasets in table 0 beyond the first. For example, table 0 with 3
                // datasets gives VerticalDataCombineCount 2 and the names of datasets 1 and 2.
                // This branch adds names to VerticalDataCombineNameList without clearing it first.
                if (this.IsUseDataCombine)
                {
                    DataSetConcatInfoWrapper concatInfo = statistics.GetDataSetConcatInfo();
                    this.HorizontalDataCombineCount = concatInfo.GetTableRelationCount();
                    DataSetTableWrapper mainTable = concatInfo.GetSourceDataSetTable(0);
                    this.VerticalDataCombineCount = mainTable.GetDataSetCount() - 1;
                    for (int i = 1; i < mainTable.GetDataSetCount(); i++)
                    {
                        string dataSetName = mainTable.GetDataSetAt(i).GetName().ToString();
                        this.VerticalDataCombineNameList.Add(dataSetName);
                    }
                    GetDataCombineInfo(concatInfo);
                }
                else
                {
                    // Without data combine, all combine counts and lists are reset so nothing from
                    // an earlier load remains.
                    this.HorizontalDataCombineCount = 0;
                    this.VerticalDataCombineCount = 0;
                    this.VerticalDataCombineNameList.Clear();
                    this.HorizontalDatacombineColumnDictionary.Clear();
                    this.CombinedTableList.Clear();
                    this.RelationPathList.Clear();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so callers must handle exceptions as well as a
                // false result.
                string message = ex.Message ?? string.Empty;
                Logger.Error($"[Error] LoadCoreObject ErrorMessage = {message}");
                throw;
            }
            return result;
        }

        /// <summary>
        /// 列の選択情報を保存する
        /// </summary>
        /// <param name="selected">選択された列</param>
        /// <returns>true:正常、false:エラー</returns>
        public bool SaveColumnSelectionInfo(ColumnListWrapper selected)
        {
            // Deletes any existing ColumnInfo.csv in the model folder, then lets Core write
            // OrgColumnList together with the selected columns. It returns Core's result, and
            // exceptions are logged and rethrown.
            bool result = true;
            try
            {
                string columnInfoPath = System.IO.Path.Combine(TrainingPath, ColumnInfo_DataName);
                if (File.Exists(columnInfoPath))
                {
                    File.Delete(columnInfoPath);
                }
                result = this.Core.SaveColumnInfo(columnInfoPath, this.OrgColumnList, selected);
            }
            catch (Exception ex)
            {
                Logger.Error($"[Error] SaveColumnSelectionInfo ErrorMessage = {ex.Message}");
                throw;
            }
            return result;
        }

        /// <summary>
        /// 学習モデルを保存し直して、統計情報と学習モデルを再読み込みしたものに置き換える
        /// </summary>
        /// <returns>true:正常、false:エラー</returns>
        public bool SubstituteStatAndLearningModelObject()
        {
            // Replaces the in-memory learning model and statistics with a fresh copy read back
            // from disk. The current model is written to LearningModel.dat, disposed, reloaded,
            // and the reloaded object is put back in Core along with its statistics. It returns
            // false for PredictionType Unset or when the save or load fails; in those cases Core's
            // slot for this type and its statistics are left null.
            bool result = true;
            try
            {
                string learningModelPath = System.IO.Path.Combine(TrainingPath, LearningModel_DataName);
                if (File.Exists(learningModelPath))
                {
                    File.Delete(learningModelPath);
                }

                LearningModelWrapper learningModel = null;
                // The model is taken out of its Core slot before saving, so Core no longer refers
                // to an object that is disposed later.
                switch (this.PredictionType)
                {
                    case PredictionType.BinaryClassification:
                    case PredictionType.MultiClassification:
                        learningModel = this.Core.LearningModelClassify;
                        this.Core.LearningModelClassify = null;
                        break;
                    case PredictionType.NumericalPrediction:
                        learningModel = this.Core.LearningModelRegression;
                        this.Core.LearningModelRegression = null;
                        break;
                    case PredictionType.TimelinePrediction:
                        learningModel = this.Core.LearningModelTimeRegression;
                        this.Core.LearningModelTimeRegression = null;
                        break;
                    default:
                        return false;
                }

                // The old statistics are disposed and Core's reference cleared. Replacement
                // statistics come from the reloaded model.
                DataSetStatisticsWrapper statistics = this.Core.DataSetStatistics;
                this.Core.DataSetStatistics = null;
                if (statistics != null)
                {
                    statistics.Dispose();
                }

                // The old file was deleted above, so a failed save leaves the folder without
                // LearningModel.dat.
                result = this.Core.SaveLearningModel(learningModelPath, learningModel);
                if (!result)
                {
                    return result;
                }
                // The in-memory model is disposed only after a successful save. Its on-disk copy
                // is then the only one.
                learningModel?.Dispose();
                learningModel = null;

                // Reloads through the base wrapper type; the typed wrapper is recovered with As<>
                // below.
                result = this.Core.LoadLearningModel(learningModelPath, out learningModel);
                if (!result)
                {
                    return result;
                }
                this.Core.DataSetStatistics = learningModel.GetDataSetStatistics();

                switch (this.PredictionType)
                {
                    case PredictionType.BinaryClassification:
                    case PredictionType.MultiClassification:
                        this.Core.LearningModelClassify = learningModel.As<LearningModelClassifyWrapper>();
                        break;
                    case PredictionType.NumericalPrediction:
                        this.Core.LearningModelRegression = learningModel.As<LearningModelRegressionWrapper>();
                        break;
                    case PredictionType.TimelinePrediction:
                        this.Core.LearningModelTimeRegression = learningModel.As<LearningModelTimeRegressionWrapper>();
                        break;
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"[Error] SaveCoreObject ErrorMessage = {ex.Message}");
                throw;
            }
            return result;
        }

        /// <summary>
        /// 評価結果・分析結果と学習・評価データのコピーを保存する
        /// </summary>
        /// <returns>true:正常、false:エラー</returns>
        public bool SaveCoreObject()
        {
            // Writes the evaluation and analysis results and copies the training and evaluation
            // data files into the model folder. The method returns false when a save fails or
            // PredictionType is Unset, and exceptions are logged and rethrown. Results are taken
            // from Core, so they must have been produced or loaded first.
            bool result = true;
            try
            {
                string evaluationResultPath = System.IO.Path.Combine(TrainingPath, EvaluationResult_DataName);
                string analysisResultPath = System.IO.Path.Combine(TrainingPath, AnalysisResult_DataName);
                string trainingCsvPath = System.IO.Path.Combine(TrainingPath, string.Format("{0}.csv", Training_DataName));
                string trainingTsvPath = System.IO.Path.Combine(TrainingPath, string.Format("{0}.tsv", Training_DataName));
                string evaluationCsvPath = System.IO.Path.Combine(TrainingPath, string.Format("{0}.csv", Evalution_DataName));
                string evaluationTsvPath = System.IO.Path.Combine(TrainingPath, string.Format("{0}.tsv", Evalution_DataName));
                string compareEvaluationResultPath = System.IO.Path.Combine(TrainingPath, Resources.IDS_CompareEvaluationResult_OutputFileName);
                string compareAnalysisResultPath = System.IO.Path.Combine(TrainingPath, CompareAnalysisResult_DataName);

                // Stale result files and CSV/TSV data copies are removed first. File.Copy does not
                // overwrite, so a data copy with either extension then finds no target in the way.
                List<string> deleteFiles = new List<string>
                {
                    evaluationResultPath,
                    analysisResultPath,
                    trainingCsvPath,
                    trainingTsvPath,
                    evaluationCsvPath,
                    evaluationTsvPath,
                    compareEvaluationResultPath,
                    compareAnalysisResultPath,
                };
                foreach (var file in deleteFiles)
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }

                string evaluationOutputPath = evaluationResultPath;
                string analysisOutputPath = analysisResultPath;
                ModelEvaluationResultWrapper evaluationResult = null;
                AnalysisResultWrapper analysisResult = null;
                // A model-update model saves its comparison wrappers to the comparison file names.
                // Other models save the typed result matching PredictionType to the plain names.
                if (this.IsModelUpdateModel)
                {
                    evaluationResult = this.Core.ModelComparationResultWrapper;
                    analysisResult = this.Core.AnalysisComparationResultWrapper;
                    evaluationOutputPath = compareEvaluationResultPath;
                    analysisOutputPath = compareAnalysisResultPath;
                }
                else
                {
                    switch (this.PredictionType)
                    {
                        case PredictionType.BinaryClassification:
                            evaluationResult = this.Core.ModelEvaluationResultWithGraphPlots;
                            analysisResult = this.Core.AnalysisResult;
                            break;
                        case PredictionType.MultiClassification:
                            evaluationResult = this.Core.ModelEvaluationResultMultiClassify;
                            analysisResult = this.Core.AnalysisResult;
                            break;
                        case PredictionType.NumericalPrediction:
                            evaluationResult = this.Core.ModelEvaluationResultRegression;
                            analysisResult = this.Core.AnalysisResult;
                            break;
                        case PredictionType.TimelinePrediction:
                            evaluationResult = this.Core.ModelEvaluationResultTimeRegression;
                            analysisResult = this.Core.AnalysisResult;
                            break;
                        default:
                            return false;
                    }
                }

                // The evaluation result is required, and a failure stops before any data is
                // copied.
                result = this.Core.SaveEvaluationResult(evaluationOutputPath, evaluationResult);
                if (!result)
                {
                    return result;
                }
                // A null analysis result is skipped instead of saved, so the folder then has no
                // analysis file and CheckIndispensableFile reports it as incomplete.
                if (analysisResult != null)
                {
                    result = this.Core.SaveAnalysisResult(analysisOutputPath, analysisResult);
                    if (!result)
                    {
                        return result;
                    }
                }

                // The resolved training path is copied to TrainingData plus the source's
                // extension. For example, "X:\data\sales.tsv" becomes
                // "<TrainingPath>\TrainingData.tsv".
                if (!String.IsNullOrEmpty(this.TrainingDataPath))
                {
                    string extension = System.IO.Path.GetExtension(this.TrainingDataPath);
                    string copyPath = System.IO.Path.Combine(TrainingPath, string.Format("{0}{1}", Training_DataName, extension));
                    if (!String.IsNullOrEmpty(copyPath))
                    {
                        File.Copy(this.TrainingDataPath, copyPath);
                        // The source is deleted only when an original path is recorded and the
                        // source lies under the workspace folder, meaning it was a derived file
                        // there. Files outside the workspace are left in place.
                        if (!String.IsNullOrEmpty(this.OriginalTrainingDataPath) && this.TrainingDataPath.Contains(FileUtility.GetWorkSpacePath()))
                        {
                            File.Delete(this.TrainingDataPath);
                        }
                    }
                }
                // The evaluation file is copied the same way, to EvalutionData plus its extension,
                // with the same delete rule.
                if (!String.IsNullOrEmpty(this.EvalutionDataPath))
                {
                    string extension = System.IO.Path.GetExtension(this.EvalutionDataPath);
                    string copyPath = System.IO.Path.Combine(TrainingPath, string.Format("{0}{1}", Evalution_DataName, extension));
                    if (!String.IsNullOrEmpty(copyPath))
                    {
                        File.Copy(this.EvalutionDataPath, copyPath);
                        if (!String.IsNullOrEmpty(this.OriginalTrainingDataPath) && this.EvalutionDataPath.Contains(FileUtility.GetWorkSpacePath()))
                        {
                            File.Delete(this.EvalutionDataPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"[Error] SaveCoreObject ErrorMessage = {ex.Message}");
                throw;
            }
            return result;
        }

        /// <summary>
        /// Removes this model from its dataset's list of created training paths and from the
        /// project's model list, then deletes the model folder recursively. Any exception, or a
        /// failed folder deletion, returns false. The list removals happen first and are not undone
        /// if deleting files fails.
        /// </summary>
        public bool Delete()
        {
            bool result = true;
            try
            {
                if (this.BaseDataset != null)
                {
                    this.BaseDataset.CreateTrainingPaths.Remove(TrainingPath);
                }
                if (this.Project != null)
                {
                    this.Project.ModelListItems.Remove(this);
                }

                if (!String.IsNullOrEmpty(TrainingPath) && System.IO.Directory.Exists(TrainingPath))
                {
                    result = DeleteTrainingPathFile(TrainingPath);
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                Logger.Error($"[Error] Delete ErrorMessage = {ex.Message}");
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Sets UpdateTime to now and rewrites model.xml through the DateTime overload.
        /// </summary>
        public override bool RefreshUpdateTime()
        {
            return this.RefreshUpdateTime(DateTime.Now.ConvertCurrentCultureDatetime());
        }

        /// <summary>
        /// Save runs after UpdateTime is set, so the new time is persisted, and a Save exception
        /// propagates to the caller.
        /// </summary>
        public bool RefreshUpdateTime(DateTime now)
        {
            bool result = false;

            this.UpdateTime = now;

            this.Save();

            return result;
        }

        /// <summary>
        /// 評価値を初期化する
        /// </summary>
        /// <returns></returns>
        public void ClearEvaluationValue()
        {
            // A new dictionary replaces the old one instead of clearing it. Any reference to the
            // previous dictionary keeps its old values.
            this.evaluationValue = new Dictionary<string, double>();
        }

        /// <summary>
        /// 学習モデルが作成しているか
        /// </summary>
        /// <returns>true:作成済み</returns>
        public bool HasLearningModel()
        {
            // True only when the Core slot matching PredictionType holds a model. It is false for
            // Unset or when Core is null.
            bool hasLearningModel = false;
            if (this.Core != null)
            {
                if (PredictionType == PredictionType.BinaryClassification || PredictionType == PredictionType.MultiClassification)
                {
                    if (this.Core.LearningModelClassify != null)
                    {
                        hasLearningModel = true;
                    }
                }
                else if (PredictionType == PredictionType.NumericalPrediction)
                {
                    if (this.Core.LearningModelRegression != null)
                    {
                        hasLearningModel = true;
                    }
                }
                else if (PredictionType == PredictionType.TimelinePrediction)
                {
                    if (this.Core.LearningModelTimeRegression != null)
                    {
                        hasLearningModel = true;
                    }
                }
            }
            return hasLearningModel;
        }

        /// <summary>
        /// 学習モデルの評価結果を作成しているか
        /// </summary>
        /// <returns>true:作成済み</returns>
        public bool HasModelEvaluationResult()
        {
            // Binary classification needs both the graph-plot evaluation result and an analysis
            // result. The other types need only their evaluation result, and Unset gives false.
            bool hasEvalResult = false;
            if (this.Core != null)
            {
                if (PredictionType == PredictionType.BinaryClassification)
                {
                    if ((this.Core.ModelEvaluationResultWithGraphPlots != null) && (this.Core.AnalysisResult != null))
                    {
                        hasEvalResult = true;
                    }
                }
                else if (PredictionType == PredictionType.MultiClassification)
                {
                    if (this.Core.ModelEvaluationResultMultiClassify != null)
                    {
                        hasEvalResult = true;
                    }
                }
                else if (PredictionType == PredictionType.NumericalPrediction)
                {
                    if (this.Core.ModelEvaluationResultRegression != null)
                    {
                        hasEvalResult = true;
                    }
                }
                else if (PredictionType == PredictionType.TimelinePrediction)
                {
                    if (this.Core.ModelEvaluationResultTimeRegression != null)
                    {
                        hasEvalResult = true;
                    }
                }

            }
            return hasEvalResult;
        }

        /// <summary>
        /// 評価指標取得
        /// </summary>
        /// <param name="type">取得する評価指標</param>
        /// <returns>評価値</returns>
        /// <remarks>未作成の場合は0を返す。</remarks>
        public double GetEvaluationValue(EvaluationType type)
        {
            // Converts the enum to the description key that the score dictionaries use.
            string key = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), type);
            return GetEvaluationValue(key);
        }

        /// <summary>
        /// 評価指標取得
        /// </summary>
        /// <param name="key">取得する評価指標のキー</param>
        /// <returns>評価値</returns>

        public double GetEvaluationValue(string key)
        {
            // A metric that was never stored reads as 0, which cannot be told apart from a real
            // score of 0 without calling HasEvaluation.
            double evalValue = 0;
            if (HasEvaluation(key))
            {
                evalValue = this.EvaluationValue[key];
            }
            return evalValue;
        }

        /// <summary>
        /// 評価指標が登録されているか
        /// </summary>
        /// <param name="key">評価指標のキー</param>
        /// <returns>true:登録済み</returns>
        public bool HasEvaluation(string key)
        {
            // Checks whichever dictionary EvaluationValue currently exposes, so the answer can
            // change after LoadCoreObject.
            return this.EvaluationValue.ContainsKey(key);
        }
        /// <summary>
        /// Stores into the model.xml score dictionary, overwriting an existing value for the same
        /// metric.
        /// </summary>
        public void SetXmlEvaluationValue(EvaluationType type, double value)
        {
            string key = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), type);
            this.xmlEvaluationValue[key] = value;
        }

        /// <summary>
        /// モデル評価結果保存関連
        /// </summary>
        /// <remarks>
        /// 一部、後の保存データでも使用する情報のため、保守用の設定も記載する
        /// </remarks>
        public void SetEvaluationValue()
        {

            // Rebuilds the live scores from scratch for the current type. When Core has no result
            // for that type, the dictionary is left empty.
            this.ClearEvaluationValue();

            switch (this.PredictionType)
            {
                case PredictionType.BinaryClassification:
                    if (this.Core.ModelEvaluationResultWithGraphPlots != null)
                    {
                        var result = this.Core.ModelEvaluationResultWithGraphPlots;
                        SetEvaluationValue(EvaluationType.AUC, result.GetAuc());
                        SetEvaluationValue(EvaluationType.Accuracy, result.GetAccuracy());
                        SetEvaluationValue(EvaluationType.Precision, result.GetPrecision());
                        SetEvaluationValue(EvaluationType.Recall, result.GetRecall());
                        SetEvaluationValue(EvaluationType.F_measure, result.GetFmeasure());
                    }
                    break;
                case PredictionType.MultiClassification:
                    if (this.Core.ModelEvaluationResultMultiClassify != null)
                    {
                        var result = this.Core.ModelEvaluationResultMultiClassify;
                        SetEvaluationValue(EvaluationType.Accuracy, result.GetAccuracy());
                        // Multi-class scores go under the averaged keys (PrecisionAvg, RecallAvg,
                        // F_measureAvg) instead of the binary ones. Save then writes them to the
                        // averaged elements.
                        SetEvaluationValue(EvaluationType.PrecisionAvg, result.GetPrecision());
                        SetEvaluationValue(EvaluationType.RecallAvg, result.GetRecall());
                        SetEvaluationValue(EvaluationType.F_measureAvg, result.GetFmeasure());
                    }
                    break;
                case PredictionType.NumericalPrediction:
                    if (this.Core.ModelEvaluationResultRegression != null)
                    {
                        var result = this.Core.ModelEvaluationResultRegression;
                        // Numerical and timeline models store the same five error metrics from
                        // their own result types.
                        SetEvaluationValue(EvaluationType.ErrorMedian, result.GetMedianAbsoluteError());
                        SetEvaluationValue(EvaluationType.ErrorRateMedian, result.GetMedianAbsoluteErrorRate());
                        SetEvaluationValue(EvaluationType.ErrorMean, result.GetMeanAbsoluteError());
                        SetEvaluationValue(EvaluationType.RMSE, result.GetRootMeanSquaredError());
                        SetEvaluationValue(EvaluationType.RSquared, result.GetRSquared());
                    }
                    break;
                case PredictionType.TimelinePrediction:
                    if (this.Core.ModelEvaluationResultTimeRegression != null)
                    {
                        var result = this.Core.ModelEvaluationResultTimeRegression;
                        SetEvaluationValue(EvaluationType.ErrorMedian, result.GetMedianAbsoluteError());
                        SetEvaluationValue(EvaluationType.ErrorRateMedian, result.GetMedianAbsoluteErrorRate());
                        SetEvaluationValue(EvaluationType.ErrorMean, result.GetMeanAbsoluteError());
                        SetEvaluationValue(EvaluationType.RMSE, result.GetRootMeanSquaredError());
                        SetEvaluationValue(EvaluationType.RSquared, result.GetRSquared());
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// タイプ別の主要な評価を取得する
        /// </summary>
        /// <returns>トレーニングごとのデフォルトの評価方法</returns>
        public EvaluationType GetDefaultEvaluationType()
        {
            // The main metric per type: AUC for binary, Accuracy for multi-class, RSquared for
            // numerical and ErrorRateMedian for timeline. Unset falls back to AUC.
            EvaluationType type = EvaluationType.AUC;
            switch (this.PredictionType)
            {
                case PredictionType.BinaryClassification:
                    type = EvaluationType.AUC;
                    break;
                case PredictionType.MultiClassification:
                    type = EvaluationType.Accuracy;
                    break;
                case PredictionType.NumericalPrediction:
                    type = EvaluationType.RSquared;
                    break;
                case PredictionType.TimelinePrediction:
                    type = EvaluationType.ErrorRateMedian;
                    break;
                default:
                    break;
            }
            return type;
        }

        /// <summary>
        /// 学習データ読み込み
        /// </summary>
        /// <param name="dataPath">読み込みデータファイル</param>
        /// <returns>読み込み結果</returns>
        public bool LoadTrainingData(string dataPath)
        {
            // Prepares a fresh, not yet trained model from a data file. It reads the column list
            // through Core, builds one TrainingData per column with its index, and records column,
            // size and row counts. A missing file raises FileNotFoundException. Core errors are
            // logged and rethrown.
            bool result = true;
            try
            {
                if (!FileUtility.ExistsFile(dataPath))
                {
                    string message = (dataPath == null ? string.Empty : dataPath);
                    Logger.Error($"[Error] LoadTrainingData LostPath = '{message}'");
                    throw new FileNotFoundException();
                }

                this.TrainingDatas = new List<TrainingData>();
                // Switches EvaluationValue and Save back to the scores from model.xml, since the
                // live scores no longer match this data.
                this.IsGetFullTrainingData = false;

                this.OrgColumnList = this.Core.GetColumnListFromDataFile(dataPath);

                // Learning config created from the new column list with 0 as its first argument.
                this.CvInfo = this.Core.DataAnalyzerProject.CreateLearningConfig(0, OrgColumnList);

                var colls = this.OrgColumnList;
                int size = colls.GetSize();
                for (int i = 0; i < size; i++)
                {
                    var column = colls.GetAt(i);
                    TrainingData data = new TrainingData(column);
                    data.Index = i;
                    this.TrainingDatas.Add(data);
                }
                this.TrainingDataColumnCount = this.TrainingDatas.Count;

                this.TrainingDataSize = FileUtility.GetFileSize(dataPath);

                // 行数
                if (size > 0)
                {
                    // Row count comes from the first column's statistics. With zero columns, the
                    // previous TrainingDataRowCount is kept.
                    this.TrainingDataRowCount = colls.GetAt(0).GetStatistics().GetTotalNum();
                }
                this.ActualTrainingDataRowCount = this.TrainingDataRowCount;

                // Columns the core rejects start unused. Each flag is matched to a TrainingData
                // through its Index, which equals its position in OrgColumnList.
                List<bool> selectionList = makeDiscriminatedList(OrgColumnList);

                this.TrainingDatas.ForEach(td =>
                {
                    td.IsUsed = selectionList[td.Index];
                });

                this.DiscriminatedList = selectionList;
            }
            catch (SodaCoreException scex)
            {
                int errno = scex.ErrorCode;
                Logger.Error($"[Error] LoadTrainingData ErrorCode = {scex.ErrorCode}");
                throw;
            }
            return result;
        }

        public bool LoadTrainingDataForModelUpdate(string dataPath)
        {
            // Prepares the training data for updating ModelUpdateOldTraining with a new data file.
            // It copies the old target and type, merges the old and new data through Core's muxer,
            // and carries over the old column usage by name. It returns false when either data
            // file is missing or the target column has zero unique values. Core errors are logged
            // and rethrown.
            bool result = true;
            try
            {
                Training olderTraining = this.ModelUpdateOldTraining;

                if (!FileUtility.ExistsFile(dataPath))
                {
                    string message = (dataPath == null ? string.Empty : dataPath);
                    Logger.Error($"[Error] LoadTrainingData LostPath = '{message}'");
                    throw new FileNotFoundException();
                }

                // モデルからの設定値を流用
                this.PredictionTargetName = olderTraining.PredictionTargetName;
                // Target and type come from the older model. The target index is recomputed
                // against the merged columns below.
                this.PredictionTargetValue = olderTraining.PredictionTargetValue;
                this.PredictionType = olderTraining.PredictionType;
                this.PredictionTargetIndex = -1;

                // データの確認
                this.Core.CreateModelUpdateObj();

                // CreateModelUpdateObj must run first so that Core holds the muxer used below.
                SodaCoreWrapper.DataSetMuxerWrapper dataset = Core.DataSetMuxerWrap;


                // ウィザード操作用データセット作成
                string t1dt4_path = string.Empty;

                // The older model's own data file: the original file if one is recorded, otherwise
                // its training data path.
                if (!String.IsNullOrEmpty(olderTraining.OriginalTrainingDataPath))
                {
                    t1dt4_path = olderTraining.OriginalTrainingDataPath;
                }
                else if (olderTraining.IsCrossValidation)
                {
                    t1dt4_path = olderTraining.TrainingDataPath;
                }
                else
                {
                    t1dt4_path = olderTraining.TrainingDataPath;
                }

                PathStringWrapper t1dt4Ptah = SodaCoreWrapperUtility.ConvertPathStringWrap(t1dt4_path);
                PathStringWrapper t1dt6_path = SodaCoreWrapperUtility.ConvertPathStringWrap(dataPath);
                // Both files must exist, or the method returns false before any core work starts.
                if(!File.Exists(t1dt4_path) || !File.Exists(dataPath))
                {
                    return false;
                }

                // The core timezone maintainer, created from the older model, stays in scope for
                // all muxer work and is disposed at the end of the block.
                using (var tm = Core.DataAnalyzerProject.CreateTemporaryTimezoneMaintainer(olderTraining.UsingLeaningModel))
                {

                    // IsUseOldLearningData selects the SimpleMux strategy; otherwise
                    // KeptLearnedModelMux is used. Both get the new file first and the old file
                    // second.
                    if (IsUseOldLearningData)
                    {
                        dataset.Initialize(t1dt6_path, t1dt4Ptah, olderTraining.UsingLeaningModel, DataSetMuxerWrapper.MuxingStrategyType.SimpleMux, null);
                    }
                    else
                    {
                        dataset.Initialize(t1dt6_path, t1dt4Ptah, olderTraining.UsingLeaningModel, DataSetMuxerWrapper.MuxingStrategyType.KeptLearnedModelMux, null);
                    }
                    CoreStringWrapper targetColumn = CoreStringWrapper.FromString(PredictionTargetName);

                    ColumnWrapper selectedColumn;
                    ColumnListWrapper selectedList;
                    ColumnListWrapper discriminatedList;
                    // Asks the muxer to discriminate columns for the target. Its outputs are not
                    // used further here.
                    dataset.GetDiscriminatedColumnList(targetColumn, null, out selectedColumn, out selectedList, out discriminatedList);

                    // The merged column list becomes OrgColumnList, so later steps see the union
                    // of old and new columns.
                    ColumnListWrapper muxedColumnList = dataset.GetMuxedColumnList();

                    this.TrainingDatas = new List<TrainingData>();
                    this.IsGetFullTrainingData = false;

                    this.OrgColumnList = muxedColumnList;

                    this.CvInfo = this.Core.DataAnalyzerProject.CreateLearningConfig(0, OrgColumnList);

                    var colls = this.OrgColumnList;
                    int size = colls.GetSize();
                    for (int i = 0; i < size; i++)
                    {
                        ColumnWrapper orgColumn = colls.GetAt(i);
                        TrainingData data = new TrainingData(orgColumn);
                        // Flags whether each merged column exists only in the old data or only in
                        // the new data.
                        data.IsDecreasedData = orgColumn.QueryAttrValue(ColumAttributeFlags.OldDataOnly);
                        data.IsAddData = orgColumn.QueryAttrValue(ColumAttributeFlags.NewDataOnly);
                        data.Index = i;

                        // Marks the target column so it can be told apart from the other columns.
                        if (data.Name.Equals( this.PredictionTargetName) )
                        {
                            data.IsModelUpdateTargetData = true;
                        }
                        this.TrainingDatas.Add(data);
                    }
                    this.TrainingDataColumnCount = this.TrainingDatas.Count;

                    this.TrainingDataSize = FileUtility.GetFileSize(dataPath);

                    // 行数
                    if (size > 0)
                    {
                        this.TrainingDataRowCount = colls.GetAt(0).GetStatistics().GetTotalNum();
                    }
                    this.ActualTrainingDataRowCount = this.TrainingDataRowCount;

                    var selectionList = Enumerable.Repeat(true, this.OrgColumnList.GetSize()).ToList();
                    foreach ( var td in this.TrainingDatas)
                    {
                        // Every column starts unused, so a column that exists only in the new data
                        // stays unused unless the older model had it.
                        td.IsUsed = false;
                    }
                    int idx = 0;
                    // For each merged column, the first old column with the same name gives its
                    // IsUsed flag. The data type is copied only for columns that are used.
                    foreach (var td in this.TrainingDatas)
                    {
                        foreach (var olderTd in olderTraining.TrainingDatas)
                        {
                            if( td.Name.Equals(olderTd.Name) )
                            {
                                
                                td.IsUsed = olderTd.IsUsed;
                                if ( !td.IsUsed)
                                {
                                    break;
                                }
                                td.DataType= olderTd.DataType;
                                break;
                            }
                        }
                        idx++;
                    }
                    // The index of the target in TrainingDatas. If the name appears more than
                    // once, the last match wins.
                    this.TrainingDatas.ForEach(td =>
                    {
                        if (td.Name.Equals(PredictionTargetName))
                        {
                            this.PredictionTargetIndex = this.TrainingDatas.IndexOf(td);
                        }
                    });

                    // A target column with zero unique values is refused with false.
                    if ( this.TrainingDatas[this.PredictionTargetIndex].UniqueCount == 0)
                    {
                        // unique 件数０＝ 日付列
                        return false;
                    }
                }

            }
            catch (SodaCoreException scex)
            {
                int errno = scex.ErrorCode;
                Logger.Error($"[Error] LoadTrainingDataForModelUpdate ErrorCode = {scex.ErrorCode}");
                throw;
            }
            return result;
        }

        public bool LoadModelUpdateTrainingDataPreLearning()
        {
            // Clears TrainingDatas, switches back to stored scores, and rereads OrgColumnList from
            // the resolved TrainingDataPath. Unlike the other loaders, every exception, including
            // the missing-file one, is logged and turned into false.
            bool result = true;

            try
            {
                if (!FileUtility.ExistsFile(this.TrainingDataPath))
                {
                    string message = (this.TrainingDataPath == null ? string.Empty : this.TrainingDataPath);
                    Logger.Error($"[Error] LoadTrainingData LostPath = '{message}'");
                    throw new FileNotFoundException();
                }

                this.TrainingDatas = new List<TrainingData>();
                this.IsGetFullTrainingData = false;
                var usedColumns = new List<ColumnWrapper>();
                foreach( var td in this.TrainingDatas)
                {
                    if( td.IsUsed)
                    {
                        usedColumns.Add(td.Column);
                    }
                }
                this.OrgColumnList = this.Core.GetColumnListFromDataFile(this.TrainingDataPath);

            }
            catch (Exception ex)
            {
                string message = ex.Message != null ? ex.Message : string.Empty;
                Logger.Error($"[Error] LoadModelUpdateTrainingDataPreLearning ErrorMessage = '{message}'");
                result = false;
            }
            return result;
        }
        /// <summary>
        /// データコンバイン用の学習データ読み込み
        /// </summary>
        /// <param name="dataPath">読み込みデータファイル</param>
        /// <param name="trainColumnList">カラムのリスト。</param>
        /// <returns>読み込み結果</returns>
        /// <remarks>
        /// データコンバインでは、Project&Learn同時に実行のため、設定を個別に初期化して読み込む
        /// </remarks>
        public bool LoadTrainingDataForDataCombne(string dataPath, ColumnListWrapper trainColumnList)
        {
            // Loads a data file for data-combine learning. Column usage and types come from
            // trainColumnList, matched by column ID, instead of from core discrimination. It also
            // stores dataPath as TrainingDataPath. A missing file throws FileNotFoundException,
            // and Core errors are logged and rethrown.
            bool result = true;
            try
            {
                if (!FileUtility.ExistsFile(dataPath))
                {
                    string message = (dataPath == null ? string.Empty : dataPath);
                    Logger.Error($"[Error] LoadTrainingData LostPath = '{message}'");
                    throw new FileNotFoundException();
                }
                // Stored raw, so a relative dataPath is later resolved against TrainingPath.
                TrainingDataPath = dataPath;

                this.TrainingDatas = new List<TrainingData>();
                this.IsGetFullTrainingData = false;

                this.OrgColumnList = this.Core.GetColumnListFromDataFile(dataPath);

                // Argument chosen for the learning config: 1 with a specified evaluation file;
                // CvCount for cross validation when CvCount is above 1; -1 for cross validation
                // when CvCount is 1 or less; 0 otherwise. For example, cross validation with
                // CvCount 5 passes 5.
                if (IsSpecifiedEvaluationFile)
                {
                    this.CvInfo = this.Core.DatasetPreprocWrap.CreateLearningConfigInfoFromCurrentConfig(1);
                }
                else if (IsCrossValidation)
                {
                    if (CvCount > 1)
                    {
                        this.CvInfo = this.Core.DatasetPreprocWrap.CreateLearningConfigInfoFromCurrentConfig(CvCount);
                    }
                    else
                    {
                        this.CvInfo = this.Core.DatasetPreprocWrap.CreateLearningConfigInfoFromCurrentConfig(-1);
                    }

                }
                else
                {
                    this.CvInfo = this.Core.DatasetPreprocWrap.CreateLearningConfigInfoFromCurrentConfig(0);
                }

                var colls = this.OrgColumnList;
                int size = colls.GetSize();
                for (int i = 0; i < size; i++)
                {
                    var column = colls.GetAt(i);
                    TrainingData data = new TrainingData(column);
                    data.Index = i;
                    this.TrainingDatas.Add(data);
                    // 同じidが、拠点統合条件に含まれているか確認する。
                    var hit = trainColumnList.GetByColumnId(column.GetColumnId());
                    // Columns found in trainColumnList are used with that entry's column type. All
                    // others are unused.
                    if (hit != null)
                    {
                        data.IsUsed = true;
                        data.SetDataType(hit.GetColumnType());
                    }
                    else
                    {
                        data.IsUsed = false;
                    }
                }
                
                this.TrainingDataColumnCount = this.TrainingDatas.Count;

                this.TrainingDataSize = FileUtility.GetFileSize(dataPath);

                // 行数
                if (size > 0)
                {
                    this.TrainingDataRowCount = colls.GetAt(0).GetStatistics().GetTotalNum();
                }
                this.ActualTrainingDataRowCount = this.TrainingDataRowCount;

                
            }
            catch (SodaCoreException scex)
            {
                int errno = scex.ErrorCode;
                Logger.Error($"[Error] LoadTrainingData ErrorCode = {scex.ErrorCode}");
                throw;
            }
            return result;
        }

        /// <summary>
        /// 再評価用の時系列データを初期化する
        /// </summary>
        public bool InitializeTimelineData()
        {
            // Asks Core to prepare timeline re-evaluation data from the resolved training file,
            // with the timeline and target column names and 1000 as the row argument. The method
            // returns true without looking at Core's result.
            this.Core.LoadTimelineDataInitialize(this.TrainingDataPath, this.TimelineTargetName, this.PredictionTargetName, 1000);

            return true;
        }

        /// <summary>
        /// 学習時に作成したクローンデータを使用して、再評価用の時系列データを初期化する
        /// </summary>
        public bool InitializeTimelineDataWithClone(int rowLimmit)
        {
            // Reads the CSV copy SaveCoreObject leaves in the model folder instead of the external
            // file. rowLimmit is passed straight to Core, and Core's result is returned.
            const string TrainingData_Basename = "TrainingData";
            string targetFileExtension = ".csv";
            string trainingDataPath = Path.Combine(TrainingPath, string.Format("{0}{1}",TrainingData_Basename, targetFileExtension));

            bool isSucess = this.Core.LoadTimelineDataInitialize(trainingDataPath, this.TimelineTargetName, this.PredictionTargetName, rowLimmit);

            return isSucess;
        }

        /// <summary>
        /// 使用対象外を除去した判定結果を取得する
        /// </summary>
        /// <param name="orgList">元データに使用した判定結果</param>
        /// <returns>未使用判定列除去済みの判定結果</returns>
        private List<bool> makeDiscriminatedList(ColumnListWrapper orgList)
        {
              // Flags every column as usable, then sets false for each column whose ID appears in
              // the core's discriminated list. For example, IDs 10, 11, 12, 13 with 12
              // discriminated give [true, true, false, true].
              List<bool> selectionList = Enumerable.Repeat(true, orgList.GetSize()).ToList();
            try
            {
                ColumnWrapper selectedColumn = null;
                ColumnListWrapper selectedList = null;
                ColumnListWrapper discriminatedList = null;

                // Only the discriminated list is used. The null argument and the other outputs are
                // left to the core.
                this.Core.DataAnalyzerProject.DiscriminateColumns(orgList, null, out selectedColumn, out selectedList, out discriminatedList);

                if (discriminatedList != null)
                {
                    var excludedList = discriminatedList.ToList();
                    var targetList = orgList.ToList();
                    // Positions are found through targetList, which mirrors orgList's order, so
                    // each flag lines up with a column index.
                    foreach (var exColumn in excludedList)
                    {
                        int exID = exColumn.GetColumnId();
                        foreach (var tar in targetList)
                        {
                            if (exID == tar.GetColumnId())
                            {
                                selectionList[targetList.IndexOf(tar)] = false;
                            }
                        }
                    }
                }

            }
            catch(Exception ex)
            {
                // A failure is logged and the list is returned as it stands. Columns not yet
                // marked stay usable.
                Logger.Error($"[Error] makeDiscriminatedList ErrorMsg = {ex.Message}");
            }
            return selectionList;
        }



        /// <summary>
        /// 評価データ読み込み
        /// </summary>
        /// <returns>読み込み結果</returns>
        public bool LoadEvaluationData(string dataPath)
        {
            // Records column count, file size and row count of an evaluation file. It does not
            // change TrainingDatas or scores. A missing file throws FileNotFoundException, and
            // Core errors are logged and rethrown.
            bool result = true;
            try
            {
                if (!FileUtility.ExistsFile(dataPath))
                {
                    string message = (dataPath == null ? string.Empty : dataPath);
                    Logger.Error($"[Error] LoadEvaluationData LostPath = '{message}'");
                    throw new FileNotFoundException();
                }

                // The column list is disposed when the block ends, so only the counts are kept.
                using (SodaCoreWrapper.ColumnListWrapper columns = this.Core.GetColumnListFromDataFile(dataPath))
                {
                    this.EvalutionDataColumnCount = columns.GetSize();
                    this.EvalutionDataSize = FileUtility.GetFileSize(dataPath);
                    this.EvalutionDataRowCount = columns.GetAt(0).GetStatistics().GetTotalNum();
                }
            }
            catch (SodaCoreException scex)
            {
                int errno = scex.ErrorCode;
                Logger.Error($"[Error] LoadTrainingData ErrorCode = {scex.ErrorCode}");
                throw;
            }

            return result;
        }

        /// <summary>
        /// コアオブジェクト処理クラスの初期化
        /// </summary>
        public void SetUpCore(string path)
        {
            // Has Core prepare its output folders under path, using the Works sub-folder name. The
            // folder paths it returns are not kept here.
            string worksPath;
            string outputPath;

            this.Core.PrepareOutputDirs(path, Training.WorksDirName, out worksPath, out outputPath);
        }

        /// <summary>
        /// 予測情報を追加
        /// </summary>
        /// <param name="prediction"></param>
        public void AddPrediction(Prediction prediction)
        {
            // Sets the prediction's owner, keeps the list sorted newest first by Date, and
            // rewrites model.xml at once. Each added prediction therefore costs a full Save.
            prediction.Training = this;
            this.Predictions.Add(prediction);
            this.Predictions = new List<Prediction>(this.Predictions.OrderByDescending(n => n.Date));
            this.Save();
        }


        /// <summary>
        /// 指定したフォルダ以下の全てのファイルとフォルダを削除する
        /// </summary>
        /// <param name="path">削除するフォルダのパス</param>
        /// <returns></returns>
        bool DeleteTrainingPathFile(string path)
        {
            // Deletes files first, then each sub-folder recursively, then the folder itself,
            // because Directory.Delete without recursion needs an empty folder. Any exception,
            // including one from a nested folder, is logged and returns false. Items already
            // removed stay removed.
            bool ret = true;
            try
            {
                if (!String.IsNullOrEmpty(path) && System.IO.Directory.Exists(path))
                {
                    var dirs = System.IO.Directory.EnumerateFiles(path);
                    foreach (var file in dirs)
                    {
                        File.Delete(file);
                    }
                    var subDirs = System.IO.Directory.GetDirectories(path, "*", System.IO.SearchOption.TopDirectoryOnly);
                    foreach (var sd in subDirs)
                    {
                        DeleteTrainingPathFile(sd);
                        if (System.IO.Directory.Exists(sd))
                        {
                            System.IO.Directory.Delete(sd);
                        }

                    }
                    if (System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.Delete(path);
                    }
                }

            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                Logger.Error($"[Error] Delete ErrorMessage = {ex.Message}");
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// 評価値を登録
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        private void SetEvaluationValue(EvaluationType type, double value)
        {
            // Converts the enum to its description key and stores into the live score dictionary.
            string key = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), type);
            SetEvaluationValue(key, value);
        }
        /// <summary>
        /// 評価値を登録
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private void SetEvaluationValue(string key, double value)
        {
            // Stores or overwrites one live score.
            this.evaluationValue[key] = value;
        }

        /// <summary>
        /// 横方向：拠点統合用テーブル情報取得
        /// </summary>
        /// <param name="dtConcatInfo">ＤＢ：拠点統合情報</param>
        private void GetDataCombineInfo(DataSetConcatInfoWrapper dtConcatInfo)
        {
            // Builds CombinedTableList and HorizontalDatacombineColumnDictionary from the core
            // concat info, grouping source columns by their table, and builds RelationPathList. On
            // any exception the error is logged, and the lists built so far are kept only if they
            // were already assigned.
            try
            {
                List<CombinedTable> combinList = new List<CombinedTable>();
                Dictionary<string, List<string>> tableConbinedColumnDict = new Dictionary<string, List<string>>();
                Dictionary<int, int> tableIndex2UniqueIndex = new Dictionary<int, int>();
                int sourceColumnsLen = dtConcatInfo.GetSourceColumnInfoLength();
                for (int columnInfoIdx = 0; columnInfoIdx < sourceColumnsLen; columnInfoIdx++)
                {
                    var prop = dtConcatInfo.GetSourceColumnInfoByIndex(columnInfoIdx);
                    string tableName = dtConcatInfo.GetSourceDataSetTable(prop.TableIndex).GetTableName().ToString();
                    string columnName = prop.ColumnName.ToString();
                    // A table gets its CombinedTable the first time one of its columns appears, so
                    // tables follow first-seen order. For example, table indexes [0, 2, 0, 1] give
                    // tables 0, 2, 1, and table 0 receives column indexes [0, 2].
                    if (!tableIndex2UniqueIndex.ContainsKey(prop.TableIndex))
                    {
                        tableIndex2UniqueIndex.Add(prop.TableIndex, combinList.Count());
                        var cb = new CombinedTable();
                        cb.TableIndex = prop.TableIndex;
                        cb.TableName = tableName;
                        cb.CombinedColumnIndex = new List<int>();
                        cb.CombinedColumnNames = new List<string>();
                        combinList.Add(cb);

                        // The column-name dictionary is keyed by table name. Two table indexes
                        // with the same name make Add throw, and the method then logs and stops.
                        tableConbinedColumnDict.Add(tableName, new List<string>());
                    }
                    var uniqueIdx = tableIndex2UniqueIndex[prop.TableIndex];
                    combinList[uniqueIdx].CombinedColumnIndex.Add(columnInfoIdx);
                    combinList[uniqueIdx].CombinedColumnNames.Add(columnName);

                    tableConbinedColumnDict[tableName].Add(columnName);
                }

                // Both results are assigned only after the loop finishes, so a failure inside the
                // loop leaves the previous lists in place.
                this.CombinedTableList = combinList;
                this.HorizontalDatacombineColumnDictionary = tableConbinedColumnDict;

                // 拠点統合用テーブルのパス群の作成
                List<string> relationPathList = new List<string>();
                // Paths of the vertical sub-datasets of table 0 (datasets 1 onward) come first,
                // followed by the first dataset path of each other table. For example, table 0
                // with 2 datasets plus tables 1 and 2 gives 3 paths.
                SodaCoreWrapper.DataSetTableWrapper mainDataSetInfo = dtConcatInfo.GetSourceDataSetTable(0);
                for (int verIdx = 1; verIdx < mainDataSetInfo.GetDataSetCount(); verIdx++)
                {
                    var subDataSetInfo = mainDataSetInfo.GetDataSetAt(verIdx);
                    relationPathList.Add(subDataSetInfo.GetDataPath().ToString());
                }
               
                for (int rightIndex = 1; rightIndex < dtConcatInfo.GetTableCount(); rightIndex++)
                {
                    var hogeta = dtConcatInfo.GetSourceDataSetTable(rightIndex);
                    relationPathList.Add(hogeta.GetDataSetAt(0).GetDataPath().ToString());
                }
                this.RelationPathList = relationPathList;
            }
            catch (Exception ex)
            {
                string message = ex.Message ?? "";
                Logger.Error($"[Error]GetDataCombineInfo  Error='{message}'");
            }
        }

        public void CreateRelationIndexConverter(DataSetConcatInfoWrapper dtConcatInfo, out int[] dispToCoreIndex, out int[] coreToDispIndex, out int[] tableToDispIndex)
        {
            // Builds index maps between the core's relation order and the display order stored in
            // DataCombineTableIndexDictionary. dispToCoreIndex and coreToDispIndex are inverse
            // maps over the relations. tableToDispIndex gives each table's display index, with -1
            // for tables that are not the right side of any relation. For example, 3 tables whose
            // relation 0 has right table 2 (display index 1) and relation 1 has right table 1
            // (display index 0) give dispToCore [1, 0], coreToDisp [1, 0] and tableToDisp [-1, 0,
            // 1].
            int relationCount = dtConcatInfo.GetTableRelationCount();
            int dataSetCount = dtConcatInfo.GetTableCount();
            dispToCoreIndex = new int[relationCount];
            coreToDispIndex = new int[relationCount];
            tableToDispIndex = new int[dataSetCount];

            // Every table starts at -1. Only tables reached as the right side of a relation are
            // filled in below.
            for (int index = 0; index < dataSetCount; index++)
            {
                tableToDispIndex[index] = -1;
            }

            try
            {
                // integrity check
                System.Collections.Generic.HashSet<int> set = new System.Collections.Generic.HashSet<int>();

                for (int dtRightIndex = 0; dtRightIndex < relationCount; dtRightIndex++)
                {
                    // The right table's ID, as a decimal string, finds the display index. A
                    // missing ID throws KeyNotFoundException, and an index at or above the
                    // relation count throws when it is used as an array index.
                    SodaCoreWrapper.JGTableRelationWrapper tableRelation = dtConcatInfo.GetTableRelation(dtRightIndex);
                    ulong id = dtConcatInfo.GetSourceDataSetTable(tableRelation.GetRightTableIndex()).GetTableID();
                    int modelRightIndex = DataCombineTableIndexDictionary[id.ToString()];
                    int modelLeftIndex = tableRelation.GetRightTableIndex();

                    dispToCoreIndex[modelRightIndex] = dtRightIndex;
                    coreToDispIndex[dtRightIndex] = modelRightIndex;
                    tableToDispIndex[modelLeftIndex] = modelRightIndex;

                    set.Add(modelRightIndex);
                }

                // Two relations mapped to the same display index leave fewer distinct values than
                // relations, which is treated as an invalid dictionary.
                if (relationCount != set.Count)
                {
                    throw new Exception("invalid DataCombineTableIndexDictionary");
                }

            }
            catch(Exception ex)
            {
                // Every failure is logged and rethrown to the caller.
                string message = ex.Message ?? "";
                Logger.Error($"[Error]CreateRelationIndexConverter  Error='{message}'");
                throw;
            }
        }

        /// <summary>
        /// トレーニングセット上必須ファイルの存在確認
        /// </summary>
        /// <returns>　true:正常　false:エラー</returns>
        public bool CheckIndispensableFile()
        {
            // True when model.xml, LearningModel.dat and both result files exist. A model-update
            // model is checked for the comparison result files instead of the plain ones.
            var infoPath = System.IO.Path.Combine(TrainingPath, Training.InfoFileName);
            var orgInfoPath = System.IO.Path.Combine(TrainingPath, Training.LearningModel_DataName);
            var evalPath = this.IsModelUpdateModel ?
                System.IO.Path.Combine(TrainingPath, Training.CompareEvaluationResult_DataName):
                System.IO.Path.Combine(TrainingPath, Training.EvaluationResult_DataName);
            var analPath = this.IsModelUpdateModel ?
                System.IO.Path.Combine(TrainingPath, Training.CompareAnalysisResult_DataName):
            System.IO.Path.Combine(TrainingPath, Training.AnalysisResult_DataName);

            return
                FileUtility.ExistsFile(infoPath)
                && FileUtility.ExistsFile(orgInfoPath)
                && FileUtility.ExistsFile(evalPath)
                && FileUtility.ExistsFile(analPath);
        }

        public bool IsUseRelationPath()
        {
            // True as soon as one of the five raw paths is non-empty and not rooted. The checks
            // run in the order training, original, evaluation, combine source, combine evaluation
            // source. Empty paths are ignored, and it returns false when all are empty or rooted.
            bool isUseRelation = false;
            // trainingData
            if (!String.IsNullOrEmpty(this.trainingDataPath))
            {
                isUseRelation = !System.IO.Path.IsPathRooted(this.trainingDataPath);
                if (isUseRelation)
                {
                    return isUseRelation;
                }
            }
            // originalTrainingData
            if (!String.IsNullOrEmpty(this.originalTrainingDataPath))
            {
                isUseRelation = !System.IO.Path.IsPathRooted(this.originalTrainingDataPath);
                if (isUseRelation)
                {
                    return isUseRelation;
                }
            }
            // EvaluationData
            if (!String.IsNullOrEmpty(this.evalutionDataPath))
            {
                isUseRelation = !System.IO.Path.IsPathRooted(this.evalutionDataPath);
                if (isUseRelation)
                {
                    return isUseRelation;
                }
            }
            // datacombineSourceFile
            if (!String.IsNullOrEmpty(this.dataCombineSourceFilePath))
            {
                isUseRelation = !System.IO.Path.IsPathRooted(this.dataCombineSourceFilePath);
                if (isUseRelation)
                {
                    return isUseRelation;
                }
            }
            // datacombineSourceEval
            if (!String.IsNullOrEmpty(this.dataCombineSourceEvalPath))
            {
                isUseRelation = !System.IO.Path.IsPathRooted(this.dataCombineSourceEvalPath);
                return isUseRelation;
            }
            return isUseRelation;
        }
        /// <summary>
        /// モデルのエクスポート用修正を実施
        /// </summary>
        public void ExportModelPathInfoClear()
        {
            // Prepares paths for export. Each rooted raw path, and each prediction's file and
            // input paths, is replaced by what FileUtility.GetFileName returns for it. Paths
            // already relative are left alone. If the new values are not rooted, the path getters
            // resolve them against TrainingPath.
            if (!String.IsNullOrEmpty(this.trainingDataPath))
            {
                if (System.IO.Path.IsPathRooted(this.trainingDataPath))
                {
                    this.TrainingDataPath = FileUtility.GetFileName(this.TrainingDataPath);
                }
            }

            if (!String.IsNullOrEmpty(this.originalTrainingDataPath))
            {
                if (System.IO.Path.IsPathRooted(this.originalTrainingDataPath))
                {
                    this.OriginalTrainingDataPath = FileUtility.GetFileName(this.OriginalTrainingDataPath);
                }
            }

            if (!String.IsNullOrEmpty(this.evalutionDataPath))
            {
                if (System.IO.Path.IsPathRooted(this.evalutionDataPath))
                {
                    this.EvalutionDataPath = FileUtility.GetFileName(this.EvalutionDataPath);
                }
            }

            if (!String.IsNullOrEmpty(this.dataCombineSourceFilePath))
            {
                if (System.IO.Path.IsPathRooted(this.dataCombineSourceFilePath))
                {
                    this.DataCombineSourceFilePath = FileUtility.GetFileName(this.DataCombineSourceFilePath);
                }
            }

            if (!String.IsNullOrEmpty(this.dataCombineSourceEvalPath))
            {
                if (System.IO.Path.IsPathRooted(this.dataCombineSourceEvalPath))
                {
                    this.DataCombineSourceEvalPath = FileUtility.GetFileName(this.DataCombineSourceEvalPath);
                }
            }

            // Prediction paths are only changed in memory here; a later Save writes them out
            // through Prediction.Create.
            foreach (var pred in this.Predictions)
            {
                if (!String.IsNullOrEmpty(pred.FilePath))
                {
                    pred.FilePath = FileUtility.GetFileName(pred.FilePath);
                }
                if (!String.IsNullOrEmpty(pred.InputPredictionDataPath))
                {
                    pred.InputPredictionDataPath = FileUtility.GetFileName(pred.InputPredictionDataPath);
                }
            }

        }

        public void ReadDatasetSettingData(DataSet dt)
        {
            // Copies settings from a dataset's process content: prediction type, target column,
            // timeline column and per-column data types. Only TrainingDatas entries whose names
            // match the dataset's output columns are changed. Without process content, only the
            // dataset link, the flag and the path name are set.
            this.BaseDataset = dt;
            this.IsCreateFromDataset = true;
            this.SourceDatasetPathName = dt.DatasetPathDirName;
            if (dt.ProcessContentWrap != null)
            {
                var processContent = dt.ProcessContentWrap;
                // Each core model type maps to one PredictionType. Any other value gives Unset.
                switch (processContent.GetModelType().GetValueOrDefault())
                {
                    case LearnModelType.kType_Classify:
                        this.PredictionType = PredictionType.BinaryClassification;
                        break;
                    case LearnModelType.kType_MultiClassify:
                        this.PredictionType = PredictionType.MultiClassification;
                        break;
                    case LearnModelType.kType_Regression:
                        this.PredictionType = PredictionType.NumericalPrediction;
                        break;
                    case LearnModelType.kType_TimeRegression:
                        this.PredictionType = PredictionType.TimelinePrediction;
                        break;
                    default:
                        this.PredictionType = PredictionType.Unset;
                        break;

                }
                var disColName = processContent.GetTargetColumn();
                if (disColName != null)
                {
                    this.PredictionTargetName = disColName.ToString();
                }
                // A timeline date column forces PredictionType to TimelinePrediction, whatever the
                // model type mapping chose above.
                var tlColName = processContent.GetTimelineDateColumn();
                if (tlColName != null)
                {
                    this.TimelineTargetName = tlColName.ToString();
                    this.PredictionType = PredictionType.TimelinePrediction;
                }

                // Output columns are matched to TrainingDatas by name. Output columns with no
                // matching TrainingData are skipped.
                int colNum = processContent.GetOutputFileColumns().GetColumnCount();
                var outputFileColumns = processContent.GetOutputFileColumns();
                for (int i = 0; i < colNum; i++)
                {
                    var col = outputFileColumns.GetColumn(i);
                    string columnName = col.GetName().ToString();
                    var data = this.TrainingDatas.FirstOrDefault(td => td.Name.Equals(columnName));

                    if ( data != null)
                    {
                        // DATETIME maps to Date, INTEGER and REAL to Number, TEXT to Text, and
                        // STRING or any other type to String.
                        switch (col.GetType())
                        {
                            case ColumnWrapper.ColumnTypeID.DATETIME:
                                data.DataType = TrainingDataType.Date;
                                break;
                            case ColumnWrapper.ColumnTypeID.INTEGER:
                            case ColumnWrapper.ColumnTypeID.REAL:
                                data.DataType = TrainingDataType.Number;
                                break;
                            case ColumnWrapper.ColumnTypeID.STRING:
                                data.DataType = TrainingDataType.String;
                                break;
                            case ColumnWrapper.ColumnTypeID.TEXT:
                                data.DataType = TrainingDataType.Text;
                                break;

                            default:
                                data.DataType = TrainingDataType.String;
                                break;
                        }
                        // Asks the process content whether this column may be used as the
                        // prediction target.
                        data.CanDatasetPredictionTarget = processContent.CanPredictionTarget(CoreStringWrapper.FromString(columnName));
                    }
                }
            }
        }

        /// <summary>
        /// 予測タイプに合わせて結果を返す
        /// </summary>
        /// <returns></returns>
        public ModelEvaluationResultWrapper GetEvaluatonResultWrap()
        {
            // Returns the Core evaluation result for the current PredictionType, or null for Unset
            // or when none is loaded. For a model-update model it is the evaluation part loaded
            // with the comparison.
            ModelEvaluationResultWrapper result = null;

            switch (this.PredictionType)
            {
                case PredictionType.BinaryClassification:
                    result = this.Core.ModelEvaluationResultWithGraphPlots;
                    break;
                case PredictionType.MultiClassification:
                    result = this.Core.ModelEvaluationResultMultiClassify;
                    break;
                case PredictionType.NumericalPrediction:
                    result = this.Core.ModelEvaluationResultRegression;
                    break;
                case PredictionType.TimelinePrediction:
                    result = this.Core.ModelEvaluationResultTimeRegression;
                    break;
            }
            return result;
        }

        private ObservableCollection<string> GetTimelineTrainingData(bool isLagFeature, bool allIndividual)
        {
            // With allIndividual set, returns the names of all columns that have column data.
            // Otherwise it returns the non-target columns whose lag-feature requirement equals
            // isLagFeature. For example, with isLagFeature false, only columns not required in the
            // forecasting data are returned.
            ObservableCollection<string> retData = new ObservableCollection<string>();
            if (allIndividual)
            {
                // 全部使用しない
                for (int i = 0; i < this.TrainingDatas.Count; i++)
                {
                    if (this.TrainingDatas[i].Column != null)
                    {
                        retData.Add(this.TrainingDatas[i].Column.GetColumnName().GetStr());
                    }
                }

            }
            else
            {

                for (int i = 0; i < this.TrainingDatas.Count; i++)
                {
                    // Compares the column's IsRequiredInTLForcastingData flag with the requested
                    // kind, so the same loop serves both the auto list and the individual list.
                    if (this.TrainingDatas[i].Column != null && this.TrainingDatas[i].Column.IsRequiredInTLForcastingData() == isLagFeature)
                    {
                        if (this.TrainingDatas[i].Column != null && this.TrainingDatas[i].Column.GetUsage() != ColumnUsage.TargetColumn)
                        {
                            retData.Add(this.TrainingDatas[i].Column.GetColumnName().GetStr());
                        }

                    }
                }
            }
            return retData;
        }


        /// <summary>
        /// Replaces the whole displayed-ID list of a series through AddOrReplace, instead of
        /// merging it with the earlier list.
        /// </summary>
        public void UpdateDisplayedAdviceIDList( string seriesName, List<int> advIdList )
        {
            this.DisplayedAdvIDListDic.AddOrReplace( seriesName, advIdList );
        }

        public bool UpdateClickedAdviceIDList( string seriesName, int adviceID)
        {
            // Adds adviceID to the series' click history, creating the series entry on first use.
            // It returns true only when the ID was not there yet. For example, history [3, 5] and
            // a click on 5 returns false; a click on 7 gives [3, 5, 7] and returns true.
            bool isUpdated = false;
            bool containsSeries = this.ClickedAdvIDHistryDic.ContainsKey( seriesName );

            // シリーズIDのリストをリストアップ
            List<int> oneSeriesAdvIDList = null;
            
            if( containsSeries )
            {
                oneSeriesAdvIDList = this.ClickedAdvIDHistryDic[seriesName];
            }
            else
            {
                oneSeriesAdvIDList = new List<int>();
                this.ClickedAdvIDHistryDic.Add(seriesName, oneSeriesAdvIDList);
            }

            if( !oneSeriesAdvIDList.Contains(adviceID) )
            {
                oneSeriesAdvIDList.Add(adviceID);
                isUpdated = true;
            }

            return isUpdated;
        }

        public bool UpdatePredictionErrors( int soda_ret )
        {
            // Keeps each error code once. The result tells whether the code was new, and the list
            // is persisted on the next Save.
            bool isUpdated = false;
            if( ! this.PastPredictionErrors.Contains( soda_ret ) )
            {
                this.PastPredictionErrors.Add(soda_ret);
                isUpdated = true;
            }
            return isUpdated;
        }

        public bool UpdateEvaluatedAdviceDict( string adviceID, AdviceEvaluation eval)
        {
            // Adds the evaluation for a new advice ID, or overwrites the existing one for a known
            // ID.
            bool isUpdated = false;
            if ( !this.EvaluatedAdvDic.ContainsKey(adviceID) )
            {
                this.EvaluatedAdvDic.Add(adviceID, eval);
            }
            else
            {
                this.EvaluatedAdvDic[adviceID] = eval;
                isUpdated = false;
            }
            return isUpdated;
        }

        /// <summary>
        /// One source table of a horizontal data combine: its core table index and name, and the
        /// positions and names of its columns in the concat info's source column list.
        /// GetDataCombineInfo fills it.
        /// </summary>
        public class CombinedTable
        {
            public int TableIndex { get; set; }
            public string TableName { get; set; }
            public List<int> CombinedColumnIndex { get; set; }
            public List<string> CombinedColumnNames { get; set; }
        }


    }
}
