/*
 * Holds one DataInsight chosen elsewhere and exposes it as Selected, whose setter goes through the
 * base class's SetProperty rather than writing the field directly. The default constructor leaves
 * Selected null until a caller assigns it.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// データインサイトをあらわす項目
    /// </summary>
    public class SelectedDatainsightItem : SharedPropertyBase
    {
        #region Fields
        /// <summary>
        /// 選択されたデータインサイト
        /// </summary>
        private DataInsight selected;
        #endregion

        #region Constructors
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public SelectedDatainsightItem()
        {

        }
        #endregion

        #region Properties
        /// <summary>
        /// 選択されたデータインサイト
        /// </summary>
        public DataInsight Selected
        {
            get => selected;
            set => SetProperty(ref selected, value);
        }
        #endregion
    }
}
