using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// SendFeedbackView.xaml の相互作用ロジック
    /// </summary>
    public partial class SendFeedbackView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SendFeedbackView()
        {
            InitializeComponent();
        }
    }
}
