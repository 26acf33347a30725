/*
 * Copies a FrameworkElement's ActualWidth into a writable attached property, so that a view model
 * can bind to the width. Assigning SizeChangeIsEnabled subscribes OnSizeChanged to the element's
 * SizeChanged event. Each size change then copies the new ActualWidth into the attached
 * ActualWidth property.
 */
using System.Windows;

namespace SodaGui.Views.Behaviors
{
    public class ControlSizeChangeBehavior
    {
        #region ** DepedencyObject

        public static readonly DependencyProperty ActualWidthProperty =
            DependencyProperty.RegisterAttached(
                "ActualWidth",
                typeof(double),
                typeof(ControlSizeChangeBehavior)
            );

        public static readonly DependencyProperty SizeChangeIsEnabledProperty =
            DependencyProperty.RegisterAttached(
                "SizeChangeIsEnabled",
                typeof(bool),
                typeof(ControlSizeChangeBehavior),
                new FrameworkPropertyMetadata(false, OnIsEnabledPropertyChanged)
            );

        public static bool GetSizeChangeIsEnabled(DependencyObject obj) => (bool)obj.GetValue(SizeChangeIsEnabledProperty);

        public static void SetSizeChangeIsEnabled(DependencyObject obj, bool value) => obj.SetValue(SizeChangeIsEnabledProperty, value);

        public static double GetActualWidth(FrameworkElement frameworkElement) => (double)frameworkElement.GetValue(ActualWidthProperty);

        public static void SetActualWidth(FrameworkElement frameworkElement, double actualWidth) => frameworkElement.SetValue(ActualWidthProperty, actualWidth);

        /// <summary>
        /// The handler is attached from this property-change callback, so size tracking starts only
        /// after SizeChangeIsEnabled receives a value that differs from its false default.
        /// </summary>
        private static void OnIsEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs baseValue)
        {
            if (d is FrameworkElement fw)
            {
                fw.SizeChanged += OnSizeChanged;
            }
        }

        private static void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender is FrameworkElement fw)
            {
                // SetCurrentValue updates the value while leaving any binding on ActualWidth in
                // place, so a OneWayToSource or TwoWay binding keeps pushing the width. Before the
                // first size change, the property holds its default of 0.
                fw.SetCurrentValue(ActualWidthProperty, fw.ActualWidth);
            }
        }

        #endregion ** DepedencyObject
    }
}
