/*
 * Drives the license registration overlay, where a user can type a license ID, drop a license
 * file, or pick a bundled trial license. The constructor loads candidate trial licenses from a
 * file next to the application. Every edit of LicenseId re-validates it and may auto-select one of
 * those trials, and a dropped file can select a trial the same way. IsCorrectInputLicense and
 * IsTrialLicenseDrop expose the result for enabling buttons, and TrialLicenseInfo holds the
 * selected trial. The trial register command installs that trial, reads the new primary feature
 * and moves on to the online registration overlay; the online and offline register commands
 * instead pass LicenseId to their own overlays.
 */
namespace SodaGui.ViewModels.Overlay.License
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Input;
    using SodaCoreWrapper;
    using SodaGui.Models;
    using SodaGui.Properties;
    using SodaGui.Utility;
    using SodaGui.ViewModels.Bases;
    using SodaGui.ViewModels.Commands;
    using SodaGui.Views.Overlay.License;

    /// <summary>
    /// ライセンス指摘画面のViewModel
    /// </summary>
    public class LicenseHomeViewModel : SharedPropertyBase
    {
        /// <summary>
        /// ライセンスID
        /// </summary>
        private string licenseId;

        /// <summary>
        /// ドロップ可能か
        /// </summary>
        private bool canDrop;

        /// <summary>
        /// トライアルのドロップ
        /// </summary>
        private bool isTrialLicenseDrop;

        /// <summary>
        /// ライセンスIDを正しく記入できているか
        /// </summary>
        private bool isCorrectInputLicense;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseHomeViewModel" /> class.
        /// </summary>
        public LicenseHomeViewModel()
        {
            this.OnlineRegisterCmd = new SimpleCommand(this.OnOnlineResgister);
            this.OfflineRegisterCmd = new SimpleCommand(this.OnOfflineRegister);
            this.CloseCmd = new SimpleCommand(this.OnClose);
            this.CanDrop = true;
            this.DropCmd = new SimpleCommand(this.OnDrop);
            this.IsTrialLicenseDrop = false;
            this.TrialLicRegisterCmd = new SimpleCommand(this.OnTrialLicRegister);
            this.TrialLicenseInfo = null;
            this.TrialLicenseList = new List<LicenseInfo>();
            // Trial candidates come only from the trial license file in the application directory;
            // if that file is absent the list stays empty and trial auto-selection never happens.
            var licFilePath = Path.Combine(FileUtility.GetApplicationDirectory(), Resources.IDS_TrialLicenseFileName);
            if (File.Exists(licFilePath))
            {
                var list = LicenseManager.GetLicenseList(licFilePath);
                foreach (var wrapperLic in list)
                {
                    var tempLic = new LicenseInfo(wrapperLic);
                    var currentLicId = string.Empty;
                    // The current license id is looked up for each entry; a license already in use
                    // is left out so it is not offered again as a trial.
                    if (SettingManager.UsedFeatureInfo != null)
                    {
                        currentLicId = SettingManager.UsedFeatureInfo.LicenseEid;
                    }

                    if (!tempLic.LicenseEid.Equals(currentLicId))
                    {
                        // Only GUI features qualify, matching the substrings "Gui" or "gui"
                        // exactly as spelled; a name containing neither, such as one written in
                        // all capitals, is dropped.
                        if (tempLic.FeatureName.Contains("Gui") || tempLic.FeatureName.Contains("gui"))
                        {
                            this.TrialLicenseList.Add(tempLic);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// オンラインライセンス登録コマンド
        /// </summary>
        public ICommand OnlineRegisterCmd { get; private set; }

        /// <summary>
        /// オフラインライセンス登録コマンド
        /// </summary>
        public ICommand OfflineRegisterCmd { get; private set; }

        /// <summary>
        /// 閉じるコマンド
        /// </summary>
        public ICommand CloseCmd { get; private set; }

        /// <summary>
        /// ライセンスファイルをドロップしたときのアクション用コマンド
        /// </summary>
        public ICommand DropCmd { get; private set; }

        /// <summary>
        /// 試用版ライセンス登録コマンド
        /// </summary>
        public ICommand TrialLicRegisterCmd { get; private set; }

        /// <summary>
        /// ドロップを受け付けているかのプロパティ
        /// </summary>
        public bool CanDrop
        {
            get
            {
                return this.canDrop;
            }

            set
            {
                this.SetProperty(ref this.canDrop, value);
            }
        }

        /// <summary>
        /// ライセンスIDの登録用プロパティ
        /// </summary>
        public string LicenseId
        {
            get
            {
                return this.licenseId;
            }

            set
            {
                // Setting the ID always re-runs LicenseIDCheck, which also resets
                // IsTrialLicenseDrop and may replace TrialLicenseInfo, so every keystroke in the
                // bound box can change which trial is selected.
                this.SetProperty(ref this.licenseId, value);
                this.IsCorrectInputLicense = this.LicenseIDCheck(this.LicenseId);
            }
        }

        /// <summary>
        /// ライセンスIDを正しく記入できているかのプロパティ
        /// </summary>
        public bool IsCorrectInputLicense
        {
            get
            {
                return this.isCorrectInputLicense;
            }

            private set
            {
                this.SetProperty(ref this.isCorrectInputLicense, value);
            }
        }

        /// <summary>
        /// トライアルのドロップされた
        /// （ボタンの使用が可能になっているかのプロパティ）
        /// </summary>
        public bool IsTrialLicenseDrop
        {
            get
            {
                return this.isTrialLicenseDrop;
            }

            private set
            {
                this.SetProperty(ref this.isTrialLicenseDrop, value);
            }
        }

        /// <summary>
        /// トライアルライセンスリストのプロパティ
        /// </summary>
        public List<LicenseInfo> TrialLicenseList { get; private set; }

        /// <summary>
        /// トライアルライセンスのプロパティ
        /// </summary>
        public LicenseInfo TrialLicenseInfo { get; private set; }

        /// <summary>
        /// オフラインライセンス登録画面へ
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnOfflineRegister(object parameter)
        {
            LogSendManager.TrackEvent("LicenseOfflineRegister");
            LicenseOfflineRegisterView view = new LicenseOfflineRegisterView();
            // The offline register overlay receives whatever ID is currently typed, which may
            // still be null or incomplete, and is shown in place of this overlay.
            LicenseOfflineRegisterViewModel viewModel = new LicenseOfflineRegisterViewModel(this.LicenseId);
            OverlayViewModel.Instance.ShowOverlay(view, viewModel, VerticalAlignment.Center, HorizontalAlignment.Center, null);
        }

        /// <summary>
        /// オンラインライセンス登録画面へ
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnOnlineResgister(object parameter)
        {
            LogSendManager.TrackEvent("LicenseOnlineRegister");
            LicenseOnlineRegisterView view = new LicenseOnlineRegisterView();
            LicenseOnlineRegisterViewModel viewModel = new LicenseOnlineRegisterViewModel(this.LicenseId);
            // Loaded is subscribed before the overlay is shown so the view model's OnLoaded runs
            // when the view first loads; the offline path has no such hook.
            view.Loaded += viewModel.OnLoaded;
            OverlayViewModel.Instance.ShowOverlay(view, viewModel, VerticalAlignment.Center, HorizontalAlignment.Center, null);
        }

        // ライセンス登録画面を閉じる
        #region "ライセンス登録画面を閉じる"
        /// <summary>
        /// オーバーレイを閉じる
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnClose(object parameter)
        {
            LogSendManager.TrackEvent("CloseLicensePage");
            OverlayViewModel.Instance.CloseOverlay();
        }
        #endregion

        /// <summary>
        /// ファイルがドロップされたときの挙動
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnDrop(object parameter)
        {
            // The drop parameter is expected to be an array of paths; only the first path, as
            // chosen by FileUtility.GetFirstPath, is read as a license file.
            string[] rawPaths = parameter as string[];

            bool error = false;
            try
            {
                var licList = LicenseManager.GetLicenseList(FileUtility.GetFirstPath(rawPaths));
                var resultList = new List<LicenseInfoWrapper>();
                // Keeps only GUI feature licenses, using the same two spellings as the trial
                // filter in the constructor.
                foreach (var licInfo in licList)
                {
                    var featureName = licInfo.GetFeatureName().ToString();
                    if (featureName.Contains("Gui") || featureName.Contains("gui"))
                    {
                        resultList.Add(licInfo);
                    }
                }

                // Only the first GUI license in the file decides the outcome: if it is not a
                // trial, the drop is rejected even when a later entry would be one.
                if (resultList.Any())
                {
                    var firstLic = new LicenseInfo(resultList.FirstOrDefault());
                    if (firstLic.LicType == LicenseType.Trial)
                    {
                        // LicenseId is set first because its setter runs LicenseIDCheck, which
                        // clears IsTrialLicenseDrop and may pick a different trial from
                        // TrialLicenseList; the two assignments after it override that, so the
                        // dropped license is the one selected.
                        this.LicenseId = firstLic.LicenseEid;
                        this.IsTrialLicenseDrop = true;
                        this.TrialLicenseInfo = firstLic;
                        error = false;
                        LogSendManager.TrackEvent("EvalLicenseFileDrop");
                    }
                    else
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }
            }
            catch
            {
                // Any exception while reading the dropped file is treated as an unusable file, so
                // the user sees the same message box instead of an error.
                error = true;
            }

            if (error)
            {
                // One message covers all three rejection cases: a read failure, no GUI license, or
                // a first GUI license that is not a trial.
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_LicenseRegister_NotEnabledLicenseFile", null, Resources.IDS_LicenseRegister_NotEnabledLicenseFile, null, MsgButtonStyle.OK, System.Windows.HorizontalAlignment.Center, MsgBoxTextColor.Black);
            }
        }

        /// <summary>
        /// 入力中のライセンスIDが正しいフォーマットになっているかをチェック。
        /// </summary>
        /// <param name="id">入力中のライセンスID</param>
        /// <returns>「ライセンスIDの登録」ボタンが押せるか</returns>
        private bool LicenseIDCheck(string id)
        {
            var patternResult = false;

            // Cleared at the start of every check, so the trial button stays enabled only while
            // the current text still selects a trial.
            this.IsTrialLicenseDrop = false;

            string tempId = id;
            // Counts hyphens as the drop in length after removing them; for example "ab-cd-ef" has
            // length 8, and 6 without hyphens, giving 2.
            int hyphenCount = tempId.Length - tempId.Replace('-'.ToString(), string.Empty).Length;
            // The minimum typed length before prefix matching starts is read from resources and
            // parsed as an integer on each call.
            int autoFillCount = int.Parse(Resources.IDS_License_AutoFillCharCount);

            if (tempId.Length >= autoFillCount)
            {
                // Takes the first trial in list order whose id starts with the typed text and
                // returns true at once, so a trial match enables registration even when the text
                // is not a complete ID.
                foreach (var licInfo in this.TrialLicenseList)
                {
                    if (licInfo.LicenseEid.StartsWith(tempId))
                    {
                        this.IsTrialLicenseDrop = true;
                        this.TrialLicenseInfo = licInfo;
                        return true;
                    }
                }
            }

            // Four hyphens give five groups, which must be lowercase hex of lengths 8, 4, 4, 4 and
            // 12; for example 0123abcd-0000-1111-2222-0123456789ab passes, and the same text with
            // one uppercase letter fails.
            if (hyphenCount == 4)
            {
                var partsList = tempId.Split('-').ToList();
                for (var i = 0; i < partsList.Count; i++)
                {
                    var target = partsList[i];
                    if (i == 0)
                    {
                        // With the length fixed at 8, the unanchored pattern can only match the
                        // whole group, so this acts as a full-group lowercase hex check.
                        if (target.Length != 8 || !Regex.IsMatch(target, "[0-9a-f]{8}"))
                        {
                            return false;
                        }
                    }
                    else if (i == 4)
                    {
                        if (target.Length != 12 || !Regex.IsMatch(target, "[0-9a-f]{12}"))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (target.Length != 4 || !Regex.IsMatch(target, "[0-9a-f]{4}"))
                        {
                            return false;
                        }
                    }
                }

                patternResult = true;
            }

            // Returns false for any hyphen count other than four when no trial prefix matched.
            return patternResult;
        }

        /// <summary>
        /// 試用版ライセンスの登録コマンド
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnTrialLicRegister(object parameter)
        {
            LogSendManager.TrackEvent("EvalLicenseRegister");

            var regResult = false;
            var errorResultMessage = string.Empty;
            var errorResultMessageResourceKey = string.Empty;

            // The key installed is the selected trial's own LicenseKey, not the typed LicenseId;
            // TrialLicenseInfo is set only by a dropped trial file or by a prefix match in
            // LicenseIDCheck.
            if (this.TrialLicenseInfo != null)
            {
                try
                {
                    LicenseManager.InstallLicenseKey(this.TrialLicenseInfo.LicenseKey);
                    regResult = true;
                }
                catch (Exception eInstall)
                {
                    regResult = false;

                    // Core errors carry a code that LicenseManager maps to a resource key and
                    // localized text; any other exception falls back to the common license error
                    // message.
                    if (eInstall is SodaCoreException sodaEx)
                    {
                        var errorCode = sodaEx.ErrorCode;
                        string resourceKey = string.Empty;
                        string message = string.Empty;

                        LicenseManager.GetLicenseSodaRetErrorMsg(errorCode, out resourceKey, out message);

                        errorResultMessage = message;
                        errorResultMessageResourceKey = resourceKey;
                    }
                    else
                    {
                        errorResultMessageResourceKey = "IDS_LicenseError_LicenseCommonError";
                        errorResultMessage = Resources.IDS_LicenseError_LicenseCommonError;
                    }
                }
            }
            else
            {
                regResult = false;
            }

            if (regResult)
            {
                var primaryFeatureInfoErrCode = 0;
                // Success is confirmed by re-reading the primary login feature; a null result is
                // reported by mapping the returned error code to the message shown.
                var primary = LicenseManager.GetLoginPrimaryFeatureInfo(false, out primaryFeatureInfoErrCode);
                if (primary is null)
                {
                    LicenseManager.GetLicenseSodaRetErrorMsg(primaryFeatureInfoErrCode, out errorResultMessageResourceKey, out errorResultMessage);
                    MsgBoxPresenter.ShowOverlayMessageBox(errorResultMessageResourceKey, null, errorResultMessage, null, MsgButtonStyle.OK, System.Windows.HorizontalAlignment.Center, MsgBoxTextColor.Black);
                }
                else
                {
                    // On success the feature becomes the current one in SettingManager, and the
                    // online register overlay opens with IsAlreadyRegister set and its Loaded hook
                    // attached before showing, as in OnOnlineResgister.
                    SettingManager.UsedFeatureInfo = primary;
                    LicenseManager.SetLogLicID();
                    LicenseOnlineRegisterView view = new LicenseOnlineRegisterView();
                    LicenseOnlineRegisterViewModel viewModel = new LicenseOnlineRegisterViewModel(this.LicenseId);
                    viewModel.IsAlreadyRegister = true;
                    view.Loaded += viewModel.OnLoaded;
                    OverlayViewModel.Instance.ShowOverlay(view, viewModel, VerticalAlignment.Center, HorizontalAlignment.Center, null);
                    LogSendManager.TrackEvent("EvalLicenseRegisterComplete");
                }
            }
            else
            {
                MsgBoxPresenter.ShowOverlayMessageBox(errorResultMessageResourceKey, null, errorResultMessage, null, MsgButtonStyle.OK, System.Windows.HorizontalAlignment.Center, MsgBoxTextColor.Black);
            }
        }
    }
}
