// Stand-in for the native SodaCore engine: the analyzer project's data-set and column operations.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace sodacore.Engine
{
    public partial class Project
    {
        /// <summary>登録された通知リスナー。</summary>
        public List<NotificationListener> Listeners { get; } = new List<NotificationListener>();

        /// <summary>リスナーに通知を送る。</summary>
        public void Notify(Notification n)
        {
            foreach (var l in Listeners.ToList())
            {
                l.Post(n);
            }
        }

        /// <summary>&lt;dst&gt;/&lt;dirName&gt; の下に学習用と予測用のフォルダを作る。</summary>
        public void PrepareOutputDirs(string dirName, string dstPath, out string learningPath, out string predictionPath)
        {
            try
            {
                var root = System.IO.Path.Combine(dstPath, dirName);
                learningPath = System.IO.Path.Combine(root, "Learning");
                predictionPath = System.IO.Path.Combine(root, "Prediction");
                Directory.CreateDirectory(learningPath);
                Directory.CreateDirectory(predictionPath);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                throw new EngineException(ResultCodes.E_IO_ERROR, e.Message, new ErrorInfo(ResultCodes.E_IO_ERROR, e.Message).With("ErrorPath", dstPath));
            }
        }

        /// <summary>データファイルを読み、列 (型と統計) のリストを作る。</summary>
        public ColumnList GetColumnListFromDataFile(string path)
        {
            var ds = DataSet.Load(path);
            return new ColumnList(ds.Columns, path);
        }

        /// <summary>
        /// データファイルを読み直し、リストの列ごとに今の型で統計を計算し直す。目的変数の列 (用途 TargetColumn) があれば
        /// 各列の目的変数との相関も入れる。
        /// </summary>
        public void UpdateColumnListWithDataFile(string path, ColumnList list)
        {
            var table = Table.Read(path);
            foreach (var c in list.Columns)
            {
                int i = table.IndexOf(c.Name);
                if (i < 0)
                {
                    var msg = "The column is not in the data file: " + c.Name;
                    throw new EngineException(ResultCodes.E_COLUMN_NOT_FOUND, msg, new ErrorInfo(ResultCodes.E_COLUMN_NOT_FOUND, msg).With("ColumnName", c.Name));
                }
                c.Stats = ColumnAnalyzer.Compute(table.ColumnValues(i), c.Type);
                c.Attributes = ColumnAnalyzer.AttributesOf(c) | (c.Attributes & (ColumnAttributes.OldDataOnly | ColumnAttributes.NewDataOnly));
                c.LearnabilityTypes = ColumnAnalyzer.LearnabilityOf(c);
            }
            var target = list.Columns.FirstOrDefault(c => c.Usage == 1);
            if (target != null)
            {
                ColumnAnalyzer.Correlate(table, list.Columns, target);
            }
            list.SourcePath = path;
        }

        /// <summary>
        /// 説明変数に使えない列 (欠損だけ, 値が 1 種類, すべて異なる整数や文字列 = ID) を分ける。target があればそれは除いて返す。
        /// </summary>
        public void DiscriminateColumns(ColumnList list, Column target, out Column selectedTarget, out ColumnList selected, out ColumnList discriminated)
        {
            selectedTarget = target;
            var ok = new List<Column>();
            var ng = new List<Column>();
            foreach (var c in list.Columns)
            {
                if (target != null && c.Name == target.Name)
                {
                    continue;
                }
                bool unusable = c.Stats == null
                    || c.Stats.UniqueNum < 2
                    || (c.Attributes & (ColumnAttributes.IntegerUnique | ColumnAttributes.StringUnique)) != 0;
                (unusable ? ng : ok).Add(c);
            }
            selected = new ColumnList(ok, list.SourcePath);
            discriminated = new ColumnList(ng, list.SourcePath);
        }

        /// <summary>
        /// データファイルが学習に使えるか確かめる: 読めること, 列が 2 つ以上, データが 1 行以上, リストの列がすべてあること,
        /// 目的変数 (名前があれば) があること。
        /// </summary>
        public void CheckDataFileAvailability(string path, ColumnList list, string targetName, bool checkColumns)
        {
            var table = Table.Read(path);
            if (table.ColumnCount < 2)
            {
                throw new EngineException(ResultCodes.E_SINGLE_COLUMN_DATA, "The data file has only one column: " + path);
            }
            if (table.RowCount == 0)
            {
                throw new EngineException(ResultCodes.E_EMPTY_DATA, "The data file has no data rows: " + path);
            }
            var names = new List<string>();
            if (checkColumns && list != null)
            {
                names.AddRange(list.Columns.Select(c => c.Name));
            }
            if (!string.IsNullOrEmpty(targetName))
            {
                names.Add(targetName);
            }
            var missing = names.Where(n => table.IndexOf(n) < 0).ToList();
            if (missing.Count > 0)
            {
                var msg = "Columns are not in the data file: " + string.Join(", ", missing);
                throw new EngineException(ResultCodes.E_DIFFERENT_COLUMN_COUNT, msg,
                    new ErrorInfo(ResultCodes.E_DIFFERENT_COLUMN_COUNT, msg).With("ColumnName", string.Join(", ", missing)));
            }
        }

        /// <summary>学習設定を作る。kFold: -1 は必ず交差検証, 0 は自動, 1 は交差検証なし, 2 以上は分割数。</summary>
        public LearningConfig CreateLearningConfig(int kFold, ColumnList list)
        {
            return new LearningConfig(kFold, list);
        }

        /// <summary>列の選択 (名前, 型, 使うか) を CSV/TSV に保存する。</summary>
        public void SaveColumnSelectionInfo(string path, FileFormat format, ColumnList all, ColumnList selected)
        {
            var t = new Table(new[] { "ColumnName", "ColumnType", "Selected" });
            var names = new HashSet<string>(selected?.Columns.Select(c => c.Name) ?? Enumerable.Empty<string>());
            foreach (var c in all.Columns)
            {
                t.Rows.Add(new[] { c.Name, ((int)c.Type).ToString(), names.Contains(c.Name) ? "1" : "0" });
            }
            t.Write(path, format == FileFormat.Unknown ? FileFormat.Csv : format);
        }

        /// <summary>保存した列の選択を読み、リストの列の型を戻す。</summary>
        public void ApplyColumnSelectionInfo(string path, ColumnList list)
        {
            var t = Table.Read(path);
            foreach (var r in t.Rows)
            {
                var c = list.ByName(r[0]);
                int type;
                if (c == null || !int.TryParse(r[1], out type))
                {
                    continue;
                }
                c.Type = (ColumnType)type;
            }
        }
    }
}
