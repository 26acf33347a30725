/*
 * Gives the project a factory for the context that computes statistics over training data.
 */
namespace SodaCoreWrapper
{
    public partial class DataAnalyzerProjectWrapper
    {
        /// <summary>学習データの統計を計算する設定を作ります。</summary>
        public unsafe CalcStatCtxWrapper CreateCalcStatContext()
        {
            return new CalcStatCtxWrapper(Project->CreateCalcStatContext());
        }
    }
}
