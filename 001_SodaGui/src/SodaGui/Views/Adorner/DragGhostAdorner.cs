/*
 * Draws a semi-transparent copy of the dragged element through a VisualBrush and moves it with the
 * mouse by adding a translation to the adorner's transform. Each offset setter asks the parent
 * AdornerLayer to update. The layer then queries GetDesiredTransform again, which shifts the copy
 * by the mouse's distance from the start point.
 */
using System.Windows;
using System.Windows.Media;

namespace SodaGui.Views.Adorner
{
    /// <summary>
    /// ドラッグ中の要素の半透明の像をマウスに追従して表示するアドーナー
    /// <para><see cref="LeftOffset"/>/<see cref="TopOffset"/> に現在のマウス位置を設定すると、ドラッグ開始位置からの移動量だけ像を動かします。</para>
    /// </summary>
    public class DragGhostAdorner : System.Windows.Documents.Adorner
    {
        private readonly VisualBrush ghostBrush;
        private readonly Point dragStartPosition;
        private double leftOffset;
        private double topOffset;

        /// <param name="adornedElement">ドラッグする要素</param>
        /// <param name="opacity">像の不透明度</param>
        /// <param name="dragStartPosition">ドラッグ開始時のマウス位置</param>
        public DragGhostAdorner(UIElement adornedElement, double opacity, Point dragStartPosition)
            : base(adornedElement)
        {
            // Stretch None keeps the copy at the element's own size.
            ghostBrush = new VisualBrush(adornedElement) { Opacity = opacity, Stretch = Stretch.None };
            this.dragStartPosition = dragStartPosition;
            // Starting at the drag start point gives zero shift until the mouse moves.
            leftOffset = dragStartPosition.X;
            topOffset = dragStartPosition.Y;
            // The ghost takes no hit tests, so input reaches the elements beneath it.
            IsHitTestVisible = false;
        }

        /// <summary>現在のマウスのX位置</summary>
        public double LeftOffset
        {
            get { return leftOffset; }
            set
            {
                leftOffset = value;
                UpdatePosition();
            }
        }

        /// <summary>現在のマウスのY位置</summary>
        public double TopOffset
        {
            get { return topOffset; }
            set
            {
                topOffset = value;
                UpdatePosition();
            }
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            // Start (10, 20) with the mouse at (35, 20) shifts the copy 25 pixels right.
            result.Children.Add(new TranslateTransform(leftOffset - dragStartPosition.X, topOffset - dragStartPosition.Y));
            return result;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Drawn at the element's origin and size; the translation does the moving.
            drawingContext.DrawRectangle(ghostBrush, null, new Rect(AdornedElement.RenderSize));
        }

        /// <summary>
        /// Has no effect until the adorner sits in an AdornerLayer.
        /// </summary>
        private void UpdatePosition()
        {
            (Parent as System.Windows.Documents.AdornerLayer)?.Update(AdornedElement);
        }
    }
}
