using SodaGui.Converter;
using SodaGui.Attributes;
using SodaGui.Properties;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// アドバイスの利用評価
    /// </summary>
    public enum AdviceEvaluation
    {
        NONE,       // 何もしていない
        USEFUL,     // 役に立つ(good)
        USELESS,    // 役に立たない(bad)
    }
}
