// Stand-in for LiveCharts 0.9 (not served by NuGet): the values a series plots.
// ChartValues<T> is an observable list; the chart redraws when it changes.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace LiveCharts
{
    /// <summary>
    /// Series.Values の型。要素の型を問わず Add できる。
    /// </summary>
    public interface IChartValues : IList, INotifyCollectionChanged
    {
    }

    /// <summary>
    /// グラフに描く値の一覧
    /// </summary>
    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
        /// <summary>
        /// Unlike LiveCharts, where ChartValues builds on NoisyCollection, this list is a plain
        /// ObservableCollection.
        /// </summary>
        public ChartValues()
        {
        }

        public ChartValues(IEnumerable<T> values) : base(values)
        {
        }
    }
}
