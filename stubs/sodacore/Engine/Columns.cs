// Stand-in for the native SodaCore engine: columns of a data set, their inferred types and statistics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace sodacore.Engine
{
    /// <summary>列の型 (SodaCoreWrapper.ColumnWrapper.ColumnTypeID と同じ値)。</summary>
    public enum ColumnType
    {
        None = 0,
        Integer = 1,
        Real = 2,
        String = 3,
        Text = 4,
        Date = 5,
        DateTime = 6
    }

    /// <summary>列の属性フラグ (SodaCoreWrapper.ColumAttributeFlags と同じ値)。</summary>
    public static class ColumnAttributes
    {
        public const uint IntegerUnique = 1u;
        public const uint StringUnique = 2u;
        public const uint OldDataOnly = 4u;
        public const uint NewDataOnly = 8u;
    }

    /// <summary>目的変数としての学習可能性 (SodaCoreWrapper.LeanabilityFlags と同じ値)。</summary>
    public static class Learnability
    {
        public const int Nothing = 0;
        public const int Classify = 1;
        public const int MultiClassify = 2;
        public const int Regression = 4;
    }

    /// <summary>データセットの列 1 つ。</summary>
    public class Column
    {
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>使う型 (ユーザーが変えられる)。</summary>
        public ColumnType Type { get; set; }

        /// <summary>値から推定した型。</summary>
        public ColumnType InferredType { get; set; }

        /// <summary>取りうる型のビット (1 &lt;&lt; ColumnType)。</summary>
        public int Candidates { get; set; }

        /// <summary>用途 (SodaCoreWrapper.ColumnUsage の値)。</summary>
        public uint Usage { get; set; }

        /// <summary>属性 (ColumnAttributes)。</summary>
        public uint Attributes { get; set; }

        /// <summary>目的変数にしたときに学習できる種類 (Learnability)。</summary>
        public int LearnabilityTypes { get; set; }

        public ColumnStats Stats { get; set; }

        public bool IsCompatible(ColumnType type) => (Candidates & (1 << (int)type)) != 0;

        public Column Clone()
        {
            var c = (Column)MemberwiseClone();
            return c;
        }
    }

    /// <summary>列の統計。</summary>
    public class ColumnStats
    {
        public long TotalNum { get; set; }

        public long MissingNum { get; set; }

        public long UniqueNum { get; set; }

        public double MinValue { get; set; } = double.NaN;

        public double MaxValue { get; set; } = double.NaN;

        public double Mean { get; set; } = double.NaN;

        public double Median { get; set; } = double.NaN;

        /// <summary>値ごとの件数 (件数の多い順、欠損は含まない)。</summary>
        public List<KeyValuePair<string, long>> ValueCounts { get; } = new List<KeyValuePair<string, long>>();

        /// <summary>日時列の最小・最大 (UNIX 時間, 秒)。日時列でなければ NaN。</summary>
        public double MinDate { get; set; } = double.NaN;

        public double MaxDate { get; set; } = double.NaN;

        /// <summary>日時列の値の間隔から見た時間単位 (エンジンの時間単位 ID: 1 年, 2 月, 3 日, 4 時, 5 分, 6 秒, 20 週。-1 は不明)。</summary>
        public int TimeUnitId { get; set; } = -1;

        /// <summary>時間単位でいくつ分の間隔か。</summary>
        public long TimeUnitInterval { get; set; }

        public string DateFormatPattern { get; set; } = string.Empty;

        public double TextAverageLength { get; set; }

        public long TextLengthUniqueNum { get; set; }

        public bool HasTextData { get; set; }

        /// <summary>目的変数との相関係数と、その強さ (0..1)。目的変数がなければ 0。</summary>
        public double CorrelationCoef { get; set; }

        public double CorrelationScore { get; set; }
    }

    /// <summary>表から列を作り、型を推定し、統計を計算する。</summary>
    public static class ColumnAnalyzer
    {
        /// <summary>日時として読む書式。</summary>
        public static readonly string[] DateFormats =
        {
            "yyyy/MM/dd", "yyyy-MM-dd", "yyyy/M/d", "yyyy-M-d", "yyyy.MM.dd", "yyyyMMdd",
        };

        public static readonly string[] DateTimeFormats =
        {
            "yyyy/MM/dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss", "yyyy/M/d H:mm:ss", "yyyy-M-d H:mm:ss",
            "yyyy/MM/dd HH:mm", "yyyy-MM-dd HH:mm", "yyyy/M/d H:mm", "yyyy-M-d H:mm",
            "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ssZ", "yyyy-MM-ddTHH:mm",
        };

        public static bool IsMissing(string v) => string.IsNullOrWhiteSpace(v);

        public static bool TryNumber(string v, out double d) =>
            double.TryParse(v.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) && !double.IsNaN(d) && !double.IsInfinity(d);

        public static bool TryInteger(string v, out long l) =>
            long.TryParse(v.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l);

        /// <summary>日時として読めれば、その書式と UTC とみなした値。</summary>
        public static bool TryDate(string v, out DateTime dt, out string format, out bool hasTime)
        {
            v = v.Trim();
            foreach (var f in DateFormats)
            {
                if (DateTime.TryParseExact(v, f, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out dt))
                {
                    format = f;
                    hasTime = false;
                    return true;
                }
            }
            foreach (var f in DateTimeFormats)
            {
                if (DateTime.TryParseExact(v, f, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out dt))
                {
                    format = f;
                    hasTime = true;
                    return true;
                }
            }
            dt = default(DateTime);
            format = null;
            hasTime = false;
            return false;
        }

        /// <summary>データの日時 (その土地の時刻) の UNIX 時刻。GUI も UNIX 時刻をその土地の時刻で読み書きする (LocalDateTime, new DateTimeOffset(dt))。</summary>
        public static double ToUnixTime(DateTime dt) => (DateTime.SpecifyKind(dt, DateTimeKind.Local).ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

        public static DateTime FromUnixTime(double t) => new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(t).ToLocalTime();

        /// <summary>処理コンテンツ (カスタムモード・テンプレートウィザード) の列の型: 日付の列は DATE。</summary>
        public static ColumnType ContentType(ColumnType type) => type == ColumnType.DateTime ? ColumnType.Date : type;

        /// <summary>表のすべての列を作る (ID は 0 からの列番号)。</summary>
        public static List<Column> Analyze(Table table)
        {
            var cols = new List<Column>();
            for (int i = 0; i < table.ColumnCount; i++)
            {
                var values = table.ColumnValues(i);
                var col = new Column { Id = i, Name = table.ColumnNames[i] };
                int candidates;
                col.InferredType = Infer(values, out candidates);
                col.Candidates = candidates;
                col.Type = col.InferredType;
                col.Stats = Compute(values, col.Type);
                col.Attributes = AttributesOf(col);
                col.LearnabilityTypes = LearnabilityOf(col);
                cols.Add(col);
            }
            return cols;
        }

        /// <summary>
        /// 欠損以外の値から型を推定する: すべて整数なら整数、すべて数値なら実数、すべて日付 (時刻はあってもなくてもよい) なら日時、
        /// それ以外は文字列 (カテゴリ)。ただし値が長く (平均 20 文字以上) ほとんど重ならない (ユニーク率 50% 超) ものは文章。
        /// 日付の列は DATE にもできる (GUI の学習・インサイトは DATETIME を、処理コンテンツの列は DATE を日付と読む)。
        /// </summary>
        public static ColumnType Infer(List<string> values, out int candidates)
        {
            var present = values.Where(v => !IsMissing(v)).ToList();
            candidates = (1 << (int)ColumnType.String) | (1 << (int)ColumnType.Text);
            if (present.Count == 0)
            {
                return ColumnType.String;
            }
            bool allInt = present.All(v => TryInteger(v, out _));
            bool allNum = allInt || present.All(v => TryNumber(v, out _));
            if (allNum)
            {
                candidates |= 1 << (int)ColumnType.Real;
                if (allInt)
                {
                    candidates |= 1 << (int)ColumnType.Integer;
                }
                return allInt ? ColumnType.Integer : ColumnType.Real;
            }
            bool allDate = present.All(v =>
            {
                DateTime dt;
                string f;
                bool t;
                return TryDate(v, out dt, out f, out t);
            });
            if (allDate)
            {
                candidates |= (1 << (int)ColumnType.DateTime) | (1 << (int)ColumnType.Date);
                return ColumnType.DateTime;
            }
            double avgLen = present.Average(v => v.Length);
            double uniqueRate = present.Distinct().Count() / (double)present.Count;
            return avgLen >= 20 && uniqueRate > 0.5 ? ColumnType.Text : ColumnType.String;
        }

        /// <summary>型に沿って統計を計算する。</summary>
        public static ColumnStats Compute(List<string> values, ColumnType type)
        {
            var s = new ColumnStats();
            var present = values.Where(v => !IsMissing(v)).Select(v => v.Trim()).ToList();
            s.TotalNum = values.Count;
            s.MissingNum = values.Count - present.Count;
            foreach (var g in present.GroupBy(v => v).OrderByDescending(g => g.Count()).ThenBy(g => g.Key, StringComparer.Ordinal))
            {
                s.ValueCounts.Add(new KeyValuePair<string, long>(g.Key, g.Count()));
            }
            s.UniqueNum = s.ValueCounts.Count;
            if (present.Count > 0)
            {
                s.TextAverageLength = present.Average(v => v.Length);
                s.TextLengthUniqueNum = present.Select(v => v.Length).Distinct().Count();
            }
            s.HasTextData = type == ColumnType.Text || type == ColumnType.String;
            List<double> nums = null;
            if (type == ColumnType.Integer || type == ColumnType.Real)
            {
                nums = present.Select(v => { double d; return TryNumber(v, out d) ? d : double.NaN; }).Where(d => !double.IsNaN(d)).ToList();
            }
            else if (type == ColumnType.Date || type == ColumnType.DateTime)
            {
                nums = new List<double>();
                foreach (var v in present)
                {
                    DateTime dt;
                    string f;
                    bool t;
                    if (TryDate(v, out dt, out f, out t))
                    {
                        nums.Add(ToUnixTime(dt));
                        if (s.DateFormatPattern.Length == 0)
                        {
                            s.DateFormatPattern = f;
                        }
                    }
                }
                if (nums.Count > 0)
                {
                    s.MinDate = nums.Min();
                    s.MaxDate = nums.Max();
                    int unit;
                    long interval;
                    TimeUnitOf(nums, out unit, out interval);
                    s.TimeUnitId = unit;
                    s.TimeUnitInterval = interval;
                }
            }
            if (nums != null && nums.Count > 0)
            {
                nums.Sort();
                s.MinValue = nums[0];
                s.MaxValue = nums[nums.Count - 1];
                s.Mean = nums.Average();
                s.Median = nums.Count % 2 == 1 ? nums[nums.Count / 2] : (nums[nums.Count / 2 - 1] + nums[nums.Count / 2]) / 2.0;
            }
            return s;
        }

        /// <summary>日時の間隔 (重複を除いて並べた隣どうしの差の中央値) から時間単位とその数を決める。</summary>
        public static void TimeUnitOf(List<double> unixTimes, out int unitId, out long interval)
        {
            var t = unixTimes.Distinct().OrderBy(x => x).ToList();
            unitId = -1;
            interval = 0;
            if (t.Count < 2)
            {
                return;
            }
            var diffs = new List<double>();
            for (int i = 1; i < t.Count; i++)
            {
                diffs.Add(t[i] - t[i - 1]);
            }
            diffs.Sort();
            double d = diffs[diffs.Count / 2];
            const double day = 86400;
            if (d >= 365 * day)
            {
                unitId = 1;
                interval = (long)Math.Round(d / (365.2425 * day));
            }
            else if (d >= 28 * day)
            {
                unitId = 2;
                interval = (long)Math.Round(d / (30.436875 * day));
            }
            else if (d >= 7 * day && d % (7 * day) == 0)
            {
                unitId = 20;
                interval = (long)(d / (7 * day));
            }
            else if (d >= day)
            {
                unitId = 3;
                interval = (long)Math.Round(d / day);
            }
            else if (d >= 3600)
            {
                unitId = 4;
                interval = (long)Math.Round(d / 3600);
            }
            else if (d >= 60)
            {
                unitId = 5;
                interval = (long)Math.Round(d / 60);
            }
            else
            {
                unitId = 6;
                interval = (long)Math.Max(1, Math.Round(d));
            }
            interval = Math.Max(1, interval);
        }

        public static uint AttributesOf(Column c)
        {
            var s = c.Stats;
            bool allUnique = s.TotalNum > 1 && s.MissingNum == 0 && s.UniqueNum == s.TotalNum;
            if (!allUnique)
            {
                return 0;
            }
            if (c.Type == ColumnType.Integer)
            {
                return ColumnAttributes.IntegerUnique;
            }
            return c.Type == ColumnType.String || c.Type == ColumnType.Text ? ColumnAttributes.StringUnique : 0u;
        }

        /// <summary>
        /// 目的変数にしたときの学習の種類: 値が 2 種類なら 2 値分類、3 種類以上でカテゴリ (または 20 種類以下の整数) なら多値分類、
        /// 数値なら回帰。欠損しかない列や値が 1 種類の列は学習できない。
        /// </summary>
        public static int LearnabilityOf(Column c)
        {
            var s = c.Stats;
            if (s.UniqueNum < 2)
            {
                return Learnability.Nothing;
            }
            if (s.UniqueNum == 2)
            {
                return Learnability.Classify;
            }
            int rc = Learnability.Nothing;
            if (c.Type == ColumnType.String || (c.Type == ColumnType.Integer && s.UniqueNum <= 20))
            {
                rc |= Learnability.MultiClassify;
            }
            if (c.Type == ColumnType.Integer || c.Type == ColumnType.Real)
            {
                rc |= Learnability.Regression;
            }
            return rc;
        }

        /// <summary>列の値を数にする (数値はそのまま、日時は UNIX 時間、ほかは目的変数の平均でカテゴリを置き換える)。欠損は NaN。</summary>
        public static double[] Encode(List<string> values, ColumnType type, double[] target)
        {
            var x = new double[values.Count];
            if (type == ColumnType.Integer || type == ColumnType.Real)
            {
                for (int i = 0; i < x.Length; i++)
                {
                    double d;
                    x[i] = !IsMissing(values[i]) && TryNumber(values[i], out d) ? d : double.NaN;
                }
                return x;
            }
            if (type == ColumnType.Date || type == ColumnType.DateTime)
            {
                for (int i = 0; i < x.Length; i++)
                {
                    DateTime dt;
                    string f;
                    bool t;
                    x[i] = !IsMissing(values[i]) && TryDate(values[i], out dt, out f, out t) ? ToUnixTime(dt) : double.NaN;
                }
                return x;
            }
            var means = new Dictionary<string, double>();
            foreach (var g in Enumerable.Range(0, values.Count).Where(i => !IsMissing(values[i]) && !double.IsNaN(target[i])).GroupBy(i => values[i].Trim()))
            {
                means[g.Key] = g.Average(i => target[i]);
            }
            for (int i = 0; i < x.Length; i++)
            {
                double m;
                x[i] = !IsMissing(values[i]) && means.TryGetValue(values[i].Trim(), out m) ? m : double.NaN;
            }
            return x;
        }

        /// <summary>目的変数を数にする (数値はそのまま、それ以外は最も多い値なら 1、ほかは 0)。</summary>
        public static double[] EncodeTarget(List<string> values, Column target)
        {
            if (target.Type == ColumnType.Integer || target.Type == ColumnType.Real || target.Type == ColumnType.Date || target.Type == ColumnType.DateTime)
            {
                return Encode(values, target.Type, null);
            }
            var top = target.Stats.ValueCounts.Count > 0 ? target.Stats.ValueCounts[0].Key : null;
            return values.Select(v => IsMissing(v) ? double.NaN : (v.Trim() == top ? 1.0 : 0.0)).ToArray();
        }

        /// <summary>ピアソンの相関係数 (どちらかが NaN の組は除く)。計算できなければ 0。</summary>
        public static double Pearson(double[] x, double[] y)
        {
            var idx = Enumerable.Range(0, x.Length).Where(i => !double.IsNaN(x[i]) && !double.IsNaN(y[i])).ToList();
            if (idx.Count < 2)
            {
                return 0;
            }
            double mx = idx.Average(i => x[i]);
            double my = idx.Average(i => y[i]);
            double sxy = 0, sxx = 0, syy = 0;
            foreach (var i in idx)
            {
                sxy += (x[i] - mx) * (y[i] - my);
                sxx += (x[i] - mx) * (x[i] - mx);
                syy += (y[i] - my) * (y[i] - my);
            }
            return sxx <= 0 || syy <= 0 ? 0 : sxy / Math.Sqrt(sxx * syy);
        }

        /// <summary>各列の目的変数との相関を入れる (目的変数の列自身は 1)。</summary>
        public static void Correlate(Table table, List<Column> columns, Column target)
        {
            int ti = table.IndexOf(target.Name);
            if (ti < 0)
            {
                return;
            }
            var y = EncodeTarget(table.ColumnValues(ti), target);
            foreach (var c in columns)
            {
                int ci = table.IndexOf(c.Name);
                if (ci < 0)
                {
                    continue;
                }
                double r = ci == ti ? 1.0 : Pearson(Encode(table.ColumnValues(ci), c.Type, y), y);
                c.Stats.CorrelationCoef = r;
                c.Stats.CorrelationScore = Math.Abs(r);
            }
        }
    }
}
