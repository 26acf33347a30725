// Stand-in for the native SodaCore engine: prediction on a new data file with a learned model. Writes the output file
// (predicted value or class and probabilities, the top reasons where asked, and the raw data where asked), the rows
// that could not be used, and the rows over the limit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace sodacore.Engine
{
    public static class Predictor
    {
        /// <summary>PredictionConfigFlagIDs.AppendRow: 入力の列も出力する。</summary>
        public const int AppendRawData = 0x1;

        /// <summary>PredictionConfigFlagIDs.LabelOut: 予測したクラスの列も出力する (分類)。</summary>
        public const int LabelOut = 0x2;

        /// <summary>PredictionConfigFlagIDs.OmitID: ID の列 (主キーの列または行番号) を出力しない。</summary>
        public const int OmitID = 0x4;

        private static string F(double v) => v.ToString("0.######", CultureInfo.InvariantCulture);

        /// <summary>
        /// 予測結果の表を作る。reasonCount が正なら寄与の大きい順にその数だけ理由の列を足す。
        /// rowNumbers があれば (主キーの列が無いとき) ID の列は行番号。labelOut でなければ分類は確率の列だけ。
        /// </summary>
        public static Table OutputTable(LearningModel model, List<string> header, List<string[]> rows, List<double[]> xs,
            long reasonCount, double thres, bool appendRaw, string primaryColumn = null,
            LearningModel oldModel = null, List<double[]> oldXs = null, double oldThres = 0.5, List<LearningModel> rowModels = null,
            List<int> rowNumbers = null, bool labelOut = true)
        {
            int pi = string.IsNullOrEmpty(primaryColumn) ? -1 : header.IndexOf(primaryColumn);
            var cols = new List<string>();
            if (pi >= 0)
            {
                cols.Add(primaryColumn);
            }
            else if (rowNumbers != null)
            {
                cols.Add("RowNo");
            }
            cols.AddRange(ResultColumns(model, string.Empty, labelOut));
            if (oldModel != null)
            {
                cols.AddRange(ResultColumns(oldModel, "Old_", labelOut));
            }
            for (int k = 0; k < reasonCount; k++)
            {
                cols.Add("Reason" + (k + 1));
            }
            if (appendRaw)
            {
                cols.AddRange(header.Where((h, i) => i != pi));
            }
            var t = new Table(cols);
            for (int i = 0; i < rows.Count; i++)
            {
                var r = rows[i];
                var v = new List<string>();
                if (pi >= 0)
                {
                    v.Add(r[pi]);
                }
                else if (rowNumbers != null)
                {
                    v.Add(rowNumbers[i].ToString(CultureInfo.InvariantCulture));
                }
                var m = rowModels != null ? rowModels[i] : model;
                v.AddRange(ResultValues(m, xs[i], thres, labelOut));
                if (oldModel != null)
                {
                    v.AddRange(ResultValues(oldModel, oldXs[i], oldThres, labelOut));
                }
                if (reasonCount > 0)
                {
                    v.AddRange(Reasons(m, xs[i], r, header, reasonCount));
                }
                if (appendRaw)
                {
                    v.AddRange(r.Where((h, j) => j != pi));
                }
                t.Rows.Add(v.ToArray());
            }
            return t;
        }

        /// <summary>予測の列: 予測値 (分類は labelOut のときだけ予測したクラス) と、分類はクラスごとの確率。</summary>
        private static IEnumerable<string> ResultColumns(LearningModel model, string prefix, bool labelOut)
        {
            if (labelOut || !model.IsClassification)
            {
                yield return prefix + "Predicted_" + model.TargetName;
            }
            if (model.IsClassification)
            {
                foreach (var c in model.Classes)
                {
                    yield return prefix + "Probability_" + c;
                }
            }
        }

        private static IEnumerable<string> ResultValues(LearningModel model, double[] x, double thres, bool labelOut)
        {
            if (!model.IsClassification)
            {
                yield return F(model.PredictValue(x));
                yield break;
            }
            var p = model.Probabilities(x);
            if (labelOut)
            {
                yield return model.Kind == ModelKind.Classify ? (p[0] >= thres ? model.Classes[0] : model.Classes[1]) : model.Classes[Evaluator.ArgMax(p)];
            }
            foreach (var v in p)
            {
                yield return F(v);
            }
        }

        /// <summary>予測への寄与が大きい順の理由 ("列名=値 (寄与)")。分類は予測したクラスへの寄与。</summary>
        public static IEnumerable<string> Reasons(LearningModel model, double[] x, string[] row, List<string> header, long count)
        {
            int k = 0;
            if (model.Kind == ModelKind.MultiClassify)
            {
                k = Evaluator.ArgMax(model.Probabilities(x));
            }
            var c = model.Contributions(x, k);
            var sign = model.Kind == ModelKind.Classify && model.Probabilities(x)[0] < 0.5 ? -1.0 : 1.0;
            var order = Enumerable.Range(0, c.Length).OrderByDescending(j => sign * c[j]).ThenBy(j => j).Take((int)Math.Min(count, c.Length)).ToList();
            for (int i = 0; i < count; i++)
            {
                if (i >= order.Count)
                {
                    yield return string.Empty;
                    continue;
                }
                int j = order[i];
                int hi = header.IndexOf(model.Features[j].Name);
                yield return string.Format(CultureInfo.InvariantCulture, "{0}={1} ({2:+0.###;-0.###;0})",
                    model.Features[j].Name, hi >= 0 ? row[hi] : string.Empty, c[j]);
            }
        }

        /// <summary>行の値がモデルの列の型に合うか (数値・日時の列に読めない値があれば不正)。</summary>
        private static bool IsValid(LearningModel model, string[] row, int[] idx)
        {
            for (int j = 0; j < model.Features.Count; j++)
            {
                var f = model.Features[j];
                var v = row[idx[j]];
                if (!f.IsCategory && !ColumnAnalyzer.IsMissing(v) && double.IsNaN(f.Raw(v)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>予測を実行し、ファイルを書く。limit が正ならその件数まで予測し、残りはスキップのファイルへ。</summary>
        public static void Predict(Project project, LearningModel model, LearningModel oldModel, string inPath, string primaryColumn,
            FileFormat format, string validPath, string invalidPath, string skipPath, int outputConfig,
            double threshold, double oldThreshold, long limit, long reasonCount, bool withReason, CancellationToken token)
        {
            if (model == null)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "No learning model is given.");
            }
            if (model.Kind == ModelKind.TimeRegression)
            {
                Forecast(model, inPath, validPath, format, token);
                return;
            }
            var table = Table.Read(inPath);
            var idx = model.MapColumns(table);
            var oldIdx = oldModel?.MapColumns(table);
            var valid = new List<string[]>();
            var invalid = new List<string[]>();
            var skip = new List<string[]>();
            var validNumbers = new List<int>();
            foreach (var r in table.Rows)
            {
                token.ThrowIfCancellationRequested();
                if (limit > 0 && valid.Count >= limit)
                {
                    skip.Add(r);
                }
                else if (IsValid(model, r, idx) && (oldModel == null || IsValid(oldModel, r, oldIdx)))
                {
                    valid.Add(r);
                    validNumbers.Add(valid.Count + invalid.Count);
                }
                else
                {
                    invalid.Add(r);
                }
            }
            var xs = new List<double[]>();
            for (int i = 0; i < valid.Count; i++)
            {
                token.ThrowIfCancellationRequested();
                xs.Add(model.Encode(valid[i], idx));
                if (i % 100 == 0)
                {
                    project?.Notify(new Notification { Kind = NotificationKind.Progress, Progress = (double)i / Math.Max(1, valid.Count) });
                }
            }
            var oldXs = oldModel == null ? null : valid.Select(r => oldModel.Encode(r, oldIdx)).ToList();
            double thres = threshold > 0 && threshold <= 1 ? threshold : 0.5;
            double oldThres = oldThreshold > 0 && oldThreshold <= 1 ? oldThreshold : 0.5;
            bool appendRaw = (outputConfig & AppendRawData) != 0;
            // ID の列: OmitID でなければ主キーの列、主キーの列を選ばなければ (空) 入力の行番号
            bool omitId = (outputConfig & OmitID) != 0;
            var outTable = OutputTable(model, table.ColumnNames, valid, xs, withReason ? (reasonCount < 0 ? model.Features.Count : reasonCount) : 0, thres, appendRaw,
                omitId ? null : primaryColumn, oldModel, oldXs, oldThres, null, omitId || !string.IsNullOrEmpty(primaryColumn) ? null : validNumbers,
                (outputConfig & LabelOut) != 0);
            var fmt = Evaluator.OutputFormat(validPath ?? string.Empty, format);
            if (!string.IsNullOrEmpty(validPath))
            {
                outTable.Write(validPath, fmt);
            }
            WriteRaw(table, invalid, invalidPath, fmt);
            WriteRaw(table, skip, skipPath, fmt);
            project?.Notify(new Notification { Kind = NotificationKind.Progress, Progress = 1.0 });
        }

        private static void WriteRaw(Table table, List<string[]> rows, string path, FileFormat format)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            var t = new Table(table.ColumnNames);
            t.Rows.AddRange(rows);
            t.Write(path, format);
        }

        /// <summary>時系列の予測: 入力ファイルの最後の値から、予測時点ごとの値を書き出す。</summary>
        public static void Forecast(LearningModel model, string inPath, string outPath, FileFormat format, CancellationToken token)
        {
            var table = Table.Read(inPath);
            var s = TimeSeries.Read(table, model.TimeColumn, model.TargetName);
            var values = s.Values.Count >= model.Lags ? s.Values : model.TailValues.Concat(s.Values).ToList();
            var times = s.Values.Count >= model.Lags ? s.Times : model.TailTimes.Concat(s.Times).ToList();
            if (values.Count < model.Lags)
            {
                var msg = "Too few rows to forecast: " + values.Count;
                throw new EngineException(ResultCodes.E_INSUFFICIENTDATA, msg, new ErrorInfo(ResultCodes.E_INSUFFICIENTDATA, msg).With("ColumnName", model.TargetName));
            }
            // GUI の読む形: 時刻 (単位ごとの yyyy-MM-dd など), 予測値
            var t = new Table(new[] { string.IsNullOrEmpty(model.TimeColumn) ? "RowNo" : model.TimeColumn, "Predicted_" + model.TargetName });
            int last = values.Count - 1;
            for (int h = model.HorizonFrom; h <= model.HorizonTo; h++)
            {
                token.ThrowIfCancellationRequested();
                double time = TimeSeries.AddSteps(times[last], h, model.TimeUnitInterval);
                t.Rows.Add(new[]
                {
                    string.IsNullOrEmpty(model.TimeColumn) ? TimeSeries.TimeText(model.TimeColumn, time)
                        : ColumnAnalyzer.FromUnixTime(time).ToString(TimeSeries.TimeFormat(model.TimeUnitId, false), CultureInfo.InvariantCulture),
                    F(model.Forecast(values, last, h)),
                });
            }
            if (!string.IsNullOrEmpty(outPath))
            {
                t.Write(outPath, Evaluator.OutputFormat(outPath, format));
            }
        }
    }
}
