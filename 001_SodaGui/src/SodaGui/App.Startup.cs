/*
 * Brings the application up and down. OnStartup loads the saved settings, reads the distribution
 * type and language from the config file in the application folder, sets the startup flags and
 * shows the main window. That window's Loaded handler initializes the engine and license manager
 * on a worker thread, and moves to the home page only if this succeeds. OnExit saves the settings
 * and disposes the class factory. Both halves share state through SettingManager's static
 * properties. SettingManager.Load has to run before SetStartupFlags, because that method compares
 * registry values with the loaded settings and writes into them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Overlay;
using SodaRes = SodaGui.Properties.Resources;

namespace SodaGui
{
    /// <summary>
    /// アプリケーションの起動と終了
    /// </summary>
    public partial class App
    {
        /// <summary>社内配布版でないか（コンフィグファイルの InternalDistribution が true のとき社内配布版）</summary>
        public static bool IsPublicBuild { get; private set; } = true;

        /// <summary>社内配布版のライセンス認証情報（公開版では null）</summary>
        public static InternalLicenseAuthInfoModel intlLicInfo { get; private set; }

        /// <summary>ユーザーズガイド・サンプルデータの配布元（アプリケーションフォルダ内）</summary>
        private const string DocumentSourceDirName = "Documents";

        /// <summary>
        /// Created by InitializeEngine on a worker thread and disposed in OnExit; it stays null if
        /// engine initialization never reached its constructor, hence the null-conditional call
        /// there.
        /// </summary>
        private SodaClassFactoryWrapper factory;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Must come before SetStartupFlags: registry-driven values written there would be
            // replaced if the settings file were loaded afterwards.
            SettingManager.Load();

            var configFile = Path.Combine(FileUtility.GetApplicationDirectory(), SodaRes.IDS_PredaConfig_FileName);
            // Internal distribution only when the value parses as a bool and is true; a missing
            // key, "false" or an unparsable value such as "yes" all leave IsPublicBuild true.
            IsPublicBuild = !(bool.TryParse(FileUtility.GetConfigValue(SodaRes.IDS_PredaConfig_Key_InternalDistribution, configFile), out var internalDistribution) && internalDistribution);
            var language = FileUtility.GetConfigValue(SodaRes.IDS_PredaConfig_Key_Language, configFile);
            // With no language entry the resource culture is left alone and
            // SettingManager.CultureName keeps falling back to the current UI culture.
            if (!string.IsNullOrEmpty(language))
            {
                SodaRes.Culture = new CultureInfo(language);
                SettingManager.CultureName = language;
            }

            SetStartupFlags();

            var window = new MainWindow();
            // Cancelling the close in any Closing handler resets the flag to false, so it only
            // stays true while the window really closes.
            window.Closing += (sender, args) => IsShutdownExecuting = !args.Cancel;
            window.Loaded += async (sender, args) =>
            {
                // InitializeEngine runs off the UI thread; the await resumes on the UI thread, so
                // NavigateHome touches the window from the right thread, and on failure navigation
                // is skipped entirely.
                if (await Task.Run(() => InitializeEngine()))
                {
                    window.NavigateHome();
                }
            };
            this.MainWindow = window;
            window.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Set here as well because the app can exit without the window's Closing path, for
            // example through Shutdown in InitializeEngine's error handler.
            IsShutdownExecuting = true;
            SettingManager.Save();
            this.factory?.Dispose();
            base.OnExit(e);
        }

        /// <summary>
        /// エンジンとライセンスマネージャーの初期化、利用中ライセンスの機能情報の取得
        /// </summary>
        /// <returns>初期化できたか</returns>
        private bool InitializeEngine()
        {
            // Any failure, including InitLicManager returning false (turned into an exception),
            // ends in the same path: flag the critical error, log, show the dialog on the UI
            // thread, shut down and return false.
            try
            {
                this.factory = new SodaClassFactoryWrapper();
                var libraryInfo = this.factory.CreateObject(typeof(LibraryInfoWrapper)) as LibraryInfoWrapper;
                if (!LicenseManager.InitLicManager(libraryInfo))
                {
                    throw new InvalidOperationException("InitLicManager failed");
                }
                SettingManager.UsedFeatureInfo = LicenseManager.GetLoginPrimaryFeatureInfo(false, out int retCode);

                // The internal license model exists only in internal builds; in public builds
                // intlLicInfo stays null.
                if (!IsPublicBuild)
                {
                    intlLicInfo = new InternalLicenseAuthInfoModel();
                }
                return true;
            }
            catch (Exception ex)
            {
                HasCriticalError = true;
                Logger.Error(string.Format("[Error] InitializeEngine ErrorMessage = '{0}'", ex.Message));
                // Invoke blocks the worker until the dialog is dismissed and Shutdown has been
                // requested, because MessageBox and Shutdown need the UI thread.
                this.Dispatcher.Invoke(() =>
                {
                    MessageBox.Show(SodaRes.IDS_App_CriticalErrorTemplateMsg, SodaRes.IDS_CommonError, MessageBoxButton.OK, MessageBoxImage.Error);
                    this.Shutdown();
                });
                return false;
            }
        }

        /// <summary>
        /// 起動時のポップアップ表示（ModelSettingPageModel.DispPopupMsg）が読むフラグを設定する
        /// </summary>
        private static void SetStartupFlags()
        {
            // Any character above 0x7F is non-ASCII, e.g. a working folder whose path contains an
            // accented or Japanese character sets the flag.
            SettingManager.IsFolderPathNoASCContain = FileUtility.GetWorkingBaseDirectory().Any(c => c > 0x7f);

            using (var key = Registry.CurrentUser.OpenSubKey(FileUtility.RegistryKeyPath))
            {
                // A DWORD registry value arrives as a boxed int; a missing key, missing value or
                // value of another type gives null and is ignored. Only a value that disagrees
                // with the saved setting overwrites it (nonzero means on) and raises the change
                // flag.
                var telemetry = key?.GetValue(SodaRes.IDS_Registry_Key_EnableTelemetry) as int?;
                if (telemetry.HasValue && (telemetry.Value != 0) != SettingManager.IsUsingInfoShare)
                {
                    SettingManager.IsUsingInfoShare = telemetry.Value != 0;
                    SettingManager.IsChangeLogregistry = true;
                }

                var updateNotify = key?.GetValue(SodaRes.IDS_Registry_Key_EnableUpdateNotify) as int?;
                if (updateNotify.HasValue && (updateNotify.Value != 0) != SettingManager.IsAutoUpdate)
                {
                    SettingManager.IsAutoUpdate = updateNotify.Value != 0;
                    SettingManager.IsChangeAutoUpdateRegisry = true;
                }
            }

            var documentSource = Path.Combine(FileUtility.GetApplicationDirectory(), DocumentSourceDirName);
            if (FileUtility.ExistsDirectory(documentSource))
            {
                // The flag is set only when a Documents folder ships with the app and the
                // overwriting copy into the document path reports failure; otherwise it keeps its
                // default false.
                SettingManager.IsFailedDocumentExtract = !FileUtility.CopyDirectory(documentSource, FileUtility.GetDocPath(), true);
            }
        }
    }
}
