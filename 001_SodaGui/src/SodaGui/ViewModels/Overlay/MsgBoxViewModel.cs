/*
 * View model behind an overlay message box. Bindable text, labels, color and button style raise
 * change notifications through SetProperty, and the OK, Cancel and Close commands all funnel into
 * MsgResult. MsgResult first closes the overlay layer chosen by OVCount when IsClose is set. If
 * IsLogSend is set, it then tracks an event named from the button and DispMessageID, and finally
 * invokes the Result callback with the state and Parametor. Callers set Result, Parametor and the
 * flags after construction and before a button is pressed, since the commands read them only at
 * click time.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// メッセージボックスのViewModel
    /// </summary>
    public class MsgBoxViewModel : SharedPropertyBase
    {

        #region プロパティ
        /// <summary>
        /// タイトル表示
        /// </summary>
        private string title;
        /// <summary>
        /// タイトル表示取得/設定
        /// </summary>
        public string Title
        {
            get { return this.title; }
            // Routed through the base class SetProperty, as every bindable property in this class
            // is, rather than writing the field directly.
            set { SetProperty(ref this.title, value); }
        }

        /// <summary>
        /// テキスト表示
        /// </summary>
        private string text;
        /// <summary>
        /// テキスト表示取得/設定
        /// </summary>
        public string Text
        {
            get { return this.text; }
            set { SetProperty(ref this.text, value); }
        }

        /// <summary>
        /// ボタン表示
        /// </summary>
        private MsgButtonStyle buttonStyle;
        /// <summary>
        /// ボタン表示取得/設定
        /// </summary>
        public MsgButtonStyle ButtonStyle
        {
            get { return this.buttonStyle; }
            set { SetProperty(ref this.buttonStyle, value); }
        }

        /// <summary>
        /// ボタン横方向位置
        /// </summary>
        private HorizontalAlignment buttonHorizontalAlignment;
        /// <summary>
        /// ボタン横方向位置取得/設定
        /// </summary>
        public HorizontalAlignment ButtonHorizontalAlignment
        {
            // Neither constructor assigns this, so it starts at HorizontalAlignment's zero value,
            // Left.
            get { return this.buttonHorizontalAlignment; }
            set { SetProperty(ref this.buttonHorizontalAlignment, value); }
        }

        /// <summary>
        /// OKボタンのラベル
        /// </summary>
        private string okButtonLabel;
        /// <summary>
        /// OKボタンのラベル取得/設定
        /// </summary>
        public string OKButtonLabel
        {
            get { return this.okButtonLabel; }
            set { SetProperty(ref this.okButtonLabel, value); }
        }

        /// <summary>
        /// キャンセルボタンのラベル
        /// </summary>
        private string cancelButtonLabel;
        /// <summary>
        /// キャンセルボタンのラベル取得/設定
        /// </summary>
        public string CancelButtonLabel
        {
            get { return this.cancelButtonLabel; }
            set { SetProperty(ref this.cancelButtonLabel, value); }
        }

        /// <summary>
        /// テキスト色
        /// </summary>
        private Brush textBrush;
        /// <summary>
        /// テキスト色取得/設定
        /// </summary>
        public Brush TextBrush
        {
            // Both constructors assign a new opaque black brush per instance.
            get { return this.textBrush; }
            set { SetProperty(ref this.textBrush, value); }
        }

        /// <summary>
        /// パラメタ
        /// </summary>
        public object Parametor { get; set; }

        /// <summary>
        /// 結果通知デリゲータ
        /// </summary>
        public MsgResultDelegate Result { get; set; }

        /// <summary>
        /// ログ送信用フラグ
        /// </summary>
        public bool IsLogSend { get; set; }

        /// <summary>
        /// クローズフラグ
        /// </summary>
        public bool IsClose { get; set; }

        /// <summary>
        /// 表示中のメッセージID
        /// </summary>
        public string DispMessageID { get; set; }

        /// <summary>
        /// 閉じる場所
        /// </summary>
        public OverlayCount OVCount { get; set; }

        /// <summary>
        /// メッセージボックスがこれ以上開かない（エラーが継続する）
        /// </summary>
        public bool IsEndMsgBox { get; set; }

        /// <summary>
        /// テキストボックスコピー用テキスト取得/設定
        /// </summary>
        private string copyText;
        public string CopyText
        {
            get { return this.copyText; }
            set { SetProperty(ref this.copyText, value); }
        }

        /// <summary>
        /// 補足メッセージ
        /// </summary>
        private string subText;
        public string SubText
        {
            get { return this.subText; }
            set { SetProperty(ref this.subText, value); }
        }

        /// <summary>
        /// マニュアルへの遷移URL
        /// </summary>
        private string manualLink;
        /// <summary>
        /// A path relative to the tutorial document folder; ManualCmd combines the two paths before
        /// starting a process on the result.
        /// </summary>
        public string ManualLink
        {
            get { return this.manualLink; }
            set { SetProperty(ref this.manualLink, value); }
        }

        /// <summary>
        /// マニュアルのテキスト
        /// </summary>
        private string manualText;
        public string ManualText
        {
            get { return this.manualText; }
            set { SetProperty(ref this.manualText, value); }
        }

        /// <summary>
        /// Closeボタンを表示するか
        /// </summary>
        private bool showCloseButton;
        /// <summary>
        /// Neither constructor sets this, so it starts false until a caller turns it on.
        /// </summary>
        public bool ShowCloseButton
        {
            get { return this.showCloseButton; }
            set { SetProperty(ref this.showCloseButton, value); }
        }
        #endregion

        #region ICommand
        /// <summary>
        /// OK ボタンコマンド定義
        /// </summary>
        public ICommand OkCmd { get; private set; }

        /// <summary>
        /// Cancel ボタンコマンド定義
        /// </summary>
        public ICommand CancelCmd { get; private set; }

        /// <summary>
        /// Close ボタンコマンド定義
        /// </summary>
        public ICommand CloseCmd { get; private set; }

        /// <summary>
        /// マニュアル ボタンコマンド定義
        /// </summary>
        public ICommand ManualCmd { get; private set; }

        /// <summary>
        /// InApp Help 表示コマンド定義
        /// </summary>
        public ICommand InAppHelpClick { get; private set; }
        #endregion


        /// <summary>
        /// Wires all five commands and sets defaults: empty black text, a single OK button, and
        /// flags that close the first overlay layer and log the result.
        /// </summary>
        public MsgBoxViewModel()
        {
            // Each button command passes Parametor as read at click time, so a Parametor assigned
            // after construction is still delivered to Result.
            this.OkCmd = new SimpleCommand(p =>
            {
                this.MsgResult(MsgResultState.OK, this.Parametor);
            });

            this.CancelCmd = new SimpleCommand(p =>
            {
                this.MsgResult(MsgResultState.Cancel, this.Parametor);
            });

            this.CloseCmd = new SimpleCommand(p =>
            {
                this.MsgResult(MsgResultState.Close, this.Parametor);
            });

            this.ManualCmd = new SimpleCommand(p =>
            {
                // The tracking event is sent before the launch, so the click is recorded even when
                // opening the manual then fails.
                try
                {
                    LogSendManager.TrackEvent("MsgBoxHelpButtonClick_" + this.DispMessageID);

                    // Starts a process on the tutorial folder combined with ManualLink; any
                    // exception from building the path or starting the process lands in the catch
                    // below.
                    System.Diagnostics.Process.Start(System.IO.Path.Combine(FileUtility.GetTutorialDocPath(false), this.ManualLink));
                }
                catch
                {
                    // A failure is shown as another OK-only overlay message with a centered button
                    // and black text, instead of escaping from the command.
                    MsgBoxPresenter.ShowOverlayMessageBox("IDS_ErrorMsg_FileOpenFailed", null, Resources.IDS_ErrorMsg_FileOpenFailed, null, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);
                }
                return;
            });

            this.Title = string.Empty;
            this.Text = string.Empty;
            // Opaque black: alpha 0xFF with zero red, green and blue.
            this.TextBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
            this.ButtonStyle = MsgButtonStyle.OK;
            this.OKButtonLabel = Resources.IDS_Msg_OK;
            this.CancelButtonLabel = Resources.IDS_Msg_Cancel;

            // With these defaults, a button press closes the first overlay layer, sends a tracking
            // event and hands Result a null parameter.
            this.Parametor = null;
            this.OVCount = OverlayCount.First;
            this.IsLogSend = true;
            this.IsClose = true;
            this.DispMessageID = string.Empty;
            this.IsEndMsgBox = false;
            this.CopyText = "";
            this.ManualLink = "";
            this.ManualText = string.Empty;

            // MsgBoxからヘルプへのCommandParam ：IDS_Manual_MsgBox_Error_Title
            this.InAppHelpClick = new SimpleCommand(this.OnInAppHelpClick);
        }

        /// <summary>
        /// Applies the same defaults as the parameterless constructor, except that the text and
        /// button style come from the arguments; the style defaults to OK-only.
        /// </summary>
        public MsgBoxViewModel(string msg, MsgButtonStyle bstyle = MsgButtonStyle.OK)
        {
            this.OkCmd = new SimpleCommand(p =>
            {
                this.MsgResult(MsgResultState.OK, this.Parametor);
            });

            this.CancelCmd = new SimpleCommand(p =>
            {
                this.MsgResult(MsgResultState.Cancel, this.Parametor);
            });

            this.CloseCmd = new SimpleCommand(p =>
            {
                this.MsgResult(MsgResultState.Close, this.Parametor);
            });

            this.Title = string.Empty;
            this.Text = msg;
            this.TextBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
            this.ButtonStyle = bstyle;
            this.OKButtonLabel = Resources.IDS_Msg_OK;
            this.CancelButtonLabel = Resources.IDS_Msg_Cancel;

            this.Parametor = null;
            this.OVCount = OverlayCount.First;
            this.IsLogSend = true;
            this.IsClose = true;
            this.DispMessageID = string.Empty;
            this.IsEndMsgBox = false;
            this.CopyText = "";
            this.ManualLink = "";
            this.ManualText = string.Empty;

            // MsgBoxからヘルプへのCommandParam ：IDS_Manual_MsgBox_Error_Title
            this.InAppHelpClick = new SimpleCommand(this.OnInAppHelpClick);
        }

        /// <summary>
        /// メッセージボックスのクローズと通知処理
        /// </summary>
        /// <param name="state"></param>
        /// <param name="param"></param>
        protected void MsgResult(MsgResultState state, object param = null)
        {
            // When IsClose is false the overlay stays open and only the logging and the callback
            // run, so the caller can keep the box on screen.
            if (this.IsClose)
            {
                // OVCount picks which overlay layer to close; for example, Second closes
                // OverlayOnOverlayViewModel.Instance. Fourth, and any value not listed, falls
                // through to the fourth layer.
                switch (this.OVCount)
                {
                    case OverlayCount.First:
                        OverlayViewModel.Instance.CloseOverlay();
                        break;
                    case OverlayCount.Second:
                        OverlayOnOverlayViewModel.Instance.CloseOverlay();
                        break;
                    case OverlayCount.Third:
                        OverlayOnThirdOverlayViewModel.Instance.CloseOverlay();
                        break;
                    case OverlayCount.Fourth:
                    default:
                        OverlayOnFourthOverlayViewModel.Instance.CloseOverlay();
                        break;
                }
            }

            // Event names are a per-button prefix followed by DispMessageID; an ID of ABC pressed
            // with Cancel gives MsgBox_Cancel_ABC.
            if (this.IsLogSend)
            {
                switch (state)
                {
                    case MsgResultState.OK:
                        LogSendManager.TrackEvent("MsgBox_OK_" + this.DispMessageID);
                        break;
                    case MsgResultState.Cancel:
                        LogSendManager.TrackEvent("MsgBox_Cancel_" + this.DispMessageID);
                        break;
                    case MsgResultState.Close:
                        LogSendManager.TrackEvent("MsgBox_Close_" + this.DispMessageID);
                        break;
                    // Other MsgResultState values send no tracking event but still reach the
                    // Result callback below.
                    default:
                        break;
                }
            }

            // 呼び出し元にイベントを投げる
            this.Result?.Invoke(state, param);
        }

        /// <summary>
        /// InApp Helpを表示します
        /// </summary>
        /// <param name="parameter"></param>
        private void OnInAppHelpClick(object parameter)
        {
            // Passes the current cursor position and this view model to the help presenter.
            Point posi = CursorUtility.GetCursorPos();
            InAppHelpPresenter.ShowInAppHelp(this, true, posi);
        }
    }
}
