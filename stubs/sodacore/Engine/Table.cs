// Stand-in for the native SodaCore engine: a data set held as a table of strings, read from and written to
// CSV/TSV files (header row, UTF-8). The engine objects of the data-set, learning and prediction areas share it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace sodacore.Engine
{
    /// <summary>ファイル形式 (FileOutputFormatIDs と同じ値)。</summary>
    public enum FileFormat
    {
        Unknown = 0,
        Csv = 1,
        Tsv = 2
    }

    /// <summary>ヘッダー行つきの表。値はすべて文字列で持つ (欠損は空文字列)。</summary>
    public class Table
    {
        public Table(IEnumerable<string> columnNames)
        {
            ColumnNames = columnNames.ToList();
        }

        public string Name { get; set; } = string.Empty;

        /// <summary>読み込んだファイルのパス (なければ null)。</summary>
        public string Path { get; set; }

        public List<string> ColumnNames { get; }

        public List<string[]> Rows { get; } = new List<string[]>();

        public int ColumnCount => ColumnNames.Count;

        public int RowCount => Rows.Count;

        public int IndexOf(string columnName) => ColumnNames.IndexOf(columnName);

        /// <summary>列の値をすべて取り出す。</summary>
        public List<string> ColumnValues(int index) => Rows.Select(r => r[index]).ToList();

        /// <summary>拡張子からファイル形式を決める (.tsv は TSV、.csv と .txt と拡張子のないものは CSV)。</summary>
        public static FileFormat FormatOf(string path)
        {
            switch ((System.IO.Path.GetExtension(path) ?? string.Empty).ToLowerInvariant())
            {
            case ".csv":
            case ".txt":
            case "":
                return FileFormat.Csv;
            case ".tsv":
                return FileFormat.Tsv;
            default:
                return FileFormat.Unknown;
            }
        }

        /// <summary>ファイルの有無・形式・文字コードを確かめる。だめなら EngineException。</summary>
        public static byte[] ReadBytes(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                throw new EngineException(ResultCodes.E_STREAM_OPEN_FAILED, "The data file does not exist: " + path,
                    new ErrorInfo(ResultCodes.E_STREAM_OPEN_FAILED, "The data file does not exist: " + path).With("ErrorPath", path ?? string.Empty));
            }
            if (FormatOf(path) == FileFormat.Unknown)
            {
                throw new EngineException(ResultCodes.E_UNSUPPORTED_FILETYPE, "The data file is not CSV or TSV: " + path,
                    new ErrorInfo(ResultCodes.E_UNSUPPORTED_FILETYPE, "The data file is not CSV or TSV: " + path).With("ErrorPath", path));
            }
            try
            {
                return File.ReadAllBytes(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new EngineException(ResultCodes.E_IO_ERROR, e.Message,
                    new ErrorInfo(ResultCodes.E_IO_ERROR, e.Message).With("ErrorPath", path));
            }
        }

        /// <summary>UTF-8 (BOM の有無は問わない) として文字列にする。UTF-8 でなければ E_UNSUPPORTED_CHARSET。</summary>
        public static string DecodeUtf8(byte[] bytes, string path)
        {
            try
            {
                var text = new UTF8Encoding(false, true).GetString(bytes);
                return text.Length > 0 && text[0] == '\uFEFF' ? text.Substring(1) : text;
            }
            catch (DecoderFallbackException)
            {
                throw new EngineException(ResultCodes.E_UNSUPPORTED_CHARSET, "The data file is not UTF-8: " + path,
                    new ErrorInfo(ResultCodes.E_UNSUPPORTED_CHARSET, "The data file is not UTF-8: " + path).With("ErrorPath", path));
            }
        }

        /// <summary>CSV/TSV ファイルを読む。readLimit が 0 以上ならその行数まで。</summary>
        public static Table Read(string path, int readLimit = -1)
        {
            var text = DecodeUtf8(ReadBytes(path), path);
            char sep = FormatOf(path) == FileFormat.Tsv ? '\t' : ',';
            var records = Parse(text, sep, readLimit < 0 ? -1 : readLimit + 1);
            if (records.Count == 0 || records[0].All(string.IsNullOrWhiteSpace))
            {
                throw new EngineException(ResultCodes.E_EMPTY_DATA, "The data file has no data: " + path,
                    new ErrorInfo(ResultCodes.E_EMPTY_DATA, "The data file has no data: " + path).With("ErrorPath", path));
            }
            var header = records[0].Select(h => h.Trim()).ToList();
            var dup = header.GroupBy(h => h).Where(g => g.Count() > 1).Select(g => g.Key).ToList();
            if (dup.Count > 0)
            {
                var msg = "The data file has duplicate column names: " + string.Join(", ", dup);
                throw new EngineException(ResultCodes.E_DUPLICATE_COLUMN_NAME, msg,
                    new ErrorInfo(ResultCodes.E_DUPLICATE_COLUMN_NAME, msg).With("ColumnName", string.Join(", ", dup)).With("ErrorPath", path));
            }
            var table = new Table(header) { Path = path, Name = System.IO.Path.GetFileNameWithoutExtension(path) };
            for (int i = 1; i < records.Count; i++)
            {
                var r = records[i];
                if (r.Count == 1 && r[0].Length == 0)
                {
                    continue; // 空行
                }
                if (r.Count > header.Count)
                {
                    var msg = $"Row {i + 1} has {r.Count} columns, the header has {header.Count}.";
                    throw new EngineException(ResultCodes.E_DIFFERENT_COLUMN_COUNT, msg,
                        new ErrorInfo(ResultCodes.E_DIFFERENT_COLUMN_COUNT, msg).With("RowNo", i + 1)
                            .With("ColumnCount", r.Count).With("HeaderColumnCount", header.Count));
                }
                var row = new string[header.Count];
                for (int c = 0; c < row.Length; c++)
                {
                    row[c] = c < r.Count ? r[c] : string.Empty;
                }
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>RFC 4180 の引用符つき区切りテキストを行ごとのフィールドにする。</summary>
        public static List<List<string>> Parse(string text, char sep, int maxRecords)
        {
            var records = new List<List<string>>();
            var fields = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            int i = 0;
            while (i < text.Length)
            {
                char ch = text[i];
                if (quoted)
                {
                    if (ch == '"')
                    {
                        if (i + 1 < text.Length && text[i + 1] == '"')
                        {
                            sb.Append('"');
                            i++;
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        sb.Append(ch);
                    }
                }
                else if (ch == '"' && sb.Length == 0)
                {
                    quoted = true;
                }
                else if (ch == sep)
                {
                    fields.Add(sb.ToString());
                    sb.Clear();
                }
                else if (ch == '\r' || ch == '\n')
                {
                    if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }
                    fields.Add(sb.ToString());
                    sb.Clear();
                    records.Add(fields);
                    fields = new List<string>();
                    if (maxRecords >= 0 && records.Count >= maxRecords)
                    {
                        return records;
                    }
                }
                else
                {
                    sb.Append(ch);
                }
                i++;
            }
            if (sb.Length > 0 || fields.Count > 0)
            {
                fields.Add(sb.ToString());
                records.Add(fields);
            }
            return records;
        }

        /// <summary>CSV/TSV (UTF-8, BOM つき) で書き出す。</summary>
        public void Write(string path, FileFormat format)
        {
            char sep = format == FileFormat.Tsv ? '\t' : ',';
            try
            {
                var dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
                Directory.CreateDirectory(dir);
                using (var w = new StreamWriter(path, false, new UTF8Encoding(true)))
                {
                    w.Write(string.Join(sep.ToString(), ColumnNames.Select(v => Quote(v, sep))));
                    w.Write("\r\n");
                    foreach (var r in Rows)
                    {
                        w.Write(string.Join(sep.ToString(), r.Select(v => Quote(v, sep))));
                        w.Write("\r\n");
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new EngineException(ResultCodes.E_IO_ERROR, e.Message,
                    new ErrorInfo(ResultCodes.E_IO_ERROR, e.Message).With("ErrorPath", path));
            }
        }

        private static string Quote(string v, char sep)
        {
            v = v ?? string.Empty;
            if (v.IndexOf(sep) >= 0 || v.IndexOf('"') >= 0 || v.IndexOf('\n') >= 0 || v.IndexOf('\r') >= 0)
            {
                return "\"" + v.Replace("\"", "\"\"") + "\"";
            }
            return v;
        }

        /// <summary>指定の列だけの新しい表。</summary>
        public Table Select(IList<int> columns)
        {
            var t = new Table(columns.Select(c => ColumnNames[c])) { Name = Name, Path = Path };
            foreach (var r in Rows)
            {
                t.Rows.Add(columns.Select(c => r[c]).ToArray());
            }
            return t;
        }
    }
}
