/*
 * Time-axis step of the insight wizard, where the user may choose a series column. The constructor
 * creates the insight's timeline context and initializes it from the data path, target, time axis
 * and selected column list, so it relies on the settings step having filled those. It then lists
 * the series candidates. OnNext commits the choice to the context and records it on the insight.
 */
using System.Collections.Generic;
using System.Linq;
using SodaGui.Models;
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels.Overlay.DataInsight
{
    using DataInsight = SodaGui.Models.DataInsight;

    /// <summary>
    /// インサイト-時間軸の設定画面（系列カラムの選択）のViewModelクラス。
    /// </summary>
    public class DataInsightTimeSeriesSettingViewModel : DataInsightWizardViewModelBase
    {
        private readonly DataInsight insight;

        private string selectedSeriesName = string.Empty;

        public DataInsightTimeSeriesSettingViewModel(DataInsight insight) : base(InsightPhase.SETTING)
        {
            this.insight = insight;
            closeDialogLogMessage = "CloseInsightTimeSeriesSetting";

            insight.CreateTimelineInfoContext();
            insight.TlInfoCtx.Initialize(insight.TrainingDataPath, insight.PredictionTargetName, insight.TimelineTargetName, insight.SelectedColumnList);

            var candidates = insight.TlInfoCtx.GetSeriesCandidateColumnList(null);
            // An empty first entry means no series. A null candidate list yields just that entry.
            SeriesCandidateNames = new[] { string.Empty }
                .Concat(candidates != null ? candidates.ToList().Select(c => c.GetColumnName().ToString()) : Enumerable.Empty<string>())
                .ToList();
        }

        /// <summary>
        /// 時間軸カラム名
        /// </summary>
        public string TimelineTargetName => insight.TimelineTargetName;

        /// <summary>
        /// 系列カラムの候補（先頭は「系列なし」）
        /// </summary>
        public List<string> SeriesCandidateNames { get; }

        /// <summary>
        /// 選択された系列カラム名
        /// </summary>
        public string SelectedSeriesName
        {
            get { return selectedSeriesName; }
            set { SetProperty(ref selectedSeriesName, value ?? string.Empty); }
        }

        /// <summary>
        /// 次へ。系列カラムを確定する。
        /// </summary>
        protected override void OnNext(object parameter)
        {
            // The empty string is committed when no series is chosen, and the same value is stored
            // on the insight.
            insight.TlInfoCtx.CommitSeriesColumn(SelectedSeriesName);
            insight.TimelinePredSeriesName = SelectedSeriesName;
            LogSendManager.TrackEvent("Next");
            base.OnNext(parameter);
        }
    }
}
