/*
 * Wraps a DataInsight model as a list item and moves or deletes its training data on disk.
 * MoveProject copies the training folder into the target project. It then repoints the model's
 * path, its project membership and the source dataset's path list, and only after that deletes the
 * original folder. DeleteItem deletes the model's own data before the base list item's deletion
 * runs.
 */
using System;
using System.IO;
using SodaGui.Models;
using SodaGui.Utility;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// データインサイトをあらわす項目
    /// </summary>
    public class DataInsightItem : ModelListItemBase
    {
        #region Constructors
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public DataInsightItem() : base(new DataInsight())
        {
        }

        public DataInsightItem(DataInsight di) : base(di)
        {
            // The current name is kept as a backup, and the hover and press flags start cleared.
            NameBackUp = this.Name;
            this.IsMouseOver = false;
            this.IsMouseDown = false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// データインサイト
        /// </summary>
        public DataInsight DataInsight
        {
            get => (DataInsight)LearnObjectBase;
        }

        /// <summary>
        /// 親データ無しのデータインサイト項目
        /// </summary>
        public bool IsNoParentDataInsightItem
        {
            get
            {
                bool ret = false;
                // With no project the result is false.
                if (DataInsight.Project != null)
                {
                    ret = DataInsight.Project.IsNoParentModelProject;
                }
                return ret;
            }
        }

        /// <summary>
        /// モデル作成日時取得
        /// </summary>
        public string DataInsightTime
        {
            get
            {
                string ret = String.Empty;
                if(DataInsight != null)
                {
                    // The '/' in this custom format is the culture's date separator, so the output
                    // can differ by culture.
                    ret = DataInsight.TrainingEndTime.ToString("yyyy/MM/dd");
                }
                return ret;
            }
        }
        #endregion

        #region Public Method
        /// <summary>
        /// データインサイトのデータを移動させる
        /// </summary>
        /// <param name="project">移動先プロジェクト</param>
        /// <returns>移動結果</returns>
        public bool MoveProject(Project project)
        {
            bool ret = false;

            try
            {
                string srcDir = DataInsight.TrainingPath;
                // Both paths start as the current training path. destDir is then rebuilt as the
                // target project folder combined with the name that FileUtility.GetFileName
                // returns for that path.
                string destDir = DataInsight.TrainingPath;

                destDir = Path.Combine(project.ProjectPath, FileUtility.GetFileName(destDir));

                // 学習データ移動
                ret = FileUtility.CopyDirectory(srcDir, destDir, true);
                // Nothing else changes unless the copy reports success, so a failed copy leaves
                // the model, both projects and the source folder as they were.
                if (ret == true)
                {
                    DataInsight.TrainingPath = destDir;

                    Project srcProject = DataInsight.Project;
                    // 移動先の追加前に削除する事が重要
                    srcProject.ModelListItems.Remove(DataInsight);
                    srcProject.ArrangeMentModelIndex();

                    project.ModelListItems.Add(DataInsight);
                    DataInsight.Project = project;

                    // 相対パス使用時は参照用ディレクトリを削除する
                    if (DataInsight.IsUseRelationPath() == true)
                    {
                        string refPath = Path.Combine(destDir
                            , Properties.Resources.IDS_ModelExport_RefDirName);
                        if (FileUtility.ExistsDirectory(refPath) == true)
                        {
                            FileUtility.DeleteDirectory(refPath);
                        }
                    }

                    // 作成元データセットが保持する学習パスの更新
                    if (DataInsight.IsCreateFromDataset)
                    {
                        var dataset = DataInsight.BaseDataset;
                        int idx = -1;
                        // IndexOf matches the old path exactly, so only an entry stored with the
                        // same string is replaced. Otherwise the list is left as it is.
                        idx = dataset.CreateTrainingPaths.IndexOf(srcDir);
                        if (0 <= idx)
                        {
                            dataset.CreateTrainingPaths[idx] = DataInsight.TrainingPath;
                        }
                    }

                    // 移動元は削除
                    FileUtility.DeleteDirectory(srcDir);
                }
            }
            catch
            {
                // Any exception thrown along the way is absorbed and reported as false.
                ret = false;
            }

            return ret;
        }
        
        /// <summary>
        /// データインサイトのデータを削除する
        /// </summary>
        public override void DeleteItem()
        {
            DataInsight.Delete();
            // モデルの削除を実施
            base.DeleteItem();
        }

        #endregion
    }
}
