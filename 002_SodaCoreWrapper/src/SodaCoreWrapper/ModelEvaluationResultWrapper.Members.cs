/*
 * Turns a native evaluation-result pointer into the most specific managed wrapper and exposes the
 * model level. Comparison results are checked first, then each typed result kind.
 */
namespace SodaCoreWrapper
{
    public partial class ModelEvaluationResultWrapper
    {
        /// <summary>モデルの良さ (1 低い 〜 5 高い)。</summary>
        public unsafe int GetModelLevel()
        {
            return IF<sodacore.ModelEvaluationResult_i>()->GetModelLevel();
        }

        /// <summary>評価結果のポインタを、結果の種類のラッパーにします (比較結果, 2 値分類, 多値分類, 回帰, 時系列回帰)。null なら null。</summary>
        internal static unsafe ModelEvaluationResultWrapper Wrap(sodacore.ModelEvaluationResult_i* p)
        {
            if (p == null)
            {
                return null;
            }
            var c = sodacore.Native.QueryInterface<sodacore.ModelComparationResult_i>(p);
            if (c != null)
            {
                // The comparison wrapper is built on the queried pointer c, so the original p is
                // released.
                sodacore.Native.Release(p);
                return new ModelComparationResultWrapper(c);
            }
            sodacore.SodaIFPtr<sodacore.ModelEvaluationResult_i> h;
            h.p = p;
            // The first non-null try wins, so reordering the chain changes which wrapper a result
            // gets.
            var w = WrapperFactory.TryWrapWithLiftGraphPlot(&h) ?? WrapperFactory.TryWrapWithGraphPlots(&h) ?? WrapperFactory.TryWrapClassify(&h)
                ?? WrapperFactory.TryWrapMultiClassify(&h) ?? WrapperFactory.TryWrapRegression(&h) ?? WrapperFactory.TryWrapTimeRegression(&h);
            if (w == null)
            {
                // With no typed match, p goes to the base wrapper unreleased; p is released only
                // when a typed wrapper was built.
                return new ModelEvaluationResultWrapper(p);
            }
            sodacore.Native.Release(p);
            return w;
        }
    }
}
