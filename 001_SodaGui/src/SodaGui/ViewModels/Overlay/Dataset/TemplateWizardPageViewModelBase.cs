/*
 * Base for wizard page view models: it owns the DataSet, the Next and Back commands, and the title
 * and description a page shows. Next shows a wait spinner on the second overlay layer, pauses
 * briefly and raises GoNextEvent. LoadPage closes that same layer, so a page loaded after Next
 * removes the spinner. Back raises GoBackEvent directly.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;

using System.Windows;
using System.Threading;
using SodaGui.Views.Overlay;
using SodaCoreWrapper;

using SodaGui.Models;

using SodaGui.Models.Overlay.Dataset.Template;

namespace SodaGui.ViewModels.Overlay.Dataset
{
    public class TemplateWizardPageViewModelBase : SharedPropertyBase
    {
        private string title;
        private bool isOperation;
        private string description;

        public TemplateWizardPageViewModelBase(Models.DataSet dt)
        {
            this.NextCommand = new SimpleCommand(OnNext);
            this.BackCommand = new SimpleCommand(OnBack);
            this.Dataset = dt;
            this.BaseModel = new TemplateWizardPageBaseModel();
        }

        public TemplateWizardPageBaseModel BaseModel { get; private set; }
        public ICommand NextCommand { get; private set; }
        public ICommand BackCommand { get; private set; }
        public Action<object> GoNextEvent { get; set; }
        public Action<object> GoBackEvent { get; set; }
        /// <summary>
        /// Set by the constructor; derived pages write their column choices into it.
        /// </summary>
        public Models.DataSet Dataset { get; set; }
        public bool IsOperation
        {
            get { return this.isOperation; }
            set { this.SetProperty(ref isOperation, value); }
        }
        public string Title
        {
            get { return this.title; }
            protected set { this.SetProperty(ref this.title, value); }
        }
        public string Description
        {
            get { return this.description; }
            protected set { this.SetProperty(ref this.description, value); }
        }
        public virtual void LoadPage(object obj)
        {
            OverlayOnOverlayViewModel.Instance.CloseOverlay();
        }

        /// <summary>
        /// Does nothing by default; pages override it to refresh their state when the user comes
        /// back to them.
        /// </summary>
        public virtual void ReturnLoadPage(object obj)
        {
        }

        /// <summary>
        /// Closes each of the four overlay layers that is currently shown, checking each one first
        /// so a hidden layer is not closed again.
        /// </summary>
        protected void CloseAllView()
        {
            if (OverlayViewModel.Instance.GetIsDispOverlay())
            {
                OverlayViewModel.Instance.CloseOverlay();
            }
            if (OverlayOnOverlayViewModel.Instance.GetIsDispOverlay())
            {
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
            }
            if (OverlayOnThirdOverlayViewModel.Instance.GetIsDispOverlay())
            {
                OverlayOnThirdOverlayViewModel.Instance.CloseOverlay();
            }
            if (OverlayOnFourthOverlayViewModel.Instance.GetIsDispOverlay())
            {
                OverlayOnFourthOverlayViewModel.Instance.CloseOverlay();
            }
        }
        /// <summary>
        /// async void lets this serve as a command handler; the 300 ms sleep runs on a thread-pool
        /// thread, so the UI thread stays free to draw the spinner before GoNextEvent runs.
        /// </summary>
        protected virtual async void OnNext(object parameter)
        {
            LogSendManager.TrackEvent("Next");
            var waitWindow = OverlayOnOverlayViewModel.Instance;
            var winWaitSpinner = new Views.Overlay.WaitSpinnerView();
            var ViewModel = new WaitSpinnerViewModel();

            ViewModel.Title = Properties.Resources.IDS_Processing_Msg;
            waitWindow.ShowOverlay(winWaitSpinner, ViewModel, VerticalAlignment.Center, HorizontalAlignment.Center);
            await Task.Run(() =>
            {
                System.Threading.Thread.Sleep(300);
            });
            GoNextEvent?.Invoke(parameter);
        }

        private void OnBack(object parameter)
        {
            GoBackEvent?.Invoke(parameter);
        }
    }
}
