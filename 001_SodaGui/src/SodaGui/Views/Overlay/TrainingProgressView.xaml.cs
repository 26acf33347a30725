/*
 * Code-behind for a WPF user control that loads its XAML and passes its OnLoaded event on to the
 * TrainingProgressViewModel held as DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// TrainingProgressView.xaml の相互作用ロジック
    /// </summary>
    public partial class TrainingProgressView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrainingProgressView()
        {
            // When DataContext is null or of another type, the forwarded call is skipped silently.
            InitializeComponent();
        }

        /// <summary>
        /// 表示時に学習を始める
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            (DataContext as SodaGui.ViewModels.Overlay.TrainingProgressViewModel)?.OnLoaded(sender, e);
        }
    }
}
