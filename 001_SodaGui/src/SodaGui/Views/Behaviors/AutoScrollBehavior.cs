/*
 * Keeps a ScrollViewer pinned to its bottom while its content grows, as long as the user left it
 * at the bottom. Setting IsEndAutoScroll on a ScrollViewer attaches OnScrollChangedEvent to its
 * ScrollChanged event. That handler records, per viewer, whether the offset sits at the end in the
 * private IsEndPosition attached property. When the extent height changes, it scrolls to the end
 * only if that flag is set. IsEndPosition starts as true, so a fresh viewer follows new content
 * until the user scrolls away.
 */
using System.Windows;
using System.Windows.Controls;

namespace SodaGui.Views.Behaviors
{
    /// <summary>
    /// スクロールを自動でバーに追従させるための設定クラス
    /// </summary>
    public class AutoScrollBehavior
    {
        /// <summary>
        /// 自動制御を有効にするかどうかのbool値(Bound:WebBrowser.ActualHeight)
        /// </summary>
        public static readonly DependencyProperty IsEndAutoScrollProperty =
            DependencyProperty.RegisterAttached(
                "IsEndAutoScroll",
                typeof(bool),
                typeof(AutoScrollBehavior),
                new FrameworkPropertyMetadata(false, (sender, args) =>
                {
                    var isActivate = (bool)args.NewValue;

                    // Elements other than ScrollViewer are ignored. Removing the handler before
                    // possibly re-adding it means setting true twice leaves a single subscription,
                    // and setting false detaches it.
                    if (!(sender is ScrollViewer scroll)) { return; }

                    // 変更通知後、一旦イベント発火をOFFにする
                    scroll.ScrollChanged -= OnScrollChangedEvent;

                    // 変更通知後、Viewの表示範囲が変更されたときにイベントが発行されるよう処理
                    if (isActivate)
                    {
                        scroll.ScrollChanged += OnScrollChangedEvent;
                    }
                }));

        /// <summary>
        /// スクロールを自動でバーに追従させる際のバーの状態保持用のbool値
        /// </summary>
        static readonly DependencyProperty IsEndPositionProperty =
            DependencyProperty.RegisterAttached(
                "IsEndPosition",
                typeof(bool),
                typeof(AutoScrollBehavior),
                new FrameworkPropertyMetadata(true)
                );

        /// <summary>
        /// AutoScrollBehavior.IsEndAutoScrollプロパティを取得する
        /// </summary>
        /// <param name="obj">取得対象</param>
        public static bool GetIsEndAutoScroll(DependencyObject obj) => (bool)obj.GetValue(IsEndAutoScrollProperty);

        /// <summary>
        /// AutoScrollBehavior.IsEndAutoScrollプロパティを設定する
        /// </summary>
        /// <param name="obj">セット対象</param>
        /// <param name="value">セットする値</param>
        public static void SetIsEndAutoScroll(DependencyObject obj, bool value) => obj.SetValue(IsEndAutoScrollProperty, value);

        /// <summary>
        /// AutoScrollBehavior.IsEndPositionプロパティを取得する
        /// </summary>
        /// <param name="obj">取得対象</param>
        static bool GetIsEndPosition(DependencyObject obj) => (bool)obj.GetValue(IsEndPositionProperty);

        /// <summary>
        /// AutoScrollBehavior.IsEndPositionプロパティを設定する
        /// </summary>
        /// <param name="obj">セット対象</param>
        /// <param name="value">セットする値</param>
        static void SetIsEndPosition(DependencyObject obj, bool value) => obj.SetValue(IsEndPositionProperty, value);

        /// <summary>
        /// WebBrowserの表示範囲が変化したときにも実行する
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">ScrollChangedのイベント発生情報</param>
        static void OnScrollChangedEvent(object sender, ScrollChangedEventArgs e)
        {
            var autoScroll = false;

            if (sender is DependencyObject dependencyObject)
            {
                // 対象のViewにIsEndAutoScrollプロパティがあるかを調査する
                autoScroll = GetIsEndAutoScroll(dependencyObject);
            }

            // Returns unless the sender itself still has IsEndAutoScroll set to true; the flag is
            // read from the element on every event, not from captured state.
            if (!autoScroll) { return; }

            // A change with zero extent change comes from scrolling or from the viewport resizing,
            // so only then is the bottom state recorded again; for example VerticalOffset 300 with
            // ScrollableHeight 300 records true, while 250 records false.
            if (sender is ScrollViewer scroller)
            {
                // ExtentHeightは対象のオブジェクトの高さ
                if (e.ExtentHeightChange == 0)
                {
                    // ScrollableHeightは表示範囲から外にある部分の高さを表す
                    // これらが一致した場合はスクロールバーが最下部にある
                    var isEnd = scroller.VerticalOffset == scroller.ScrollableHeight;

                    // Helper.SetIsEndPositionはBehavior内部で定義されたbool値をDependency Propertyとして
                    // 持たせるようなメソッドです。
                    // 後述のGetIsEndPositionと組み合わせて、Viewの内容が変更された時にスクロールバーを自動で
                    // ボトムまで持っていくかを整理しています。
                    SetIsEndPosition(scroller, isEnd);
                }

                // When the extent changes, the recorded state is left untouched, so a viewer that
                // was at the end stays flagged; for example, if the content grows by 50 after the
                // user stood at 300 of 300, the view jumps to the new end.
                if (GetIsEndPosition(scroller) && e.ExtentHeightChange != 0)
                {
                    // Passing ExtentHeight overshoots the largest possible offset; ScrollViewer
                    // clamps it to ScrollableHeight, which lands on the bottom.
                    scroller.ScrollToVerticalOffset(scroller.ExtentHeight);
                }
            }
        }
    }
}
