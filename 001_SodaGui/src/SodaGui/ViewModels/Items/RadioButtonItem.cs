using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// RadioButtonコントロールに表示する値のクラスです。
    /// </summary>
    public class RadioButtonItem : SharedPropertyBase
    {
        #region フィールド メンバ変数
        /// <summary>
        /// 選択状態
        /// </summary>
        private bool isChecked;

        /// <summary>
        /// 表示する文字
        /// </summary>
        private string text;

        /// <summary>
        /// 値
        /// </summary>
        private object value;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RadioButtonItem()
        {
            // Every constructor assigns all three properties through their setters. Unchecked,
            // empty text and a null value are the defaults for anything not passed.
            IsChecked = false;
            Text = string.Empty;
            Value = null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="text">RadioButtonで表示する文字</param>
        public RadioButtonItem(string text)
        {
            IsChecked = false;
            // Unlike the parameterless constructor, the text here is taken as given, so it may be
            // null.
            Text = text;
            Value = null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="isChecked">IsChecked</param>
        /// <param name="text">RadioButtonで表示する文字</param>
        public RadioButtonItem(bool isChecked, string text)
        {
            IsChecked = isChecked;
            Text = text;
            Value = null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="text">RadioButtonで表示する文字</param>
        /// <param name="value">値</param>
        public RadioButtonItem(string text, object value)
        {
            IsChecked = false;
            Text = text;
            Value = value;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="isChecked">IsChecked</param>
        /// <param name="text">RadioButtonで表示する文字</param>
        /// <param name="value">値</param>
        public RadioButtonItem(bool isChecked, string text, object value)
        {
            IsChecked = isChecked;
            Text = text;
            Value = value;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 選択状態
        /// </summary>

        public bool IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value, nameof(IsChecked)); }
        }

        /// <summary>
        /// 表示する文字
        /// </summary>
        public string Text
        {
            get { return text; }
            set { SetProperty(ref text, value, nameof(Text)); }
        }

        /// <summary>
        /// 値
        /// </summary>
        public object Value
        {
            // No value parameter exists in a getter, so value here is the field.
            get { return value; }
            // this. is required because the setter's implicit value parameter hides the field.
            // Without it, the parameter would be passed by ref and the field would never change.
            set { SetProperty(ref this.value, value, nameof(Value)); }
        }
        #endregion
    }
}
