using System.Windows.Controls;

namespace SodaGui.Views.Popup
{
    /// <summary>
    /// QuestionnairePopupView.xaml の相互作用ロジック
    /// </summary>
    public partial class QuestionnairePopupView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public QuestionnairePopupView()
        {
            InitializeComponent();
        }
    }
}
