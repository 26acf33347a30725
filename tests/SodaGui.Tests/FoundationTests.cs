using System;
using System.IO;
using System.Linq;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Utility;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>
    /// SettingManager(静的)の設定フォルダを切り替えるテストの集まり。他のテストと並行して実行しない。
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class SettingManagerCollection
    {
        public const string Name = "SettingManager";
    }

    /// <summary>
    /// 設定の保存・読込、作業フォルダのパス規則、キャンセルトークンの規則のテスト。
    /// 設定フォルダは一時フォルダに切り替える。
    /// </summary>
    [Collection(SettingManagerCollection.Name)]
    public class FoundationTests : IDisposable
    {
        private readonly string originalFolder;
        private readonly string tempFolder;

        public FoundationTests()
        {
            originalFolder = SettingManager.SettingFolder;
            tempFolder = Path.Combine(Path.GetTempPath(), "SodaGuiFoundationTests_" + Guid.NewGuid().ToString("N"));
            SettingManager.SettingFolder = tempFolder;
            SettingManager.Load();
        }

        public void Dispose()
        {
            SettingManager.SettingFolder = originalFolder;
            if (Directory.Exists(tempFolder))
            {
                Directory.Delete(tempFolder, true);
            }
        }

        [Fact]
        public void Settings_AreSavedAndReadBack()
        {
            var version = new Version(4, 5, 0, 4);
            var questionnaireDate = new DateTime(2026, 1, 2, 3, 4, 5);
            SettingManager.IsFirstBoot = false;
            SettingManager.IsAutoUpdate = false;
            SettingManager.LastBootAppVersion = version;
            SettingManager.ModelListOrder = EvaluationType.Accuracy;
            SettingManager.LastQuestionnaireDate = questionnaireDate;
            SettingManager.LaunchCountForInsightPopup = 3;
            SettingManager.MainWindowWidth = 1024.5;
            SettingManager.DisplayedHintIdList.Add("advice_01");
            SettingManager.Save();

            SettingManager.IsAutoUpdate = true;
            SettingManager.LastBootAppVersion = new Version(1, 0);
            SettingManager.DisplayedHintIdList.Clear();
            SettingManager.Load();

            Assert.False(SettingManager.IsFirstBoot);
            Assert.False(SettingManager.IsAutoUpdate);
            Assert.Equal(version, SettingManager.LastBootAppVersion);
            Assert.Equal(EvaluationType.Accuracy, SettingManager.ModelListOrder);
            Assert.Equal(questionnaireDate, SettingManager.LastQuestionnaireDate);
            Assert.Equal(3, SettingManager.LaunchCountForInsightPopup);
            Assert.Equal(1024.5, SettingManager.MainWindowWidth);
            Assert.Equal(new[] { "advice_01" }, SettingManager.DisplayedHintIdList);
        }

        [Fact]
        public void Settings_WithoutFile_AreFirstBootDefaults()
        {
            Assert.False(File.Exists(Path.Combine(tempFolder, "settings.json")));
            Assert.True(SettingManager.IsFirstBoot);
            Assert.True(SettingManager.IsShowIntroduction);
            Assert.True(SettingManager.LastBootAppVersion < new Version(2, 0));
            Assert.Equal(default(DateTime), SettingManager.LastQuestionnaireDate);
            Assert.Empty(SettingManager.DisplayedHintIdList);
            Assert.Null(SettingManager.UsedFeatureInfo);
        }

        [Fact]
        public void Settings_BrokenFile_FallsBackToDefaults()
        {
            Directory.CreateDirectory(tempFolder);
            File.WriteAllText(Path.Combine(tempFolder, "settings.json"), "{ this is not json");
            SettingManager.IsFirstBoot = false;

            SettingManager.Load();

            Assert.True(SettingManager.IsFirstBoot);
        }

        [Fact]
        public void PredictReasonCountLimit_FollowsCapSetting()
        {
            SettingManager.IsPredictReasonCapRemoved = false;
            Assert.True(SettingManager.PredictReasonCountLimit > 0);

            SettingManager.IsPredictReasonCapRemoved = true;
            Assert.Equal(-1, SettingManager.PredictReasonCountLimit);
        }

        [Fact]
        public void WorkSpace_IsUnderSettingFolder_WithDatasetAndInsightFoldersAsProjectsSeeThem()
        {
            // 設定画面(VariousSettingTabModel)が表示し、Project がプロジェクトを置くワークスペース
            string workSpace = FileUtility.GetWorkSpacePath();

            Assert.Equal(Path.Combine(tempFolder, "WorkSpace"), workSpace);
            Assert.True(Directory.Exists(workSpace));

            // Project.GetProjects はワークスペース直下のフォルダを列挙し、この2つと Equals で比べる
            string datasetDir = FileUtility.GetDatasetDirectoryPath();
            string insightDir = FileUtility.GetDataInsightDirectoryPath();
            var children = Directory.GetDirectories(workSpace, "*", SearchOption.TopDirectoryOnly);
            Assert.Contains(datasetDir, children);
            Assert.Contains(insightDir, children);
            Assert.NotEqual(datasetDir, insightDir);

            // 一時作業フォルダはワークスペースの外(プロジェクトとして列挙されない)
            string coreWork = FileUtility.GetCoreWorkPath();
            Assert.DoesNotContain(coreWork, children);
            Assert.StartsWith(tempFolder, coreWork);
        }

        [Fact]
        public void PredictionOneCmd_IsBesideTheApplication()
        {
            string cmdPath = FileUtility.GetPredictionOneCmdPath();

            Assert.Equal(FileUtility.GetApplicationDirectory(), Path.GetDirectoryName(cmdPath));
            Assert.Equal("PredictionOneCmd.exe", Path.GetFileName(cmdPath));
        }

        [Fact]
        public void FirstPath_PicksFirstSupportedExtension()
        {
            var dropped = new[] { "/data/readme.txt", "/data/train.CSV", "/data/eval.tsv" };

            Assert.Equal("/data/train.CSV", FileUtility.GetFirstPath(dropped, new[] { ".csv", ".tsv" }));
            Assert.Equal("/data/readme.txt", FileUtility.GetFirstPath(dropped));
            Assert.Null(FileUtility.GetFirstPath(dropped, new[] { ".xlsx" }));
            Assert.Null(FileUtility.GetFirstPath(null, new[] { ".csv" }));
        }

        [Fact]
        public void CopyDirectory_CopiesTreeExceptExcludedFile_AndDeleteDirectoryRemovesIt()
        {
            string src = Path.Combine(tempFolder, "model");
            Directory.CreateDirectory(Path.Combine(src, "sub"));
            File.WriteAllText(Path.Combine(src, "training.xml"), "t");
            File.WriteAllText(Path.Combine(src, "summary.json"), "s");
            File.WriteAllText(Path.Combine(src, "sub", "data.csv"), "a,b\n1,2\n");
            string dst = Path.Combine(tempFolder, "export", "model");

            Assert.True(FileUtility.CopyDirectory(src, dst, true, "summary.json"));

            Assert.True(Path.Combine(dst, "training.xml").ExistsFile());
            Assert.False(Path.Combine(dst, "summary.json").ExistsFile());
            Assert.Equal("a,b\n1,2\n", File.ReadAllText(Path.Combine(dst, "sub", "data.csv")));

            FileUtility.DeleteDirectory(dst);
            Assert.False(FileUtility.ExistsDirectory(dst));
            Assert.False(FileUtility.CopyDirectory(Path.Combine(tempFolder, "missing"), dst, true));
        }

        [Fact]
        public void ConfigValue_IsReadFromAppSettings_AndMissingKeyIsEmpty()
        {
            Directory.CreateDirectory(tempFolder);
            string config = Path.Combine(tempFolder, "app.config");
            File.WriteAllText(config,
                "<configuration><appSettings><add key=\"UpdateJsonURL\" value=\"file:///update.json\" /></appSettings></configuration>");

            Assert.Equal("file:///update.json", FileUtility.GetConfigValue("UpdateJsonURL", config));
            Assert.Equal(string.Empty, FileUtility.GetConfigValue("Other", config));
            Assert.Equal(string.Empty, FileUtility.GetConfigValue("UpdateJsonURL", Path.Combine(tempFolder, "none.config")));
        }

        [Fact]
        public void Cancel_ReachesTheRunningTask()
        {
            var task = new FakeAsyncTask();
            using (var token = new OperationTokenSource())
            {
                token.SetAsyncTaskProxy(task);
                Assert.False(token.IsCancelRequested());

                token.Cancel();

                Assert.True(task.IsCancelRequested());
                Assert.True(token.IsCancelRequested());
                Assert.True(token.GetCancelToken().IsCancellationRequested);
                Assert.Throws<OperationCanceledException>(() => token.ThrowIfCancelRequested());
            }
        }

        [Fact]
        public void TaskSetAfterCancel_IsCancelledAtOnce_AndReleasedTaskIsNotCancelled()
        {
            var released = new FakeAsyncTask();
            var next = new FakeAsyncTask();
            var token = new OperationTokenSource();
            token.SetAsyncTaskProxy(released);
            token.SetAsyncTaskProxy(null);

            token.Cancel();
            token.SetAsyncTaskProxy(next);

            Assert.False(released.IsCancelRequested());
            Assert.True(next.IsCancelRequested());

            token.Dispose();
            token.Cancel();
        }

        [Fact]
        public void InterruptRequest_IsReadFromTheRunningTask()
        {
            var task = new FakeAsyncTask();
            using (var token = new OperationTokenSource())
            {
                Assert.False(token.IsInterruptRequested());
                token.SetAsyncTaskProxy(task);
                task.Interrupt();
                Assert.True(token.IsInterruptRequested());
                Assert.False(token.IsCancelRequested());
            }
        }

        /// <summary>SodaCore の非同期タスクの代わり(キャンセル・中断の要求を記録する)</summary>
        private class FakeAsyncTask : IAsyncTaskProxy
        {
            private bool cancel;
            private bool interrupt;

            public void Cancel() { cancel = true; }
            public void Interrupt() { interrupt = true; }
            public bool IsCancelRequested() { return cancel; }
            public bool IsInterruptRequested() { return interrupt; }
            public IAsyncTaskProxy.WaitResult WaitFor(uint millisec) { throw new NotSupportedException(); }
        }
    }
}
