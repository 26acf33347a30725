using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SodaCoreWrapper;
using Xunit;

namespace SodaGui.Tests
{
    public class DatasetWizardTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "SodaGuiWizardTests_" + Guid.NewGuid().ToString("N"));
        private readonly SodaClassFactoryWrapper factory = new SodaClassFactoryWrapper();
        private readonly DataAnalyzerProjectWrapper project;

        public DatasetWizardTests()
        {
            Directory.CreateDirectory(dir);
            project = (DataAnalyzerProjectWrapper)factory.CreateObject(typeof(DataAnalyzerProjectWrapper));
        }

        public void Dispose()
        {
            project.Dispose();
            factory.Dispose();
            Directory.Delete(dir, true);
        }

        private string Write(string name, params string[] lines)
        {
            var path = Path.Combine(dir, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        private static List<string[]> ReadCsv(string path) => File.ReadAllLines(path).Select(l => l.Split(',')).ToList();

        private static void CommitAndNext(TemplateWizardCtrlWrapper ctrl, WizardStepPageWrapper page)
        {
            Assert.True(page.IsPageInputSatisfied());
            page.Commit();
            if (ctrl.CanNext())
            {
                Assert.True(ctrl.MoveToNextPage());
            }
        }

        private TemplateWizardCtrlWrapper StartTableTemplate(TemplateManagerWrapper manager)
        {
            var spec = manager.GetTemplateList(PathStringWrapper.FromString("en-US")).First(t => t.GetName().GetStr() == "TableTarget");
            var ctrl = manager.CreateWizardController(spec);
            var patternPage = (WzpDataPatternSelectWrapper)ctrl.GetCurrentPage();
            patternPage.SetSelectedDataPattern(spec.GetDataPatterns().First(p => p.GetName().GetStr() == "OneTable"));
            CommitAndNext(ctrl, patternPage);
            return ctrl;
        }

        [Fact]
        public void TemplateWizardFromFileSelectToCompleteBuildsDataSetWithChosenColumns()
        {
            var data = Write("customers.csv", "ID,Age,City,Score,Bought", "1,34,Tokyo,0.5,yes", "2,45,Osaka,0.7,no", "3,29,Tokyo,0.1,yes", "4,52,Nagoya,0.9,no");
            using (var manager = project.CreateTemplateWizardManager())
            using (var ctrl = StartTableTemplate(manager))
            {
                var filePage = (WzpFileSelectWrapper)ctrl.GetCurrentPage();
                Assert.Equal(DataPatternIDs.Single, filePage.GetDataPatternId());
                filePage.RegisterFiles(PathStringListWrapper.FromStringList(new List<string> { data }));
                CommitAndNext(ctrl, filePage);

                var targetPage = (WzpColumnSelectWrapper)ctrl.GetCurrentPage();
                Assert.Equal(WzdColumnSelectPageTypeIDs.Target, targetPage.GetSelectTypeID());
                targetPage.SetSelectedColumns(CoreStringListWrapper.FromStringList(new List<string> { "Bought" }));
                CommitAndNext(ctrl, targetPage);

                var columnPage = (WzpColumnSelectWrapper)ctrl.GetCurrentPage();
                Assert.Equal(WzdColumnSelectPageTypeIDs.MultiSteps, columnPage.GetSelectTypeID());
                Assert.DoesNotContain("Bought", columnPage.GetCandidateColumnList().ToList().Select(c => c.GetColumnName().GetStr()));
                columnPage.SetSelectedColumns(CoreStringListWrapper.FromStringList(new List<string> { "Age", "City" }));
                CommitAndNext(ctrl, columnPage);

                var preview = (WzpDataPreviewWrapper)ctrl.GetCurrentPage();
                Assert.Equal(StepPageIDs.DataPreview, preview.GetStepPageId());
                Assert.Equal(new[] { "Bought", "Age", "City" }, preview.GetStepCurrentColumnList().ToList().Select(c => c.GetColumnName().GetStr()));
                CommitAndNext(ctrl, preview);
                Assert.False(ctrl.CanNext());
                Assert.True(ctrl.CanComplete());

                var contentPath = Path.Combine(dir, "out", "content.xml");
                var datasetPath = Path.Combine(dir, "out", "dataset.csv");
                using (var task = ctrl.WizardCompleteAsync(PathStringWrapper.FromString(contentPath), PathStringWrapper.FromString(datasetPath)))
                {
                    task.Join();
                }

                var rows = ReadCsv(datasetPath);
                Assert.Equal(new[] { "Bought", "Age", "City" }, rows[0]);
                Assert.Equal(new[] { "no", "45", "Osaka" }, rows[2]);
                Assert.Equal(5, rows.Count);

                using (var content = project.LoadProcessContent(PathStringWrapper.FromString(contentPath)))
                {
                    Assert.Equal("Bought", content.GetTargetColumn().GetStr());
                    Assert.Equal(0, content.FindMatchedFileIndex(PathStringWrapper.FromString(data)));

                    // 予測のファイルには目的変数がない
                    var newData = Write("new.csv", "ID,Age,City,Score", "9,38,Kobe,0.3");
                    Assert.Equal(-1, content.FindMatchedFileIndex(PathStringWrapper.FromString(newData)));
                    Assert.Equal(0, content.FindMatchedFileIndexForPrediction(null, PathStringWrapper.FromString(newData)));
                    var predPath = Path.Combine(dir, "pred", "input.csv");
                    using (var task = content.ProcessAsync(PathStringListWrapper.FromStringList(new List<string> { newData }), PathStringWrapper.FromString(predPath), 4u))
                    {
                        task.Join();
                    }
                    Assert.Equal(new[] { "", "38", "Kobe" }, ReadCsv(predPath)[1]);
                }
            }
        }

        [Fact]
        public void PageWhoseInputIsNotSatisfiedCannotMoveOn()
        {
            var data = Write("a.csv", "ID,Value,Label", "1,10,x", "2,20,y", "3,30,x");
            using (var manager = project.CreateTemplateWizardManager())
            using (var ctrl = StartTableTemplate(manager))
            {
                var filePage = (WzpFileSelectWrapper)ctrl.GetCurrentPage();
                Assert.False(filePage.IsPageInputSatisfied());
                Assert.Throws<SodaCoreException>(() => filePage.Commit());
                Assert.False(ctrl.CanNext());
                Assert.False(ctrl.MoveToNextPage());
                Assert.Equal(StepPageIDs.FileSelect, ctrl.GetCurrentPage().GetStepPageId());

                // 二つ登録しても一つのファイルのパターンでは進めない
                filePage.RegisterFiles(PathStringListWrapper.FromStringList(new List<string> { data, data }));
                Assert.False(filePage.IsPageInputSatisfied());

                filePage.RegisterFiles(PathStringListWrapper.FromStringList(new List<string> { data }));
                CommitAndNext(ctrl, filePage);
                var targetPage = (WzpColumnSelectWrapper)ctrl.GetCurrentPage();
                targetPage.SetSelectedColumns(CoreStringListWrapper.FromStringList(new List<string> { "NoSuchColumn" }));
                Assert.False(targetPage.IsPageInputSatisfied());
                Assert.Throws<SodaCoreException>(() => targetPage.Commit());
                Assert.False(ctrl.CanNext());
            }
        }

        private TemplateWizardCtrlWrapper StartTemplate(TemplateManagerWrapper manager, string name, string data)
        {
            var spec = manager.GetTemplateList(PathStringWrapper.FromString("en-US")).First(t => t.GetName().GetStr() == name);
            var ctrl = manager.CreateWizardController(spec);
            var patternPage = (WzpDataPatternSelectWrapper)ctrl.GetCurrentPage();
            patternPage.SetSelectedDataPattern(spec.GetDataPatterns().First());
            CommitAndNext(ctrl, patternPage);
            var filePage = (WzpFileSelectWrapper)ctrl.GetCurrentPage();
            filePage.RegisterFiles(PathStringListWrapper.FromStringList(new List<string> { data }));
            CommitAndNext(ctrl, filePage);
            return ctrl;
        }

        private static void SelectColumn(TemplateWizardCtrlWrapper ctrl, string column)
        {
            var page = (WzpColumnSelectWrapper)ctrl.GetCurrentPage();
            page.SetSelectedColumns(CoreStringListWrapper.FromStringList(new List<string> { column }));
            CommitAndNext(ctrl, page);
        }

        [Fact]
        public void ThresholdOutsideTheValueRangeIsNotAccepted()
        {
            var data = Write("amounts.csv", "Shop,Amount", "A,10", "B,25", "C,40");
            using (var manager = project.CreateTemplateWizardManager())
            using (var ctrl = StartTemplate(manager, "OverThreshold", data))
            {
                SelectColumn(ctrl, "Amount");
                var page = (WzpInputValueWrapper)ctrl.GetCurrentPage();
                Assert.Equal(Tuple.Create(10.0, 40.0), page.GetValueRange());
                page.SetCurrentValue(41);
                Assert.False(page.IsPageInputSatisfied());
                Assert.Throws<SodaCoreException>(() => page.Commit());
                page.SetCurrentValue(25);
                CommitAndNext(ctrl, page);

                var preview = (WzpDataPreviewWrapper)ctrl.GetCurrentPage();
                var values = DatasetPreview(preview)["Amount"];
                Assert.Equal(new[] { "0", "1", "1" }, values);
            }
        }

        [Fact]
        public void TimeLineTemplateTotalsPerSelectedTimeUnit()
        {
            var data = Write("sales.csv", "Date,Sales", "2024/01/05,1", "2024/01/20,2", "2024/02/03,4", "2024/02/28,8");
            using (var manager = project.CreateTemplateWizardManager())
            using (var ctrl = StartTemplate(manager, "DemandTotal", data))
            {
                SelectColumn(ctrl, "Date");
                SelectColumn(ctrl, "Sales");
                var page = (WzpTimeUnitSelectWrapper)ctrl.GetCurrentPage();
                Assert.Contains(TimeUnitType.MONTH, page.GetAvailableUnits());
                Assert.DoesNotContain(TimeUnitType.HOUR, page.GetAvailableUnits());
                page.SetSelectedUnitId(TimeUnitType.MONTH);
                CommitAndNext(ctrl, page);

                var preview = DatasetPreview((WzpDataPreviewWrapper)ctrl.GetCurrentPage());
                Assert.Equal(new[] { "2024/01/01", "2024/02/01" }, preview["Date"]);
                Assert.Equal(new[] { "3", "12" }, preview["Sales"]);
            }
        }

        /// <summary>DatasetWrapperUtility.GetDatasetPreviewColumnList と同じ読み方。</summary>
        private static Dictionary<string, string[]> DatasetPreview(WzpProcessorStepWrapper page)
        {
            var result = new Dictionary<string, string[]>();
            using (var scanner = page.GetStepCurrentPreviewScanner())
            {
                scanner.SetColumnFilterWithColumnList(page.GetStepCurrentColumnList());
                var headers = scanner.GetHeaderInfo().ToStringList();
                var rows = new List<RowWrapper>();
                RowWrapper row;
                while ((row = scanner.GetNextRow()) != null)
                {
                    rows.Add(row);
                }
                for (int i = 0; i < headers.Count; i++)
                {
                    result[headers[i]] = rows.Select(r => r.GetColumnValue(i).GetStr()).ToArray();
                }
            }
            return result;
        }

        private ProcessContentBuilderWrapper StartCustomMode(CustomModeManagerWrapper manager, params string[] paths)
        {
            var files = new List<ProcessInputFileWrapper>();
            foreach (var p in paths)
            {
                var f = manager.CreateInputFile();
                f.Initialize(PathStringWrapper.FromString(p));
                files.Add(f);
            }
            Assert.False(manager.WillVerticalJoin(files));
            var builder = manager.CreateContentBuilder();
            builder.PushCustomModeInputStep(manager.CreateInputFileList(files));
            return builder;
        }

        [Fact]
        public void CustomModeJoinOfTwoFilesOnKeyGivesJoinedRows()
        {
            var customers = Write("customers.csv", "CustId,Name", "c1,Alice", "c2,Bob", "c3,Carol");
            var orders = Write("orders.csv", "CustId,Amount", "c1,10", "c2,5", "c1,20");
            using (var manager = project.CreateCustomModeManager())
            using (var builder = StartCustomMode(manager, customers, orders))
            {
                Assert.Equal(2, builder.GetStepActivePreviewDatasets(0).Count);
                var join = manager.CreatePluginInfoMgr().GetPluginInfoList().ToList().First(p => builder.IsHorizontalJoinPlugin(p.GetPluginName()));
                Assert.NotNull(join);

                var setting = builder.CreateLatestStepHorizontalJoinSetting();
                Assert.Equal(new[] { "customers", "orders" }, setting.DatasetList.Select(d => d.Name));
                setting.SetMainDataAndInitPage2(0);
                var relation = setting.RelationList.Single();
                Assert.Equal("orders", relation.Name);
                Assert.Equal("CustId", relation.LeftJoinKeys[relation.SelectedLeftJoinKeyIndex]);
                Assert.Equal("CustId", relation.RightJoinKeys.ElementAt(relation.SelectedRightJoinKeyIndex));

                // orders は CustId が重複するので集計する (合計)
                setting.InitPage3();
                var amount = setting.AggregationFileList.Single().ColumnList.Single();
                Assert.Equal("Amount", amount.Name);
                amount.SelectedMethodIndex = amount.MethodList.IndexOf("Sum");

                builder.PushHorizontalJoinStepWithSetting(setting);
                Assert.True(builder.IsHorizontalJoinStep(1));
                Assert.Single(builder.GetStepActivePreviewDatasets(1));

                var outPath = Path.Combine(dir, "joined", "dataset.csv");
                using (var task = builder.BuildAsync(PathStringWrapper.FromString(Path.Combine(dir, "joined", "content.xml")), PathStringWrapper.FromString(outPath), 1u))
                {
                    task.Join();
                }
                var rows = ReadCsv(outPath);
                Assert.Equal(new[] { "CustId", "Name", "Amount" }, rows[0]);
                Assert.Equal(new[] { "c1", "Alice", "30" }, rows[1]);
                Assert.Equal(new[] { "c2", "Bob", "5" }, rows[2]);
                Assert.Equal(new[] { "c3", "Carol", "" }, rows[3]);
            }
        }

        [Fact]
        public void SavedCustomContentIsAppliedToOtherFilesAndNeedsTheirKeyColumns()
        {
            var contentPath = Path.Combine(dir, "built", "content.xml");
            using (var manager = project.CreateCustomModeManager())
            {
                using (var builder = StartCustomMode(manager, Write("m.csv", "Id,Name", "1,a", "2,b"), Write("s.csv", "Id,Qty", "1,3", "1,4", "2,5")))
                {
                    var setting = builder.CreateLatestStepHorizontalJoinSetting();
                    setting.SetMainDataAndInitPage2(0);
                    setting.InitPage3();
                    builder.PushHorizontalJoinStepWithSetting(setting);
                    using (var task = builder.BuildAsync(PathStringWrapper.FromString(contentPath), PathStringWrapper.FromString(Path.Combine(dir, "built", "data.csv")), 1u))
                    {
                        task.Join();
                    }
                }

                using (var content = project.LoadProcessContent(PathStringWrapper.FromString(contentPath)))
                {
                    Assert.Equal(ProcessContentBuildModeIDs.CustomMode, content.GetBuildMode());
                    Assert.Equal(new[] { "Id" }, content.GetInputRelation(0).GetLeftKeys().ToStringList());

                    var other = new List<string> { Write("m2.csv", "Id,Name", "7,x", "8,y"), Write("s2.csv", "Id,Qty", "8,10", "8,20") };
                    var outPath = Path.Combine(dir, "other", "data.csv");
                    using (var task = manager.ApplyAnotherFileAsync(PathStringListWrapper.FromStringList(other), content,
                        PathStringWrapper.FromString(Path.Combine(dir, "other", "content.xml")), PathStringWrapper.FromString(outPath), 1))
                    {
                        task.Join();
                    }
                    var rows = ReadCsv(outPath);
                    Assert.Equal(new[] { "7", "x", "" }, rows[1]);
                    Assert.Equal(new[] { "8", "y", "15" }, rows[2]);

                    using (var copy = manager.CreateContentBuilderForCopy(PathStringListWrapper.FromStringList(other), content))
                    {
                        Assert.True(copy.IsHorizontalJoinStep(1));
                        Assert.Equal("Qty", copy.GetStepHorizontalJoinSetting(1).AggregationFileList.Single().ColumnList.Single().Name);
                    }

                    var noKey = new List<string> { Write("m3.csv", "Code,Name", "7,x"), Write("s3.csv", "Id,Qty", "7,1") };
                    using (var task = manager.ApplyAnotherFileAsync(PathStringListWrapper.FromStringList(noKey), content,
                        PathStringWrapper.FromString(Path.Combine(dir, "bad", "content.xml")), PathStringWrapper.FromString(Path.Combine(dir, "bad", "data.csv")), 1))
                    {
                        var ex = Assert.Throws<SodaCoreException>(() => task.Join());
                        Assert.Equal((int)SodaResult.SODA_E_COLUMN_NOT_FOUND, ex.ErrorCode);
                    }
                }
            }
        }

        [Fact]
        public void CustomModeJoinOnKeysOfDifferentTypesIsRefused()
        {
            var left = Write("left.csv", "Id,Score", "1,10", "2,20");
            var right = Write("right.csv", "Code,When", "x1,2020/01/01", "x2,2020/01/02");
            using (var manager = project.CreateCustomModeManager())
            using (var builder = StartCustomMode(manager, left, right))
            {
                var setting = builder.CreateLatestStepHorizontalJoinSetting();
                setting.SetMainDataAndInitPage2(0);
                Assert.Empty(setting.RelationList.Single().RightJoinKeys);
                var ex = Assert.Throws<SodaCoreException>(() => setting.InitPage3());
                Assert.Equal((int)SodaResult.SODA_E_PROCESS_NO_JOIN_KEY, ex.ErrorCode);
            }
        }

        [Fact]
        public void FilterPluginWithoutValueIsRefusedAndWithValueFiltersRows()
        {
            var data = Write("sales.csv", "Shop,Amount", "A,10", "B,25", "C,40");
            var other = Write("stock.csv", "Item,Count", "p,1", "q,2");
            using (var manager = project.CreateCustomModeManager())
            using (var builder = StartCustomMode(manager, data, other))
            {
                var ds = builder.GetStepActivePreviewDatasets(0).First(d => d.GetName().GetStr() == "sales");
                var setting = builder.CreateLatestStepProcessParamSetting(CoreStringWrapper.FromString("RowFilter"), ds.GetDatasetID(),
                    CoreStringListWrapper.FromStringList(new List<string> { "Amount" }));
                var root = (ProcessControlListWrapper)setting.GetControl(false);
                var ex = Assert.Throws<SodaCoreException>(() => builder.PushPluginStepWithSetting(setting));
                Assert.Equal((int)SodaResult.SODA_E_PLUGIN_DISPLAY_MESSAGE, ex.ErrorCode);

                var condition = (ProcessComboBoxWrapper)root.Items[2];
                condition.SelectedItem = ">=";
                ((ProcessTextBoxWrapper)root.Items[3]).Text = "25";
                builder.PushPluginStepWithSetting(setting);

                var filtered = builder.GetStepActivePreviewDatasets(1).First(d => d.GetDatasetID() == ds.GetDatasetID());
                var rows = ReadCsv(filtered.GetPath().GetStr());
                Assert.Equal(new[] { "B", "C" }, rows.Skip(1).Select(r => r[0]));
            }
        }
    }
}
