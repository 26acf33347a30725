using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// TrainingTimelineSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class TrainingTimelineSettingView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrainingTimelineSettingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ドロップされたファイルのパスを、ドロップ先の Tag に束縛したコマンドへ渡す
        /// </summary>
        private void OnFileDrop(object sender, DragEventArgs e)
        {
            var command = (sender as FrameworkElement)?.Tag as ICommand;
            var paths = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (command != null && paths != null && command.CanExecute(paths))
            {
                command.Execute(paths);
            }
        }
    }
}
