/*
 * Shows a data insight's pair insights, heatmaps and pair plots, split across pages, with each
 * page a JSON file in the insight's training folder. UpdateInsightPathList finds those files and
 * orders them by the page number stored in each. It sets the page count and builds a flat jump
 * list of every item on every page. PrepareDisplay then loads only the current page's contents.
 * The prev, next and jump commands move SelectedPageNum, reload the page and ask the view to
 * scroll through the ScrollToColumn callback. GetLogModel rereads every page to collect labels for
 * logging.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Newtonsoft.Json;
using SodaGui.Models;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// インサイト結果-ペアインサイト（ヒートマップ、ペアプロット）タブのViewModelクラス。
    /// </summary>
    public class DataInsightResultPairInsightTabViewModel : PageNavigateBase
    {
        /// <summary>
        /// Set by the view; it receives an in-page item index to scroll to, and while it is null
        /// scrolling is simply skipped.
        /// </summary>
        public Action<object> ScrollToColumn;

        /// <summary>
        /// Paths in page order, so index i holds page i and PrepareDisplay can look a page up by
        /// number; null when the insight folder does not exist.
        /// </summary>
        private List<string> insightPathList;
        private int maxPageCount;
        private int selectedPageNum;
        private List<ComboBoxItemContext> columnsList;
        private List<InsightCategory> contentsList;

        public DataInsightResultPairInsightTabViewModel(Frame frame)
            : base(frame)
        {
            SelectColumnCommand = new SimpleCommand(OnSelectColumn);
            // Enabled only when a neighbouring page exists; for example, with 3 pages, index 0
            // disables prev and index 2 disables next.
            PrevPageCommand = new SimpleCommand(OnPrevPage, p => 0 <= (selectedPageNum - 1));
            NextPageCommand = new SimpleCommand(OnNextPage, p => (selectedPageNum + 1) < maxPageCount);
        }

        public int MaxPageCount
        {
            get { return maxPageCount; }
            set
            {
                SetProperty(ref maxPageCount, value);
                // DisplayPageText depends on both page values, so it is announced on every set of
                // either one.
                NotifyPropertyChanged(nameof(DisplayPageText));
            }
        }

        public int SelectedPageNum
        {
            get { return selectedPageNum; }
            set
            {
                SetProperty(ref selectedPageNum, value);
                NotifyPropertyChanged(nameof(DisplayPageText));
            }
        }

        /// <summary>
        /// Shown one-based, so page index 0 of 3 pages reads "1/3".
        /// </summary>
        public string DisplayPageText => $"{SelectedPageNum + 1}/{MaxPageCount}";

        /// <summary>
        /// ページ内の項目（ヒートマップ名、ペアプロットのタイトル）
        /// </summary>
        public List<ComboBoxItemContext> ColumnsList
        {
            get { return columnsList; }
            set { SetProperty(ref columnsList, value); }
        }

        public List<InsightCategory> ContentsList
        {
            get { return contentsList; }
            set { SetProperty(ref contentsList, value); }
        }

        public ICommand SelectColumnCommand { get; }

        public ICommand PrevPageCommand { get; }

        public ICommand NextPageCommand { get; }

        /// <summary>
        /// 選択されたインサイトの多変量インサイトのページを読み込む。
        /// </summary>
        public void UpdateInsightPathList(DataInsight insight)
        {
            if (insight == null || !Directory.Exists(insight.TrainingPath))
            {
                insightPathList = null;
                MaxPageCount = 0;
                ColumnsList = null;
                ContentsList = null;
                return;
            }

            // Every file matching the fixed name pattern is parsed, and any that deserializes to
            // null is dropped. The rest are sorted by the PageNum stored inside them, not by file
            // name.
            var pages = Directory.GetFiles(insight.TrainingPath, DataInsight.OUTPUT_MULTIVARIATE_JSON_FILE_NAME)
                .Select(path => Tuple.Create(path, LoadPage(path)))
                .Where(t => t.Item2 != null)
                .OrderBy(t => t.Item2.PageNum)
                .ToList();
            insightPathList = pages.Select(t => t.Item1).ToList();
            // Counted after the filter, so MaxPageCount covers only the pages that loaded.
            MaxPageCount = insightPathList.Count;

            // serial runs across all pages while idx restarts at 0 on each page. For example, two
            // items on page 0 and one on page 1 give (serial 0, idx 0, page 0), (1, 1, 0) and (2,
            // 0, 1).
            int serial = 0;
            ColumnsList = pages.SelectMany((t, pageNum) => PageItemNames(t.Item2.MultivariateInsights)
                .Select((name, idx) => new ComboBoxItemContext(name, new DataInsightPageModel(serial++, idx, pageNum), true)))
                .ToList();

            // Shows whatever page SelectedPageNum already points at; it is not reset here,
            // ResetPageNavigation does that.
            PrepareDisplay();
        }

        /// <summary>
        /// ページ番号を先頭に戻す。
        /// </summary>
        public void ResetPageNavigation()
        {
            SelectedPageNum = 0;
        }

        /// <summary>
        /// 指定ページを表示する。
        /// </summary>
        public void PrepareDisplay(int pageNum = -1)
        {
            // A negative argument, the default, means the current page.
            if (pageNum < 0)
            {
                pageNum = SelectedPageNum;
            }

            // ElementAtOrDefault gives null for an out-of-range number, so a bad page clears the
            // contents instead of throwing.
            var path = insightPathList?.ElementAtOrDefault(pageNum);
            // The page is read again from disk here rather than kept from UpdateInsightPathList.
            var page = path == null ? null : LoadPage(path);
            if (page == null)
            {
                ContentsList = null;
                return;
            }

            var dataModel = new DataInsightResultModel();
            ContentsList = dataModel.GetMultivariateInsight(page.MultivariateInsights);
        }

        /// <summary>
        /// ログ送信用の多変量インサイトを返す。
        /// </summary>
        public MultivariateLogModel GetLogModel()
        {
            var logModel = new MultivariateLogModel
            {
                CorScore = new List<HeatmapLogModel>(),
                CorCoef = new List<HeatmapLogModel>(),
                PairPlots = new List<PairPlotLogModel>()
            };

            // Every listed page is loaded again; missing files and null models are skipped, and an
            // absent list counts as empty.
            foreach (var path in insightPathList ?? new List<string>())
            {
                var insights = LoadPage(path)?.MultivariateInsights;
                if (insights == null)
                {
                    continue;
                }
                logModel.CorScore.AddRange((insights.MiScoreHeatmap ?? new List<MiScoreHeatmap>())
                    .Select(h => new HeatmapLogModel { Labels = h.Labels, Scores = h.Scores }));
                logModel.CorCoef.AddRange((insights.CorrCoef ?? new List<MiScoreHeatmap>())
                    .Select(h => new HeatmapLogModel { Labels = h.Labels, Scores = h.Scores }));
                // Pair plot labels take the horizontal and vertical column names first and fall
                // back to the label and value columns when those are null.
                logModel.PairPlots.AddRange((insights.PairPlot ?? new List<PairPlot>())
                    .Select(p => new PairPlotLogModel
                    {
                        ChartType = p.ChartType,
                        Label1 = p.PairPlotChart?.HorizontalColumnName ?? p.PairPlotChart?.LabelCol,
                        Label2 = p.PairPlotChart?.VerticalColumnName ?? p.PairPlotChart?.ValueCol
                    }));
            }

            return logModel;
        }

        private static MultivariateInsightModel LoadPage(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            // Returns null only for a missing file; otherwise the text is deserialized as it is.
            return JsonConvert.DeserializeObject<MultivariateInsightModel>(File.ReadAllText(path));
        }

        private static IEnumerable<string> PageItemNames(MultivariateInsights insights)
        {
            if (insights == null)
            {
                return Enumerable.Empty<string>();
            }
            // Order is MI score heatmaps, then correlation coefficient heatmaps, then pair plots,
            // and the in-page index built from this list follows that order; a pair plot with no
            // title uses its insight type.
            return (insights.MiScoreHeatmap ?? new List<MiScoreHeatmap>()).Select(h => h.InsightType)
                .Concat((insights.CorrCoef ?? new List<MiScoreHeatmap>()).Select(h => h.InsightType))
                .Concat((insights.PairPlot ?? new List<PairPlot>()).Select(p => p.Title ?? p.InsightType));
        }

        private void OnSelectColumn(object parameter)
        {
            var item = parameter as ComboBoxItemContext;
            var pageModel = item?.Value as DataInsightPageModel;
            if (pageModel == null)
            {
                return;
            }
            LogSendManager.TrackEvent($"PairInsight_ScrollTo:{item.OriginalText}");

            // Pages switch only for a valid page other than the current one; otherwise the view
            // just scrolls within the shown page.
            if (0 <= pageModel.PageNum && pageModel.PageNum < MaxPageCount && SelectedPageNum != pageModel.PageNum)
            {
                SelectedPageNum = pageModel.PageNum;
                PrepareDisplay(SelectedPageNum);
            }

            // Invoked at Render priority and waited for, so pending work of higher priority on the
            // dispatcher runs before the view scrolls.
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Render,
                new Action(() => ScrollToColumn?.Invoke(pageModel.InPageSerial)));
        }

        private void OnPrevPage(object parameter)
        {
            LogSendManager.TrackEvent("PairInsight_PrevPage");
            // No bounds check here; the command's can-execute guard keeps the index in range.
            SelectedPageNum = SelectedPageNum - 1;
            PrepareDisplay(SelectedPageNum);
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Render,
                new Action(() => ScrollToColumn?.Invoke(0)));
        }

        private void OnNextPage(object parameter)
        {
            LogSendManager.TrackEvent("PairInsight_NextPage");
            SelectedPageNum = SelectedPageNum + 1;
            PrepareDisplay(SelectedPageNum);
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Render,
                new Action(() => ScrollToColumn?.Invoke(0)));
        }
    }
}
