// Stand-in for the native SodaCore engine: training data-set statistics, the context that computes them, and the
// concat info (source tables, join tables, relations) that records how a data set was put together.
using System;
using System.Collections.Generic;
using System.Linq;

namespace sodacore.Engine
{
    /// <summary>元データのファイルの集まり (縦に結合するデータセットの表)。</summary>
    public class SourceTable
    {
        private static long nextId;

        public SourceTable(string name)
        {
            Name = name;
            Id = (ulong)System.Threading.Interlocked.Increment(ref nextId);
        }

        /// <summary>保存した表を戻す (ID もそのまま)。</summary>
        public SourceTable(string name, ulong id)
        {
            Name = name;
            Id = id;
        }

        public ulong Id { get; }

        public string Name { get; set; }

        public List<DataSet> DataSets { get; } = new List<DataSet>();
    }

    /// <summary>横結合の表 (名前と列)。</summary>
    public class JoinTable
    {
        public string Name { get; set; }

        public List<Column> Columns { get; } = new List<Column>();

        public bool HasDateColumn => Columns.Any(c => c.Type == ColumnType.Date || c.Type == ColumnType.DateTime);
    }

    /// <summary>横結合の関係 (左の表のキー列と右の表のキー列)。</summary>
    public class TableRelation
    {
        public int RightTableIndex { get; set; }

        public List<long> LeftKeyColumnIndexes { get; } = new List<long>();

        public List<long> RightKeyColumnIndexes { get; } = new List<long>();

        /// <summary>SodaCoreWrapper.JoinRelationTypeIDs の値。</summary>
        public int RelationType { get; set; }
    }

    /// <summary>結合後の列がどの表のどの列から来たか。</summary>
    public class SourceColumn
    {
        public string ColumnName { get; set; }

        public int TableIndex { get; set; }
    }

    /// <summary>データセットの組み立て方。</summary>
    public class ConcatInfo
    {
        public List<SourceTable> SourceTables { get; } = new List<SourceTable>();

        public List<JoinTable> Tables { get; } = new List<JoinTable>();

        public List<TableRelation> Relations { get; } = new List<TableRelation>();

        public List<SourceColumn> SourceColumns { get; } = new List<SourceColumn>();

        public int AppliedGenerationRuleTemplateId { get; set; } = -1;

        /// <summary>1 つのデータセットだけからなる組み立て方。</summary>
        public static ConcatInfo Single(DataSet ds)
        {
            var ci = new ConcatInfo();
            var st = new SourceTable(ds.Name);
            st.DataSets.Add(ds);
            ci.SourceTables.Add(st);
            var jt = new JoinTable { Name = ds.Name };
            jt.Columns.AddRange(ds.Columns);
            ci.Tables.Add(jt);
            ci.SourceColumns.AddRange(ds.Columns.Select(c => new SourceColumn { ColumnName = c.Name, TableIndex = 0 }));
            return ci;
        }
    }

    /// <summary>学習データの統計: 使う列 (型と統計, 目的変数との相関), 目的変数とその正例の値, 組み立て方。</summary>
    public class DataSetStats
    {
        public DataSet DataSet { get; set; }

        /// <summary>使う列 (目的変数を含む)。</summary>
        public List<Column> Columns { get; } = new List<Column>();

        /// <summary>元データのすべての列 (列 ID の対応表)。</summary>
        public List<Column> AllColumns { get; } = new List<Column>();

        public Column Target { get; set; }

        public string TargetValue { get; set; } = string.Empty;

        /// <summary>学習の種類 (SodaCoreWrapper.LearnModelType の値)。</summary>
        public int ModelType { get; set; }

        public LearningConfig Config { get; set; }

        public ConcatInfo ConcatInfo { get; set; }
    }

    /// <summary>学習データの統計を計算する設定。</summary>
    public class CalcStatContext
    {
        public int ModelType { get; set; }

        public ColumnList Columns { get; set; }

        public LearningConfig Config { get; set; }

        public string DataSetPath { get; set; }

        public string TargetName { get; set; }

        public string TargetValue { get; set; }

        /// <summary>学習済みモデル (新しいデータに未知のラベルがないかを見る) 。</summary>
        public object SurveillanceModel { get; set; }

        /// <summary>
        /// データファイルを読み、選ばれた列を選ばれた型で集計し、目的変数との相関を求める。目的変数がなければ
        /// E_COLUMN_NOT_FOUND、2 値分類で正例の値が目的変数にない (または空) なら最も多い値を正例にする。
        /// </summary>
        public DataSetStats Calculate(ProcessInfo progress)
        {
            if (progress != null)
            {
                progress.Status = 1;
            }
            var ds = DataSet.Load(DataSetPath);
            var stats = new DataSetStats { DataSet = ds, ModelType = ModelType, Config = Config };
            stats.AllColumns.AddRange(ds.Columns);
            var selected = Columns?.Columns ?? ds.Columns;
            foreach (var sel in selected)
            {
                int i = ds.Table.IndexOf(sel.Name);
                if (i < 0)
                {
                    var msg = "The column is not in the data file: " + sel.Name;
                    throw new EngineException(ResultCodes.E_COLUMN_NOT_FOUND, msg, new ErrorInfo(ResultCodes.E_COLUMN_NOT_FOUND, msg).With("ColumnName", sel.Name));
                }
                var c = sel.Clone();
                c.Id = i;
                // 日付として学習した列は、学習の読み手 (GUI) には日時の列
                c.Type = c.Type == ColumnType.Date ? ColumnType.DateTime : c.Type;
                c.Stats = ColumnAnalyzer.Compute(ds.Table.ColumnValues(i), c.Type);
                c.Attributes = ColumnAnalyzer.AttributesOf(c);
                c.LearnabilityTypes = ColumnAnalyzer.LearnabilityOf(c);
                stats.Columns.Add(c);
            }
            if (!string.IsNullOrEmpty(TargetName))
            {
                var t = stats.Columns.FirstOrDefault(c => c.Name == TargetName);
                if (t == null)
                {
                    int i = ds.Table.IndexOf(TargetName);
                    if (i < 0)
                    {
                        var msg = "The target column is not in the data file: " + TargetName;
                        throw new EngineException(ResultCodes.E_COLUMN_NOT_FOUND, msg, new ErrorInfo(ResultCodes.E_COLUMN_NOT_FOUND, msg).With("ColumnName", TargetName));
                    }
                    t = ds.Columns[i].Clone();
                    stats.Columns.Add(t);
                }
                t.Usage = 1;
                stats.Target = t;
                var values = t.Stats.ValueCounts.Select(kv => kv.Key).ToList();
                stats.TargetValue = !string.IsNullOrEmpty(TargetValue) && values.Contains(TargetValue)
                    ? TargetValue
                    : (values.Count > 0 ? values[0] : string.Empty);
                ColumnAnalyzer.Correlate(ds.Table, stats.Columns, t);
            }
            stats.ConcatInfo = ConcatInfo.Single(ds);
            if (progress != null)
            {
                progress.Progress = 1.0;
                progress.Status = 2;
            }
            return stats;
        }
    }
}

namespace sodacore.Engine
{
    /// <summary>時系列の時刻の統計: 時間単位とその間隔、時刻の数、予測できる最大の長さ。</summary>
    public class TimeStampStats
    {
        /// <summary>予測できる長さは、学習に使える時刻の数のこの割合まで。</summary>
        public const double ForecastableRate = 0.5;

        public TimeStampStats(List<double> unixTimes)
        {
            int unit;
            long interval;
            ColumnAnalyzer.TimeUnitOf(unixTimes, out unit, out interval);
            TimeUnitId = unit;
            TimeUnitInterval = interval;
            Count = unixTimes.Distinct().Count();
            MaxForecastableLength = (int)Math.Floor(Count * ForecastableRate);
        }

        public int TimeUnitId { get; }

        public long TimeUnitInterval { get; }

        public int Count { get; }

        public int MaxForecastableLength { get; }
    }
}
