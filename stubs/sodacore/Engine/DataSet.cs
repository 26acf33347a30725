// Stand-in for the native SodaCore engine: a data set (a table with its columns) and a column list.
using System.Collections.Generic;
using System.Linq;

namespace sodacore.Engine
{
    /// <summary>列のリスト。読み込んだファイルのパスを覚えている。</summary>
    public class ColumnList
    {
        public ColumnList(IEnumerable<Column> columns, string sourcePath = null)
        {
            Columns = columns.ToList();
            SourcePath = sourcePath;
        }

        public List<Column> Columns { get; }

        public string SourcePath { get; set; }

        public Column ByName(string name) => Columns.FirstOrDefault(c => c.Name == name);

        public Column ById(int id) => Columns.FirstOrDefault(c => c.Id == id);
    }

    /// <summary>データセット: 表と、その列の型・統計。</summary>
    public class DataSet
    {
        public DataSet(Table table)
        {
            Table = table;
            Columns = ColumnAnalyzer.Analyze(table);
        }

        public DataSet(Table table, List<Column> columns)
        {
            Table = table;
            Columns = columns;
        }

        public Table Table { get; }

        public List<Column> Columns { get; }

        public string Name => Table.Name;

        public string Path => Table.Path;

        public static DataSet Load(string path) => new DataSet(Table.Read(path));

        /// <summary>ファイルに書き出す。</summary>
        public void Export(string path, FileFormat format)
        {
            Table.Write(path, format == FileFormat.Unknown ? FileFormat.Csv : format);
        }
    }
}
