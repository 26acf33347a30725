// Stand-in for the native SodaCore engine (sodacore.dll): the interface structs the wrapper holds.
// Each is a pointer-sized struct whose only field is a GCHandle of a managed engine object (see Native.cs).
// They are partial: the members that do the work are in the files beside this one.
using System;

namespace sodacore
{
    public partial struct SodaUnknown_i { private IntPtr self; }
    public partial struct AsyncApiTask_i { private IntPtr self; }
    public partial struct AsyncAdvisingTask_i { private IntPtr self; }
    public partial struct AsyncAnalysisTask_i { private IntPtr self; }
    public partial struct AsyncCalcStatTask_i { private IntPtr self; }
    public partial struct AsyncDataSplittingTask_i { private IntPtr self; }
    public partial struct AsyncEvaluationTask_i { private IntPtr self; }
    public partial struct AsyncGetColumnListTask_i { private IntPtr self; }
    public partial struct AsyncLearningTask_i { private IntPtr self; }
    public partial struct AsyncPredictionTask_i { private IntPtr self; }
    public partial struct AsyncTimeEstimationTask_i { private IntPtr self; }
    public partial struct AsyncTLForecastSeriesColumnInfoTask_i { private IntPtr self; }
    public partial struct AsyncTLForecastSeriesItemTask_i { private IntPtr self; }
    public partial struct DataAnalyzerProject_i { private IntPtr self; }
    public partial struct DataAnalyzerProjectAsync_i { private IntPtr self; }
    public partial struct ExportableDataSet_i { private IntPtr self; }
    public partial struct AsyncExportableDataSet_i { private IntPtr self; }
    public partial struct DataSet_i { private IntPtr self; }
    public partial struct MuxDataSet_i { private IntPtr self; }
    public partial struct DataSetTablePredict_i { private IntPtr self; }
    public partial struct DataSetTable_i { private IntPtr self; }
    public partial struct LearningModel_i { private IntPtr self; }
    public partial struct LearningModelClassify_i { private IntPtr self; }
    public partial struct LearningModelRegression_i { private IntPtr self; }
    public partial struct LearningModelTimeRegression_i { private IntPtr self; }
    public partial struct ModelEvaluationResult_i { private IntPtr self; }
    public partial struct ModelEvaluationResultClassify_i { private IntPtr self; }
    public partial struct ModelEvaluationResultWithLiftGraphPlot_i { private IntPtr self; }
    public partial struct ModelEvaluationResultMultiClassify_i { private IntPtr self; }
    public partial struct ModelEvaluationResultRegression_i { private IntPtr self; }
    public partial struct ModelEvaluationResultTimeRegression_i { private IntPtr self; }
    public partial struct ModelEvaluationResultWithGraphPlots_i { private IntPtr self; }
    public partial struct ModelComparationResult_i { private IntPtr self; }
    public partial struct AnalysisResult_i { private IntPtr self; }
    public partial struct AnalysisComparationResult_i { private IntPtr self; }
    public partial struct ProcessInfo_i { private IntPtr self; }
    public partial struct ProcessInfoMap_i { private IntPtr self; }
    public partial struct Notification_i { private IntPtr self; }
    public partial struct MessageNotification_i { private IntPtr self; }
    public partial struct KeyValueNotification_i { private IntPtr self; }
    public partial struct ProgressNotification_i { private IntPtr self; }
    public partial struct StateNotification_i { private IntPtr self; }
    public partial struct NotificationListener_i { private IntPtr self; }
    public partial struct MsgParam_i { private IntPtr self; }
    public partial struct PluginControl_i { private IntPtr self; }
    public partial struct PluginControlList_i { private IntPtr self; }
    public partial struct PluginComboBox_i { private IntPtr self; }
    public partial struct PluginTextBlock_i { private IntPtr self; }
    public partial struct PluginTextBox_i { private IntPtr self; }
    public partial struct PluginRadioButton_i { private IntPtr self; }
    public partial struct PluginGrid_i { private IntPtr self; }
    public partial struct ProcessHorizontalJoinSetting_i { private IntPtr self; }
    public partial struct WizardStepPage_i { private IntPtr self; }
    public partial struct WzpProcessorStep_i { private IntPtr self; }
    public partial struct WzpDataPatternSelect_i { private IntPtr self; }
    public partial struct WzpFileSelect_i { private IntPtr self; }
    public partial struct WzpColumnSelect_i { private IntPtr self; }
    public partial struct WzpTimeUnitSelect_i { private IntPtr self; }
    public partial struct WzpInputValue_i { private IntPtr self; }
    public partial struct WzpDataPreview_i { private IntPtr self; }
    public partial struct WzpDataJoin_i { private IntPtr self; }
    public partial struct CoreString_i { private IntPtr self; }
    public partial struct PathString_i { private IntPtr self; }
    public partial struct CoreStringImmutableList_i { private IntPtr self; }
    public partial struct CoreStringList_i { private IntPtr self; }
    public partial struct PathStringImmutableList_i { private IntPtr self; }
    public partial struct PathStringList_i { private IntPtr self; }
    public partial struct ErrorInfo_i { private IntPtr self; }
    public partial struct Column_i { private IntPtr self; }
}
