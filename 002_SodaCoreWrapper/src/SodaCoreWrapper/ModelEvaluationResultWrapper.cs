/*
 * Base for model evaluation results; the typed constructor wraps a plain result, and the untyped
 * protected one lets subclasses pass their own interface pointer.
 */
namespace SodaCoreWrapper
{
    /// <summary>学習モデルの評価結果の基底です。</summary>
    public partial class ModelEvaluationResultWrapper : SodaIFWrapper
    {
        internal unsafe ModelEvaluationResultWrapper(sodacore.ModelEvaluationResult_i* pIF)
            : base(pIF)
        {
        }

        private protected unsafe ModelEvaluationResultWrapper(void* pIF)
            : base(pIF)
        {
        }
    }
}
