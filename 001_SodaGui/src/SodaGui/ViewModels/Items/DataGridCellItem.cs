/*
 * Holds the text and display settings for one data grid cell: colors from DataGridCellColor, an
 * optional Brush background, a border position, bold, header and font-size flags, a tooltip, and a
 * flag on trimming trailing line breaks. Both constructors fill the styling properties with plain
 * defaults, so a caller only sets what differs. ToString returns the text, so the cell reads as
 * its text wherever it is turned into a string.
 */
using SodaGui.Models;
using System.Windows.Media;

namespace SodaGui.ViewModels.Items
{
    public class DataGridCellItem : Bases.SharedPropertyBase
    {
        /// <summary>
        /// ヘッダをのぞいて基本のコンストラクタ
        /// </summary>
        public DataGridCellItem()
        {
            // IsHeader, BorderPos and CustomBackground are not assigned here, so they keep their
            // type defaults: false, the enum's zero value and null.
            this.Text = string.Empty;
            this.Foreground = DataGridCellColor.Default;
            this.Background = DataGridCellColor.Default;
            this.IsBold = false;
            this.FontSize = DataGridCellFontSize.Baisic;
            IsTitleConvertLineSpace = true;
            this.ToolTip = string.Empty;   
        }

        /// <summary>
        /// 通常コンストラクタ
        /// </summary>
        /// <param name="text"></param>
        /// <param name="isTitleConvertLineSpace"></param>
        public DataGridCellItem(string text, bool isTitleConvertLineSpace = true)
        {
            this.Text = text;
            this.Foreground = DataGridCellColor.Default;
            this.Background = DataGridCellColor.Default;
            this.IsBold = false;
            this.IsHeader = false;
            this.FontSize = DataGridCellFontSize.Baisic;
            this.BorderPos = DataGridBorderPos.None;
            // isTitleConvertLineSpace defaults to true, so new DataGridCellItem("a") gets the same
            // setting as the parameterless constructor unless false is passed.
            this.IsTitleConvertLineSpace = isTitleConvertLineSpace;
        }

        /// <summary>
        /// 表示するテキスト
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// フォント色
        /// </summary>
        public DataGridCellColor Foreground { get; set; }

        /// <summary>
        /// 背景色
        /// </summary>
        public DataGridCellColor Background { get; set; }

        /// <summary>
        /// カスタム背景
        /// </summary>
        public Brush CustomBackground { get; set; }

        /// <summary>
        /// 枠線の位置
        /// </summary>
        public DataGridBorderPos BorderPos { get; set; }

        /// <summary>
        /// Trueの場合太字
        /// </summary>
        public bool IsBold { get; set; }

        /// <summary>
        /// ヘッダ行かどうか
        /// </summary>
        public bool IsHeader { get; set; }

        /// <summary>
        /// フォントサイズ
        /// </summary>
        public DataGridCellFontSize FontSize { get; set; }

        /// <summary>
        /// 行末の改行を取るかどうか
        /// </summary>
        public bool IsTitleConvertLineSpace { get; set; }

        /// <summary>
        /// Tool Tip
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// Returns Text unchanged, so a cell built with the parameterless constructor prints as an
        /// empty string.
        /// </summary>
        public override string ToString()
        {
            return this.Text;
        }
    }
}
