/*
 * Adds text and grid access to the plugin control wrappers. Each property reads the native
 * PluginControl_i on every access, and the grid's Cells lays the child items out row by row.
 */
using System.Collections.Generic;

namespace SodaCoreWrapper
{
    public partial class ProcessTextBoxWrapper
    {
        /// <summary>見出し。</summary>
        public string Title
        {
            // Unwraps the string from GetTitle.
            get { return GetTitle().GetStr(); }
        }

        /// <summary>入力された文字列。読み取り専用なら変えません。</summary>
        public unsafe string Text
        {
            get { return IF<sodacore.PluginControl_i>()->GetText(); }
            set
            {
                // A write to a read-only box is dropped without an error.
                if (!IsReadOnly)
                {
                    IF<sodacore.PluginControl_i>()->SetText(value);
                }
            }
        }
    }

    public partial class ProcessTextBlockWrapper
    {
        /// <summary>表示する文字列。</summary>
        public unsafe string Text
        {
            get { return IF<sodacore.PluginControl_i>()->GetText(); }
        }
    }

    public partial class ProcessGridWrapper
    {
        /// <summary>列数。</summary>
        public unsafe int ColumnCount
        {
            get { return IF<sodacore.PluginControl_i>()->GetGridColumnCount(); }
        }

        /// <summary>セル (行, 列, 中のコントロール)。子コントロールを行ごとに列数ずつ並べたものです。</summary>
        public unsafe List<ProcessGridCell> Cells
        {
            get
            {
                var rc = new List<ProcessGridCell>();
                // The column count and the item count are read once, before the loop.
                int columns = ColumnCount;
                int cnt = GetItemCount();
                for (int i = 0; i < cnt; i++)
                {
                    // Row and column come from the item index. For example, with 3 columns, item 7
                    // is row 2, column 1.
                    rc.Add(new ProcessGridCell { Row = i / columns, Column = i % columns, Content = GetItem(i) });
                }
                return rc;
            }
        }
    }
}
