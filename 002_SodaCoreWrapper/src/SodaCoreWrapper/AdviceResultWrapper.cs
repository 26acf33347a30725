/*
 * Wraps a native advice-result interface and reads its score through the typed pointer that the
 * base class's IF accessor returns.
 */
namespace SodaCoreWrapper
{
    /// <summary>学習データとモデルについてのアドバイスです。</summary>
    public class AdviceResultWrapper : SodaIFWrapper
    {
        internal unsafe AdviceResultWrapper(sodacore.AdviceResult_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>点数 (0 直すところなし, 1 直すところが多い, 2 直すところが少しある)。</summary>
        public unsafe double GetScore()
        {
            return IF<sodacore.AdviceResult_i>()->GetScore();
        }
    }
}
