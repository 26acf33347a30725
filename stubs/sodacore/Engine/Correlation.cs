// Stand-in for the native SodaCore engine: the correlation context that scores each column of a column list
// against a target column (Pearson correlation on the list's source data file) and writes the scores into the columns.
using System.Collections.Generic;

namespace sodacore.Engine
{
    public class CorrelationCalcCtx
    {
        private readonly Dictionary<string, Column> scored = new Dictionary<string, Column>();

        /// <summary>列一覧の元データを読み、目的変数との相関を計算する (まだ列には書かない)。</summary>
        public void CalcCorrelationScore(Column target, ColumnList columns)
        {
            scored.Clear();
            var table = Table.Read(columns.SourcePath);
            var copies = new List<Column>();
            foreach (var c in columns.Columns)
            {
                var copy = new Column { Name = c.Name, Type = c.Type, Stats = new ColumnStats() };
                copies.Add(copy);
                scored[c.Name] = copy;
            }
            ColumnAnalyzer.Correlate(table, copies, target);
        }

        /// <summary>計算した相関を列一覧の列に書く。</summary>
        public void CommitUpdatedScore(ColumnList columns)
        {
            foreach (var c in columns.Columns)
            {
                if (scored.TryGetValue(c.Name, out var s))
                {
                    c.Stats = c.Stats ?? new ColumnStats();
                    c.Stats.CorrelationCoef = s.Stats.CorrelationCoef;
                    c.Stats.CorrelationScore = s.Stats.CorrelationScore;
                }
            }
        }
    }
}
