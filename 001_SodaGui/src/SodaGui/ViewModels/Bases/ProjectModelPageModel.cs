/*
 * Page model shared by the model creation and viewing pages. It adds a header sub-command, a
 * model-list toggle with its open state, a license alert message, and navigation to the viewer and
 * model-setting pages. When a page load completes, it opens the model list and recomputes the
 * license alert. When all setting overlays close, it recomputes the alert and shows in-app help.
 * Every model-list change made through SetIsModelListOpen also sends a ModelListOpen or
 * ModelListClose tracking event.
 */
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;
using SodaGui.Views;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SodaGui.ViewModels.Bases
{
    /// <summary>
    /// 作成/閲覧の共通ベースのページモデルクラス
    /// </summary>
    public class ProjectModelPageModel : ProjectPageModel
    {
        public ProjectModelPageModel(Frame frame) : base(frame)
        {
            HeaderSubCmd = new SimpleCommand(OnHeaderSubCmd);
            MoelListMenuClickCmd = new SimpleCommand(OnModelListMenuClickCmd);
            // The constructor assigns the property directly, so construction sends no tracking
            // event. UpdateLoadCompletedParametor opens the list again through SetIsModelListOpen.
            IsModelListOpen = true;
        }

        public ICommand HeaderSubCmd { get; private set; }
        public ICommand MoelListMenuClickCmd { get; private set; }
        public ICommand ModelDatasetChangeCmd { get; set; }

        private ModelListItemType currentModelListType;
        public ModelListItemType CurrentModelListType
        {
            get
            {
                return currentModelListType;
            }
            set
            {
                SetProperty(ref currentModelListType, value);
            }
        }

        /// <summary>モデル一覧を開いているか</summary>
        bool isModelListOpen;
        public bool IsModelListOpen
        {
            get { return isModelListOpen; }
            protected set { SetProperty(ref isModelListOpen, value); }
        }

        /// <summary>ライセンスアラート表示中か</summary>
        bool isDispLicenseAlert;
        public bool IsDispLicenseAlert
        {
            get { return isDispLicenseAlert; }
            private set { SetProperty(ref isDispLicenseAlert, value); }
        }

        /// <summary>ライセンスアラートメッセージ</summary>
        string licenseAlertMsg;
        public string LicenseAlertMsg
        {
            get { return licenseAlertMsg; }
            private set { SetProperty(ref licenseAlertMsg, value); }
        }


        /// <summary>現在表示中のTraining</summary>
        protected Training Training { get; set; }


        public override void UpdateLoadCompletedParametor(object parametor)
        {
            base.UpdateLoadCompletedParametor(parametor);

            // Each completed load reopens the list, even if it was closed, and logs ModelListOpen.
            SetIsModelListOpen(true);

            LicenseAlertSetting();
        }

        public override void CloseSettingOverlayAll()
        {
            base.CloseSettingOverlayAll();

            // The alert is recomputed before in-app help is shown, so the page reflects the
            // license info that is current when the overlays close.
            LicenseAlertSetting();
            InAppHelpPresenter.ShowInAppHelp(this);
        }


        /// <summary>ライセンスアラートの設定</summary>
        public void LicenseAlertSetting()
        {
            FeatureInfo featureInfo = SettingManager.UsedFeatureInfo;

            // The message is reset first so that a path matching no case leaves no message from an
            // earlier call.
            LicenseAlertMsg = string.Empty;

            if (featureInfo is null)
            {
                // With no feature info, the last login result picks the text. The first three
                // listed codes, and any unlisted code, keep the no-valid-license message, while
                // the other two switch to the expired message. The method returns before the date
                // checks.
                int lastLoginResult = SettingManager.LastLoginResultCode;
                LicenseAlertMsg = Resources.IDS_LicenseChecking_NoValidLicenseMsg;
                switch (lastLoginResult)
                {
                    case -2147483519:
                    case -2147483518:
                    case -2147483517:
                        LicenseAlertMsg = Resources.IDS_LicenseChecking_NoValidLicenseMsg;
                        break;
                    case -2147483516:
                    case -2147483515:
                        LicenseAlertMsg = Resources.IDS_LicenseAlertMsg_LicenseExpired;
                        break;
                    default:
                        break;
                }
                return;
            }

            int dispDay = 0;
            // If the resource text is not an integer, TryParse leaves dispDay at 0, so only
            // licenses with zero or fewer days left raise an alert.
            int.TryParse(Resources.IDS_LicenseAlertMsg_AlertDispDay, out dispDay);

            // ライセンスキーの期限が過ぎているか表示日数以内
            if (featureInfo.LicType == LicenseType.Trial && featureInfo.LeftDateCount <= dispDay)
            {
                // Example: with dispDay 14, a trial license with 10 days left, or with a negative
                // count once it has lapsed, gets the trial-limit text with its end date formatted
                // yyyy/MM/dd.
                LicenseAlertMsg = string.Format(Resources.IDS_LicenseAlertMsg_TrialLimit, featureInfo.LicenseEndDate.ToString("yyyy/MM/dd"));
                return;
            }
            else if (featureInfo.IsUsingPartialTrialLicense)
            {
                // 部分トライアルライセンスの場合で期限が過ぎているか表示日数以内
                if (featureInfo.TrialFeatureInfo.LeftDateCount <= dispDay)
                {
                    // For a partial trial, the days left come from TrialFeatureInfo. A
                    // LicensedFlags value of exactly 7 selects the F2 wording, and any other value
                    // selects the all-features wording. A partial trial outside the window, or a
                    // license of neither kind, leaves the message empty.
                    switch (featureInfo.LicensedFlags)
                    {
                        case 7u:
                            LicenseAlertMsg = string.Format(Resources.IDS_LicenseAlertMsg_TrialF2Limit, featureInfo.TrialFeatureInfo.LicenseEndDate.ToString("yyyy/MM/dd"));
                            break;
                        default:
                            LicenseAlertMsg = string.Format(Resources.IDS_LicenseAlertMsg_TrialAllFeat, featureInfo.TrialFeatureInfo.LicenseEndDate.ToString("yyyy/MM/dd"));
                            break;
                    }
                }
            }
        }

        /// <summary>画面遷移処理開始</summary>
        /// <param name="naviEvent">画面遷移先</param>
        /// <param name="data">Viewに渡すデータ</param>
        /// <returns>画面遷移が成功するかどうか</returns>
        public override bool NavigatPage(string naviEvent = "", object data = null)
        {
            FrameworkElement nextView = null;
            PageNavigateBase nextPageModel = null;
            // Only Viewer and ModelSetting are handled here, and each builds a fresh view and page
            // model on the same RootFrame. Every other key, including the empty default, goes to
            // the base class, whose result is returned.
            switch (naviEvent)
            {
                case "Viewer":
                    nextView = new ProjectViewerPage();
                    nextPageModel = new ProjectViewerPageModel(RootFrame);
                    break;
                case "ModelSetting":
                    nextView = new ModelSettingPage();
                    nextPageModel = new ModelSettingPageModel(RootFrame);
                    break;
                default:
                    return base.NavigatPage(naviEvent, data);
            }
            NavigatePageExecute(nextView, nextPageModel, data);
            // A handled target reports true once NavigatePageExecute has been called.
            return true;
        }

        /// <summary>ヘッダーボタンを押されたときの処理</summary>
        public override void OnHeaderCmd(object param)
        {
        }

        /// <summary>ヘッダーサブボタンを押されたときの処理</summary>
        public virtual void OnHeaderSubCmd(object param)
        {
        }

        public virtual void OnModelListMenuClickCmd(object param)
        {
            // The toggle reads the current field value, so each click flips the list and sends
            // exactly one open or close tracking event.
            SetIsModelListOpen(!isModelListOpen);
        }

        public void SetIsModelListOpen(bool isModelListOpen)
        {
            IsModelListOpen = isModelListOpen;
            LogSendManager.TrackEvent(isModelListOpen ? "ModelListOpen" : "ModelListClose");
        }
    }
}
