using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Overlay;
using SodaGui.Views.Overlay;

namespace SodaGui.Utility
{
    public static class MsgBoxPresenter
    {
        public static void ShowMessageBox(string msgID, string title = null, string msg = null, MsgResultDelegate onResultAction = null,
    MsgButtonStyle style = MsgButtonStyle.OK, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center, MsgBoxTextColor textBrush = MsgBoxTextColor.Black,
    string okLabel = null, string cancelLabel = null, bool isOverlay = true, bool isLogSend = true, bool isClose = true, 
    bool isEndMsgBox = false, object obj=null, string copyText="", string subtext="", 
    string manualLink = "", string manualText = "", bool showCloseButton = false, bool isShowInAppHelpButton = true
            )
        {
            SynchronizationContext.Current?.Post(_ =>
            {
                var view = new MsgBoxView();
                view.Name = "MessageBox_" + msgID;
                view.MsgID.Text = msgID;

                var vm = new MsgBoxViewModel();
                vm.Title = title ?? string.Empty;
                vm.Text = msg ?? string.Empty;
                vm.ButtonStyle = style;
                vm.ButtonHorizontalAlignment = horizontalAlignment;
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
                vm.Parametor = obj;
                vm.CopyText = copyText;
                vm.SubText = subtext;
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
                if (isOverlay)
                {
                    vm.OVCount = OverlayCount.First;
                    OverlayViewModel.Instance.ShowOverlay(view, vm, VerticalAlignment.Center, HorizontalAlignment.Center, null, true, visible);
                }
                else
                {
                    var overlayContetn = OverlayViewModel.Instance.OverlayContent.DataContext as MsgBoxViewModel;
                    if (overlayContetn == null || (overlayContetn.IsEndMsgBox != true))
                    {
                        vm.OVCount = OverlayCount.Second;
                        OverlayOnOverlayViewModel.Instance.ShowOverlay(view, vm, VerticalAlignment.Center, HorizontalAlignment.Center, null, visible);
                    }
                }
            }, null);
        }

        public static Task<MsgResultState> ShowMessageBoxAsync(string msgID, string title = null, string msg = null,
        MsgButtonStyle style = MsgButtonStyle.OK, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center, MsgBoxTextColor textBrush = MsgBoxTextColor.Black,
        string okLabel = null, string cancelLabel = null, bool isOverlay = true, bool isLogSend = true, bool isClose = true, 
        bool isEndMsgBox = false, object obj = null, string copyText = "", string subtext = "",
        string manualLink = "", string manualText = "", bool showCloseButton = false, bool isShowInAppHelpButton = true
            )
        {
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
                MsgBoxView view = new MsgBoxView();
                MsgBoxViewModel vm = new MsgBoxViewModel();
                vm.Title = title ?? string.Empty;
                vm.Text = msg ?? string.Empty;
                OverlayViewModel.Instance.ShowOverlay(view, vm, VerticalAlignment.Center, HorizontalAlignment.Center, null, true, Visibility.Visible);
            }
        }
    }
}
