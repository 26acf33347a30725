/*
 * Runs the dataset creation wizard as a stack of pages, where the top entry is the view shown
 * through CurrentView. Each Push method builds a view and its view model, connects the page's
 * back, complete and create-model events to this class, and pushes them. Going back pops one page,
 * and an empty stack closes the whole overlay. Completion and model creation from any page are
 * forwarded to this class's CompleteEvent and CreateModelEvent. If building a page throws, the
 * page is not pushed; an error box is shown, and pressing OK closes the overlay.
 */
using SodaGui.Models;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using SodaGui.Views.Overlay.Custom;
using SodaGui.Views.Overlay.Dataset;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset
{
    public class DatasetWizardViewModel : SharedPropertyBase
    {
        /// <summary>
        /// The top of the stack is the page on screen. Pages below it are kept so that going back
        /// restores them.
        /// </summary>
        private Stack<PageData> pageStack = new Stack<PageData>();
        public ICommand DefaultCloseCommand { get; private set; }

        public List<string> DatasetNameList { get; private set; }

        /// <summary>
        /// Returns null when no page has been pushed, for example when building the first page
        /// failed.
        /// </summary>
        public FrameworkElement CurrentView
        {
            get
            {
                if (pageStack.Count == 0)
                {
                    return null;
                }

                return pageStack.Peek().View;
            }
        }

        public Project CurrentProject { get; private set; }

        public event Action<DataSet> CompleteEvent;
        public event Action<DataSet> CreateModelEvent;

        /// <summary>
        /// A new dataset starts directly on the custom wizard page.
        /// </summary>
        public DatasetWizardViewModel(Project proj, List<string> datasetNameList)
        {
            CurrentProject = proj;

            DatasetNameList = datasetNameList;

            PushCustomWizardPage();
        }

        /// <summary>
        /// The copy path starts the custom wizard filled in from srcDataset.
        /// </summary>
        public DatasetWizardViewModel(Project proj, DataSet srcDataset, List<string> datasetNameList)
        {
            CurrentProject = proj;

            DatasetNameList = datasetNameList;

            PushCopyCustomWizardPage(srcDataset);
        }

        /// <summary>
        /// Sets the binding context before pushing the page. It then logs a page view under the
        /// view's Name and raises a CurrentView change so that the bound view switches to the new
        /// page.
        /// </summary>
        private void PushPage(FrameworkElement view, DatasetWizardPageViewModelBase viewModel)
        {
            view.DataContext = viewModel;

            var pageData = new PageData(view, viewModel);
            pageStack.Push(pageData);
            SodaGui.Models.LogSendManager.TrackPageView(view.Name);
            NotifyPropertyChanged("CurrentView");
        }

        /// <summary>
        /// With two pages, popping returns to the first page and logs "Return". With one page,
        /// popping leaves the stack empty and closes the overlay instead. An already empty stack
        /// also closes the overlay.
        /// </summary>
        private void PopPage()
        {
            if (pageStack.Count == 0)
            {
                OverlayViewModel.Instance.CloseOverlay();
                return;
            }

            pageStack.Pop();

            if (pageStack.Count == 0)
            {
                OverlayViewModel.Instance.CloseOverlay();
                return;
            }
            LogSendManager.TrackEvent("Return");
            SodaGui.Models.LogSendManager.TrackPageView(CurrentView.Name);
            NotifyPropertyChanged("CurrentView");
        }

        private void PushCreateTypeSelectPage()
        {
            try
            {
                var createTypeSelectV = new DatasetCreateTypeSelectView();
                var createTypeSelectVM = new DatasetCreateTypeSelectViewModel();
                // The handlers are attached before TabSetting because TabSetting copies these
                // delegates into the tab view models.
                createTypeSelectVM.GoTemplateNextEvent += PushrTemplateWizardPage;
                createTypeSelectVM.GoCustomNextEvent += PushCustomWizardPage;
                createTypeSelectVM.TabSetting();
                PushPage(createTypeSelectV, createTypeSelectVM);
            }
            catch (Exception ex)
            {
                var message = Properties.Resources.IDS_CommonError;
                Utility.MsgBoxPresenter.ShowOverlayMessageBox(
                "IDS_CommonError", null, message,
                (state, param) =>
                {
                    OverlayViewModel.Instance.CloseOverlay();
                },
                MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);
                Logger.Error($"[Error] DatasetWizardViewModel PushCreateTypeSelectPage Error='{ex.Message}'");
            }
        }

        private void PushrTemplateWizardPage(TemplateItem item)
        {
            try
            {
                SodaGui.Models.LogSendManager.TrackEvent("PushrTemplateWizard");
                var tmplTrainDataDefV = new TemplateWizardView();
                // The template wizard receives the selected template item, the project and the
                // existing dataset names.
                var tmplTrainDataDefVM = new TemplateWizardViewModel(CurrentProject, item, DatasetNameList);
                tmplTrainDataDefVM.CompleteEvent += DatasetCreateComplete;
                tmplTrainDataDefVM.CreateModelEvent += CreateModel;
                // Back on the template wizard pops just that page, which shows the page underneath
                // again.
                tmplTrainDataDefVM.BackDatasetPageEvent += BackTopPage;
                PushPage(tmplTrainDataDefV, tmplTrainDataDefVM);
            }
            catch (Exception ex)
            {
                var message = Properties.Resources.IDS_CommonError;
                Utility.MsgBoxPresenter.ShowOverlayMessageBox(
                "IDS_CommonError", null, message,
                (state, param) =>
                {
                    OverlayViewModel.Instance.CloseOverlay();
                },
                MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);
                Logger.Error($"[Error] DatasetWizardViewModel PushrTemplateWizardPage Error='{ex.Message}'");
            }
        }

        private void PushCustomWizardPage()
        {
            try
            {
                SodaGui.Models.LogSendManager.TrackEvent("PushCustomWizardPage");
                var customWizardPageView = new CustomWizardView();
                var customWizardVM = new SodaGui.ViewModels.Overlay.Custom.CustomWizardViewModel(CurrentProject, DatasetNameList);
                // From the custom wizard, this event pushes a template wizard page on top of the
                // custom page.
                customWizardVM.goTimelineDataConvertNextEvent += PushrTemplateWizardPage;
                customWizardVM.BackDatasetCreatePageEvent += BackTopPage;
                customWizardVM.CompleteEvent += DatasetCreateComplete;
                customWizardVM.CreateModelEvent += CreateModel;
                // Load runs before PushPage, so an exception in Load leaves the stack unchanged
                // and goes to the error box.
                customWizardVM.Load();
                PushPage(customWizardPageView, customWizardVM);
            }
            catch (Exception ex)
            {
                var message = Properties.Resources.IDS_CommonError;
                Utility.MsgBoxPresenter.ShowOverlayMessageBox(
                "IDS_CommonError", null, message,
                (state, param) =>
                {
                    OverlayViewModel.Instance.CloseOverlay();
                },
                MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);
                Logger.Error($"[Error] DatasetWizardViewModel PushCustomWizardPage Error='{ex.Message}'");
            }
        }

        private void PushCopyCustomWizardPage(DataSet srcDt)
        {
            try
            {
                SodaGui.Models.LogSendManager.TrackEvent("PushCopyCustomWizardPage");
                var customWizardPageView = new CustomWizardView();
                var customWizardVM = new SodaGui.ViewModels.Overlay.Custom.CustomWizardViewModel(CurrentProject, DatasetNameList);
                customWizardVM.BackDatasetCreatePageEvent += BackTopPage;
                customWizardVM.CompleteEvent += DatasetCreateComplete;
                customWizardVM.CreateModelEvent += CreateModel;
                // Unlike PushCustomWizardPage, this path does not subscribe
                // goTimelineDataConvertNextEvent. Its data comes from srcDt through CopyDataLoad.
                customWizardVM.CopyDataLoad(srcDt);
                PushPage(customWizardPageView, customWizardVM);
            }
            catch (Exception ex)
            {
                var message = Properties.Resources.IDS_CommonError;
                Utility.MsgBoxPresenter.ShowOverlayMessageBox(
                "IDS_CommonError", null, message,
                (state, param) =>
                {
                    OverlayViewModel.Instance.CloseOverlay();
                },
                MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);
                Logger.Error($"[Error] DatasetWizardViewModel PushCustomWizardPage Error='{ex.Message}'");
            }
        }

        private void DatasetCreateComplete(DataSet dt)
        {
            // With no subscriber, nothing happens.
            CompleteEvent?.Invoke(dt);
        }

        private void CreateModel(DataSet dt)
        {
            CreateModelEvent?.Invoke(dt);
        }

        private void BackTopPage()
        {
            // Pops only the top page. If that empties the stack, PopPage closes the overlay.
            PopPage();
        }
    }
}
