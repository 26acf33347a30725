/*
 * Collects a trained model's settings, data file paths, evaluation values and top influence
 * entries into one JSON object, and writes it into the model's training folder for the advice
 * command to read. BuildParamJson first reloads and saves the model when its full training data is
 * not loaded. It then fills the object from ModelDirectoryPathExtractor and the three static
 * helpers. The returned AutoFileInfo deletes the file on Dispose, so the caller must keep it
 * undisposed until the command has read the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SodaCoreWrapper;
using SodaGui.Models;

namespace SodaGui.Utility
{
    /// <summary>
    /// 精度改善アドバイス生成(PredictionOneCmd advice)に渡すパラメータJSONを作る
    /// </summary>
    public class DaaRunParamBuilder
    {
        /// <summary>パラメータファイル名</summary>
        public const string ParamFileName = "daa_param.json";

        /// <summary>
        /// 学習済みモデルの情報(種類、予測対象、データファイル、評価値、影響度の上位)をモデルのフォルダにJSONで書き出します。
        /// </summary>
        /// <param name="tm">学習結果</param>
        /// <param name="maxInfluenceCount">書き出す影響度の上位件数</param>
        /// <returns>書き出したファイル</returns>
        public AutoFileInfo BuildParamJson(Training tm, int maxInfluenceCount)
        {
            // 保存したモデルを読み込み、評価値を得る (モデル一覧が読む model.xml にも書く)
            if (!tm.IsGetFullTrainingData && tm.LoadCoreObject())
            {
                tm.Save();
            }

            var modelDir = new ModelDirectoryPathExtractor(tm);
            // A null name falls back to an empty string so that those keys hold strings. A null
            // TrainingDatas gives an empty used_columns array, and a null Core gives an empty
            // influences array. Only columns with IsUsed set are listed, by name.
            var param = new JObject
            {
                ["model_name"] = tm.Name ?? string.Empty,
                ["model_type"] = GetModelTypeString(tm.PredictionType),
                ["target_column"] = tm.PredictionTargetName ?? string.Empty,
                ["train_data_path"] = modelDir.TrainDataPath,
                ["eval_data_path"] = modelDir.EvaluationDataPath,
                ["timeline_column"] = tm.TimelineTargetName ?? string.Empty,
                ["series_column"] = tm.TimelinePredSeriesName ?? string.Empty,
                ["used_columns"] = new JArray((tm.TrainingDatas ?? new List<TrainingData>()).Where(td => td.IsUsed).Select(td => td.Name)),
                ["metrics"] = GetMetrics(tm),
                ["influences"] = GetInfluences(tm.Core?.AnalysisResult, maxInfluenceCount),
            };

            // With a fixed file name, a later call for the same model overwrites the previous
            // file.
            var path = Path.Combine(tm.TrainingPath, ParamFileName);
            // UTF8Encoding(false) writes no byte order mark, so the file starts directly with the
            // JSON text.
            File.WriteAllText(path, param.ToString(Formatting.Indented), new UTF8Encoding(false));
            return new AutoFileInfo(path);
        }

        internal static string GetModelTypeString(PredictionType type)
        {
            // Any type other than the three listed, regression included, maps to "regression".
            switch (type)
            {
            case PredictionType.BinaryClassification:
                return "binary";
            case PredictionType.MultiClassification:
                return "multi";
            case PredictionType.TimelinePrediction:
                return "timeline";
            default:
                return "regression";
            }
        }

        /// <summary>
        /// モデルの種類に応じた評価値
        /// </summary>
        internal static JObject GetMetrics(Training tm)
        {
            EvaluationType[] types;
            // TimelinePrediction has no case of its own, so it gets the regression metric set.
            switch (tm.PredictionType)
            {
            case PredictionType.BinaryClassification:
                types = new[] { EvaluationType.AUC, EvaluationType.Accuracy, EvaluationType.Precision, EvaluationType.Recall, EvaluationType.F_measure };
                break;
            case PredictionType.MultiClassification:
                types = new[] { EvaluationType.Accuracy, EvaluationType.PrecisionAvg, EvaluationType.RecallAvg, EvaluationType.F_measureAvg };
                break;
            default:
                types = new[] { EvaluationType.RSquared, EvaluationType.RMSE, EvaluationType.ErrorMean, EvaluationType.ErrorMedian, EvaluationType.ErrorRateMedian };
                break;
            }

            var metrics = new JObject();
            foreach (var type in types)
            {
                // Keys are the enum member names, for example "AUC" or "RMSE", so renaming an
                // EvaluationType member changes the JSON keys.
                metrics[type.ToString()] = tm.GetEvaluationValue(type);
            }
            return metrics;
        }

        /// <summary>
        /// 影響度の上位(列名、順位、全クラスのスコア)
        /// </summary>
        internal static JArray GetInfluences(AnalysisResultWrapper analysis, int maxCount)
        {
            var list = new JArray();
            if (analysis == null)
            {
                return list;
            }

            var entries = analysis.GetSummarizedResult();
            // Caps the count at maxCount. For example, 30 summarized entries with maxCount 10 give
            // 10 objects, and a maxCount of 0 or less gives an empty array.
            int size = Math.Min(entries.GetSize(), maxCount);
            for (int i = 0; i < size; i++)
            {
                // Entries keep the order of the summarized result; no sorting by rank is done
                // here.
                var entry = entries.GetAt(i);
                list.Add(new JObject
                {
                    ["col"] = entry.GetColumnName().GetStr(),
                    ["rank"] = entry.GetRank(),
                    ["score"] = entry.GetTotalScoreOfAllClasses(),
                });
            }
            return list;
        }
    }
}
