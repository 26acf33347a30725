/*
 * Builds message-box views and view models and shows them on one of the app's stacked overlay
 * layers, each reached through a singleton overlay view model. Every display is posted to the
 * caller's SynchronizationContext, so the box appears later on that context. The full
 * ShowMessageBox overload does the work, and the short overload and ShowMessageBoxAsync adapt
 * their arguments and results to it. ShowOverlayMessageBox chooses the lowest free layer itself
 * when its callback runs. The static queueGeneration lets a caller drop boxes that are posted but
 * not yet shown, and CloseParentOverlay closes the layer beneath a box whose buttons should
 * dismiss it.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Overlay;
using SodaGui.Views.Overlay;

namespace SodaGui.Utility
{
    public static class MsgBoxPresenter
    {
        /// <summary>
        /// ShowMessageBox で表示待ちに積んだメッセージボックスの世代（ClearQueue で進め、前の世代は表示しない）
        /// </summary>
        private static int queueGeneration;

        /// <param name="autoClose">ボタン操作でメッセージボックス自身を閉じる</param>
        /// <param name="autoCloseParent">ボタン操作でメッセージボックスの下の層も閉じる</param>
        /// <param name="ClearQueue">表示待ちに積まれたまだ表示していないメッセージボックスを表示せずに捨てる</param>
        /// <param name="isHideWindow">枠（インアプリヘルプボタンを含む）を隠して表示する</param>
        /// <param name="error">本文をエラー色（赤）で表示する</param>
        /// <param name="buttonNameLeft">OK ボタンのラベル（okLabel 未指定のとき）</param>
        /// <param name="buttonNameRight">Cancel ボタンのラベル（cancelLabel 未指定のとき）</param>
        /// <param name="isCenter">本文を中央揃えにする</param>
        /// <param name="imageSource">本文の上に表示する画像</param>
        public static void ShowMessageBox(string msgID, string title = null, string msg = null, MsgResultDelegate onResultAction = null,
    MsgButtonStyle style = MsgButtonStyle.OK, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center, MsgBoxTextColor textBrush = MsgBoxTextColor.Black,
    string okLabel = null, string cancelLabel = null, bool isOverlay = true, bool isLogSend = true, bool isClose = true, 
    bool isEndMsgBox = false, object obj=null, string copyText="", string subtext="", 
    string manualLink = "", string manualText = "", bool showCloseButton = false, bool isShowInAppHelpButton = true,
    bool autoClose = true, bool autoCloseParent = false, bool ClearQueue = false, bool isHideWindow = false, bool error = false,
    string buttonNameLeft = null, string buttonNameRight = null, bool isCenter = false, ImageSource imageSource = null
            )
        {
            // The generation is captured before posting and compared inside the callback. If box A
            // is posted at generation 0 and box B is then requested with ClearQueue, the count
            // becomes 1; A's callback sees 0 ≠ 1 and returns without showing, while B, captured as
            // 1, still shows. A dropped box never calls its result delegate.
            if (ClearQueue)
            {
                queueGeneration++;
            }
            int generation = queueGeneration;
            // When the calling thread has no SynchronizationContext nothing is posted, so no box
            // appears and onResultAction is never invoked.
            SynchronizationContext.Current?.Post(_ =>
            {
                if (generation != queueGeneration)
                {
                    return;
                }
                var view = new MsgBoxView();
                view.Name = "MessageBox_" + msgID;
                view.MsgID.Text = msgID;
                view.MsgText.TextAlignment = isCenter ? TextAlignment.Center : TextAlignment.Left;
                view.MsgImage.Source = imageSource;

                var vm = new MsgBoxViewModel();
                vm.Title = title ?? string.Empty;
                vm.Text = msg ?? string.Empty;
                vm.ButtonStyle = style;
                vm.ButtonHorizontalAlignment = horizontalAlignment;
                // Text is black only when textBrush is Black and error is false; any other color
                // value, or error = true, gives red.
                vm.TextBrush = (textBrush == MsgBoxTextColor.Black && !error ?
                    new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)) :
                    new SolidColorBrush(Color.FromArgb(255, 255, 0, 0))
                );
                // The OK label is taken from okLabel, then buttonNameLeft, then the resource
                // default; the Cancel label follows the same order with cancelLabel and
                // buttonNameRight.
                vm.OKButtonLabel = okLabel ?? buttonNameLeft ?? Resources.IDS_Msg_OK;
                vm.CancelButtonLabel = cancelLabel ?? buttonNameRight ?? Resources.IDS_Msg_Cancel;
                vm.IsLogSend = isLogSend;
                // The box closes itself on a button press only when both isClose and autoClose are
                // true.
                vm.IsClose = isClose && autoClose;
                vm.DispMessageID = msgID;
                vm.IsEndMsgBox = isEndMsgBox;
                vm.Parametor = obj;
                vm.CopyText = copyText;
                vm.SubText = subtext;
                vm.ManualLink = manualLink;
                vm.ManualText = manualText;
                vm.ShowCloseButton = showCloseButton;
                // The in-app help button is shown only when it is requested and the frame is not
                // hidden.
                var visible = isShowInAppHelpButton && !isHideWindow ? Visibility.Visible : Visibility.Collapsed;

                if (onResultAction != null)
                {
                    vm.Result = (stat, param) =>
                    {
                        onResultAction(stat, param);
                    };
                }
                // Wraps whatever Result is already set, so the layer beneath closes first and the
                // caller's delegate runs after it. vm.OVCount is read at click time, after it is
                // assigned below. For a box tagged OverlayCount.First, CloseParentOverlay matches
                // no case and closes nothing.
                if (autoCloseParent)
                {
                    var result = vm.Result;
                    vm.Result = (stat, param) =>
                    {
                        CloseParentOverlay(vm.OVCount);
                        result?.Invoke(stat, param);
                    };
                }
                if (isOverlay)
                {
                    // With isOverlay the box always takes the first layer and is tagged First for
                    // CloseParentOverlay.
                    vm.OVCount = OverlayCount.First;
                    OverlayViewModel.Instance.ShowOverlay(view, vm, VerticalAlignment.Center, HorizontalAlignment.Center, null, true, visible);
                }
                else
                {
                    // Otherwise the box goes on the second layer, unless the first layer holds a
                    // message box marked IsEndMsgBox. In that case the box is not shown and its
                    // result delegate never runs.
                    var overlayContetn = OverlayViewModel.Instance.OverlayContent.DataContext as MsgBoxViewModel;
                    if (overlayContetn == null || (overlayContetn.IsEndMsgBox != true))
                    {
                        vm.OVCount = OverlayCount.Second;
                        OverlayOnOverlayViewModel.Instance.ShowOverlay(view, vm, VerticalAlignment.Center, HorizontalAlignment.Center, null, visible);
                    }
                }
            }, null);
        }

        /// <summary>
        /// メッセージIDと本文を指定してメッセージボックスを表示する。1層目が表示中のときはその上の層に表示する。
        /// </summary>
        /// <param name="messageID">メッセージID</param>
        /// <param name="message">本文</param>
        /// <param name="handler">結果通知</param>
        /// <param name="isCenterButton">ボタンを中央に配置する（hAlignment に代わる）</param>
        /// <param name="title">タイトル</param>
        /// <param name="subMessage">補足メッセージ（コピー用テキスト欄に表示）</param>
        /// <param name="btnStyle">ボタン表示</param>
        /// <param name="hAlignment">ボタン横方向位置</param>
        /// <param name="messageColor">本文の色</param>
        /// <param name="btnOKCommand">OK ボタンで実行するコマンド</param>
        /// <param name="btnCancelCommand">Cancel ボタンで実行するコマンド</param>
        /// <param name="isUnNotice">ボタン操作のログを送信しない</param>
        /// <param name="showCancel">Cancel ボタンを表示する（false のときは OK ボタンのみ）</param>
        /// <param name="closeByResult">ボタン操作でメッセージボックスを閉じる</param>
        /// <param name="isCenter">本文を中央揃えにする</param>
        /// <param name="imageSource">本文の上に表示する画像</param>
        /// <param name="header">見出し（title 未指定のときタイトルに表示）</param>
        /// <param name="subMessageLabel">本文の下に表示する補足ラベル</param>
        public static void ShowMessageBox(string messageID, string message, MsgResultDelegate handler = null, bool isCenterButton = false,
            string title = null, string subMessage = null, MsgButtonStyle btnStyle = MsgButtonStyle.OK, HorizontalAlignment hAlignment = HorizontalAlignment.Center,
            MsgBoxTextColor messageColor = MsgBoxTextColor.Black, ICommand btnOKCommand = null, ICommand btnCancelCommand = null,
            bool isUnNotice = false, bool showCancel = true, bool closeByResult = true, bool isCenter = false, ImageSource imageSource = null,
            string header = "", string subMessageLabel = "")
        {
            // The result state is first routed to the optional commands (OK to btnOKCommand,
            // Cancel to btnCancelCommand, each given the result parameter). handler is then called
            // for every state.
            MsgResultDelegate onResult = (state, param) =>
            {
                if (state == MsgResultState.OK)
                {
                    btnOKCommand?.Execute(param);
                }
                else if (state == MsgResultState.Cancel)
                {
                    btnCancelCommand?.Execute(param);
                }
                handler?.Invoke(state, param);
            };
            // Arguments are translated for the full overload: title falls back to header (itself
            // "" by default), showCancel = false forces MsgButtonStyle.OK, isCenterButton
            // overrides hAlignment, isUnNotice is inverted into isLogSend, and subMessage goes to
            // the copy-text field. The layer is fixed at call time: the first layer if its overlay
            // is not displayed, otherwise the second.
            ShowMessageBox(messageID, title ?? header, message, onResult,
                showCancel ? btnStyle : MsgButtonStyle.OK, isCenterButton ? HorizontalAlignment.Center : hAlignment, messageColor,
                isOverlay: !OverlayViewModel.Instance.GetIsDispOverlay(), isLogSend: !isUnNotice, isClose: closeByResult,
                copyText: subMessage ?? "", subtext: subMessageLabel, isCenter: isCenter, imageSource: imageSource);
        }

        /// <summary>
        /// メッセージボックスを表示した層の下の層を閉じる
        /// </summary>
        /// <param name="count">メッセージボックスを表示した層</param>
        private static void CloseParentOverlay(OverlayCount count)
        {
            // Maps the layer a box sits on to the layer directly beneath it: Second closes the
            // first overlay, Third the second and Fourth the third. First, and any other value,
            // close nothing.
            switch (count)
            {
                case OverlayCount.Second:
                    OverlayViewModel.Instance.CloseOverlay();
                    break;
                case OverlayCount.Third:
                    OverlayOnOverlayViewModel.Instance.CloseOverlay();
                    break;
                case OverlayCount.Fourth:
                    OverlayOnThirdOverlayViewModel.Instance.CloseOverlay();
                    break;
            }
        }

        public static Task<MsgResultState> ShowMessageBoxAsync(string msgID, string title = null, string msg = null,
        MsgButtonStyle style = MsgButtonStyle.OK, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center, MsgBoxTextColor textBrush = MsgBoxTextColor.Black,
        string okLabel = null, string cancelLabel = null, bool isOverlay = true, bool isLogSend = true, bool isClose = true, 
        bool isEndMsgBox = false, object obj = null, string copyText = "", string subtext = "",
        string manualLink = "", string manualText = "", bool showCloseButton = false, bool isShowInAppHelpButton = true
            )
        {
            // Bridges the callback to a Task that the first button result completes with its
            // state. If the box is never shown (no SynchronizationContext, a newer ClearQueue
            // generation, or an end-message box beneath it), the task never completes.
            var tcs = new TaskCompletionSource<MsgResultState>();
            MsgResultDelegate dlg = (state, param) =>
            {
                tcs.SetResult(state);
            };
            ShowMessageBox(msgID, title, msg, dlg, style, horizontalAlignment, textBrush, okLabel, cancelLabel, isOverlay, isLogSend, isClose, 
                isEndMsgBox, obj, copyText, subtext,
                manualLink, manualText, showCloseButton, isShowInAppHelpButton);
            return tcs.Task;
        }

        public static void ShowOverlayMessageBox(string msgID,string title = null, string msg = null, MsgResultDelegate onResultAction = null,
            MsgButtonStyle style = MsgButtonStyle.OK, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center, MsgBoxTextColor textBrush = MsgBoxTextColor.Black,
            string okLabel = null, string cancelLabel = null, bool isLogSend = true, bool isClose = true, bool isEndMsgBox = false, 
            object obj = null, string copyText = "", string subtext = "",
            string manualLink = "", string manualText = "", bool showCloseButton = false, bool isShowInAppHelpButton = true
            )
        {
            // The try covers only creating and posting the callback; exceptions thrown later
            // inside the posted code are not caught here.
            try
            {
                SynchronizationContext.Current?.Post(_ =>
                {
                    MsgBoxView view = new MsgBoxView();
                    view.Name = "MessageBox_" + msgID;
                    view.MsgID.Text = msgID;

                    MsgBoxViewModel vm = new MsgBoxViewModel();
                    vm.Title = title ?? string.Empty;
                    vm.Text = msg ?? string.Empty;
                    vm.ButtonStyle = style;
                    vm.ButtonHorizontalAlignment = horizontalAlignment;
                    // There is no error flag here, so textBrush alone picks black or red, and
                    // Parametor is not set.
                    vm.TextBrush = (textBrush == MsgBoxTextColor.Black ?
                        new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)) :
                        new SolidColorBrush(Color.FromArgb(255, 255, 0, 0))
                    );
                    vm.OKButtonLabel = okLabel ?? Resources.IDS_Msg_OK;
                    vm.CancelButtonLabel = cancelLabel ?? Resources.IDS_Msg_Cancel;
                    vm.IsLogSend = isLogSend;
                    vm.IsClose = isClose;
                    vm.DispMessageID = msgID;
                    vm.IsEndMsgBox = isEndMsgBox;
                    vm.SubText = subtext;
                    vm.CopyText = copyText;
                    vm.ManualLink = manualLink;
                    vm.ManualText = manualText;
                    vm.ShowCloseButton = showCloseButton;
                    var visible = isShowInAppHelpButton ? Visibility.Visible : Visibility.Collapsed;

                    if (onResultAction != null)
                    {
                        vm.Result = (stat, param) =>
                        {
                            onResultAction(stat, param);
                        };
                    }
                    // The first of the four layers whose overlay is not displayed takes the box,
                    // checked when the callback runs. Each upper layer is skipped when the layer
                    // beneath holds a message box with IsEndMsgBox set, and then nothing is shown.
                    if (OverlayViewModel.Instance.GetIsDispOverlay() == false)//first
                    {
                        vm.OVCount = OverlayCount.First;
                        OverlayViewModel.Instance.ShowOverlay(view, vm, VerticalAlignment.Center, HorizontalAlignment.Center, null, true, visible);
                    }
                    else if (OverlayOnOverlayViewModel.Instance.GetIsDispOverlay() == false)//second
                    {
                        var overlayContetn = OverlayViewModel.Instance.OverlayContent.DataContext as MsgBoxViewModel;
                        if (overlayContetn == null || (overlayContetn.IsEndMsgBox != true))
                        {
                            vm.OVCount = OverlayCount.Second;
                            OverlayOnOverlayViewModel.Instance.ShowOverlay(view, vm, VerticalAlignment.Center, HorizontalAlignment.Center, null, visible);
                        }
                    }
                    else if (OverlayOnThirdOverlayViewModel.Instance.GetIsDispOverlay() == false)//third
                    {
                        var overlayContetn = OverlayOnOverlayViewModel.Instance.OverlayContent.DataContext as MsgBoxViewModel;
                        if (overlayContetn == null || (overlayContetn.IsEndMsgBox != true))
                        {
                            vm.OVCount = OverlayCount.Third;
                            OverlayOnThirdOverlayViewModel.Instance.ShowOverlay(view, vm, VerticalAlignment.Center, HorizontalAlignment.Center, null, visible);
                        }
                    }
                    else//fouth
                    {
                        // This branch is reached only when the first three layers are all
                        // displayed.
                        var overlayContetn = OverlayOnThirdOverlayViewModel.Instance.OverlayContent.DataContext as MsgBoxViewModel;
                        if (overlayContetn == null || (overlayContetn.IsEndMsgBox != true))
                        {
                            vm.OVCount = OverlayCount.Fourth;
                            OverlayOnFourthOverlayViewModel.Instance.ShowOverlay(view, vm, VerticalAlignment.Center, HorizontalAlignment.Center, null, visible);
                        }
                    }
                }, null);
            }
            catch
            {
                // When posting fails, a bare box with only title and text set and no result
                // delegate is shown directly on the first layer from the calling thread.
                MsgBoxView view = new MsgBoxView();
                MsgBoxViewModel vm = new MsgBoxViewModel();
                vm.Title = title ?? string.Empty;
                vm.Text = msg ?? string.Empty;
                OverlayViewModel.Instance.ShowOverlay(view, vm, VerticalAlignment.Center, HorizontalAlignment.Center, null, true, Visibility.Visible);
            }
        }
    }
}
