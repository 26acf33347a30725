using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// QuestionnaireView.xaml の相互作用ロジック
    /// </summary>
    public partial class QuestionnaireView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public QuestionnaireView()
        {
            InitializeComponent();
        }
    }
}
