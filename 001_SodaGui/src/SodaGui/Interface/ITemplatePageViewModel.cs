/*
 * Hands a wizard step page wrapper to a view model and returns a success flag.
 */
using SodaCoreWrapper;

namespace SodaGui.Interface
{
    public interface ITemplatePageViewModel
    {
        bool SetWrapperPage(WizardStepPageWrapper stepPageWrap);
    }
}
