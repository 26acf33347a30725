using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Utility;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>
    /// データインサイトの作成（ウィザードと同じ手順で DataInsight と MkInsightRunCtx、PredictionOneCmd の代役）、
    /// インサイトの取込みと書出し（ModelSettingModel の DataInsightExport / DataInsightImport）のテスト。
    /// 作業フォルダは一時フォルダに切り替える。
    /// </summary>
    [Collection(SettingManagerCollection.Name)]
    public class InsightJobTests : IDisposable
    {
        private readonly string originalFolder;
        private readonly string tempFolder;

        public InsightJobTests()
        {
            originalFolder = SettingManager.SettingFolder;
            tempFolder = Path.Combine(Path.GetTempPath(), "SodaGuiInsightJobTests_" + Guid.NewGuid().ToString("N"));
            SettingManager.SettingFolder = tempFolder;
            Directory.CreateDirectory(tempFolder);
        }

        public void Dispose()
        {
            SettingManager.SettingFolder = originalFolder;
            if (Directory.Exists(tempFolder))
            {
                Directory.Delete(tempFolder, true);
            }
        }

        private Project NewProject(string name)
        {
            var path = Path.Combine(tempFolder, name);
            Directory.CreateDirectory(path);
            return new Project { ProjectPath = path };
        }

        private string WriteCsv()
        {
            var path = Path.Combine(tempFolder, "sales.csv");
            var sb = new StringBuilder("price,region,sold\n");
            for (int i = 0; i < 30; i++)
            {
                sb.AppendLine($"{i * 10},{(i % 2 == 0 ? "east" : "west")},{(i > 14 ? "yes" : "no")}");
            }
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
            return path;
        }

        /// <summary>インサイトの結果ファイル（一ページずつ）を書く。</summary>
        private static void WritePages(string dir)
        {
            File.WriteAllText(Path.Combine(dir, "0_summary.json"),
                "{\"summary_insights\":{\"selected\":[{\"col\":\"sold\",\"title\":\"target\",\"is_label\":true}]},\"ct\":0}");
            File.WriteAllText(Path.Combine(dir, "0_univariate.json"),
                "{\"univariate_insights\":{\"single_columns\":[{\"col\":\"price\"},{\"col\":\"region\"},{\"col\":\"sold\",\"is_label\":true}]},\"ct\":0}");
            File.WriteAllText(Path.Combine(dir, "0_multivariate.json"),
                "{\"multivariate_insights\":{\"pair_plot\":[{\"title\":\"price x sold\",\"chart_data\":{\"x_col\":\"price\",\"y_col\":\"sold\"}}]},\"ct\":0}");
        }

        /// <summary>
        /// ウィザードの手順: 作成、列の読込み、保存、使う列の選択、MkInsightRunCtx の実行、一覧の保存。
        /// 出来たインサイトはプロジェクトの読込みで見つかり、ページのファイルをインサイトのモデルで読める。
        /// </summary>
        [Fact]
        public void InsightCreatedLikeTheWizard_IsFoundByTheProject_AndItsPagesRead()
        {
            var project = NewProject("insights");
            var insight = new DataInsight(project);
            insight.Create(project, "sales", "", WriteCsv());
            Assert.True(insight.LoadTrainingData(insight.TrainingDataPath));
            Assert.True(insight.Save());
            Assert.Equal(new[] { "price", "region", "sold" }, insight.TrainingDatas.Select(td => td.Name));
            Assert.Equal(30, insight.TrainingDataRowCount);

            // 設定画面: ターゲットは sold、region は使わない
            insight.PredictionTargetName = "sold";
            var selected = (ColumnListWrapper)insight.CoreIns.ClassFactory.CreateObject(typeof(ColumnListWrapper));
            foreach (var td in insight.TrainingDatas.Where(td => td.Name != "region"))
            {
                selected.InsertAt(selected.GetSize(), td.Column);
            }
            insight.SelectedColumnList = selected;

            using (var ctx = new MkInsightRunCtx())
            {
                ctx.Initialize(insight.TrainingPath);
                ctx.SetDataFileInfo(insight.TrainingDataPath, insight.PredictionTargetName, insight.SelectedColumnList);
                ctx.Mode = MkInsightMode.ALL;
                ctx.ColumnsPerPage = DataInsight.ColumnsPerPage;
                Assert.Equal(0, ctx.GenerateInsightAsync(CancellationToken.None).Result);
                insight.Save();
                ctx.UpdateInsightOutputPathList();
                ctx.SaveInsightList(insight.TrainingPath);
            }

            var found = DataInsight.Load(project, project.ProjectPath).Single();
            Assert.Equal("sales", found.Name);
            Assert.Equal(insight.TrainingPath, found.TrainingPath);
            Assert.True(found.CheckIndispensableFile());

            var summaryPath = Directory.GetFiles(found.TrainingPath, DataInsight.OUTPUT_SUMMARY_JSON_FILE_NAME).Single();
            var summary = JsonConvert.DeserializeObject<SummaryInsightModel>(File.ReadAllText(summaryPath));
            Assert.NotNull(summary.SummaryInsights);
            var columns = Directory.GetFiles(found.TrainingPath, DataInsight.OUTPUT_UNIVARIATE_JSON_FILE_NAME)
                .Select(path => JsonConvert.DeserializeObject<UnivariateInsightModel>(File.ReadAllText(path)))
                .SelectMany(page => page.UnivariateInsights.SingleColumns)
                .ToList();
            Assert.Equal(new[] { "price", "sold" }, columns.Select(c => c.ColumnName));
            Assert.True(columns.Single(c => c.ColumnName == "sold").IsTargetColumn);
        }

        [Fact]
        public void ExportedInsight_ImportsAsANewInsightWithItsPages()
        {
            var project = NewProject("insights");
            var insight = new DataInsight(project);
            Assert.True(insight.Create(project, "sales", "", WriteCsv()));
            insight.IsFavorite = true;
            insight.Save();
            WritePages(insight.TrainingPath);

            var model = new ModelSettingModel();
            var zip = Path.Combine(tempFolder, "sales_insight.zip");
            Assert.True(model.DataInsightExport(insight, zip, new List<string>(), "EXPORT-1", false));
            Assert.True(File.Exists(zip));

            var importProject = NewProject("imported");
            Assert.True(model.DataInsightImport(zip, importProject, out DataInsight imported));

            Assert.Equal("sales", imported.Name);
            Assert.Equal("EXPORT-1", imported.ModelExportID);
            Assert.False(imported.IsFavorite);
            Assert.StartsWith(importProject.ProjectPath, imported.TrainingPath);
            // 書き出すときに元データの絶対パスは名前だけになる
            Assert.True(imported.IsUseRelationPath());
            Assert.True(DataInsight.IsTrainingDirectory(imported.TrainingPath));
            var page = JsonConvert.DeserializeObject<UnivariateInsightModel>(File.ReadAllText(Path.Combine(imported.TrainingPath, "0_univariate.json")));
            Assert.Equal(new[] { "price", "region", "sold" }, page.UnivariateInsights.SingleColumns.Select(c => c.ColumnName));
            // 元のインサイトはそのまま
            Assert.True(insight.IsFavorite);
            Assert.True(Path.IsPathRooted(insight.RelationTrainingDataPath));
        }

        [Fact]
        public void InsightWithoutResults_IsNotExported_AndAZipWithoutInsightIsNotImported()
        {
            var project = NewProject("insights");
            var insight = new DataInsight(project);
            insight.Create(project, "unfinished", "", WriteCsv());

            var model = new ModelSettingModel();
            var zip = Path.Combine(tempFolder, "unfinished.zip");
            Assert.False(model.DataInsightExport(insight, zip, new List<string>(), "EXPORT-2", false));

            // insight.xml しかないパッケージ
            var package = SodaCoreWrapper.ModelPackageWrapper.CreateInstance();
            package.Open(SodaCoreWrapper.PathStringWrapper.FromString(zip), true);
            package.AddItem(SodaCoreWrapper.PathStringWrapper.FromString(""),
                SodaCoreWrapper.PathStringWrapper.FromString(Path.Combine(insight.TrainingPath, DataInsight.InfoFileName)));
            package.Close(true);

            Assert.False(model.DataInsightImport(zip, NewProject("imported"), out DataInsight imported));
            Assert.Null(imported);
        }
    }
}
