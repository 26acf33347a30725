/*
 * Backs the detail screen for a two-class model's accuracy. SetTraining loads a Training and fills
 * the bound charts, labels, memos and threshold choices from ModelAccuracyDetailBinModel, and the
 * threshold command later refreshes only what depends on the chosen threshold. Each threshold
 * combo box item carries an EvalMetricsInfoWrapper, and SelectedComboboxIndex picks the wrapper
 * that feeds the precision, recall, F-measure and accuracy texts and the confusion matrix. AUC is
 * read from the Training as a whole and does not follow the threshold. SetTraining must run before
 * the metric properties are read or the command fires, because both use Training and index into
 * ThresholdCollection.
 */
using LiveCharts;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Bases;
using SodaGui.Interface;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using SodaGui.Utility;
using System.Collections.ObjectModel;
using SodaGui.Converter;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// 説明モデル
    /// </summary>
    public class ModelAccuracyDetailBinViewModel : ModelAccuracyViewModelBase, ITrainingViewModel
    {

        /// <summary>
        /// 分布（予測値分布）
        /// </summary>
        private SeriesCollection positiveNegatives = null;
        /// <summary>
        /// チャート（グラフ）の分布（ソート済)
        /// </summary>
        private SeriesCollection graphs = null;
        /// <summary>
        /// 予測値分布_チャート（分布）
        /// </summary>
        private SeriesCollection distributions = null;
        /// <summary>
        /// 予測値分布_メモ
        /// </summary>
        private string distributionsMemo = null;
        /// <summary>
        /// 偽陽性率 閾値
        /// </summary>
        private string threshold = null;
        /// <summary>
        /// 予測値分布_平均割合
        /// </summary>
        private double distributionsRate = 0;
        /// <summary>
        /// 予測値分布（上位/下位10%抽出)_平均割合
        /// </summary>
        private double distributionTopsRate = 0;
        /// <summary>
        /// 予測値分布（上位/下位10%抽出)_チャート（分布）
        /// </summary>
        private SeriesCollection distributionTops = null;
        /// <summary>
        /// 予測値分布（上位/下位10%抽出)_メモ
        /// </summary>
        private string distributionTopsMemo = null;
        /// <summary>
        /// 分布図（下限・設定値）
        /// </summary>
        private string distribution_Border = null;
        /// <summary>
        /// 分布図（下限・設定値）
        /// </summary>
        private string distributionTop_Border = null;
        /// <summary>
        /// Y軸名
        /// </summary>
        private string distribution_YLabel1 = null;
        /// <summary>
        /// X軸名
        /// </summary>
        private string distribution_XLabel1 = null;
        /// <summary>
        /// 混合行列
        /// </summary>
        private DataTable dataTable = null;

        /// <summary>
        /// 適合率説明（ヘルプ）
        /// </summary>
        private string predictionToolTipMemo = null;
        /// <summary>
        /// 再現率説明（ヘルプ）
        /// </summary>
        private string recalToolTipMemo = null;
        /// <summary>
        /// 評価結果 説明
        /// </summary>
        private string evaluationValueMemo = null;
        /// <summary>
        /// 混同行列      T/F  説明　　
        /// </summary>
        private string confusionMatrixMemo = null;
        /// <summary>
        ///   適合率・再現率・F値こんな場合どうする？・どんな値になると良い？ 説明
        /// </summary>
        private string dataDestributionMemo = null;


        /// <summary>
        /// thresholdコレクション
        /// </summary>
        private ObservableCollection<ComboBoxItemContext> thresholdCollection = null;
        /// <summary>
        /// 選択したthresholdindex
        /// </summary>
        private int selectedComboboxIndex = 0;

        /// <summary>
        /// 混同行列左列 右
        /// </summary>
        private string confusionMatrixLeftColRowCount = null;

        /// <summary>
        /// 混同行列右列 右
        /// </summary>
        private string confusionMatrixRightColRowCount = null;

        /// <summary>
        /// 母数
        /// </summary>
        private string confusionMatrixTotalRowCount = null;



        /// <summary>
        /// Raised at the end of OnThresholdValueChanged, after the metric texts and the confusion
        /// matrix have been refreshed for the new selection. It is invoked without a null check, so
        /// at least one handler must be attached before the threshold command executes.
        /// </summary>
        public event Action ThresholdChangedEvent;



        /// <summary>
        /// 閾値変更コマンド
        /// </summary>
        public ICommand ThresholdValueChangedCmd { get;private set; }







        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="frame"></param>
        public ModelAccuracyDetailBinViewModel(Frame frame) : base(frame)
        {
            // The chart, threshold and confusion matrix data below is requested from this model
            // object, with the current Training passed in on each call.
            this.Model = new ModelAccuracyDetailBinModel();
            // Executing this command re-reads the metrics for the item at SelectedComboboxIndex,
            // so the index must already hold the new selection when it runs.
            this.ThresholdValueChangedCmd = new SimpleCommand(OnThresholdValueChanged, null);

            // Created once here and then filled by CreateThresholdCmb, which appends. SetTraining
            // relies on the collection starting empty so that the default index returned by the
            // model lines up with the items.
            ThresholdCollection = new ObservableCollection<ComboBoxItemContext>();
        }




        /// <summary>
        /// 適合率（左）
        /// </summary>
        public string PrecisionFirstHalf
        {
            // Produces only the integer part of the precision for the left-hand display.
            // PrecisionLastHalf supplies the percentage shown beside it.
            get
            {
                // This text is returned unchanged when the Training has no precision result, so it
                // is the fallback for a missing metric.
                string result = Resources.IDS_Value_NaN;

                // HasEvaluation is keyed by the description text of the enum value, not by the
                // enum value itself.
                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.Precision);
                if (Training.HasEvaluation(type))
                {
                    // Unlike AUC, the value comes from the metrics of the currently selected
                    // threshold through GetCurrentMetricsVal, so it changes with the combo box.
                    result = ValueUtility.ToString(GetCurrentMetricsVal(EvaluationType.Precision), "{0:0.0000}");
                    // Keeps the text before the first '.', then places it in the decimal-number
                    // resource string. For example, "0.8523" gives "0", and a value of 1 formats
                    // as "1.0000" and gives "1".
                    result = string.Format(Resources.IDS_EvaluationResult_Decimal_Num, result.Split('.').FirstOrDefault());
                }
                return result;
            }
        }
        /// <summary>
        /// 適合率（右)
        /// </summary>
        public string PrecisionLastHalf
        {
            get
            {
                string result = Resources.IDS_Value_NaN;

                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.Precision);
                if (Training.HasEvaluation(type))
                {
                    // The P2 pattern multiplies by 100 and keeps two decimals, so 0.8523 is shown
                    // as 85.23 with the culture's percent sign.
                    result = ValueUtility.ToString(GetCurrentMetricsVal(EvaluationType.Precision), "{0:P2}");
                }
                return result;
            }
        }

        /// <summary>
        /// 再現率（左）
        /// </summary>
        public string RecallFirstHalf
        {
            get
            {
                // As with the other metrics, the NaN text is shown when the Training holds no
                // recall evaluation.
                string result = Resources.IDS_Value_NaN;

                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.Recall);
                if (Training.HasEvaluation(type))
                {
                    // Recall uses the same two-step formatting as precision, driven by the wrapper
                    // of the selected threshold.
                    result = ValueUtility.ToString(GetCurrentMetricsVal(EvaluationType.Recall), "{0:0.0000}");
                    result = string.Format(Resources.IDS_EvaluationResult_Decimal_Num, result.Split('.').FirstOrDefault());
                }
                return result;
            }
        }
        /// <summary>
        /// 再現率（右）
        /// </summary>
        public string RecallLastHalf
        {
            get
            {
                string result = Resources.IDS_Value_NaN;

                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.Recall);
                if (Training.HasEvaluation(type))
                {
                    // This is the same recall value as RecallFirstHalf, shown in full as a
                    // percentage.
                    result = ValueUtility.ToString(GetCurrentMetricsVal(EvaluationType.Recall), "{0:P2}");
                }
                return result;
            }
        }

        /// <summary>
        /// F値（左）
        /// </summary>
        public string F_measureFirstHalf
        {
            get
            {
                string result = Resources.IDS_Value_NaN;

                // The F-measure is looked up under its own description string. Both halves read
                // the selected threshold's wrapper, so they always refer to the same threshold.
                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.F_measure);
                if (Training.HasEvaluation(type))
                {
                    result = ValueUtility.ToString(GetCurrentMetricsVal(EvaluationType.F_measure), "{0:0.0000}");
                    result = string.Format(Resources.IDS_EvaluationResult_Decimal_Num, result.Split('.').FirstOrDefault());
                }
                return result;
            }
        }
        /// <summary>
        /// F値（右）
        /// </summary>
        public string F_measureLastHalf
        {
            get
            {
                string result = Resources.IDS_Value_NaN;

                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.F_measure);
                if (Training.HasEvaluation(type))
                {
                    // The percentage form is re-read by the view after a threshold change, because
                    // OnThresholdValueChanged names this property.
                    result =ValueUtility.ToString(GetCurrentMetricsVal(EvaluationType.F_measure), "{0:P2}");
                }
                return result;
            }
        }

        /// <summary>
        /// 正解率（左）
        /// </summary>
        public string AccuracyFirstHalf
        {
            get
            {
                string result = Resources.IDS_Value_NaN;

                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.Accuracy);

                // Accuracy here is also taken per threshold, unlike the headline value set in
                // SetTraining, which comes from the Training's default evaluation.
                if (Training.HasEvaluation(type))
                {
                    result = ValueUtility.ToString(GetCurrentMetricsVal(EvaluationType.Accuracy), "{0:0.0000}");
                    result = string.Format(Resources.IDS_EvaluationResult_Decimal_Num, result.Split('.').FirstOrDefault());
                }
                return result;
            }
        }
        /// <summary>
        /// 正解率（右）
        /// </summary>
        public string AccuracyLastHalf
        {
            get
            {
                string result = Resources.IDS_Value_NaN;
                
                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.Accuracy);
                if (Training.HasEvaluation(type))
                {
                    result = ValueUtility.ToString(GetCurrentMetricsVal(EvaluationType.Accuracy), "{0:P2}");
                }
                return result;
            }
        }

        /// <summary>
        /// AUC（左）
        /// </summary>
        public string AUCFirstHalf
        {
            get
            {
                string result = Resources.IDS_Value_NaN;

                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.AUC);

                // AUC is read from the Training itself, so it stays the same whichever threshold
                // is selected. OnThresholdValueChanged does not re-notify it.
                if (Training.HasEvaluation(type))
                {
                    result = ValueUtility.ToString(Training.GetEvaluationValue(type), "{0:0.0000}");
                    result = string.Format(Resources.IDS_EvaluationResult_Decimal_Num, result.Split('.').FirstOrDefault());
                }
                return result;
            }
        }
        /// <summary>
        /// AUC（右）
        /// </summary>
        public string AUCLastHalf
        {
            get
            {
                string result = Resources.IDS_Value_NaN;

                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.AUC);
                if (Training.HasEvaluation(type))
                {
                    // This percentage form of the same AUC value is fixed once the Training has
                    // been set.
                    result = ValueUtility.ToString(Training.GetEvaluationValue(type), "{0:P2}");
                }
                return result;
            }
        }

        /// <summary>
        /// 予測値分布
        /// </summary>
        public SeriesCollection PositiveNegatives
        {
            get
            {
                return positiveNegatives;
            }
            set
            {
                SetProperty(ref positiveNegatives, value);
            }
        }

        /// <summary>
        /// 予測値分布_チャート（分布）
        /// </summary>
        public SeriesCollection Distributions
        {
            get
            {
                return distributions;
            }
            set
            {
                SetProperty(ref distributions, value);
            }
        }

        /// <summary>
        /// 予測値分布_メモ
        /// </summary>
        public string DistributionsMemo
        {
            get
            {
                return distributionsMemo;
            }
            set
            {
                SetProperty(ref distributionsMemo, value);
            }
        }

        /// <summary>
        /// 偽陽性率 閾値
        /// </summary>
        public string Threshold
        {
            get
            {
                return this.threshold;
            }
            set
            {
                SetProperty(ref threshold, value);
            }
        }

        /// <summary>
        /// 予測値分布_平均割合
        /// </summary>
        public double DistributionsRate
        {
            get
            {
                return distributionsRate;
            }
            set
            {
                // Holds a percentage that SetTraining has already multiplied by 100. For example,
                // a model rate of 0.123 is stored as 12.3, and the border title later shows it as
                // "12.3".
                SetProperty(ref distributionsRate, value);
            }
        }

        /// <summary>
        /// 予測値分布（上位/下位10%抽出)_平均割合
        /// </summary>
        public double DistributionTopsRate
        {
            get
            {
                return distributionTopsRate;
            }
            set
            {
                // Scaled by 100 in the same way as DistributionsRate, and formatted with one
                // decimal into DistributionTop_Border.
                SetProperty(ref distributionTopsRate, value);
            }
        }

        /// <summary>
        /// 予測値分布（上位/下位10%抽出)_チャート（分布）
        /// </summary>
        public SeriesCollection DistributionTops
        {
            get
            {
                return distributionTops;
            }
            set
            {
                SetProperty(ref distributionTops, value);
            }
        }

        /// <summary>
        /// 予測値分布（上位/下位10%抽出)_メモ
        /// </summary>
        public string DistributionTopsMemo
        {
            get
            {
                return distributionTopsMemo;
            }
            set
            {
                SetProperty(ref distributionTopsMemo, value);
            }
        }

        /// <summary>
        /// 通常チャートフォーマット
        /// </summary>
        public Func<double, string> DoubleString { get; set; }

        /// <summary>
        /// チャートレベル数
        /// </summary>
        public string[] DistributionXLablels { get; set; }

        /// <summary>
        /// チャートレベル数
        /// </summary>
        public string[] DistributionTopXLablels { get; set; }

        /// <summary>
        /// チャート（グラフ）の分布（ソート済)
        /// </summary>
        public SeriesCollection Graphs
        {
            get
            {
                return graphs;
            }
            set
            {
                SetProperty(ref graphs, value);
            }
        }

        #region 分布図のタイトル文字

        /// <summary>
        /// 分布図（下限・設定値）
        /// </summary>
        public string Distribution_Border
        {
            get
            {
                return distribution_Border;
            }
            set
            {
                SetProperty(ref distribution_Border, value);
            }
        }

        /// <summary>
        /// 分布図（下限・設定値）
        /// </summary>
        public string DistributionTop_Border
        {
            get
            {
                return distributionTop_Border;
            }
            set
            {
                SetProperty(ref distributionTop_Border, value);
            }
        }


        /// <summary>
        /// Y軸名
        /// </summary>
        public string Distribution_YLabel1
        {
            get
            {
                return distribution_YLabel1;
            }
            set
            {
                SetProperty(ref distribution_YLabel1, value);
            }
        }



        /// <summary>
        /// X軸名
        /// </summary>
        public string Distribution_XLabel1
        {
            get
            {
                return distribution_XLabel1;
            }
            set
            {
                SetProperty(ref distribution_XLabel1, value);
            }
        }
        #endregion

        #region 混同行列
        /// <summary>
        /// 混同行列
        /// </summary>
        public DataTable DataTable
        {
            get { return this.dataTable; }
            // Replaced only by SetTraining and OnThresholdValueChanged, each time with a new table
            // from GetConfusionMatrix for the selected threshold.
            private set { SetProperty(ref this.dataTable, value); }
        }

        /// <summary>
        /// 混同行列左列 右
        /// </summary>
        public string ConfusionMatrixLeftColRowCount
        {
            get { return this.confusionMatrixLeftColRowCount; }
            // Holds the count text that GetConfusionMatrix returns through its Left output, shown
            // as returned without further formatting.
            private set { SetProperty(ref this.confusionMatrixLeftColRowCount, value); }
        }
        /// <summary>
        /// 混同行列右列 右
        /// </summary>
        public string ConfusionMatrixRightColRowCount
        {
            get { return this.confusionMatrixRightColRowCount; }
            private set { SetProperty(ref this.confusionMatrixRightColRowCount, value); }
        }

        /// <summary>
        /// 母数
        /// </summary>
        public string ConfusionMatrixTotalRowCount
        {
            get { return this.confusionMatrixTotalRowCount; }
            // Unlike the two column counts, this text is wrapped in the total-count resource
            // string before it is stored.
            private set { SetProperty(ref this.confusionMatrixTotalRowCount, value); }
        }
        #endregion

        #region 説明欄

        /// <summary>
        /// 適合率説明（ヘルプ）
        /// </summary>
        public string PredictionToolTipMemo
        {
            get { return predictionToolTipMemo; }
            private set { SetProperty(ref this.predictionToolTipMemo, value); }
        }
        /// <summary>
        /// 再現率説明（ヘルプ）
        /// </summary>
        public string RecallToolTipMemo
        {
            get { return this.recalToolTipMemo; }
            private set { SetProperty(ref this.recalToolTipMemo, value); }
        }
        /// <summary>
        /// 評価結果 説明
        /// </summary>
        public string EvaluationValueMemo
        {
            get { return this.evaluationValueMemo; }
            private set { SetProperty(ref this.evaluationValueMemo, value); }
        }
        /// <summary>
        /// 混同行列      T/F  説明　　
        /// </summary>
        public string ConfusionMatrixMemo
        {
            get { return this.confusionMatrixMemo; }
            private set { SetProperty(ref this.confusionMatrixMemo, value); }
        }
        /// <summary>
        /// 適合率・再現率・F値こんな場合どうする？・どんな値になると良い？ 説明
        /// </summary>
        public string DataDestributionMemo
        {
            get { return this.dataDestributionMemo; }
            private set { SetProperty(ref this.dataDestributionMemo, value); }
        }
        #endregion

        /// <summary>
        /// thresholdコレクション
        /// </summary>
        public ObservableCollection<ComboBoxItemContext> ThresholdCollection
        {
            get { return this.thresholdCollection; }
            private set { SetProperty(ref this.thresholdCollection, value); }
        }
        /// <summary>
        /// 選択したthresholdindex
        /// </summary>
        public int SelectedComboboxIndex
        {
            get { return this.selectedComboboxIndex; }
            // Public because the combo box writes it. GetCurrentMetricsVal and both confusion
            // matrix calls use it as a position in ThresholdCollection, so it has to stay within
            // that collection's range.
            set { SetProperty(ref this.selectedComboboxIndex, value); }
        }

        /// <summary>
        /// モデル
        /// </summary>
        protected ModelAccuracyDetailBinModel Model { get; private set; }

        /// <summary>
        /// Fills the screen for one Training in an order that matters. The threshold items and the
        /// default index come before the confusion matrix, which indexes into them. The confusion
        /// matrix comes before the memo texts, which reuse the axis titles it returns.
        /// </summary>
        public void SetTraining(Training tm)
        {
            // Stored first because the metric properties and the later steps read it through the
            // Training property.
            this.Training = tm;

            // GetModelEvaluationResult is called twice with the same Training, once for the level
            // and once for its comment.
            SetModelLevel(this.Model.GetModelLevel(this.Training, this.Model.GetModelEvaluationResult(this.Training)),
                          this.Model.GetModelLevelComment(this.Training, this.Model.GetModelEvaluationResult(this.Training)));

            // The default evaluation type supplies both the heading, through its description
            // string, and the value shown beside it, formatted with four decimal places.
            var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), this.Training.GetDefaultEvaluationType());
            var value = this.Training.GetEvaluationValue(type);

            ClassificationAccuracy = string.Format(Resources.IDS_EvaluationResult_ClassificationAccuracy, type);
            ClassificationAccuracyValue = ValueUtility.ToString(value, "{0:0.0000}");


            // 関数を定義(通常チャート用)
            DoubleString = v => v.ToString("F1");

            //閾値
            string tmp = string.Format("{0}", Model.GetThres(Training));
            // The model's single threshold is turned into text with "{0}" and wrapped by the
            // threshold resource string. This label does not change with the combo box selection.
            Threshold = string.Format(Properties.Resources.IDS_EvaluationResult_Bin_ThresholdFormat, tmp);

            //閾値のcmbにbind
            int defaultselected = -1;
            // GetThresList also returns the position of the default entry. The items are appended
            // in list order, so that position points at the matching item only when the collection
            // was empty beforehand.
            CreateThresholdCmb(Model.GetThresList(Training, out defaultselected));
            // This must be a valid position in ThresholdCollection, because the confusion matrix
            // call below reads the item at this index. An out-of-range value makes the collection
            // indexer throw ArgumentOutOfRangeException.
            SelectedComboboxIndex = defaultselected;

            // 予測値分布
            PositiveNegatives = Model.GetPositiveNegatives(Training);

            //予測値分布（平均割合）
            Distributions = Model.GetDistributions(Training);

            //予測値分布のX軸文言
            DistributionXLablels = Model.GetDistributionXLablels(Training);

            //予測値分布上位5％
            DistributionTops = Model.GetDistributionTops(Training);

            //予測値分布上位5％のX軸文言
            DistributionTopXLablels = Model.GetDistributionTopXLablels(Training);

            // チャート（グラフ）の分布（ソート済)
            Graphs = Model.GetROCGraphs(Training);

            // These are filled by GetConfusionMatrix below. ytitle and xtitle are reused
            // afterwards for the distribution memos and axis names, while Left, Upper and SumCount
            // are used only for the count labels.
            string ytitle, xtitle, Left, Upper, SumCount;
            // 混同行列
            DataTable = Model.GetConfusionMatrix(Training, (EvalMetricsInfoWrapper)ThresholdCollection[SelectedComboboxIndex].Value, out ytitle, out xtitle, out Left,out Upper,out SumCount);
            ConfusionMatrixLeftColRowCount = Left;
            ConfusionMatrixRightColRowCount = Upper;
            // Only the total is wrapped in a resource string. The two column counts are shown
            // exactly as the model returned them.
            ConfusionMatrixTotalRowCount = string.Format(SodaGui.Properties.Resources.IDS_EvaluationResult_Bin_ConfusionMatrix_TotalRowCount, SumCount);

            //予測値分布_平均割合
            DistributionsRate = Model.GetPredDistAverageRate(Training) * 100;

            // 予測値分布（上位/下位10%抽出)_平均割合
            DistributionTopsRate = Model.GetDistTopAverageRate(Training) * 100;

            #region 分布

            // Both target texts pass through ConvertLineCodeSpace before they are formatted into
            // the memos. targetName is read from the tm argument and title from the stored
            // Training, which are the same object at this point.
            string targetName = StringExtension.ConvertLineCodeSpace(tm.PredictionTargetName);
            string title = StringExtension.ConvertLineCodeSpace(Training.PredictionTargetValue);
            // ytitle and xtitle are overwritten in place, so from here on the memos, borders and
            // axis names use the converted text, not the raw values from GetConfusionMatrix.
            ytitle = StringExtension.ConvertLineCodeSpace(ytitle);
            xtitle=  StringExtension.ConvertLineCodeSpace(xtitle);

            // 分布のメモを作成
            DistributionsMemo = string.Format(Properties.Resources.IDS_EvaluationResult_Bin_Distribution_Memo, targetName, ytitle, xtitle);

            // 分布（上位５％抽出）メモを作成
            DistributionTopsMemo = string.Format(Properties.Resources.IDS_EvaluationResult_Bin_DistributionTop_Memo, targetName, ytitle);

            // 分布（平均割合）中の点線に大に表示するLineタイトル(偽陽性率 閾値)
            Distribution_Border = string.Format(Properties.Resources.IDS_EvaluationResult_Bin_Distribution_Border, ytitle, string.Format("{0:0.0}",DistributionsRate));
            // 分布（上位５％抽出）中の点線に大に表示するLineタイトル(偽陽性率 閾値)
            DistributionTop_Border = string.Format(Properties.Resources.IDS_EvaluationResult_Bin_Distribution_Border, ytitle, string.Format("{0:0.0}", DistributionTopsRate));
            // 予測値分布,分布（平均割合),分布（上位５％抽出）Ｙ軸名
            Distribution_YLabel1= string.Format(Properties.Resources.IDS_EvaluationResult_Bin_Distribution_YLabel1, ytitle);
            // 分布のX軸名
            Distribution_XLabel1 = string.Format(Properties.Resources.IDS_EvaluationResult_Bin_Distribution_YLabel1, xtitle);

            #endregion

            #region 適合率・再現率・F値・正解率の説明欄テキスト作成

            // All five help texts in this region take the converted prediction target value as
            // their single format argument.
            PredictionToolTipMemo = string.Format(SodaGui.Properties.Resources.IDS_EvaluationResult_Bin_Evaluation_Result_ToolTipPredictionMemo, title);
            // 再現率説明（ヘルプ）
            RecallToolTipMemo = string.Format(SodaGui.Properties.Resources.IDS_EvaluationResult_Bin_Evaluation_Result_ToolTipRecallMemo, title);
            // 評価結果 説明
            EvaluationValueMemo = string.Format(SodaGui.Properties.Resources.IDS_EvaluationResult_Bin_Evaluation_Result_Memo, title);
            // 行列      T/F  説明　　
            ConfusionMatrixMemo = string.Format(SodaGui.Properties.Resources.IDS_EvaluationResult_Bin_ConfusionMatrix_Memo, title);

            // 適合率・再現率・F値こんな場合どうする？・どんな値になると良い？ 説明
            DataDestributionMemo = string.Format(SodaGui.Properties.Resources.IDS_EvaluationResult_Bin_DataDestribution_Memo, title);
            #endregion

        }


        /// <summary>
        /// Turns each EvalMetricsInfoWrapper into a combo box item. The item's label is the
        /// wrapper's threshold rounded to two decimals, and its Value is the wrapper itself, which
        /// GetCurrentMetricsVal and the confusion matrix calls later cast back. Items are appended
        /// without clearing, and an empty list leaves the collection unchanged.
        /// </summary>
        private void CreateThresholdCmb(List<EvalMetricsInfoWrapper> threList)
        {
            foreach(EvalMetricsInfoWrapper eval in threList)
            {
                double tmp = eval.GetThres();
                // Rounding affects only the label. AwayFromZero turns 0.125 into 0.13 and 0.4567
                // into 0.46, while the stored wrapper keeps its full threshold. Two thresholds can
                // therefore share a label.
                tmp = Math.Round(tmp, 2, MidpointRounding.AwayFromZero);
                // ToString uses the current culture, so the label's decimal separator follows the
                // user's settings.
                ComboBoxItemContext itemContext = new ComboBoxItemContext(tmp.ToString(), eval, false);
                ThresholdCollection.Add(itemContext);
            }
        }


        /// <summary>
        /// 閾値が変更されたら発火
        /// </summary>
        /// <param name="parameter"></param>
        private void OnThresholdValueChanged(object parameter)
        {
            // Runs when the selected threshold changes and ignores its parameter. It logs a usage
            // event, makes the view re-read the four threshold-dependent metric pairs, rebuilds
            // the confusion matrix for the new selection and then raises ThresholdChangedEvent.
            // Charts, memos, the threshold label and AUC keep the values SetTraining gave them.
            LogSendManager.TrackEvent("ThresholdChange");

            // The metric getters compute on demand, so naming them here is what brings the new
            // threshold's values to the screen.
            NotifyPropertyChanged(nameof(PrecisionFirstHalf));
            NotifyPropertyChanged(nameof(PrecisionLastHalf));
            NotifyPropertyChanged(nameof(RecallFirstHalf));
            NotifyPropertyChanged(nameof(RecallLastHalf));
            NotifyPropertyChanged(nameof(F_measureFirstHalf));
            NotifyPropertyChanged(nameof(F_measureLastHalf));
            NotifyPropertyChanged(nameof(AccuracyFirstHalf));
            NotifyPropertyChanged(nameof(AccuracyLastHalf));
            
            // The axis titles returned by this call are discarded. Only the matrix and its count
            // labels are refreshed.
            string ytitle, xtitle, Left, Upper, SumCount;
            // 混同行列
            DataTable = Model.GetConfusionMatrix(Training, (EvalMetricsInfoWrapper)ThresholdCollection[SelectedComboboxIndex].Value, out ytitle, out xtitle, out Left, out Upper, out SumCount);
            ConfusionMatrixLeftColRowCount = Left;
            ConfusionMatrixRightColRowCount = Upper;
            ConfusionMatrixTotalRowCount = string.Format(SodaGui.Properties.Resources.IDS_EvaluationResult_Bin_ConfusionMatrix_TotalRowCount, SumCount);

            ThresholdChangedEvent();
        }

        /// <summary>
        /// Looks up one metric for the threshold currently chosen in the combo box, using the
        /// wrapper stored on the selected item.
        /// </summary>
        private double GetCurrentMetricsVal(EvaluationType type)
        {
            // Uses 'as' rather than a cast, so a Value that is not a wrapper would reach
            // GetMetricsValue as null. Items added by CreateThresholdCmb always hold a wrapper.
            EvalMetricsInfoWrapper eval= ThresholdCollection[SelectedComboboxIndex].Value as EvalMetricsInfoWrapper;

            return Model.GetMetricsValue(eval, type);
        }
    }
}
