/*
 * Lets the user pick the date-type column that orders a time-series training and how many time
 * units ahead to predict. The constructor seeds the choices from the Training, clamps the stored
 * period and calls LoadTimeline. LoadTimeline writes the column to the Training, derives the time
 * unit and the last data time, and refills both period combo lists. Changing the column repeats
 * that load. The next command writes the choices and the absolute prediction start and end times
 * back to the Training before raising GoNextEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// 学習ウィザードの時系列設定ページ (時刻の列と予測する期間) のビューモデル
    /// </summary>
    internal class TrainingTimelineSettingViewModel : TrainingWizardPageViewModelBase
    {
        private string timelineTargetName;
        private int periodFrom;
        private int periodTo;
        /// <summary>
        /// Computes the period unit, the series plots and the period choices; the one readonly
        /// instance serves every reload.
        /// </summary>
        private readonly TimelineModelEditSettingModel graphModel = new TimelineModelEditSettingModel();
        /// <summary>データの最後の時刻</summary>
        private DateTime lastTime;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrainingTimelineSettingViewModel(Training tm) : base(TrainingWizardPhase.Setting)
        {
            Training = tm;
            TimelineColumnCandidates = tm.TrainingDatas.Where(td => td.DataType == TrainingDataType.Date).Select(td => td.Name).ToList();
            // Keeps the stored column only if it is still a date column, else falls back to the
            // first candidate. With no candidate it is null, which makes LoadTimeline do nothing
            // and keeps the next command disabled.
            timelineTargetName = TimelineColumnCandidates.Contains(tm.TimelineTargetName) ? tm.TimelineTargetName : TimelineColumnCandidates.FirstOrDefault();
            // Clamps the period so From is at least 1 and To is not before From; stored values 0
            // and -3 become 1 and 1.
            periodFrom = Math.Max(1, tm.TimelinePeriodFromValue);
            periodTo = Math.Max(periodFrom, tm.TimelinePeriodToValue);
            // Runs before the commands are created, so the combo lists and lastTime are filled
            // when the page first shows.
            LoadTimeline();
            // Enabled only with a column chosen and 1 <= From <= To. The period setters do no
            // checking, so this condition is the only guard on the values OnNext stores.
            NextCmd = new SimpleCommand(OnNext, p => !string.IsNullOrEmpty(TimelineTargetName) && PeriodFrom >= 1 && PeriodTo >= PeriodFrom);
            BackCmd = new SimpleCommand(p => GoBackEvent?.Invoke());
            CloseCmd = new SimpleCommand(p => CallCloseEvent());
        }

        public Training Training { get; private set; }

        /// <summary>時刻の列の候補 (日付型の列)</summary>
        public List<string> TimelineColumnCandidates { get; private set; }

        public string TimelineTargetName
        {
            get => timelineTargetName;
            set
            {
                // Reloads only when SetProperty reports a change, since each reload re-reads the
                // timeline data and rebuilds the period choices.
                if (SetProperty(ref timelineTargetName, value))
                {
                    LoadTimeline();
                }
            }
        }

        /// <summary>予測する期間の始めの選択肢 (単位つき)</summary>
        public ObservableCollection<ComboBoxItemContext> PredFromCmb { get; } = new ObservableCollection<ComboBoxItemContext>();

        /// <summary>予測する期間の終わりの選択肢 (単位つき)</summary>
        public ObservableCollection<ComboBoxItemContext> PredToCmb { get; } = new ObservableCollection<ComboBoxItemContext>();

        /// <summary>予測する期間の始め (何単位先から)</summary>
        public int PeriodFrom
        {
            get => periodFrom;
            set => SetProperty(ref periodFrom, value);
        }

        /// <summary>予測する期間の終わり (何単位先まで)</summary>
        public int PeriodTo
        {
            get => periodTo;
            set => SetProperty(ref periodTo, value);
        }

        public ICommand NextCmd { get; private set; }
        public ICommand BackCmd { get; private set; }

        public event Action GoNextEvent;
        public event Action GoBackEvent;

        private void OnNext(object parameter)
        {
            Training.TimelineTargetName = TimelineTargetName;
            Training.TimelinePeriodFromValue = PeriodFrom;
            Training.TimelinePeriodToValue = PeriodTo;
            // 予測する期間: データの最後の時刻から From〜To 単位先
            Training.TimelinePredStartTimeValue = ValueUtility.GetAddTimeUnitDate(Training.TimelinePeriodUnit, PeriodFrom, lastTime).ConvertTimeValue();
            // Built like the start time but with To; with a day unit, From 2 and To 5 give a
            // window from 2 to 5 days after lastTime.
            Training.TimelinePredEndTimeValue = ValueUtility.GetAddTimeUnitDate(Training.TimelinePeriodUnit, PeriodTo, lastTime).ConvertTimeValue();
            // Marks the timeline column as used; a name that matches no column is skipped.
            var column = Training.TrainingDatas.FirstOrDefault(td => td.Name == TimelineTargetName);
            if (column != null)
            {
                column.IsUsed = true;
            }
            GoNextEvent?.Invoke();
        }

        /// <summary>
        /// 時刻の列で時系列データを読み、時間の単位、データの最後の時刻、予測する期間の選択肢を得る
        /// </summary>
        private void LoadTimeline()
        {
            if (string.IsNullOrEmpty(TimelineTargetName))
            {
                return;
            }
            // Written before InitializeTimelineData and GetPeriodUnit run, so these calls work on
            // the newly chosen column rather than the previous one.
            Training.TimelineTargetName = TimelineTargetName;
            Training.InitializeTimelineData();
            Training.TimelinePeriodUnit = graphModel.GetPeriodUnit(Training);

            // 系列の時刻の統計と値 (学習は使う列の一覧から作り直す: TrainingProgressModel)
            var core = Training.Core;
            // The column list wrapper is set only for CreateGraphPlots and is cleared right after,
            // together with the forecast series wrapper, so neither outlasts this method.
            core.TimelineColumnListWrapper = core.CreateTimelineColumnList(core.TLAnalysisResult, Training.OrgColumnList);
            var plots = new Dictionary<string, List<DateModel>>();
            graphModel.CreateGraphPlots(plots, Training.TimelinePredSeriesName, Training, Training.TimelinePeriodUnit, out _, out _, out int maxForecastableLength, out long timeUnitInterval);
            core.TimelineColumnListWrapper = null;
            core.TLForecastSeriesColumnInfoWrapper = null;

            // The last point of the first series marks the end of the data; OnNext counts the
            // prediction window from it.
            lastTime = plots.Values.First().Last().DateTime;
            // The choices come from the unit's interval and the longest forecastable length, so
            // they change with the chosen column.
            graphModel.CreatePredPeriodCmb(PredFromCmb, PredToCmb, Training.TimelinePeriodUnit, graphModel.CreateAllPredperiodList((int)timeUnitInterval, maxForecastableLength));
        }
    }
}
