/*
 * Wraps a native plugin control (a processing setting for custom mode) and exposes its title,
 * unit, items, selection and child controls. Engine change notifications are turned into
 * PropertyChanged events. The constructor reads the engine object from the native pointer and
 * subscribes to its Changed event. Dispose calls term to drop that subscription before the base
 * disposal runs. Child wrappers are built by control kind and copy the read-only flag, so every
 * control reached from a read-only one also refuses changes.
 */
using System;
using System.ComponentModel;

namespace SodaCoreWrapper
{
    /// <summary>カスタムモードの処理設定コントロールの基底です。エンジン側の変更で NativeChanged が呼ばれます。</summary>
    public class ProcessControlWrapper : SodaIFWrapper, INotifyPropertyChanged
    {
        private sodacore.Engine.PluginControl control_;

        internal unsafe ProcessControlWrapper(sodacore.PluginControl_i* pIF)
            : this((void*)pIF)
        {
        }

        private protected unsafe ProcessControlWrapper(void* pIF)
            : base(pIF)
        {
            control_ = ((sodacore.PluginControl_i*)pIF)->Object;
            // The handler stays attached until term(false) removes it, so the engine object keeps
            // a reference to this wrapper until Dispose runs.
            control_.Changed += OnControlChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>読み取り専用 (GetControl(true) とその子) なら、値を変えません。</summary>
        internal bool IsReadOnly { get; set; }

        private unsafe void OnControlChanged()
        {
            NativeChanged(null);
        }

        /// <summary>エンジン側でコントロールの中身が変わったときに呼ばれます。</summary>
        public virtual unsafe void NativeChanged(void* userData)
        {
            // A null property name tells WPF-style listeners that every property may have changed,
            // so they re-read all values.
            raise_PropertyChanged(this, new PropertyChangedEventArgs(null));
        }

        protected void raise_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(sender, e);
        }

        internal void init()
        {
        }

        internal void term(bool fromDestruct)
        {
            // When fromDestruct is true, nothing is detached here. Only the Dispose path passes
            // false.
            if (!fromDestruct && control_ != null)
            {
                control_.Changed -= OnControlChanged;
                control_ = null;
            }
        }

        public unsafe CoreStringWrapper GetTitle()
        {
            return new CoreStringWrapper(IF<sodacore.PluginControl_i>()->GetTitle());
        }

        public unsafe CoreStringWrapper GetUnit()
        {
            return new CoreStringWrapper(IF<sodacore.PluginControl_i>()->GetUnit());
        }

        public unsafe CoreStringImmutableListWrapper GetItmes()
        {
            return new CoreStringImmutableListWrapper(IF<sodacore.PluginControl_i>()->GetItems());
        }

        public unsafe int GetSelectedIndex()
        {
            return IF<sodacore.PluginControl_i>()->GetSelectedIndex();
        }

        public unsafe void SetSelectedIndex(int index)
        {
            // Writes to a read-only control are silently ignored rather than reported as errors.
            if (IsReadOnly)
            {
                return;
            }
            SodaError.Check(IF<sodacore.PluginControl_i>()->SetSelectedIndex(index));
        }

        public unsafe int GetItemCount()
        {
            return IF<sodacore.PluginControl_i>()->GetItemCount();
        }

        /// <summary>子コントロール。種類に合った派生ラッパーで返します。</summary>
        public unsafe ProcessControlWrapper GetItem(int index)
        {
            var item = NewItem(IF<sodacore.PluginControl_i>()->GetItem(index));
            // The child inherits the flag, so a read-only parent yields children whose
            // SetSelectedIndex does nothing.
            item.IsReadOnly = IsReadOnly;
            return item;
        }

        private static unsafe ProcessControlWrapper NewItem(sodacore.PluginControl_i* p)
        {
            // Any kind not listed falls to the default branch and becomes a ProcessGridWrapper.
            // For example, TextBox maps to ProcessTextBoxWrapper, while an unrecognised kind value
            // still gets a grid wrapper.
            switch ((sodacore.Engine.PluginControlKind)p->GetKind())
            {
            case sodacore.Engine.PluginControlKind.List:
                return new ProcessControlListWrapper((sodacore.PluginControlList_i*)p);
            case sodacore.Engine.PluginControlKind.ComboBox:
                return new ProcessComboBoxWrapper((sodacore.PluginComboBox_i*)p);
            case sodacore.Engine.PluginControlKind.TextBlock:
                return new ProcessTextBlockWrapper((sodacore.PluginTextBlock_i*)p);
            case sodacore.Engine.PluginControlKind.TextBox:
                return new ProcessTextBoxWrapper((sodacore.PluginTextBox_i*)p);
            case sodacore.Engine.PluginControlKind.RadioButton:
                return new ProcessRadioButtonWrapper((sodacore.PluginRadioButton_i*)p);
            default:
                return new ProcessGridWrapper((sodacore.PluginGrid_i*)p);
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                term(false);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
