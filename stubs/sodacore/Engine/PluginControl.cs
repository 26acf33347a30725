// Stand-in for the native SodaCore engine: a custom-mode plugin's setting control (title, items, selection, text, children).
using System;
using System.Collections.Generic;

namespace sodacore.Engine
{
    public enum PluginControlKind
    {
        List,
        ComboBox,
        TextBlock,
        TextBox,
        RadioButton,
        Grid
    }

    public class PluginControl
    {
        public PluginControl(PluginControlKind kind) { Kind = kind; }

        public PluginControlKind Kind { get; }

        public string Title { get; set; } = string.Empty;

        public string Unit { get; set; } = string.Empty;

        public string Text { get; set; } = string.Empty;

        public List<string> Items { get; } = new List<string>();

        public int SelectedIndex { get; set; } = -1;

        public List<PluginControl> Children { get; } = new List<PluginControl>();

        /// <summary>中身が変わったときに呼ばれる。</summary>
        public event Action Changed;

        public void NotifyChanged()
        {
            Changed?.Invoke();
        }
    }
}
