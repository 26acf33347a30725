/*
 * Shows a data insight's summary insights, read from one JSON file in its training folder.
 * UpdateInsightPathList clears the last summary, picks the first matching file by name and
 * deserializes it. It then turns the summary into display categories, or shows the no-insight
 * message when nothing is found. The deserialized summary is kept so GetLogModel can later list
 * the selected column names, titles and data quality types for logging.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using Newtonsoft.Json;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// インサイト結果-サマリータブのViewModelクラス。
    /// </summary>
    public class DataInsightResultSummaryTabViewModel : PageNavigateBase
    {
        /// <summary>
        /// Last loaded summary; while it is null, GetLogModel returns empty lists.
        /// </summary>
        private SummaryInsights summaryInsights;

        private List<InsightCategory> contentsList;

        private bool hasInsight;

        private string noInsightMessage = string.Empty;

        public DataInsightResultSummaryTabViewModel(Frame frame)
            : base(frame)
        {
            ContentsList = new List<InsightCategory>();
        }

        /// <summary>
        /// 表示するインサイト
        /// </summary>
        public List<InsightCategory> ContentsList
        {
            get { return contentsList; }
            set { SetProperty(ref contentsList, value); }
        }

        /// <summary>
        /// インサイトがあるか
        /// </summary>
        public bool HasInsight
        {
            get { return hasInsight; }
            set { SetProperty(ref hasInsight, value); }
        }

        /// <summary>
        /// インサイトが無いときのメッセージ
        /// </summary>
        public string NoInsightMessage
        {
            get { return noInsightMessage; }
            set { SetProperty(ref noInsightMessage, value); }
        }

        /// <summary>
        /// 詳細インサイト作成ボタン（モデルのサマリーでのみ表示）
        /// </summary>
        public bool ShowCreateDetailedInsightButton => false;

        /// <summary>
        /// 選択されたインサイトのサマリーを読み込む。
        /// </summary>
        /// <param name="insight">インサイト</param>
        public void UpdateInsightPathList(DataInsight insight)
        {
            // Cleared first, so a failed lookup never leaves an older insight's data behind for
            // logging.
            summaryInsights = null;
            // When several files match, the first by sorted name is used.
            var path = insight == null || !Directory.Exists(insight.TrainingPath)
                ? null
                : Directory.GetFiles(insight.TrainingPath, DataInsight.OUTPUT_SUMMARY_JSON_FILE_NAME).OrderBy(p => p).FirstOrDefault();
            if (path == null)
            {
                HasInsight = false;
                // With no insight selected no message is shown; a selected insight with no summary
                // file gets the resource message.
                NoInsightMessage = insight == null ? string.Empty : Resources.IDS_InsightResult_NoInsightMessage;
                ContentsList = new List<InsightCategory>();
                return;
            }

            var json = File.ReadAllText(path);
            summaryInsights = JsonConvert.DeserializeObject<SummaryInsightModel>(json)?.SummaryInsights;

            var dataModel = new DataInsightResultModel();
            // A file whose JSON has no summary section is treated like a missing file.
            HasInsight = summaryInsights != null;
            NoInsightMessage = HasInsight ? string.Empty : Resources.IDS_InsightResult_NoInsightMessage;
            ContentsList = HasInsight ? dataModel.GetSummaryInsight(summaryInsights) : new List<InsightCategory>();
        }

        /// <summary>
        /// ログ送信用のサマリーを返す。
        /// </summary>
        public SummaryLogModel GetLogModel()
        {
            var logModel = new SummaryLogModel
            {
                ColumnName = new List<string>(),
                Title = new List<string>(),
                DataQuality = new List<string>()
            };
            if (summaryInsights == null)
            {
                return logModel;
            }

            (summaryInsights.Selected ?? new List<SelectedInsight>()).ForEach(s =>
            {
                // Null fields become empty strings, so the column name and title lists stay the
                // same length and index-aligned.
                logModel.ColumnName.Add(s.ColumnName ?? string.Empty);
                logModel.Title.Add(s.Title ?? string.Empty);
            });
            (summaryInsights.SummaryDataQuality ?? new List<SummaryDataQuality>()).ForEach(q => logModel.DataQuality.Add(q.InsightType ?? string.Empty));
            return logModel;
        }
    }
}
