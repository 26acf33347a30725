/*
 * Shows how a model-update training compares with its previous model: evaluation values, the
 * influence of both models and graphs for the prediction type. WillDisplay loads everything once
 * per selected model, guarded by isLoaded, and picks binary, multi-class or numerical graphs by
 * the training's prediction type. UpdateProperties clears that flag and the shown values when the
 * model changes. Two commands raise SelectModelChangeEvent to switch to the old model or to the
 * influence tab, using tab indexes stored by SetRelationalTabsIndex. The view is held weakly and
 * captured on request.
 */
using LiveCharts;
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
using System.Data;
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

        /// <summary>
        /// Weak, so this view model does not keep the view alive; once the view is gone, capture
        /// returns an empty list.
        /// </summary>
        private readonly WeakReference<FrameworkElement> targetView;
        private readonly ModelCompareTabModel model = new ModelCompareTabModel();
        /// <summary>
        /// One helper per prediction type builds that type's graphs, while the general model gives
        /// evaluation values, influence and model level.
        /// </summary>
        private readonly ModelCompareTabBinModel binModel = new ModelCompareTabBinModel();
        private readonly ModelCompareTabNumModel numModel = new ModelCompareTabNumModel();
        private readonly ModelCompareTabMltModel mltModel = new ModelCompareTabMltModel();
        /// <summary>
        /// Set after a load that did not throw; it blocks reloads until UpdateProperties clears it.
        /// </summary>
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
            // Both commands are disabled while select-and-delete mode is on.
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

        private SeriesCollection rocGraphs;
        /// <summary> ROC曲線(更新前・更新後, 二値分類) </summary>
        public SeriesCollection RocGraphs
        {
            get { return rocGraphs; }
            set { SetProperty(ref rocGraphs, value); }
        }

        private DataTable oldConfusionMatrix;
        /// <summary> 更新前モデルの混同行列(二値分類・多値分類) </summary>
        public DataTable OldConfusionMatrix
        {
            get { return oldConfusionMatrix; }
            set { SetProperty(ref oldConfusionMatrix, value); }
        }

        private DataTable newConfusionMatrix;
        /// <summary> 更新後モデルの混同行列(二値分類・多値分類) </summary>
        public DataTable NewConfusionMatrix
        {
            get { return newConfusionMatrix; }
            set { SetProperty(ref newConfusionMatrix, value); }
        }

        private SeriesCollection oldDataDistributions;
        /// <summary> 更新前モデルの実測値と予測値の分布(数値予測) </summary>
        public SeriesCollection OldDataDistributions
        {
            get { return oldDataDistributions; }
            set { SetProperty(ref oldDataDistributions, value); }
        }

        private SeriesCollection newDataDistributions;
        /// <summary> 更新後モデルの実測値と予測値の分布(数値予測) </summary>
        public SeriesCollection NewDataDistributions
        {
            get { return newDataDistributions; }
            set { SetProperty(ref newDataDistributions, value); }
        }

        private SeriesCollection oldErrorDistribution;
        /// <summary> 更新前モデルの予測誤差の分布(数値予測) </summary>
        public SeriesCollection OldErrorDistribution
        {
            get { return oldErrorDistribution; }
            set { SetProperty(ref oldErrorDistribution, value); }
        }

        private SeriesCollection newErrorDistribution;
        /// <summary> 更新後モデルの予測誤差の分布(数値予測) </summary>
        public SeriesCollection NewErrorDistribution
        {
            get { return newErrorDistribution; }
            set { SetProperty(ref newErrorDistribution, value); }
        }

        private string[] oldErrorDistributionXLabels;
        /// <summary> 更新前モデルの予測誤差の分布のX軸文言 </summary>
        public string[] OldErrorDistributionXLabels
        {
            get { return oldErrorDistributionXLabels; }
            set { SetProperty(ref oldErrorDistributionXLabels, value); }
        }

        private string[] newErrorDistributionXLabels;
        /// <summary> 更新後モデルの予測誤差の分布のX軸文言 </summary>
        public string[] NewErrorDistributionXLabels
        {
            get { return newErrorDistributionXLabels; }
            set { SetProperty(ref newErrorDistributionXLabels, value); }
        }

        private Visibility binaryVisibility = Visibility.Collapsed;
        /// <summary> 二値分類の図(ROC曲線・混同行列)の表示 </summary>
        public Visibility BinaryVisibility
        {
            get { return binaryVisibility; }
            set { SetProperty(ref binaryVisibility, value); }
        }

        private Visibility multiClassVisibility = Visibility.Collapsed;
        /// <summary> 多値分類の図(混同行列)の表示 </summary>
        public Visibility MultiClassVisibility
        {
            get { return multiClassVisibility; }
            set { SetProperty(ref multiClassVisibility, value); }
        }

        private Visibility numericalVisibility = Visibility.Collapsed;
        /// <summary> 数値予測の図(分布・予測誤差)の表示 </summary>
        public Visibility NumericalVisibility
        {
            get { return numericalVisibility; }
            set { SetProperty(ref numericalVisibility, value); }
        }

        /// <summary>
        /// 関連タブ(サマリー, 影響度, 比較)の位置
        /// </summary>
        public void SetRelationalTabsIndex(int summaryIndex, int influenceIndex, int compareIndex)
        {
            // Stored only to be sent with SelectModelChangeEvent; until this is called, every
            // index is 0.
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
            // Cleared in place because WillDisplay fills this same collection object through
            // SetEvaluationValue.
            EvaluationList.Clear();
            OldEffectiveness = new ObservableCollection<Effectiveness>();
            NewEffectiveness = new ObservableCollection<Effectiveness>();
            SummaryComment = string.Empty;
            // All three graph groups are hidden so that the next load shows only the group for
            // that model's type.
            BinaryVisibility = Visibility.Collapsed;
            MultiClassVisibility = Visibility.Collapsed;
            NumericalVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// タブ表示時に比較結果を読み込む
        /// </summary>
        public void WillDisplay()
        {
            Training training = SelectedTrItem.SelectedTraining;
            // Returns at once when already loaded, or when the training is not a model update or
            // lacks the core comparison result.
            if (isLoaded || training == null || !training.IsModelUpdateModel || training.Core == null || training.Core.ModelComparationResultWrapper == null)
            {
                return;
            }

            try
            {
                model.SetEvaluationValue(training, EvaluationList);

                // The new model's influence comes from the analysis comparison, the old model's
                // from the old training's own analysis result; each is skipped when its source is
                // missing.
                var comparation = training.Core.AnalysisComparationResultWrapper;
                if (comparation != null)
                {
                    NewEffectiveness = model.GetEffectiveness(comparation.GetNewModelAnalysisResult(), training.PredictionType);
                }
                if (training.ModelUpdateOldTraining?.Core?.AnalysisResult != null)
                {
                    OldEffectiveness = model.GetEffectiveness(training.ModelUpdateOldTraining.Core.AnalysisResult, training.PredictionType);
                }

                var oldEval = training.Core.ModelComparationResultWrapper.GetOldModelEvaluationResult();
                var newEval = training.Core.ModelComparationResultWrapper.GetNewModelEvaluationResult();
                // Each case casts both evaluation results to that type's wrapper; a prediction
                // type not listed here gets no graphs but still gets a summary comment.
                switch (training.PredictionType)
                {
                    case PredictionType.BinaryClassification:
                        SetBinaryGraphs(training, (ModelEvaluationResultWithGraphPlotsWrapper)oldEval, (ModelEvaluationResultWithGraphPlotsWrapper)newEval);
                        break;
                    case PredictionType.MultiClassification:
                        SetMultiClassGraphs((ModelEvaluationResultMultiClassifyWrapper)oldEval, (ModelEvaluationResultMultiClassifyWrapper)newEval);
                        break;
                    case PredictionType.NumericalPrediction:
                        SetNumericalGraphs((ModelEvaluationResultRegressionWrapper)oldEval, (ModelEvaluationResultRegressionWrapper)newEval);
                        break;
                }

                var oldLevel = model.GetModelLevel(training.Core.ModelComparationResultWrapper.GetOldModelEvaluationResult());
                var newLevel = model.GetModelLevel(training.Core.ModelComparationResultWrapper.GetNewModelEvaluationResult());
                // A higher new level gives the improvement message, a lower one the deterioration
                // message, and equal levels give none; for example, old 2 and new 3 reads as an
                // improvement.
                SummaryComment = newLevel > oldLevel ? Properties.Resources.IDS_ModelCompareTab_UpdateBeforeModelImprovement
                               : newLevel < oldLevel ? Properties.Resources.IDS_ModelCompareTab_UpdateBeforeModelDeterioration
                               : string.Empty;
                // Reached only when nothing above threw, so a failed load is tried again on the
                // next display.
                isLoaded = true;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, and any properties set before the failure stay
                // on screen.
                Logger.Error($"[Error] {nameof(ModelCompareTabViewModel)} - WillDisplay ErrorMessage = {ex.Message}");
            }
        }

        /// <summary>
        /// 二値分類: 更新前後のROC曲線と混同行列(既定の閾値)
        /// </summary>
        private void SetBinaryGraphs(Training training, ModelEvaluationResultWithGraphPlotsWrapper oldEval, ModelEvaluationResultWithGraphPlotsWrapper newEval)
        {
            RocGraphs = binModel.GetROCGraphs(newEval, oldEval);
            // Each matrix uses its own model's default threshold and the training's target value;
            // the extra outputs are discarded.
            OldConfusionMatrix = binModel.GetConfusionMatrix(oldEval, binModel.GetDefaultThres(oldEval), training.PredictionTargetValue, out _, out _, out _);
            NewConfusionMatrix = binModel.GetConfusionMatrix(newEval, binModel.GetDefaultThres(newEval), training.PredictionTargetValue, out _, out _, out _);
            BinaryVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 多値分類: 更新前後の混同行列
        /// </summary>
        private void SetMultiClassGraphs(ModelEvaluationResultMultiClassifyWrapper oldEval, ModelEvaluationResultMultiClassifyWrapper newEval)
        {
            OldConfusionMatrix = mltModel.GetConfusionMatrix(oldEval);
            NewConfusionMatrix = mltModel.GetConfusionMatrix(newEval);
            MultiClassVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 数値予測: 更新前後の実測値と予測値の分布、予測誤差の分布
        /// </summary>
        private void SetNumericalGraphs(ModelEvaluationResultRegressionWrapper oldEval, ModelEvaluationResultRegressionWrapper newEval)
        {
            OldDataDistributions = numModel.GetDataDistributions(oldEval, out _, out _);
            NewDataDistributions = numModel.GetDataDistributions(newEval, out _, out _);
            OldErrorDistribution = numModel.GetPredictionErrorDistribution(oldEval, out _);
            NewErrorDistribution = numModel.GetPredictionErrorDistribution(newEval, out _);
            OldErrorDistributionXLabels = numModel.GetPredictionErrorDistributionXLablels(oldEval);
            NewErrorDistributionXLabels = numModel.GetPredictionErrorDistributionXLablels(newEval);
            NumericalVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 比較タブの画面キャプチャ
        /// </summary>
        public List<RenderTargetBitmap> GetScreenImages()
        {
            var ret = new List<RenderTargetBitmap>();
            // Gives at most one image, the whole view, and only while the view is still alive.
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
            // Sends the old and new trainings as a pair, asking to go to the summary tab from the
            // compare tab.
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
            // Sends only the current training, asking to go to the influence tab from the compare
            // tab.
            SelectModelChangeEvent?.Invoke(training, influenceTabIndex, compareTabIndex);
        }
    }
}
