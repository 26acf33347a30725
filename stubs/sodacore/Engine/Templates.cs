// Stand-in for the native SodaCore engine: the template wizard. The one template the GUI reaches (the custom mode's
// time-line data conversion: totals per time unit), its data pattern with example images, and the wizard that walks its
// pages over the user's files and writes the built data set and its process content.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace sodacore.Engine
{
    /// <summary>ページの種類 (SodaCoreWrapper.StepPageIDs と同じ値)。</summary>
    public static class PageKinds
    {
        public const int DataPatternSelect = 101;
        public const int FileSelect = 102;
        public const int ColumnSelect = 111;
        public const int TimeUnitSelect = 121;
        public const int InputValue = 131;
        public const int DataPreview = 201;
        public const int DataJoin = 301;
    }

    /// <summary>列選択ページの種類 (エンジン側の ID: 1 目的変数, 2 時刻, 10 普通 (1 列), 11 複数の列)。</summary>
    public static class ColumnSelectKinds
    {
        public const int Target = 1;
        public const int Timeline = 2;
        public const int Normal = 10;
        public const int MultiSteps = 11;
    }

    /// <summary>データパターンの見本の表 (セルの値とスタイル)。</summary>
    public class PatternImage
    {
        public string Title { get; set; }

        public List<string[]> Rows { get; } = new List<string[]>();

        /// <summary>強調するセル (行, 列)。</summary>
        public HashSet<Tuple<int, int>> Emphasized { get; } = new HashSet<Tuple<int, int>>();

        public int ColCount => Rows.Count == 0 ? 0 : Rows.Max(r => r.Length);

        /// <summary>セルのスタイル (style_class)。なければ null。</summary>
        public PropertySet StyleOf(int row, int col)
        {
            if (!Emphasized.Contains(Tuple.Create(row, col)))
            {
                return null;
            }
            var p = new PropertySet();
            p.Values["style_class"] = "emphasize1";
            return p;
        }
    }

    /// <summary>データパターン: 入力ファイルの数と、その見本。</summary>
    public class DataPatternSpec
    {
        public string Name { get; set; }

        public string Title { get; set; }

        /// <summary>1 一つのファイル, 2 二つのファイル (WzpFileSelect の ID)。</summary>
        public int PatternId { get; set; }

        public int FileCount => PatternId == 2 ? 2 : 1;

        public Dictionary<string, PatternImage> Images { get; } = new Dictionary<string, PatternImage>();
    }

    /// <summary>ページの定義 (種類と、列選択ページの種類など)。</summary>
    public class PageDef
    {
        public int Kind { get; set; }

        public int SubKind { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }
    }

    /// <summary>テンプレート。</summary>
    public class TemplateSpec
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string CategoryName { get; set; }

        public string CategoryTitle { get; set; }

        /// <summary>作れるモデルの種類 (1 二値分類, 2 多クラス分類, 4 回帰, 8 時系列回帰 のビット)。</summary>
        public int ModelTypeFlags { get; set; }

        /// <summary>目的変数は数値の列に限る。</summary>
        public bool NumericTarget { get; set; }

        /// <summary>LearnModelType の値。</summary>
        public int ModelType { get; set; }

        public List<DataPatternSpec> Patterns { get; } = new List<DataPatternSpec>();

        /// <summary>ファイル選択の後のページ (結合ページはパターンが二つのファイルなら前に入る)。</summary>
        public List<PageDef> Pages { get; } = new List<PageDef>();

        public DataPatternSpec PatternByName(string name) => Patterns.FirstOrDefault(p => p.Name == name);
    }

    /// <summary>テンプレートの一覧を持つ。</summary>
    public class TemplateManager
    {
        public const string MainImage = "Training data";
        public const string EvalImage = "Evaluation data";
        public const string PredImage = "Prediction data";

        public List<TemplateSpec> GetTemplates(string culture) => Build();

        public TemplateSpec GetTemplate(string name) => Build().FirstOrDefault(t => t.Name == name);

        private static PatternImage Image(string title, int emphasizeCol, params string[][] rows)
        {
            var im = new PatternImage { Title = title };
            im.Rows.AddRange(rows);
            for (int r = 0; r < rows.Length; r++)
            {
                im.Emphasized.Add(Tuple.Create(r, emphasizeCol));
            }
            return im;
        }

        private static DataPatternSpec OneTable()
        {
            var p = new DataPatternSpec { Name = "OneTable", Title = "One table", PatternId = 1 };
            var rows = new[] { new[] { "Date", "Item", "Sales" }, new[] { "2024/01/01", "a", "10" }, new[] { "2024/01/01", "b", "20" }, new[] { "2024/01/02", "a", "15" } };
            foreach (var n in new[] { MainImage, EvalImage, PredImage })
            {
                p.Images[n] = Image("Main data", 0, rows);
            }
            return p;
        }

        /// <summary>
        /// テンプレートの一覧: カスタムモードの時系列データ変換 (CustomTimelineDataConvertViewModel が名前 template_wiz0110 で読む) だけ。
        /// 日時の列と数値の列を選び、時間単位ごとに合計した時系列のデータセットを作る。
        /// </summary>
        private static List<TemplateSpec> Build()
        {
            var list = new List<TemplateSpec>();
            var timeline = new TemplateSpec
            {
                Name = "template_wiz0110", Title = "Convert to time-line data", Description = "Totals of the numeric columns per time unit of a date column.",
                CategoryName = "CatDemandForecast", CategoryTitle = "Demand forecast", ModelTypeFlags = 8, ModelType = 4, NumericTarget = true,
            };
            timeline.Patterns.Add(OneTable());
            timeline.Pages.Add(new PageDef { Kind = PageKinds.ColumnSelect, SubKind = ColumnSelectKinds.Timeline, Title = "Date", Description = "Select the date column." });
            timeline.Pages.Add(new PageDef { Kind = PageKinds.ColumnSelect, SubKind = ColumnSelectKinds.Target, Title = "Target", Description = "Select the numeric column to forecast." });
            timeline.Pages.Add(new PageDef { Kind = PageKinds.TimeUnitSelect, Title = "Time unit", Description = "Select the period to total by." });
            timeline.Pages.Add(new PageDef { Kind = PageKinds.DataPreview, Title = "Preview", Description = "Check the data set." });
            list.Add(timeline);
            return list;
        }
    }

    /// <summary>ウィザードのページ 1 つ。種類ごとの入力を持つ。</summary>
    public class WizardPage
    {
        public WizardPage(TemplateWizard wizard, PageDef def)
        {
            Wizard = wizard;
            Def = def;
        }

        public TemplateWizard Wizard { get; }

        public PageDef Def { get; }

        public int Kind => Def.Kind;

        public bool Committed { get; set; }

        /// <summary>このページに入ってきたデータ (処理ページ)。</summary>
        public Table Input { get; set; }

        // 入力
        public DataPatternSpec Pattern { get; set; }

        public List<string> Files { get; set; } = new List<string>();

        public List<string> Selected { get; set; } = new List<string>();

        public int TimeUnit { get; set; } = -1;

        public double Value { get; set; } = double.NaN;

        /// <summary>結合ページ: 0 メイン (左のキー), 1 関連 (右のキー)。</summary>
        public int JoinSide { get; set; }

        /// <summary>今の (このページの入力を施した) データ。</summary>
        public Table Current => Wizard.Apply(this, Input);

        public List<Column> InputColumns => ColumnAnalyzer.Analyze(Input);

        /// <summary>選べる列。</summary>
        public List<Column> Candidates
        {
            get
            {
                var cols = InputColumns;
                if (Kind == PageKinds.DataJoin)
                {
                    var t = JoinSide == 0 ? Wizard.Tables[0] : Wizard.Tables[1];
                    return ColumnAnalyzer.Analyze(t);
                }
                switch (Def.SubKind)
                {
                case ColumnSelectKinds.Target:
                    return cols.Where(c => Wizard.Spec.NumericTarget
                        ? c.Type == ColumnType.Integer || c.Type == ColumnType.Real
                        : c.LearnabilityTypes != Learnability.Nothing).Where(c => !Wizard.UsedColumns.Contains(c.Name)).ToList();
                case ColumnSelectKinds.Timeline:
                    return cols.Where(c => c.Type == ColumnType.Date || c.Type == ColumnType.DateTime).ToList();
                default:
                    return cols.Where(c => !Wizard.UsedColumns.Contains(c.Name)).ToList();
                }
            }
        }

        /// <summary>入力が揃っているか。</summary>
        public bool IsSatisfied()
        {
            switch (Kind)
            {
            case PageKinds.DataPatternSelect:
                return Pattern != null;
            case PageKinds.FileSelect:
                return Wizard.Pattern != null && Files.Count == Wizard.Pattern.FileCount && Files.All(f => Table.FormatOf(f) != FileFormat.Unknown && System.IO.File.Exists(f));
            case PageKinds.DataJoin:
                return Selected.Count == 1 && Candidates.Any(c => c.Name == Selected[0]);
            case PageKinds.ColumnSelect:
                var cand = Candidates.Select(c => c.Name).ToList();
                return Selected.Count >= 1 && Selected.All(cand.Contains) && (Def.SubKind == ColumnSelectKinds.MultiSteps || Selected.Count == 1);
            case PageKinds.TimeUnitSelect:
                return Wizard.AvailableUnits(Input).Contains(TimeUnit);
            case PageKinds.InputValue:
                var range = Wizard.ValueRange(Input);
                return !double.IsNaN(Value) && Value >= range.Item1 && Value <= range.Item2;
            default:
                return Input != null;
            }
        }
    }

    /// <summary>テンプレートウィザード: ページの進む・戻る、入力の確定、データセットの作成。</summary>
    public class TemplateWizard
    {
        public TemplateWizard(TemplateSpec spec)
        {
            Spec = spec;
            Pages.Add(new WizardPage(this, new PageDef { Kind = PageKinds.DataPatternSelect, Title = "Data pattern", Description = "Select how your data is laid out." }));
            Pages.Add(new WizardPage(this, new PageDef { Kind = PageKinds.FileSelect, Title = "Files", Description = "Select the data files." }));
            foreach (var d in spec.Pages)
            {
                Pages.Add(new WizardPage(this, d));
            }
        }

        public TemplateSpec Spec { get; }

        public List<WizardPage> Pages { get; } = new List<WizardPage>();

        public int Index { get; private set; }

        public WizardPage Current => Pages[Index];

        public DataPatternSpec Pattern => Pages[0].Committed ? Pages[0].Pattern : null;

        /// <summary>読み込んだ入力ファイル。</summary>
        public List<Table> Tables { get; } = new List<Table>();

        public List<string> InputPaths => Pages[1].Files;

        /// <summary>前のページで目的変数・時刻に選んだ列。</summary>
        public HashSet<string> UsedColumns
        {
            get
            {
                var s = new HashSet<string>();
                foreach (var p in Pages.Take(Index).Where(p => p.Kind == PageKinds.ColumnSelect && p.Def.SubKind != ColumnSelectKinds.MultiSteps))
                {
                    s.UnionWith(p.Selected);
                }
                return s;
            }
        }

        public List<string> StepTitles => Pages.Select(p => p.Def.Title).ToList();

        /// <summary>確定する。ページの入力が揃っていなければ E_INVALIDSTATE。</summary>
        public void Commit(WizardPage page)
        {
            if (page != Current)
            {
                throw new EngineException(ResultCodes.E_INVALIDSTATE, "Only the current page can be committed.");
            }
            if (!page.IsSatisfied())
            {
                throw new EngineException(ResultCodes.E_INVALIDSTATE, "The page input is not satisfied.");
            }
            if (page.Kind == PageKinds.DataPatternSelect)
            {
                // パターンに合わせてページを作り直す (二つのファイルなら結合キーのページ 2 つ)
                Pages.RemoveAll(p => p.Kind == PageKinds.DataJoin);
                if (page.Pattern.FileCount == 2)
                {
                    Pages.Insert(2, new WizardPage(this, new PageDef { Kind = PageKinds.DataJoin, Title = "Join key (main)", Description = "Select the key column of the main file." }) { JoinSide = 0 });
                    Pages.Insert(3, new WizardPage(this, new PageDef { Kind = PageKinds.DataJoin, Title = "Join key (related)", Description = "Select the key column of the related file." }) { JoinSide = 1 });
                }
            }
            if (page.Kind == PageKinds.FileSelect)
            {
                Tables.Clear();
                Tables.AddRange(page.Files.Select(f => Table.Read(f)));
            }
            page.Committed = true;
        }

        public bool CanNext => Current.Committed && Index + 1 < Pages.Count;

        public bool CanPrev => Index > 0;

        public bool CanComplete => Index == Pages.Count - 1 && Current.Committed;

        public bool MoveNext()
        {
            if (!CanNext)
            {
                return false;
            }
            Index++;
            Current.Committed = false;
            Current.Input = Index >= 2 ? DataBefore(Index) : null;
            return true;
        }

        public bool MovePrev()
        {
            if (!CanPrev)
            {
                return false;
            }
            Current.Committed = false;
            Index--;
            Current.Committed = false;
            return true;
        }

        /// <summary>index のページに入るデータ (ファイルと、それより前の確定したページを施したもの)。</summary>
        public Table DataBefore(int index)
        {
            if (Tables.Count == 0)
            {
                return null;
            }
            Table t = Tables[0];
            for (int i = 2; i < index; i++)
            {
                t = Apply(Pages[i], t);
            }
            return t;
        }

        /// <summary>ページの入力をデータに施す。</summary>
        public Table Apply(WizardPage p, Table t)
        {
            if (t == null)
            {
                return null;
            }
            foreach (var s in StepsOf(p))
            {
                var sets = new Dictionary<int, Table> { { 0, t } };
                if (Tables.Count > 1)
                {
                    sets[1] = Tables[1];
                }
                ProcessRunner.Apply(s, sets);
                t = sets[0];
            }
            return t;
        }

        /// <summary>ページが表す処理の段 (確定前のページは何もしない)。</summary>
        public List<ProcessStep> StepsOf(WizardPage p)
        {
            var steps = new List<ProcessStep>();
            if (!p.Committed)
            {
                return steps;
            }
            switch (p.Kind)
            {
            case PageKinds.DataJoin:
                if (p.JoinSide == 1)
                {
                    var main = Pages.First(x => x.Kind == PageKinds.DataJoin && x.JoinSide == 0);
                    steps.Add(new ProcessStep { Kind = "Join", Input = 0, Others = { 1 }, Keys = { main.Selected[0] }, OtherKeys = { p.Selected[0] }, Title = p.Def.Title, Description = "Join the related file on the key." });
                }
                break;
            case PageKinds.ColumnSelect:
                if (p.Def.SubKind == ColumnSelectKinds.MultiSteps)
                {
                    var keep = UsedColumnsBefore(p).Concat(p.Selected).Distinct().ToList();
                    steps.Add(new ProcessStep { Kind = "SelectColumns", Columns = keep, Title = p.Def.Title, Description = "Keep the selected columns." });
                }
                else
                {
                    steps.Add(new ProcessStep { Kind = p.Def.SubKind == ColumnSelectKinds.Timeline ? "DateColumn" : "Target", Columns = { p.Selected[0] }, Title = p.Def.Title, Description = p.Def.Description });
                }
                break;
            case PageKinds.InputValue:
                steps.Add(new ProcessStep { Kind = "Threshold", Columns = { TargetColumn }, Value = p.Value.ToString("R", CultureInfo.InvariantCulture), Operator = ">=", Title = p.Def.Title, Description = "Label 1 at or over the threshold, else 0." });
                break;
            case PageKinds.TimeUnitSelect:
                steps.Add(new ProcessStep { Kind = "TimeUnit", Keys = { DateColumn }, Option = p.TimeUnit, Title = p.Def.Title, Description = "Total the numeric columns per time unit." });
                break;
            }
            return steps;
        }

        private List<string> UsedColumnsBefore(WizardPage page) => Pages.TakeWhile(p => p != page)
            .Where(p => p.Kind == PageKinds.ColumnSelect && p.Def.SubKind != ColumnSelectKinds.MultiSteps && p.Committed)
            .SelectMany(p => p.Selected).ToList();

        public string TargetColumn => Pages.Where(p => p.Kind == PageKinds.ColumnSelect && p.Def.SubKind == ColumnSelectKinds.Target && p.Committed).Select(p => p.Selected[0]).FirstOrDefault() ?? string.Empty;

        public string DateColumn => Pages.Where(p => p.Kind == PageKinds.ColumnSelect && p.Def.SubKind == ColumnSelectKinds.Timeline && p.Committed).Select(p => p.Selected[0]).FirstOrDefault() ?? string.Empty;

        /// <summary>日時の列の値の間隔より粗い時間単位。</summary>
        public List<int> AvailableUnits(Table t)
        {
            var units = new List<int>();
            if (t == null || DateColumn.Length == 0 || t.IndexOf(DateColumn) < 0)
            {
                return units;
            }
            var col = ColumnAnalyzer.Analyze(t).First(c => c.Name == DateColumn);
            int finest = col.Stats.TimeUnitId;
            var order = new[] { 6, 5, 4, 3, 20, 2, 1 };
            int start = Array.IndexOf(order, finest);
            return order.Skip(start < 0 ? 3 : start).Where(u => u != 5).ToList();
        }

        /// <summary>目的変数の値の範囲 (最小, 最大)。</summary>
        public Tuple<double, double> ValueRange(Table t)
        {
            if (t == null || TargetColumn.Length == 0)
            {
                return Tuple.Create(double.NaN, double.NaN);
            }
            var col = ColumnAnalyzer.Analyze(t).First(c => c.Name == TargetColumn);
            return Tuple.Create(col.Stats.MinValue, col.Stats.MaxValue);
        }

        public ColumnType TargetType(Table t) => t == null || TargetColumn.Length == 0 ? ColumnType.None : ColumnAnalyzer.Analyze(t).First(c => c.Name == TargetColumn).Type;

        /// <summary>処理コンテンツ。</summary>
        public ProcessContent ToContent(Table output)
        {
            var c = new ProcessContent
            {
                BuildMode = 0, TemplateId = Spec.Name, DataPatternName = Pattern.Name, ModelType = Spec.ModelType,
                TargetColumn = TargetColumn, TimelineDateColumn = DateColumn,
            };
            for (int i = 0; i < Tables.Count; i++)
            {
                var cols = ColumnAnalyzer.Analyze(Tables[i]);
                c.Inputs.Add(new InputFileSpec { Name = Tables[i].Name, Columns = cols.Select(x => x.Name).ToList(), Types = cols.Select(x => (int)ColumnAnalyzer.ContentType(x.Type)).ToList() });
            }
            foreach (var p in Pages)
            {
                c.Steps.AddRange(StepsOf(p));
            }
            foreach (var j in c.Steps.Where(s => s.Kind == "Join"))
            {
                c.Relations.Add(new InputRelation { LeftKeys = j.Keys.ToList(), RightKeys = j.OtherKeys.ToList() });
            }
            c.SetOutput(output);
            return c;
        }

        /// <summary>データセットと処理コンテンツを書き出す。</summary>
        public ApiTask CompleteAsync(string contentPath, string datasetPath)
        {
            if (!CanComplete)
            {
                throw new EngineException(ResultCodes.E_INVALIDSTATE, "The wizard is not complete.");
            }
            return new ApiTask(task =>
            {
                var content = ToContent(Current.Current);
                var output = content.Run(InputPaths, task.Token);
                output.Write(datasetPath, Table.FormatOf(datasetPath) == FileFormat.Tsv ? FileFormat.Tsv : FileFormat.Csv);
                content.Save(contentPath);
                return null;
            });
        }
    }
}
