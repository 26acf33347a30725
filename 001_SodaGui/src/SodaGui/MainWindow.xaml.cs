/*
 * Hosts the frame that shows pages and hands navigation and closing to MainWindowModel. The window
 * opens on the "Load" page; App calls NavigateHome after the engine has initialized.
 */
using System.ComponentModel;
using System.Windows;
using SodaGui.ViewModels;

namespace SodaGui
{
    /// <summary>
    /// メインウィンドウ（ページを表示するフレームとオーバーレイ）
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly MainWindowModel model;

        public MainWindow()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the named MainFrame the model
            // navigates in.
            this.model = new MainWindowModel(this.MainFrame);
            this.DataContext = this.model;
            this.model.NavigatPage("Load");
        }

        /// <summary>
        /// ホーム画面（モデル一覧）へ遷移する
        /// </summary>
        public void NavigateHome()
        {
            this.model.NavigatPage("ModelResult");
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Runs after base.OnClosing has raised the Closing event; the command receives no
            // arguments, so it cannot cancel this close through e.
            this.model.MainWindowClosingCmd.Execute(null);
        }
    }
}
