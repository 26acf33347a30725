/*
 * User control that calls Loaded() on its ModelUpdateTrainingFileSelectViewModel data context when
 * its Loaded event fires, and does nothing under any other data context. WPF raises Loaded again
 * each time the control re-enters the visual tree, so that call can repeat.
 */
using System.Windows;
using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// ModelUpdateTrainingFileSelectView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelUpdateTrainingFileSelectView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ModelUpdateTrainingFileSelectView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 表示時にモデル更新の説明を出す
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            (DataContext as SodaGui.ViewModels.Overlay.ModelUpdateTrainingFileSelectViewModel)?.Loaded();
        }
    }
}
