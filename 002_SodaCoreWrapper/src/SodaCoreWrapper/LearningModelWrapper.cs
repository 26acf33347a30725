/*
 * Base wrapper for learned models; the typed constructor serves Wrap's fallback case, and the
 * untyped protected one lets subclasses pass their own interface pointer.
 */
namespace SodaCoreWrapper
{
    /// <summary>学習済みモデルの基底です。</summary>
    public partial class LearningModelWrapper : SodaIFWrapper
    {
        internal unsafe LearningModelWrapper(sodacore.LearningModel_i* pIF)
            : base(pIF)
        {
        }

        private protected unsafe LearningModelWrapper(void* pIF)
            : base(pIF)
        {
        }
    }
}
