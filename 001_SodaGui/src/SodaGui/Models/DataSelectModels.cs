/*
 * Small option enums for data selection: which data file is chosen, how evaluation data is
 * supplied, whether one or two files are used, the feature-selection and lag-feature modes, and
 * single or double column selection.
 */
namespace SodaGui.Models
{
    public enum DataselectSelectFileType
    {
        TrainingData,
        EvaluationData,
        Default,
    }

    public enum DatasetAnothorFileSelectType
    {
        Evaluation,
        Prediction,
        SameProcess,
    }

    public enum EvaluationFileSelectType
    {
        File,
        ItemRange,
        LearningData,
    }

    public enum FileSelectCount
    {
        Single,
        Double,
    }

    public enum SelectEvaluationFileType
    {
        Extract,
        AnotherFile,
        ItemRange,
    }

    public enum SelectExecFeatureSelectType
    {
        AutoSelect,
        AllItemAdd,
    }

    public enum LagFeatureSelectType
    {
        Auto,
        Individual,
    }

    public enum TemplateColumnSelectableMode
    {
        Single,
        Double,
    }
}
