// Stand-in for the native SodaCore engine: setting up the training-data combine (the data files and join keys the training wizard gives the joiner).
using System.Linq;

namespace sodacore.Engine
{
    /// <summary>学習データの結合の設定: 表 (元データを縦につなぐ) と、表 0 との横結合のキー。</summary>
    public static class TrainingCombine
    {
        /// <summary>
        /// データファイルを表 tableIndex に加える。tableIndex が表の数なら新しい表を作る (横結合)、既存の表なら行を足す (縦結合)。
        /// 縦結合では列名が同じでなければならない。
        /// </summary>
        public static int AddSourceDataSet(DataSetJoiner joiner, int tableIndex, string tableName, string dataPath)
        {
            var info = joiner.Info;
            if (tableIndex < 0 || tableIndex > info.SourceTables.Count)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "No such table: " + tableIndex);
            }
            var ds = DataSet.Load(dataPath);
            if (tableIndex == info.SourceTables.Count)
            {
                var st = new SourceTable(string.IsNullOrEmpty(tableName) ? ds.Name : tableName);
                st.DataSets.Add(ds);
                info.SourceTables.Add(st);
                var jt = new JoinTable { Name = st.Name };
                jt.Columns.AddRange(ds.Columns);
                info.Tables.Add(jt);
                info.SourceColumns.AddRange(ds.Columns.Select(c => new SourceColumn { ColumnName = c.Name, TableIndex = tableIndex }));
                return tableIndex;
            }
            var first = info.SourceTables[tableIndex].DataSets[0];
            if (!first.Table.ColumnNames.SequenceEqual(ds.Table.ColumnNames))
            {
                var msg = "The columns of the data file differ from the table: " + dataPath;
                throw new EngineException(ResultCodes.E_COLUMN_NOT_FOUND, msg, new ErrorInfo(ResultCodes.E_COLUMN_NOT_FOUND, msg).With("ColumnName", ds.Table.ColumnNames.Except(first.Table.ColumnNames).FirstOrDefault() ?? string.Empty));
            }
            info.SourceTables[tableIndex].DataSets.Add(ds);
            return tableIndex;
        }

        /// <summary>表 0 (とそれまでに結合したもの) の leftKey 列と、表 rightTableIndex の rightKey 列で横結合する。</summary>
        public static void AddTableRelation(DataSetJoiner joiner, int rightTableIndex, string leftKey, string rightKey)
        {
            var info = joiner.Info;
            if (rightTableIndex <= 0 || rightTableIndex >= info.SourceTables.Count)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "No such table: " + rightTableIndex);
            }
            int l = info.SourceTables[0].DataSets[0].Table.IndexOf(leftKey);
            int r = info.SourceTables[rightTableIndex].DataSets[0].Table.IndexOf(rightKey);
            if (l < 0 || r < 0)
            {
                var name = l < 0 ? leftKey : rightKey;
                var msg = "The key column is not in the data file: " + name;
                throw new EngineException(ResultCodes.E_COLUMN_NOT_FOUND, msg, new ErrorInfo(ResultCodes.E_COLUMN_NOT_FOUND, msg).With("ColumnName", name ?? string.Empty));
            }
            var rel = new TableRelation { RightTableIndex = rightTableIndex };
            rel.LeftKeyColumnIndexes.Add(l);
            rel.RightKeyColumnIndexes.Add(r);
            info.Relations.Add(rel);
        }
    }
}
