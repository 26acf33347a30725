// Stand-in for the native SodaCore engine (sodacore.dll): recomputing each column's relation to the prediction target
// (Pearson correlation of the encoded values, as ColumnAnalyzer.Correlate) from the column list's data file.
using System.Collections.Generic;
using System.Linq;

namespace sodacore.Engine
{
    /// <summary>予測対象との関連度の計算コンテキスト。Calculate で計算し、Commit で列の統計に反映する。</summary>
    public class CorrelationCalcContext
    {
        private readonly Dictionary<string, double> coefs = new Dictionary<string, double>();

        public void Calculate(Column target, ColumnList list)
        {
            if (string.IsNullOrEmpty(list.SourcePath))
            {
                throw new EngineException(ResultCodes.E_INVALIDSTATE, "The column list has no data file.");
            }
            var table = Table.Read(list.SourcePath);
            var work = list.Columns.Select(c =>
            {
                var w = c.Clone();
                w.Stats = new ColumnStats();
                return w;
            }).ToList();
            var t = target.Clone();
            ColumnAnalyzer.Correlate(table, work, t);
            coefs.Clear();
            foreach (var w in work)
            {
                coefs[w.Name] = w.Stats.CorrelationCoef;
            }
        }

        public void Commit(ColumnList list)
        {
            foreach (var c in list.Columns)
            {
                double r;
                if (c.Stats != null && coefs.TryGetValue(c.Name, out r))
                {
                    c.Stats.CorrelationCoef = r;
                    c.Stats.CorrelationScore = System.Math.Abs(r);
                }
            }
        }
    }
}
