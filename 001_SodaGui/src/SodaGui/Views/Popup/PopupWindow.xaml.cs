/*
 * Popup window whose close request is routed through its PopupWindowViewModel. A close goes ahead
 * only once the view model reports IsClosing; otherwise it is cancelled and the view model's
 * CloseCmd runs instead. When the popup closes while it is active, its Owner is activated again.
 */
using System;
using System.Windows;
using System.Windows.Threading;

using SodaGui.ViewModels;

namespace SodaGui.Views.Popup
{
    /// <summary>
    /// PopupWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class PopupWindow : Window
    {
        #region ** public method

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PopupWindow()
        {
            InitializeComponent();

            // ClosingEventの登録
            Closing += PopupWindow_Closing;
        }

        #endregion ** public method

        #region ** private method

        private void PopupWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (IsActive)
            {
                Closed += OnPopupWindowClosed;
            }

            PopupWindowViewModel dc = DataContext as PopupWindowViewModel;

            // A DataContext that is not a PopupWindowViewModel counts as closing. The handler then
            // unsubscribes itself, so no later Closing event is intercepted.
            if (dc?.IsClosing ?? true)
            {
                Closing -= PopupWindow_Closing;
                return;
            }

            e.Cancel = true;

            Action refreshHandler = () => { dc.CloseCmd.Execute(null); };
            // BeginInvoke at Background priority runs the command after this Closing handler has
            // returned, rather than inside it.
            Dispatcher.BeginInvoke(refreshHandler, DispatcherPriority.Background);
        }

        private void OnPopupWindowClosed(object sender, EventArgs e)
        {
            Closed -= OnPopupWindowClosed;

            // OnPopupWindowClosedイベントを受理した場合、前Windowをアクティブにする
            Owner?.Activate();
        }

        #endregion ** private method
    }
}
