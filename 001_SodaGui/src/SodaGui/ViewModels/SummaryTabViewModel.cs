/*
 * Fills the summary tab for one trained model. SetTraining copies into properties the prediction
 * target, the training data file name, the elapsed training time, the used-item count, and up to
 * five evaluation metrics chosen by prediction type. The item-edit command navigates to the model
 * settings page and passes the current Training along, so SetTraining should have run first or the
 * page receives null. NavigatPage handles the model settings events itself and hands every other
 * event to the base view model.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SodaGui.Converter;
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.Views;

namespace SodaGui.ViewModels
{
    public class SummaryTabViewModel: ViewModelBase, ITrainingViewModel
    {
        #region Fields
        /// <summary>
        /// 予測対象
        /// </summary>
        private string predictionTarget;

        /// <summary>
        /// 学習データ
        /// </summary>
        private string trainingData;

        /// <summary>
        /// 学習時間
        /// </summary>
        private string trainingTime;

        /// <summary>
        /// 使用項目
        /// </summary>
        private string useItem;

        /// <summary>
        /// 使用項目一覧
        /// </summary>
        private ObservableCollection<TrainingData> useItems;

        #region Evaluation
        /// <summary>
        /// 評価１（ラベル）
        /// </summary>
        private string evaluationLabel;

        /// <summary>
        /// 評価１（値）
        /// </summary>
        private string evaluationValue;

        /// <summary>
        /// 評価２（ラベル）
        /// </summary>
        private string evaluationLabel2;

        /// <summary>
        /// 評価２（値）
        /// </summary>
        private string evaluationValue2;

        /// <summary>
        /// 評価３（ラベル）
        /// </summary>
        private string evaluationLabel3;

        /// <summary>
        /// 評価３（値）
        /// </summary>
        private string evaluationValue3;

        /// <summary>
        /// 評価４（ラベル）
        /// </summary>
        private string evaluationLabel4;

        /// <summary>
        /// 評価４（値）
        /// </summary>
        private string evaluationValue4;

        /// <summary>
        /// 評価５（ラベル）
        /// </summary>
        private string evaluationLabel5;

        /// <summary>
        /// 評価５（値）
        /// </summary>
        private string evaluationValue5;
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SummaryTabViewModel(Frame frame) : base(frame)
        {
            Model = new SummaryTabModel();

            // The lambda reads Training when the command runs, not when it is created, so it sees
            // the model from the most recent SetTraining call.
            UseItemsCmd = new SimpleCommand(
                (p) =>
                {
                    // モデル作成設定画面へ遷移
                    NavigatPage("ModelSetting_VM", Training);
                });
        }
        #endregion

        #region Properties
        /// <summary>
        /// 項目編集ボタンコマンド
        /// </summary>
        public ICommand UseItemsCmd { get; private set; }

        /// <summary>
        /// 学習（モデル）
        /// </summary>
        public Training Training { get; private set; }

        /// <summary>
        /// 予測対象
        /// </summary>
        public string PredictionTarget
        {
            get => predictionTarget;
            set => SetProperty(ref predictionTarget, value);
        }

        /// <summary>
        /// 学習データ
        /// </summary>
        public string TrainingData
        {
            get => trainingData;
            set => SetProperty(ref trainingData, value);
        }

        /// <summary>
        /// 学習時間
        /// </summary>
        public string TrainingTime
        {
            get => trainingTime;
            set => SetProperty(ref trainingTime, value);
        }

        /// <summary>
        /// 使用項目
        /// </summary>
        public string UseItem
        {
            get => useItem;
            set => SetProperty(ref useItem, value);
        }

        /// <summary>
        /// 使用項目一覧
        /// </summary>
        public ObservableCollection<TrainingData> UseItems
        {
            get => useItems;
            // SetTraining replaces this with a new collection on each call rather than changing it
            // in place.
            set => SetProperty(ref useItems, value);
        }

        #region Evaluation
        /// <summary>
        /// 評価１（ラベル）
        /// </summary>
        public string EvaluationLabel
        {
            // This is slot 1 of five label and value pairs. Which metric lands in each slot
            // depends on the prediction type given to SetTraining, and unused slots hold empty
            // strings.
            get => evaluationLabel;
            set => SetProperty(ref evaluationLabel, value);
        }

        /// <summary>
        /// 評価１（値）
        /// </summary>
        public string EvaluationValue
        {
            get => evaluationValue;
            set => SetProperty(ref evaluationValue, value);
        }

        /// <summary>
        /// 評価２（ラベル）
        /// </summary>
        public string EvaluationLabel2
        {
            get => evaluationLabel2;
            set => SetProperty(ref evaluationLabel2, value);
        }

        /// <summary>
        /// 評価２（値）
        /// </summary>
        public string EvaluationValue2
        {
            get => evaluationValue2;
            set => SetProperty(ref evaluationValue2, value);
        }

        /// <summary>
        /// 評価３（ラベル）
        /// </summary>
        public string EvaluationLabel3
        {
            get => evaluationLabel3;
            set => SetProperty(ref evaluationLabel3, value);
        }

        /// <summary>
        /// 評価３（値）
        /// </summary>
        public string EvaluationValue3
        {
            get => evaluationValue3;
            set => SetProperty(ref evaluationValue3, value);
        }

        /// <summary>
        /// 評価４（ラベル）
        /// </summary>
        public string EvaluationLabel4
        {
            get => evaluationLabel4;
            set => SetProperty(ref evaluationLabel4, value);
        }

        /// <summary>
        /// 評価４（値）
        /// </summary>
        public string EvaluationValue4
        {
            get => evaluationValue4;
            set => SetProperty(ref evaluationValue4, value);
        }

        /// <summary>
        /// 評価５（ラベル）
        /// </summary>
        public string EvaluationLabel5
        {
            get => evaluationLabel5;
            set => SetProperty(ref evaluationLabel5, value);
        }

        /// <summary>
        /// 評価５（値）
        /// </summary>
        public string EvaluationValue5
        {
            get => evaluationValue5;
            set => SetProperty(ref evaluationValue5, value);
        }
        #endregion
        #endregion

        #region Protected Properties
        /// <summary>
        /// モデル
        /// </summary>
        protected SummaryTabModel Model { get; private set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// 画面遷移
        /// </summary>
        public override bool NavigatPage(string naviEvent = "", object data = null)
        {
            FrameworkElement page = null;
            PageNavigateBase vm = null;
            // Both "ModelSetting" and "ModelSetting_VM" open the same page with a new
            // ModelSettingPageModel on the root frame. Any other event, including the empty
            // default, is passed to the base class, and its result is returned.
            switch (naviEvent)
            {
                case "ModelSetting":
                case "ModelSetting_VM":
                    page = new ModelSettingPage();
                    vm = new ModelSettingPageModel(RootFrame);
                    break;
                default:
                    return base.NavigatPage(naviEvent, data);
            }
            // モデル作成設定タブへのページ遷移は現在のページへの上書き遷移になるため
            // 通常のページ遷移とは異なり戻るボタンイベント等の登録は行わない
            NavigatePageExecute(page, vm, data);
            // The handled events always return true; the outcome of NavigatePageExecute is not
            // inspected.
            return true;
        }

        /// <summary>
        /// 学習（モデル）の設定
        /// </summary>
        /// <param name="tm">学習（モデル）</param>
        public void SetTraining(Training tm)
        {
            // Every property below is overwritten from tm, so calling this again refreshes the
            // whole tab, and tm must not be null. The training data name comes from
            // OriginalTrainingDataPath when that is non-empty, and from TrainingDataPath
            // otherwise.
            Training = tm;

            // 予測対象
            PredictionTarget = Training.PredictionTargetName;

            // 学習データ
            TrainingData = FileUtility.GetFileName((string.IsNullOrEmpty(Training.OriginalTrainingDataPath)) ? Training.TrainingDataPath : Training.OriginalTrainingDataPath);

            // 学習時間
            long ss = (long)(Training.TrainingEndTime - Training.TrainingStartTime).TotalSeconds;
            // The cast drops fractional seconds, and the total is split into hours, minutes and
            // seconds. For example, 3725 s gives mm = 62 and hh = 1, formatted as "01:02:05".
            // Hours are not capped, so 100 hours or more print three or more digits.
            long mm = ss / 60;
            long hh = mm / 60;
            TrainingTime = string.Format("{0:D2}:{1:D2}:{2:D2}",
                hh,
                mm % 60,
                ss % 60);

            // 評価（ラベル）
            switch (Training.PredictionType)
            {
                case PredictionType.BinaryClassification:
                    // AUC、正解率、適合率、再現率、F値
                    EvaluationLabel = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.AUC);
                    EvaluationValue = GetEvaluationValue(Training, EvaluationLabel);
                    EvaluationLabel2 = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.Accuracy);
                    EvaluationValue2 = GetEvaluationValue(Training, EvaluationLabel2);
                    EvaluationLabel3 = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.Precision);
                    EvaluationValue3 = GetEvaluationValue(Training, EvaluationLabel3);
                    EvaluationLabel4 = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.Recall);
                    EvaluationValue4 = GetEvaluationValue(Training, EvaluationLabel4);
                    EvaluationLabel5 = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.F_measure);
                    EvaluationValue5 = GetEvaluationValue(Training, EvaluationLabel5);
                    break;

                case PredictionType.MultiClassification:
                    // 正解率、適合率（マクロ平均）、再現率（マクロ平均）、Ｆ値（マクロ平均）
                    EvaluationLabel = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.Accuracy);
                    EvaluationValue = GetEvaluationValue(Training, EvaluationLabel);
                    EvaluationLabel2 = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.PrecisionAvg);
                    EvaluationValue2 = GetEvaluationValue(Training, EvaluationLabel2);
                    EvaluationLabel3 = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.RecallAvg);
                    EvaluationValue3 = GetEvaluationValue(Training, EvaluationLabel3);
                    EvaluationLabel4 = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.F_measureAvg);
                    EvaluationValue4 = GetEvaluationValue(Training, EvaluationLabel4);
                    // Only four metrics apply here, so the fifth label and value are blanked to
                    // clear anything left from a previous model.
                    EvaluationLabel5 = String.Empty;
                    EvaluationValue5 = String.Empty;
                    break;

                case PredictionType.NumericalPrediction:
                    // 誤差（中央値）、誤差率（中央値）、RMSE（平方根平均二乗誤差）、決定係数
                    EvaluationLabel = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.ErrorMedian);
                    EvaluationValue = GetEvaluationValue(Training, EvaluationLabel);
                    EvaluationLabel2 = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.ErrorRateMedian);
                    EvaluationValue2 = GetEvaluationValue(Training, EvaluationLabel2);
                    EvaluationLabel3 = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.RMSE);
                    EvaluationValue3 = GetEvaluationValue(Training, EvaluationLabel3);
                    EvaluationLabel4 = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.RSquared);
                    EvaluationValue4 = GetEvaluationValue(Training, EvaluationLabel4);
                    // A PredictionType not listed in this switch changes no evaluation property,
                    // so the values from an earlier SetTraining call remain.
                    EvaluationLabel5 = String.Empty;
                    EvaluationValue5 = String.Empty;
                    break;
            }

            // 使用項目
            UseItems = new ObservableCollection<TrainingData>(Training.TrainingDatas);
            // Entries with IsUsed set are counted against all entries, and null entries add to the
            // total only. For example, 10 entries with 7 used yield 7 and 10.
            int count = 0;
            int alldata = 0;
            foreach (var ut in UseItems)
            {
                if (ut != null && ut.IsUsed)
                {
                    count++;
                }
                alldata++;
            }
            // {0} / {1}
            UseItem = String.Format(Resources.IDS_ProjectViewer_Tab_UseItem_Format, count, alldata);
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Returns an empty string when tm is null, the NaN resource text when the metric is
        /// absent, and otherwise the value passed to ValueUtility with the pattern "{0:0.0000}".
        /// </summary>
        private string GetEvaluationValue(Training tm, string key)
        {
            string retSt = String.Empty;
            if (tm != null)
            {
                // The key is the label's enum description text, not the enum name, so a metric is
                // found only if it was stored under that same text.
                if (tm.HasEvaluation(key))
                {
                    retSt = ValueUtility.ToString(tm.GetEvaluationValue(key), "{0:0.0000}");
                }
                else
                {
                    // A model lacking the metric shows the NaN text instead of a number, which
                    // differs from the empty text returned when no model is given.
                    retSt = Resources.IDS_Value_NaN;
                }
            }

            return retSt;
        }
        #endregion
    }
}
