/*
 * Backs the wizard page where the user picks between a template tab and a custom tab for creating
 * a dataset. TabSetting builds both tab views with their own view models and then restores the tab
 * that matches the mode saved in SettingManager. Setting SelectedTabIndex saves the chosen mode
 * and sends a tracking event, so the same tab is reselected the next time TabSetting runs.
 * GoTemplateNextEvent and GoCustomNextEvent must be assigned before TabSetting is called, because
 * it copies their current delegate values into the child view models. The help command opens a
 * tutorial document from disk and shows an overlay error if that fails.
 */
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.Views.Overlay.Dataset;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace SodaGui.ViewModels.Overlay.Dataset
{
    public class DatasetCreateTypeSelectViewModel : DatasetWizardPageViewModelBase
    {
        #region フィールド
        private FrameworkElement templateContent;
        private FrameworkElement customContent;
        private int selectedTabIndex;
        private bool isHelpPopupDisplay;
        #endregion

        #region コンストラクタ
        public DatasetCreateTypeSelectViewModel()
        {
            HelpCustomModeCmd = new SimpleCommand(OnHelpCustomMode);
            TabLoadedCmd = new SimpleCommand(OnTabLoadedCmd);
        }
        #endregion

        #region プロパティ
        public FrameworkElement TemplateContent
        {
            get { return templateContent; }
            set { SetProperty(ref templateContent, value); }
        }
        public FrameworkElement CustomContent
        {
            get { return customContent; }
            set { SetProperty(ref customContent, value); }
        }
        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set 
            { 
                // The switch below runs on every assignment, even when the value has not changed,
                // because the result of SetProperty is not checked. So each assignment logs a tab
                // event again.
                SetProperty(ref selectedTabIndex, value);
                switch(value)
                {
                    case 0:
                        SettingManager.SelectedDatasetCreateMode = SelectedDatasetCreateMode.Template;
                        var templateName = string.Empty;
                        // This cast needs TemplateContent to have been built by TabSetting first.
                        // With a null TemplateContent, or a DataContext of another type, selecting
                        // index 0 throws.
                        templateName = ((TemplateTabViewModel)TemplateContent.DataContext).SelectTemplate.Name;
                        LogSendManager.SetLogElement(LogKeyName.TemplateID, templateName);
                        LogSendManager.TrackEvent("TemplateTabSelect");
                        break;
                    case 1:
                        SettingManager.SelectedDatasetCreateMode = SelectedDatasetCreateMode.Custom;
                        // Setting this flag stops OnTabLoadedCmd from opening the help popup
                        // later.
                        SettingManager.IsSelectCustomTab = true;
                        // Clears the template ID in the log context, because the custom mode has
                        // no template.
                        LogSendManager.SetLogElement(LogKeyName.TemplateID, "");
                        LogSendManager.TrackEvent("CustomTabSelect");
                        break;
                    // Any index other than 0 or 1 falls back to Template mode and logs no event.
                    default:
                        SettingManager.SelectedDatasetCreateMode = SelectedDatasetCreateMode.Template;
                        break;
                }
            }
        }
        public bool IsHelpPopupDisplay
        {
            get { return isHelpPopupDisplay; }
            set { SetProperty(ref isHelpPopupDisplay, value); }
        }

        public Action GoBackEvent { get; set; }

        public Action<TemplateItem> GoTemplateNextEvent { get; set; }

        public Action GoCustomNextEvent { get; set; }
        #endregion

        #region コマンド
        public System.Windows.Input.ICommand HelpCustomModeCmd { get; set; }
        public System.Windows.Input.ICommand TabLoadedCmd { get; set; }
        #endregion

        #region パブリック メソッド
        public void TabSetting()
        {
            // These locals hide the fields of the same names. The values are stored through the
            // properties so that change notification is raised.
            var customContent = new CustomTabView();
            var customContentVm = new CustomTabViewModel();
            customContent.DataContext = customContentVm;
            this.CustomContent = customContent;

            // Copies the delegate as it is now. Handlers added to GoCustomNextEvent after this
            // line are not seen by the child.
            customContentVm.GoCustomNextEvent = GoCustomNextEvent;

            var templateContent = new TemplateTabView();
            var templateContentVm = new TemplateTabViewModel();
            templateContentVm.GoTemplateNextEvent = GoTemplateNextEvent;
            templateContent.DataContext = templateContentVm;
            this.TemplateContent = templateContent;

            // Restores the saved mode by setting SelectedTabIndex. That runs the setter's side
            // effects again, such as logging, and saves the same mode back. Any unknown mode
            // selects the template tab.
            switch (SettingManager.SelectedDatasetCreateMode)
            {
                case SelectedDatasetCreateMode.Template:
                    SelectedTabIndex = 0;
                    break;
                case SelectedDatasetCreateMode.Custom:
                    SelectedTabIndex = 1;
                    break;
                default:
                    SelectedTabIndex = 0;
                    break;
            }
        }
        #endregion

        #region プライベート メソッド
        private void OnHelpCustomMode(object parameter)
        {
            LogSendManager.TrackEvent("OnHelpCustomMode");
            var dir = FileUtility.GetTutorialDocPath(false);
            // The document name comes from a resource string and is joined to the tutorial folder
            // path.
            var filePath = Path.Combine(dir, Properties.Resources.IDS_DatasetCreateTypeSelect_HelpCustomPopup_LinkURL);
            try
            {
                Process.Start(filePath);
            }
            catch
            {
                // Any exception from starting the process shows a generic "file open failed"
                // overlay message. The exception details are dropped.
                Utility.MsgBoxPresenter.ShowOverlayMessageBox(
                "IDS_ErrorMsg_FileOpenFailed", null, Properties.Resources.IDS_ErrorMsg_FileOpenFailed,
                null, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);
            }
        }
        private void OnTabLoadedCmd(object parameter)
        {
            // The help popup appears only when dataset-create mode is on and the custom tab has
            // not been selected yet. Setting IsSelectCustomTab right away makes it a one-time
            // display.
            if (SettingManager.IsUseDataSetCreateMode)
            {
                if (!SettingManager.IsSelectCustomTab)
                {
                    IsHelpPopupDisplay = true;
                    SettingManager.IsSelectCustomTab = true;
                    SettingManager.IsUseDataSetCreateMode = true;
                }
            }
        }
        #endregion
    }
}
