/*
 * Pairs a page view with its wizard page view model, so both can be held and handed around as one
 * read-only unit.
 */
using System.Windows;

namespace SodaGui.ViewModels.Overlay.Dataset
{
    public class TemplatePageData
    {
        public TemplatePageData(FrameworkElement view, TemplateWizardPageViewModelBase viewModel) 
        {
            this.View = view;
            this.ViewModel = viewModel;
        }
        public FrameworkElement View { get; private set; }
        public TemplateWizardPageViewModelBase ViewModel { get; private set; }
    }
}
