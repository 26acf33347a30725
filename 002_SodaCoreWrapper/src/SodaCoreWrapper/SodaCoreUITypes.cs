/*
 * Wraps plugin text box, radio button and grid controls as managed objects built on
 * ProcessControlWrapper, each constructor handing its interface pointer to the base and then
 * calling init(). Radio button items are produced on demand as ProcessRadioButtonItem objects that
 * keep only their position and read or change the selection through their parent wrapper.
 * ProcessGridCell is a plain mutable holder pairing a row and column with a control wrapper.
 */
using System;
using System.Collections.Generic;

namespace SodaCoreWrapper
{
    public partial class ProcessTextBoxWrapper : ProcessControlWrapper
    {
        internal unsafe ProcessTextBoxWrapper(sodacore.PluginTextBox_i *pIF)
            : base(pIF)
        {
            init();
        }

        /// <summary>
        /// term(true) runs only on explicit disposal, term(false) runs on both explicit and
        /// finalizer paths, and base.Dispose sits in finally so the base cleanup still happens if
        /// either term call throws.
        /// </summary>
        override protected void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    term(true);
                }
                term(false);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    } // class ProcessTextBoxWrapper

    public partial class ProcessRadioButtonWrapper : ProcessControlWrapper
    {
        internal unsafe ProcessRadioButtonWrapper(sodacore.PluginRadioButton_i *pIF)
            : base(pIF)
        {
            init();
        }

        /// <summary>
        /// Same teardown order as the text box: term(true) only when disposing, then term(false),
        /// then base cleanup in finally.
        /// </summary>
        override protected void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    term(true);
                }
                term(false);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Get title of Box
        /// </summary>
        public string Title
        {
            get
            {
                return GetTitle().GetStr();
            }
        }

        /// <summary>
        /// All items
        /// </summary>
        public List<ProcessRadioButtonItem> Items
        {
            get
            {
                // A new list and new item objects are built on every read, so holding the returned
                // list does not track later changes to the item set.
                List<string> alsItems = this.GetItmes().ToStringList();
                List<ProcessRadioButtonItem> alsViewItems = new List<ProcessRadioButtonItem>();
                for (int i = 0; i < alsItems.Count; ++i)
                {
                    // The loop index becomes the item's index, tying each item to its position in
                    // the list that GetItmes returned; the selected index is matched against this
                    // position.
                    alsViewItems.Add(new ProcessRadioButtonItem(this, alsItems[i], i));
                }
                return alsViewItems;
            }
        }

        /// <summary>
        /// Get/Set Selected Item Index
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return GetSelectedIndex();
            }
            set
            {
                SetSelectedIndex(value);
            }
        }
    } // class ProcessRadioButtonWrapper

    public class ProcessRadioButtonItem
    {
        private ProcessRadioButtonWrapper parent_;
        private string text_;
        private int index_;

        public ProcessRadioButtonItem(ProcessRadioButtonWrapper parent, string text, int index)
        {
            this.parent_ = parent;
            this.text_ = text;
            this.index_ = index;
        }

        /// <summary>
        /// Get Text
        /// </summary>
        public string Text
        {
            get
            {
                return this.text_;
            }
        }

        /// <summary>
        /// Is Checked
        /// </summary>
        public bool IsChecked
        {
            get
            {
                // Compared live against the parent on every read, so only the item whose index
                // equals the current selection reports true. Example: with items A, B, C and
                // SelectedIndex 1, only B is checked.
                return this.index_ == this.parent_.GetSelectedIndex();
            }
            set
            {
                // Assigning false does nothing; assigning true moves the selection to this item,
                // so setting C.IsChecked to true makes SelectedIndex 2 and B then reads false.
                if (value)
                {
                    this.parent_.SetSelectedIndex(this.index_);
                }
            }
        }
    } // class ProcessRadioButtonItem

    public partial class ProcessGridWrapper : ProcessControlWrapper
    {
        internal unsafe ProcessGridWrapper(sodacore.PluginGrid_i *pIF)
            : base(pIF)
        {
            init();
        }

        override protected void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    term(true);
                }
                term(false);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    } // class ProcessGridWrapper

    public class ProcessGridCell
    {
        /// <summary>
        /// Row and column are meant to start at 0; the setters store any value without checking its
        /// range.
        /// </summary>
        int row_;
        int column_;
        /// <summary>
        /// Stays null until Content is assigned.
        /// </summary>
        ProcessControlWrapper content_;

        /// <summary>
        /// Row (First is 0)
        /// </summary>
        public int Row
        {
            get
            {
                return this.row_;
            }
            set
            {
                this.row_ = value;
            }
        }

        /// <summary>
        /// Column (First is 0)
        /// </summary>
        public int Column
        {
            get
            {
                return this.column_;
            }
            set
            {
                this.column_ = value;
            }
        }

        /// <summary>
        /// Content
        /// </summary>
        public ProcessControlWrapper Content
        {
            get
            {
                return this.content_;
            }
            set
            {
                this.content_ = value;
            }
        }
    } // class ProcessGridCell
} // namespace SodaCoreWrapper
