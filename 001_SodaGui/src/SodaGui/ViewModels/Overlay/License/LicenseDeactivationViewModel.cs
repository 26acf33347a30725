/*
 * Serves the license deactivation overlay: its commands open the online or offline deactivation
 * overlay in place of this one, close the overlay, or remove every installed license directly. All
 * overlay switching goes through the shared OverlayViewModel.Instance, and each action records a
 * tracking event through LogSendManager. The removal path uninstalls trial licenses outright and
 * deactivates the others online one at a time. It then refreshes SettingManager.UsedFeatureInfo so
 * the rest of the GUI sees the new license state.
 */
namespace SodaGui.ViewModels.Overlay.License
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using SodaCoreWrapper;
    using SodaGui.Models;
    using SodaGui.Utility;
    using SodaGui.ViewModels.Bases;
    using SodaGui.ViewModels.Commands;
    using SodaGui.Views.Overlay.License;

    /// <summary>
    /// 非アクティベート画面のViewModel
    /// </summary>
    public class LicenseDeactivationViewModel : SharedPropertyBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseDeactivationViewModel"/> class.
        /// </summary>
        /// <param name="licenseID">ライセンスID</param>
        public LicenseDeactivationViewModel(string licenseID)
        {
            this.OnlineDeactivationCmd = new SimpleCommand(this.OnOnlineDeactivation);
            this.OfflineDeactivationCmd = new SimpleCommand(this.OnOfflineDeactivation);
            this.CloseCmd = new SimpleCommand(this.OnClose);
            this.LicenseId = licenseID;
            this.UnInstallNowLicCmd = new SimpleCommand(this.OnUninstall); 
        }

        /// <summary>
        /// オフライン非アクティベートコマンド
        /// </summary>
        public ICommand OfflineDeactivationCmd { get; private set; }

        /// <summary>
        /// オンライン非アクティベート
        /// </summary>
        public ICommand OnlineDeactivationCmd { get; private set; }

        /// <summary>
        /// ライセンスのアンインストールコマンド
        /// </summary>
        public ICommand UnInstallNowLicCmd { get; private set; }
        
        /// <summary>
        /// 閉じるコマンド
        /// </summary>
        public ICommand CloseCmd { get; private set; }

        /// <summary>
        /// ライセンスIDプロパティ
        /// </summary>
        public string LicenseId { get; private set; }

        /// <summary>
        /// オンライン非アクティベートを実施
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnOnlineDeactivation(object parameter)
        {
            LogSendManager.TrackEvent("LicenseOnlineDeActivation");
            LicenseOnlineDiactivationView view = new LicenseOnlineDiactivationView();
            LicenseOnlineDiactivationViewModel viewModel = new LicenseOnlineDiactivationViewModel();
            // Each click builds a new view and view model pair, so no deactivation state carries
            // over between openings; the overlay is centred on both axes.
            OverlayViewModel.Instance.ShowOverlay(view, viewModel, VerticalAlignment.Center, HorizontalAlignment.Center, null); 
        }

        /// <summary>
        /// オフライン非アクティベートを実施
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnOfflineDeactivation(object parameter)
        {
            LogSendManager.TrackEvent("LicenseOfflineDeActivation");
            LicenseOfflineDiactivationView view = new LicenseOfflineDiactivationView();
            LicenseOfflineDiactivationViewModel viewModel = new LicenseOfflineDiactivationViewModel();
            OverlayViewModel.Instance.ShowOverlay(view, viewModel, VerticalAlignment.Center, HorizontalAlignment.Center, null);
        }

        /// <summary>
        /// オーバーレイを閉じる
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnClose(object parameter)
        {
            OverlayViewModel.Instance.CloseOverlay();
            LogSendManager.TrackEvent("LicenseDeActivationClose");
        }

        /// <summary>
        /// ライセンスのアンインストール
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnUninstall(object parameter)
        {
            try
            {
                // Failures outside the per-license block, such as reading the list here or the
                // final refresh, land in the outer catch and are only logged, so the command never
                // lets an exception escape to the UI.
                var licenseList = LicenseManager.GetLicenseList(string.Empty); ;

                foreach (var wrapperLic in licenseList)
                {
                    var licInfo = new LicenseInfo(wrapperLic);
                    // Trial licenses are removed locally with no deactivation call; only the
                    // remaining licenses go through online deactivation below.
                    if (licInfo.LicType == LicenseType.Trial)
                    {
                        LicenseManager.UninstallLicense(licInfo.LicenseEid);
                        continue;
                    }

                    // オンライン非アクティベートの実行
                    try
                    {
                        // The inner try keeps each license independent: a failure while
                        // deactivating one is logged and the loop moves on to the next.
                        using (var token = new OperationTokenSource())
                        {
                            AsyncApiTaskWrapper task = null;
                            task = LicenseManager.OnlineDeActivation(licInfo.LicenseEid);

                            // The running task is attached to the token source while it runs and
                            // detached again before Join, so the source no longer refers to it
                            // when the using block disposes it.
                            token.SetAsyncTaskProxy(task);

                            // Blocks the calling thread, polling in one-second slices until the
                            // wait reports anything other than a timeout; the body is empty
                            // because only the exit condition matters.
                            while (task.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut)
                            {
                            }

                            token.SetAsyncTaskProxy(null);
                            task.Join();
                        }
                    }
                    catch (Exception e)
                    {
                        var message = e.Message ?? string.Empty;
                        Logger.Error(string.Format("[Error] OnUninstall ErrorMessage = '{0}'", message));
                    }
                }

                int primaryFeatureInfoErrCode;
                // Re-reads the primary feature after all removals so
                // SettingManager.UsedFeatureInfo reflects what is still installed; the returned
                // error code is not examined here.
                SettingManager.UsedFeatureInfo = LicenseManager.GetLoginPrimaryFeatureInfo(false, out primaryFeatureInfoErrCode);
            }
            catch (Exception e)
            {
                var message = e.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] OnUninstall ErrorMessage = '{0}'", message));
            }
        }
    }
}
