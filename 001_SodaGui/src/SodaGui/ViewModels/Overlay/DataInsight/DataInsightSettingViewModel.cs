/*
 * Backs the insight settings step, where the user chooses which columns to use, a prediction
 * target and an optional date column as the time axis. SetTraining must run first: it stores the
 * insight, fills the choice lists and copies the insight's current target and timeline into the
 * properties. UpdateSelectedColumnsList writes the choices back; it builds a core column list from
 * the used columns and stores it on the insight. OnNext refuses to move to the timeline step while
 * no time axis is chosen.
 */
using System.Collections.Generic;
using System.Linq;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels.Overlay.DataInsight
{
    using DataInsight = SodaGui.Models.DataInsight;

    /// <summary>
    /// インサイト-設定画面（使用カラム、ターゲット、時間軸の選択）のViewModelクラス。
    /// </summary>
    public class DataInsightSettingViewModel : DataInsightWizardViewModelBase
    {
        /// <summary>
        /// Null until SetTraining runs. UpdateSelectedColumnsList does nothing while it is null.
        /// </summary>
        private DataInsight insight;

        private string predictionTargetName = string.Empty;

        private string timelineTargetName = string.Empty;

        public DataInsightSettingViewModel() : base(InsightPhase.SETTING)
        {
            closeDialogLogMessage = "CloseInsightSetting";
            TrainingDataItems = new List<TrainingData>();
            ColumnNames = new List<string>();
            DateColumnNames = new List<string>();
        }

        /// <summary>
        /// インサイト名
        /// </summary>
        public string InsightName { get; private set; }

        /// <summary>
        /// カラム一覧（使用する/しないの選択）
        /// </summary>
        public List<TrainingData> TrainingDataItems { get; private set; }

        /// <summary>
        /// ターゲット候補のカラム名（先頭は「指定なし」）
        /// </summary>
        public List<string> ColumnNames { get; private set; }

        /// <summary>
        /// 時間軸候補のカラム名（日付型）
        /// </summary>
        public List<string> DateColumnNames { get; private set; }

        /// <summary>
        /// 先頭行のプレビュー（カラム名→値）
        /// </summary>
        public Dictionary<string, string[]> RawData { get; private set; }

        /// <summary>
        /// 予測ターゲット名
        /// </summary>
        public string PredictionTargetName
        {
            get { return predictionTargetName; }
            set { SetProperty(ref predictionTargetName, value ?? string.Empty); }
        }

        /// <summary>
        /// 時間軸カラム名
        /// </summary>
        public string TimelineTargetName
        {
            get { return timelineTargetName; }
            set
            {
                SetProperty(ref timelineTargetName, value ?? string.Empty);
                // CanUseTimeline is computed from this value, so its change is announced here as
                // well.
                NotifyPropertyChanged(nameof(CanUseTimeline));
            }
        }

        /// <summary>
        /// 時間軸の設定へ進めるか
        /// </summary>
        public bool CanUseTimeline => !string.IsNullOrEmpty(TimelineTargetName);

        /// <summary>
        /// 読み込んだインサイトを設定する。
        /// </summary>
        /// <param name="insight">インサイト</param>
        /// <param name="rawData">プレビュー用の先頭行</param>
        public void SetTraining(DataInsight insight, Dictionary<string, string[]> rawData)
        {
            this.insight = insight;
            InsightName = insight.Name;
            RawData = rawData;
            TrainingDataItems = insight.TrainingDatas;
            // An empty first entry stands for no target; for example, columns A and B give ["", A,
            // B].
            ColumnNames = new[] { string.Empty }.Concat(TrainingDataItems.Select(td => td.Name)).ToList();
            // Only Date-typed columns qualify as the time axis, with the same empty first entry.
            DateColumnNames = new[] { string.Empty }.Concat(TrainingDataItems.Where(td => td.DataType == TrainingDataType.Date).Select(td => td.Name)).ToList();
            // Assigning through the setters raises their change events and turns null into empty.
            PredictionTargetName = insight.PredictionTargetName;
            TimelineTargetName = insight.TimelineTargetName;

            // The remaining properties have plain private setters, so their change notifications
            // are raised by hand after everything is assigned.
            NotifyPropertyChanged(nameof(InsightName));
            NotifyPropertyChanged(nameof(RawData));
            NotifyPropertyChanged(nameof(TrainingDataItems));
            NotifyPropertyChanged(nameof(ColumnNames));
            NotifyPropertyChanged(nameof(DateColumnNames));
        }

        /// <summary>
        /// 選択されたカラムをインサイトに反映する。
        /// </summary>
        public void UpdateSelectedColumnsList()
        {
            if (insight == null)
            {
                return;
            }

            // Target and timeline are copied back before the column list is built, so the insight
            // holds the same names that force columns into use below.
            insight.PredictionTargetName = PredictionTargetName;
            insight.TimelineTargetName = TimelineTargetName;

            ColumnListWrapper columnList = null;
            try
            {
                // The list comes from the insight's core class factory, so any error it raises is
                // a SodaCoreException handled below.
                columnList = (ColumnListWrapper)insight.CoreIns.ClassFactory.CreateObject(typeof(ColumnListWrapper));

                foreach (var trainingData in TrainingDataItems)
                {
                    // ターゲットと時間軸は必ず使う
                    if (trainingData.Name == PredictionTargetName || trainingData.Name == TimelineTargetName)
                    {
                        // This also changes the selection the user sees. An empty target or
                        // timeline name forces only a column whose own name is empty.
                        trainingData.IsUsed = true;
                    }

                    if (!trainingData.IsUsed)
                    {
                        continue;
                    }

                    trainingData.SetColumnType(trainingData.DataType);
                    // Inserting at the current size appends, so the list keeps the order of
                    // TrainingDataItems and holds used columns only.
                    columnList.InsertAt(columnList.GetSize(), trainingData.Column);
                }

                insight.SaveColumnSelectionInfo(columnList);
            }
            catch (SodaCoreException ex)
            {
                Logger.Error(string.Format("[Error] UpdateSelectedColumnsList ErrorCode = {0}", ex.ErrorCode));
                // On a core error the list is dropped, and SelectedColumnList becomes null. Other
                // exception types are not caught here.
                columnList = null;
            }

            insight.SelectedColumnList = columnList;
        }

        /// <summary>
        /// 次へ。パラメータは時間軸の設定へ進むか（bool）。
        /// </summary>
        protected override void OnNext(object parameter)
        {
            // A true parameter asks for the timeline step and is blocked while no time axis is
            // set. False or non-bool parameters pass straight through.
            if (parameter is bool && (bool)parameter && !CanUseTimeline)
            {
                return;
            }
            LogSendManager.TrackEvent("Next");
            base.OnNext(parameter);
        }
    }
}
