/*
 * Backs the settings overlay: license status, on/off toggles, help links, an update check and a
 * reset of the first-run guidance. The constructor reads SettingManager and the active license
 * info to build the status text and to set each toggle's paired On/Off flags. Each toggle command
 * runs an On handler, which turns the parameter into On or Off, logs an event and calls a Set
 * method. The Set method updates the flags and, for most toggles, SettingManager and sometimes the
 * registry. The update check runs as a chain of callbacks: OnAutoUpdateClick, OnDownload,
 * OnInstall, then RunInstall. The DstAppUrl, DstAppVersion and MsiFileName properties carry values
 * from one step to the next.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Win32;
using log4net;
using log4net.Core;
using Newtonsoft.Json;
using SodaGui.Constants;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Overlay.License;
using SodaGui.Views.Overlay;
using SodaGui.Views.Overlay.License;

using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Bases;
using SodaGui.Properties;
namespace SodaGui.ViewModels.Overlay
{
    public class SettingViewModel : SharedPropertyBase
    {
        /// <summary>
        /// Signature of the close callback that CancelCmd runs before the overlay is removed.
        /// </summary>
        public delegate void EventDelegae();
        private const string TargetXmlName = "SPackTarget.xml";
        /// <summary>
        /// Each toggle keeps an On flag and an Off flag that the Set methods always change
        /// together, so each pair has exactly one flag true once its Set method has run with On or
        /// Off.
        /// </summary>
        private bool isExpositoryOnChecked;
        private bool isExpositoryOffChecked;
        private bool isTooltipOnChecked;
        private bool isTooltipOffChecked;
        private string licenseExpirationDate;
        private string filter;
        private string updateText;

        private string dstAppUrl;
        private string dstAppVersion;

        private string msiFileName;
        /// <summary>
        /// Rebuilt by the Filter setter from the pattern parts of the file-dialog filter string.
        /// </summary>
        private List<string> supportExtension;
        private string url;
        /// <summary>
        /// Starts true and is set to false while a version check is running; only the "no update"
        /// result sets it back to true.
        /// </summary>
        private bool isUpdateNow;
        private bool isFailed;
        private bool isUsingInfoShareOnChecked;
        private bool isUsingInfoShareOffChecked;
        private bool isShowQuestionnaireOnChecked;
        private bool isShowQuestionnaireOffChecked;
        private bool isRemovePredictReasonCapOnChecked;
        private bool isRemovePredictReasonCapOffChecked;
        private bool isAutoUpdateOnChecked;
        private bool isAutoUpdateOffChecked;
        private string licenseID;

        public SettingViewModel()
        {
            // Runs the close callback first, then removes the overlay, and only then commits the
            // Expository and Tooltip choices to SettingManager. Those two toggles change only the
            // flags while the overlay is open, while the other toggles write through at once.
            CancelCmd = new SimpleCommand((p) => {
                CloseDelegete?.Invoke();
                OverlayViewModel.Instance.CloseOverlay();
                SettingManager.IsExpository = IsExpositoryOnChecked;
                SettingManager.IsTooltip = IsTooltipOnChecked;
            },null);

            Model = new SettingModel();

            ChangeExpositoryToggleCmd = new SimpleCommand(OnSelectExpository);
            ChangeTooltipToggleCmd = new SimpleCommand(OnSelectTooltip);

            ChangeAutoUpdateToggleCmd = new SimpleCommand(OnAutoUpdate);
            ChangeUsingInfoShareToggleCmd = new SimpleCommand(OnUsingInfoShare);
            ChangeShowQuestionnaireToggleCmd = new SimpleCommand(OnShowQuestionnaireSettingChanged);
            ChangeRemovePredictReasonCapToggleCmd = new SimpleCommand(OnRemovePredictReasonCapChanged);
            OpenUrlCmd = new SimpleCommand(OnOpenUrl);
            // Assigning through the property also fills supportExtension from the resource filter
            // string.
            Filter = Properties.Resources.IDS_OFD_XMLFilter;
            UpdateText = string.Empty;
            TutorialCmd = new SimpleCommand(OnTutorialClick);
            ManualCmd = new SimpleCommand(OnManualClick);
            SampleDataCmd = new SimpleCommand(OnSampleClick);
            AutoupdateCmd = new SimpleCommand(OnAutoUpdateClick);
            RedisplayCmd = new SimpleCommand(OnRedisplayClick);
            LicenseDeactivationCmd = new SimpleCommand(OnLicenseDeactivation);
            // Initial update state: ready to check, with no failure shown.
            IsUpdateNow = true;
            IsFailed = false;
            LicenseRegisterCmd = new SimpleCommand(OnExport);

            // Null when no license is in use; LicenseID then stays null and is passed as null to
            // the deactivation view model.
            FeatureInfo featureInfo = SettingManager.UsedFeatureInfo;
            if (featureInfo != null)
            {
                LicenseID = featureInfo.LicenseEid;
            }
            string resultText = string.Empty;
            // A missing license and a disabled license both show the same invalid-state text, and
            // the type switch below is skipped.
            if (featureInfo == null || featureInfo.IsEnabled == false)
            {
                resultText = Properties.Resources.IDS_Setting_LicenseStateInvalid;
            }
            else
            {
                // Normal licenses show a label chosen by level, and a level outside the three
                // listed ones leaves the text empty. Trial licenses show the trial label with the
                // end date, and any other type also leaves the text empty.
                switch (featureInfo.LicType)
                {
                    case SodaCoreWrapper.LicenseType.Normal:
                        switch (featureInfo.LicLevel)
                        {
                            case LicenseLevelType.PredictLicense:
                                resultText = Properties.Resources.IDS_Setting_LicenseTypePredict;
                                break;
                            case LicenseLevelType.Full1License:
                                resultText = Properties.Resources.IDS_Setting_LicenseTypeStandard;
                                break;
                            case LicenseLevelType.Full2License:
                                resultText = Properties.Resources.IDS_Setting_LicenseTypeStandardPlus;
                                break;
                            default:
                                break;
                        }
                        break;
                    case SodaCoreWrapper.LicenseType.Trial:
                        // The end date is formatted with a time-format pattern taken from
                        // resources, and then placed with the trial label into the state template.
                        string date = featureInfo.LicenseEndDate.ToString(Properties.Resources.IDS_Setting_LicenseStateTimeFormat);
                        resultText = string.Format(Properties.Resources.IDS_Setting_LicenseStateValue, Properties.Resources.IDS_Setting_LicenseTypeTrial, date);
                        break;
                    default:
                        break;
                }
            }
            LicenseExpirationDate = resultText;
            // Each toggle's flags are set to match the stored setting. The info-share and
            // auto-update Set methods also write SettingManager and the registry, so building this
            // view model rewrites those registry values with the stored setting.
            if (SettingManager.IsExpository)
            {
                SetExpositoryButton(Expository.On);
            }
            else
            {
                SetExpositoryButton(Expository.Off);
            }

            if (SettingManager.IsTooltip)
            {
                SetTooltipButton(Tooltip.On);
            }
            else
            {
                SetTooltipButton(Tooltip.Off);
            }

            if (SettingManager.IsUsingInfoShare)
            {
                SetUsingInfoShareButton(ToggleButton.On);
            }
            else
            {
                SetUsingInfoShareButton(ToggleButton.Off);
            }

            if (SettingManager.IsShowQuestionnaireSetting)
            {
                SetShowQuestionnaireSetting(ToggleButton.On);
            }
            else
            {
                SetShowQuestionnaireSetting(ToggleButton.Off);
            }

            if (SettingManager.IsPredictReasonCapRemoved)
            {
                SetPredictReasonCapRemoveSetting(ToggleButton.On);
            }
            else
            {
                SetPredictReasonCapRemoveSetting(ToggleButton.Off);
            }

            if (SettingManager.IsAutoUpdate)
            {
                SetAutoUpdateButton(ToggleButton.On);
            }
            else
            {
                SetAutoUpdateButton(ToggleButton.Off);
            }

            if (SettingManager.IsUsingInfoShare)
            {
                SetUsingInfoShareButton(ToggleButton.On);
            }
            else
            {
                SetUsingInfoShareButton(ToggleButton.Off);
            }
        }

        public ICommand CancelCmd { private set; get; }

        public ICommand ChangeExpositoryToggleCmd { private set; get; }
        public ICommand ChangeTooltipToggleCmd { private set; get; }
        public ICommand ChangeUsingInfoShareToggleCmd { private set; get; }
        public ICommand ChangeShowQuestionnaireToggleCmd { private set; get; }
        public ICommand ChangeRemovePredictReasonCapToggleCmd { private set; get; }
        public ICommand ChangeAutoUpdateToggleCmd { private set; get; }
        public SettingModel Model { private set; get; }
        public ICommand OpenUrlCmd { private set; get; }
        public ICommand LicenseRegisterCmd { private set; get; }
        public ICommand LicenseDeactivationCmd { private set; get; }
        public ICommand LicenseImportCmd { private set; get; }
        public ICommand TutorialCmd { private set; get; }
        public ICommand ManualCmd { private set; get; }
        public ICommand SampleDataCmd { private set; get; }
        public ICommand AutoupdateCmd { private set; get; }
        public ICommand RedisplayCmd { private set; get; }

        /// <summary>
        /// May be unset; CancelCmd calls it with a null-conditional invoke.
        /// </summary>
        public SettingViewModel.EventDelegae CloseDelegete { set; get; }
        public String LicenseExpirationDate
        {
            get { return licenseExpirationDate; }
            set { SetProperty(ref licenseExpirationDate, value); }
        }
        public String LicenseID
        {
            get { return licenseID; }
            set { SetProperty(ref licenseID, value); }
        }
        public bool IsExpositoryOnChecked
        {
            get { return isExpositoryOnChecked; }
            set { SetProperty(ref isExpositoryOnChecked, value); }
        }

        public bool IsExpositoryOffChecked
        {
            get { return isExpositoryOffChecked; }
            set { SetProperty(ref isExpositoryOffChecked, value); }
        }

        public bool IsTooltipOnChecked
        {
            get { return isTooltipOnChecked; }
            set { SetProperty(ref isTooltipOnChecked, value); }
        }

        public bool IsTooltipOffChecked
        {
            get { return isTooltipOffChecked; }
            set { SetProperty(ref isTooltipOffChecked, value); }
        }

        public bool IsUsingInfoShareOnChecked
        {
            get { return isUsingInfoShareOnChecked; }
            set { SetProperty(ref isUsingInfoShareOnChecked, value); }
        }

        public bool IsUsingInfoShareOffChecked
        {
            get { return isUsingInfoShareOffChecked; }
            set { SetProperty(ref isUsingInfoShareOffChecked, value); }
        }

        public bool IsShowQuestionnaireOnChecked
        {
            get { return isShowQuestionnaireOnChecked; }
            set { SetProperty(ref isShowQuestionnaireOnChecked, value); }
        }

        public bool IsShowQuestionnaireOffChecked
        {
            get { return isShowQuestionnaireOffChecked; }
            set { SetProperty(ref isShowQuestionnaireOffChecked, value); }
        }

        public bool IsRemovePredictReasonCapOnChecked
        {
            get { return isRemovePredictReasonCapOnChecked; }
            set { SetProperty(ref isRemovePredictReasonCapOnChecked, value); }
        }

        public bool IsRemovePredictReasonCapOffChecked
        {
            get { return isRemovePredictReasonCapOffChecked; }
            set { SetProperty(ref isRemovePredictReasonCapOffChecked, value); }
        }

        public bool IsAutoUpdateOnChecked
        {
            get { return isAutoUpdateOnChecked; }
            set { SetProperty(ref isAutoUpdateOnChecked, value); }
        }

        public bool IsAutoUpdateOffChecked
        {
            get { return isAutoUpdateOffChecked; }
            set { SetProperty(ref isAutoUpdateOffChecked, value); }
        }

        /// <summary>
        /// Read-only pass-through to Model, computed on each read.
        /// </summary>
        public string WorkSpacePath
        {
            get
            {
                return Model.WorkSpacePath;
            }
        }
        public string URL
        {
            get { return url; }
            set { SetProperty(ref url, value); }
        }

        public string Version
        {
            get
            {
                return Model.Version;
            }
        }

        public List<string> OpenSource
        {
            get
            {
                return Model.OpenSource;
            }
        }

        public string CopyRight
        {
            get
            {
                return Model.CopyRight;
            }
        }

        /// <summary>
        /// Setting the filter also recomputes supportExtension, so the extension list always
        /// matches the latest filter string.
        /// </summary>
        public string Filter
        {
            get { return filter; }
            set
            {
                SetProperty(ref filter, value);

                supportExtension = GetSupportExtension(filter);
            }
        }

        public string UpdateText
        {
            get { return updateText; }
            set { SetProperty(ref updateText, value); }
        }

        public string DstAppUrl
        {
            get { return dstAppUrl; }
            set { SetProperty(ref dstAppUrl, value); }
        }

        public string DstAppVersion
        {
            get { return dstAppVersion; }
            set { SetProperty(ref dstAppVersion, value); }
        }

        public string MsiFileName
        {
            get { return msiFileName; }
            set { SetProperty(ref msiFileName, value); }
        }

        public bool IsUpdateNow
        {
            get { return isUpdateNow; }
            set { SetProperty(ref isUpdateNow, value); }
        }

        /// <summary>
        /// Set to true when the version check fails or throws; nothing in this class sets it back
        /// to false after the constructor.
        /// </summary>
        public bool IsFailed
        {
            get { return isFailed; }
            set { SetProperty(ref isFailed, value); }
        }

        /// <summary>
        /// Evaluated on every read from SettingManager rather than cached, so it reflects the
        /// current license after registration or deactivation.
        /// </summary>
        public bool IsRegisterLicense 
        {
            get
            {
                return SettingManager.UsedFeatureInfo != null;
            }
        }

        /// <summary>
        /// Deactivation is offered only for a license that exists and is of the Normal type; Trial
        /// licenses are excluded.
        /// </summary>
        public bool IsDisActivationEnabled
        {
            get
            {
                return IsRegisterLicense && IsNormalLicenseRegister;
            }
        }

        public bool IsNormalLicenseRegister
        {
            get
            {
                bool isNormalLicense = false;
                if (SettingManager.UsedFeatureInfo != null)
                {
                    isNormalLicense = (SettingManager.UsedFeatureInfo.LicType == SodaCoreWrapper.LicenseType.Normal);
                }

                return isNormalLicense;
            }
        }

        /// <summary>
        /// True only for a Normal license at the Full2 level, for example false for a Full2 trial.
        /// </summary>
        public bool IsF2LicenseRegister
        {
            get
            {
                bool isNormalLicense = false;
                if (SettingManager.UsedFeatureInfo != null)
                {
                    isNormalLicense = (SettingManager.UsedFeatureInfo.LicLevel == LicenseLevelType.Full2License)
                        && (SettingManager.UsedFeatureInfo.LicType == SodaCoreWrapper.LicenseType.Normal);
                }

                return isNormalLicense;
            }
        }

        /// <summary>
        /// Any parameter that is not a boxed Expository value, including null, is treated as Off.
        /// </summary>
        private void OnSelectExpository(object parameter)
        {
            Expository ex = parameter is Expository ? (Expository)parameter : Expository.Off;

            SetExpositoryButton(ex);
        }

        /// <summary>
        /// Updates only the two flags; SettingManager receives the value when CancelCmd runs.
        /// Values other than On and Off leave both flags unchanged.
        /// </summary>
        private void SetExpositoryButton(Expository ex)
        {
            switch (ex)
            {
                case Expository.On:
                    IsExpositoryOnChecked = true;
                    IsExpositoryOffChecked = false;
                    break;
                case Expository.Off:
                    IsExpositoryOnChecked = false;
                    IsExpositoryOffChecked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Any parameter that is not a boxed Tooltip value, including null, is treated as Off.
        /// </summary>
        private void OnSelectTooltip(object parameter)
        {
            Tooltip tp = parameter is Tooltip ? (Tooltip)parameter : Tooltip.Off;

            SetTooltipButton(tp);
        }

        /// <summary>
        /// Like SetExpositoryButton, this changes only the flags, and CancelCmd later copies the On
        /// flag to SettingManager.IsTooltip.
        /// </summary>
        private void SetTooltipButton(Tooltip ex)
        {
            switch (ex)
            {
                case Tooltip.On:
                    IsTooltipOnChecked = true;
                    IsTooltipOffChecked = false;
                    break;
                case Tooltip.Off:
                    IsTooltipOnChecked = false;
                    IsTooltipOffChecked = true;
                    break;
                default:
                    break;
            }
        }




        /// <summary>
        /// Writes three places for one choice: the flag pair, SettingManager, and a registry DWORD
        /// of 1 for On or 0 for Off under the key named in resources.
        /// </summary>
        private void SetUsingInfoShareButton(ToggleButton tg)
        {
            switch (tg)
            {
                case ToggleButton.On:
                    IsUsingInfoShareOnChecked = true;
                    IsUsingInfoShareOffChecked = false;

                    SettingManager.IsUsingInfoShare = true;
                    FileUtility.WriteRegistry(Properties.Resources.IDS_Registry_Key_EnableTelemetry, 1, Microsoft.Win32.RegistryValueKind.DWord);
                    break;

                case ToggleButton.Off:
                    IsUsingInfoShareOnChecked = false;
                    IsUsingInfoShareOffChecked = true;

                    SettingManager.IsUsingInfoShare = false;
                    FileUtility.WriteRegistry(Properties.Resources.IDS_Registry_Key_EnableTelemetry, 0, Microsoft.Win32.RegistryValueKind.DWord);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Changes the flags and SettingManager only; no registry value is written for this
        /// setting.
        /// </summary>
        private void SetShowQuestionnaireSetting(ToggleButton tb)
        {
            switch (tb)
            {
                case ToggleButton.On:
                    IsShowQuestionnaireOnChecked = true;
                    IsShowQuestionnaireOffChecked = false;

                    SettingManager.IsShowQuestionnaireSetting = true;
                    break;

                case ToggleButton.Off:
                    IsShowQuestionnaireOnChecked = false;
                    IsShowQuestionnaireOffChecked = true;

                    SettingManager.IsShowQuestionnaireSetting = false;

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The On state means the cap is removed, so IsPredictReasonCapRemoved is true when the On
        /// flag is checked.
        /// </summary>
        private void SetPredictReasonCapRemoveSetting(ToggleButton tb)
        {
            switch (tb)
            {
                case ToggleButton.On:
                    IsRemovePredictReasonCapOnChecked = true;
                    IsRemovePredictReasonCapOffChecked = false;

                    SettingManager.IsPredictReasonCapRemoved = true;
                    break;

                case ToggleButton.Off:
                    IsRemovePredictReasonCapOnChecked = false;
                    IsRemovePredictReasonCapOffChecked = true;

                    SettingManager.IsPredictReasonCapRemoved = false;

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Logs the requested state before applying it. A parameter that is not a ToggleButton is
        /// logged and applied as Off.
        /// </summary>
        private void OnUsingInfoShare(object parameter)
        {
            ToggleButton tg = parameter is ToggleButton ? (ToggleButton)parameter : ToggleButton.Off;

            LogSendManager.TrackEvent(tg == ToggleButton.On ? "ShareUsingInfoSettingOn" :
                "ShareUsingInfoSettingOff");
            SetUsingInfoShareButton(tg);
        }
        /// <summary>
        /// Same pattern as OnUsingInfoShare: turn the parameter into On or Off with Off as the
        /// default, log it, then apply it.
        /// </summary>
        private void OnShowQuestionnaireSettingChanged(object parameter)
        {
            ToggleButton tb = parameter is ToggleButton ? (ToggleButton)parameter : ToggleButton.Off;

            LogSendManager.TrackEvent(tb == ToggleButton.On ? "ShowQuestionnaireSettingOn" :
                "ShowQuestionnaireSettingOff");
            SetShowQuestionnaireSetting(tb);
        }

        private void OnRemovePredictReasonCapChanged(object parameter)
        {
            ToggleButton tb = parameter is ToggleButton ? (ToggleButton)parameter : ToggleButton.Off;

            LogSendManager.TrackEvent(tb == ToggleButton.On ? "RemovePredictReasonCapOn" :
                "RemovePredictReasonCapOff");
            SetPredictReasonCapRemoveSetting(tb);
        }

        /// <summary>
        /// Mirrors SetUsingInfoShareButton, writing the update-notify registry DWORD as 1 or 0
        /// together with SettingManager.IsAutoUpdate.
        /// </summary>
        private void SetAutoUpdateButton(ToggleButton tg)
        {
            switch (tg)
            {
                case ToggleButton.On:
                    IsAutoUpdateOnChecked = true;
                    IsAutoUpdateOffChecked = false;

                    SettingManager.IsAutoUpdate = true;
                    FileUtility.WriteRegistry(Properties.Resources.IDS_Registry_Key_EnableUpdateNotify, 1, Microsoft.Win32.RegistryValueKind.DWord);
                    break;

                case ToggleButton.Off:
                    IsAutoUpdateOnChecked = false;
                    IsAutoUpdateOffChecked = true;

                    SettingManager.IsAutoUpdate = false;
                    FileUtility.WriteRegistry(Properties.Resources.IDS_Registry_Key_EnableUpdateNotify, 0, Microsoft.Win32.RegistryValueKind.DWord);
                    break;

                default:
                    break;
            }
        }

        private void OnAutoUpdate(object parameter)
        {
            ToggleButton tg = parameter is ToggleButton ? (ToggleButton)parameter : ToggleButton.Off;

            LogSendManager.TrackEvent(tg == ToggleButton.On ? "AutoUpdateSettingOn" :
                "AutoUpdateSettingOff");
            SetAutoUpdateButton(tg);
        }

        /// <summary>
        /// Opens the HTML manual from the tutorial document folder with its associated program. If
        /// the launch throws, an OK-only error box is shown.
        /// </summary>
        private void OnManualClick(object parameter)
        {
            string docPath = System.IO.Path.Combine(FileUtility.GetTutorialDocPath(false), Properties.Resources.IDS_FileName_manualHtml);
            try
            {
                System.Diagnostics.Process.Start(docPath);
            }
            catch
            {
                MsgBoxPresenter.ShowMessageBox("IDS_ErrorMsg_FileOpenFailed", null, Properties.Resources.IDS_ErrorMsg_FileOpenFailed, null,
                    MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null, false, true, true, false, null, "", "", "", "", false, true);
                return;
            }
        }

        /// <summary>
        /// Opens the tutorial PDF from the general document folder; any launch failure shows the
        /// same file-open error as the manual.
        /// </summary>
        private void OnTutorialClick(object parameter)
        {
            string docPath = System.IO.Path.Combine(FileUtility.GetDocPath(), Properties.Resources.IDS_FileName_TutorialPDF);
            try
            {
                System.Diagnostics.Process.Start(docPath);
            }
            catch
            {
                MsgBoxPresenter.ShowMessageBox("IDS_ErrorMsg_FileOpenFailed", null, Properties.Resources.IDS_ErrorMsg_FileOpenFailed, null,
                    MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null, false, true, true, false, null, "", "", "", "", false, true);
                return;
            }
        }

        /// <summary>
        /// Starts the sample-data directory, which the shell opens as a folder; a failure shows its
        /// own sample-data error message.
        /// </summary>
        private void OnSampleClick(object parameter)
        {
            string docPath = System.IO.Path.Combine(FileUtility.GetDocPath(), Properties.Resources.IDS_DirectoryName_SampleData);
            try
            {
                System.Diagnostics.Process.Start(docPath);
            }
            catch
            {
                MsgBoxPresenter.ShowMessageBox("IDS_ErrorMsg_SampleDataOpenFailed", null, Properties.Resources.IDS_ErrorMsg_SampleDataOpenFailed, null,
                    MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null, false, true, true, false, null, "", "", "", "", false, true);
                return;
            }
        }
        /// <summary>
        /// The address is parsed as a Uri and turned back into a string before it is launched. No
        /// try/catch surrounds this call, so any exception reaches the command's caller.
        /// </summary>
        private void OnOpenUrl(object parameter)
        {
            System.Diagnostics.Process.Start(new Uri(DistTypeConstants.Constants.SoftwareInfoURLAddress).ToString());
        }

        /// <summary>
        /// Logs the event and shows the license registration overlay, with a new view and view
        /// model for each call.
        /// </summary>
        private void OnExport(object parameter)
        {
            LogSendManager.TrackEvent("LicenseRegister");
            LicenseHomeView licenseHomeView = new LicenseHomeView();
            LicenseHomeViewModel licenseHomeViewModel = new LicenseHomeViewModel();
            OverlayViewModel.Instance.ShowOverlay(licenseHomeView,
                                                        licenseHomeViewModel,
                                                        VerticalAlignment.Center,
                                                        HorizontalAlignment.Center);
        }

        /// <summary>
        /// Passes the current LicenseID to the deactivation view model and shows it centred in the
        /// overlay.
        /// </summary>
        private void OnLicenseDeactivation(object parameter)
        {
            LogSendManager.TrackEvent("LicenseDeActivation");
            LicenseDeactivationView licenseDeactivationView = new LicenseDeactivationView();
            LicenseDeactivationViewModel licenseDeactivationViewModel = new LicenseDeactivationViewModel(LicenseID);
            OverlayViewModel.Instance.ShowOverlay(licenseDeactivationView,
                                                        licenseDeactivationViewModel,
                                                        VerticalAlignment.Center,
                                                        HorizontalAlignment.Center);
        }

        /// <summary>
        /// Splits a file-dialog filter on '|' and walks only the odd indices, which hold the
        /// patterns, keeping the text from the first dot on. For example "XML|*.xml" splits into
        /// "XML" and "*.xml", and index 1 gives ".xml". A pattern with no dot is skipped, and a
        /// null or empty filter returns an empty list.
        /// </summary>
        private List<string> GetSupportExtension(string filter)
        {
            List<string> extension = new List<string>();

            if (!string.IsNullOrEmpty(filter))
            {
                char[] splitChar = { '|' };
                string[] splitFilter = filter.Split(splitChar);

                for (int count = 1; count < splitFilter.Count(); count += 2)
                {
                    int index = splitFilter[count].IndexOf('.');
                    if (0 <= index)
                    {
                        extension.Add(splitFilter[count].Substring(index));
                    }
                }
            }

            return extension;
        }

        /// <summary>
        /// Shows an open-file dialog with the current Filter and the first filter entry selected.
        /// Returns the dialog result (true only when a file was chosen) and passes the dialog's
        /// FileName out.
        /// </summary>
        private bool? OpenlicenseXmlFile(out string filePath)
        {
            var param = new OpenFileDialog();
            param.Filter = Filter;
            param.FilterIndex = 1;

            Nullable<bool> ret = param.ShowDialog();
            filePath = param.FileName;
            return ret;
        }

        /// <summary>
        /// The confirming text and IsUpdateNow=false are set before the check, so the UI shows
        /// progress while it runs.
        /// </summary>
        private void OnAutoUpdateClick(object parameter)
        {
            UpdateText = Properties.Resources.IDS_AutoUpdate_ConfirmingMsg;
            IsUpdateNow = false;
            try
            {
                Dictionary<string, string> versionInfo;
                // A false result means the check itself failed, which is told apart from a
                // successful check that found nothing.
                if (AutoUpdateUtility.ConfirmAppVersionInfo(out versionInfo))
                {
                    // A null or empty dictionary means no update is available, so the not-updated
                    // text is shown and the check button is enabled again.
                    if(versionInfo!=null && versionInfo.Any())
                    {
                        // Both keys are read with the indexer. If either is absent the
                        // KeyNotFoundException goes to the catch below, which reports a failed
                        // check.
                        DstAppVersion = versionInfo[Properties.Resources.IDS_AutoUpdateKey_DstAppVersion];
                        DstAppUrl = versionInfo[Properties.Resources.IDS_AutoUpdateKey_DstAppUrl];

                        string message = string.Empty;
                        // A server-supplied dialog message replaces the default text; otherwise
                        // the default template is filled with the new version, for example "...
                        // {0} ..." becomes "... 2.0 ...".
                        if(versionInfo.Any(mes=>mes.Key== Properties.Resources.IDS_AutoUpdateKey_OverwriteDialogMessage))
                        {
                            message = versionInfo[Properties.Resources.IDS_AutoUpdateKey_OverwriteDialogMessage];
                        }
                        else
                        {
                            message = string.Format(Properties.Resources.IDS_AutoUpdateMsgBox_Msg, DstAppVersion);
                        }

                        // The OK/Cancel box uses the download and do-not-download labels, and its
                        // result goes to OnDownload.
                        MsgBoxPresenter.ShowMessageBox("IDS_AutoUpdateMsgBox_Msg", null, message,
                            (state, param) =>
                            {
                                OnDownload(state, param);
                            },
                            MsgButtonStyle.OKCancel, HorizontalAlignment.Center, MsgBoxTextColor.Black, Properties.Resources.IDS_DownloadConfirmDlg_Download, Properties.Resources.IDS_DownloadConfirmDlg_NotDownload,
                            true, true, true, false, null, "", "", "", "", false, false);
                    }
                    else
                    {
                        UpdateText = Properties.Resources.IDS_AutoUpdate_NotUpdateMsg;
                        IsUpdateNow = true;
                    }
                }
                else
                {
                    // After a failure, IsUpdateNow stays false and IsFailed turns true.
                    UpdateText = Properties.Resources.IDS_AutoUpdate_FailedConfirmMsg;
                    IsFailed = true;
                }
            }
            catch (Exception exception)
            {
                // Any exception from the check, including a missing key above, is logged as its
                // message only and shown as the same failed-check text.
                Logger.Error(exception.Message);
                UpdateText = Properties.Resources.IDS_AutoUpdate_FailedConfirmMsg;
                IsFailed = true;
            }
        }

        /// <summary>
        /// Starts the download only when the user chose OK; any other result ends the update flow
        /// silently.
        /// </summary>
        private void OnDownload(MsgResultState state, object param)
        {
            if (MsgResultState.OK == state)
            {
                var overlay = OverlayViewModel.Instance;
                var view = new WaitSpinnerProgressView();
                var vm = new WaitSpinnerProgressViewModel(DstAppUrl, DstAppVersion);
                // The view's Loaded event is tied to the progress view model, and its Result event
                // continues the chain in OnInstall with the download outcome.
                view.Loaded += vm.OnLoaded;
                vm.Result += OnInstall;
                overlay.ShowOverlay(view, vm, VerticalAlignment.Center, HorizontalAlignment.Center);
            }
        }

        /// <summary>
        /// Handles the download outcome. OK asks to start the installer; Cancel and Error each show
        /// a message; Close and ForcedTermination end without a message.
        /// </summary>
        private void OnInstall(MsgResultState state, object param)
        {
            var overlay = OverlayViewModel.Instance;
            var vm = new MsgBoxView();

            switch (state)
            {
                case MsgResultState.OK:
                    // Expects param to hold the downloaded installer file name as a string, and
                    // stores it for RunInstall to use after the next confirmation.
                    MsiFileName = (string)param;

                    MsgBoxPresenter.ShowMessageBox("IDS_AutoUpdate_StartUpInstaller_Msg", null,
                        Properties.Resources.IDS_AutoUpdate_StartUpInstaller_Msg,
                        RunInstall, MsgButtonStyle.OKCancel, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null,
                        true, true, true, false, null, "", "", "", "", false, false);
                    break;

                case MsgResultState.Cancel:
                    MsgBoxPresenter.ShowMessageBox("IDS_AutoUpdate_FailedMsg_DownloadCancel", null,
                        Properties.Resources.IDS_AutoUpdate_FailedMsg_DownloadCancel, null, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null,
                        true, true, true, false, null, "", "", "", "", false, true);
                    break;


                case MsgResultState.Close:
                case MsgResultState.ForcedTermination:
                    break;

                // A download error uses a separate message from the user-cancelled case.
                case MsgResultState.Error:
                    MsgBoxPresenter.ShowMessageBox("IDS_AutoUpdate_DownloadFailed_Msg", null,
                        Properties.Resources.IDS_AutoUpdate_DownloadFailed_Msg, null,
                         MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null,
                           true, true, true, false, null, "", "", "", "", false, true);
                    break;
            }
        }

        /// <summary>
        /// Runs the stored installer only on OK; MsiFileName must have been set by OnInstall before
        /// this callback fires.
        /// </summary>
        private void RunInstall(MsgResultState state, object param)
        {
            if (MsgResultState.OK == state)
            {
                AutoUpdateUtility.RunUpdate(MsiFileName);
            }
        }

        /// <summary>
        /// Asks for confirmation first; every setting change happens inside the callback and only
        /// when the result is OK.
        /// </summary>
        private void OnRedisplayClick(object parameter)
        {
            LogSendManager.TrackEvent("FirstTimeDescriptionRedisplay");
            MsgResultDelegate callback = (ret, args) =>
            {
                if (ret == MsgResultState.OK)
                {
                    LogSendManager.TrackEvent("ExecuteRedisplay");
                    // These three flags bring back the first-boot, introduction and first-learned
                    // flows on the next use.
                    SettingManager.IsFirstBoot = true;
                    SettingManager.IsShowIntroduction = true;
                    SettingManager.IsFirstLearned = true;

                    // setting by detail mode
                    if (!SettingManager.IsDetailSettingMode)
                    {
                        // The used-flag is cleared only when detail mode itself is off; while
                        // detail mode is on it is left as it was.
                        SettingManager.IsUsedDetailSettingMode = false;
                    }

                    // setting by datacombine
                    if (SettingManager.IsUsedDatacombineMode)
                    {
                        SettingManager.IsUsedDatacombineMode = false;
                    }

                    // Each popup and mode flag below is written only when it is currently true, so
                    // a flag that is already false is not written again.
                    if (SettingManager.IsDispManualPopup)
                    {
                        SettingManager.IsDispManualPopup = false;
                    }
                    if (SettingManager.IsDispDataCombineManualPopup)
                    {
                        SettingManager.IsDispDataCombineManualPopup = false;
                    }
                    if (SettingManager.IsSelectCustomTab)
                    {
                        SettingManager.IsSelectCustomTab = false;
                    }
                    if (SettingManager.IsUseDataSetCreateMode)
                    {
                        SettingManager.IsUseDataSetCreateMode = false;
                    }
                    if (SettingManager.IsDispDatasetPopup)
                    {
                        SettingManager.IsDispDatasetPopup = false;
                    }

                    // The hint tab is marked as not shown and the learn counter starts again from
                    // zero.
                    SettingManager.IsHintTabShown = false;
                    SettingManager.LearnCompleteCount = 0;
                }
            };

            // The OK button carries the redisplay label from resources, and the callback above
            // runs with the user's choice.
            MsgBoxPresenter.ShowMessageBox("IDS_Setting_Dedisplay", null, Properties.Resources.IDS_SettingRedisplay_Description, callback,
                MsgButtonStyle.OKCancel, HorizontalAlignment.Center, MsgBoxTextColor.Black, Properties.Resources.IDS_SettingRedisplay_OKButton, null, true, true, true, false, null, "", "", "", "", false, false);
        }
    }
}
