/*
 * Tests that drive dataset work through the same models the view models call: template and custom
 * dataset wizards, data joins, rerunning one dataset's steps on new files, and export/import. The
 * private helpers chain in one direction: Write makes input files, ReadFiles registers them in a
 * content builder, JoinWithMain optionally adds a join step, and Build creates and saves a
 * DataSet, runs the build, then loads it back. Tests check the outcome by reading the output CSV
 * with ReadCsv and Column. The Collection attribute puts this class in the same xUnit collection
 * as the other SettingManager tests, so it never runs in parallel with them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset;
using SodaGui.Models.Overlay.Dataset.Custom;
using SodaGui.Models.Overlay.Dataset.Custom.CustomDataJoin;
using SodaGui.Models.Overlay.Dataset.Template;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay.Dataset.Custom;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>
    /// データセットの仕事 (テンプレート/カスタム作成、データ結合、同じ処理ステップの再利用、結果表示、インポート/エクスポート) を
    /// 画面のモデル (ビューモデルが呼ぶもの) から通す。
    /// </summary>
    [Collection(SettingManagerCollection.Name)]
    public class DatasetJobsTests : JobTestBase
    {
        /// <summary>
        /// Built in the constructor, which xUnit runs for every test, so each test gets its own
        /// dataset project.
        /// </summary>
        private readonly Project project;

        public DatasetJobsTests()
        {
            project = NewProject("datasets", ModelListItemType.Dataset);
        }

        /// <summary>
        /// Joins the lines with "\n" and adds a final newline before handing the text to the base
        /// Write, so every file ends in a line break.
        /// </summary>
        private string Write(string name, params string[] lines) => base.Write(name, string.Join("\n", lines) + "\n");

        /// <summary>
        /// Splits each line on commas with no quote handling, which works because no test value
        /// contains a comma. Split keeps empty fields, so a row ending in "," gives a last cell of
        /// "".
        /// </summary>
        private static List<string[]> ReadCsv(string path) => File.ReadAllLines(path).Select(l => l.Split(',')).ToList();

        private static string[] Column(List<string[]> rows, string name)
        {
            // The header row is rows[0]. If the column is missing, the assertion fails and shows
            // the column name.
            int index = Array.IndexOf(rows[0], name);
            Assert.True(index >= 0, name);
            // Skips the header and takes the cell at that index from every data row.
            return rows.Skip(1).Select(r => r[index]).ToArray();
        }

        // カスタムウィザードの時系列データ変換タブ (CustomTimelineDataConvertViewModel) が読み込むテンプレートで、パターン選択ページを通ったウィザード
        private TemplateWizardCtrlWrapper StartTimelineConvert(TemplateWizardModel wizard)
        {
            // Loading the convert view model's template is what supplies the TemplateSpec.
            // IsTemplateLoadSuccess is asserted first so a load failure shows up here and not as a
            // null spec later.
            var convert = new CustomTimelineDataConvertViewModel();
            convert.Load();
            Assert.True(convert.IsTemplateLoadSuccess);
            var spec = convert.TimelineConvertTemplate.TemplateSpec;
            var ctrl = wizard.CreateTemplateCtrl(spec);
            WizardStepPageWrapper page;
            Assert.True(wizard.GetCurentPageID(ctrl, out page));
            // The wizard starts on the pattern-select page. The spec's first data pattern is
            // registered there and the wizard moves on, so callers receive it on the file-select
            // page.
            Assert.True(wizard.RegisterSelectedPattern((WzpDataPatternSelectWrapper)page, spec.GetDataPatterns().First()));
            Assert.True(wizard.NextPage(ctrl));
            return ctrl;
        }

        // 列選択ページ (TemplateSelectTargetViewModel) が示す選べる列
        private static string[] SelectableColumns(WizardStepPageWrapper page)
        {
            var columnPage = (WzpColumnSelectWrapper)page;
            // Builds the same column items the page shows and keeps only those with CanTarget set,
            // i.e. the columns the user may pick.
            var items = new TemplateSelectTargetModel().GetDatasetColumnCollection(columnPage, DatasetWrapperUtility.GetDatasetPreviewColumnList(columnPage));
            return items.Where(i => i.CanTarget).Select(i => i.Name).ToArray();
        }

        // ビューモデルが「次へ」でするように、満たされたページを確定して進む
        private static WizardStepPageWrapper CommitAndNext(TemplateWizardModel wizard, TemplateWizardCtrlWrapper ctrl, WizardStepPageWrapper page)
        {
            // Checked before Commit so a test fails at the page whose input is still missing.
            Assert.True(page.IsPageInputSatisfied());
            page.Commit();
            // NextPage is called only when CanNext is true. On the last page the wizard stays put
            // and that same page is returned.
            if (wizard.CanNext(ctrl))
            {
                Assert.True(wizard.NextPage(ctrl));
            }
            WizardStepPageWrapper next;
            Assert.True(wizard.GetCurentPageID(ctrl, out next));
            return next;
        }

        private DataSet NewDataset(IEnumerable<string> files, string name = null)
        {
            Thread.Sleep(5); // データセットのフォルダ名はミリ秒までの作成時刻
            // Dataset is created through the custom wizard model, filled with source paths, then
            // saved, so it exists on disk before any build writes into it.
            var dt = new CustomWizardModel().CreateDataset(project);
            files.ToList().ForEach(f => dt.DatasetSourcePathList.Add(f));
            // With no name given, the first file's name without extension is used: "customers.csv"
            // becomes "customers".
            dt.Name = name ?? Path.GetFileNameWithoutExtension(files.First());
            dt.Save();
            return dt;
        }

        // カスタムウィザード: ファイル読み込み (CustomReadFileViewModel) → 処理の追加 → 作成 (CustomBuildDatasetViewModel)
        private ProcessContentBuilderWrapper ReadFiles(CustomModeManagerWrapper manager, params string[] files)
        {
            var read = new CustomReadFileModel();
            // One core file format object per input file, in the order the files were given. This
            // order fixes the input indexes used later.
            var inputs = files.Select(f => read.CrateCoreFileFormat(manager, f)).ToList();
            // The files must not be read as one vertical join. Each stays a separate input, which
            // the horizontal join in JoinWithMain needs.
            Assert.False(read.IsVerticalJoin(manager, inputs));
            var builder = read.CreateContentBuilder(manager);
            Assert.True(read.RegisterFileList(manager, builder, inputs));
            return builder;
        }

        private DataSet Build(ProcessContentBuilderWrapper builder, params string[] files)
        {
            var dt = NewDataset(files);
            using (var token = new OperationTokenSource())
            {
                // The build writes into the dataset's folder. The token is disposed once the build
                // returns.
                Assert.True(new CustomBuildDatasetModel().BuildDatasetProcess(builder, dt.DatasetPath, token));
            }
            // The built content is reloaded from disk so that ProcessContentWrap and the output
            // path reflect the result.
            Assert.True(dt.LoadCoreObject());
            return dt;
        }

        // データ結合ウィザード: ファイル選択 → 関連設定 → 集約 (CustomDataJoinWizardViewModel) の後、CustomAddProcessViewModel がステップに積む
        private static void JoinWithMain(ProcessContentBuilderWrapper builder, string mainFile, Action<ProcessHorizontalJoinSettingWrapper, ConbindingDataItem> chooseKeys, string sumColumn)
        {
            // Join setting is taken from the builder's latest step, so ReadFiles must have
            // registered both files before this call.
            var setting = builder.CreateLatestStepHorizontalJoinSetting();
            var fileSelect = new CustomDataJoinFileSelectModel();
            var files = fileSelect.CreateSelectFileItemList(setting);
            // The main input is picked by file name without extension. FindIndex gives -1 if no
            // item matches.
            fileSelect.RegisterSelectFile(setting, files.FindIndex(f => f.FileName == mainFile));

            var relation = new CustomDataJoinRelationSettingModel();
            Assert.Equal(mainFile, relation.GetMainDataName(setting));
            // With exactly two inputs there is a single combine setting, pairing the main file
            // with the other one.
            var combine = relation.GetCombineSettingList(setting).Single();
            // When chooseKeys is null, the default join keys are kept.
            chooseKeys?.Invoke(setting, combine);
            Assert.True(relation.NextPrepareProcess(setting));

            var aggregation = new CustomDataJoinAggregationModel();
            var items = aggregation.CreateAggregationItem(setting);
            if (sumColumn != null)
            {
                var column = items.Single().AggregationColumnList.Single(c => c.ColumnName == sumColumn);
                // Selects the combo entry whose text is "Sum" by its integer Value, or -1 if that
                // value is not an int.
                column.SelectedAggregationIndex = column.AggregationComboboxItemList.Single(c => c.Text == "Sum").Value is int i ? i : -1;
            }
            aggregation.RegisterAggregation(setting, items);
            // Only after keys and aggregation are registered is the finished setting pushed as a
            // new step, so the build includes the join.
            builder.PushHorizontalJoinStepWithSetting(setting);
        }

        private DataSet BuildJoined(string main, string sub, Action<ProcessHorizontalJoinSettingWrapper, ConbindingDataItem> chooseKeys, string sumColumn)
        {
            var manager = new CustomWizardModel().CreateCustomModeManager(SettingManager.CultureName);
            // Builder is disposed after Build returns. Both files are also passed to Build so they
            // become the dataset's source paths.
            using (var builder = ReadFiles(manager, main, sub))
            {
                JoinWithMain(builder, Path.GetFileNameWithoutExtension(main), chooseKeys, sumColumn);
                return Build(builder, main, sub);
            }
        }

        [Fact]
        public void TimelineConvertTemplate_TotalsTheChosenColumnPerTimeUnit()
        {
            // Two rows fall in each month. The expected monthly totals are 1+2=3 and 4+8=12.
            var data = Write("sales.csv", "Day,Shop,Amount", "2024/01/05,A,1", "2024/01/20,B,2", "2024/02/03,A,4", "2024/02/28,B,8");
            var wizard = new TemplateWizardModel();
            var ctrl = StartTimelineConvert(wizard);
            Assert.NotEmpty(wizard.GetTemplateNameList(ctrl));

            var dt = new DataSet();
            dt.DatasetSourcePathList.Add(data);
            // Dataset gets its name from the source file: "sales.csv" becomes "sales".
            wizard.CreateDataset(project, dt);
            Assert.Equal("sales", dt.Name);

            WizardStepPageWrapper page;
            wizard.GetCurentPageID(ctrl, out page);
            var fileSelect = new TemplateFileSelectModel();
            Assert.Equal(FileSelectCount.Single, fileSelect.GetPatternId((WzpFileSelectWrapper)page));
            Assert.True(fileSelect.RegisterFile(dt, (WzpFileSelectWrapper)page));
            page = CommitAndNext(wizard, ctrl, page);

            // 列選択ページはどれも 1 列を選ぶ
            var select = new TemplateSelectTargetModel();
            Assert.Equal(WzdColumnSelectPageTypeIDs.Timeline, select.GetColumnType((WzpColumnSelectWrapper)page));
            // Timeline page offers only the Day column, and the target page below offers only
            // Amount. Shop is never offered.
            Assert.Equal(new[] { "Day" }, SelectableColumns(page));
            select.SetSelectedColumn((WzpColumnSelectWrapper)page, "Day");
            page = CommitAndNext(wizard, ctrl, page);
            Assert.Equal(WzdColumnSelectPageTypeIDs.Target, select.GetColumnType((WzpColumnSelectWrapper)page));
            Assert.Equal(new[] { "Amount" }, SelectableColumns(page));
            select.SetSelectedColumn((WzpColumnSelectWrapper)page, "Amount");
            page = CommitAndNext(wizard, ctrl, page);

            var timeUnit = new TemplateTimeUnitSelectModel();
            Assert.Contains(TimeUnitType.MONTH, timeUnit.GetAvailableUnits((WzpTimeUnitSelectWrapper)page));
            timeUnit.SetTimeUnitType((WzpTimeUnitSelectWrapper)page, TimeUnitType.MONTH);
            page = CommitAndNext(wizard, ctrl, page);
            // After the time unit page the wizard reaches the preview page. That page is committed
            // directly because it is the last one, and CanComplete is then expected to be true.
            Assert.Equal(StepPageIDs.DataPreview, page.GetStepPageId());
            page.Commit();
            Assert.True(wizard.CanComplete(ctrl));

            using (var token = new OperationTokenSource())
            {
                // Content file is written inside the dataset folder, while the converted data goes
                // to DatasetOutputPath.
                var contentPath = Path.Combine(dt.DatasetPath, SodaGui.Properties.Resources.IDS_Dataset_ContentName);
                Assert.True(new TemplateCompleteModel().ExcecutionCompleteProcess(ctrl, contentPath, dt.DatasetOutputPath, token));
            }
            Assert.True(dt.LoadCoreObject());
            var rows = ReadCsv(dt.DatasetOutputPath);
            // Each month's rows collapse to one row dated on the first day of that month.
            Assert.Equal(new[] { "2024/01/01", "2024/02/01" }, Column(rows, "Day"));
            Assert.Equal(new[] { "3", "12" }, Column(rows, "Amount"));
            Assert.Equal("Amount", dt.ProcessContentWrap.GetTargetColumn().GetStr());
            // Finishing the wizard is expected to have added the dataset to the project's list.
            Assert.Contains(dt, project.ModelListItems);
        }

        [Fact]
        public void TemplateWizard_PageWithUnsatisfiedInputCannotGoOn()
        {
            var wizard = new TemplateWizardModel();
            var ctrl = StartTimelineConvert(wizard);
            WizardStepPageWrapper page;
            wizard.GetCurentPageID(ctrl, out page);

            // ファイルを選ばないままでは登録も「次へ」もできない
            Assert.False(new TemplateFileSelectModel().RegisterFile(new DataSet(), (WzpFileSelectWrapper)page));
            Assert.False(page.IsPageInputSatisfied());
            Assert.False(wizard.NextPage(ctrl));
            Assert.False(wizard.CanComplete(ctrl));
            wizard.GetCurentPageID(ctrl, out page);
            // Failed NextPage left the wizard on the file-select page.
            Assert.Equal(StepPageIDs.FileSelect, page.GetStepPageId());
        }

        [Fact]
        public void CustomWizard_ReadsTheFileAndBuildsTheDataSetWithItsSteps()
        {
            var data = Write("sales.csv", "Shop,Amount,Day", "A,10,2020/01/01", "B,25,2020/01/02", "C,40,2020/01/03");
            var manager = new CustomWizardModel().CreateCustomModeManager(SettingManager.CultureName);

            Dictionary<string, string[]> raw;
            Assert.True(new CustomReadFileModel().GetFileDictionary(data, out raw));
            // Raw dictionary maps each header to its column values in row order.
            Assert.Equal(new[] { "A", "B", "C" }, raw["Shop"]);
            Assert.Equal(new[] { "Shop", "Amount", "Day" }, new CustomAddProcessModel().GetFileDictionary(data).Select(c => c.Name));

            // A plain CSV needs no conversion, so the format reported is NONE.
            Assert.Equal((int)DataConvertFormatType.NONE, new CustomWizardModel().CrateCoreFileFormat(manager, data).GetFormat());

            using (var builder = ReadFiles(manager, data))
            {
                var dt = Build(builder, data);
                Assert.Equal(new[] { "Shop", "Amount", "Day" }, ReadCsv(dt.DatasetOutputPath)[0]);
                Assert.False(dt.IsConvertInputFile);
                // Reloading the dataset from its folder must give back the same source path list.
                Assert.Equal(new[] { data }, DataSet.LoadDataset(project, dt.DatasetPath).DatasetSourcePathList);

                // データセット結果の「データ型」タブ
                var types = new DatasetResultDataTypeTabModel().GetDataTypeList(dt.ProcessContentWrap, 0);
                // Inferred types follow column order: Shop is text, Amount is a number, Day is a
                // date.
                Assert.Equal(new[] { SodaGui.Properties.Resources.IDS_Enum_TrainingDataType_String, SodaGui.Properties.Resources.IDS_Enum_TrainingDataType_Number, SodaGui.Properties.Resources.IDS_Enum_TrainingDataType_Date },
                    types.Select(t => t.Type));
            }
        }

        [Fact]
        public void CustomDataJoin_TotalsTheSubFileOnTheKeyAndTheResultShowsTheJoin()
        {
            var customers = Write("customers.csv", "CustId,Name", "c1,Alice", "c2,Bob", "c3,Carol");
            var orders = Write("orders.csv", "CustId,Amount", "c1,10", "c2,5", "c1,20");
            // No key choice, so the default key is used, and the orders' Amount is summed per
            // customer.
            var dt = BuildJoined(customers, orders, null, "Amount");

            var rows = ReadCsv(dt.DatasetOutputPath);
            Assert.Equal(new[] { "Alice", "Bob", "Carol" }, Column(rows, "Name"));
            // Sum ends up in the last column. c1 gets 10+20=30 and c2 gets 5. c3 has no orders, so
            // its cell is empty.
            Assert.Equal(new[] { "30", "5", "" }, rows.Skip(1).Select(r => r.Last()));

            // データセット結果の「データ型」タブ
            var model = new DatasetResultDataTypeTabModel();
            Assert.True(model.IsUseDataJoinDataset(dt.ProcessContentWrap));
            int main = dt.ProcessContentWrap.GetMainFileIndex();
            var mainTypes = model.GetDataTypeList(dt.ProcessContentWrap, main);
            var join = model.GetDatajoinItemList(dt.ProcessContentWrap, mainTypes, main).Single();
            // LeftJoinKeyIndex indexes the main file's type list, and RightJoinKeyIndex indexes
            // the other file's DataTypeCollection.
            Assert.Equal("CustId", mainTypes[join.LeftJoinKeyIndex].Name);
            Assert.Equal("CustId", join.DataTypeCollection[join.RightJoinKeyIndex].Name);
        }

        [Fact]
        public void CustomDataJoin_TheJoinKeysChosenAreTheOnesUsed()
        {
            // 既定では数値の Id 同士で結合されるが、利用者は文字の Code 同士を選ぶ
            var main = Write("members.csv", "Id,Code,Name", "1,a,Alice", "2,b,Bob");
            var sub = Write("points.csv", "Code,Id,Points", "b,1,10", "a,2,20");
            var relation = new CustomDataJoinRelationSettingModel();
            var dt = BuildJoined(main, sub, (setting, item) =>
            {
                var rel = setting.RelationList.Single();
                // Default left key is checked first, so the test proves the later change takes
                // effect.
                Assert.Equal("Id", rel.LeftJoinKeys[rel.SelectedLeftJoinKeyIndex]);
                int code = rel.LeftJoinKeys.IndexOf("Code");
                // First call sets the left key to Code for relation 0. The second call then sets
                // the right key to the other file's Code column.
                relation.GetRefleshRelationItemList(setting, item, 0, code, 0);
                relation.GetRefleshRelationItemList(setting, item, 0, code, setting.RelationList.Single().RightJoinKeys.IndexOf("Code"));
            }, null);

            var rows = ReadCsv(dt.DatasetOutputPath);
            Assert.Equal(new[] { "Alice", "Bob" }, Column(rows, "Name"));
            // Joined on Code, Alice (a) gets 20 and Bob (b) gets 10. Joined on Id, these values
            // would be swapped.
            Assert.Equal(new[] { "20", "10" }, Column(rows, "Points"));

            var model = new DatasetResultDataTypeTabModel();
            int mainIndex = dt.ProcessContentWrap.GetMainFileIndex();
            var mainTypes = model.GetDataTypeList(dt.ProcessContentWrap, mainIndex);
            var join = model.GetDatajoinItemList(dt.ProcessContentWrap, mainTypes, mainIndex).Single();
            Assert.Equal("Code", mainTypes[join.LeftJoinKeyIndex].Name);
            Assert.Equal("Code", join.DataTypeCollection[join.RightJoinKeyIndex].Name);
        }

        [Fact]
        public void SameProcessStep_OnAnotherFileGivesTheSameColumns()
        {
            var customers = Write("customers.csv", "CustId,Name", "c1,Alice", "c2,Bob");
            var orders = Write("orders.csv", "CustId,Amount", "c1,10", "c2,5", "c1,20");
            var src = BuildJoined(customers, orders, null, "Amount");

            // 別ファイル選択 (CustomAnotherFileSelectViewModel): 元の入力ごとの列を示し、新しいファイルを割り当てる
            var select = new CustomAnotherFileSelectModel();
            // One input per file of the source dataset: customers at index 0, orders at index 1.
            Assert.Equal(2, select.GetFileSelectCount(src.ProcessContentWrap));
            var items = select.GetSelectableFileItemList(src.ProcessContentWrap, null, false);
            // Items[1] is the orders input, and its columns are listed in file order.
            Assert.Equal(new[] { "CustId", "Amount" }, items[1].ColumnNameList);
            var newOrders = Write("orders_feb.csv", "CustId,Amount", "c9,7", "c9,8");
            var newCustomers = Write("customers_feb.csv", "CustId,Name", "c9,Dave");
            int index;
            // A new file is matched to the input whose columns it has. Index is the input slot it
            // would fill.
            Assert.True(select.CheckInputFileMatching(src.ProcessContentWrap, newOrders, null, false, out index));
            Assert.Equal(1, index);
            Assert.True(select.CheckInputFileMatching(src.ProcessContentWrap, newCustomers, null, false, out index));
            Assert.Equal(0, index);

            var model = new DatasetCreateSameProcessStepModel();
            var dst = new DataSet();
            model.CreateDataset(project, dst, src.Name + "_feb");
            using (var token = new OperationTokenSource())
            {
                // New files are passed in input index order, customers first, to match the indexes
                // found above.
                Assert.True(model.ApplyAnotherFile(src, dst, new List<string> { newCustomers, newOrders }, token));
            }

            var srcRows = ReadCsv(src.DatasetOutputPath);
            var dstRows = ReadCsv(dst.DatasetOutputPath);
            Assert.Equal(srcRows[0], dstRows[0]);
            // Only customer c9 exists, and its orders sum to 7+8=15.
            Assert.Equal(new[] { "c9", "Dave", "15" }, dstRows[1]);
        }

        [Fact]
        public void SameProcessStep_FileWithoutTheStepsColumnsIsNotTaken()
        {
            var data = Write("sales.csv", "Shop,Amount", "A,10", "B,25");
            var manager = new CustomWizardModel().CreateCustomModeManager(SettingManager.CultureName);
            DataSet src;
            using (var builder = ReadFiles(manager, data))
            {
                src = Build(builder, data);
            }

            var other = Write("stock.csv", "Item,Count", "p,1");
            int index;
            Assert.False(new CustomAnotherFileSelectModel().CheckInputFileMatching(src.ProcessContentWrap, other, null, false, out index));
            // When no input matches, CheckInputFileMatching returns false and sets index to -1.
            Assert.Equal(-1, index);

            var model = new DatasetCreateSameProcessStepModel();
            var dst = new DataSet();
            model.CreateDataset(project, dst, "stock");
            using (var token = new OperationTokenSource())
            {
                // Applying the steps to a file without the needed columns throws, and no output
                // file may be left behind.
                Assert.ThrowsAny<Exception>(() => model.ApplyAnotherFile(src, dst, new List<string> { other }, token));
            }
            Assert.False(File.Exists(dst.DatasetOutputPath));
        }

        [Fact]
        public void DatasetExportedAndImportedBack_ListsTheSameSteps()
        {
            var customers = Write("customers.csv", "CustId,Name", "c1,Alice", "c2,Bob");
            var orders = Write("orders.csv", "CustId,Amount", "c1,10", "c2,5", "c1,20");
            var dt = BuildJoined(customers, orders, null, "Amount");
            // Each step is flattened to "Name|Target|Param" so step lists can be compared as plain
            // strings after import.
            var steps = dt.DatasetUtility.GetProcessingStep(dt.ProcessContentWrap).Select(s => s.Name + "|" + s.Target + "|" + s.Param).ToList();
            Assert.NotEmpty(steps);

            // 一覧の項目 (DatasetItem) から、ホーム画面のエクスポートと同じ呼び出し
            var item = new DatasetItem(dt);
            Assert.Equal(dt.Name, item.Name);
            Assert.True(item.CanMultiSelectDelete);
            var zip = Path.Combine(TempFolder, "exported.zip");
            var model = new ModelSettingModel();
            var errors = new List<string>();
            Assert.True(model.DatasetExport(item.Dataset, zip, errors, Guid.NewGuid().ToString(), true));
            Assert.Empty(errors);

            // Pause so the imported dataset, created within the same test, gets a folder distinct
            // from the exported one.
            Thread.Sleep(5);
            DataSet imported;
            Assert.True(model.DatasetImport(zip, project, out imported));
            // Import creates a new dataset folder but keeps the name, the steps and the output
            // rows.
            Assert.NotEqual(dt.DatasetPath, imported.DatasetPath);
            Assert.Equal(dt.Name, imported.Name);
            Assert.Equal(steps, imported.DatasetUtility.GetProcessingStep(imported.ProcessContentWrap).Select(s => s.Name + "|" + s.Target + "|" + s.Param));
            Assert.Equal(ReadCsv(dt.DatasetOutputPath), ReadCsv(imported.DatasetOutputPath));
        }
    }
}
