/*
 * Pairs a selected tab index with the collection of tab item contexts that the index points into.
 */
using SodaGui.ViewModels.Bases;
using System.Collections.ObjectModel;

namespace SodaGui.Interface
{
    /// <summary>
    /// TabItem付きのページを持つ、ViewModel系インタフェース
    /// 学習・想定関連にて利用
    /// </summary>
    public interface ITabPageViewModel
    {
        int SelectedTabIndex { get; set; }
        ObservableCollection<TabItemContext> TabItems { get; set; }
    }
}
