/*
 * Base wrapper for a native analysis result; the void-pointer constructor lets derived wrappers
 * pass other interface pointer types.
 */
namespace SodaCoreWrapper
{
    /// <summary>影響度分析の結果です。</summary>
    public partial class AnalysisResultWrapper : SodaIFWrapper
    {
        internal unsafe AnalysisResultWrapper(sodacore.AnalysisResult_i* pIF)
            : base(pIF)
        {
        }

        private protected unsafe AnalysisResultWrapper(void* pIF)
            : base(pIF)
        {
        }
    }
}
