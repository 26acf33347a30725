/*
 * Loads every stored project and sorts each one into a model, dataset or data-insight list. It
 * then makes sure each list has a project flagged IsNoParentModelProject, and records it in the
 * matching EmptyProject property. For each list the lookup first tries that flag, then a project
 * whose name matches the resource folder name, which is then flagged and saved. Only if both fail
 * does it delete the old empty-project directory and create a new project on disk. The header
 * command calls a virtual no-op that derived pages override.
 */
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.Views.Overlay;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SodaGui.ViewModels.Bases
{
    public class ProjectPageModel : ViewModelBase
    {
        public ProjectPageModel(Frame frame) : base(frame)
        {
            // HeaderCmd forwards to the virtual OnHeaderCmd, so derived pages change header
            // behaviour by overriding that method rather than replacing the command.
            HeaderCmd = new SimpleCommand(new CommandEventDelegate(OnHeaderCmd), null);
        }

        public ICommand HeaderCmd { get; private set; }
        private string headerTitle;
        public string HeaderTitle
        {
            get
            {
                return headerTitle;
            }
            protected set
            {
                SetProperty(ref headerTitle, value);
            }
        }

        /// <summary>
        /// Replaced by new collections on each UpdateLoadCompletedParametor call; these
        /// auto-properties raise no change notification of their own.
        /// </summary>
        protected ObservableCollection<ProjectItem> ModelProjectItemList { get; set; }
        protected ObservableCollection<ProjectItem> DatasetProjectItemList { get; set; }
        protected ObservableCollection<ProjectItem> DataInsightProjectItemList { get; set; }

        /// <summary>
        /// Null until UpdateLoadCompletedParametor has run, then set to the flagged project of each
        /// kind, found, flagged or newly created as needed.
        /// </summary>
        protected Project ModelEmptyProject { get; set; }
        protected Project DatasetEmptyProject { get; set; }
        protected Project DataInsightEmptyProject { get; set; }

        /// <summary>
        /// The lists are filled in temporaries and assigned only after the loop. The empty-project
        /// lookups then run on the new lists in the order model, dataset, data insight.
        /// </summary>
        public override void UpdateLoadCompletedParametor(object parametor)
        {
            // プロジェクト詳細情報リストを取得・作成
            ObservableCollection<Project> projectList = Project.GetProjects();
            ObservableCollection<ProjectItem> tempModelProjectItemList = new ObservableCollection<ProjectItem>();
            ObservableCollection<ProjectItem> tempDatasetProjectItemList = new ObservableCollection<ProjectItem>();
            ObservableCollection<ProjectItem> tempDataInsightProjectItemList = new ObservableCollection<ProjectItem>();

            foreach (Project project in projectList)
            {
                if (project.ItemType == ModelListItemType.Dataset)
                {
                    tempDatasetProjectItemList.Add(new ProjectItem(project));
                }
                else if (project.ItemType == ModelListItemType.DataInsight)
                {
                    tempDataInsightProjectItemList.Add(new ProjectItem(project));
                }
                else
                {
                    // Any ItemType other than Dataset or DataInsight lands in the model list,
                    // which is where the Training projects created below go.
                    tempModelProjectItemList.Add(new ProjectItem(project));
                }
            }

            ModelProjectItemList = tempModelProjectItemList;
            DatasetProjectItemList = tempDatasetProjectItemList;
            DataInsightProjectItemList = tempDataInsightProjectItemList;

            // モデルの空プロジェクトを取得
            // ①空プロジェクトなら取得
            ProjectItem projectItem = ModelProjectItemList.Where(proj => proj.Project.IsNoParentModelProject).FirstOrDefault();
            // If several projects carry the flag, FirstOrDefault keeps the first in list order; a
            // null here starts the fallback by name.
            if (null == projectItem)
            {
                // ②同プロジェクトを取得できなかった場合、プロジェクトリストから白民プロジェクトフォルダ名と同名の存在チェック
                ProjectItem instItem = ModelProjectItemList.FirstOrDefault(proj => proj.Name.Equals(Resources.IDS_DirectoryName_NoProjectModelFolder));
                // The name match uses string Equals, an exact ordinal comparison, so a folder name
                // that differs only in case is not matched.
                if (null == instItem)
                {
                    // ③フォルダ名が同じプロジェクトなし
                    // 空プロジェクトフォルダがあり、masterデータがないので、フォルダごと削除
                    if (FileUtility.ExistsDirectory(FileUtility.GetEmptyProjectPath()))
                    {
                        // Only the directory returned by GetEmptyProjectPath is removed, and it
                        // happens before Create runs; projects already in the list are left alone.
                        FileUtility.DeleteDirectory(FileUtility.GetEmptyProjectPath());
                    }
                    // 空プロジェクトを作成
                    Project emptyProject = new Project();
                    // Creates the project as ModelListItemType.Training under the resource folder
                    // name with an empty second argument, then appends it so the list includes it
                    // without a reload.
                    emptyProject.Create(Resources.IDS_DirectoryName_NoProjectModelFolder, string.Empty, ModelListItemType.Training, true);
                    projectItem = new ProjectItem(emptyProject);
                    ModelProjectItemList.Add(projectItem);
                    ModelEmptyProject = projectItem.Project;
                }
                else
                {
                    // ③フォルダ名が白民プロジェクトフォルダ名と同じプロジェクトあり
                    instItem.Project.IsNoParentModelProject = true;
                    // Saving writes the flag back, so on the next load the first lookup finds this
                    // project and the name fallback is not needed.
                    instItem.Project.Save();
                    ModelEmptyProject = instItem.Project;
                }
            }
            else
            {
                ModelEmptyProject = projectItem.Project;
            } 

            // データセットの空プロジェクトを取得
            // ①空プロジェクトなら取得
            ProjectItem datasetItem = DatasetProjectItemList.Where(proj => proj.Project.IsNoParentModelProject).FirstOrDefault();
            if (null == datasetItem)
            {
                // ②同プロジェクトを取得できなかった場合、プロジェクトリストから白民プロジェクトフォルダ名と同名の存在チェック
                ProjectItem instItem = DatasetProjectItemList.FirstOrDefault(proj => proj.Name.Equals(Resources.IDS_DirectoryName_NoProjectModelFolder));
                if (null == instItem)
                {
                    // ③フォルダ名が同じプロジェクトなし
                    // 空プロジェクトフォルダがあり、masterデータがないので、フォルダごと削除
                    if (FileUtility.ExistsDirectory(FileUtility.GetDatasetEmptyPtojectPath()))
                    {
                        // Same recovery as the model branch, but using the dataset path and
                        // ModelListItemType.Dataset.
                        FileUtility.DeleteDirectory(FileUtility.GetDatasetEmptyPtojectPath());
                    }
                    // 空プロジェクトを作成
                    Project emptyProject = new Project();
                    emptyProject.Create(Resources.IDS_DirectoryName_NoProjectModelFolder, string.Empty, ModelListItemType.Dataset, true);
                    datasetItem = new ProjectItem(emptyProject);
                    DatasetProjectItemList.Add(datasetItem);
                    DatasetEmptyProject = datasetItem.Project;
                }
                else
                {
                    // ③フォルダ名が白民プロジェクトフォルダ名と同じプロジェクトあり
                    instItem.Project.IsNoParentModelProject = true;
                    instItem.Project.Save();
                    DatasetEmptyProject = instItem.Project;
                }
            }
            else
            {
                DatasetEmptyProject = datasetItem.Project;
            }

            // データインサイトの空プロジェクトを取得
            // ①空プロジェクトなら取得
            ProjectItem dataInsightItem = DataInsightProjectItemList.Where(proj => proj.Project.IsNoParentModelProject).FirstOrDefault();
            if (null == dataInsightItem)
            {
                // ②同プロジェクトを取得できなかった場合、プロジェクトリストから白民プロジェクトフォルダ名と同名の存在チェック
                ProjectItem instItem = DataInsightProjectItemList.FirstOrDefault(proj => proj.Name.Equals(Resources.IDS_DirectoryName_NoProjectModelFolder));
                if (null == instItem)
                {
                    // ③フォルダ名が同じプロジェクトなし
                    // 空プロジェクトフォルダがあり、masterデータがないので、フォルダごと削除
                    if (FileUtility.ExistsDirectory(FileUtility.GetDataInsightEmptyPtojectPath()))
                    {
                        // This block mirrors the model and dataset blocks; a change to the lookup
                        // order has to be made in all three to keep them consistent.
                        FileUtility.DeleteDirectory(FileUtility.GetDataInsightEmptyPtojectPath());
                    }
                    // 空プロジェクトを作成
                    Project emptyProject = new Project();
                    emptyProject.Create(Resources.IDS_DirectoryName_NoProjectModelFolder, string.Empty, ModelListItemType.DataInsight, true);
                    dataInsightItem = new ProjectItem(emptyProject);
                    DataInsightProjectItemList.Add(dataInsightItem);
                    DataInsightEmptyProject = dataInsightItem.Project;
                }
                else
                {
                    // ③フォルダ名が白民プロジェクトフォルダ名と同じプロジェクトあり
                    instItem.Project.IsNoParentModelProject = true;
                    instItem.Project.Save();
                    DataInsightEmptyProject = instItem.Project;
                }
            }
            else
            {
                DataInsightEmptyProject = dataInsightItem.Project;
            }
        }

        /// <summary>
        /// Empty by default, so pages without header behaviour need no override.
        /// </summary>
        public virtual void OnHeaderCmd(object param) { }
    }
}
