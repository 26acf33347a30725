/*
 * Declares the wizard page base class. It has a typed constructor and a void* constructor, so page
 * subclasses can pass their own interface pointers to the shared base.
 */
namespace SodaCoreWrapper
{
    /// <summary>テンプレートウィザードのページの基底です。</summary>
    public partial class WizardStepPageWrapper : SodaIFWrapper
    {
        internal unsafe WizardStepPageWrapper(sodacore.WizardStepPage_i* pIF)
            : base(pIF)
        {
        }

        private protected unsafe WizardStepPageWrapper(void* pIF)
            : base(pIF)
        {
        }
    }
}
