// Stand-in for LiveCharts.Wpf 0.9 (not served by NuGet): plumbing of the chart elements.
// ChartChildren makes the axes, series and sections held by a chart (or axis) its logical children, so that
// bindings in XAML on them see the chart's DataContext; ChartRedraw redraws the chart when any of them changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace LiveCharts.Wpf
{
    internal sealed class ChartChildren : IEnumerable<object>
    {
        private readonly Action<object> addLogicalChild;
        private readonly Action<object> removeLogicalChild;
        private readonly DependencyObject owner;
        private readonly List<object> adopted = new List<object>();
        private object source;
        private bool released;

        public ChartChildren(Action<object> addLogicalChild, Action<object> removeLogicalChild, DependencyObject owner)
        {
            this.addLogicalChild = addLogicalChild;
            this.removeLogicalChild = removeLogicalChild;
            this.owner = owner;
        }

        /// <summary>持つもの (要素一つか要素の一覧) を替える</summary>
        public void Replace(object newSource)
        {
            if (source is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= OnCollectionChanged;
            }

            source = newSource;
            if (source is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += OnCollectionChanged;
            }

            Sync();
        }

        /// <summary>論理上の子を手放す (Unloaded: 別のグラフが同じ系列を持てるように)</summary>
        public void Release()
        {
            released = true;
            Sync();
        }

        /// <summary>論理上の子に戻す (Loaded)</summary>
        public void Adopt()
        {
            released = false;
            Sync();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Sync();
        }

        private void Sync()
        {
            var wanted = released ? new List<object>() : Items().ToList();
            foreach (var child in adopted.Where(c => !wanted.Contains(c)).ToList())
            {
                adopted.Remove(child);
                removeLogicalChild(child);
            }

            foreach (var child in wanted.Where(c => !adopted.Contains(c) && c is FrameworkElement fe && fe.Parent == null))
            {
                adopted.Add(child);
                addLogicalChild(child);
            }

            ChartRedraw.Request(owner);
        }

        private IEnumerable<object> Items()
        {
            if (source is IEnumerable items)
            {
                return items.Cast<object>().Where(i => i != null);
            }

            return source != null ? new[] { source } : Enumerable.Empty<object>();
        }

        public IEnumerator<object> GetEnumerator()
        {
            return adopted.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    internal static class ChartRedraw
    {
        public static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Request(d);
        }

        /// <summary>d を持つグラフを描き直す</summary>
        public static void Request(DependencyObject d)
        {
            for (var current = d; current != null; current = LogicalTreeHelper.GetParent(current))
            {
                if (current is CartesianChart chart)
                {
                    chart.InvalidateVisual();
                    return;
                }
            }
        }
    }
}
