/*
 * Carries what one tab needs: a label, a view, a view model and a name for logs. Tabs start
 * enabled because the constructor sets IsEnabled to true.
 */
using SodaGui.Interface;
using System.Windows;
namespace SodaGui.ViewModels.Bases
{
    /// <summary>
    /// TabItemで使用するコンテキスト
    /// </summary>
    public class TabItemContext : SharedPropertyBase
    {
        public TabItemContext()
        {
            IsEnabled = true;
        }
        public string Label { get; set; }
        public FrameworkElement View { get; set; }
        public PageNavigateBase ViewModel { get; set; }
        public bool IsEnabled { get; set; }
        public string LogDispName { get; set; }
    }
}
