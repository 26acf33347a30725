using System.Collections.Generic;
using SodaGui.Models;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// データセット選択ツリーの項目(フォルダまたはデータセット)
    /// <para>項目自身が子項目のリストで、フォルダの <see cref="Children"/> にフォルダ内のデータセットが入ります。</para>
    /// </summary>
    public class DatasetFolderTreeItem : List<DatasetFolderTreeItem>
    {
        /// <summary>表示名</summary>
        public string Name { get; set; }

        /// <summary>データセット(フォルダの場合はnull)</summary>
        public DataSet Dataset { get; set; }

        /// <summary>フォルダ内の項目</summary>
        public DatasetFolderTreeItem Children { get; set; }

        /// <summary>フォルダか</summary>
        public bool IsFolder { get; set; }

        /// <summary>フォルダ内の項目か</summary>
        public bool IsChildren { get; set; }
    }
}
