// Stand-in for the native SodaCore engine: the custom mode. Input files (format detection and time-line conversion,
// column types), the content builder that stacks processing steps over named data sets, a few processing plug-ins of
// its own (row filter, group aggregation, horizontal join on key columns) with their setting controls, and the
// horizontal join setting (main data, key relations, aggregation of a many-side file by key).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace sodacore.Engine
{
    /// <summary>処理中の名前つきデータセット。プレビュー用に作業フォルダへ書き出してある。</summary>
    public class NamedDataset
    {
        public NamedDataset(int id, string name, Table table, string workDir)
        {
            Id = id;
            Name = name;
            Table = table;
            Path = System.IO.Path.Combine(workDir, id + "_" + Guid.NewGuid().ToString("N") + ".csv");
            table.Write(Path, FileFormat.Csv);
        }

        public int Id { get; }

        public string Name { get; }

        public Table Table { get; }

        public string Path { get; }
    }

    /// <summary>カスタムモードの入力ファイル。</summary>
    public class InputFile
    {
        public InputFile(CustomModeManager manager) { Manager = manager; }

        public CustomModeManager Manager { get; }

        public string SourcePath { get; private set; }

        public Table Raw { get; private set; }

        public int Format { get; private set; }

        public Table Converted { get; private set; }

        public List<Column> Columns { get; private set; }

        private NamedDataset dataset;

        public void Initialize(string path)
        {
            SourcePath = path;
            Raw = Table.Read(path);
            Format = DetectFormat(Raw);
            Convert(Format);
        }

        /// <summary>
        /// 行列形式の時系列データか見分ける: 1 列目が日付で残りがすべて数値なら「系列名×日時」(列名が系列)、
        /// 2 列目以降の列名がすべて日付なら「日時×系列名」、ほかは通常。
        /// </summary>
        public static int DetectFormat(Table t)
        {
            if (t.ColumnCount < 3)
            {
                return InputFormats.Normal;
            }
            DateTime dt;
            string f;
            bool h;
            if (t.ColumnNames.Skip(1).All(n => ColumnAnalyzer.TryDate(n, out dt, out f, out h)))
            {
                return InputFormats.NamesInRowDatesInColumn;
            }
            var cols = ColumnAnalyzer.Analyze(t);
            if ((cols[0].Type == ColumnType.Date || cols[0].Type == ColumnType.DateTime)
                && cols.Skip(1).All(c => c.Type == ColumnType.Integer || c.Type == ColumnType.Real))
            {
                return InputFormats.NamesInColumnDatesInRow;
            }
            return InputFormats.Normal;
        }

        public void Convert(int format)
        {
            if (format < InputFormats.Normal || format > InputFormats.NamesInRowDatesInColumn)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "Unknown input format: " + format);
            }
            Converted = ProcessRunner.Convert(Raw, format);
            Converted.Name = Raw.Name;
            Format = format;
            Columns = ColumnAnalyzer.Analyze(Converted);
            Columns.ForEach(c => c.Type = ColumnAnalyzer.ContentType(c.Type));
            dataset = null;
        }

        /// <summary>列の型を変える。整数を指定した列が実数なら実数のまま。値が合わなければ E_TYPE_MISMATCH。</summary>
        public void SetColumnType(int index, int type)
        {
            if (index < 0 || index >= Columns.Count)
            {
                throw new EngineException(ResultCodes.E_OUTOFRANGE, "The column index is out of range.");
            }
            var c = Columns[index];
            var t = (ColumnType)type;
            if (t == ColumnType.Integer && c.InferredType == ColumnType.Real)
            {
                t = ColumnType.Real;
            }
            if (!c.IsCompatible(t))
            {
                throw new EngineException(ResultCodes.E_TYPE_MISMATCH, $"The column '{c.Name}' cannot be of type {t}.");
            }
            c.Type = t;
            c.Stats = ColumnAnalyzer.Compute(Converted.ColumnValues(index), t);
        }

        public NamedDataset Dataset => dataset ?? (dataset = Manager.NewDataset(Converted.Name, Converted));

        public InputFileSpec ToSpec() => new InputFileSpec
        {
            Name = Converted.Name, Format = Format, Columns = Columns.Select(c => c.Name).ToList(), Types = Columns.Select(c => (int)c.Type).ToList(),
        };
    }

    /// <summary>処理プラグイン。設定のコントロールを作り、その値から処理の段を作る。</summary>
    public abstract class ProcessPlugin
    {
        public string Name { get; protected set; }

        public string Title { get; protected set; }

        public string Description { get; protected set; }

        public string CategoryName { get; protected set; }

        public string CategoryTitle { get; protected set; }

        public virtual bool IsHorizontalJoin => false;

        public abstract PluginControl CreateControls(Table input, List<string> selectedColumns);

        public abstract ProcessStep MakeStep(ParamSetting setting);

        /// <summary>保存した段の値を設定のコントロールに戻す (コンテンツの写し)。</summary>
        public abstract void Restore(ParamSetting setting, ProcessStep step);

        /// <summary>利用者に見せるメッセージつきのプラグインのエラー (SODA_E_PLUGIN_DISPLAY_MESSAGE)。</summary>
        public static EngineException Error(string message) => new EngineException(-2147483407, message,
            new ErrorInfo(-2147483407, message).With("PluginDisplayMessage", message));

        protected static PluginControl Combo(string title, IEnumerable<string> items, int selected)
        {
            var c = new PluginControl(PluginControlKind.ComboBox) { Title = title };
            c.Items.AddRange(items);
            c.SelectedIndex = selected;
            return c;
        }
    }

    /// <summary>条件に合う行を残す (または除く)。</summary>
    public class RowFilterPlugin : ProcessPlugin
    {
        public static readonly string[] Operators = { "=", "!=", ">", ">=", "<", "<=" };

        public RowFilterPlugin()
        {
            Name = "RowFilter";
            Title = "Filter rows";
            Description = "Keeps or removes the rows whose value in a column meets a condition.";
            CategoryName = "CatRow";
            CategoryTitle = "Rows";
        }

        public override PluginControl CreateControls(Table input, List<string> selectedColumns)
        {
            var root = new PluginControl(PluginControlKind.List);
            root.Children.Add(new PluginControl(PluginControlKind.TextBlock) { Title = Description, Text = Description });
            int sel = selectedColumns.Count > 0 ? input.IndexOf(selectedColumns[0]) : 0;
            root.Children.Add(Combo("Column", input.ColumnNames, sel));
            root.Children.Add(Combo("Condition", Operators, 0));
            root.Children.Add(new PluginControl(PluginControlKind.TextBox) { Title = "Value" });
            var radio = new PluginControl(PluginControlKind.RadioButton) { Title = "Matching rows" };
            radio.Items.AddRange(new[] { "Keep", "Remove" });
            radio.SelectedIndex = 0;
            root.Children.Add(radio);
            return root;
        }

        public override ProcessStep MakeStep(ParamSetting s)
        {
            var c = s.Root.Children;
            if (c[1].SelectedIndex < 0)
            {
                throw Error("Select the column to filter on.");
            }
            if (string.IsNullOrWhiteSpace(c[3].Text))
            {
                throw Error("Enter the value to compare with.");
            }
            return new ProcessStep
            {
                Kind = "Filter", Plugin = Name, Input = s.DatasetId, Columns = { c[1].Items[c[1].SelectedIndex] },
                Operator = Operators[Math.Max(0, c[2].SelectedIndex)], Value = c[3].Text.Trim(), Option = c[4].SelectedIndex,
                Title = Title, Description = Description,
            };
        }

        public override void Restore(ParamSetting s, ProcessStep step)
        {
            var c = s.Root.Children;
            c[1].SelectedIndex = c[1].Items.IndexOf(step.Columns[0]);
            c[2].SelectedIndex = Array.IndexOf(Operators, step.Operator);
            c[3].Text = step.Value;
            c[4].SelectedIndex = step.Option;
        }
    }

    /// <summary>キーの列ごとに行をまとめ、ほかの列を集計する。</summary>
    public class GroupAggregatePlugin : ProcessPlugin
    {
        public const string Drop = "Drop";

        public GroupAggregatePlugin()
        {
            Name = "GroupAggregate";
            Title = "Aggregate rows by key";
            Description = "Makes one row per key value; the other columns are aggregated.";
            CategoryName = "CatRow";
            CategoryTitle = "Rows";
        }

        public override PluginControl CreateControls(Table input, List<string> selectedColumns)
        {
            var root = new PluginControl(PluginControlKind.List);
            int sel = selectedColumns.Count > 0 ? input.IndexOf(selectedColumns[0]) : 0;
            root.Children.Add(Combo("Key column", input.ColumnNames, sel));
            var grid = new PluginGrid(2) { Title = "Aggregation" };
            foreach (var n in input.ColumnNames)
            {
                grid.Children.Add(new PluginControl(PluginControlKind.TextBlock) { Title = n, Text = n });
                var m = ProcessRunner.DefaultMethod(input, n);
                grid.Children.Add(Combo(n, AggregationMethods.Names.Concat(new[] { Drop }), Array.IndexOf(AggregationMethods.Names, m)));
            }
            root.Children.Add(grid);
            return root;
        }

        public override ProcessStep MakeStep(ParamSetting s)
        {
            var key = s.Root.Children[0];
            if (key.SelectedIndex < 0)
            {
                throw Error("Select the key column.");
            }
            var keyName = key.Items[key.SelectedIndex];
            var step = new ProcessStep { Kind = "GroupAggregate", Plugin = Name, Input = s.DatasetId, Keys = { keyName }, Title = Title, Description = Description };
            var grid = s.Root.Children[1].Children;
            for (int i = 0; i + 1 < grid.Count; i += 2)
            {
                var combo = grid[i + 1];
                var method = combo.SelectedIndex < 0 ? Drop : combo.Items[combo.SelectedIndex];
                if (grid[i].Text != keyName && method != Drop)
                {
                    step.Methods.Add(grid[i].Text + "=" + method);
                }
            }
            return step;
        }

        public override void Restore(ParamSetting s, ProcessStep step)
        {
            var key = s.Root.Children[0];
            key.SelectedIndex = key.Items.IndexOf(step.Keys[0]);
            var methods = step.Methods.ToDictionary(m => m.Substring(0, m.LastIndexOf('=')), m => m.Substring(m.LastIndexOf('=') + 1));
            var grid = s.Root.Children[1].Children;
            for (int i = 0; i + 1 < grid.Count; i += 2)
            {
                string m;
                grid[i + 1].SelectedIndex = grid[i + 1].Items.IndexOf(methods.TryGetValue(grid[i].Text, out m) ? m : Drop);
            }
        }
    }

    /// <summary>表の形に並べるコントロール (子は行ごとに ColumnCount 個ずつ)。</summary>
    public class PluginGrid : PluginControl
    {
        public PluginGrid(int columnCount) : base(PluginControlKind.Grid) { ColumnCount = columnCount; }

        public int ColumnCount { get; }
    }

    /// <summary>データセットを横に結合する (設定は ProcessHorizontalJoinSetting)。</summary>
    public class HorizontalJoinPlugin : ProcessPlugin
    {
        public HorizontalJoinPlugin()
        {
            Name = "horizontal_join";
            Title = "Join files on key columns";
            Description = "Adds the columns of the other files to the main file, matching rows on key columns.";
            CategoryName = "CatJoin";
            CategoryTitle = "Join";
        }

        public override bool IsHorizontalJoin => true;

        public override PluginControl CreateControls(Table input, List<string> selectedColumns) => new PluginControl(PluginControlKind.List);

        public override ProcessStep MakeStep(ParamSetting setting)
        {
            throw new EngineException(ResultCodes.E_INVALIDSTATE, "The join step takes a join setting.");
        }

        public override void Restore(ParamSetting setting, ProcessStep step)
        {
            throw new EngineException(ResultCodes.E_INVALIDSTATE, "The join step takes a join setting.");
        }
    }

    /// <summary>プラグインの設定 (コントロールの木)。</summary>
    public class ParamSetting
    {
        public ParamSetting(ProcessPlugin plugin, int datasetId, PluginControl root)
        {
            Plugin = plugin;
            DatasetId = datasetId;
            Root = root;
            Hook(root);
        }

        public ProcessPlugin Plugin { get; }

        public int DatasetId { get; }

        public PluginControl Root { get; }

        public ProcessStep Step { get; set; }

        public event Action Changed;

        private void Hook(PluginControl c)
        {
            c.Changed += () => Changed?.Invoke();
            foreach (var ch in c.Children)
            {
                Hook(ch);
            }
        }
    }

    /// <summary>横結合の関係 1 つ (メインと、ほかのデータセット 1 つ)。</summary>
    public class JoinRelation
    {
        public NamedDataset Other { get; set; }

        public List<string> LeftKeys { get; set; }

        public List<string> RightKeys { get; set; } = new List<string>();

        public int LeftIndex { get; set; }

        public int RightIndex { get; set; }

        /// <summary>右のキーが重複するとき、右の列ごとの集計方法の番号 (AggregationMethods.Names)。</summary>
        public List<string> AggColumns { get; } = new List<string>();

        public List<int> AggTypes { get; } = new List<int>();

        public List<int> AggMethods { get; } = new List<int>();
    }

    /// <summary>横結合の設定: 1 ページ目でメインを選び、2 ページ目でキーを選び、3 ページ目で多い側の集計方法を選ぶ。</summary>
    public class HorizontalJoinSetting
    {
        public HorizontalJoinSetting(List<NamedDataset> datasets)
        {
            Datasets = datasets;
        }

        public List<NamedDataset> Datasets { get; }

        public NamedDataset Main { get; private set; }

        public List<JoinRelation> Relations { get; } = new List<JoinRelation>();

        /// <summary>集計の要る関係 (右のキーが重複する)。</summary>
        public List<JoinRelation> AggregationRelations => Relations.Where(r => r.AggColumns.Count > 0).ToList();

        private static bool SameKind(ColumnType a, ColumnType b)
        {
            Func<ColumnType, int> k = t => t == ColumnType.Integer || t == ColumnType.Real ? 1 : (t == ColumnType.Date || t == ColumnType.DateTime ? 2 : 3);
            return k(a) == k(b);
        }

        public void SetMain(int index)
        {
            if (index < 0 || index >= Datasets.Count)
            {
                throw new EngineException(ResultCodes.E_OUTOFRANGE, "The data set index is out of range.");
            }
            Main = Datasets[index];
            Relations.Clear();
            foreach (var d in Datasets.Where(d => d != Main))
            {
                var rel = new JoinRelation { Other = d, LeftKeys = Main.Table.ColumnNames.ToList() };
                var common = Main.Table.ColumnNames.FirstOrDefault(n => d.Table.IndexOf(n) >= 0);
                Relations.Add(rel);
                SetLeftIndex(Relations.Count - 1, common == null ? 0 : Main.Table.IndexOf(common));
            }
        }

        /// <summary>左のキーを選ぶ。右のキーの候補 (型の合う列) を作り直し、同じ名前の列があればそれを選ぶ。</summary>
        public void SetLeftIndex(int rel, int index)
        {
            var r = Relations[rel];
            if (index < 0 || index >= r.LeftKeys.Count)
            {
                throw new EngineException(ResultCodes.E_OUTOFRANGE, "The key index is out of range.");
            }
            r.LeftIndex = index;
            var leftType = ColumnAnalyzer.Analyze(Main.Table)[index].Type;
            r.RightKeys = ColumnAnalyzer.Analyze(r.Other.Table).Where(c => SameKind(c.Type, leftType)).Select(c => c.Name).ToList();
            r.RightIndex = Math.Max(0, r.RightKeys.IndexOf(r.LeftKeys[index]));
        }

        public void SetRightIndex(int rel, int index)
        {
            var r = Relations[rel];
            if (index < 0 || index >= r.RightKeys.Count)
            {
                throw new EngineException(ResultCodes.E_OUTOFRANGE, "The key index is out of range.");
            }
            r.RightIndex = index;
        }

        /// <summary>キーを確かめ、右のキーが重複する関係に集計の設定を作る。</summary>
        public void InitPage3()
        {
            if (Main == null)
            {
                throw new EngineException(ResultCodes.E_INVALIDSTATE, "Select the main data first.");
            }
            foreach (var r in Relations)
            {
                r.AggColumns.Clear();
                r.AggTypes.Clear();
                r.AggMethods.Clear();
                if (r.RightKeys.Count == 0)
                {
                    throw new EngineException(-2147483406, $"'{r.Other.Name}' has no column to join on '{r.LeftKeys[r.LeftIndex]}'.");
                }
                var rightKey = r.RightKeys[r.RightIndex];
                int rk = r.Other.Table.IndexOf(rightKey);
                if (r.Other.Table.Rows.Select(x => x[rk]).Distinct().Count() == r.Other.Table.RowCount)
                {
                    continue;
                }
                var cols = ColumnAnalyzer.Analyze(r.Other.Table);
                foreach (var c in cols.Where(c => c.Name != rightKey))
                {
                    r.AggColumns.Add(c.Name);
                    r.AggTypes.Add((int)ColumnAnalyzer.ContentType(c.Type));
                    r.AggMethods.Add(Array.IndexOf(AggregationMethods.Names, ProcessRunner.DefaultMethod(r.Other.Table, c.Name)));
                }
            }
        }

        public ProcessStep ToStep(string pluginName)
        {
            if (Main == null)
            {
                throw new EngineException(ResultCodes.E_INVALIDSTATE, "The join setting is not complete.");
            }
            var s = new ProcessStep { Kind = "Join", Plugin = pluginName, Input = Main.Id, Title = "Join files on key columns", Description = "Join on key columns." };
            for (int i = 0; i < Relations.Count; i++)
            {
                var r = Relations[i];
                var lk = ColumnAnalyzer.Analyze(Main.Table)[r.LeftIndex];
                var rkName = r.RightKeys.Count == 0 ? null : r.RightKeys[r.RightIndex];
                var rk = rkName == null ? null : ColumnAnalyzer.Analyze(r.Other.Table).First(c => c.Name == rkName);
                if (rk == null || !SameKind(lk.Type, rk.Type))
                {
                    throw new EngineException(-2147483404, "The join keys are of different types.");
                }
                s.Others.Add(r.Other.Id);
                s.Keys.Add(lk.Name);
                s.OtherKeys.Add(rk.Name);
                for (int j = 0; j < r.AggColumns.Count; j++)
                {
                    s.Methods.Add(i + "/" + r.AggColumns[j] + "=" + AggregationMethods.Names[Math.Max(0, r.AggMethods[j])]);
                }
            }
            return s;
        }
    }

    /// <summary>カスタムモードの処理の段 1 つと、その後に残るデータセット。</summary>
    public class BuilderStep
    {
        public ProcessStep Step { get; set; }

        public ParamSetting Setting { get; set; }

        public HorizontalJoinSetting JoinSetting { get; set; }

        public List<NamedDataset> Inputs { get; set; } = new List<NamedDataset>();

        public List<NamedDataset> Active { get; set; } = new List<NamedDataset>();
    }

    /// <summary>処理コンテンツを段ごとに組み立てる。0 段目は入力ファイル。</summary>
    public class ContentBuilder
    {
        public ContentBuilder(CustomModeManager manager) { Manager = manager; }

        public CustomModeManager Manager { get; }

        public List<InputFile> Files { get; } = new List<InputFile>();

        public List<BuilderStep> Steps { get; } = new List<BuilderStep>();

        /// <summary>写しの元のコンテンツ (CreateContentBuilderForCopy)。</summary>
        public void Replay(ProcessContent content, IList<string> paths)
        {
            if (paths.Count != content.Inputs.Count)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, $"The process needs {content.Inputs.Count} input files, {paths.Count} were given.");
            }
            var files = new List<InputFile>();
            for (int i = 0; i < paths.Count; i++)
            {
                var f = new InputFile(Manager);
                f.Initialize(paths[i]);
                if (f.Format != content.Inputs[i].Format)
                {
                    f.Convert(content.Inputs[i].Format);
                }
                files.Add(f);
            }
            PushInputStep(files);
            foreach (var s in content.Steps.Where(x => x.Kind != "VerticalJoin"))
            {
                var plugin = Manager.Plugins.FirstOrDefault(p => p.Name == s.Plugin);
                if (plugin == null)
                {
                    Push(new BuilderStep { Step = s });
                }
                else if (plugin.IsHorizontalJoin)
                {
                    PushJoin(RestoreJoin(s));
                }
                else
                {
                    var setting = CreateSetting(plugin.Name, s.Input, s.Columns.Concat(s.Keys).ToList());
                    plugin.Restore(setting, s);
                    PushPlugin(setting);
                }
            }
        }

        /// <summary>保存した結合の段から、今のデータセットでの結合の設定を作り直す。キーの列がなければ失敗する。</summary>
        private HorizontalJoinSetting RestoreJoin(ProcessStep s)
        {
            var setting = new HorizontalJoinSetting(Steps.Last().Active.ToList());
            setting.SetMain(setting.Datasets.FindIndex(d => d.Id == s.Input));
            for (int i = 0; i < s.Others.Count; i++)
            {
                int rel = setting.Relations.FindIndex(r => r.Other.Id == s.Others[i]);
                setting.SetLeftIndex(rel, setting.Relations[rel].LeftKeys.IndexOf(s.Keys[i]));
                setting.SetRightIndex(rel, setting.Relations[rel].RightKeys.IndexOf(s.OtherKeys[i]));
            }
            setting.InitPage3();
            foreach (var m in s.Methods)
            {
                int slash = m.IndexOf('/');
                int eq = m.LastIndexOf('=');
                var r = setting.Relations.First(x => x.Other.Id == s.Others[int.Parse(m.Substring(0, slash), CultureInfo.InvariantCulture)]);
                int col = r.AggColumns.IndexOf(m.Substring(slash + 1, eq - slash - 1));
                if (col >= 0)
                {
                    r.AggMethods[col] = Array.IndexOf(AggregationMethods.Names, m.Substring(eq + 1));
                }
            }
            return setting;
        }

        public void PushInputStep(List<InputFile> files)
        {
            if (files.Count == 0)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "No input file.");
            }
            Files.Clear();
            Files.AddRange(files);
            Steps.Clear();
            // 入力のデータセットの ID はファイルの番号 (ProcessContent.Run と同じ)
            var sets = files.Select((f, i) => Manager.NewDataset(f.Converted.Name, f.Converted, i)).ToList();
            if (Manager.WillVerticalJoin(files))
            {
                var joined = files.Skip(1).Aggregate(files[0].Converted, (t, f) => ProcessRunner.Append(t, f.Converted));
                sets = new List<NamedDataset> { Manager.NewDataset(files[0].Converted.Name, joined, 0) };
            }
            Steps.Add(new BuilderStep { Inputs = sets, Active = sets });
        }

        public List<NamedDataset> ActiveAfter(int step) => Steps[step].Active;

        /// <summary>段の入力: 入力ファイルの段ならそのデータセット、処理の段なら使うデータセット (結合はメインが先)。</summary>
        public List<NamedDataset> InputsOf(int step) => Steps[step].Inputs;

        public ParamSetting CreateSetting(string pluginName, int datasetId, List<string> columns)
        {
            var plugin = Manager.Plugin(pluginName);
            var ds = Steps.Last().Active.FirstOrDefault(d => d.Id == datasetId);
            if (ds == null)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "The data set is not active: " + datasetId);
            }
            return new ParamSetting(plugin, datasetId, plugin.CreateControls(ds.Table, columns));
        }

        public void PushPlugin(ParamSetting setting)
        {
            Push(new BuilderStep { Step = setting.Plugin.MakeStep(setting), Setting = setting });
        }

        public void PushJoin(HorizontalJoinSetting setting)
        {
            Push(new BuilderStep { Step = setting.ToStep(Manager.Plugins.First(p => p.IsHorizontalJoin).Name), JoinSetting = setting });
        }

        private void Push(BuilderStep b)
        {
            if (Steps.Count == 0)
            {
                throw new EngineException(ResultCodes.E_INVALIDSTATE, "Push the input files first.");
            }
            var active = Steps.Last().Active;
            var sets = active.ToDictionary(d => d.Id, d => d.Table);
            var main = active.FirstOrDefault(d => d.Id == b.Step.Input);
            if (main == null)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "The data set is not active: " + b.Step.Input);
            }
            ProcessRunner.Apply(b.Step, sets);
            b.Inputs = new[] { main }.Concat(active.Where(d => b.Step.Others.Contains(d.Id))).ToList();
            b.Active = active.Where(d => sets.ContainsKey(d.Id)).Select(d => d.Id == main.Id ? Manager.NewDataset(main.Name, sets[d.Id], d.Id) : d).ToList();
            Steps.Add(b);
        }

        public void PopStep()
        {
            if (Steps.Count <= 1)
            {
                throw new EngineException(ResultCodes.E_INVALIDSTATE, "There is no processing step to remove.");
            }
            Steps.RemoveAt(Steps.Count - 1);
        }

        public ProcessContent ToContent()
        {
            var c = new ProcessContent { BuildMode = 1 };
            c.Inputs.AddRange(Files.Select(f => f.ToSpec()));
            if (Steps[0].Active.Count == 1 && Files.Count > 1)
            {
                c.Steps.Add(new ProcessStep { Kind = "VerticalJoin", Input = 0, Others = Enumerable.Range(1, Files.Count - 1).ToList(), Title = "Append files", Description = "Append the files of the same columns." });
            }
            foreach (var b in Steps.Skip(1))
            {
                c.Steps.Add(b.Step);
                if (b.Step.Kind == "Join")
                {
                    c.MainFileIndex = b.Step.Input;
                    for (int i = 0; i < b.Step.Others.Count; i++)
                    {
                        c.Relations.Add(new InputRelation { LeftKeys = { b.Step.Keys[i] }, RightKeys = { b.Step.OtherKeys[i] } });
                    }
                }
            }
            var last = Steps.Last().Active;
            if (last.Count == 1)
            {
                c.SetOutput(last[0].Table);
            }
            return c;
        }

        public ApiTask BuildAsync(string contentPath, string outputPath)
        {
            var content = ToContent();
            var paths = Files.Select(f => f.SourcePath).ToList();
            return new ApiTask(task =>
            {
                var output = content.Run(paths, task.Token);
                output.Write(outputPath, Table.FormatOf(outputPath) == FileFormat.Tsv ? FileFormat.Tsv : FileFormat.Csv);
                content.Save(contentPath);
                return null;
            });
        }
    }

    /// <summary>カスタムモードの管理: 入力ファイル、プラグイン、コンテンツビルダーを作る。</summary>
    public class CustomModeManager
    {
        private int nextId = 1000;

        public CustomModeManager()
        {
            WorkDir = Path.Combine(Path.GetTempPath(), "sodacore_custom_" + Guid.NewGuid().ToString("N"));
        }

        public string Culture { get; set; } = string.Empty;

        public string WorkDir { get; }

        public List<ProcessPlugin> Plugins { get; } = new List<ProcessPlugin> { new RowFilterPlugin(), new GroupAggregatePlugin(), new HorizontalJoinPlugin() };

        public ProcessPlugin Plugin(string name)
        {
            var p = Plugins.FirstOrDefault(x => x.Name == name);
            if (p == null)
            {
                throw new EngineException(ResultCodes.E_NOT_FOUND, "No such processing plug-in: " + name);
            }
            return p;
        }

        public NamedDataset NewDataset(string name, Table t, int id = -1)
        {
            Directory.CreateDirectory(WorkDir);
            return new NamedDataset(id >= 0 ? id : nextId++, name, t, WorkDir);
        }

        /// <summary>すべてのファイルの列名 (並びも) が同じなら縦に繋ぐ。</summary>
        public bool WillVerticalJoin(List<InputFile> files) =>
            files.Count > 1 && files.All(f => f.Converted.ColumnNames.SequenceEqual(files[0].Converted.ColumnNames));

        /// <summary>処理コンテンツを別のファイルに施し、データセットを書き出す。</summary>
        public ApiTask ApplyAnotherFileAsync(List<string> paths, ProcessContent content, string contentPath, string outputPath, uint flags)
        {
            return new ApiTask(task =>
            {
                var output = content.Run(paths, task.Token, flags);
                output.Write(outputPath, Table.FormatOf(outputPath) == FileFormat.Tsv ? FileFormat.Tsv : FileFormat.Csv);
                content.Save(contentPath);
                return null;
            });
        }
    }
}
