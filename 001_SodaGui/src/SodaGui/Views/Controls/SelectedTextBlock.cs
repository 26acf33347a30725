/*
 * Turns a TextBlock into text the user can select by dragging, copy from a context menu, and click
 * to open a link. On load it builds the text from the left, display and right parts when none is
 * set, finds the display part as the clickable range, and adds the menu. Mouse down clears the old
 * highlight and records a start position. Mouse move with the left button held repaints the
 * highlight and publishes SelectedText. Mouse up opens ActuallyLinkText only for a click that did
 * not move, landed on the link text and did not come from a drag.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;

namespace SodaGui.Views.Controls
{
    /// <summary>
    /// SelectedLinkTextBoxの処理を記載
    /// ・選択状態をとれる
    /// ・クリック処理でリンクを開く処理とする
    /// </summary>
    public class SelectedTextBlock : TextBlock
    {
        /// <summary>
        /// Raised on every move with the left button held, carrying the current selection text,
        /// which may be empty.
        /// </summary>
        public delegate void TextSelectedHandler(string SelectedText);

        public event TextSelectedHandler TextSelected;

        /// <summary>
        /// Written while dragging and read by the copy item. Mouse down does not clear it, so
        /// copying after a plain click copies the previous selection.
        /// </summary>
        public string SelectedText = string.Empty;

        /// <summary>Left側のリンク Text </summary>
        public static readonly DependencyProperty LinkLeftTextProperty
            = DependencyProperty.Register(
                "LinkLeftText",
                typeof(string),
                typeof(SelectedTextBlock),
                new PropertyMetadata(string.Empty));


        /// <summary>Right側のリンク Text</summary>
        public static readonly DependencyProperty LinkRightTextProperty
            = DependencyProperty.Register(
                "LinkRightText",
                typeof(string),
                typeof(SelectedTextBlock),
                new PropertyMetadata(string.Empty));


        /// <summary>Visibleのリンク Text</summary>
        public static readonly DependencyProperty LinkDispTextProperty
            = DependencyProperty.Register(
                "LinkDispText",
                typeof(string),
                typeof(SelectedTextBlock),
                new PropertyMetadata(string.Empty));


        /// <summary> 実際に開かれるリンク Text</summary>
        public static readonly DependencyProperty ActuallyLinkTextProperty
            = DependencyProperty.Register(
                "ActuallyLinkText",
                typeof(string),
                typeof(SelectedTextBlock),
                new PropertyMetadata(string.Empty));

        /// <summary>  LinkLogSendのカテゴリ情報</summary>
        public static readonly DependencyProperty LogSendLinkCategoryProperty
            = DependencyProperty.Register(
                "LogSendLinkCategory",
                typeof(string),
                typeof(SelectedTextBlock),
                new PropertyMetadata(string.Empty));

        /// <summary>  Documentのパスを付与するフラグ</summary>
        public static readonly DependencyProperty IsAttachDocumentBaseUrlProperty
            = DependencyProperty.Register(
                "IsAttachDocumentBaseUrl",
                typeof(bool),
                typeof(SelectedTextBlock),
                new PropertyMetadata(false));

        public SelectedTextBlock()
        {
            // Setup runs on Loaded, not here. Loaded can fire again when the control re-enters the
            // tree, and each time the link range and the context menu are rebuilt.
            this.Loaded += SelectedTextBlock_Loaded;
        }

        public string LinkRightText
        {
            get
            {
                return (string)this.GetValue(LinkRightTextProperty);
            }
            set
            {
                this.SetValue(LinkRightTextProperty, value);
            }
        }

        public string LinkLeftText
        {
            get
            {
                return (string)this.GetValue(LinkLeftTextProperty);
            }
            set
            {
                this.SetValue(LinkLeftTextProperty, value);
            }
        }

        public string LinkDispText
        {
            get
            {
                return (string)this.GetValue(LinkDispTextProperty);
            }
            set
            {
                this.SetValue(LinkDispTextProperty, value);
            }
        }

        public string ActuallyLinkText
        {
            get
            {
                return (string)this.GetValue(ActuallyLinkTextProperty);
            }
            set
            {
                this.SetValue(ActuallyLinkTextProperty, value);
            }
        }
        public string LogSendLinkCategory
        {
            get
            {
                return (string)this.GetValue(LogSendLinkCategoryProperty);
            }
            set
            {
                this.SetValue(LogSendLinkCategoryProperty, value);
            }
        }

        /// <summary>
        /// When true, ActuallyLinkText is joined to FileUtility.GetTutorialDocPath() before it is
        /// opened.
        /// </summary>
        public bool IsAttachDocumentBaseUrl
        {
            get
            {
                return (bool)this.GetValue(IsAttachDocumentBaseUrlProperty);
            }
            set
            {
                this.SetValue(IsAttachDocumentBaseUrlProperty, value);
            }
        }

        /// <summary>
        /// Set on mouse down and on each drag move. The highlighted range spans from the first
        /// position to the latest, in either direction.
        /// </summary>
        private TextPointer StartSelectPosition;
        private TextPointer EndSelectPosition;
        /// <summary>
        /// selectRange is the range currently highlighted, which InitRangeDeco clears.
        /// clickWordRange is where LinkDispText was found on load, and mouse up tests the click
        /// against it.
        /// </summary>
        private TextRange selectRange;
        private TextRange clickWordRange;

        /// <summary>
        /// Compared for exact equality on mouse up, so any pointer movement between down and up
        /// stops the link from opening.
        /// </summary>
        private Point saveMouseDownPoint;

        /// <summary>
        /// Set only when a drag shrinks a non-empty selection back to empty, so dragging back to
        /// the start still does not count as a click.
        /// </summary>
        private bool isSelectFlg = false;

        private void SelectedTextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            var selectedTextBlock = sender as TextBlock;

            var inlineCount = selectedTextBlock != null ? selectedTextBlock.Inlines.Count : 0;

            // Text is composed only when neither Text nor inlines were supplied; for example, left
            // "See ", display "guide" and right " here" give "See guide here".
            if (string.IsNullOrEmpty(this.Text) && inlineCount == 0)
            {
                this.Text = this.LinkLeftText + this.LinkDispText + this.LinkRightText;
            }

            // リンク文字の範囲を求める
            {
                // Only the first match that lies inside a single text run is found. With no match,
                // clickWordRange is null, the Contains call on mouse up throws, and its catch only
                // logs, so no link opens.
                this.clickWordRange = this.FindWordFromPosition(this.ContentStart, this.LinkDispText);
            }

            {
                this.ContextMenu = new ContextMenu();

                // copyItem設定
                var copyItem = new MenuItem();
                copyItem.Header = "コピー";
                copyItem.Click += this.CopyItem_Click;
                this.ContextMenu.Items.Add(copyItem);
            }
        }

        private void CopyItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Copies whatever SelectedText last held and then removes the highlight; any
                // failure is only logged.
                Clipboard.SetText(this.SelectedText);

                this.InitRangeDeco();
            }
            catch
            {
                Logger.Error(string.Format("[Error] SelectedLinkTextBlockError = {0}", "CopyClipBoard"));
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            try
            {
                {
                    // 前回の選択効果を消す
                    this.InitRangeDeco();
                }

                {
                    // 選択判定
                    this.isSelectFlg = false;
                }

                var pt = e.GetPosition(this);

                // Down時の場所
                this.saveMouseDownPoint = pt;

                this.StartSelectPosition = this.GetPositionFromPoint(pt, true);
            }
            catch
            {
                Logger.Error(string.Format("[Error] SelectedLinkTextBlockError = {0}", nameof(this.OnMouseLeftButtonDown)));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    var point = e.GetPosition(this);

                    this.EndSelectPosition = this.GetPositionFromPoint(point, true);

                    // 前回選択した状態を初期化

                    var allTextRange = new TextRange(this.ContentStart, this.ContentEnd);

                    // 初期化する
                    allTextRange.ApplyPropertyValue(TextElement.ForegroundProperty, this.Foreground);
                    allTextRange.ApplyPropertyValue(TextElement.BackgroundProperty, this.Background);

                    // After the whole text is reset to the control's own colours, only start to
                    // end is painted with a semi-transparent blue. That is how text falling out of
                    // a shrinking drag loses its highlight, and it also overwrites any colours the
                    // inlines had.
                    var selectStartPosiontion = this.StartSelectPosition;
                    var selectEndPosition = this.EndSelectPosition;

                    var textRange = new TextRange(selectStartPosiontion, selectEndPosition);

                    textRange.ApplyPropertyValue(TextElement.ForegroundProperty, this.Foreground);
                    textRange.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Color.FromArgb(100, 51, 153, 255)));

                    this.selectRange = textRange;

                    var beforeSelectText = this.SelectedText;

                    this.SelectedText = textRange.Text;

                    // A selection that existed and is now empty means the drag returned to its
                    // start.
                    if (!string.IsNullOrEmpty(beforeSelectText) && string.IsNullOrEmpty(this.SelectedText))
                    {
                        this.isSelectFlg = true;
                    }

                    // 選択状態を通知する
                    this.TextSelected?.Invoke(this.SelectedText);
                }
            }
            catch
            {
                Logger.Error(string.Format("[Error] SelectedLinkTextBlockError = {0}", nameof(this.OnMouseMove)));
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            try
            {
                // A set IsSelectAndDelete on the view model swallows this one mouse-up and is
                // cleared here, so the next click behaves normally.
                var vm = this.DataContext as ViewModelBase;

                if (vm?.IsSelectAndDelete == true)
                {
                    vm.IsSelectAndDelete = false;
                    return;
                }

                var point = e.GetPosition(this);

                var p = this.GetPositionFromPoint(point, true);

                var isContainWord = this.clickWordRange.Contains(p);

                if (this.saveMouseDownPoint == point && isContainWord == true && this.isSelectFlg == false)
                {
                    // ダウンした場所と同じ位置でリンク文字上、
                    // かつ選択無し状態​となる場合にリンク起動
                    var fullPath = this.IsAttachDocumentBaseUrl ? Path.Combine(FileUtility.GetTutorialDocPath(), this.ActuallyLinkText) : this.ActuallyLinkText;
                    // If this throws, the catch logs it and the click is not tracked.
                    Process.Start(fullPath);

                    this.isSelectFlg = false;

                    LogSendManager.TrackEvent("LinkClick_" + this.LogSendLinkCategory);
                }
            }
            catch
            {
                Logger.Error(string.Format("[Error] SelectedLinkTextBlockError = {0}", nameof(this.OnMouseLeftButtonUp)));
            }
        }

        private void InitRangeDeco()
        {
            try
            {
                // Restores only the last highlighted range and forgets it, so a second call does
                // nothing.
                if (this.selectRange != null)
                {
                    this.selectRange.ApplyPropertyValue(TextElement.ForegroundProperty, this.Foreground);
                    this.selectRange.ApplyPropertyValue(TextElement.BackgroundProperty, this.Background);
                    this.selectRange = null;
                }
            }
            catch
            {
                Logger.Error(string.Format("[Error] SelectedLinkTextBlockError = {0}", nameof(this.InitRangeDeco)));
            }
        }

        private TextRange FindWordFromPosition(TextPointer position, string word)
        {
            try
            {
                // Walks forward one context position at a time and searches each run's text from
                // the current position on. A word split across two runs is therefore never
                // matched.
                while (position != null)
                {
                    if (position.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                    {
                        int indexInRun = position.GetTextInRun(LogicalDirection.Forward).IndexOf(word);
                        if (indexInRun >= 0)
                        {
                            // An empty word matches at index 0, which gives an empty range at the
                            // start of the first run.
                            TextPointer start = position.GetPositionAtOffset(indexInRun);
                            TextPointer end = start.GetPositionAtOffset(word.Length);


                            return new TextRange(start, end);
                        }
                    }

                    position = position.GetNextContextPosition(LogicalDirection.Forward);
                }
            }
            catch
            {
                Logger.Error(string.Format("[Error] SelectedLinkTextBlockError = {0}", nameof(this.FindWordFromPosition)));
            }

            return null;
        }
    }
}
