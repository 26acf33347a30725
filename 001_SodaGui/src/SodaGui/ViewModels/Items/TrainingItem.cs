/*
 * Wraps a Training model as an item in the model list, on top of ModelListItemBase, and adds
 * evaluation display strings, update flags and date formatting. Its main job is MoveProject, which
 * moves a model's folder from one project to another. It copies the folder, then updates the
 * Training's path and project membership. When the model uses relation paths, it copies the
 * referenced data again. It also updates the source dataset's record of the path, and it deletes
 * the original folder last. Evaluation lookups and deletion pass straight through to the Training.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using System;
using System.Collections.Generic;
using System.IO;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// 学習モデルを表示する項目のアイテムクラス
    /// </summary>
    public class TrainingItem : ModelListItemBase
    {

        #region メンバー変数
        /// <summary>
        /// 検証データの結果文字列
        /// </summary>
        private string evaluationType;

        /// <summary>
        /// 検証データの結果の文字列に変換した値
        /// </summary>
        private string evaluationValue;

        /// <summary>
        /// 学習モデルクラス
        /// </summary>
        private Training training;

        /// <summary>
        /// アップデートをした学習モデルのアイテムか
        /// </summary>
        private bool isUpdateItem;

        /// <summary>
        /// アップデートを優先するソース含めた学習モデルのアイテムか
        /// </summary>
        private bool isUpdateSourceItem;

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrainingItem() : base(new Training()) 
        { 
            // LearnObjectBaseはベースクラスなので、Trainingとして扱う場合はキャストしたものを設定する
            training = LearnObjectBase as Training;

        }

        /// <summary>
        /// コンストラクタ　※読み取り専用
        /// </summary>
        public TrainingItem(Training trainingModel) : base(trainingModel)
        {
            // LearnObjectBaseはベースクラスなので、Trainingとして扱う場合はキャストしたものを設定する
            training = LearnObjectBase as Training;

            // Only this constructor records the starting name in NameBackUp and clears the
            // inherited mouse-over and mouse-down flags; the parameterless constructor leaves them
            // at their defaults.
            this.NameBackUp = Name;
            this.IsMouseOver = false;
            this.IsMouseDown = false;
        }

        /// <summary>
        /// 検証データの結果文字列
        /// </summary>
        public string EvaluationType
        {
            get { return evaluationType; }
            set { SetProperty(ref evaluationType, value, nameof(EvaluationType)); }
        }

        /// <summary>
        /// 検証データの結果の文字列に変換した値
        /// </summary>
        public string EvaluationValue
        {
            get { return evaluationValue; }
            set { SetProperty(ref evaluationValue, value, nameof(EvaluationValue)); }
        }

        /// <summary>
        /// 学習モデルクラス
        /// </summary>
        public Training Training
        {
            get { return training; }
        }

        public PredictionType PredictionType
        {
            get { return Training.PredictionType;  }
        }

        /// <summary>
        /// 学習モデルの作成期
        /// </summary>
        public string TrainingEndTime
        {
            get {
                string trainingEndTime = string.Empty;
                // A null Training gives an empty string; otherwise only the date part is shown,
                // and the slash in the custom format is replaced by the current culture's date
                // separator.
                if (Training != null)
                {
                    trainingEndTime = Training.TrainingEndTime.ToString("yyyy/MM/dd");
                }
                return trainingEndTime;
            }
        }

        /// <summary>
        /// 再学習またはモデル再学習モデルが保存されているプロジェクトの親学習モデルの存在しないデータか
        /// </summary>
        /// <remarks>再学習またはモデル再学習モデルが保存されているプロジェクトに親学習モデルがなく、再学習モデルの場合はTrue</remarks>
        public bool IsNoParentTrainingItem
        {
            get
            {
                bool result = false;
                // An item whose Training has no Project always reports false.
                if (Training.Project != null)
                {
                    result = Training.Project.IsNoParentModelProject;
                }

                return result;
            }
        }

        /// <summary>
        /// アップデートをした学習モデルのアイテムか
        /// </summary>
        public bool IsUpdateItem
        {
            get { return isUpdateItem; }
            set { SetProperty(ref isUpdateItem, value, nameof(IsUpdateItem)); }
        }


        /// <summary>
        /// アップデートを優先するソース含めた学習モデルのアイテムか
        /// </summary>
        public bool IsUpdateSourceItem
        {
            get { return isUpdateSourceItem; }
            set { SetProperty(ref isUpdateSourceItem, value, nameof(IsUpdateSourceItem)); }
        }

        /// <summary>
        ///　評価データを取得
        /// </summary>
        /// <param name="key">評価データの指定のキー</param>
        ///<returns>任意の評価データの値（double）</returns>
        public double GetEvaluationValue(string key)
        {
            // This only passes the call on to the Training, which decides how keys are handled and
            // what happens when one is missing.
            return training.GetEvaluationValue(key);
        }

        /// <summary>
        /// 評価Keyを保持しているかどうか
        /// </summary>
        /// <param name="key">評価データのキー</param>
        /// <returns>任意の評価データのキーが存在しているかどうか(存在する場合、true)</returns>
        public bool HasEvaluation(string key)
        {
            return training.HasEvaluation(key);
        }

        /// <summary>
        /// モデルをプロジェクトフォルダに移動
        /// </summary>
        /// <param name="project">学習モデルの移動先プロジェクト</param>
        public bool MoveProject(Project project)
        {
            // The result is true only when the first folder copy succeeds and nothing throws; if
            // that copy returns false, nothing is changed.
            bool result = false;

            try
            {
                #region コピータイプ　ファイルをプロジェクトの移動先にコピー
                //操作中選択アイテムの元パス、移動先パスを用意
                string orgModelPath = Training.TrainingPath;
                string refModelPath = Training.TrainingPath; // 仮

                // コピー先ディレクトリ
                string toRefModelPath = Path.Combine(project.ProjectPath, FileUtility.GetFileName(refModelPath));

                // The destination is a folder with the same name directly under the target
                // project's folder.
                result = FileUtility.CopyDirectory(refModelPath, toRefModelPath, true);
                #endregion

                // Everything below runs only after a successful copy. The original folder is
                // deleted at the very end because the relation-path copies still read from
                // orgModelPath. An exception at any step returns false, but steps already done,
                // such as the list moves or the path change, stay as they are.
                if (result)
                {
                    #region *項目の移動 モデルのアイテム等をクリア
                    //リストから削除する
                    Training.TrainingPath = toRefModelPath;
                    // The old project must be captured here, before Training.Project is reassigned
                    // below.
                    Project tempProject = Training.Project;

                    tempProject.ModelListItems.Remove(Training);
                    // This renumbers the models left in the old project after the removal.
                    tempProject.ArrangeMentModelIndex();
                    
                    project.ModelListItems.Add(Training);
                    Training.Project = project;
                    // ModelPathRelationsファイル に格納している場所からライブラリを参照している場合は、一緒に移動コピーさせる
                    if (Training.IsUseRelationPath())
                    {
                        // 相対パス対応で ライブラリをコピーしたターゲットフォルダーに、別途コピー
                        // ターゲット学習モデルの保存先ディレクトリのlibリファレンス移動先場所は削除：【13821】
                        // コピー先パスにコピーしてるフォルダがあれば削除を行う
                        var newReferenceLibPath = Path.Combine(toRefModelPath, Resources.IDS_ModelExport_RefDirName);
                        // Any lib reference folder already in the new location is removed before
                        // the core copies the model's referenced data files into the new folder.
                        if (FileUtility.ExistsDirectory(newReferenceLibPath))
                        {
                            FileUtility.DeleteDirectory(newReferenceLibPath);
                        }
                        // The core API takes its own path string type, so the path is converted
                        // first.
                        var toRefModelPathWrap = SodaCoreWrapperUtility.ConvertPathStringWrap(toRefModelPath);

                        Training.Core.DataAnalyzerProject.CopyModelReferencedDataFiles(Training.UsingLeaningModel, toRefModelPathWrap);
                        // ライブラリに含まれているファイルだが含まれていないフォルダを移動コピーする
                        var oldRecodingLeanDataPath = Path.Combine(orgModelPath, Resources.IDS_ModelExport_RefDirName, "learn_src");
                        var oldRecodingEvalDataPath = Path.Combine(orgModelPath, Resources.IDS_ModelExport_RefDirName, "eval_src");
                        var oldRecodingLearnPath = Path.Combine(orgModelPath, Resources.IDS_ModelUpdate_LearnOutputPath);
                        var oldRecodingEvalPath = Path.Combine(orgModelPath, Resources.IDS_ModelUpdate_EvalOutputPath);
                        var oldRecodingAllPath = Path.Combine(orgModelPath, Resources.IDS_ModelUpdate_AllOutputPath);
                        // Each of these five folders is copied from the original location only if
                        // it exists there; missing ones are skipped without error.
                        if (FileUtility.ExistsDirectory(oldRecodingLeanDataPath))
                        {
                            FileUtility.CopyDirectory(oldRecodingLeanDataPath,
                                                      Path.Combine(toRefModelPath, Resources.IDS_ModelExport_RefDirName, "learn_src"), true);
                        }
                        if (FileUtility.ExistsDirectory(oldRecodingEvalDataPath))
                        {
                            FileUtility.CopyDirectory(oldRecodingEvalDataPath,
                                                      Path.Combine(toRefModelPath, Resources.IDS_ModelExport_RefDirName, "eval_src"), true);
                        }
                        if (FileUtility.ExistsDirectory(oldRecodingLearnPath))
                        {
                            FileUtility.CopyDirectory(oldRecodingLearnPath,
                                                      Path.Combine(toRefModelPath, Resources.IDS_ModelUpdate_LearnOutputPath), true);
                        }
                        if (FileUtility.ExistsDirectory(oldRecodingEvalPath))
                        {
                            FileUtility.CopyDirectory(oldRecodingEvalPath,
                                                      Path.Combine(toRefModelPath, Resources.IDS_ModelUpdate_EvalOutputPath), true);
                        }
                        if (FileUtility.ExistsDirectory(oldRecodingAllPath))
                        {
                            FileUtility.CopyDirectory(oldRecodingAllPath,
                                                      Path.Combine(toRefModelPath, Resources.IDS_ModelUpdate_AllOutputPath), true);
                        }
                        // The core object is reloaded after the path change and the copies, so it
                        // is loaded from the new location.
                        Training.LoadCoreObject();
                    }
                    
                    //データセットから作った学習モデルか
                    if (Training.IsCreateFromDataset)
                    {
                        DataSet dataset = Training.BaseDataset;
                        int indexOfCreateTrainingPaths = -1;
                        //CreateTrainingPathsのパスを移動先に更新
                        indexOfCreateTrainingPaths = dataset.CreateTrainingPaths.IndexOf(orgModelPath);
                        // IndexOf returns -1 when the dataset has no record of the old path, and
                        // in that case the list is left unchanged.
                        if (0 <= indexOfCreateTrainingPaths)
                        {
                            dataset.CreateTrainingPaths[indexOfCreateTrainingPaths] = Training.TrainingPath;
                        }

                        //TrainingのEvalutionDataPathの設定
                        if (Training.IsSpecifiedEvaluationFile)
                        {
                            // When a separate evaluation file was specified, its path is rebuilt
                            // under the new model folder.
                            var evalPath = Path.Combine(Training.TrainingPath, Resources.IDS_Dataset_EvalOutputName);
                            Training.EvalutionDataPath = evalPath;
                        }
                    }

                    #endregion

                    #region *コピー元のファイルの削除
                    // 最後にコピー元ファイルの削除「Move」
                    FileUtility.DeleteDirectory(orgModelPath);
                    #endregion
                }

            }
            catch
            {
                // Any exception is caught here, and the only sign of it is the false result.
                result = false;
            }

            return result;
        }
        /// <summary>
        /// アイテム削除時に行う処理
        /// </summary>
        public override void DeleteItem()
        {
            //学習モデルの削除
            Training.Delete();
        }
    }
}
