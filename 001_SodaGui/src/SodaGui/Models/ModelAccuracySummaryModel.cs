/*
 * Gives the summary view typed access to four evaluation-result properties of a training's Core:
 * ModelEvaluationResultWithGraphPlots, ModelEvaluationResultMultiClassify,
 * ModelEvaluationResultRegression and ModelEvaluationResultTimeRegression. Each accessor is
 * stateless and returns null when the training or its Core is null, so callers must check the
 * result before use. The level and comment helpers come from ModelAccuracyModelBase.
 */
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using SodaCoreWrapper;
using SodaGui.Properties;
using SodaGui.Utility;

namespace SodaGui.Models
{
    public class ModelAccuracySummaryModel : ModelAccuracyModelBase
    {
        /// <summary>
        /// 予測評価結果を取得します。
        /// </summary>
        /// <param name="tm">トレーニングオブジェクト</param>
        /// <returns></returns>
        public ModelEvaluationResultWithGraphPlotsWrapper GetModelEvaluationBinResult(Training tm)
        {
            // The result stays null unless both tm and tm.Core are present; the three accessors
            // below follow the same rule.
            ModelEvaluationResultWithGraphPlotsWrapper res = null;

            if(tm != null && tm.Core != null)
            {
                res = tm.Core.ModelEvaluationResultWithGraphPlots;
            }

            return res;
        }

        /// <summary>
        /// 予測評価結果(多値分類)を取得します。
        /// </summary>
        /// <param name="tm">トレーニングオブジェクト</param>
        /// <returns></returns>
        public ModelEvaluationResultMultiClassifyWrapper GetModelEvaluationMultiResult(Training tm)
        {
            ModelEvaluationResultMultiClassifyWrapper res = null;

            if (tm != null && tm.Core != null)
            {
                res = tm.Core.ModelEvaluationResultMultiClassify;
            }

            return res;
        }

        /// <summary>
        /// 予測評価結果(数値分析)を取得します。
        /// </summary>
        /// <param name="tm">トレーニングオブジェクト</param>
        /// <returns></returns>
        public ModelEvaluationResultRegressionWrapper GetModelEvaluationRegressionResult(Training tm)
        {
            ModelEvaluationResultRegressionWrapper res = null;

            if (tm != null && tm.Core != null)
            {
                // This reads the same Core property as
                // ModelAccuracyDetailNumModel.GetModelEvaluationResult, with the same null
                // handling.
                res = tm.Core.ModelEvaluationResultRegression;
            }

            return res;
        }

        /// <summary>
        /// 予測評価結果(時系列分類)を取得します。
        /// </summary>
        /// <param name="tm">トレーニングオブジェクト</param>
        /// <returns></returns>
        public ModelEvaluationResultTimeRegressionWrapper GetModelEvaluationTimeRegressionResult(Training tm)
        {
            ModelEvaluationResultTimeRegressionWrapper res = null;

            if (tm != null && tm.Core != null)
            {
                res = tm.Core.ModelEvaluationResultTimeRegression;
            }

            return res;
        }
    }
}
