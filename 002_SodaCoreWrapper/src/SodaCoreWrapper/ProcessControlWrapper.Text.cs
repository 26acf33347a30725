namespace SodaCoreWrapper
{
    public partial class ProcessTextBoxWrapper
    {
        /// <summary>入力された文字列。</summary>
        public unsafe string Text
        {
            get { return IF<sodacore.PluginControl_i>()->GetText(); }
            set { IF<sodacore.PluginControl_i>()->SetText(value); }
        }
    }
}
