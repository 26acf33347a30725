/*
 * Base for the learnable items a project holds, carrying name, description, owning project and
 * flags for the views. Save and RefreshUpdateTime succeed here without doing anything; DataSet
 * overrides both to write its file.
 */
namespace SodaGui.Models
{
    public class LearnObjectBase
    {
        public LearnObjectBase()
        {
            this.Name = null;
            this.Description = string.Empty;
            this.IsCrashData = false;
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public Project Project { get; set; }

        /// <summary>
        /// クラッシュが発生したモデルのデータか
        /// </summary>
        public bool IsCrashData { get; set; }

        /// <summary>
        /// お気に入りか
        /// </summary>
        public bool IsFavorite { get; set; }

        /// <summary>
        /// プロジェクトツリーページで削除対象か
        /// </summary>
        public bool IsSelectDeleteTarget { get; set; }


        public virtual bool Save()
        {
            return true;
        }

        public virtual bool RefreshUpdateTime()
        {
            return true;
        }
    }
}
