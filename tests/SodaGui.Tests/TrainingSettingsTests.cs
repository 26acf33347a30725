using System;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Text;
using SodaGui.Models;
using SodaGui.Utility;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>
    /// 学習設定 (列の選択と型、予測対象) のエクスポートとインポート (TrainingSettingManager)。
    /// </summary>
    [Collection(SettingManagerCollection.Name)]
    public class TrainingSettingsTests : IDisposable
    {
        private readonly string tempFolder = Path.Combine(Path.GetTempPath(), "sodagui-trainsettings-" + Guid.NewGuid().ToString("N"));
        private readonly string originalFolder;
        private readonly Project project;

        public TrainingSettingsTests()
        {
            Directory.CreateDirectory(tempFolder);
            originalFolder = SettingManager.SettingFolder;
            SettingManager.SettingFolder = tempFolder;
            project = new Project() { ProjectPath = Path.Combine(FileUtility.GetWorkSpacePath(), "project"), Name = "project" };
            Directory.CreateDirectory(project.ProjectPath);
        }

        public void Dispose()
        {
            SettingManager.SettingFolder = originalFolder;
            TrainingSettingManager.ClearSettings();
            try { Directory.Delete(tempFolder, true); } catch (IOException) { }
        }

        [Fact]
        public void TrainingSettings_ExportedAndImportedBack_GiveTheSameColumnSelection()
        {
            var tm = new Training(project);
            var sb = new StringBuilder("id,x,color,y\n");
            for (int i = 0; i < 50; i++)
            {
                double x = (i * 37 % 100) / 10.0;
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2},{3}\n", i, x, i % 2 == 0 ? "red" : "blue", x > 5 ? "yes" : "no");
            }
            string data = Path.Combine(tempFolder, "train.csv");
            File.WriteAllText(data, sb.ToString(), new UTF8Encoding(false));
            Assert.True(tm.Create(project, "settings", string.Empty, data));
            Assert.True(tm.LoadTrainingData(data));
            tm.TrainingDatas.ForEach(td => td.IsUsed = td.Name != "color");
            var expected = tm.TrainingDatas.Select(td => new { td.Name, IsUse = td.IsUsed, Type = td.DataType.GetLocalizedDescription() }).ToList();

            // 学習設定ページ (TrainingSettingViewModel) が登録する内容
            TrainingSettingManager.RegisterBasicSettings(new BasicSettings
            {
                PredictionTargetName = "y",
                ColumnInfoList = tm.TrainingDatas.Select(td => new ColumnInfo { Name = td.Name, IsUse = td.IsUsed, Type = td.DataType.GetLocalizedDescription() }).ToList(),
            });
            string json = Path.Combine(tempFolder, TrainingSettingManager.SettingFileName);
            Assert.True(TrainingSettingManager.ExportCurrentSettings(json));
            TrainingSettingManager.ClearSettings();

            var imported = TrainingSettingManager.ImportSettings(json);

            Assert.Equal("y", imported.BasicSettings.PredictionTargetName);
            Assert.Equal(expected, imported.BasicSettings.ColumnInfoList.Select(c => new { c.Name, c.IsUse, c.Type }).ToList());
            Assert.Same(imported, TrainingSettingManager.GetCurrentSettings());
        }
    }
}
