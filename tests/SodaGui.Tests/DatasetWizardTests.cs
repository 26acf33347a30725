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
