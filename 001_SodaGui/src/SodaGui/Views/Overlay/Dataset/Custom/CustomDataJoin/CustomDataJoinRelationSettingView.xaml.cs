using System.Windows.Controls;

namespace SodaGui.Views.Overlay.Dataset.Custom.CustomDataJoin
{
    /// <summary>
    /// CustomDataJoinRelationSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class CustomDataJoinRelationSettingView : UserControl
    {
        public CustomDataJoinRelationSettingView()
        {
            InitializeComponent();
        }
    }
}
