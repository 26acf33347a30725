namespace SodaCoreWrapper
{
    /// <summary>エンジンの分析プロジェクト (データ, 学習, 評価, 予測の入口) です。</summary>
    public class DataAnalyzerProjectWrapper : SodaIFWrapper
    {
        internal unsafe DataAnalyzerProjectWrapper(sodacore.DataAnalyzerProject_i* pIF)
            : base(pIF)
        {
        }

        private protected unsafe DataAnalyzerProjectWrapper(void* pIF)
            : base(pIF)
        {
        }
    }
}
