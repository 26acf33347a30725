/*
 * Attaches drag-and-drop handling to a ListView. A left press on a Border named "ModelInfoBorder"
 * places a DragGhostAdorner and sets IsDragStartCurrentLVItem, and a mouse move then starts a Move
 * drag that carries the list's SelectedItems. The drag events scroll ModelListScrollViewer near
 * its edges, show or hide HilightGrid and move the ghost. On drop, a drag that began in this list
 * only calls SelectCommand again, while one from elsewhere sends the target DataContext and the
 * first dragged item to DropCommand. The flag and the adorner fields are shared by all handlers,
 * and each handler removes the ghost when its part of the drag ends.
 */
using SodaGui.Utility;
using SodaGui.Views.Adorner;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interactivity;
using DragDropEffects = System.Windows.DragDropEffects;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace SodaGui.Views.Behaviors
{
    /// <summary>
    /// ModelList の ListViewへドラッグ＆ドロップするために必要な動作を集めた添付ビヘイビア。
    /// </summary>
    public class ModelListListViewBehavior : Behavior<ListView>
    {
        /// <summary>
        /// Executed on left-button release with the clicked Button's DataContext or the list's
        /// SelectedItem, and on a drop that began in this same list with the first dragged item.
        /// </summary>
        public static readonly DependencyProperty SelectCommandProperty =
            DependencyProperty.Register("SelectCommand", typeof(ICommand), typeof(ModelListListViewBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Only used when the bound command is a SimpleCommand; it receives a Tuple&lt;object,
        /// object&gt; of the target list's DataContext and the dragged item.
        /// </summary>
        public static readonly DependencyProperty DropCommandProperty =
            DependencyProperty.Register("DropCommand", typeof(ICommand), typeof(ModelListListViewBehavior), new PropertyMetadata(null));

        /// <summary>スクロールバー付きビューの制御</summary>
        public static readonly DependencyProperty ModelListScrollViewerProperty =
            DependencyProperty.Register("ModelListScrollViewer", typeof(ScrollViewer), typeof(ModelListListViewBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Made visible on DragEnter for folder or margin items and hidden on DragLeave; it only
        /// has an effect when the bound element is a Grid.
        /// </summary>
        public static readonly DependencyProperty HilightGridProperty =
            DependencyProperty.Register("HilightGrid", typeof(FrameworkElement), typeof(ModelListListViewBehavior), new PropertyMetadata(null));

        /// <summary>
        /// WPF's DataObject uses the data's runtime type full name as the format, and
        /// ListView.SelectedItems has this type, so this name both recognises this list's drags and
        /// reads back their payload.
        /// </summary>
        private const string SelectedItemCollection = "System.Windows.Controls.SelectedItemCollection"; // for DragDrop

        /// <summary>
        /// Subtracted from the cursor Y measured on ModelListScrollViewer before the edge test in
        /// DragOver; for example, cursor Y 175 gives 10, which is below 15, so the list scrolls up
        /// by 30.
        /// </summary>
        private const double ScrollViewerYPos = 165;

        private const double SclollableRange = 15;

        private const double ScrollAmount = 30;

        /// <summary>
        /// VerticalOffset taken at mouse-down; QueryContinueDrag compares it with the current
        /// offset to shift the ghost by how far the list has scrolled since then.
        /// </summary>
        private double scrollViewerOffset;

        private DragGhostAdorner adorner;
        private AdornerLayer adornerLayer;

        public ScrollViewer ModelListScrollViewer
        {
            get { return (ScrollViewer)GetValue(ModelListScrollViewerProperty); }
            set { SetValue(ModelListScrollViewerProperty, value); }
        }

        public FrameworkElement HilightGrid
        {
            get { return (FrameworkElement)GetValue(HilightGridProperty); }
            set { SetValue(HilightGridProperty, value); }
        }

        /// <summary>ドロップ用コマンド</summary>
        public ICommand DropCommand
        {
            get { return (ICommand)GetValue(DropCommandProperty); }
            set { SetValue(DropCommandProperty, value); }
        }

        /// <summary>リストアイテムの選択操作用コマンド</summary>
        public ICommand SelectCommand
        {
            get { return (ICommand)GetValue(SelectCommandProperty); }
            set { SetValue(SelectCommandProperty, value); }
        }

        /// <summary>
        /// ドラッグし始めがリストビュー内のアイテムかを調べるプロパティ
        /// </summary>
        public bool IsDragStartCurrentLVItem { get; private set; }

        protected override void OnAttached()
        {
            base.OnAttached();

            // ドラッグオーバー関連イベント監視
            AssociatedObject.DragOver += AssociatedObject_DragOver; // 不要な警告や例外を防ぐため
            AssociatedObject.DragLeave += AssociatedObject_DragLeave; // 不要な警告や例外を防ぐため
            AssociatedObject.DragEnter += AssociatedObject_DragEnter;
            AssociatedObject.Drop += ListView_Drop;

            // ドラッグ開始イベント監視
            AssociatedObject.PreviewMouseMove += AssociatedObject_PreviewMouseMove;
            AssociatedObject.PreviewMouseLeftButtonDown += AssociatedObject_PreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseLeftButtonUp += AssociatedObject_PreviewMouseLeftButtonUp;
            AssociatedObject.QueryContinueDrag += AssociatedObject_QueryContinueDrag;

            // Looked up only once, at attach time. If no layer exists then, no ghost is ever
            // created and every removal branch is skipped.
            adornerLayer = AdornerLayer.GetAdornerLayer(AssociatedObject);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.DragOver -= AssociatedObject_DragOver; // 不要な警告や例外を防ぐため
            AssociatedObject.DragLeave -= AssociatedObject_DragLeave; // 不要な警告や例外を防ぐため
            AssociatedObject.DragEnter -= AssociatedObject_DragEnter;
            AssociatedObject.Drop -= ListView_Drop;

            AssociatedObject.PreviewMouseMove -= AssociatedObject_PreviewMouseMove;
            AssociatedObject.PreviewMouseLeftButtonDown -= AssociatedObject_PreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseLeftButtonUp -= AssociatedObject_PreviewMouseLeftButtonUp;
            AssociatedObject.QueryContinueDrag -= AssociatedObject_QueryContinueDrag;
        }

        /// <summary>
        /// ListViewItem内のマウス左クリック時のクリック開始時のイベント
        /// <para>ModelListItemControllerに対する処理。ドラッグ（選択）開始もList内クリックから始まるから。</para>
        /// </summary>
        /// <param name="sender"><see cref="ListViewItem"/></param>
        /// <param name="e"></param>
        private void AssociatedObject_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Border itemBorder = null;

            const string targetBorderName = "ModelInfoBorder";
            // Climbs the logical Parent and falls back to TemplatedParent, so a click on an
            // element inside a template still reaches the named border above it.
            for (FrameworkElement fe = e.OriginalSource as FrameworkElement; fe != null; fe = fe.Parent as FrameworkElement ?? fe.TemplatedParent as FrameworkElement)
            {
                var border = fe as Border;
                if (border != null && border.Name.Equals(targetBorderName))
                {
                    itemBorder = border;
                    break;
                }
            }

            // The flag stays false here, so clicks outside an item border can never start a drag.
            if (itemBorder == null)
            {
                // クリック押した時のOriginalSourceが予期してない部分だったら
                return;
            }

            if (adornerLayer != null)
            {
                // The ghost is built over the found border and placed from the cursor point
                // measured inside that border.
                adorner = new DragGhostAdorner(itemBorder, 0.6, CursorUtility.GetNowPosition(itemBorder));
                adornerLayer.Add(adorner);
                // Reads ModelListScrollViewer, so that property must be bound whenever an adorner
                // layer exists.
                scrollViewerOffset = ModelListScrollViewer.VerticalOffset;
            }

            // Set even when no ghost was made; it gates the drag start in PreviewMouseMove and
            // tells DragEnter and Drop that the drag began in this list.
            IsDragStartCurrentLVItem = true;
        }

        /// <summary>
        /// ListViewItem内のマウス左クリックソース解放時のイベント
        /// <para>ModelListItemControllerに対する処理。選択終了はList内クリック解放から始まるから。</para>
        /// </summary>
        /// <param name="sender"><see cref="ListViewItem"/></param>
        /// <param name="e"></param>
        private void AssociatedObject_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A click on a Button selects the button's DataContext; anywhere else, the list's own
            // SelectedItem is used, and nothing runs if it is null.
            if (e.OriginalSource is Button)
            {
                // スクロールビュー内のボタンをクリックした場合
                // それをModelItemに ブーメラン で伝える
                SelectCommand.Execute(((Button)e.OriginalSource).DataContext);
            }
            else
            {
                // スクロールビュー内の他の場所
                // ListView で判定させる
                var lv = sender as ListView;
                if (lv.SelectedItem != null)
                {
                    SelectCommand.Execute(lv.SelectedItem);
                }
            }

            // 選択用金縛り自動解除
            if (e.OriginalSource is FrameworkElement && adornerLayer != null && adorner != null)
            {
                // A plain click without a drag ends here, so the ghost added on mouse-down is
                // taken away.
                adornerLayer.Remove(adorner);
            }

            // Cleared so that a later mouse move without a new press does not start a drag.
            IsDragStartCurrentLVItem = false;
        }

        /// <summary>
        /// マウスドラッグ開始イベントハンドラ
        /// <para>ドラッグの開始地点はリストアイテム上</para>
        /// <para>(DragSourceがListViewもしくはListViewItemなら)ドラッグを開始します</para>
        /// </summary>
        /// <param name="sender">
        /// WindowControlllerから間接的に呼ばれる時は <see cref="ListView"/> 固定です
        /// </param>
        /// <param name="eventArgs"></param>
        private void AssociatedObject_PreviewMouseMove(object sender, MouseEventArgs eventArgs)
        {
            // Only moves whose original source is a Border can start a drag.
            if (!(eventArgs.OriginalSource is Border))
            {
                return;
            }

            var lv = sender as ListView;
            if (eventArgs.LeftButton == MouseButtonState.Pressed && IsDragStartCurrentLVItem)
            {
                // 現在選択されてるやつ
                var item = lv.SelectedItem;

                // マウスの左ボタンが押されていて ListViewItemをドラッグ中のときのみ
                // DragDrop.DoDragDrop()メソッドを呼べる

                if (lv != null && lv.SelectedItem != null)
                {
                    try
                    {
                        // DoDragDrop blocks until the drag ends. DragOver, Drop and
                        // QueryContinueDrag run during the call, and ListView_Drop may already
                        // have cleared the flag by the time it returns.
                        var result = System.Windows.DragDrop.DoDragDrop(lv, lv.SelectedItems, DragDropEffects.Move);
                        // Reset after the blocking call, so the next mouse move cannot start a
                        // second drag from the same press.
                        IsDragStartCurrentLVItem = false;

                        switch (result)
                        {
                            // None means the drop was refused or cancelled. The ghost is removed
                            // here, because no Drop handler ran to do it.
                            case DragDropEffects.None:
                                // ドラッグできなかった処理
                                if (adornerLayer != null && adorner != null)
                                {
                                    adornerLayer.Remove(adorner);
                                }

                                break;

                            // After a successful move, the ghost has already been removed by Drop
                            // or QueryContinueDrag.
                            case DragDropEffects.Move:
                                break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// ドラッグ中のマウスの移動時に発生するイベントハンドラ
        /// </summary>
        /// <param name="sender"><see cref="ListView"/></param>
        /// <param name="eventArgs"><see cref="DragEventArgs"/></param>
        private void AssociatedObject_DragOver(object sender, DragEventArgs eventArgs)
        {
            // Any drag that does not carry this list's format gets the no-drop effect and is
            // marked handled.
            if (!(eventArgs.Data.GetData(SelectedItemCollection) is IList))
            {
                eventArgs.Effects = DragDropEffects.None;
                eventArgs.Handled = true;
                return;
            }

            // Each DragOver scrolls at most once by 30, so scrolling speed follows how often the
            // event fires. With ActualHeight 400, a scrollPointY of 390 is above 385 and scrolls
            // down.
            Point nowPos = CursorUtility.GetNowPosition(ModelListScrollViewer);
            var scrollPointY = nowPos.Y - ScrollViewerYPos;
            if (scrollPointY < SclollableRange)
            {
                ModelListScrollViewer.ScrollToVerticalOffset(ModelListScrollViewer.VerticalOffset - ScrollAmount);
            }
            else if (ModelListScrollViewer.ActualHeight - SclollableRange < scrollPointY)
            {
                ModelListScrollViewer.ScrollToVerticalOffset(ModelListScrollViewer.VerticalOffset + ScrollAmount);
            }
        }

        /// <summary>
        /// ドラッグ中のマウスがListViewもしくはListViewItemに入ってきたときに発生するイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void AssociatedObject_DragEnter(object sender, DragEventArgs eventArgs)
        {
            // モデルリストドラッグ操作でないなら除外
            if (!(eventArgs.Data.GetData(SelectedItemCollection) is IList))
            {
                return;
            }

            var targetListView = sender as ListView;
            if (targetListView == null)
            {
                return;
            }

            // The highlight applies only when the target list's DataContext is a ModelListItem.
            // For any other context the enter event is ignored.
            var dataContext = targetListView.DataContext as ViewModels.Items.ModelListItem;
            if (dataContext == null)
            {
                return;
            }

            // ファイルリスト内フォルダ（本体のフォルダではない）の上をモデルリストアイテムのドラッグ操作が入ってきたら
            if (!IsDragStartCurrentLVItem)
            {
                // また余白領域でないならframeを緑にしない
                if (dataContext.IsFolder || dataContext.IsMarginItem)
                {
                    var gridHilight = HilightGrid as Grid;
                    if (gridHilight != null)
                    {
                        gridHilight.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// ドラッグ中のマウスが離れたときのイベントレシーバー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"><see cref="DragEventArgs"/></param>
        private void AssociatedObject_DragLeave(object sender, DragEventArgs eventArgs)
        {
            // モデルリストドラッグ操作でないなら除外
            if (!(eventArgs.Data.GetData(SelectedItemCollection) is IList))
            {
                return;
            }

            var gridHilight = HilightGrid as Grid;
            if (gridHilight != null)
            {
                gridHilight.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// ドラッグ継続判定に影響が出る時発生のイベントハンドラ
        /// <para>ここではadornerの表示位置の更新に使っています</para>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"><see cref="QueryContinueDragEventArgs"/></param>
        private void AssociatedObject_QueryContinueDrag(object sender, QueryContinueDragEventArgs eventArgs)
        {
            // Example: offset 100 at mouse-down and 160 now gives -60, so the ghost's top becomes
            // the cursor Y plus 60.
            double topOffset = scrollViewerOffset - ModelListScrollViewer.VerticalOffset;

            if (adorner != null)
            {
                // The cursor point is measured relative to the event's OriginalSource element.
                Point nowPosition = CursorUtility.GetNowPosition(eventArgs.OriginalSource as FrameworkElement);
                adorner.LeftOffset = nowPosition.X;
                adorner.TopOffset = nowPosition.Y - topOffset;
            }

            // Adorner用の移動追跡
            if ((eventArgs.KeyStates & DragDropKeyStates.LeftMouseButton) == 0 && adornerLayer != null && adorner != null)
            {
                adornerLayer.Remove(adorner);
            }
        }

        /// <summary>
        /// ドロップ時にドロップ用コマンドを実行するメソッド
        /// </summary>
        /// <param name="sender"><see cref="ListView"/></param>
        /// <param name="eventArgs"></param>
        private void ListView_Drop(object sender, DragEventArgs eventArgs)
        {
            var dragItems = eventArgs.Data.GetData(SelectedItemCollection) as IList;
            if (dragItems == null)
            {
                return;
            }

            // An empty selection still cleans up the ghost, but nothing is selected or dropped.
            if (dragItems.Count <= 0)
            {
                if (adornerLayer != null && adorner != null)
                {
                    adornerLayer.Remove(adorner);
                }

                return;
            }

            // Only the first selected item is used, even when several are dragged. It stays null
            // if that item is not a ModelListItemBase.
            var dragModelItem = dragItems[0] as ViewModels.Items.ModelListItemBase;
            var targetListView = sender as ListView;

            // 同じリスト内でドラッグを開始していた場合
            if (IsDragStartCurrentLVItem)
            {
                IsDragStartCurrentLVItem = false;

                // 選択用金縛り自動解除
                if (dragModelItem != null)
                {
                    SelectCommand.Execute(dragModelItem);
                }

                // Adorner用消滅
                if (adornerLayer != null && adorner != null)
                {
                    adornerLayer.Remove(adorner);
                }

                return;
            }

            if (dragModelItem == null || targetListView == null)
            {
                // 正しくフォーマット付きのドロップではない
                return;
            }

            // Any other ICommand implementation bound to DropCommand is ignored without error.
            var command = DropCommand as ViewModels.Commands.SimpleCommand;
            if (command != null)
            {
                // パラメータないと死ぬ
                var param = System.Tuple.Create<object, object>(targetListView.DataContext, dragModelItem);
                // Item1 is the drop target's DataContext and Item2 is the dragged item. The
                // receiving command must unpack them in that order.
                command.Execute(param);

                IsDragStartCurrentLVItem = false;
            }
        }
    }
}
