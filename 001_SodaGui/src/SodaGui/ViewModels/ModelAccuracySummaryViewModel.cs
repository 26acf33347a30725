/*
 * Builds the accuracy summary for one trained model. SetTraining picks the metric label,
 * evaluation result, star level and tooltip by prediction type. For numerical prediction it also
 * checks whether the model's AppVersion is below the VersionUseErrorMediumForModelLevel constant.
 * It formats the default evaluation value for display, substitutes a per-type number when that
 * value is NaN, and then rebuilds a five-row definition table. Each table row comes from
 * GetAccuracyRange, which applies the same type and version split. Two commands forward clicks to
 * externally assigned Action fields and are disabled while the setting manager is in
 * select-and-delete state.
 */
using SodaCoreWrapper;
using SodaGui.Converter;
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// モデル精度定義表の行
    /// </summary>
    public class SummaryDefinitionTableItem
    {
        /// <summary> 精度の幅 </summary>
        public string AccuracyValue { get; set; }

        /// <summary> 星の画像 </summary>
        public ImageSource Star { get; set; }

        /// <summary> 精度の説明 </summary>
        public string AccuracyComment { get; set; }
    }

    /// MEMO:VMとVの対応付けはDataTemplateで行う
    /// MEMO:http://social.msdn.microsoft.com/Forums/ja-JP/platxaml/thread/82e5ba7b-705c-4bc5-a5d0-5b5adb0fc23b

    /// <summary>
    /// ModelAccuracySummaryView の ViewModel
    /// </summary>
    public class ModelAccuracySummaryViewModel : ModelAccuracyViewModelBase, ITrainingViewModel
    {
        #region Fields

        /// <summary> これより前のバージョンの数値予測モデルは誤差中央値で精度を表示する </summary>
        private const string VersionUseErrorMediumForModelLevel = "1.2.0.0";
        #endregion

        #region Contructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="frame">このVMのVを表示するFrame</param>
        public ModelAccuracySummaryViewModel(Frame frame) : base(frame)
        {
            // The model object is created once per view model and queried again on every
            // SetTraining call, so switching trainings reuses it rather than replacing it.
            EvalutionResultModel = new ModelAccuracySummaryModel();

            // 状態の初期化
            this.ToolTipMemo = string.Empty;
            // The collection instance is created here and later only cleared and refilled by
            // SetSummaryTableCollection, so a binding attached to it keeps working across
            // trainings unless the property itself is reassigned.
            this.SummaryTableItemCollection = new ObservableCollection<SummaryDefinitionTableItem>();

            // コマンドの指定
            ShowPrecisionCmd = new SimpleCommand(param => ShowPrecision(), param => CanShowPrecision(param));
            // Both lambdas read the ShowPrecision and ShowHint fields when a command executes, not
            // when it is built, so the host can assign those delegates after construction.
            ShowHintCommand = new SimpleCommand(param => ShowHint(), param => CanShowHint(param));
        }
        #endregion

        #region Commands

        /// <summary> ℹマークのクリック </summary>
        public ICommand ShowPrecisionCmd { private set; get; }

        /// <summary> ヒントのクリック </summary>
        public ICommand ShowHintCommand { private set; get; }
        #endregion

        #region BizProperties
        /// <summary> 画面に表示するモデルの精度 </summary>
        protected ModelAccuracySummaryModel EvalutionResultModel { get; private set; }

        /// <summary> 新バージョンのモデルかどうか精度の詳細の出しわけをする </summary>
        private bool isNewVersion;
        /// <summary>
        /// SetTraining first resets this to false and sets it to true only for numerical prediction
        /// models whose AppVersion is at or above the threshold constant, the R-squared case.
        /// </summary>
        public bool IsNewVersion
        {
            get { return isNewVersion; }
            set { SetProperty(ref isNewVersion, value); }
        }
        #endregion

        #region Bind

        /// <summary>
        /// Backing field for the definition table. SetSummaryTableCollection fills it with exactly
        /// five rows, ordered from the five-star range down to the one-star range.
        /// </summary>
        private ObservableCollection<SummaryDefinitionTableItem> summaryTableItemCollection;
        /// <summary>モデル精度定義表</summary>
        public ObservableCollection<SummaryDefinitionTableItem> SummaryTableItemCollection
        {
            get { return summaryTableItemCollection; }
            set { SetProperty(ref summaryTableItemCollection, value); }
        }

        /// <summary>
        /// Holds the star image produced by SetModelLevelComment for the current model level; it is
        /// replaced on each SetTraining call that gets past the null check.
        /// </summary>
        private ImageSource starLevelImage;
        public ImageSource StarLevelImage
        {
            get { return starLevelImage; }
            set { SetProperty(ref starLevelImage, value); }
        }

        #endregion

        #region Delegate
        /// <summary> ℹマークがクリックされたとき </summary>
        public Action ShowPrecision;
        /// <summary> ヒントマークがクリックされたとき </summary>
        public Action ShowHint;
        #endregion

        #region Interface ITrainingViewModel
        /// <summary>
        /// Entry point that loads every displayed value for a training. Training is assigned before
        /// the null check, so passing null clears the reference and leaves all other displayed
        /// values from the previous call unchanged.
        /// </summary>
        public void SetTraining(Training tm)
        {
            Training = tm;
            if (Training == null)
            {
                return;
            }

            TrainingType = tm.PredictionType;
            // Reset before branching so that a previous new-version numerical training does not
            // leave the flag set for a different model type.
            this.IsNewVersion = false;

            double doubleEvalutionResult;

            // バイナリ
            ModelEvaluationResultWrapper result = null;
            Version version = Version.Parse(VersionUseErrorMediumForModelLevel);
            // The chain sets result only for the four listed prediction types; for any other type
            // it stays null when passed to GetModelLevel below.
            if (tm.PredictionType == PredictionType.BinaryClassification)
            {
                AccuracyItemName = Properties.Resources.IDS_EvaluationSummary_AUC;
                result = EvalutionResultModel.GetModelEvaluationBinResult(Training);
            }
            // マルチ
            else if (tm.PredictionType == PredictionType.MultiClassification)
            {
                AccuracyItemName = Properties.Resources.IDS_EvaluationSummary_Accuracy;
                result = EvalutionResultModel.GetModelEvaluationMultiResult(Training);
            }
            // 回帰
            else if (tm.PredictionType == PredictionType.NumericalPrediction)
            {
                // Both branches call the same regression query; they differ only in the label text
                // and in whether IsNewVersion becomes true.
                if (tm.AppVersion < version)
                {
                    AccuracyItemName = Properties.Resources.IDS_EvaluationSummary_ErrorMedium;
                    result = EvalutionResultModel.GetModelEvaluationRegressionResult(Training);
                }
                else
                {
                    AccuracyItemName = Properties.Resources.IDS_EvaluationSummary_RSquared;
                    result = EvalutionResultModel.GetModelEvaluationRegressionResult(Training);
                    this.IsNewVersion = true;
                }
            }
            // 時系列
            else if (tm.PredictionType == PredictionType.TimelinePrediction)
            {
                AccuracyItemName = Properties.Resources.IDS_EvaluationSummary_ErrorMedium;
                result = EvalutionResultModel.GetModelEvaluationTimeRegressionResult(Training);
            }

            // The level is computed from the same result object selected above and stored on the
            // Training before the UI values are set.
            double level = EvalutionResultModel.GetModelLevel(Training, result);
            Training.ModelLevel = level; // AllSummaryが遅い為、高速化
            SetModelLevel(level, EvalutionResultModel.GetModelLevelComment(Training, result));
            ImageSource imageSouce;
            // SetModelLevelComment returns the star image through an out parameter, which is then
            // pushed into StarLevelImage so the view sees it.
            SetModelLevelComment(level, out imageSouce);
            this.StarLevelImage = imageSouce;

            // Old numerical models always show the error-rate median, whatever the training's
            // default evaluation type is. All other models use GetDefaultEvaluationType. The
            // description string of the chosen type is both the lookup key for GetEvaluationValue
            // and the text inserted into the label.
            if (tm.PredictionType == PredictionType.NumericalPrediction 
                         && tm.AppVersion < version)
            {
                string defaultEvalTypeString = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.ErrorRateMedian);// デフォルトの表示項目の種別 
                double doubleEvalution = Training.GetEvaluationValue(defaultEvalTypeString);
                ClassificationAccuracy = string.Format(Properties.Resources.IDS_EvaluationResult_ClassificationAccuracy, defaultEvalTypeString);
                // The P2 pattern renders a ratio as a percent with two decimals; for example,
                // 0.1234 displays as roughly 12.34%.
                ClassificationAccuracyValue = ValueUtility.ToString(doubleEvalution, "{0:P2}");
                doubleEvalutionResult = doubleEvalution;
            }
            else
            {
                // GetDefaultEvaluationType is called again at the check below, so both calls must
                // return the same type for the label and the number format to match.
                string defaultEvalTypeString = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), this.Training.GetDefaultEvaluationType());
                double doubleEvalution = Training.GetEvaluationValue(defaultEvalTypeString);
                doubleEvalutionResult = doubleEvalution;
                ClassificationAccuracy = string.Format(Properties.Resources.IDS_EvaluationResult_ClassificationAccuracy, defaultEvalTypeString);
                // R-squared is not a percentage, so it is shown with four fixed decimals; for
                // example, 0.87654 displays as 0.8765. Every other default type uses the P2
                // percent pattern.
                if (this.Training.GetDefaultEvaluationType() == EvaluationType.RSquared)
                    ClassificationAccuracyValue = ValueUtility.ToString(doubleEvalution, "{0:0.0000}");
                else
                    ClassificationAccuracyValue = ValueUtility.ToString(doubleEvalution, "{0:P2}");
            }
            
            AppVersion = tm.AppVersion.ToString();
            // The numeric field keeps the real value when it is a number. A NaN is replaced by a
            // fixed number chosen by type and version, while the text value set above is left as
            // formatted.
            if (!Double.IsNaN(doubleEvalutionResult))
            {
                ClassificationAccuracyValueDoulbe = doubleEvalutionResult;
            }
            else if (TrainingType == PredictionType.BinaryClassification)
            {
                // Binary classification falls back to 0.5 when the evaluation value is NaN.
                ClassificationAccuracyValueDoulbe = 0.5;
            }
            else if (TrainingType == PredictionType.MultiClassification)
            {
                ClassificationAccuracyValueDoulbe = 0;
            }
            else if (TrainingType == PredictionType.NumericalPrediction)
            {
                if (tm.AppVersion < version)
                {
                    // Old numerical models measure error, so their NaN fallback is 1. New
                    // R-squared models fall back to 0, as multi-class does.
                    ClassificationAccuracyValueDoulbe = 1;
                }
                else
                {
                    ClassificationAccuracyValueDoulbe = 0;
                }
            }

            // 学習方式ごとに分岐
            if (TrainingType == PredictionType.BinaryClassification)
            {
                // The tooltip text follows the same type and version split as AccuracyItemName, so
                // the label and its explanation describe the same metric.
                ToolTipMemo = Properties.Resources.IDS_Summary_AUC_ToolTip;
            }
            else if (TrainingType == PredictionType.MultiClassification)
            {
                ToolTipMemo = Properties.Resources.IDS_Summary_Accuracy_ToolTip;
            }
            else if (TrainingType == PredictionType.NumericalPrediction)
            {
                if (tm.AppVersion < version)
                {
                    ToolTipMemo = Properties.Resources.IDS_Summary_ErrorMedium_ToolTip;
                }
                else
                {
                    ToolTipMemo = Properties.Resources.IDS_Summary_RSquared_ToolTip;
                }
            }
            else if (TrainingType == PredictionType.TimelinePrediction)
            {
                ToolTipMemo = Properties.Resources.IDS_Summary_ErrorMedium_ToolTip;
            }
            // Runs last because GetAccuracyRange reads Training, which must already be the new
            // model for the table rows to match the metric chosen above.
            SetSummaryTableCollection();
        }


        /// <summary>
        /// 精度サマリ表のセット
        /// </summary>
        private void SetSummaryTableCollection()
        {
            // Clearing first keeps the row count at five on repeated SetTraining calls instead of
            // appending another set of rows.
            this.SummaryTableItemCollection.Clear();
            // 事前情報
            string accuracyRange = string.Empty;
            // The two locals are reused as out targets for each row. Each row object copies them
            // immediately after its GetAccuracyRange call, before the next call overwrites them.
            ImageSource accuracyImage = null;

            // とても高価
            SummaryDefinitionTableItem veryExpensiveTable = new SummaryDefinitionTableItem();
            veryExpensiveTable.AccuracyComment = Properties.Resources.IDS_ModelSummaryAccuracy_VeryExpensive;
            // Index 0 is the top row and maps to the five-star image; indices 1 to 4 step down to
            // one star. The rows are added in that order, so the table reads from best to worst.
            this.GetAccuracyRange(this.Training, 0, out accuracyRange, out accuracyImage);
            veryExpensiveTable.Star = accuracyImage;
            veryExpensiveTable.AccuracyValue = accuracyRange;
            this.SummaryTableItemCollection.Add(veryExpensiveTable);

            // 高価
            SummaryDefinitionTableItem expensiveTable = new SummaryDefinitionTableItem();
            expensiveTable.AccuracyComment = Properties.Resources.IDS_ModelSummaryAccuracy_Expensive;
            this.GetAccuracyRange(this.Training, 1, out accuracyRange, out accuracyImage);
            expensiveTable.Star = accuracyImage;
            expensiveTable.AccuracyValue = accuracyRange;
            this.SummaryTableItemCollection.Add(expensiveTable);

            // 標準
            SummaryDefinitionTableItem standardTable = new SummaryDefinitionTableItem();
            standardTable.AccuracyComment = Properties.Resources.IDS_ModelSummaryAccuracy_Standard;
            this.GetAccuracyRange(this.Training, 2, out accuracyRange, out accuracyImage);
            standardTable.Star = accuracyImage;
            standardTable.AccuracyValue = accuracyRange;
            this.SummaryTableItemCollection.Add(standardTable);

            // 低
            SummaryDefinitionTableItem lowTable = new SummaryDefinitionTableItem();
            lowTable.AccuracyComment = Properties.Resources.IDS_ModelSummaryAccuracy_Low;
            this.GetAccuracyRange(this.Training, 3, out accuracyRange, out accuracyImage);
            lowTable.Star = accuracyImage;
            lowTable.AccuracyValue = accuracyRange;
            this.SummaryTableItemCollection.Add(lowTable);

            // とても低
            SummaryDefinitionTableItem veryLowTable = new SummaryDefinitionTableItem();
            veryLowTable.AccuracyComment = Properties.Resources.IDS_ModelSummaryAccuracy_VeryLow;
            this.GetAccuracyRange(this.Training, 4, out accuracyRange, out accuracyImage);
            veryLowTable.Star = accuracyImage;
            veryLowTable.AccuracyValue = accuracyRange;
            this.SummaryTableItemCollection.Add(veryLowTable);
        }

        /// <summary>
        /// Star者別の精度の範囲を取得する
        /// </summary>
        /// <param name="tm">学習済みモデル</param>
        /// <param name="index">星の数(表の何行目か)</param>
        /// <param name="range">精度の幅</param>
        /// <param name="image">星の画像</param>
        private void GetAccuracyRange(Training tm,int index, out string range , out ImageSource image)
        {
            // Only PredictionType is read here, plus AppVersion in the numerical case; the index
            // selects the row.
            PredictionType predictionType = tm.PredictionType;
            string rangeString = string.Empty;
            ImageSource accurcyImageSouce = null;
            // Every branch pairs a range label with the star resource for the same row. For
            // error-based metrics a lower range gets more stars; for example, old numerical row 0
            // is "0～3%" with five stars. For AUC, accuracy and R-squared a higher range gets more
            // stars.
            switch (predictionType)
            {
                case PredictionType.BinaryClassification:
                    {
                        if(index == 4)
                        {
                            rangeString = "0～56%";
                            accurcyImageSouce = base.GetStaticImageResource("1star") as BitmapImage;
                        }
                        else if(index == 3)
                        {
                            rangeString = "56～63%";
                            accurcyImageSouce = base.GetStaticImageResource("2star") as BitmapImage;
                        }
                        else if(index == 2)
                        {
                            rangeString = "63～74%";
                            accurcyImageSouce = base.GetStaticImageResource("3star") as BitmapImage;
                        }
                        else if(index == 1)
                        {
                            rangeString = "74～88%";
                            accurcyImageSouce = base.GetStaticImageResource("4star") as BitmapImage;
                        }
                        else if(index == 0)
                        {
                            rangeString = "88～100%";
                            accurcyImageSouce = base.GetStaticImageResource("5star") as BitmapImage;
                        }
                    }
                    break;

                case PredictionType.MultiClassification:
                    {
                        if (index == 4)
                        {
                            rangeString = "0～20%";
                            accurcyImageSouce = base.GetStaticImageResource("1star") as BitmapImage;
                        }
                        else if (index == 3)
                        {
                            rangeString = "20～40%";
                            accurcyImageSouce = base.GetStaticImageResource("2star") as BitmapImage;
                        }
                        else if (index == 2)
                        {
                            rangeString = "40～67.5%";
                            accurcyImageSouce = base.GetStaticImageResource("3star") as BitmapImage;
                        }
                        else if (index == 1)
                        {
                            rangeString = "67.5～92.5%";
                            accurcyImageSouce = base.GetStaticImageResource("4star") as BitmapImage;
                        }
                        else if (index == 0)
                        {
                            rangeString = "92.5～100%";
                            accurcyImageSouce = base.GetStaticImageResource("5star") as BitmapImage;
                        }
                    }
                    break;

                case PredictionType.NumericalPrediction:
                    {
                        // This repeats the version comparison made in SetTraining, so the table
                        // ranges match the metric chosen there: error median below the threshold,
                        // R-squared at or above it.
                        if (tm.AppVersion < Version.Parse(VersionUseErrorMediumForModelLevel))
                        {
                            if (index == 4)
                            {
                                rangeString = "70%～";
                                accurcyImageSouce = base.GetStaticImageResource("1star") as BitmapImage;
                            }
                            else if (index == 3)
                            {
                                rangeString = "35～70%";
                                accurcyImageSouce = base.GetStaticImageResource("2star") as BitmapImage;
                            }
                            else if (index == 2)
                            {
                                rangeString = "15～35%";
                                accurcyImageSouce = base.GetStaticImageResource("3star") as BitmapImage;
                            }
                            else if (index == 1)
                            {
                                rangeString = "3～15%";
                                accurcyImageSouce = base.GetStaticImageResource("4star") as BitmapImage;
                            }
                            else if (index == 0)
                            {
                                rangeString = "0～3%";
                                accurcyImageSouce = base.GetStaticImageResource("5star") as BitmapImage;
                            }
                        }
                        else
                        {
                            // R-squared bands run from "～0.1" for one star up to "0.9～1" for five
                            // stars.
                            if (index == 4)
                            {
                                rangeString = "～0.1";
                                accurcyImageSouce = base.GetStaticImageResource("1star") as BitmapImage;
                            }
                            else if (index == 3)
                            {
                                rangeString = "0.1～0.3";
                                accurcyImageSouce = base.GetStaticImageResource("2star") as BitmapImage;
                            }
                            else if (index == 2)
                            {
                                rangeString = "0.3～0.6";
                                accurcyImageSouce = base.GetStaticImageResource("3star") as BitmapImage;
                            }
                            else if (index == 1)
                            {
                                rangeString = "0.6～0.9";
                                accurcyImageSouce = base.GetStaticImageResource("4star") as BitmapImage;
                            }
                            else if (index == 0)
                            {
                                rangeString = "0.9～1";
                                accurcyImageSouce = base.GetStaticImageResource("5star") as BitmapImage;
                            }
                        }
                    }
                    break;

                case PredictionType.TimelinePrediction:
                    {
                        // Time-series rows use the same error-percent bands as old numerical
                        // models, matching the error-median label chosen for this type in
                        // SetTraining.
                        if (index == 4)
                        {
                            rangeString = "70%～";
                            accurcyImageSouce = base.GetStaticImageResource("1star") as BitmapImage;
                        }
                        else if (index == 3)
                        {
                            rangeString = "35～70%";
                            accurcyImageSouce = base.GetStaticImageResource("2star") as BitmapImage;
                        }
                        else if (index == 2)
                        {
                            rangeString = "15～35%";
                            accurcyImageSouce = base.GetStaticImageResource("3star") as BitmapImage;
                        }
                        else if (index == 1)
                        {
                            rangeString = "3～15%";
                            accurcyImageSouce = base.GetStaticImageResource("4star") as BitmapImage;
                        }
                        else if (index == 0)
                        {
                            rangeString = "0～3%";
                            accurcyImageSouce = base.GetStaticImageResource("5star") as BitmapImage;
                        }
                    }
                    break;
                // For an unlisted prediction type, or an index outside 0 to 4, no branch assigns
                // anything, so the row gets an empty range and a null image.
                default:
                    break;
            }
            // The out parameters are assigned only here, after the switch, which guarantees that
            // both have a value on every path the compiler checks.
            range = rangeString;
            image = accurcyImageSouce;
        }
        #endregion

        #region Interface ITrainingViewModel
        /// <summary>
        /// ℹマークのクリックのCanExecute
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool CanShowPrecision(object parameter)
        {
            // Returns false while the setting manager's IsSelectAndDelete flag is set, so the info
            // icon is disabled in that mode.
            return !this.observableSettingManager.IsSelectAndDelete;
        }

        /// <summary>
        /// ヒントボタンのクリックのCanExecute
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool CanShowHint(object parameter)
        {
            // Uses the same condition as CanShowPrecision, so the hint and info buttons are always
            // enabled and disabled together.
            return !this.observableSettingManager.IsSelectAndDelete;
        }
        #endregion
    }
}
