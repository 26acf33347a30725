/*
 * Checks the models behind the model result tabs against files that training wrote into the model
 * folder. Each test trains a small model with TrainAndLoad. Count tallies (actual, predicted)
 * pairs from the evaluation output CSV, and EvaluationRows counts the evaluation data rows; both
 * serve as the independent reference. The binary test compares the confusion matrix, metrics and
 * threshold behaviour, the multiclass test checks the exported confusion CSV cell by cell, and the
 * setting test checks the target value shares and the data-file summary.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SodaGui.Models;
using SodaGui.Utility;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>
    /// モデル結果のタブ (精度・設定詳細) のモデルを、RunTraining で学習しホーム画面と同じく読み込んだモデルで確かめる。
    /// </summary>
    [Collection(SettingManagerCollection.Name)]
    public class ModelResultTests : JobTestBase
    {
        /// <summary>学習がモデルのフォルダに書いた評価データの予測 (評価出力ファイル) で、(実際, 予測) の組を数える。</summary>
        private static int Count(Training tm, string actual, string predicted)
        {
            // The file is read whole and split on commas, so the header row is lines[0] and data
            // starts at lines[1].
            var lines = File.ReadAllLines(Path.Combine(tm.TrainingPath, Properties.Resources.IDS_Evaluation_OutputFileName)).Select(l => l.Split(',')).ToList();
            // Column positions come from the header names, so the checks do not depend on the
            // column order in the output.
            int p = Array.IndexOf(lines[0], "Predicted_y"), a = Array.IndexOf(lines[0], "y");
            return lines.Skip(1).Count(r => r[a] == actual && r[p] == predicted);
        }

        /// <summary>モデルのフォルダにある評価データ (自動で分けた残り) の行数</summary>
        private static int EvaluationRows(Training tm)
        {
            // One is subtracted for the header row.
            return File.ReadAllLines(Path.Combine(tm.TrainingPath, Training.Evalution_DataName + ".csv")).Length - 1;
        }

        // ---- model accuracy ----

        [Fact]
        public void AccuracyDetail_DefaultThresholdIsTheModelsOwn_CountsAgreeWithTheEvaluationOutput_HigherThresholdsPredictFewerPositives()
        {
            // Flipping every seventh row makes the model imperfect, so the counts change across
            // thresholds.
            var tm = TrainAndLoad(NewProject("acc"), "acc", WriteSeparable("train.csv", 0, 300, flipEvery: 7), "y");
            var model = new ModelAccuracyDetailBinModel();
            var thresholds = model.GetThresList(tm, out int defaultIndex);
            var emi = thresholds[defaultIndex];

            // 行は実際の値、列は予測 (陽性が先)
            var m = emi.GetConfusionMatrix().Get2DList();
            // The negative class is whichever of yes and no is not the positive value.
            string pos = tm.PredictionTargetValue, neg = pos == "yes" ? "no" : "yes";
            double tp = Count(tm, pos, pos), fn = Count(tm, pos, neg), fp = Count(tm, neg, pos), tn = Count(tm, neg, neg);
            int n = EvaluationRows(tm);
            Assert.Equal(n, tp + fn + fp + tn);
            // The matrix is indexed [actual][predicted] with the positive class first, which gives
            // the order tp, fn, fp, tn.
            Assert.Equal(new[] { tp, fn, fp, tn }, new[] { m[0][0], m[0][1], m[1][0], m[1][1] });
            // 既定の閾値の値は、モデル一覧が示すそのモデルの評価値
            Assert.Equal(model.GetThres(tm), emi.GetThres());
            // Example: with tp = 40, tn = 45, fp = 5, fn = 10 and n = 100, accuracy is 0.85,
            // precision is 40 / 45 ≈ 0.889 and recall is 0.8. Each value is compared with the
            // model's metric to 10 decimals and with the training's stored value to 6.
            foreach (var (type, value) in new[] { (EvaluationType.Accuracy, (tp + tn) / n), (EvaluationType.Precision, tp / (tp + fp)), (EvaluationType.Recall, tp / (tp + fn)) })
            {
                Assert.Equal(value, model.GetMetricsValue(emi, type), 10);
                Assert.Equal(tm.GetEvaluationValue(type), value, 6);
            }

            // 閾値を上げるほど、予測が陽性の行は減る (行の合計は変わらない)
            Assert.True(thresholds.Count > 2);
            var predictedPositive = thresholds.OrderBy(e => e.GetThres()).Select(e =>
            {
                var c = e.GetConfusionMatrix().Get2DList();
                Assert.Equal(n, c.SelectMany(r => r).Sum());
                // Predicted positives are column 0 summed over both actual rows (tp + fp).
                return c[0][0] + c[1][0];
            }).ToList();
            for (int i = 1; i < predictedPositive.Count; i++)
            {
                // Once sorted by threshold, the count must never rise.
                Assert.True(predictedPositive[i] <= predictedPositive[i - 1]);
            }
            // The count must also fall overall, so the thresholds are not all equivalent.
            Assert.True(predictedPositive.First() > predictedPositive.Last());
        }

        [Fact]
        public void MultiClassAccuracy_CsvExportHoldsTheEvaluationOutputsCounts()
        {
            // x の範囲で low / mid / high
            var sb = new StringBuilder("x,z,y\n");
            for (int i = 0; i < 240; i++)
            {
                // x = (i * 37 % 90) / 10, which lies between 0.0 and 8.9. For example, i = 1 gives
                // 3.7 (mid) and i = 5 gives 185 % 90 = 5, so x is 0.5 (low). The column z is i % 5
                // and plays no part in the label.
                double x = (i * 37 % 90) / 10.0;
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2}\n", x, i % 5, x < 3 ? "low" : x < 6 ? "mid" : "high");
            }
            var tm = TrainAndLoad(NewProject("mlt"), "mlt", Write("multi.csv", sb.ToString()), "y", PredictionType.MultiClassification);
            var path = Path.Combine(TempFolder, "confusion.csv");

            Assert.True(new ModelAccuracyDetailMltModel().ExportConfusionMatrix(tm, path));

            // 行は実際の値、列は予測
            var lines = File.ReadAllLines(path).Select(l => l.Split(',').Select(v => v.Trim('"')).ToArray()).ToList();
            // The header's class labels are sorted before comparing, so the test does not depend
            // on the order the export uses.
            Assert.Equal(new[] { "high", "low", "mid" }, lines[0].Skip(1).OrderBy(l => l));
            // For the cell in row r and column k, the expected count is the number of evaluation
            // rows with actual value r[0] and predicted value header[k + 1].
            var cells = lines.Skip(1).SelectMany(r => r.Skip(1).Select((v, k) => new { v, expected = Count(tm, r[0], lines[0][k + 1]) })).ToList();
            // Three classes give 3 × 3 = 9 cells.
            Assert.Equal(9, cells.Count);
            Assert.All(cells, c => Assert.Equal(c.expected, double.Parse(c.v, CultureInfo.InvariantCulture)));
            // The cell counts must add up to all evaluation rows, so no row is missing from the
            // export.
            Assert.Equal(EvaluationRows(tm), cells.Sum(c => c.expected));
        }

        // ---- setting detail ----

        [Fact]
        public void SettingDetail_TargetValuesShowTheirShareAndPickYes_DataInfoGivesSizeWithUnit()
        {
            var data = WriteSeparable("train.csv", 0, 200);
            var tm = TrainAndLoad(NewProject("set"), "set", data, "y");
            var model = new ModelSettingDetailModel();

            // 設定詳細タブ (ModelSettingDetailViewModel) と同じく、目的変数の列の値の割合
            var items = model.GetPredictionValueBinary(tm.TrainingDatas[tm.PredictionTargetIndex], out var log);

            // The reference share is taken from the training data CSV that training stored in the
            // model folder, skipping its header.
            var rows = File.ReadAllLines(Path.Combine(tm.TrainingPath, Training.Training_DataName + ".csv")).Skip(1).ToList();
            double yesShare = 100.0 * rows.Count(l => l.EndsWith(",yes")) / rows.Count;
            Assert.Equal(new[] { "no", "yes" }, items.Select(i => i.Value).ToArray());
            Assert.True(items.Single(i => (string)i.Value == "yes").IsChecked);
            // items is ordered no, yes, so items[1] is yes, shown as "yes: <share>%".
            Assert.Equal("yes: " + ValueUtility.PredaValueToString(yesShare) + "%", items[1].Text);

            // 学習データの情報: ファイルサイズは単位付き、列と学習に使った行の数
            Assert.Equal(string.Format(Properties.Resources.IDS_ModelSetting_FileInfoFormat, (new FileInfo(data).Length / 1024.0).ToString("0.0") + "KB", "4", rows.Count.ToString()),
                model.GetDataFileInfo(tm.TrainingDataSize, tm.TrainingDataColumnCount, Convert.ToInt32(tm.ActualTrainingDataRowCount)));
        }
    }
}
