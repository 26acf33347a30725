// Stand-in for the external command-line tool PredictionOneCmd: reading the data file (CSV/TSV with a header row) and the plain
// statistics that the insight, slide and advice commands compute from it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace PredictionOneCmd
{
    /// <summary>列の種類 (GUI の MkInsightColumnItem.TypeString と同じ名前)。</summary>
    internal enum ColKind
    {
        Number,
        Category,
        Date,
        Text,
        Empty,
    }

    /// <summary>データファイル 1 つ分の列と値。</summary>
    internal class DataTable
    {
        public List<string> Names { get; } = new List<string>();

        public List<string[]> Rows { get; } = new List<string[]>();

        public int RowCount => Rows.Count;

        public int IndexOf(string name) => Names.IndexOf(name);

        public List<string> Values(int index) => Rows.Select(r => index < r.Length ? r[index] : string.Empty).ToList();

        /// <summary>CSV (.tsv はタブ区切り) を読みます。1 行目は列名です。</summary>
        public static DataTable Read(string path, string encodingName)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                throw new ToolException("The data file does not exist: " + (path ?? string.Empty));
            }

            Encoding enc = string.IsNullOrEmpty(encodingName) ? new UTF8Encoding(false) : Encoding.GetEncoding(encodingName);
            char sep = string.Equals(Path.GetExtension(path), ".tsv", StringComparison.OrdinalIgnoreCase) ? '\t' : ',';
            var records = Parse(File.ReadAllText(path, enc), sep);
            if (records.Count == 0)
            {
                throw new ToolException("The data file has no header row: " + path);
            }

            var table = new DataTable();
            table.Names.AddRange(records[0].Select(n => n.Trim()));
            foreach (var rec in records.Skip(1))
            {
                if (rec.Count == 1 && rec[0].Length == 0)
                {
                    continue;
                }
                var row = new string[table.Names.Count];
                for (int i = 0; i < row.Length; i++)
                {
                    row[i] = i < rec.Count ? rec[i] : string.Empty;
                }
                table.Rows.Add(row);
            }
            return table;
        }

        private static List<List<string>> Parse(string text, char sep)
        {
            var records = new List<List<string>>();
            var rec = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            int i = 0;
            if (text.Length > 0 && text[0] == '\uFEFF')
            {
                i = 1;
            }
            for (; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"')
                    {
                        if (i + 1 < text.Length && text[i + 1] == '"')
                        {
                            field.Append('"');
                            i++;
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == sep)
                {
                    rec.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }
                    rec.Add(field.ToString());
                    field.Clear();
                    records.Add(rec);
                    rec = new List<string>();
                }
                else
                {
                    field.Append(c);
                }
            }
            if (field.Length > 0 || rec.Count > 0)
            {
                rec.Add(field.ToString());
                records.Add(rec);
            }
            return records;
        }
    }

    /// <summary>1 列の値とその統計。</summary>
    internal class ColumnData
    {
        public ColumnData(string name, List<string> raw, string typeName)
        {
            Name = name;
            Raw = raw;
            Kind = KindOf(typeName, raw);
            Missing = raw.Count(v => string.IsNullOrWhiteSpace(v));
            Present = raw.Where(v => !string.IsNullOrWhiteSpace(v)).ToList();
            Unique = Present.Distinct().Count();
            Numbers = raw.Select(ToNumber).ToList();
            Dates = raw.Select(ToDate).ToList();
        }

        public string Name { get; }

        public List<string> Raw { get; }

        public ColKind Kind { get; }

        public int Missing { get; }

        public List<string> Present { get; }

        public int Unique { get; }

        /// <summary>行ごとの数値 (数値でなければ NaN)。</summary>
        public List<double> Numbers { get; }

        /// <summary>行ごとの日時 (日時でなければ null)。</summary>
        public List<DateTime?> Dates { get; }

        public int Count => Raw.Count;

        public double MissingRate => Count == 0 ? 0 : (double)Missing / Count;

        public List<double> PresentNumbers => Numbers.Where(v => !double.IsNaN(v)).ToList();

        /// <summary>値ごとの件数 (多い順)。</summary>
        public List<KeyValuePair<string, int>> Frequencies() =>
            Present.GroupBy(v => v).Select(g => new KeyValuePair<string, int>(g.Key, g.Count()))
                .OrderByDescending(p => p.Value).ThenBy(p => p.Key, StringComparer.Ordinal).ToList();

        public static double ToNumber(string s)
        {
            double d;
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : double.NaN;
        }

        public static DateTime? ToDate(string s)
        {
            DateTime d;
            if (string.IsNullOrWhiteSpace(s) || !double.IsNaN(ToNumber(s)))
            {
                return null;
            }
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : (DateTime?)null;
        }

        private static ColKind KindOf(string typeName, List<string> raw)
        {
            switch (typeName ?? string.Empty)
            {
            case "integer":
            case "float":
                return ColKind.Number;
            case "string":
                return ColKind.Category;
            case "date":
                return ColKind.Date;
            case "text":
                return ColKind.Text;
            case "empty":
                return ColKind.Empty;
            }

            var present = raw.Where(v => !string.IsNullOrWhiteSpace(v)).ToList();
            if (present.Count == 0)
            {
                return ColKind.Empty;
            }
            if (present.All(v => !double.IsNaN(ToNumber(v))))
            {
                return ColKind.Number;
            }
            if (present.All(v => ToDate(v).HasValue))
            {
                return ColKind.Date;
            }
            bool texty = present.Average(v => v.Length) > 30 && present.Distinct().Count() > present.Count / 2;
            return texty ? ColKind.Text : ColKind.Category;
        }
    }

    /// <summary>統計の計算。</summary>
    internal static class Stat
    {
        public static double Mean(IList<double> v) => v.Count == 0 ? double.NaN : v.Average();

        public static double Std(IList<double> v)
        {
            if (v.Count < 2)
            {
                return 0;
            }
            double m = v.Average();
            return Math.Sqrt(v.Sum(x => (x - m) * (x - m)) / (v.Count - 1));
        }

        public static double Quantile(IList<double> v, double q)
        {
            if (v.Count == 0)
            {
                return double.NaN;
            }
            var s = v.OrderBy(x => x).ToList();
            double pos = (s.Count - 1) * q;
            int lo = (int)Math.Floor(pos);
            int hi = Math.Min(lo + 1, s.Count - 1);
            return s[lo] + (s[hi] - s[lo]) * (pos - lo);
        }

        /// <summary>箱ひげの外 (Q1 - 1.5 IQR 未満, Q3 + 1.5 IQR 超) の境界。</summary>
        public static void Fences(IList<double> v, out double low, out double high)
        {
            double q1 = Quantile(v, 0.25);
            double q3 = Quantile(v, 0.75);
            double iqr = q3 - q1;
            low = q1 - 1.5 * iqr;
            high = q3 + 1.5 * iqr;
        }

        public static double Pearson(IList<double> x, IList<double> y)
        {
            var pairs = x.Zip(y, (a, b) => Tuple.Create(a, b)).Where(p => !double.IsNaN(p.Item1) && !double.IsNaN(p.Item2)).ToList();
            if (pairs.Count < 3)
            {
                return 0;
            }
            double mx = pairs.Average(p => p.Item1);
            double my = pairs.Average(p => p.Item2);
            double sxy = 0, sxx = 0, syy = 0;
            foreach (var p in pairs)
            {
                sxy += (p.Item1 - mx) * (p.Item2 - my);
                sxx += (p.Item1 - mx) * (p.Item1 - mx);
                syy += (p.Item2 - my) * (p.Item2 - my);
            }
            return sxx <= 0 || syy <= 0 ? 0 : sxy / Math.Sqrt(sxx * syy);
        }

        /// <summary>相関比 η (カテゴリ g と数値 y)。</summary>
        public static double CorrelationRatio(IList<string> g, IList<double> y)
        {
            var pairs = g.Zip(y, (a, b) => Tuple.Create(a, b)).Where(p => !string.IsNullOrWhiteSpace(p.Item1) && !double.IsNaN(p.Item2)).ToList();
            if (pairs.Count < 3)
            {
                return 0;
            }
            double m = pairs.Average(p => p.Item2);
            double total = pairs.Sum(p => (p.Item2 - m) * (p.Item2 - m));
            if (total <= 0)
            {
                return 0;
            }
            double between = pairs.GroupBy(p => p.Item1).Sum(grp =>
            {
                double gm = grp.Average(p => p.Item2);
                return grp.Count() * (gm - m) * (gm - m);
            });
            return Math.Sqrt(between / total);
        }

        /// <summary>Cramér の V (カテゴリ同士)。</summary>
        public static double CramersV(IList<string> a, IList<string> b)
        {
            var pairs = a.Zip(b, (x, y) => Tuple.Create(x, y)).Where(p => !string.IsNullOrWhiteSpace(p.Item1) && !string.IsNullOrWhiteSpace(p.Item2)).ToList();
            int n = pairs.Count;
            if (n < 3)
            {
                return 0;
            }
            var ra = pairs.GroupBy(p => p.Item1).ToDictionary(g => g.Key, g => g.Count());
            var rb = pairs.GroupBy(p => p.Item2).ToDictionary(g => g.Key, g => g.Count());
            int k = Math.Min(ra.Count, rb.Count);
            if (k < 2)
            {
                return 0;
            }
            var obs = pairs.GroupBy(p => p).ToDictionary(g => g.Key, g => g.Count());
            double chi = 0;
            foreach (var x in ra)
            {
                foreach (var y in rb)
                {
                    double e = (double)x.Value * y.Value / n;
                    int o;
                    obs.TryGetValue(Tuple.Create(x.Key, y.Key), out o);
                    chi += (o - e) * (o - e) / e;
                }
            }
            return Math.Sqrt(chi / (n * (k - 1)));
        }

        /// <summary>相互情報量 (離散化した 2 列)。</summary>
        public static double MutualInformation(IList<string> a, IList<string> b)
        {
            var pairs = a.Zip(b, (x, y) => Tuple.Create(x, y)).Where(p => p.Item1 != null && p.Item2 != null).ToList();
            int n = pairs.Count;
            if (n == 0)
            {
                return 0;
            }
            var pa = pairs.GroupBy(p => p.Item1).ToDictionary(g => g.Key, g => (double)g.Count() / n);
            var pb = pairs.GroupBy(p => p.Item2).ToDictionary(g => g.Key, g => (double)g.Count() / n);
            double mi = 0;
            foreach (var g in pairs.GroupBy(p => p))
            {
                double pxy = (double)g.Count() / n;
                mi += pxy * Math.Log(pxy / (pa[g.Key.Item1] * pb[g.Key.Item2]));
            }
            return Math.Max(0, mi);
        }

        public static string Format(double v)
        {
            if (double.IsNaN(v))
            {
                return string.Empty;
            }
            return Math.Round(v, 4).ToString("0.####", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>入力の誤りなど、ツールが終了コード 1 で終わる誤り。</summary>
    internal class ToolException : Exception
    {
        public ToolException(string message)
            : base(message)
        {
        }
    }
}
