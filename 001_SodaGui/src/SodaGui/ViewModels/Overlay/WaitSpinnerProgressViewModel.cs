/*
 * Downloads an application update package, unpacks it and verifies the installer before reporting
 * back. OnLoaded runs the whole sequence once. It downloads a zip named after DstAppVersion into
 * the installer folder through a WebClient, whose events update the progress text and record the
 * final download status. It then extracts the zip and checks the first extracted file. CancelCmd
 * cancels that WebClient. Whatever the outcome, the spinner overlay is closed and Result receives
 * the state together with the installer path, which stays empty unless extraction got that far.
 */
using System.Windows;
using System.Windows.Input;
using SodaGui.Properties;
using System.Net;
using System.ComponentModel;
using System.IO;
using System;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// The fields wc and downloadStatus are written by OnLoaded, the WebClient event handlers and
    /// OnCancelClick, and are read after the download is awaited.
    /// </summary>
    class WaitSpinnerProgressViewModel : SharedPropertyBase
    {
        /// <summary>
        /// 引数付きコンストラクタ
        /// </summary>
        /// <param name="url">ダウンロードするアプリケーションの完全Url</param>
        /// <param name="version">ダウンロードするアプリケーションのバージョン</param>
        public WaitSpinnerProgressViewModel(string url, string version)
        {
            this.CancelCmd = new SimpleCommand(this.OnCancelClick);
            this.IsOnLoaded = false;
            this.DownloadProgressValue = 0;
            this.DstAppUrl = url;
            this.DstAppVersion = version;
            // False means the spinner sits in the main overlay and true means the
            // overlay-on-overlay layer; this decides which one is closed at the end.
            this.IsDispOverlayOnOverlay = false;
        }

        #region プロパティ

        /// <summary>
        /// 表示内容プロパティ
        /// </summary>
        private string progressText;
        /// <summary>
        /// 表示内容
        /// </summary>
        public string ProgressText
        {
            get { return this.progressText; }
            set { SetProperty(ref this.progressText, value); }
        }

        /// <summary>
        /// プロパティページ表示完了チェック用プロパティ
        /// </summary>
        private bool isOnLoaded;
        /// <summary>
        /// プロパティページ表示完了チェック用プロパティ取得/設定
        /// </summary>
        public bool IsOnLoaded
        {
            get { return this.isOnLoaded; }
            set { SetProperty(ref this.isOnLoaded, value); }
        }

        /// <summary>
        /// プログレスバー用プロパティ
        /// </summary>
        private double downloadProgressValue;
        /// <summary>
        /// プログレスバー取得/設定
        /// </summary>
        public double DownloadProgressValue
        {
            get { return this.downloadProgressValue; }
            set { SetProperty(ref this.downloadProgressValue, value); }
        }

        /// <summary>
        /// インストーラーダウンロード用Url格納用プロパティ
        /// </summary>
        private string dstAppUrl;
        /// <summary>
        /// インストーラーダウンロード用Url格納用プロパティ取得/設定
        /// </summary>
        public string DstAppUrl
        {
            get { return this.dstAppUrl; }
            set { SetProperty(ref this.dstAppUrl, value); }
        }

        /// <summary>
        /// ダウンロードインストーラーのバージョン格納用プロパティ
        /// </summary>
        private string dstAppVersion;
        /// <summary>
        /// ダウンロードインストーラーのバージョン格納用プロパティ1取得/設定
        /// </summary>
        public string DstAppVersion
        {
            get { return this.dstAppVersion; }
            set { SetProperty(ref this.dstAppVersion, value); }
        }

        /// <summary>
        /// オーバーレイでオーバーレイ表示するかどうかフラグ
        /// </summary>
        public bool IsDispOverlayOnOverlay { get; set; }

        /// <summary>
        /// 結果通知デリゲート
        /// </summary>
        public MsgResultDelegate Result { get; set; }

        /// <summary>
        /// ダウンロード結果判定用プロパティ
        /// </summary>
        public MsgResultState ResultState { get; private set; }

        /// <summary>
        /// ダウンロード状態
        /// </summary>
        private MsgResultState downloadStatus;

        /// <summary>
        /// 中断ボタン用フィールド
        /// </summary>
        private WebClient wc;

        /// <summary>
        /// ウインドウ読み込み完了時に実行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once for the same view. The flag makes later calls return
            // at once, so the download runs only once per view model.
            if (this.IsOnLoaded)
            {
                return;
            }

            // OnLoadedの重複処理防止のフラグ
            this.IsOnLoaded = true;

            // 表示を0%リセット
            this.DownloadProgressValue = 0;
            
            // The installer folder is created when missing so the download has a target directory.
            string msiDir = FileUtility.GetInstallerPath();
            // インストーラーファイルを格納するフォルダの有無チェック
            if (!FileUtility.ExistsDirectory(msiDir))
            {
                // 不存在の場合は作成
                System.IO.Directory.CreateDirectory(msiDir);
            }

            // Dirをバージョン毎に配置するように変更
            var zipFileName = string.Format(Resources.IDS_AutoUpdate_FileName, this.DstAppVersion);
            var installname = Path.Combine(msiDir, zipFileName);
            // The extract folder sits beside the zip and takes the zip's name without extension,
            // so each version gets its own folder.
            var extractpath = Path.Combine(msiDir, FileUtility.GetFileNameWithoutExtension(installname));

            // Stays empty on every path that does not reach extraction, and that empty value is
            // what Result then receives.
            string msiFileName = string.Empty;

            try
            {
                // An invalid or null URL throws here and goes to the catch, which reports Error
                // because no cancel was recorded.
                Uri uri = new Uri(this.DstAppUrl);

                //ダウンロードファイルの保存
                using (wc = new WebClient())
                {
                    // プロキシ利用有無チェック
                    wc.Proxy = AutoUpdateUtility.UsingProxy;

                    // プログレスバーを更新するイベント
                    wc.DownloadProgressChanged += UpdateProgressState;
                    // DownloadFileCompleted stores Cancel, Error or OK in downloadStatus, and the
                    // check after the await reads that value.
                    wc.DownloadFileCompleted += DownloadFileCompleted;

                    // ファイルのダウンロード（非同期）
                    await wc.DownloadFileTaskAsync(uri, installname);
                }

                // ダウンロード結果情報を確認する
                if (this.downloadStatus == MsgResultState.OK)
                {
                    // Zipファイルを解凍
                    if (FileUtility.ExistsDirectory(extractpath))
                    {
                        // A leftover folder from an earlier attempt for the same version is
                        // removed before unzipping.
                        Directory.Delete(extractpath, true);
                    }
                    FileUtility.Unzip(installname, extractpath);
                    var files = FileUtility.GetFiles(extractpath);
                    // The first file in the extracted folder is taken as the installer. An empty
                    // folder throws here and ends in Error through the catch.
                    msiFileName = files[0];

                    // インストーラー署名検証チェック
                    if (InstallerCheckLib.CheckInstaller(msiFileName).Value)
                    {
                        this.ResultState = MsgResultState.OK;
                    }
                    else
                    {
                        this.ResultState = MsgResultState.Error;
                        // A failed signature check removes both the zip and the extracted folder.
                        File.Delete(installname);
                        Directory.Delete(extractpath, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                // A cancel recorded by DownloadFileCompleted is reported as Cancel and keeps any
                // extracted folder. Every other exception removes that folder and reports Error.
                if (this.downloadStatus != MsgResultState.Cancel)
                {
                    if (FileUtility.ExistsDirectory(extractpath))
                    {
                        Directory.Delete(extractpath, true);
                    }
                    this.ResultState = MsgResultState.Error;
                }
                else
                {
                    this.ResultState = MsgResultState.Cancel;
                }

                // In both cases a downloaded or partial zip is deleted.
                if (FileUtility.ExistsFile(installname))
                {
                    File.Delete(installname);
                }
            }

            // 待機中のオーバーレイ部を削除
            if (this.IsDispOverlayOnOverlay)
            {
                // Closes the overlay layer that hosts this spinner before the caller is notified.
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
            }
            else
            {
                OverlayViewModel.Instance.CloseOverlay();
            }

            // 呼び出し元にイベントを投げる
            this.Result?.Invoke(this.ResultState, msiFileName);
        }

        /// <summary>
        /// プログレスバー用プロパティ更新イベント
        /// </summary>
        /// <param name="sender">対象オブジェクト</param>
        /// <param name="e">ダウンロード状態情報</param>
        private void UpdateProgressState(object sender, DownloadProgressChangedEventArgs e)
        {
            // ダウンロード率をプロパティにセットする
            this.ProgressText = string.Format(Resources.IDS_AutoUpdate_ProgressDialog_ProgressMsg, e.ProgressPercentage);
            // ProgressPercentage is a whole percentage, so at 42% the bar value is set to 42 and
            // the same number is formatted into the text.
            this.DownloadProgressValue = e.ProgressPercentage;
        }

        /// <summary>
        /// ダウンロード結果情報取得
        /// </summary>
        /// <param name="sender">対象オブジェクト</param>
        /// <param name="e">ダウンロード状態情報</param>
        private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Cancelled takes precedence over Error. A completion with neither keeps any Cancel
            // already recorded and otherwise records OK.
            if (e.Cancelled)
            {
                // ダウンロードキャンセル
                downloadStatus = MsgResultState.Cancel;
            }
            else if (e.Error != null)
            {
                // ダウンロードエラー
                downloadStatus = MsgResultState.Error;
            }
            else if (downloadStatus != MsgResultState.Cancel)
            {
                // 上記以外（正常にわたる場合はキャンセルを取り消すために上書きする）
                downloadStatus = MsgResultState.OK;
            }
        }
        #endregion

        #region ICommand
        public ICommand CancelCmd { get; private set; }
        #endregion


        #region Method

        /// <summary>
        /// キャンセルボタン押下
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void OnCancelClick(object parameter)
        {
            // Before the download starts, wc is null and the button does nothing. During a
            // download, CancelAsync ends it as cancelled, which makes the awaited call throw and
            // reach the catch as Cancel.
            if (wc != null)
            {
                wc.CancelAsync();
            }
        }
        #endregion
    }
}
