/*
 * Tests for the home-screen model and project operations, run against projects in the test
 * workspace. Projects are created, renamed with their creation time kept, given a trained model
 * moved in from another project, and deleted. A trained model is exported to a zip and imported
 * into another project, and a zip without a learned model is refused. The model list is sorted by
 * AUC and by name. Each test trains real models through the same helper, so a failed run stops
 * that test at its first assertion.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using SodaCoreWrapper;
using SodaGui.Constants;
using SodaGui.Models;
using SodaGui.Models.Overlay;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>
    /// ホーム画面 (ModelSettingPageModel) の仕事: プロジェクト (フォルダ) の作成・名前の変更・モデルの移動・削除と、
    /// モデルの書出し (zip) と取込み。作業フォルダは一時フォルダに切り替える。
    /// </summary>
    [Collection(SettingManagerCollection.Name)]
    public class HomePageTests : JobTestBase
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own
        /// ModelSettingModel.
        /// </summary>
        private readonly ModelSettingModel model = new ModelSettingModel();

        public HomePageTests()
        {
            // Projects made in the tests need this parent folder; CreateDirectory does nothing if
            // the folder already exists.
            Directory.CreateDirectory(FileUtility.GetWorkSpacePath());
        }

        /// <summary>学習ウィザードと同じ手順で、x が 5 より大きければ yes になるデータからモデルを作る。</summary>
        private Training TrainModel(Project project, string name)
        {
            // The model learns target column y from 200 generated rows, and the run must succeed
            // so that later steps can find a learned model.
            var tm = NewTraining(project, name, WriteSeparable(name + ".csv", 0, 200), "y");
            Assert.Equal(SodaGuiResult.Success, Run(tm));
            return tm;
        }

        [Fact]
        public void ProjectFolders_AreCreatedRenamedGivenAMovedModelAndDeleted()
        {
            var first = NewProject("first");
            var second = NewProject("second");
            // The names are sorted before the comparison, so the test does not depend on the order
            // GetProjects returns.
            Assert.Equal(new[] { "first", "second" }, Project.GetProjects().Select(p => p.Name).OrderBy(n => n));

            var renamed = new ProjectItem(first) { Name = "renamed", Description = "about" };
            // SaveProject takes the stored project and the edited item, and reloading from disk
            // shows the new name and description were written to disk and not only set in memory.
            Assert.True(model.SaveProject(first, renamed));
            var reloaded = Project.Load(first.ProjectPath);
            Assert.Equal("renamed", reloaded.Name);
            Assert.Equal("about", reloaded.Description);
            // 保存し直しても作成日時はそのまま (フォルダの並びが読む)
            Assert.Equal(first.CreateTime.ToString("yyyy/MM/dd HH:mm:ss.fff"), reloaded.CreateTime.ToString("yyyy/MM/dd HH:mm:ss.fff"));

            var tm = TrainModel(first, "moved");
            var oldPath = tm.TrainingPath;
            // MoveProject updates tm in place: the old folder must be gone and TrainingPath must
            // now lie under the second project.
            Assert.True(new TrainingItem(tm).MoveProject(second));
            Assert.False(Directory.Exists(oldPath));
            Assert.StartsWith(second.ProjectPath, tm.TrainingPath);
            var loaded = Training.LoadTraining(second, tm.TrainingPath);
            Assert.Equal("moved", loaded.Name);
            // LoadCoreObject succeeding after the move shows the learned model files moved with
            // the folder.
            Assert.True(loaded.LoadCoreObject());

            // Both projects are reloaded from disk because the first one was renamed after it was
            // created.
            var items = new ObservableCollection<ProjectItem> { new ProjectItem(Project.Load(first.ProjectPath)), new ProjectItem(Project.Load(second.ProjectPath)) };
            // Removing items[1] deletes the second project's folder, which now also holds the
            // moved model.
            Assert.True(model.RemoveProject(items, items[1]));
            Assert.False(Directory.Exists(second.ProjectPath));
            Assert.Equal(new[] { "renamed" }, Project.GetProjects().Select(p => p.Name));
        }

        [Fact]
        public void ModelExportedToAZip_ImportsBackAsTheSameModel()
        {
            var project = NewProject("models");
            var tm = TrainModel(project, "exported");
            var zipPath = Path.Combine(TempFolder, "exported.zip");

            var errors = new List<string>();
            // すべてのファイルを書き出す (学習データはモデルのフォルダが持つ写し)
            Assert.True(model.ModelExport(tm, zipPath, errors, "export-test", true));
            Assert.True(File.Exists(zipPath));
            Assert.Empty(errors);

            var target = NewProject("imported");
            var datasetProject = new Project();
            // Import copies the model into the target project and returns a null DataSet for this
            // zip.
            Assert.True(model.ModelImport(zipPath, target, datasetProject, out Training imported, out DataSet dataset));
            Assert.Null(dataset);
            Assert.Equal("exported", imported.Name);
            Assert.Equal("y", imported.PredictionTargetName);
            Assert.StartsWith(target.ProjectPath, imported.TrainingPath);
            Assert.True(imported.LoadCoreObject());
            // Equal accuracy to six decimal places shows the imported model is the exported
            // learned model.
            Assert.Equal(tm.GetEvaluationValue(EvaluationType.Accuracy), imported.GetEvaluationValue(EvaluationType.Accuracy), 6);
        }

        [Fact]
        public void ModelImport_RefusesAZipWithoutALearnedModel()
        {
            var zipPath = Path.Combine(TempFolder, "not-a-model.zip");
            var source = Path.Combine(TempFolder, "not-a-model");
            Directory.CreateDirectory(source);
            // The folder holds only a bare model.xml, so the zip has the package's outline but no
            // learned model.
            File.WriteAllText(Path.Combine(source, "model.xml"), "<Training />");
            System.IO.Compression.ZipFile.CreateFromDirectory(source, zipPath);

            // Import must refuse the zip and leave the out Training null.
            Assert.False(model.ModelImport(zipPath, NewProject("target"), new Project(), out Training imported, out DataSet dataset));
            Assert.Null(imported);
        }

        [Fact]
        public void ModelsOutsideFolders_AreOrderedByTheChosenMetricAndByName()
        {
            // ホーム画面のモデル一覧 (ModelSettingPageModel.SortModelItems): フォルダの外のモデル 3 つ (行の 1/3, 1/5, 0 が逆の規則)、
            // 空のフォルダ、末尾のお気に入り用のダミー
            var project = NewProject("models");
            // Each call trains one model outside any folder, using its own rate of flipped rows,
            // and wraps it as a non-folder list item.
            Func<string, int, ModelListItem> outside = (name, flipEvery) =>
            {
                var tm = NewTraining(project, name, WriteSeparable(name + ".csv", 0, 200, flipEvery), "y");
                Assert.Equal(SodaGuiResult.Success, Run(tm));
                return new ModelListItem(false, new TrainingItem(tm), ModelListItemType.Training);
            };
            // The list starts unsorted, with the folder between the models and the dummy at the
            // end.
            var list = new ObservableCollection<ModelListItem>
            {
                outside("gamma", 3), outside("alpha", 5),
                new ModelListItem(true, new ProjectItem(NewProject("folder")), ModelListItemType.Training),
                outside("beta", 0),
                new ModelListItem(false, null, ModelListItemType.Training),
            };
            // The margin item has no training, so it is shown as "(dummy)".
            Func<string[]> order = () => list.Select(li => li.IsMarginItem ? "(dummy)" : li.SortTitle).ToArray();

            // AUC の高い順、値の無いフォルダはその後
            ViewModels.ModelListOrder.SortListItems(list, EvaluationType.AUC);
            // Worked order: beta has no flipped rows and the highest AUC, alpha flips 1 row in 5,
            // and gamma flips 1 in 3 and has the lowest AUC.
            Assert.Equal(new[] { "beta", "alpha", "gamma", "folder", "(dummy)" }, order());

            ViewModels.ModelListOrder.SortListItems(list, EvaluationType.Name);
            // By name, the folder is sorted by its title among the models, and the dummy stays
            // last.
            Assert.Equal(new[] { "alpha", "beta", "folder", "gamma", "(dummy)" }, order());
        }
    }
}
