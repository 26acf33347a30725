// Stand-in for the native SodaCore engine: estimation of the processing time of learning and prediction steps,
// from the size of the input (rows x columns), and the data-set muxer of model updates (new data with the old
// model's data, split into training and evaluation by the chosen policy).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace sodacore.Engine
{
    /// <summary>処理時間の見積もり。子の処理のキーは GUI と同じ (0 統計, 1 学習, 2 評価, 3 分析, 4 アドバイス, 5 予測, 6 理由つき予測, 8 結合)。</summary>
    public class ProcTimeEstimation
    {
        /// <summary>1 セル (行 × 列) あたりの見積もり (ミリ秒)。</summary>
        public const double MillisecPerCell = 0.01;

        public string TrainPath { get; set; }

        public string EvalPath { get; set; }

        public ColumnList Columns { get; set; }

        public DataSetMuxer Muxer { get; set; }

        public DataSetJoiner Joiner { get; set; }

        public int ModelType { get; set; }

        public LearningConfig Config { get; set; }

        public int ForecastFrom { get; set; }

        public int ForecastTo { get; set; }

        /// <summary>ファイルの行数と列数 (読めなければ 0)。</summary>
        public static void Size(string path, out long rows, out long cols)
        {
            rows = 0;
            cols = 0;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return;
            }
            var t = Table.Read(path);
            rows = t.RowCount;
            cols = t.ColumnCount;
        }

        private static long Ms(double cells) => Math.Max(1, (long)Math.Ceiling(cells * MillisecPerCell));

        public ProcessInfo Estimate()
        {
            long rows, cols, erows, ecols;
            var train = TrainPath ?? Muxer?.NewDataPath ?? Joiner?.FirstDataPath;
            Size(train, out rows, out cols);
            Size(EvalPath, out erows, out ecols);
            if (erows == 0)
            {
                erows = (long)Math.Ceiling(rows * (1 - Project.TrainRatio));
            }
            int folds = Config != null && Config.IsDoCV ? Config.KFold : 1;
            int horizons = Math.Max(1, ForecastTo - ForecastFrom + 1);
            var pi = new ProcessInfo();
            pi.Child(0).EstimatedProcessTime = Ms(rows * cols);
            pi.Child(1).EstimatedProcessTime = Ms(rows * cols * folds * (ModelType == (int)ModelKind.MultiClassify ? 3 : 1) * (ModelType == (int)ModelKind.TimeRegression ? horizons : 1) * 10);
            pi.Child(2).EstimatedProcessTime = Ms(erows * cols);
            pi.Child(3).EstimatedProcessTime = Ms(erows * cols * 2);
            pi.Child(4).EstimatedProcessTime = Ms((rows + erows) * cols);
            if (Joiner != null)
            {
                pi.Child(8).EstimatedProcessTime = Ms(rows * cols * 2);
            }
            pi.EstimatedProcessTime = pi.Children.Values.Sum(c => c.EstimatedProcessTime);
            pi.Status = 2;
            return pi;
        }

        /// <summary>予測の見積もり: 5 予測, withReason なら 6 理由つき予測も。</summary>
        public static ProcessInfo EstimatePrediction(LearningModel model, bool withReason, string path)
        {
            long rows, cols;
            Size(path, out rows, out cols);
            double width = model?.Features.Count ?? cols;
            var pi = new ProcessInfo();
            pi.Child(5).EstimatedProcessTime = Ms(rows * width);
            if (withReason)
            {
                pi.Child(6).EstimatedProcessTime = Ms(rows * width * 2);
            }
            pi.EstimatedProcessTime = pi.Children.Values.Sum(c => c.EstimatedProcessTime);
            pi.Status = 2;
            return pi;
        }
    }

    /// <summary>
    /// モデル更新のデータの組み立て: 新しいデータ (SimpleMux なら古い学習データも足す) を、方針に従って学習用と評価用に分ける。
    /// 方針 (DataProcPolicyIDs): 1 評価データを指定, 2 割合で無作為に, 3 列の値がしきい値以上の行を評価に。
    /// </summary>
    public class DataSetMuxer
    {
        public const int SimpleMux = 0;
        public const int KeptLearnedModelMux = 1;

        public string NewDataPath { get; private set; }

        public string OldDataPath { get; private set; }

        public LearningModel OldModel { get; private set; }

        public int Strategy { get; private set; }

        public ColumnList Selected { get; set; }

        public Column Target { get; set; }

        public PropertySet Properties { get; set; } = new PropertySet();

        public DataSet Source { get; private set; }

        public DataSet Train { get; private set; }

        public DataSet Eval { get; private set; }

        /// <summary>最後の組み立てが失敗したときのエラー情報 (成功なら null)。</summary>
        public ErrorInfo BuildError { get; private set; }

        public void Initialize(string newDataPath, string oldDataPath, LearningModel oldModel, int strategy)
        {
            NewDataPath = newDataPath;
            OldDataPath = oldDataPath;
            OldModel = oldModel;
            Strategy = strategy;
            Source = Combine();
        }

        /// <summary>新しいデータに、SimpleMux なら古いデータの行を足す (列は新しいデータの列)。</summary>
        private DataSet Combine()
        {
            var t = Table.Read(NewDataPath);
            if (Strategy == SimpleMux && !string.IsNullOrEmpty(OldDataPath) && File.Exists(OldDataPath))
            {
                var old = Table.Read(OldDataPath);
                var map = t.ColumnNames.Select(old.IndexOf).ToArray();
                foreach (var r in old.Rows)
                {
                    t.Rows.Add(map.Select(i => i >= 0 ? r[i] : string.Empty).ToArray());
                }
            }
            return new DataSet(t);
        }

        private object Prop(string key)
        {
            object v;
            return Properties.Values.TryGetValue(key, out v) ? v : null;
        }

        /// <summary>組み立ての失敗を記録して、その例外を返す。</summary>
        private EngineException Fail(int code, string message)
        {
            var e = new EngineException(code, message);
            BuildError = e.Info;
            return e;
        }

        public void Build(int limit)
        {
            Train = null;
            Eval = null;
            BuildError = null;
            if (Source == null)
            {
                throw Fail(ResultCodes.E_INVALIDSTATE, "The muxer is not initialized.");
            }
            var table = Source.Table;
            var cols = Selected != null ? Selected.Columns.Select(c => c.Name).Where(n => table.IndexOf(n) >= 0).ToList() : table.ColumnNames.ToList();
            if (Target != null && !cols.Contains(Target.Name) && table.IndexOf(Target.Name) >= 0)
            {
                cols.Add(Target.Name);
            }
            var idx = cols.Select(table.IndexOf).ToList();
            var rows = limit > 0 ? table.Rows.Take(limit).ToList() : table.Rows;
            var policy = Convert.ToInt32(Prop("DataProcessPolicyID") ?? 2);
            var train = new Table(cols) { Name = table.Name };
            var eval = new Table(cols) { Name = table.Name };
            if (policy == 1 && Prop("NewEvalDataPath") is string evalPath)
            {
                var e = Table.Read(evalPath);
                var map = cols.Select(e.IndexOf).ToArray();
                eval.Rows.AddRange(e.Rows.Select(r => map.Select(i => i >= 0 ? r[i] : string.Empty).ToArray()));
                train.Rows.AddRange(rows.Select(r => idx.Select(i => r[i]).ToArray()));
            }
            else if (policy == 3 && Prop("ValueJudgingColumnName") is string judge && table.IndexOf(judge) >= 0)
            {
                int ji = table.IndexOf(judge);
                double threshold = Convert.ToDouble(Prop("ValueJudgingThreshold") ?? 0.0, System.Globalization.CultureInfo.InvariantCulture);
                var spec = new FeatureSpec { Type = (int)ColumnType.DateTime };
                foreach (var r in rows)
                {
                    double v;
                    if (!ColumnAnalyzer.TryNumber(r[ji], out v))
                    {
                        v = spec.Raw(r[ji]);
                    }
                    (!double.IsNaN(v) && v >= threshold ? eval : train).Rows.Add(idx.Select(i => r[i]).ToArray());
                }
                if (train.RowCount == 0)
                {
                    throw Fail(ResultCodes.E_MUX_AUTOPICK_NO_TRAIN_DATA, "No rows are left for training before the evaluation range of " + judge + ".");
                }
                if (eval.RowCount == 0)
                {
                    throw Fail(ResultCodes.E_MUX_AUTOPICK_NO_EVAL_DATA, "No rows are in the evaluation range of " + judge + ".");
                }
            }
            else
            {
                int n = rows.Count;
                int nTrain = Math.Min(n - 1, Math.Max(1, (int)Math.Round(n * Project.TrainRatio)));
                var order = Enumerable.Range(0, n).OrderBy(i => (i * 7919L) % Math.Max(1, n)).ThenBy(i => i).ToList();
                for (int k = 0; k < n; k++)
                {
                    (k < nTrain ? train : eval).Rows.Add(idx.Select(i => rows[order[k]][i]).ToArray());
                }
            }
            if (train.RowCount == 0)
            {
                throw Fail(ResultCodes.E_INSUFFICIENTDATA, "No rows are left for training.");
            }
            Train = new DataSet(train);
            Eval = new DataSet(eval, ColumnAnalyzer.Analyze(eval.RowCount > 0 ? eval : train));
        }

        /// <summary>予測用: 新旧モデルが使う列をそろえた入力データ。</summary>
        public static DataSet ForPrediction(string path, LearningModel model, LearningModel oldModel, int limit)
        {
            var t = Table.Read(path);
            var names = new List<string>();
            foreach (var f in (model?.Features ?? new List<FeatureSpec>()).Concat(oldModel?.Features ?? new List<FeatureSpec>()))
            {
                if (!names.Contains(f.Name))
                {
                    names.Add(f.Name);
                }
            }
            names.AddRange(t.ColumnNames.Where(n => !names.Contains(n)));
            var idx = names.Select(t.IndexOf).ToArray();
            var missing = names.Where((n, i) => idx[i] < 0).ToList();
            if (missing.Count > 0)
            {
                var msg = "Columns used by the models are not in the data file: " + string.Join(", ", missing);
                throw new EngineException(ResultCodes.E_COLUMN_NOT_FOUND, msg, new ErrorInfo(ResultCodes.E_COLUMN_NOT_FOUND, msg).With("ColumnName", string.Join(", ", missing)));
            }
            var r = t.Select(idx);
            if (limit > 0 && r.RowCount > limit)
            {
                r.Rows.RemoveRange(limit, r.RowCount - limit);
            }
            return new DataSet(r);
        }
    }

    /// <summary>予測データの組み立て (モデル更新の予測)。</summary>
    public class DataSetPredictMuxer
    {
        public string Path { get; set; }

        public LearningModel Model { get; set; }

        public LearningModel OldModel { get; set; }

        public DataSet Result { get; set; }
    }
}

namespace sodacore.Engine
{
    /// <summary>
    /// データの結合 (学習): 組み立て方 (ConcatInfo) の表ごとに元データを縦につなぎ、最初の表に関係 (キー列) で左結合する。
    /// 結果は学習用 8 割・評価用 2 割。
    /// </summary>
    public class DataSetJoiner
    {
        public ConcatInfo Info { get; set; } = new ConcatInfo();

        public DataSet Joined { get; private set; }

        /// <summary>結合したものを学習用と評価用に分けるか (予測用の結合では分けない)。</summary>
        public bool Split { get; set; } = true;

        public DataSet Train { get; private set; }

        public DataSet Eval { get; private set; }

        public string FirstDataPath => Info.SourceTables.SelectMany(t => t.DataSets).Select(d => d.Path).FirstOrDefault();

        /// <summary>結合に渡された学習設定。</summary>
        public LearningConfig Config { get; set; }

        /// <summary>
        /// 結合したデータの学習に使う列: 最初の表の列は学習設定の列のうち学習に使えるもの (値が 1 種類しかない列や ID のような列は除く)、
        /// 横結合した表の列はすべて。
        /// </summary>
        public List<Column> TrainColumns()
        {
            var baseNames = new HashSet<string>(Info.Tables.Count > 0 ? Info.Tables[0].Columns.Select(c => c.Name) : Enumerable.Empty<string>());
            Column target;
            ColumnList used, discriminated;
            new Project().DiscriminateColumns(Config?.Columns ?? new ColumnList(Train.Columns), null, out target, out used, out discriminated);
            return Train.Columns.Where(c => !baseNames.Contains(c.Name) || used.ByName(c.Name) != null).ToList();
        }

        /// <summary>表 i の元データを縦につないだもの。</summary>
        private Table Stack(int i)
        {
            var st = Info.SourceTables[i];
            if (st.DataSets.Count == 0)
            {
                throw new EngineException(ResultCodes.E_INVALIDSTATE, "The table has no data set: " + st.Name);
            }
            var first = st.DataSets[0].Table;
            var t = new Table(first.ColumnNames) { Name = st.Name };
            foreach (var ds in st.DataSets)
            {
                var map = t.ColumnNames.Select(ds.Table.IndexOf).ToArray();
                t.Rows.AddRange(ds.Table.Rows.Select(r => map.Select(k => k >= 0 ? r[k] : string.Empty).ToArray()));
            }
            return t;
        }

        public void Build(System.Threading.CancellationToken token)
        {
            if (Info.SourceTables.Count == 0)
            {
                throw new EngineException(ResultCodes.E_INVALIDSTATE, "No data sets are set for joining.");
            }
            var left = Stack(0);
            foreach (var rel in Info.Relations)
            {
                token.ThrowIfCancellationRequested();
                var right = Stack(rel.RightTableIndex);
                var lk = rel.LeftKeyColumnIndexes.Select(k => (int)k).ToList();
                var rk = rel.RightKeyColumnIndexes.Select(k => (int)k).ToList();
                var extra = Enumerable.Range(0, right.ColumnCount).Where(c => !rk.Contains(c)).ToList();
                var index = new Dictionary<string, string[]>();
                foreach (var r in right.Rows)
                {
                    var key = string.Join("\u0001", rk.Select(k => r[k]));
                    if (!index.ContainsKey(key))
                    {
                        index[key] = r;
                    }
                }
                var names = left.ColumnNames.Concat(extra.Select(c => left.IndexOf(right.ColumnNames[c]) >= 0 ? right.Name + "." + right.ColumnNames[c] : right.ColumnNames[c]));
                var joined = new Table(names) { Name = left.Name };
                foreach (var r in left.Rows)
                {
                    string[] m;
                    index.TryGetValue(string.Join("\u0001", lk.Select(k => r[k])), out m);
                    joined.Rows.Add(r.Concat(extra.Select(c => m != null ? m[c] : string.Empty)).ToArray());
                }
                left = joined;
            }
            Joined = new DataSet(left);
            if (!Split)
            {
                return;
            }
            int n = left.RowCount;
            int nTrain = n < 2 ? n : Math.Min(n - 1, Math.Max(1, (int)Math.Round(n * Project.TrainRatio)));
            var train = new Table(left.ColumnNames) { Name = left.Name };
            var eval = new Table(left.ColumnNames) { Name = left.Name };
            train.Rows.AddRange(left.Rows.Take(nTrain));
            eval.Rows.AddRange(left.Rows.Skip(nTrain));
            Train = new DataSet(train);
            Eval = new DataSet(eval, ColumnAnalyzer.Analyze(eval.RowCount > 0 ? eval : train));
        }
    }
}

namespace sodacore.Engine
{
    /// <summary>
    /// データの結合 (予測): 学習のときの組み立て方と同じ表と関係に、予測するデータセットを入れて結合する。
    /// 表 0 は予測するデータ (目的変数の列は要らない)。
    /// </summary>
    public class DataSetPredictJoiner
    {
        public ConcatInfo Info { get; private set; } = new ConcatInfo();

        public DataSet Output { get; private set; }

        public string TargetName { get; set; }

        public void Initialize(ConcatInfo learned)
        {
            var ci = new ConcatInfo();
            for (int i = 0; i < learned.Tables.Count; i++)
            {
                ci.Tables.Add(learned.Tables[i]);
                ci.SourceTables.Add(new SourceTable(learned.Tables[i].Name));
            }
            ci.Relations.AddRange(learned.Relations);
            ci.SourceColumns.AddRange(learned.SourceColumns);
            Info = ci;
        }

        private void RequireTable(int i)
        {
            if (i < 0 || i >= Info.SourceTables.Count)
            {
                throw new EngineException(ResultCodes.E_OUTOFRANGE, "No such table: " + i);
            }
        }

        public SourceTable Table(int i)
        {
            RequireTable(i);
            return Info.SourceTables[i];
        }

        /// <summary>データセットが表 i の列 (表 0 では目的変数を除く) をすべて持つか。</summary>
        public bool IsCompatible(int i, DataSet ds)
        {
            RequireTable(i);
            return Info.Tables[i].Columns.Where(c => !(i == 0 && c.Usage == 1)).All(c => ds.Table.IndexOf(c.Name) >= 0);
        }

        public List<long> CompatibleTables(DataSet ds) =>
            Enumerable.Range(0, Info.SourceTables.Count).Where(i => IsCompatible(i, ds)).Select(i => (long)i).ToList();

        public void Add(int i, DataSet ds)
        {
            RequireTable(i);
            if (!IsCompatible(i, ds))
            {
                var msg = "The data set does not have the columns of the table: " + Info.Tables[i].Name;
                throw new EngineException(ResultCodes.E_DIFFERENT_COLUMN_COUNT, msg, new ErrorInfo(ResultCodes.E_DIFFERENT_COLUMN_COUNT, msg).With("ErrorPath", ds.Path ?? string.Empty));
            }
            Info.SourceTables[i].DataSets.Add(ds);
        }

        public void Remove(int i, DataSet ds)
        {
            RequireTable(i);
            Info.SourceTables[i].DataSets.Remove(ds);
        }

        /// <summary>結合する。limit が正なら表 0 の先頭のその行数だけ。</summary>
        public void Build(int limit, System.Threading.CancellationToken token)
        {
            var ci = Info;
            if (limit > 0 && ci.SourceTables.Count > 0 && ci.SourceTables[0].DataSets.Count > 0)
            {
                ci = new ConcatInfo();
                ci.Tables.AddRange(Info.Tables);
                ci.Relations.AddRange(Info.Relations);
                for (int i = 0; i < Info.SourceTables.Count; i++)
                {
                    var st = new SourceTable(Info.SourceTables[i].Name);
                    foreach (var ds in Info.SourceTables[i].DataSets)
                    {
                        var t = new Table(ds.Table.ColumnNames) { Name = ds.Table.Name, Path = ds.Table.Path };
                        t.Rows.AddRange(i == 0 ? ds.Table.Rows.Take(limit) : ds.Table.Rows);
                        st.DataSets.Add(new DataSet(t, ds.Columns));
                    }
                    ci.SourceTables.Add(st);
                }
            }
            var j = new DataSetJoiner { Info = ci, Split = false };
            j.Build(token);
            Output = j.Joined;
        }
    }
}
