// Stand-in for the native SodaCore engine: interfaces of the template wizard and of the custom mode.
using System;
using System.Collections.Generic;
using System.Linq;
using sodacore.Engine;

namespace sodacore
{
    public unsafe partial struct DataAnalyzerProject_i
    {
        public TemplateManager_i* CreateTemplateWizardManager() => Native.New<TemplateManager_i>(new TemplateManager());

        public CustomModeManager_i* CreateCustomModeManager() => Native.New<CustomModeManager_i>(new CustomModeManager());

        public int LoadProcessContent(string path, ProcessContent_i** content)
        {
            try
            {
                *content = Native.New<ProcessContent_i>(Engine.ProcessContent.Load(path));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *content = null;
                return ErrorInfo.Fail(e);
            }
        }
    }

    /// <summary>RowScanner_i を表から作る (作業ファイルに書き出して開き、読んだら消す)。</summary>
    internal static unsafe class Preview
    {
        public static RowScanner_i* Scanner(Table t)
        {
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sodacore_preview_" + Guid.NewGuid().ToString("N") + ".csv");
            t.Write(path, FileFormat.Csv);
            var s = new RowScanner();
            try
            {
                s.Open(path);
            }
            finally
            {
                System.IO.File.Delete(path);
            }
            return Native.New<RowScanner_i>(s);
        }

        public static ColumnList_i* Columns(Table t) => Native.New<ColumnList_i>(new ColumnList(ColumnAnalyzer.Analyze(t), t.Path));

        public static int Run(Action a)
        {
            try
            {
                a();
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }
    }

    public unsafe partial struct TemplateManager_i
    {
        private IntPtr self;
        private TemplateManager O => (TemplateManager)Native.Target(self);
        public int GetTemplateCount(string culture) => O.GetTemplates(culture).Count;
        public TemplateSpec_i* GetTemplateAt(string culture, int i) => Native.New<TemplateSpec_i>(O.GetTemplates(culture)[i]);
        public TemplateSpec_i* GetTemplateFromName(string name) => Native.New<TemplateSpec_i>(O.GetTemplate(name));
        public TemplateWizardCtrl_i* CreateWizardController(TemplateSpec_i* spec) => Native.New<TemplateWizardCtrl_i>(new TemplateWizard((TemplateSpec)Native.Target(spec)));
    }

    public unsafe partial struct TemplateSpec_i
    {
        private IntPtr self;
        private TemplateSpec O => (TemplateSpec)Native.Target(self);
        public string GetName() => O.Name;
        public string GetTitle() => O.Title;
        public string GetDescription() => O.Description;
        public string GetCategoryName() => O.CategoryName;
        public string GetCategoryTitle() => O.CategoryTitle;
        public int GetModelTypeFlags() => O.ModelTypeFlags;
        public int GetDataPatternCount() => O.Patterns.Count;
        public DataPatternSpec_i* GetDataPatternAt(int i) => Native.New<DataPatternSpec_i>(O.Patterns[i]);
        public DataPatternSpec_i* GetDataPatternFromName(string name) => Native.New<DataPatternSpec_i>(O.PatternByName(name));
    }

    public unsafe partial struct DataPatternSpec_i
    {
        private IntPtr self;
        private DataPatternSpec O => (DataPatternSpec)Native.Target(self);
        public string GetName() => O.Name;
        public string GetTitle() => O.Title;
        public CoreStringImmutableList_i* GetPatternImageNames() => Native.New<CoreStringImmutableList_i>(O.Images.Keys.ToList());

        public PatternImage_i* GetPatternImage(string name)
        {
            PatternImage im;
            return O.Images.TryGetValue(name, out im) ? Native.New<PatternImage_i>(im) : null;
        }
    }

    public unsafe partial struct PatternImage_i
    {
        private IntPtr self;
        private PatternImage O => (PatternImage)Native.Target(self);
        public string GetTitle() => O.Title;
        public int GetRowCount() => O.Rows.Count;
        public int GetColCount() => O.ColCount;
        public Row_i* GetRowAt(int i) => i < 0 || i >= O.Rows.Count ? null : Native.New<Row_i>(O.Rows[i]);
        public PropertySet_i* GetCellStyleInfo(int row, int col) => Native.New<PropertySet_i>(O.StyleOf(row, col));
    }

    public unsafe partial struct PropertySet_i
    {
        public MsgParam_i* GetForKey(string key)
        {
            object v;
            return O.Values.TryGetValue(key, out v) ? Native.New<MsgParam_i>(new MsgParam(v)) : null;
        }
    }

    public unsafe partial struct TemplateWizardCtrl_i
    {
        private IntPtr self;
        private TemplateWizard O => (TemplateWizard)Native.Target(self);
        public bool CanNext() => O.CanNext;
        public bool CanPrev() => O.CanPrev;
        public bool CanComplete() => O.CanComplete;
        public bool MoveToNextPage() => O.MoveNext();
        public bool MoveToPrevPage() => O.MovePrev();
        public WizardStepPage_i* GetCurrentPage() => Native.New<WizardStepPage_i>(O.Current);
        public int GetCurrentPageKind() => O.Current.Kind;
        public CoreStringImmutableList_i* GetStepTitleList() => Native.New<CoreStringImmutableList_i>(O.StepTitles);
        public int GetCommittedInputCount() => O.Pages[1].Committed || O.Index > 1 ? O.Tables.Count : 0;

        public ProcessInputFile_i* GetCommittedInputAt(int i)
        {
            var f = new InputFile(new CustomModeManager());
            f.Initialize(O.InputPaths[i]);
            return Native.New<ProcessInputFile_i>(f);
        }

        public int WizardCompleteAsync(string contentPath, string datasetPath, AsyncApiTask_i** task)
        {
            var o = O;
            ApiTask t = null;
            int rc = Preview.Run(() => t = o.CompleteAsync(contentPath, datasetPath));
            *task = Native.New<AsyncApiTask_i>(t);
            return rc;
        }
    }

    /// <summary>ウィザードのページ。Wzp*_i はどれもこのオブジェクトを指す。</summary>
    public unsafe partial struct WizardStepPage_i
    {
        private WizardPage O => (WizardPage)Native.Target(self);
        public int GetStepPageId() => O.Kind;
        public string GetStepTitle() => O.Def.Title;
        public string GetStepDesc() => O.Def.Description;
        public bool IsPageInputSatisfied() => O.IsSatisfied();

        public int Commit()
        {
            var o = O;
            return Preview.Run(() => o.Wizard.Commit(o));
        }

        // ファイル選択・パターン選択
        public int GetDataPatternId() => O.Wizard.Pattern?.PatternId ?? 0;
        public void RegisterFiles(List<string> files) => O.Files = files.ToList();
        public void SetSelectedDataPattern(DataPatternSpec_i* p) => O.Pattern = (DataPatternSpec)Native.Target(p);

        // 処理ページ
        public ColumnList_i* GetStepCurrentColumnList() => Preview.Columns(O.Current);
        public RowScanner_i* GetStepCurrentPreviewScanner() => Preview.Scanner(O.Current);

        /// <summary>ページに入るデータ (結合ページはそのキーを選ぶファイル)。</summary>
        private Table InputTable => O.Kind == PageKinds.DataJoin ? O.Wizard.Tables[O.JoinSide] : O.Input;

        public ColumnList_i* GetStepInputColumnList() => Preview.Columns(InputTable);
        public RowScanner_i* GetStepInputPreviewScanner() => Preview.Scanner(InputTable);
        public ColumnList_i* GetCandidateColumnList() => Native.New<ColumnList_i>(new ColumnList(O.Candidates));
        public CoreStringImmutableList_i* GetCandidateColumnNameList() => Native.New<CoreStringImmutableList_i>(O.Candidates.Select(c => c.Name).ToList());
        public void SetSelectedColumns(List<string> names) => O.Selected = names.ToList();
        public int GetSelectTypeID() => O.Def.SubKind;

        /// <summary>列選択ページの中での番号 (0 から)。</summary>
        public int GetSelectionIndex()
        {
            var o = O;
            return o.Wizard.Pages.Where(p => p.Kind == PageKinds.ColumnSelect).ToList().IndexOf(o);
        }

        public int GetJoinPageType() => O.JoinSide;
        public int[] GetAvailableUnits() => O.Wizard.AvailableUnits(O.Input).ToArray();
        public void SetSelectedUnitId(int unit) => O.TimeUnit = unit;
        public int GetColumnType() => (int)O.Wizard.TargetType(O.Input);
        public Tuple<double, double> GetValueRange() => O.Wizard.ValueRange(O.Input);
        public void SetCurrentValue(double v) => O.Value = v;
    }

    public unsafe partial struct CustomModeManager_i
    {
        private IntPtr self;
        private CustomModeManager O => (CustomModeManager)Native.Target(self);
        public void SetCulture(string culture) => O.Culture = culture ?? string.Empty;
        public ProcessInputFile_i* CreateInputFile() => Native.New<ProcessInputFile_i>(new InputFile(O));
        public ProcessContentBuilder_i* CreateContentBuilder() => Native.New<ProcessContentBuilder_i>(new ContentBuilder(O));

        public int CreateContentBuilderForCopy(List<string> paths, ProcessContent_i* content, ProcessContentBuilder_i** builder)
        {
            var b = new ContentBuilder(O);
            var c = (Engine.ProcessContent)Native.Target(content);
            int rc = Preview.Run(() => b.Replay(c, paths));
            *builder = rc < 0 ? null : Native.New<ProcessContentBuilder_i>(b);
            return rc;
        }

        private static List<InputFile> Files(ProcessInputFile_i*[] files)
        {
            var list = new List<InputFile>();
            foreach (var f in files)
            {
                list.Add((InputFile)Native.Target(f));
            }
            return list;
        }

        public ProcessInputFileList_i* CreateInputFileList(ProcessInputFile_i*[] files) => Native.New<ProcessInputFileList_i>(Files(files));

        public bool WillVerticalJoin(ProcessInputFile_i*[] files) => O.WillVerticalJoin(Files(files));
        public ProcessPluginInfoMgr_i* CreatePluginInfoMgr() => Native.New<ProcessPluginInfoMgr_i>(O);

        public int ApplyAnotherFileAsync(List<string> paths, ProcessContent_i* content, string contentPath, string outputPath, uint flags, AsyncApiTask_i** task)
        {
            var o = O;
            var c = (Engine.ProcessContent)Native.Target(content);
            ApiTask t = null;
            int rc = Preview.Run(() => t = o.ApplyAnotherFileAsync(paths, c, contentPath, outputPath, flags));
            *task = Native.New<AsyncApiTask_i>(t);
            return rc;
        }
    }

    public unsafe partial struct ProcessInputFile_i
    {
        private IntPtr self;
        private InputFile O => (InputFile)Native.Target(self);

        public int Initialize(string path)
        {
            var o = O;
            return Preview.Run(() => o.Initialize(path));
        }

        public ColumnList_i* GetColumnList() => Native.New<ColumnList_i>(new ColumnList(O.Columns, O.SourcePath));
        public ProcessNamedDataset_i* GetConvertedDataset() => Native.New<ProcessNamedDataset_i>(O.Dataset);
        public int GetFormat() => O.Format;

        public int SetColumnType(int index, int type)
        {
            var o = O;
            return Preview.Run(() => o.SetColumnType(index, type));
        }

        public int SetFormatAndConvert(int format)
        {
            var o = O;
            return Preview.Run(() => o.Convert(format));
        }
    }

    public unsafe partial struct ProcessInputFileList_i
    {
        private IntPtr self;
        public List<InputFile> Files => (List<InputFile>)Native.Target(self);
    }

    public unsafe partial struct ProcessNamedDataset_i
    {
        private IntPtr self;
        private NamedDataset O => (NamedDataset)Native.Target(self);
        public int GetDatasetID() => O.Id;
        public string GetName() => O.Name;
        public string GetPath() => O.Path;
    }

    public unsafe partial struct ProcessPluginInfoMgr_i
    {
        private IntPtr self;
        private CustomModeManager O => (CustomModeManager)Native.Target(self);
        public ProcessPluginInfoList_i* GetPluginInfoList() => Native.New<ProcessPluginInfoList_i>(O.Plugins.ToList());
    }

    public unsafe partial struct ProcessPluginInfoList_i
    {
        private IntPtr self;
        private List<ProcessPlugin> O => (List<ProcessPlugin>)Native.Target(self);
        public int GetCount() => O.Count;
        public ProcessPluginInfo_i* GetAt(int i) => Native.New<ProcessPluginInfo_i>(O[i]);
    }

    public unsafe partial struct ProcessPluginInfo_i
    {
        private IntPtr self;
        private ProcessPlugin O => (ProcessPlugin)Native.Target(self);
        public string GetPluginName() => O.Name;
        public string GetPluginTitle() => O.Title;
        public string GetPluginDesc() => O.Description;
        public string GetCategoryName() => O.CategoryName;
        public string GetCategoryTitle() => O.CategoryTitle;

        /// <summary>説明書の場所 (ユーザーズガイドのフォルダからの相対パス)。処理はどれもカスタムモードの説明書に載る。</summary>
        public string GetReferenceURI() => "manual_custom_mode.pdf";
    }

    public unsafe partial struct ProcessParamSetting_i
    {
        private IntPtr self;
        private ParamSetting O => (ParamSetting)Native.Target(self);
        public PluginControl_i* GetControl() => Native.New<PluginControl_i>(O.Root);
        public void SetChangedCallback(Action callback) => O.Changed += callback;
    }

    public unsafe partial struct ProcessContentBuilder_i
    {
        private IntPtr self;
        private ContentBuilder O => (ContentBuilder)Native.Target(self);

        public int PushCustomModeInputStep(ProcessInputFileList_i* files)
        {
            var o = O;
            var f = ((ProcessInputFileList_i*)files)->Files;
            return Preview.Run(() => o.PushInputStep(f));
        }

        public int GetStepCount() => O.Steps.Count;
        public int GetStepDatasetCount(int step, bool active) => (active ? O.ActiveAfter(step) : O.InputsOf(step)).Count;
        public ProcessNamedDataset_i* GetStepDatasetAt(int step, bool active, int i) => Native.New<ProcessNamedDataset_i>((active ? O.ActiveAfter(step) : O.InputsOf(step))[i]);
        public string GetStepPluginName(int step) => O.Steps[step].Step?.Plugin ?? string.Empty;
        public bool IsHorizontalJoinPlugin(string name) => O.Manager.Plugins.Any(p => p.Name == name && p.IsHorizontalJoin);
        public bool IsHorizontalJoinStep(int step) => O.Steps[step].JoinSetting != null || O.Steps[step].Step?.Kind == "Join";
        public ProcessHorizontalJoinSetting_i* CreateLatestStepHorizontalJoinSetting() => Native.New<ProcessHorizontalJoinSetting_i>(new HorizontalJoinSetting(O.Steps.Last().Active.ToList()));
        public ProcessHorizontalJoinSetting_i* GetStepHorizontalJoinSetting(int step) => Native.New<ProcessHorizontalJoinSetting_i>(O.Steps[step].JoinSetting);
        public ProcessParamSetting_i* GetStepParamSetting(int step) => Native.New<ProcessParamSetting_i>(O.Steps[step].Setting);

        public int CreateLatestStepProcessParamSetting(string plugin, int datasetId, List<string> columns, ProcessParamSetting_i** setting)
        {
            var o = O;
            ParamSetting s = null;
            int rc = Preview.Run(() => s = o.CreateSetting(plugin, datasetId, columns));
            *setting = Native.New<ProcessParamSetting_i>(s);
            return rc;
        }

        public int PushPluginStepWithSetting(ProcessParamSetting_i* setting)
        {
            var o = O;
            var s = (ParamSetting)Native.Target(setting);
            return Preview.Run(() => o.PushPlugin(s));
        }

        public int PushHorizontalJoinStepWithSetting(ProcessHorizontalJoinSetting_i* setting)
        {
            var o = O;
            var s = (HorizontalJoinSetting)Native.Target(setting);
            return Preview.Run(() => o.PushJoin(s));
        }

        public int PopStep()
        {
            var o = O;
            return Preview.Run(() => o.PopStep());
        }

        public int BuildAsync(string contentPath, string outputPath, AsyncApiTask_i** task)
        {
            var o = O;
            ApiTask t = null;
            int rc = Preview.Run(() => t = o.BuildAsync(contentPath, outputPath));
            *task = Native.New<AsyncApiTask_i>(t);
            return rc;
        }
    }

    public unsafe partial struct ProcessHorizontalJoinSetting_i
    {
        private HorizontalJoinSetting O => (HorizontalJoinSetting)Native.Target(self);
        public int GetDatasetCount() => O.Datasets.Count;
        public string GetDatasetName(int i) => O.Datasets[i].Name;
        public List<string> GetDatasetColumns(int i) => O.Datasets[i].Table.ColumnNames.ToList();

        public int SetMainDataAndInitPage2(int index)
        {
            var o = O;
            return Preview.Run(() => o.SetMain(index));
        }

        public string GetMainDataName() => O.Main?.Name ?? string.Empty;
        public int GetRelationCount() => O.Relations.Count;
        public string GetRelationName(int rel) => O.Relations[rel].Other.Name;
        public List<string> GetLeftJoinKeys(int rel) => O.Relations[rel].LeftKeys.ToList();
        public List<string> GetRightJoinKeys(int rel) => O.Relations[rel].RightKeys.ToList();
        public int GetSelectedLeftJoinKeyIndex(int rel) => O.Relations[rel].LeftIndex;
        public int GetSelectedRightJoinKeyIndex(int rel) => O.Relations[rel].RightIndex;

        public int SetSelectedLeftJoinKeyIndex(int rel, int index)
        {
            var o = O;
            return Preview.Run(() => o.SetLeftIndex(rel, index));
        }

        public int SetSelectedRightJoinKeyIndex(int rel, int index)
        {
            var o = O;
            return Preview.Run(() => o.SetRightIndex(rel, index));
        }

        public int InitPage3()
        {
            var o = O;
            return Preview.Run(() => o.InitPage3());
        }

        /// <summary>集計の要る関係の番号 (Relations の中の)。</summary>
        public int[] GetAggregationRelations()
        {
            var o = O;
            return o.AggregationRelations.Select(r => o.Relations.IndexOf(r)).ToArray();
        }

        public int GetAggregationColumnCount(int rel) => O.Relations[rel].AggColumns.Count;
        public string GetAggregationColumnName(int rel, int col) => O.Relations[rel].AggColumns[col];
        public int GetAggregationColumnType(int rel, int col) => O.Relations[rel].AggTypes[col];
        public List<string> GetAggregationMethods() => AggregationMethods.Names.ToList();
        public int GetSelectedMethodIndex(int rel, int col) => O.Relations[rel].AggMethods[col];

        public int SetSelectedMethodIndex(int rel, int col, int index)
        {
            if (index < 0 || index >= AggregationMethods.Names.Length)
            {
                return ErrorInfo.Fail(new EngineException(ResultCodes.E_OUTOFRANGE, "The method index is out of range."));
            }
            O.Relations[rel].AggMethods[col] = index;
            return ResultCodes.S_OK;
        }
    }

    public unsafe partial struct ProcessContent_i
    {
        private IntPtr self;
        private Engine.ProcessContent O => (Engine.ProcessContent)Native.Target(self);
        public int GetBuildMode() => O.BuildMode;
        public string GetTemplateID() => O.TemplateId;
        public string GetDataPatternName() => O.DataPatternName;
        public int GetModelType() => O.ModelType;
        public int GetMainFileIndex() => O.MainFileIndex;
        public int GetInputFileCount() => O.Inputs.Count;
        public List<string> GetInputFileColumns(int i) => O.Inputs[i].Columns.ToList();
        public List<int> GetInputFileColumnTypes(int i) => O.Inputs[i].Types.ToList();
        public List<string> GetOutputFileColumns() => O.OutputColumns.ToList();
        public List<int> GetOutputFileColumnTypes() => O.OutputTypes.ToList();
        public bool CanPredictionTarget(string name) => O.PredictableColumns.Contains(name);

        /// <summary>目的変数と説明変数が出力にあるか。ない列を invalid に返す。</summary>
        public bool IsValidModelSetting(string target, ColumnList_i* dependents, ColumnList_i** invalid)
        {
            var o = O;
            var deps = (ColumnList)Native.Target(dependents);
            var bad = deps == null ? new List<Column>() : deps.Columns.Where(c => !o.OutputColumns.Contains(c.Name)).ToList();
            *invalid = Native.New<ColumnList_i>(new ColumnList(bad));
            return o.OutputColumns.Contains(target) && bad.Count == 0;
        }
        public int GetInputRelationCount() => O.Relations.Count;
        public List<string> GetRelationKeys(int i, bool left) => (left ? O.Relations[i].LeftKeys : O.Relations[i].RightKeys).ToList();
        public string GetTargetColumn() => O.TargetColumn;
        public string GetTimelineDateColumn() => O.TimelineDateColumn;
        public bool DidConvertInputFile() => O.Inputs.Any(f => f.Format != InputFormats.Normal);
        public int GetDisplayStepCount() => O.Steps.Count;
        public string GetDisplayStepText(int i, int part)
        {
            var s = O.Steps[i];
            return part == 0 ? s.Title : part == 1 ? s.Description : part == 2 ? s.Targets : s.Params;
        }

        public int FindMatchedFileIndex(string path, bool prediction, LearningModel_i* model)
        {
            try
            {
                return O.FindMatchedFileIndex(path, prediction, (Native.Target(model) as LearningModel)?.TargetName ?? string.Empty);
            }
            catch (Exception e)
            {
                ErrorInfo.Fail(e);
                return -1;
            }
        }

        public int ProcessAsync(List<string> paths, string outputPath, uint flags, AsyncApiTask_i** task)
        {
            var c = O;
            ApiTask t = new ApiTask(x =>
            {
                var output = c.Run(paths, x.Token, flags);
                output.Write(outputPath, Table.FormatOf(outputPath) == FileFormat.Tsv ? FileFormat.Tsv : FileFormat.Csv);
                return null;
            });
            *task = Native.New<AsyncApiTask_i>(t);
            return ResultCodes.S_OK;
        }
    }
}

namespace sodacore
{
    public unsafe partial struct PluginControl_i
    {
        public string GetText() => O.Text;

        /// <summary>グリッドの列数 (グリッドでなければ 1)。</summary>
        public int GetGridColumnCount() => (O as PluginGrid)?.ColumnCount ?? 1;

        public void SetText(string text)
        {
            O.Text = text ?? string.Empty;
            O.NotifyChanged();
        }
    }
}
