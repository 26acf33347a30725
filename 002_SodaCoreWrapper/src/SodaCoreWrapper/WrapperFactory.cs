/*
 * Turns a native model-evaluation result, held in a SodaIFPtr smart pointer, into a managed
 * wrapper for one result interface. Each TryWrap method queries the raw pointer in the smart
 * pointer's p field for its interface, then either returns null or builds the matching wrapper,
 * typed as the shared ModelEvaluationResultWrapper base. The methods share no state, so when an
 * object implements several interfaces, the wrapper a caller gets depends only on the order in
 * which it tries them.
 */
namespace SodaCoreWrapper
{
    /// <summary>
    /// 評価結果のポインタを、エンジンオブジェクトが実装する最も具体的なインタフェースのラッパーにします
    /// (C++/CLI の TryWrap&lt;T&gt; テンプレートの 6 つの実体)。実装していなければ null です。
    /// </summary>
    internal static unsafe class WrapperFactory
    {
        internal static ModelEvaluationResultWrapper TryWrapWithLiftGraphPlot(sodacore.SodaIFPtr<sodacore.ModelEvaluationResult_i>* sp)
        {
            // sp is dereferenced without a check, so it must point to a live SodaIFPtr, and only
            // its p member reaches QueryInterface.
            var p = sodacore.Native.QueryInterface<sodacore.ModelEvaluationResultWithLiftGraphPlot_i>(sp->p);
            // A null answer means the object lacks this interface, and returning null rather than
            // throwing lets a caller fall through to the next TryWrap method.
            return p == null ? null : new ModelEvaluationResultWithLiftGraphPlotWrapper(p);
        }

        internal static ModelEvaluationResultWrapper TryWrapWithGraphPlots(sodacore.SodaIFPtr<sodacore.ModelEvaluationResult_i>* sp)
        {
            var p = sodacore.Native.QueryInterface<sodacore.ModelEvaluationResultWithGraphPlots_i>(sp->p);
            return p == null ? null : new ModelEvaluationResultWithGraphPlotsWrapper(p);
        }

        internal static ModelEvaluationResultWrapper TryWrapClassify(sodacore.SodaIFPtr<sodacore.ModelEvaluationResult_i>* sp)
        {
            var p = sodacore.Native.QueryInterface<sodacore.ModelEvaluationResultClassify_i>(sp->p);
            return p == null ? null : new ModelEvaluationResultClassifyWrapper(p);
        }

        internal static ModelEvaluationResultWrapper TryWrapMultiClassify(sodacore.SodaIFPtr<sodacore.ModelEvaluationResult_i>* sp)
        {
            var p = sodacore.Native.QueryInterface<sodacore.ModelEvaluationResultMultiClassify_i>(sp->p);
            return p == null ? null : new ModelEvaluationResultMultiClassifyWrapper(p);
        }

        internal static ModelEvaluationResultWrapper TryWrapRegression(sodacore.SodaIFPtr<sodacore.ModelEvaluationResult_i>* sp)
        {
            var p = sodacore.Native.QueryInterface<sodacore.ModelEvaluationResultRegression_i>(sp->p);
            return p == null ? null : new ModelEvaluationResultRegressionWrapper(p);
        }

        internal static ModelEvaluationResultWrapper TryWrapTimeRegression(sodacore.SodaIFPtr<sodacore.ModelEvaluationResult_i>* sp)
        {
            var p = sodacore.Native.QueryInterface<sodacore.ModelEvaluationResultTimeRegression_i>(sp->p);
            return p == null ? null : new ModelEvaluationResultTimeRegressionWrapper(p);
        }
    }
}
