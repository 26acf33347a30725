namespace SodaCoreWrapper
{
    /// <summary>学習データとモデルについてのアドバイスです。</summary>
    public class AdviceResultWrapper : SodaIFWrapper
    {
        internal unsafe AdviceResultWrapper(sodacore.AdviceResult_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>点数 (0〜100, 高いほど問題が少ない)。</summary>
        public unsafe double GetScore()
        {
            return IF<sodacore.AdviceResult_i>()->GetScore();
        }
    }
}
