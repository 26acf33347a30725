using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using SodaGui.Models;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;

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
        /// コンストラクタ
        /// </summary>
        public TrainingTimelineSettingViewModel(Training tm) : base(TrainingWizardPhase.Setting)
        {
            Training = tm;
            TimelineColumnCandidates = tm.TrainingDatas.Where(td => td.DataType == TrainingDataType.Date).Select(td => td.Name).ToList();
            timelineTargetName = TimelineColumnCandidates.Contains(tm.TimelineTargetName) ? tm.TimelineTargetName : TimelineColumnCandidates.FirstOrDefault();
            periodFrom = Math.Max(1, tm.TimelinePeriodFromValue);
            periodTo = Math.Max(periodFrom, tm.TimelinePeriodToValue);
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
            set => SetProperty(ref timelineTargetName, value);
        }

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
            // 時刻の列で時系列データを読む (学習が予測系列と学習データを作る)
            Training.InitializeTimelineData();
            var column = Training.TrainingDatas.FirstOrDefault(td => td.Name == TimelineTargetName);
            if (column != null)
            {
                column.IsUsed = true;
            }
            GoNextEvent?.Invoke();
        }
    }
}
