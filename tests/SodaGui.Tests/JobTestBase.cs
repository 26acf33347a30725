/*
 * Gives job tests a base that points the static SettingManager.SettingFolder at a fresh temporary
 * folder for each test instance, then restores the old folder and deletes the temporary one on
 * Dispose. The folder setting is static, so every class built on this base joins the
 * SettingManager collection, whose definition turns off parallel runs. The helpers write CSV data
 * into that folder, create projects, and take trainings through the wizard's steps. A typical
 * order is NewProject, then WriteSeparable, then TrainAndLoad, or NewTraining followed by Run when
 * settings must change first. UpdateAndLoad takes a training that is already loaded as the old
 * model.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using SodaCoreWrapper;
using SodaGui.Constants;
using SodaGui.Models;
using SodaGui.Models.Overlay;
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
        /// <summary>
        /// This one name is used both by the collection definition and by each test class's
        /// Collection attribute.
        /// </summary>
        public const string Name = "SettingManager";
    }

    /// <summary>
    /// 仕事のテストの土台: 一時フォルダを設定フォルダにし (作業フォルダもその中)、終わったら元に戻して消す。
    /// モデルは学習ウィザードと同じ手順 (作成、学習データの読み込み、目的変数、評価データは自動分割) で RunTraining が学習する。
    /// </summary>
    public abstract class JobTestBase : IDisposable
    {
        private readonly string originalFolder;

        protected JobTestBase()
        {
            // The folder name joins the concrete test class name with a 32-digit hex Guid, so each
            // instance gets its own folder.
            TempFolder = Path.Combine(Path.GetTempPath(), "sodagui-" + GetType().Name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(TempFolder);
            // The previous value is saved before it is overwritten, so Dispose can put it back.
            originalFolder = SettingManager.SettingFolder;
            SettingManager.SettingFolder = TempFolder;
        }

        /// <summary>設定フォルダにした一時フォルダ</summary>
        protected string TempFolder { get; }

        public virtual void Dispose()
        {
            // The folder setting is restored before the delete. Only IOException is caught, so a
            // folder still in use does not make Dispose throw.
            SettingManager.SettingFolder = originalFolder;
            try { Directory.Delete(TempFolder, true); } catch (IOException) { }
        }

        protected string Write(string name, string text)
        {
            var path = Path.Combine(TempFolder, name);
            // Every helper-written file goes through here: UTF-8 without a byte order mark, placed
            // in TempFolder, with the full path returned.
            File.WriteAllText(path, text, new UTF8Encoding(false));
            return path;
        }

        /// <summary>id, x, color, y: x が 5 より大きければ yes (flipEvery 行に 1 行は逆)。color は関係のない列。</summary>
        protected string WriteSeparable(string name, int from, int count, int flipEvery = 0)
        {
            var sb = new StringBuilder("id,x,color,y\n");
            var colors = new[] { "red", "blue", "green" };
            for (int i = from; i < from + count; i++)
            {
                // x = (i * 37 % 100) / 10, which lies between 0.0 and 9.9. For example, i = 2
                // gives 74, so x is 7.4 (yes), and i = 3 gives 111 % 100 = 11, so x is 1.1 (no).
                double x = (i * 37 % 100) / 10.0;
                // The inequality acts as XOR: a row chosen by flipEvery gets the opposite label.
                // With flipEvery = 7, row 14 has x = 1.8 but is labelled yes. Row 0 is also
                // flipped, since 0 % 7 is 0. With flipEvery = 0, no row is flipped.
                bool yes = (x > 5) != (flipEvery > 0 && i % flipEvery == 0);
                // InvariantCulture keeps the decimal point as "." whatever the current culture, so
                // x parses the same everywhere.
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2},{3}\n", i, x, colors[i % 3], yes ? "yes" : "no");
            }
            return Write(name, sb.ToString());
        }

        /// <summary>ウィザードと同じ手順で学習を用意する: 作成、学習データ読み込み、目的変数、id 以外の列、評価データは自動分割。</summary>
        protected static Training NewTraining(Project project, string name, string dataPath, string target, PredictionType type = PredictionType.BinaryClassification)
        {
            var tm = new Training(project);
            Assert.True(tm.Create(project, name, string.Empty, dataPath));
            Assert.True(tm.LoadTrainingData(dataPath));
            tm.PredictionTargetName = target;
            tm.PredictionType = type;
            // Every column except id is used for learning, including the unrelated color column.
            tm.TrainingDatas.ForEach(td => td.IsUsed = td.Name != "id");
            SetAutoEvaluation(tm);
            return tm;
        }

        /// <summary>評価データの選択ページ (EvaluationFileSelectViewModel) の「学習データから自動で選ぶ」と同じ設定。</summary>
        protected static void SetAutoEvaluation(Training tm)
        {
            // The evaluation setting is taken from the core project's learning config, built over
            // the original column list.
            tm.CvInfo = tm.Core.DataAnalyzerProject.CreateLearningConfig(1, tm.OrgColumnList);
            tm.EvalDataPolisy = DataProcPolicyIDs.AutoPickingEvalData;
        }

        /// <summary>学習の進捗ページ (TrainingProgressViewModel) と同じく学習する。</summary>
        protected static SodaGuiResult Run(Training tm)
        {
            // The token source lives only for the one RunTraining call.
            using (var token = new OperationTokenSource())
            {
                return new TrainingProgressModel().RunTraining(tm, token);
            }
        }

        /// <summary>学習して、ホーム画面がモデルを開くように読み込み直す (LoadTraining と LoadCoreObject)。</summary>
        protected static Training TrainAndLoad(Project project, string name, string dataPath, string target, PredictionType type = PredictionType.BinaryClassification)
        {
            var tm = NewTraining(project, name, dataPath, target, type);
            Assert.Equal(SodaGuiResult.Success, Run(tm));
            // Reloading from TrainingPath makes later checks see what the training saved, not the
            // in-memory object.
            var loaded = Training.LoadTraining(project, tm.TrainingPath);
            Assert.True(loaded.LoadCoreObject());
            return loaded;
        }

        /// <summary>モデル更新のウィザードと同じく、元のモデル old を新しいデータで (元の学習データは使わずに) 学習して、ホーム画面と同じく読み込む。</summary>
        protected static Training UpdateAndLoad(Project project, string name, Training old, string dataPath)
        {
            // IsUseOldLearningData = false means the update learns from dataPath alone, without
            // the old model's training data.
            var update = new Training(project) { IsModelUpdateModel = true, ModelUpdateOldTraining = old, IsUseOldLearningData = false };
            Assert.True(update.Create(project, name, string.Empty, dataPath));
            Assert.True(update.LoadTrainingDataForModelUpdate(dataPath));
            SetAutoEvaluation(update);
            Assert.Equal(SodaGuiResult.Success, Run(update));
            var loaded = Training.LoadTraining(project, update.TrainingPath);
            Assert.True(loaded.LoadCoreObject());
            return loaded;
        }

        /// <summary>作業フォルダの中のプロジェクト (フォルダ)</summary>
        protected static Project NewProject(string name, ModelListItemType type = ModelListItemType.Training)
        {
            // The short pause keeps projects created back to back at least 5 ms apart.
            System.Threading.Thread.Sleep(5); // フォルダ名は作成時刻 (ミリ秒まで)
            var project = new Project();
            Assert.True(project.Create(name, string.Empty, type));
            return project;
        }
    }
}
