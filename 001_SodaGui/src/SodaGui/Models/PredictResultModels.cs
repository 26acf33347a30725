/*
 * Input restriction kinds, prediction period units and wizard phases. The period units run from
 * Year to Minute, followed by Default and Row.
 */
namespace SodaGui.Models
{
    public enum LimitType
    {
        None,
        FileName,   // 禁則文字を指定 整数・英文字以外
        Number,     // 整数が入力されるか 正の数のみ & 先頭に"0"は不可
        NumberAndSymbol,        // 整数・記号が入力されるか 正の数のみ & 先頭に"0"は不可
    }

    public enum PredPeriodUnit
    {
        Year,
        Month,
        Day,
        Hour,
        Minute,
        Default,
        Row
    }

    public enum PredictionWizardPhase
    {
        Input,
        Prediction,
        Save,
        Complete,
    }
}
