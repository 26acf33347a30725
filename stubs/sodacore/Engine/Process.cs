// Stand-in for the native SodaCore engine: a process content (the recipe that a template wizard or the custom mode
// builds), its steps and the plain table operations they run (format conversion, joins on key columns with
// aggregation of the many side, row filter, group aggregation, column selection, threshold labelling, time-unit totals).
// A content is saved as XML so that it can be loaded again and run on other files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace sodacore.Engine
{
    /// <summary>入力ファイルの形式 (時系列の行列データの変換)。</summary>
    public static class InputFormats
    {
        /// <summary>通常 (列＝項目)。</summary>
        public const int Normal = 0;

        /// <summary>1 列目が日時、2 列目以降が系列 (列名が系列名)。</summary>
        public const int NamesInColumnDatesInRow = 1;

        /// <summary>1 列目が系列名、2 列目以降が日時 (列名が日時)。</summary>
        public const int NamesInRowDatesInColumn = 2;
    }

    /// <summary>集計方法。</summary>
    public static class AggregationMethods
    {
        public static readonly string[] Names = { "Mean", "Sum", "Max", "Min", "Count", "First" };

        /// <summary>値の並びを集計する。数値でない値は Count と First 以外では無視する。</summary>
        public static string Apply(string method, List<string> values)
        {
            var present = values.Where(v => !ColumnAnalyzer.IsMissing(v)).ToList();
            if (method == "Count")
            {
                return present.Count.ToString(CultureInfo.InvariantCulture);
            }
            if (method == "First")
            {
                return present.FirstOrDefault() ?? string.Empty;
            }
            var nums = new List<double>();
            foreach (var v in present)
            {
                double d;
                if (ColumnAnalyzer.TryNumber(v, out d))
                {
                    nums.Add(d);
                }
            }
            if (nums.Count == 0)
            {
                return string.Empty;
            }
            double r;
            switch (method)
            {
            case "Sum":
                r = nums.Sum();
                break;
            case "Max":
                r = nums.Max();
                break;
            case "Min":
                r = nums.Min();
                break;
            default:
                r = nums.Average();
                break;
            }
            return r.ToString("R", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>入力ファイル 1 つの仕様 (名前, 列名, 形式)。</summary>
    public class InputFileSpec
    {
        public string Name { get; set; }

        public int Format { get; set; }

        public List<string> Columns { get; set; } = new List<string>();

        /// <summary>列の型 (ColumnType の値)。Columns と同じ並び。</summary>
        public List<int> Types { get; set; } = new List<int>();
    }

    /// <summary>処理の 1 段。Kind ごとに使う項目が違う。</summary>
    public class ProcessStep
    {
        /// <summary>Join, VerticalJoin, Filter, GroupAggregate, SelectColumns, Target, Threshold, TimeUnit, DateColumn。</summary>
        public string Kind { get; set; }

        /// <summary>プラグイン名 (カスタムモードの段) か、テンプレートのページ名。</summary>
        public string Plugin { get; set; } = string.Empty;

        /// <summary>入力データセットの ID (結合では左)。</summary>
        public int Input { get; set; }

        /// <summary>結合する右のデータセットの ID。</summary>
        public List<int> Others { get; set; } = new List<int>();

        public List<string> Keys { get; set; } = new List<string>();

        /// <summary>右の結合キー (Others と同じ並び)。</summary>
        public List<string> OtherKeys { get; set; } = new List<string>();

        public List<string> Columns { get; set; } = new List<string>();

        /// <summary>列ごとの集計方法 ("右の番号/列名=方法")。</summary>
        public List<string> Methods { get; set; } = new List<string>();

        public string Operator { get; set; } = string.Empty;

        public string Value { get; set; } = string.Empty;

        public int Option { get; set; }

        /// <summary>画面に出す名前・説明・対象・パラメーター。</summary>
        public string Title { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        public string Targets => string.Join(", ", Keys.Concat(OtherKeys).Concat(Columns).Distinct());

        public string Params
        {
            get
            {
                var p = new List<string>();
                if (Operator.Length > 0 || Value.Length > 0)
                {
                    p.Add((Operator + " " + Value).Trim());
                }
                p.AddRange(Methods);
                return string.Join(", ", p);
            }
        }
    }

    /// <summary>入力ファイル間の結合の関係 (左右のキー)。</summary>
    public class InputRelation
    {
        public List<string> LeftKeys { get; set; } = new List<string>();

        public List<string> RightKeys { get; set; } = new List<string>();
    }

    /// <summary>処理コンテンツ: 入力ファイルから出力データセットを作る手順。</summary>
    public class ProcessContent
    {
        /// <summary>0 テンプレートウィザード, 1 カスタムモード (ProcessContentBuildModeIDs)。</summary>
        public int BuildMode { get; set; }

        public string TemplateId { get; set; } = string.Empty;

        public string DataPatternName { get; set; } = string.Empty;

        public int ModelType { get; set; }

        public int MainFileIndex { get; set; }

        public List<InputFileSpec> Inputs { get; set; } = new List<InputFileSpec>();

        public List<ProcessStep> Steps { get; set; } = new List<ProcessStep>();

        public List<InputRelation> Relations { get; set; } = new List<InputRelation>();

        public List<string> OutputColumns { get; set; } = new List<string>();

        /// <summary>出力の列の型 (ColumnType の値)。</summary>
        public List<int> OutputTypes { get; set; } = new List<int>();

        /// <summary>出力の列のうち目的変数にできるもの。</summary>
        public List<string> PredictableColumns { get; set; } = new List<string>();

        /// <summary>出力の列を覚える。</summary>
        public void SetOutput(Table output)
        {
            var cols = ColumnAnalyzer.Analyze(output);
            OutputColumns = cols.Select(c => c.Name).ToList();
            OutputTypes = cols.Select(c => (int)ColumnAnalyzer.ContentType(c.Type)).ToList();
            PredictableColumns = cols.Where(c => c.LearnabilityTypes != Learnability.Nothing).Select(c => c.Name).ToList();
        }

        public string TargetColumn { get; set; } = string.Empty;

        public string TimelineDateColumn { get; set; } = string.Empty;

        public void Save(string path)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                using (var w = new StreamWriter(path, false, new System.Text.UTF8Encoding(false)))
                {
                    new XmlSerializer(typeof(ProcessContent)).Serialize(w, this);
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new EngineException(ResultCodes.E_IO_ERROR, e.Message);
            }
        }

        public static ProcessContent Load(string path)
        {
            if (!File.Exists(path))
            {
                throw new EngineException(ResultCodes.E_STREAM_OPEN_FAILED, "The process content does not exist: " + path);
            }
            try
            {
                using (var r = new StreamReader(path))
                {
                    return (ProcessContent)new XmlSerializer(typeof(ProcessContent)).Deserialize(r);
                }
            }
            catch (InvalidOperationException e)
            {
                throw new EngineException(ResultCodes.E_INVALIDDATA, "The process content is broken: " + e.Message);
            }
        }

        /// <summary>
        /// 予測のときになくてよい列 (目的変数: モデルの目的変数 target、なければこの手順の目的変数)。
        /// どちらも決まっていなければ、欠けた 1 列をそれとみなす。
        /// </summary>
        private List<string> Optional(List<string> missing, string target = "")
        {
            string name = target.Length > 0 ? target : TargetColumn;
            return name.Length > 0 ? missing.Where(c => c == name).ToList() : (missing.Count == 1 ? missing.ToList() : new List<string>());
        }

        /// <summary>そのファイルの列が入力ファイルのどれに合うか。合わなければ -1。prediction なら目的変数 (モデルの目的変数 target があればその列) はなくてよい。</summary>
        public int FindMatchedFileIndex(string path, bool prediction, string target = "")
        {
            var table = Table.Read(path);
            for (int i = 0; i < Inputs.Count; i++)
            {
                var have = ProcessRunner.Convert(table, Inputs[i].Format).ColumnNames;
                var missing = Inputs[i].Columns.Where(c => !have.Contains(c)).ToList();
                if (missing.Count == 0 || (prediction && Optional(missing, target).Count == missing.Count))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 入力ファイル (Inputs と同じ並び) から出力データセットを作る。flags は PluginRunFlagIDs (1 学習, 2 評価, 4 予測):
        /// 予測では目的変数の列がなくてよく、空の列として扱う。
        /// </summary>
        public Table Run(IList<string> paths, System.Threading.CancellationToken token, uint flags = 1)
        {
            if (paths.Count != Inputs.Count)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM,
                    $"The process needs {Inputs.Count} input files, {paths.Count} were given.");
            }
            var sets = new Dictionary<int, Table>();
            for (int i = 0; i < paths.Count; i++)
            {
                var t = ProcessRunner.Convert(Table.Read(paths[i]), Inputs[i].Format);
                t.Name = Inputs[i].Name;
                var missing = Inputs[i].Columns.Where(c => t.IndexOf(c) < 0).ToList();
                if ((flags & 4) != 0)
                {
                    foreach (var c in Optional(missing))
                    {
                        t = AddEmptyColumn(t, c);
                        missing.Remove(c);
                    }
                }
                if (missing.Count > 0)
                {
                    throw new EngineException(ResultCodes.E_COLUMN_NOT_FOUND,
                        "The file " + paths[i] + " lacks the columns: " + string.Join(", ", missing),
                        new ErrorInfo(ResultCodes.E_COLUMN_NOT_FOUND, "Columns not found").With("ColumnName", string.Join(", ", missing)).With("ErrorPath", paths[i]));
                }
                sets[i] = t;
            }
            foreach (var s in Steps)
            {
                token.ThrowIfCancellationRequested();
                ProcessRunner.Apply(s, sets);
            }
            if (sets.Count != 1)
            {
                throw new EngineException(ResultCodes.E_INVALIDSTATE, "The process leaves more than one data set; join them first.");
            }
            return sets.Values.First();
        }

        private static Table AddEmptyColumn(Table t, string name)
        {
            var r = new Table(t.ColumnNames.Concat(new[] { name })) { Name = t.Name, Path = t.Path };
            r.Rows.AddRange(t.Rows.Select(row => row.Concat(new[] { string.Empty }).ToArray()));
            return r;
        }
    }

    /// <summary>処理の段を表に施す。</summary>
    public static class ProcessRunner
    {
        /// <summary>時系列の行列データを縦持ち (日時, 系列名, 値) にする。Normal ならそのまま。</summary>
        public static Table Convert(Table t, int format)
        {
            if (format == InputFormats.Normal)
            {
                return t;
            }
            if (t.ColumnCount < 2)
            {
                throw new EngineException(ResultCodes.E_SINGLE_COLUMN_DATA, "The data has too few columns to convert.");
            }
            var first = t.ColumnNames[0];
            Table r;
            if (format == InputFormats.NamesInColumnDatesInRow)
            {
                r = new Table(new[] { first, "SeriesName", "Value" });
                foreach (var row in t.Rows)
                {
                    for (int c = 1; c < t.ColumnCount; c++)
                    {
                        r.Rows.Add(new[] { row[0], t.ColumnNames[c], row[c] });
                    }
                }
            }
            else
            {
                r = new Table(new[] { "DateTime", first, "Value" });
                for (int c = 1; c < t.ColumnCount; c++)
                {
                    foreach (var row in t.Rows)
                    {
                        r.Rows.Add(new[] { t.ColumnNames[c], row[0], row[c] });
                    }
                }
            }
            r.Name = t.Name;
            r.Path = t.Path;
            return r;
        }

        private static int Col(Table t, string name)
        {
            int i = t.IndexOf(name);
            if (i < 0)
            {
                throw new EngineException(ResultCodes.E_COLUMN_NOT_FOUND, $"The column '{name}' is not in '{t.Name}'.",
                    new ErrorInfo(ResultCodes.E_COLUMN_NOT_FOUND, $"The column '{name}' is not in '{t.Name}'.").With("ColumnName", name));
            }
            return i;
        }

        private static string KeyOf(string[] row, IList<int> idx) => string.Join("\u0001", idx.Select(i => row[i]));

        /// <summary>1 段を施す。結果は Input の ID に入れ、結合した右のデータセットは消す。</summary>
        public static void Apply(ProcessStep s, Dictionary<int, Table> sets)
        {
            Table t;
            if (!sets.TryGetValue(s.Input, out t))
            {
                throw new EngineException(ResultCodes.E_INVALIDSTATE, "The data set of the step does not exist: " + s.Input);
            }
            switch (s.Kind)
            {
            case "Join":
                for (int i = 0; i < s.Others.Count; i++)
                {
                    var methods = s.Methods.Where(m => m.StartsWith(i + "/")).ToDictionary(
                        m => m.Substring(m.IndexOf('/') + 1, m.LastIndexOf('=') - m.IndexOf('/') - 1),
                        m => m.Substring(m.LastIndexOf('=') + 1));
                    t = Join(t, sets[s.Others[i]], s.Keys[i], s.OtherKeys[i], methods);
                    sets.Remove(s.Others[i]);
                }
                break;
            case "VerticalJoin":
                foreach (var o in s.Others)
                {
                    t = Append(t, sets[o]);
                    sets.Remove(o);
                }
                break;
            case "Filter":
                t = Filter(t, s.Columns[0], s.Operator, s.Value, s.Option == 1);
                break;
            case "GroupAggregate":
                t = GroupAggregate(t, s.Keys, s.Methods.ToDictionary(m => m.Substring(0, m.LastIndexOf('=')), m => m.Substring(m.LastIndexOf('=') + 1)));
                break;
            case "SelectColumns":
                t = t.Select(s.Columns.Select(c => Col(t, c)).ToList());
                break;
            case "Threshold":
                t = Threshold(t, s.Columns[0], double.Parse(s.Value, CultureInfo.InvariantCulture));
                break;
            case "TimeUnit":
                t = TimeUnitTotal(t, s.Keys[0], s.Option);
                break;
            case "Target":
            case "DateColumn":
                Col(t, s.Columns[0]);
                break;
            default:
                throw new EngineException(ResultCodes.E_NOTSUPPORTED, "Unknown process step: " + s.Kind);
            }
            sets[s.Input] = t;
        }

        /// <summary>
        /// 左の各行に、キーの合う右の行の列を付ける (左外部結合)。右のキーが重複するときは、右をキーごとに methods
        /// (列名→方法, なければ数値は Mean, ほかは First) で 1 行にまとめてから付ける。右の列名が左とぶつかれば「右の名前.列名」にする。
        /// </summary>
        public static Table Join(Table left, Table right, string leftKey, string rightKey, Dictionary<string, string> methods)
        {
            int lk = Col(left, leftKey);
            int rk = Col(right, rightKey);
            if (right.Rows.Select(r => r[rk]).Distinct().Count() != right.RowCount)
            {
                var m = new Dictionary<string, string>();
                foreach (var name in right.ColumnNames.Where(n => n != rightKey))
                {
                    string method;
                    m[name] = methods != null && methods.TryGetValue(name, out method) ? method : DefaultMethod(right, name);
                }
                right = GroupAggregate(right, new List<string> { rightKey }, m);
                rk = right.IndexOf(rightKey);
            }
            var lookup = new Dictionary<string, string[]>();
            foreach (var r in right.Rows)
            {
                lookup[r[rk]] = r;
            }
            var rightCols = Enumerable.Range(0, right.ColumnCount).Where(i => i != rk).ToList();
            var names = left.ColumnNames.ToList();
            foreach (var i in rightCols)
            {
                var n = right.ColumnNames[i];
                names.Add(names.Contains(n) ? right.Name + "." + n : n);
            }
            var result = new Table(names) { Name = left.Name, Path = left.Path };
            foreach (var l in left.Rows)
            {
                string[] r;
                lookup.TryGetValue(l[lk], out r);
                result.Rows.Add(l.Concat(rightCols.Select(i => r == null ? string.Empty : r[i])).ToArray());
            }
            return result;
        }

        /// <summary>数値の列は Mean, ほかは First。</summary>
        public static string DefaultMethod(Table t, string column)
        {
            int c = t.IndexOf(column);
            double d;
            return t.Rows.All(r => ColumnAnalyzer.IsMissing(r[c]) || ColumnAnalyzer.TryNumber(r[c], out d)) ? "Mean" : "First";
        }

        /// <summary>同じ列の表を縦に繋ぐ。</summary>
        public static Table Append(Table top, Table bottom)
        {
            var idx = top.ColumnNames.Select(n => Col(bottom, n)).ToList();
            var result = new Table(top.ColumnNames) { Name = top.Name, Path = top.Path };
            result.Rows.AddRange(top.Rows);
            result.Rows.AddRange(bottom.Rows.Select(r => idx.Select(i => r[i]).ToArray()));
            return result;
        }

        /// <summary>条件に合う行を残す (remove なら除く)。数値どうしなら数値で、ほかは文字列で比べる。</summary>
        public static Table Filter(Table t, string column, string op, string value, bool remove)
        {
            int c = Col(t, column);
            var result = new Table(t.ColumnNames) { Name = t.Name, Path = t.Path };
            foreach (var r in t.Rows)
            {
                if (Matches(r[c], op, value) != remove)
                {
                    result.Rows.Add(r);
                }
            }
            return result;
        }

        public static bool Matches(string v, string op, string value)
        {
            double a, b;
            int cmp = ColumnAnalyzer.TryNumber(v ?? string.Empty, out a) && ColumnAnalyzer.TryNumber(value ?? string.Empty, out b)
                ? a.CompareTo(b)
                : string.CompareOrdinal(v, value);
            switch (op)
            {
            case "=":
                return cmp == 0;
            case "!=":
                return cmp != 0;
            case ">":
                return cmp > 0;
            case ">=":
                return cmp >= 0;
            case "<":
                return cmp < 0;
            case "<=":
                return cmp <= 0;
            default:
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "Unknown comparison: " + op);
            }
        }

        /// <summary>キーの列ごとに行をまとめ、ほかの列を methods (列名→方法) で集計する。methods にない列は落とす。</summary>
        public static Table GroupAggregate(Table t, IList<string> keys, Dictionary<string, string> methods)
        {
            var ki = keys.Select(k => Col(t, k)).ToList();
            var vi = methods.Keys.Select(n => Col(t, n)).ToList();
            var result = new Table(keys.Concat(methods.Keys)) { Name = t.Name, Path = t.Path };
            foreach (var g in t.Rows.GroupBy(r => KeyOf(r, ki)))
            {
                var first = g.First();
                var row = ki.Select(i => first[i]).ToList();
                foreach (var kv in methods)
                {
                    int c = t.IndexOf(kv.Key);
                    row.Add(AggregationMethods.Apply(kv.Value, g.Select(r => r[c]).ToList()));
                }
                result.Rows.Add(row.ToArray());
            }
            return result;
        }

        /// <summary>数値の列を、閾値以上なら "1"、未満なら "0" のラベルにする。</summary>
        public static Table Threshold(Table t, string column, double threshold)
        {
            int c = Col(t, column);
            var result = new Table(t.ColumnNames) { Name = t.Name, Path = t.Path };
            foreach (var r in t.Rows)
            {
                var row = (string[])r.Clone();
                double d;
                row[c] = ColumnAnalyzer.IsMissing(r[c]) || !ColumnAnalyzer.TryNumber(r[c], out d) ? string.Empty : (d >= threshold ? "1" : "0");
                result.Rows.Add(row);
            }
            return result;
        }

        /// <summary>日時の列を時間単位 (1 年, 2 月, 3 日, 4 時, 6 秒, 20 週) の始まりに丸め、数値の列をその単位ごとに合計する。</summary>
        public static Table TimeUnitTotal(Table t, string dateColumn, int unit)
        {
            int c = Col(t, dateColumn);
            var sums = new SortedDictionary<DateTime, double[]>();
            var numeric = Enumerable.Range(0, t.ColumnCount).Where(i => i != c && t.Rows.All(r =>
            {
                double d;
                return ColumnAnalyzer.IsMissing(r[i]) || ColumnAnalyzer.TryNumber(r[i], out d);
            })).ToList();
            foreach (var r in t.Rows)
            {
                DateTime dt;
                string fmt;
                bool hasTime;
                if (!ColumnAnalyzer.TryDate(r[c], out dt, out fmt, out hasTime))
                {
                    continue;
                }
                var key = Truncate(dt, unit);
                double[] acc;
                if (!sums.TryGetValue(key, out acc))
                {
                    sums[key] = acc = new double[numeric.Count];
                }
                for (int i = 0; i < numeric.Count; i++)
                {
                    double d;
                    if (ColumnAnalyzer.TryNumber(r[numeric[i]], out d))
                    {
                        acc[i] += d;
                    }
                }
            }
            var result = new Table(new[] { dateColumn }.Concat(numeric.Select(i => t.ColumnNames[i]))) { Name = t.Name, Path = t.Path };
            foreach (var kv in sums)
            {
                var fmt = unit == 4 || unit == 5 || unit == 6 ? "yyyy/MM/dd HH:mm:ss" : "yyyy/MM/dd";
                result.Rows.Add(new[] { kv.Key.ToString(fmt, CultureInfo.InvariantCulture) }
                    .Concat(kv.Value.Select(v => v.ToString("R", CultureInfo.InvariantCulture))).ToArray());
            }
            return result;
        }

        public static DateTime Truncate(DateTime dt, int unit)
        {
            switch (unit)
            {
            case 1:
                return new DateTime(dt.Year, 1, 1);
            case 2:
                return new DateTime(dt.Year, dt.Month, 1);
            case 4:
                return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
            case 5:
                return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
            case 6:
                return dt;
            case 20:
                return dt.Date.AddDays(-(((int)dt.DayOfWeek + 6) % 7));
            default:
                return dt.Date;
            }
        }
    }
}
