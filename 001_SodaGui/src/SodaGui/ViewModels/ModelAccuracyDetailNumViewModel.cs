/*
 * Prepares the numeric accuracy details of one training result for display: five metric strings,
 * the model level, the headline accuracy value, a chart of the actual-value distribution with its
 * bounds, and a chart of the prediction-error distribution with its x-axis labels. SetTraining
 * stores the Training object and then asks ModelAccuracyDetailNumModel for the level, the series
 * and the labels, pushing each into a bindable property. The metric properties hold no state of
 * their own. Each read looks its metric up on the current Training by the description text of an
 * EvaluationType value, and falls back to the NaN resource text when that metric is absent.
 */
using System.Windows.Controls;
using LiveCharts;
using SodaGui.Converter;
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// 予測の精度詳細(数値)のViewModel
    /// </summary>
    public class ModelAccuracyDetailNumViewModel : ModelAccuracyViewModelBase, ITrainingViewModel
    {
        /// <summary>
        /// 精度詳細(数値)のModel
        /// </summary>
        protected ModelAccuracyDetailNumModel Model { get; private set; }

        /// <summary>
        /// 予測誤差中央値
        /// </summary>
        public string ErrorMedian
        {
            get
            {
                // Starting from the NaN resource text means a training without this metric still
                // yields a display string. The lookup key is the enum's description text, not its
                // member name, so HasEvaluation and GetEvaluationValue must both be keyed by that
                // same string.
                string strErrorMedian = Resources.IDS_Value_NaN;
                string errorMedianName = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.ErrorMedian);

                if ( Training.HasEvaluation(errorMedianName) )
                {
                    strErrorMedian = ValueUtility.PredaValueToString(Training.GetEvaluationValue(errorMedianName));
                }

                return strErrorMedian;
            }
        }

        /// <summary>
        /// 予測誤差率中央値
        /// </summary>
        public string ErrorRateMedian
        {
            get
            {
                string strErrorRateMedian = Resources.IDS_Value_NaN;
                string errorRateMedianName = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.ErrorRateMedian);

                if ( Training.HasEvaluation(errorRateMedianName) )
                {
                    // Unlike the absolute errors, which go through PredaValueToString, the rate
                    // uses the P2 percent pattern. A stored ratio of 0.1234 therefore reads as
                    // 12.34 percent, with the percent sign placed by the current culture.
                    strErrorRateMedian = ValueUtility.ToString(Training.GetEvaluationValue(errorRateMedianName), "{0:P2}");
                }
                return strErrorRateMedian;
            }
        }

        /// <summary>
        /// 予測誤差平均値
        /// </summary>
        public string MeanAbsoluteError
        {
            get
            {
                string strMeanAbsoluteError = Resources.IDS_Value_NaN;
                string meanAbsoluteErrorName = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.ErrorMean);

                if ( Training.HasEvaluation(meanAbsoluteErrorName) )
                {
                    // The key for this property comes from EvaluationType.ErrorMean, so the
                    // property name and the enum member differ for the same metric.
                    strMeanAbsoluteError = ValueUtility.PredaValueToString(Training.GetEvaluationValue(meanAbsoluteErrorName));
                }

                return strMeanAbsoluteError;
            }
        }

        /// <summary>
        /// RMSE
        /// </summary>
        public string RMSE
        {
            get
            {
                string strRMSE = Resources.IDS_Value_NaN;
                string rmseName = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.RMSE);
                if ( Training.HasEvaluation(rmseName) )
                {
                    strRMSE = ValueUtility.PredaValueToString(Training.GetEvaluationValue(rmseName));
                }
                return strRMSE;
            }
        }

        /// <summary>
        /// 決定係数
        /// </summary>
        public string RSquared
        {
            get
            {
                string strRSquared = Resources.IDS_Value_NaN;
                string rSquaredName = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.RSquared);
                if ( Training.HasEvaluation(rSquaredName) )
                {
                    // The pattern {0:0.0000} renders 0.87654 as 0.8765 and 1 as 1.0000.
                    // SetTraining uses the same pattern for the headline accuracy value.
                    strRSquared = ValueUtility.ToString(Training.GetEvaluationValue(rSquaredName), "{0:0.0000}");
                }
                return strRSquared;
            }
        }

        /// <summary>
        /// Holds the series for the actual-value distribution chart. SetTraining replaces the whole
        /// collection rather than editing it in place.
        /// </summary>
        private SeriesCollection dataDistributions;
        /// <summary>
        /// データの分布のSeriesCollection
        /// </summary>
        public SeriesCollection DataDistributions
        {
            get
            {
                return dataDistributions;
            }
            set
            {
                SetProperty(ref dataDistributions, value);
            }
        }

        /// <summary>
        /// Holds the lower bound of the actual values. It is filled from the same
        /// GetDataDistributions call as the upper bound.
        /// </summary>
        private double dataDistributionMinValue;
        /// <summary>
        /// 実績値の最小値
        /// </summary>
        public double DataDistributionMinValue
        {
            get
            {
                return dataDistributionMinValue;
            }
            set
            {
                SetProperty(ref dataDistributionMinValue, value);
            }
        }

        private double dataDistributionMaxValue;
        /// <summary>
        /// 実績値の最大値
        /// </summary>
        public double DataDistributionMaxValue
        {
            get
            {
                return dataDistributionMaxValue;
            }
            set
            {
                SetProperty(ref dataDistributionMaxValue, value);
            }
        }

        private SeriesCollection predictionErrorDistribution;
        /// <summary>
        /// 予測誤差の分布のSeriesCollection
        /// </summary>
        public SeriesCollection PredictionErrorDistribution
        {
            get
            {
                return predictionErrorDistribution;
            }
            set
            {
                SetProperty(ref predictionErrorDistribution, value);
            }
        }

        /// <summary>
        /// 予測誤差の分布のX軸ラベル
        /// </summary>
        public string[] PredictionErrorDistributionXLablels { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="frame"></param>
        public ModelAccuracyDetailNumViewModel(Frame frame) : base(frame)
        {
            // Creates the model once per view model and reuses it for every later SetTraining
            // call.
            Model = new ModelAccuracyDetailNumModel();
        }

        /// <summary>
        /// 学習結果を設定する
        /// </summary>
        /// <param name="tm"></param>
        public void SetTraining(Training tm)
        {
            // Training is assigned first because every Model call below and every metric getter
            // reads it. The model-level step calls GetModelEvaluationResult twice, once for the
            // level and once for its comment.
            Training = tm;

            // モデルのレベル
            SetModelLevel(Model.GetModelLevel(Training, Model.GetModelEvaluationResult(Training)),
                Model.GetModelLevelComment(Training, Model.GetModelEvaluationResult(Training)));

            // 分類精度
            var evaluationTypeName = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), Training.GetDefaultEvaluationType());
            // The headline value uses the training's default evaluation type. Unlike the metric
            // getters, it reads the value without a HasEvaluation check.
            var evaluationValue = Training.GetEvaluationValue(evaluationTypeName);
            // The heading inserts the metric's description name into the resource format string.
            ClassificationAccuracy = string.Format(Resources.IDS_EvaluationResult_ClassificationAccuracy, evaluationTypeName);
            ClassificationAccuracyValue = ValueUtility.ToString(evaluationValue, "{0:0.0000}");


            // データの分布
            double min, max;
            // GetDataDistributions returns the series and reports the minimum and maximum actual
            // values through out parameters. The bounds are assigned before the series, so they
            // are already current when the new series is published.
            var distributions = Model.GetDataDistributions(Training, out min, out max);
            DataDistributionMinValue = min;
            DataDistributionMaxValue = max;
            DataDistributions = distributions;

            // 予測誤差の分布
            PredictionErrorDistributionXLablels = Model.GetPredictionErrorDistributionXLablels(Training);
            // The x-axis labels are a plain auto property with no SetProperty call. They are set
            // just before this series, so they are in place when PredictionErrorDistribution is
            // replaced.
            PredictionErrorDistribution = Model.GetPredictionErrorDistribution(Training);
        }
    }
}
