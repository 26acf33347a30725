using SodaCoreWrapper;
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// モデルの比較タブ(モデル更新前後の評価値・影響度の比較)のViewModel
    /// </summary>
    public class ModelCompareTabViewModel : ViewModelBase, ICompareTabViewModel
    {
        /// <summary>
        /// モデル切替・タブ切替の要求(対象, 遷移先タブ, 遷移元タブ)
        /// </summary>
        public event Action<object, int, int> SelectModelChangeEvent;

        private readonly WeakReference<FrameworkElement> targetView;
        private readonly ModelCompareTabModel model = new ModelCompareTabModel();
        private bool isLoaded;
        private int summaryTabIndex;
        private int influenceTabIndex;
        private int compareTabIndex;

        public ModelCompareTabViewModel(Frame frame, SelectedTrainingItem selectedTr, WeakReference<FrameworkElement> view) : base(frame)
        {
            SelectedTrItem = selectedTr;
            targetView = view;
            EvaluationList = new ObservableCollection<EvaluationItem>();
            OldEffectiveness = new ObservableCollection<Effectiveness>();
            NewEffectiveness = new ObservableCollection<Effectiveness>();
            CheckOldModelCmd = new SimpleCommand(OnCheckOldModel, o => !observableSettingManager.IsSelectAndDelete);
            InfluenceDetailCmd = new SimpleCommand(OnInfluenceDetail, o => !observableSettingManager.IsSelectAndDelete);
        }

        public SelectedTrainingItem SelectedTrItem { get; private set; }

        public ICommand CheckOldModelCmd { get; private set; }

        public ICommand InfluenceDetailCmd { get; private set; }

        private ObservableCollection<EvaluationItem> evaluationList;
        /// <summary> 評価値の比較(更新前・更新後・差) </summary>
        public ObservableCollection<EvaluationItem> EvaluationList
        {
            get { return evaluationList; }
            set { SetProperty(ref evaluationList, value); }
        }

        private ObservableCollection<Effectiveness> oldEffectiveness;
        /// <summary> 更新前モデルの影響度 </summary>
        public ObservableCollection<Effectiveness> OldEffectiveness
        {
            get { return oldEffectiveness; }
            set { SetProperty(ref oldEffectiveness, value); }
        }

        private ObservableCollection<Effectiveness> newEffectiveness;
        /// <summary> 更新後モデルの影響度 </summary>
        public ObservableCollection<Effectiveness> NewEffectiveness
        {
            get { return newEffectiveness; }
            set { SetProperty(ref newEffectiveness, value); }
        }

        private string summaryComment = string.Empty;
        /// <summary> 比較結果のコメント </summary>
        public string SummaryComment
        {
            get { return summaryComment; }
            set { SetProperty(ref summaryComment, value); }
        }

        /// <summary>
        /// 関連タブ(サマリー, 影響度, 比較)の位置
        /// </summary>
        public void SetRelationalTabsIndex(int summaryIndex, int influenceIndex, int compareIndex)
        {
            summaryTabIndex = summaryIndex;
            influenceTabIndex = influenceIndex;
            compareTabIndex = compareIndex;
        }

        /// <summary>
        /// 表示内容のクリア(モデル切替時)
        /// </summary>
        public void UpdateProperties()
        {
            isLoaded = false;
            EvaluationList.Clear();
            OldEffectiveness = new ObservableCollection<Effectiveness>();
            NewEffectiveness = new ObservableCollection<Effectiveness>();
            SummaryComment = string.Empty;
        }

        /// <summary>
        /// タブ表示時に比較結果を読み込む
        /// </summary>
        public void WillDisplay()
        {
            Training training = SelectedTrItem.SelectedTraining;
            if (isLoaded || training == null || !training.IsModelUpdateModel || training.Core == null || training.Core.ModelComparationResultWrapper == null)
            {
                return;
            }

            try
            {
                model.SetEvaluationValue(training, EvaluationList);

                var comparation = training.Core.AnalysisComparationResultWrapper;
                if (comparation != null)
                {
                    NewEffectiveness = model.GetEffectiveness(comparation.GetNewModelAnalysisResult(), training.PredictionType);
                }
                if (training.ModelUpdateOldTraining?.Core?.AnalysisResult != null)
                {
                    OldEffectiveness = model.GetEffectiveness(training.ModelUpdateOldTraining.Core.AnalysisResult, training.PredictionType);
                }

                var oldLevel = model.GetModelLevel(training.Core.ModelComparationResultWrapper.GetOldModelEvaluationResult());
                var newLevel = model.GetModelLevel(training.Core.ModelComparationResultWrapper.GetNewModelEvaluationResult());
                SummaryComment = newLevel > oldLevel ? Properties.Resources.IDS_ModelCompareTab_UpdateBeforeModelImprovement
                               : newLevel < oldLevel ? Properties.Resources.IDS_ModelCompareTab_UpdateBeforeModelDeterioration
                               : string.Empty;
                isLoaded = true;
            }
            catch (Exception ex)
            {
                Logger.Error($"[Error] {nameof(ModelCompareTabViewModel)} - WillDisplay ErrorMessage = {ex.Message}");
            }
        }

        /// <summary>
        /// 比較タブの画面キャプチャ
        /// </summary>
        public List<RenderTargetBitmap> GetScreenImages()
        {
            var ret = new List<RenderTargetBitmap>();
            if (targetView != null && targetView.TryGetTarget(out var view))
            {
                ret.Add(ScreenCaptureUtility.CaptureElement(view));
            }
            return ret;
        }

        private void OnCheckOldModel(object parameter)
        {
            Training training = SelectedTrItem.SelectedTraining;
            if (training?.ModelUpdateOldTraining == null)
            {
                return;
            }
            LogSendManager.TrackEvent("CompareTab_CheckOldModel");
            SelectModelChangeEvent?.Invoke(new Tuple<Training, Training>(training.ModelUpdateOldTraining, training), summaryTabIndex, compareTabIndex);
        }

        private void OnInfluenceDetail(object parameter)
        {
            Training training = SelectedTrItem.SelectedTraining;
            if (training == null)
            {
                return;
            }
            LogSendManager.TrackEvent("CompareTab_InfluenceDetail");
            SelectModelChangeEvent?.Invoke(training, influenceTabIndex, compareTabIndex);
        }
    }
}
