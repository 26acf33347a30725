/*
 * Runs the model settings page's start-up popup sequence and handles three other things:
 * confirming an auto-update install, exporting merged training data, and deciding whether that
 * export command is enabled. DispPopupMsg walks a fixed chain of stages. At each stage it either
 * shows a popup and moves to the next stage from that popup's close callback, or calls itself at
 * once for the next stage. The manual and insight popups only set a flag, so the chain pauses
 * until OnManulPopupOk or OnInsightPopupOk resumes it. The shared isShowAnyPopupOnLoad flag
 * records that some popup was shown, which suppresses the final questionnaire stage. Internal
 * license entry can repeat through displayInternalLicInputDialog after each failed attempt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.ViewModels.Overlay.License;
using SodaGui.Views.Overlay;
using SodaGui.Views.Overlay.License;
using SodaGui.Views.Popup;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// モデル設定用ViewModel
    /// </summary>
    public partial class ModelSettingPageModel : ProjectModelPageModel
    {
        /// <summary>
        /// アップデートのダウンロード結果に応じた処理
        /// </summary>
        /// <param name="msState">ダウンロード結果</param>
        /// <param name="resParam">インストーラのファイル名</param>
        private void OnInstall(MsgResultState msState, object resParam)
        {
            // Any exception here, including an InvalidCastException from resParam not being a
            // string, is logged and reported by the catch below, so the download callback never
            // throws.
            try
            {
                string msg = string.Empty;

                switch (msState)
                {
                    case MsgResultState.OK:
                        // ダウンロード成功
                        msg = Properties.Resources.IDS_AutoUpdate_StartUpInstaller_Msg;
                        // The cast is done before the confirmation box is shown so the lambda
                        // below captures a plain string rather than the untyped parameter.
                        string msiFileName = (string)resParam;

                        // The installer is not started right away; the user first gets an
                        // OK/Cancel confirmation, and only its OK result launches it.
                        MsgBoxPresenter.ShowOverlayMessageBox(
                            "IDS_AutoUpdate_StartUpInstaller_Msg",
                            null,
                            msg,
                            (state, param) =>
                            {
                                // Cancel, or any other result from the confirmation box, leaves
                                // the downloaded installer unused.
                                if (state == MsgResultState.OK)
                                {
                                    AutoUpdateUtility.RunUpdate(msiFileName);
                                }
                            },
                            MsgButtonStyle.OKCancel);
                        break;

                    // Cancel and Error only inform the user; any other download result matches no
                    // case and shows nothing.
                    case MsgResultState.Cancel:
                        // ユーザーキャンセル
                        msg = Properties.Resources.IDS_AutoUpdate_FailedMsg_DownloadCancel;
                        MsgBoxPresenter.ShowOverlayMessageBox(
                            "IDS_AutoUpdate_FailedMsg_DownloadCancel",
                            null,
                            msg);
                        break;

                    case MsgResultState.Error:
                        // エラー
                        msg = Properties.Resources.IDS_AutoUpdate_FailedMsg_NetWorkError;
                        MsgBoxPresenter.ShowOverlayMessageBox(
                            "IDS_AutoUpdate_FailedMsg_NetWorkError",
                            null,
                            msg);
                        break;
                }
            }
            catch (Exception ex)
            {
                // ex.Message is normalised to an empty string so the log line stays well formed.
                string errorMessage = ex.Message ?? string.Empty;
                Logger.Error($"[Error] OnInstall ErrorMessage = '{errorMessage}'");

                // The failure is shown with ShowMessageBox rather than the overlay variant used
                // for the normal outcomes above.
                MsgBoxPresenter.ShowMessageBox(
                    "IDS_AutoUpdate_FailedMsg_NetWorkError",
                    null,
                    Properties.Resources.IDS_ErrorMsg_FileOpenFailed);
            }
        }

        /// <summary>アップデート確認処理</summary>
        private bool UpdateCheck()
        {
            // Starts as an empty dictionary so UpdateInfoDic still gets a non-null value if the
            // version check throws before assigning its out parameter.
            Dictionary<string, string> updateInfoDic = new Dictionary<string, string>();
            bool isConfirmAppVersionInfo = false;

            try
            {
                // Returns whether version information was confirmed and fills the update details;
                // an exception counts as false and is only logged.
                isConfirmAppVersionInfo = AutoUpdateUtility.ConfirmAppVersionInfo(out updateInfoDic);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                isConfirmAppVersionInfo = false;
            }

            // UpdateInfoDic is assigned whether or not the check succeeded, so callers must rely
            // on the return value, not on the dictionary being filled.
            UpdateInfoDic = updateInfoDic;

            return isConfirmAppVersionInfo;
        }

        /// <summary>
        /// 起動時ポップアップの呼び分け
        /// </summary>
        /// <param name="state">ポップアップ状態</param>
        private void DispPopupMsg(LoadDialogProgressState state)
        {
            // Stage order is NotLicense, NoASCiiContain, LogRegistryChange,
            // AutoUpdateRegistryChange, DocumentExtractError, Introduction, optionally Document,
            // InternalLicensePopup, ManualPopup, InsightPromotionPopup,
            // InternalQuestionnairePopup; a stage with nothing to show calls the next one
            // directly.
            switch (state)
            {
                case LoadDialogProgressState.NotLicense:// ライセンス
                    // A missing feature record is treated the same as a disabled one, so both show
                    // the limited-function license message.
                    if (SettingManager.UsedFeatureInfo == null || !SettingManager.UsedFeatureInfo.IsEnabled)
                    {
                        var tempOverlay = OverlayViewModel.Instance;
                        var licMsg = new LicenseErrorMsgView();
                        var licLimitVm = new LicenseErrorMsgViewModel();
                        licLimitVm.Text = Properties.Resources.IDS_LicenseError_LimitFunction;

                        // The next stage is hooked to the shared overlay's close delegate, so the
                        // chain resumes only after the user dismisses the license message.
                        tempOverlay.CloseDelegete += () => DispPopupMsg(LoadDialogProgressState.NoASCiiContain);

                        // The method returns right after showing the overlay; nothing else in this
                        // call runs after the popup.
                        tempOverlay.ShowOverlay(licMsg, licLimitVm);

                        //処理継続せずポップアップの終了完了を待ち、復帰する。
                        isShowAnyPopupOnLoad = true; //一度エラー起きたらエラーが解消するまで他の起動時設定状態のポップアップは出さない。
                    }
                    else
                    {
                        DispPopupMsg(LoadDialogProgressState.NoASCiiContain);
                    }
                    break;

                case LoadDialogProgressState.NoASCiiContain://英語以外を含んだ文字列
                    // Shown when the folder path contains non-ASCII characters; the left button
                    // opens the manual and the right button cancels.
                    if (SettingManager.IsFolderPathNoASCContain)
                    {
                        isShowAnyPopupOnLoad = true;
                        MsgBoxPresenter.ShowMessageBox(
                            "IDS_ErrorMsg_NoASCContain",
                            null,
                            SodaGui.Properties.Resources.IDS_ErrorMsg_NoASCContain,
                            (states, param) =>
                            {
                                // Only OK and Cancel lead on to LogRegistryChange; any other
                                // result stops the start-up chain here.
                                switch (states)
                                {
                                    case MsgResultState.OK://取説参照
                                        LogSendManager.TrackEvent("ReferASCManual");
                                        string file = Path.Combine(FileUtility.GetTutorialDocPath(false), Properties.Resources.IDS_ASCManualPath);

                                        try
                                        {
                                            // The manual is opened with the shell's default
                                            // handler for the file; the chain continues only if
                                            // Process.Start does not throw.
                                            System.Diagnostics.Process.Start(file);
                                            DispPopupMsg(LoadDialogProgressState.LogRegistryChange);
                                        }
                                        catch
                                        {
                                            // If the manual cannot be opened, an error overlay is
                                            // shown and the chain continues once it is closed, so
                                            // a failed open does not halt start-up.
                                            MsgBoxPresenter.ShowOverlayMessageBox(
                                                "IDS_ErrorMsg_FileOpenFailed",
                                                null,
                                                Properties.Resources.IDS_ErrorMsg_FileOpenFailed,
                                                (state2, param2) =>
                                                {
                                                    DispPopupMsg(LoadDialogProgressState.LogRegistryChange);
                                                });
                                        }
                                        break;
                                    // Declining the manual skips straight to the next stage.
                                    case MsgResultState.Cancel://キャンセル
                                        DispPopupMsg(LoadDialogProgressState.LogRegistryChange);
                                        break;
                                }
                            },
                            MsgButtonStyle.OKCancel,
                            buttonNameLeft: Properties.Resources.IDS_NoASCContain_TutorialOpenBtn,
                            buttonNameRight: Properties.Resources.IDS_NoASCContain_CancelBtn);
                    }
                    else
                    {
                        DispPopupMsg(LoadDialogProgressState.LogRegistryChange);
                    }
                    break;

                case LoadDialogProgressState.LogRegistryChange://log設定
                    // Notifies the user that the telemetry registry setting changed; whatever
                    // button is pressed, the chain moves to the auto-update notice.
                    if (SettingManager.IsChangeLogregistry)
                    {
                        isShowAnyPopupOnLoad = true;
                        MsgBoxPresenter.ShowMessageBox(
                            "IDS_Registry_SettingChangeNotyfy_Telemetry",
                            null,
                            SodaGui.Properties.Resources.IDS_Registry_SettingChangeNotyfy_Telemetry,
                            (states, param) =>
                            {
                                DispPopupMsg(LoadDialogProgressState.AutoUpdateRegistryChange);
                            });
                    }
                    else
                    {
                        DispPopupMsg(LoadDialogProgressState.AutoUpdateRegistryChange);
                    }
                    break;

                case LoadDialogProgressState.AutoUpdateRegistryChange://自動アップデート設定
                    // Same pattern for the auto-update registry change notice, which continues to
                    // the document extraction check on any result.
                    if (SettingManager.IsChangeAutoUpdateRegisry)
                    {
                        isShowAnyPopupOnLoad = true;
                        MsgBoxPresenter.ShowMessageBox(
                            "IDS_Registry_SettingChangeNotyfy_Update",
                            null,
                            SodaGui.Properties.Resources.IDS_Registry_SettingChangeNotyfy_Update,
                            (states, param) =>
                            {
                                DispPopupMsg(LoadDialogProgressState.DocumentExtractError);
                            });
                    }
                    else
                    {
                        DispPopupMsg(LoadDialogProgressState.DocumentExtractError);
                    }
                    break;

                case LoadDialogProgressState.DocumentExtractError://ユーザーズガイドの展開に失敗した場合
                    // A failed user's guide extraction is reported in an overlay; the chain
                    // continues when it is closed.
                    if (SettingManager.IsFailedDocumentExtract)
                    {
                        isShowAnyPopupOnLoad = true;
                        var msg = Properties.Resources.IDS_TutorialFile_FilureExtract;
                        MsgBoxPresenter.ShowOverlayMessageBox("IDS_TutorialFile_FilureExtract",
                            null,
                            msg,
                            (states, param) =>
                            {
                                DispPopupMsg(LoadDialogProgressState.Introduction);
                            });
                    }
                    else
                    {
                        DispPopupMsg(LoadDialogProgressState.Introduction);
                    }
                    break;

                case LoadDialogProgressState.Introduction://紹介動画
                    // The introduction decides the branch: its closed event passes whether the
                    // user asked for the tutorial.
                    if (SettingManager.IsShowIntroduction)
                    {
                        var tempOverlayIntro = OverlayViewModel.Instance;
                        var introMsg = new IntroductionView();
                        var introVm = new IntroductionViewModel();
                        introVm.OnIntroductionClosed += (isOpenTutorial) =>
                        {
                            // For example, choosing the tutorial goes to Document; closing without
                            // it goes directly to InternalLicensePopup.
                            var nextState = isOpenTutorial ? LoadDialogProgressState.Document : LoadDialogProgressState.InternalLicensePopup;
                            DispPopupMsg(nextState);
                        };
                        isShowAnyPopupOnLoad = true;
                        tempOverlayIntro.ShowOverlay(introMsg, introVm);
                    }
                    else
                    {
                        DispPopupMsg(LoadDialogProgressState.InternalLicensePopup);
                    }
                    break;
                case LoadDialogProgressState.Document://ドキュメント
                    {

                        // The Document stage has no condition of its own; it is only reached from
                        // the introduction's choice.
                        LogSendManager.TrackEvent("TutorialOpen");

                        #region   //Tutorialビューアに移行
                        var tempOverlayDoc = OverlayViewModel.Instance;

                        var tutoMsg = new TutorialView();

                        var tutoVm = new TutorialViewModel(false, tutoMsg);
                        tutoVm.CloseDelegete += () =>
                        {
                            DispPopupMsg(LoadDialogProgressState.InternalLicensePopup);
                        };
                        isShowAnyPopupOnLoad = true;

                        // The tutorial overlay is stretched in both directions to fill the window;
                        // closing it continues to the internal license stage.
                        tempOverlayDoc.ShowOverlay(tutoMsg, tutoVm, VerticalAlignment.Stretch, HorizontalAlignment.Stretch, null, true, Visibility.Visible);
                        #endregion

                        //初起動フラグをオフに
                        SettingManager.IsFirstBoot = false;

                    }
                    break;
                case LoadDialogProgressState.InternalLicensePopup://SODA CORE ライセンス
                    // Public builds and a missing license record both skip internal license
                    // handling and go straight to ManualPopup.
                    if (!App.IsPublicBuild)
                    {
                        // 内部ライセンス認証情報が取得されていれば認証状況に応じてポップアップ
                        if (null != App.intlLicInfo)
                        {
                            // AUTHENTICATED continues the chain directly; every other state shows
                            // a popup and marks that a popup was shown.
                            switch (App.intlLicInfo.AuthState)
                            {
                                case AuthStateIDs.AUTHENTICATED:
                                    // 認証済み
                                    DispPopupMsg(LoadDialogProgressState.ManualPopup);
                                    break;

                                // Authentication has already failed, so the user is told first,
                                // and the input dialog only opens from the message's retry button.
                                case AuthStateIDs.AUTH_ERROR:
                                    isShowAnyPopupOnLoad = true;
                                    // 認証失敗を伝える
                                    {
                                        var msgid = "IDS_InternalLicense_RegisterKey_Invalid";
                                        var msg = Properties.Resources.IDS_InternalLicense_RegisterKey_Invalid;

                                        MsgBoxPresenter.ShowMessageBox(
                                            msgid,
                                            null,
                                            msg,
                                            (st, param) =>
                                            {
                                                // OK後に認証入力画面を出して
                                                App.intlLicInfo.AuthState = AuthStateIDs.NEED_MAIL_KEY_INPUT;
                                                // The state is reset to NEED_MAIL_KEY_INPUT just
                                                // before reopening the dialog, so the dialog starts
                                                // as a fresh entry.
                                                displayInternalLicInputDialog(App.intlLicInfo);
                                            },
                                            MsgButtonStyle.OK,
                                            HorizontalAlignment.Center,
                                            MsgBoxTextColor.Black,
                                            Properties.Resources.IDS_InternalLicense_RetryAuthInput);
                                    }
                                    break;

                                // Any unlisted state, including NEED_MAIL_KEY_INPUT, falls to the
                                // input dialog; the chain then resumes from that dialog's closed
                                // handler.
                                case AuthStateIDs.NEED_MAIL_KEY_INPUT:
                                default:
                                    // 未認証は認証情報入力を要求する
                                    isShowAnyPopupOnLoad = true;

                                    displayInternalLicInputDialog(App.intlLicInfo);
                                    break;
                            }
                        }
                        else
                        {
                            DispPopupMsg(LoadDialogProgressState.ManualPopup);
                        }
                    }
                    else
                    {
                        DispPopupMsg(LoadDialogProgressState.ManualPopup);
                    }
                    break;

                case LoadDialogProgressState.ManualPopup://取説ポップアップ表示
                    // The popup is shown until the user confirms it once, because OnManulPopupOk
                    // stores IsDispManualPopup as true; setting IsShowManualPopup pauses the chain
                    // until that callback runs.
                    if (!SettingManager.IsDispManualPopup)
                    {
                        IsShowManualPopup = true;
                        isShowAnyPopupOnLoad = true;
                    }
                    else
                    {
                        DispPopupMsg(LoadDialogProgressState.InsightPromotionPopup);
                    }
                    break;

                case LoadDialogProgressState.InsightPromotionPopup://インサイトポップアップ表示
                    // Once IsInsightPopupDisplayed is stored as true, this whole evaluation is
                    // skipped on later launches.
                    if (SettingManager.IsInsightPopupDisplayed)
                    {
                        DispPopupMsg(LoadDialogProgressState.InternalQuestionnairePopup);
                    }
                    else
                    {
                        // Collects DataInsight objects from every DataInsightItem in a list item's
                        // learn items; the next statement takes the newest TrainingEndTime across
                        // all lists. DefaultIfEmpty makes that default(DateTime), the minimum
                        // value, when no insight exists.
                        Func<ModelListItem, IEnumerable<DataInsight>> getAllInsight =
                            (list) => list.ProjectLearnItems.OfType<DataInsightItem>()
                                                            .Select(ii => ii.DataInsight);
                        // 過去で最新の生成インサイトの実行日時を取得する
                        DateTime newestInsight = DataInsightItemList.SelectMany(li => getAllInsight(li))
                                                                    .Select(i => i.TrainingEndTime)
                                                                    .DefaultIfEmpty()
                                                                    .Max();

                        //ポップアップを表示するかどうかに関する判断を行うラムダ式
                        Func<bool> isDisplayInsightPopup = () => false;
                        //ポップアップを表示することを選択した上で、条件を満たしているかどうかに関する判断を行うラムダ式
                        Func<bool> isCreateInsight = () => false;
                        // 条件1) 以前バージョンのアプリケーションの初回起動日が2025/07/02以前ではないこと
                        DateTime boundaryDate = DateTime.Parse("2025/07/02");

                        // The boundary date splits users into two rule sets: those whose first
                        // boot is on or after it use a launch counter, and earlier users use the
                        // age of their newest insight.
                        if (SettingManager.FirstBootDate >= boundaryDate)
                        {
                            // 上記条件を満たしていれば、ポップアップ表示に関する回数カウンタをインクリメントし、起動回数が4回以上かつインサイト生成が行われていない場合に、インサイト生成ポップアップを表示します。
                            SettingManager.LaunchCountForInsightPopup += 1;
                            // The counter is incremented before the check, so with no insight the
                            // popup first appears on the fourth counted launch (3 becomes 4, and 4
                            // <= 4).
                            isDisplayInsightPopup = () => 4 <= SettingManager.LaunchCountForInsightPopup;
                            // Only users who have never produced an insight qualify for the popup
                            // under this rule.
                            isCreateInsight = () => newestInsight == default(DateTime);
                        }
                        else
                        {
                            // 上記条件を満たしていなければ、過去に実行されたインサイトの最新実行日時(無ければDateTime.MinValue)が過去60日以内の場合、非表示とします。
                            // 条件2) 最新のインサイトの日数 > 60日
                            isDisplayInsightPopup = () => true;
                            // TimeSpan.Days truncates, so an insight 60 days and 23 hours old
                            // gives 60 and hides the popup, while 61 shows it; with no insight the
                            // difference from the minimum date is very large and the popup shows.
                            isCreateInsight = () => (DateTime.Now - newestInsight).Days > 60;
                        }

                        // 表示チェック
                        SettingManager.IsInsightPopupDisplayed = isDisplayInsightPopup();
                        // The displayed flag is stored before the create check, so a user who
                        // meets the display rule but already has a qualifying insight is still
                        // marked and never evaluated again.
                        if (SettingManager.IsInsightPopupDisplayed && isCreateInsight())
                        {
                            IsShowInsightPopup = true;
                            isShowAnyPopupOnLoad = true;
                        }
                        else
                        {
                            DispPopupMsg(LoadDialogProgressState.InternalQuestionnairePopup);
                        }
                    }
                    break;

                case LoadDialogProgressState.InternalQuestionnairePopup:
                    {
                        // A default LastQuestionnaireDate means the questionnaire has never been
                        // shown.
                        bool isFirstTime = SettingManager.LastQuestionnaireDate == default;
                        int displayDays = 0;
                        double elapsedDays = 0;

                        // For example, first boot 8 days ago gives elapsed 8.x > 7 and qualifies,
                        // while exactly 7.0 days does not, because the comparison below is strict.
                        if (isFirstTime)
                        {
                            // 初回起動時は初回起動日を起点として日数をカウントする.
                            displayDays = 7;
                            elapsedDays = (DateTime.Now - SettingManager.FirstBootDate).TotalDays;
                        }
                        else
                        {
                            // 前回アンケートを表示した日を起点として日数をカウントする
                            displayDays = 15;
                            elapsedDays = (DateTime.Now - SettingManager.LastQuestionnaireDate).TotalDays;
                        }

                        // The questionnaire only appears on a launch where no earlier stage set
                        // isShowAnyPopupOnLoad, so it never stacks on other start-up popups.
                        if (SettingManager.IsShowQuestionnaireSetting && (!isShowAnyPopupOnLoad) && displayDays < elapsedDays)
                        {
                            // アンケート非表示設定がオフ かつ ポップアップの表示が一度も無い かつ 最後に表示した日から15日以上経ってる or 最初の起動から7日以上経ってる

                            var ovm = new QuestionnaireViewModel();

                            // If the questionnaire failed to initialise, nothing is shown and the
                            // help window is restored straight away.
                            if (ovm.IsInitialized)
                            {

                                // Every way of closing the questionnaire ends in
                                // RestoreInAppHelpWindow through this delegate; the two display
                                // modes below only differ in who invokes it.
                                ovm.CloseDelegete += () =>
                                {
                                    RestoreInAppHelpWindow();
                                };

                                // Public builds show the questionnaire in a separate popup window
                                // owned by the main window; other builds use the in-window
                                // overlay.
                                if (App.IsPublicBuild)
                                {
                                    // ポップアップの親ウィンドウとして、メインウィンドウを表示先としてポップアップウィンドウを表示する
                                    PopupWindowViewModel popupWindow = new PopupWindowViewModel();
                                    // Owning the popup by the main window ties its placement, set
                                    // relative to the owner, to the main window.
                                    popupWindow.OwnerWindow = Application.Current.MainWindow;

                                    var qv = new QuestionnairePopupView();

                                    popupWindow.CloseDelegete += () =>
                                    {
                                        ovm.CloseDelegete?.Invoke();
                                    };

                                    // 回答フォームが開いている場合に、一部開いてないと見切れるため、下部から30pix空ける
                                    var bottomMargin = new Thickness(0, 0, 30, 30);

                                    // サイズはビューのXAML定義の固定値を設定
                                    var windowMinHeight = ovm.QuestionnaireType == QuestionnaireType.TYPE_A ? (ovm.IsShowUnknown ? 648 : 616) : 436;
                                    // タイトルバー高さを加算
                                    windowMinHeight += 55;

                                    // Width is fixed at 372 and the minimum height follows the
                                    // variant: TYPE_A with the unknown option gives 648 + 55 =
                                    // 703, TYPE_A without it 616 + 55 = 671, and other types 436 +
                                    // 55 = 491. The Thickness keeps 30 pixels from the right and
                                    // bottom edges.
                                    popupWindow.ShowPopupWithRelativePosition(
                                        qv,
                                        ovm,
                                        Properties.Resources.IDS_Questionnaire_Title,
                                        372,
                                        windowMinHeight,
                                        System.Windows.HorizontalAlignment.Right, System.Windows.VerticalAlignment.Bottom, bottomMargin);
                                }
                                else
                                {
                                    var overlay = new QuestionnaireView();

                                    var instance = OverlayViewModel.Instance;
                                    //アンケート本体にCloseRequest設定
                                    ovm.CloseRequest = () =>
                                    {
                                        // Lets the questionnaire close its own overlay; the
                                        // overlay's close delegate then runs the questionnaire's
                                        // close delegate below.
                                        instance.CloseOverlay();
                                    };
                                    //アンケートからアンケートwrapperのCloseを要求する際のイベント追加
                                    instance.CloseDelegete += () =>
                                    {
                                        // The null-conditional invoke means closing the overlay is
                                        // harmless even if the questionnaire's delegate was
                                        // cleared.
                                        ovm.CloseDelegete?.Invoke();
                                    };

                                    // The TrackEvent below is sent once the questionnaire is
                                    // displayed in either mode, not when it is answered.
                                    instance.ShowOverlay(overlay, ovm);
                                }

                                LogSendManager.TrackEvent(eventName: "ShowQuestionnaire");
                            }
                            else
                            {
                                // Reached when initialisation failed; restoring here keeps the
                                // help window from staying hidden.
                                RestoreInAppHelpWindow();
                            }
                        }
                        else
                        {
                            // Reached when the setting, the time window or an earlier popup rules
                            // out the questionnaire; the help window is still restored.
                            RestoreInAppHelpWindow();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 内部ライセンス認証情報入力オーバーレイ表示
        /// </summary>
        /// <param name="licModel">内部ライセンス認証情報</param>
        private void displayInternalLicInputDialog(InternalLicenseAuthInfoModel licModel)
        {
            // With no license record there is nothing to edit, and the start-up chain is not
            // continued from here.
            if (null == licModel)
            {
                return;
            }

            // 認証情報入力オーバーレイ表示
            var tempOverlay = OverlayViewModel.Instance;

            var licMsgView = new InternalLicenseDialogView();

            var licMsgViewModel = new InternalLicenseDialogViewModel(licModel);

            // The OverlayClosed handler is attached right after showing the overlay; it reads the
            // state that the dialog wrote into the model it passes back.
            tempOverlay.ShowOverlay(licMsgView, licMsgViewModel);

            // 認証情報入力オーバーレイからのCloseDelegate登録
            licMsgViewModel.OverlayClosed += (paramlicModel) =>
            {
                string nextmsgid = null;
                string nextmsg = null;
                string retryBtnName = null;
                MsgResultDelegate retryDelegate = null;

                // 認証情報入力結果に応じて
                switch (paramlicModel.AuthState)
                {
                    // Success only shows a confirmation with no callback, so the chain does not go
                    // on from this message.
                    case AuthStateIDs.AUTHENTICATED:
                        // 入力してOKが押されて認証成功

                        nextmsgid = "IDS_InternalLicense_RegisterKey_Done";
                        nextmsg = Properties.Resources.IDS_InternalLicense_RegisterKey_Done;
                        break;

                    // Failure shows a message whose retry button resets the state and reopens this
                    // dialog, which allows any number of further attempts.
                    case AuthStateIDs.AUTH_ERROR:
                        // 入力してOKが押されて認証失敗

                        nextmsgid = "IDS_InternalLicense_RegisterKey_Failed";
                        nextmsg = Properties.Resources.IDS_InternalLicense_RegisterKey_Failed;
                        retryBtnName = Properties.Resources.IDS_InternalLicense_RetryAuthInput;
                        // The retry lambda captures the model returned by the dialog, not the
                        // original argument, so each retry edits the latest state.
                        retryDelegate = (st, param) =>
                        {
                            // OK後に再度、認証入力画面を出して
                            paramlicModel.AuthState = AuthStateIDs.NEED_MAIL_KEY_INPUT;
                            displayInternalLicInputDialog(paramlicModel);
                        };
                        break;

                    // Postponing leaves nextmsgid null, which skips the message and continues the
                    // start-up chain below.
                    case AuthStateIDs.POSTPONE_INPUT:
                        // 入力しなかった
                        break;
                }

                // A message is shown only when both the id and the text are set, as in the
                // AUTHENTICATED and AUTH_ERROR cases.
                if (!string.IsNullOrEmpty(nextmsgid) && !string.IsNullOrEmpty(nextmsg))
                {

                    MsgBoxPresenter.ShowMessageBox(
                        nextmsgid,
                        null,
                        nextmsg,
                        retryDelegate,
                        MsgButtonStyle.OK,
                        HorizontalAlignment.Center,
                        MsgBoxTextColor.Black,
                        retryBtnName);
                }
                else
                {
                    // Postponed input and any state without a case continue to the manual popup
                    // stage.
                    DispPopupMsg(LoadDialogProgressState.ManualPopup);
                }
            };
        }


        /// <summary>
        /// マージ済み学習用データのデータコピー
        /// </summary>
        /// <param name="parameter">対象の学習項目</param>
        private void OnCombindingDataSave(object parameter)
        {
            //AndDeleteモードならキャンセル
            if (observableSettingManager.IsSelectAndDelete)
            {

                // In select-and-delete mode, clicking this command only leaves that mode; no file
                // is saved.
                LogSendManager.TrackEvent("CancelSelectAndDelete_OnCombindingDataSave");
                observableSettingManager.IsSelectAndDelete = false;
                return;
            }
            else
                LogSendManager.TrackEvent("OnCombindingDataSave");

            //データコピー
            try
            {
                //モデル情報取得
                TrainingItem training = parameter as TrainingItem;

                //モデルパス作成
                Models.Training model = training.Training;

                //保存ダイアログ表示
                SaveFileDialog sfd = new SaveFileDialog();
                // The dialog filter comes from resources and offers CSV files; a dismissed dialog
                // returns without copying or opening anything.
                sfd.FilterIndex = 1;
                sfd.Filter = Properties.Resources.IDS_OFD_CSVFilter;

                //キャンセルの場合復帰する
                if (!(sfd.ShowDialog().GetValueOrDefault()))
                    return;

                //保存ファイル　パス
                string saveFilePath = sfd.FileName;

                //マージ済み学習用データパス
                string combinedTrainingDataPath = Path.Combine(model.TrainingPath, Properties.Resources.IDS_DataCombine_AppliedTrainDataName);

                //マージ済み学習用データが存在したら
                if (FileUtility.ExistsFile(combinedTrainingDataPath))
                {
                    //ファイルコピー
                    File.Copy(combinedTrainingDataPath, saveFilePath, true);
                }

                //ファイルを選択した状態でフォルダを表示
                FileUtility.OpenFileDirectory(saveFilePath);

            }
            catch
            {
                // エラーが発生した場合
                MsgBoxPresenter.ShowMessageBox(
                              "IDS_OutputEvaluatePredFile_Error",   // メッセージボックスのタイトル
                              null,
                              Properties.Resources.IDS_OutputEvaluatePredFile_Error);
            }

        }

        /// <summary>
        /// マージ済み学習用データのコピーボタンのEnable設定
        /// </summary>
        /// <param name="parameter">対象の学習項目</param>
        /// <returns></returns>
        private bool CanCombindingDataSave(object parameter)
        {

            bool retValue = true;

            //モデル情報取得
            Models.Training model = (parameter as TrainingItem)?.Training;

            // The static Equals returns true for null, so a parameter that is not a TrainingItem,
            // or has no Training, disables the command.
            if (Equals(model, null))
                return false;


            //データ結合を使用しているかチェック
            if (!model.IsUseDataCombine)
                return false;

            //マージ済み学習用データパス
            string combinedTrainingDataPath = Path.Combine(model.TrainingPath, Properties.Resources.IDS_DataCombine_AppliedTrainDataName);

            // The file check is wrapped so that an exception disables the command instead of
            // reaching the command's CanExecute caller.
            try
            {
                //マージ済み学習用データが存在したらtrue
                retValue = FileUtility.ExistsFile(combinedTrainingDataPath);
            }
            catch (Exception ex)
            {
                Logger.Error($"[Error] CanCopyNewModel ErrorMessage = {ex.Message}");
                retValue = false;
            }


            // True only when data combining is used and the merged training data file exists at
            // the training path.
            return retValue;

        }

        /// <summary>
        /// 取説ポップアップOkボタン押下時のコールバック
        /// </summary>
        private void OnManulPopupOk(object parameter)
        {
            // Storing the flag keeps the manual popup from appearing on later launches; the chain
            // then resumes at the insight stage.
            SettingManager.IsDispManualPopup = true;

            DispPopupMsg(LoadDialogProgressState.InsightPromotionPopup);

        }

        /// <summary>
        /// インサイトポップアップOkボタン押下時のコールバック
        /// </summary>
        /// <param name="parameter">使用しない</param>
        private void OnInsightPopupOk(object parameter)
        {
            // Hiding the insight popup and resuming at the questionnaire stage finishes the
            // start-up chain that the insight stage paused.
            IsShowInsightPopup = false;
            DispPopupMsg(LoadDialogProgressState.InternalQuestionnairePopup);
        }
    }
}
