/*
 * Backs a paged view of per-column insight results, with one page per file ending in
 * _univariate.json in the insight's training folder. UpdateInsightPathList runs first: it records
 * the file list, sets the page count and fills the column drop-down with one entry per column
 * across all files. It then shows the current page through PrepareDisplay. The selection and
 * paging commands change SelectedPageNum, reload ContentsList from that page's file and ask the
 * view through ScrollToColumn to scroll. GetLogModel reads the same files again to build a
 * per-column summary for logging.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SodaGui.Models;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// DataInsightResultColumnInsightTabViewModel
    /// </summary>
    public class DataInsightResultColumnInsightTabViewModel : ViewModelBase
    {
        #region public member Variable

        /// <summary>
        /// Set by the view; receives a column's position within the current page, or 0 to return to
        /// the top after a page change.
        /// </summary>
        public Action<object> ScrollToColumn;

        #endregion public member Variable

        #region private member variable

        /// <summary>
        /// Page index i is the file at position i in this list, in the order Directory.GetFiles
        /// returned them.
        /// </summary>
        private List<string> insightPathList;
        private int maxPageCount;
        private int selectedPageNum;
        private List<ComboBoxItemContext> columnsList;
        private List<InsightCategory> contentsList;

        #endregion private member variable

        /// <summary>
        /// Max Page Count
        /// </summary>
        public int MaxPageCount
        {
            get
            {
                return this.maxPageCount;
            }

            set
            {
                this.SetProperty(ref this.maxPageCount, value);
                // DisplayPageText is computed from both page properties, so each setter also
                // raises a change for it.
                this.NotifyPropertyChanged(nameof(DisplayPageText));
            }
        }

        /// <summary>
        /// Selected page num
        /// </summary>
        public int SelectedPageNum
        {
            get
            {
                return this.selectedPageNum;
            }

            set
            {
                this.SetProperty(ref this.selectedPageNum, value);
                this.NotifyPropertyChanged(nameof(DisplayPageText));
            }
        }

        /// <summary>
        /// Display page text
        /// </summary>
        public string DisplayPageText
        {
            get
            {
                // The zero-based index is shown one-based: index 0 with 3 pages reads "1/3ページ".
                return $"{SelectedPageNum + 1}/{MaxPageCount}ページ";
            }
        }

        /// <summary>
        /// Columns list
        /// </summary>
        public List<ComboBoxItemContext> ColumnsList
        {
            get
            {
                return this.columnsList;
            }

            set
            {
                this.SetProperty(ref this.columnsList, value);
            }
        }

        /// <summary>
        /// Contents list
        /// </summary>
        public List<InsightCategory> ContentsList
        {
            get
            {
                return this.contentsList;
            }

            set
            {
                this.SetProperty(ref this.contentsList, value);
            }
        }

        /// <summary>
        /// SelectColumnCommand
        /// </summary>
        public ICommand SelectColumnCommand { get; private set; }

        /// <summary>
        /// PrevPageCommand
        /// </summary>
        public ICommand PrevPageCommand { get; }

        /// <summary>
        /// NextPageCommand
        /// </summary>
        public ICommand NextPageCommand { get; }

        #region public method

        /// <summary>
        /// initialize
        /// </summary>
        /// <param name="frame"></param>
        public DataInsightResultColumnInsightTabViewModel(Frame frame)
            : base(frame)
        {
            this.SelectColumnCommand = new SimpleCommand(OnSelectColumn);
            this.PrevPageCommand = new SimpleCommand(OnPrevPage, this.CanTransitionPrevPage);
            this.NextPageCommand = new SimpleCommand(OnNextPage, this.CanTransitionNextPage);
        }

        /// <summary>
        /// Updates the insight path list
        /// </summary>
        /// <param name="insight"></param>
        public void UpdateInsightPathList(DataInsight insight)
        {
            // A null insight clears the paging state and the drop-down but leaves ContentsList as
            // it was.
            if (insight == null)
            {
                insightPathList = null;
                MaxPageCount = 0;
                ColumnsList = null;
                return;
            }

            // Not wrapped in a try, so a missing or unreadable training folder throws to the
            // caller.
            var pathArray = Directory.GetFiles(insight.TrainingPath, "*_univariate.json");
            insightPathList = new List<string>(pathArray);
            // A running serial number of columns across all files, captured by the lambda below
            // and reset on every call; ToList forces evaluation in file order, so the numbers stay
            // sequential.
            int serial = 0;

            MaxPageCount = insightPathList.Count;
            ColumnsList = insightPathList.Where(File.Exists).SelectMany(path =>
            {
                var json = "";
                using (StreamReader sr = new StreamReader(path)) json = sr.ReadToEnd();
                JObject jdata = JsonConvert.DeserializeObject<JObject>(json);
                // Each column's page number comes from the file's "ct" field, not from the file's
                // position in the list, yet OnSelectColumn uses it as that position.
                int pageNum = jdata.SelectToken("ct").ToObject<int>();
                // Each "col" value under univariate_insights.single_columns becomes one entry
                // labelled with the column name; idx restarts at 0 in each file.
                return jdata.SelectTokens("$.univariate_insights.single_columns..col")
                    .Select((token, idx) =>
            {
                var model = new SodaGui.Models.DataInsightPageModel(serial++, idx, pageNum);
                return new ComboBoxItemContext(token.ToString(), model, true);
            });
            }).ToList();
            // Shows the page at the current SelectedPageNum, which this method does not reset.
            PrepareDisplay();
        }

        /// <summary>
        /// Gets the log model
        /// </summary>
        /// <returns></returns>
        public UnivariateLogModel GetLogModel()
        {
            var logModel = new UnivariateLogModel();
            foreach (var insightPath in insightPathList)
            {
                try
                {
                    // Picks every element of any single_columns array at any depth under
                    // univariate_insights.
                    var singleColumns = LoadJson(insightPath).SelectTokens("$.univariate_insights..single_columns[*]");
                    if (singleColumns != null)
                    {
                        if (logModel.Columns == null)
                        {
                            logModel.Columns = new List<SingleColumnLogModel>();
                        }
                        logModel.Columns.AddRange(singleColumns.Select(TokenToLogModel));
                    }
                }
                catch (Exception e)
                {
                    // A file that is missing or fails to parse is logged and skipped; when
                    // LoadJson returns null, the SelectTokens call throws and lands in this catch.
                    Logger.Error("[Error] DataInsightResultColumnInsightTabViewModel GetLogModel Error=" + e.Message);
                }
            }

            return logModel;
        }

        /// <summary>
        /// Resets the page navigation
        /// </summary>
        public void ResetPageNavigation()
        {
            this.SelectedPageNum = 0;
        }

        /// <summary>
        /// Preparations for display
        /// </summary>
        /// <param name="pageNum">target pagenum</param>
        public void PrepareDisplay(int pageNum = -1)
        {
            // A negative pageNum, the default, means the current page.
            if (pageNum < 0)
            {
                pageNum = this.SelectedPageNum;
            }

            var path = insightPathList?.ElementAtOrDefault(pageNum);
            // ElementAtOrDefault gives null past the end or when the list is null, and
            // File.Exists(null) is false, so an out-of-range page leaves ContentsList unchanged.
            if (!File.Exists(path))
            {
                return;
            }

            var json = "";
            using (StreamReader sr = new StreamReader(path)) json = sr.ReadToEnd();
            var listModel = JsonConvert.DeserializeObject<UnivariateInsightModel>(json);

            var dataModel = new DataInsightResultModel();
            // Read and deserialization errors here are not caught and reach the caller.
            this.ContentsList = dataModel.GetUnivariateInsight(listModel.UnivariateInsights);
        }

        #endregion public method

        #region private method

        private void OnSelectColumn(object parameter)
        {
            if (parameter is ComboBoxItemContext)
            {
                var item = (ComboBoxItemContext)parameter;
                if (!(item.Value is DataInsightPageModel))
                {
                    return;
                }
                LogSendManager.TrackEvent($"ColumnInsight_ScrollTo:{item.OriginalText}");
                var pullDownId = (DataInsightPageModel)item.Value;

                // The page changes and reloads only when the target index is in range and differs
                // from the current one; scrolling happens either way.
                if ((0 <= pullDownId.PageNum && pullDownId.PageNum < this.MaxPageCount) && (this.SelectedPageNum != pullDownId.PageNum))
                {
                    this.SelectedPageNum = pullDownId.PageNum;
                    this.PrepareDisplay(this.SelectedPageNum);
                }

                // Invoke waits on the UI dispatcher at Render priority, so binding work queued at
                // higher priority for the new ContentsList runs before the view scrolls.
                System.Windows.Application.Current.Dispatcher.Invoke(
                    DispatcherPriority.Render,
                    new Action(
                        delegate {
                            this.ScrollToColumn?.Invoke(pullDownId.InPageSerial);
                        }));
            }
        }

        private void OnPrevPage(object parameter)
        {
            LogSendManager.TrackEvent("ColumnInsight_PrevPage");
            // There is no range check here; the index is kept at 0 or above only by
            // CanTransitionPrevPage.
            this.SelectedPageNum = this.SelectedPageNum - 1;
            this.PrepareDisplay(this.SelectedPageNum);
            this.NotifyPropertyChanged(nameof(DisplayPageText));
            System.Windows.Application.Current.Dispatcher.Invoke(
                    DispatcherPriority.Render,
                    new Action(
                        delegate {
                            // After a page change, the view is sent back to the first column of
                            // the page.
                            this.ScrollToColumn?.Invoke(0);
                        }));
        }

        private bool CanTransitionPrevPage(object parameter)
        {
            // Enabled only from index 1 upward.
            return 0 <= (this.selectedPageNum - 1);
        }

        private void OnNextPage(object parameter)
        {
            LogSendManager.TrackEvent("ColumnInsight_NextPage");
            this.SelectedPageNum = this.SelectedPageNum + 1;
            this.PrepareDisplay(this.SelectedPageNum);
            this.NotifyPropertyChanged(nameof(DisplayPageText));
            System.Windows.Application.Current.Dispatcher.Invoke(
                    DispatcherPriority.Render,
                    new Action(
                        delegate {
                            this.ScrollToColumn?.Invoke(0);
                        }));
        }

        private bool CanTransitionNextPage(object parameter)
        {
            // With 3 pages, this is enabled at indexes 0 and 1 and disabled at 2; with no pages,
            // it is never enabled.
            return (this.selectedPageNum + 1) < this.maxPageCount;
        }

        /// <summary>
        /// Loads the json
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private JObject LoadJson(string path)
        {
            JObject jdata = null;
            // A missing file yields null instead of an exception.
            if (File.Exists(path))
            {
                var json = "";
                using (StreamReader sr = new StreamReader(path)) json = sr.ReadToEnd();
                jdata = JsonConvert.DeserializeObject<JObject>(json);
            }

            return jdata;
        }

        /// <summary>
        /// Tokens to log model
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        private SingleColumnLogModel TokenToLogModel(JToken token)
        {
            var model = new SingleColumnLogModel();
            if (token == null)
            {
                return model;
            }

            // Missing fields become empty strings or false; non-string values such as objects come
            // out as their JSON text.
            model.ColumnName = token?.SelectToken("col")?.ToString() ?? String.Empty;
            model.BasicInfo = token?.SelectToken("basic_info")?.ToString() ?? String.Empty;
            model.ChartType = token?.SelectToken("chart_type")?.ToString() ?? String.Empty;
            model.IsTargetColumn = token?.SelectToken("is_label")?.ToObject<bool>() ?? false;
            return model;
        }

        #endregion private method
    }
}
