// Stand-in for the native SodaCore engine: small engine objects (class factory, learning config, row scanner,
// notification listener, property set).
using System;
using System.Collections.Generic;
using System.Linq;

namespace sodacore.Engine
{
    /// <summary>クラス名からエンジンオブジェクトを作る (CreateSodaObject)。</summary>
    public class ClassFactory
    {
        public object Create(string className)
        {
            switch (className)
            {
            case "CoreString":
            case "PathString":
                return new StringValue(string.Empty);
            case "DataAnalyzerProject":
                return new Project();
            case "ColumnList":
                return new ColumnList(new Column[0]);
            case "RowScanner":
                return new RowScanner();
            case "NotificationListener":
                return new NotificationListener();
            case "LibraryInfo":
                return new LicenseStore();
            default:
                throw new EngineException(-2147483639, "Class not found: " + className);
            }
        }
    }

    /// <summary>学習設定。</summary>
    public class LearningConfig
    {
        /// <summary>自動で交差検証にするデータ件数の上限。</summary>
        public const long AutoCVRowLimit = 10000;

        public const int DefaultKFold = 5;

        public LearningConfig(int kFold, ColumnList columns)
        {
            RequestedKFold = kFold;
            Columns = columns;
        }

        /// <summary>-1 は必ず交差検証, 0 は自動, 1 は交差検証なし, 2 以上は分割数。</summary>
        public int RequestedKFold { get; set; }

        public ColumnList Columns { get; set; }

        public string ModelTimeZoneId { get; set; } = string.Empty;

        public long RowCount => Columns != null && Columns.Columns.Count > 0 && Columns.Columns[0].Stats != null ? Columns.Columns[0].Stats.TotalNum : 0;

        public bool IsDoCV => RequestedKFold < 0 || RequestedKFold >= 2 || (RequestedKFold == 0 && RowCount <= AutoCVRowLimit);

        public int KFold => !IsDoCV ? 1 : (RequestedKFold >= 2 ? RequestedKFold : DefaultKFold);
    }

    /// <summary>データファイルを先頭から 1 行ずつ読む。</summary>
    public class RowScanner
    {
        private Table table;
        private int next;
        private List<int> filter;
        private readonly Dictionary<string, string> masks = new Dictionary<string, string>();

        public int ReadLimit { get; set; } = -1;

        public bool Open(string path)
        {
            table = Table.Read(path);
            next = 0;
            return true;
        }

        /// <summary>読む列を名前のリストで絞る。</summary>
        public void SetColumnFilter(IEnumerable<string> names)
        {
            filter = names.Select(n => table.IndexOf(n)).Where(i => i >= 0).ToList();
        }

        /// <summary>その列の値を mask に置き換えて返す。</summary>
        public void RegisterMasking(string columnName, string mask)
        {
            masks[columnName] = mask;
        }

        private List<int> Columns => filter ?? Enumerable.Range(0, table.ColumnCount).ToList();

        public List<string> Header => Columns.Select(i => table.ColumnNames[i]).ToList();

        public int CurrentRowCount => next;

        /// <summary>次の行。終わり (または読み込み上限) なら null。</summary>
        public string[] NextRow()
        {
            if (table == null || next >= table.RowCount || (ReadLimit >= 0 && next >= ReadLimit))
            {
                return null;
            }
            var r = table.Rows[next++];
            return Columns.Select(i =>
            {
                string m;
                return masks.TryGetValue(table.ColumnNames[i], out m) ? m : r[i];
            }).ToArray();
        }
    }

    /// <summary>通知を受けて購読者に渡すリスナー。</summary>
    public class NotificationListener
    {
        /// <summary>購読する通知の種類 (0 ならすべて)。</summary>
        public int SubscribeFlags { get; set; }

        public event Action<Notification> Received;

        public void Post(Notification n)
        {
            if (SubscribeFlags == 0 || (SubscribeFlags & (1 << (int)n.Kind)) != 0) Received?.Invoke(n);
        }
    }

    /// <summary>名前つきの値の集まり。</summary>
    public class PropertySet
    {
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();
    }
}
