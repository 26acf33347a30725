/*
 * The choice of data for re-training and the phases of the training wizard. DataCombine is
 * declared after Training.
 */
namespace SodaGui.Models
{
    public enum UpdateTrainingFileSelectType
    {
        NewLearningDataOnly,        // 追加学習データから再学習
        UseOldLearnDataData,      // 前回学習から利用した学習データだけから再学習
    }

    public enum TrainingWizardPhase
    {
        InputFile,
        Setting,
        Training,
        DataCombine,
        Complete,
    }
}
