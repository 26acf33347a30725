/*
 * Adapts a Project model for the project list, writing Name and Description straight through to
 * the model and raising their change notifications itself, while LastUpdate formats the model's
 * UpdateTime with a date pattern taken from resources.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// プロジェクト一覧リストに表示する項目のアイテムのクラスです。
    /// </summary>
    public class ProjectItem : SharedPropertyBase
    {
        #region メンバー変数
        /// <summary>
        /// プロジェクトのクラス
        /// </summary>
        private Project project;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="project">プロジェクトのクラス</param>
        public ProjectItem(Project project)
        {
            this.project = project;
            // This captures the name as it was when the item was created; later writes to Name
            // don't touch it, so it keeps that value until a caller sets it.
            this.NameBackUp = Name;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 名前
        /// </summary>
        public string Name
        {
            get { return project.Name; }
            set 
            {
                // The value is written into the shared Project object, so any other holder of the
                // same project sees the new name at once.
                project.Name = value; 
                NotifyPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// 名前のバックアップ
        /// </summary>
        public string NameBackUp { get; set; }

        /// <summary>
        /// 概要
        /// </summary>
        public string Description
        {
            get { return project.Description; }
            set 
            {
                project.Description = value; 
                NotifyPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// 最終更新日
        /// </summary>
        public string LastUpdate
        {
            // The format string comes from resources, so changing the displayed date pattern means
            // editing the resource, not this code.
            get { return project.UpdateTime.ToString(Resources.IDS_DateTime_YMDFormat); }
        }

        /// <summary>
        /// プロジェクトのクラスプロパティ
        /// </summary>
        public Project Project
        {
            get { return project; }
        }

        /// <summary>
        /// プロジェクトのインデックス
        /// </summary>
        public int ProjectIndex { get; set; }
        #endregion

    }
}
