/*
 * Defines a WPF button whose foreground, background and border brushes can be set separately for
 * the normal, pressed, mouse-over, disabled and default states, all as dependency properties.
 * Setting a base brush (FrgBrush, BkgBrush, BdrBrush) copies it onto the matching Button property
 * and fills any still-null state brush of that kind. Clearing a state brush to null makes it take
 * the current base brush again. On its first Loaded event the button can also add a logging action
 * to its SimpleCommand, so executing the command records the button's Name.
 */
using SodaGui.Models;
using SodaGui.ViewModels.Commands;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SodaGui.Views.Controls
{
    /// <summary>
    /// The static constructor points the default style key at this type, so the look comes from a
    /// style keyed by StandardButton rather than the plain Button style.
    /// </summary>
    public class StandardButton : Button
    {
        /// <summary>
        /// Loaded is used instead of the constructor because Command, IsAutoSendLog and Name are
        /// normally applied from markup after construction.
        /// </summary>
        public StandardButton()
        {
            this.Loaded += this.StandardButton_Loaded;
        }

        #region Public Propertie
        /// <summary>
        /// Base foreground; its change callback mirrors it into Foreground and seeds null state
        /// foregrounds.
        /// </summary>
        public Brush FrgBrush
        {
            get => (Brush)GetValue(FrgBrushProperty);
            set => SetValue(FrgBrushProperty, value);
        }

        /// <summary>
        /// Base background; starts null, so nothing is copied to Background until it is assigned.
        /// </summary>
        public Brush BkgBrush
        {
            get => (Brush)GetValue(BkgBrushProperty);
            set => SetValue(BkgBrushProperty, value);
        }

        public Brush BdrBrush
        {
            get => (Brush)GetValue(BdrBrushProperty);
            set => SetValue(BdrBrushProperty, value);
        }

        /// <summary>
        /// Pressed-state brushes fall back to the matching base brush whenever they are set to
        /// null.
        /// </summary>
        public Brush PressFrgBrush
        {
            get => (Brush)GetValue(PressFrgBrushProperty);
            set => SetValue(PressFrgBrushProperty, value);
        }

        public Brush PressBkgBrush
        {
            get => (Brush)GetValue(PressBkgBrushProperty);
            set => SetValue(PressBkgBrushProperty, value);
        }

        public Brush PressBdrBrush
        {
            get => (Brush)GetValue(PressBdrBrushProperty);
            set => SetValue(PressBdrBrushProperty, value);
        }

        /// <summary>
        /// Mouse-over brushes share the same null-fallback rule as the pressed brushes.
        /// </summary>
        public Brush MOverFrgBrush
        {
            get => (Brush)GetValue(MOverFrgBrushProperty);
            set => SetValue(MOverFrgBrushProperty, value);
        }

        public Brush MOverBkgBrush
        {
            get => (Brush)GetValue(MOverBkgBrushProperty);
            set => SetValue(MOverBkgBrushProperty, value);
        }

        public Brush MOverBdrBrush
        {
            get => (Brush)GetValue(MOverBdrBrushProperty);
            set => SetValue(MOverBdrBrushProperty, value);
        }

        /// <summary>
        /// Disabled-state brushes, again replaced by the base brush when set to null.
        /// </summary>
        public Brush DisableFrgBrush
        {
            get => (Brush)GetValue(DisableFrgBrushProperty);
            set => SetValue(DisableFrgBrushProperty, value);
        }

        public Brush DisableBkgBrush
        {
            get => (Brush)GetValue(DisableBkgBrushProperty);
            set => SetValue(DisableBkgBrushProperty, value);
        }

        public Brush DisableBdrBrush
        {
            get => (Brush)GetValue(DisableBdrBrushProperty);
            set => SetValue(DisableBdrBrushProperty, value);
        }

        public Brush DefaultFrgBrush
        {
            get => (Brush)GetValue(DefaultFrgBrushProperty);
            set => SetValue(DefaultFrgBrushProperty, value);
        }

        public Brush DefaultBkgBrush
        {
            get => (Brush)GetValue(DefaultBkgBrushProperty);
            set => SetValue(DefaultBkgBrushProperty, value);
        }

        public Brush DefaultBdrBrush
        {
            get => (Brush)GetValue(DefaultBdrBrushProperty);
            set => SetValue(DefaultBdrBrushProperty, value);
        }

        /// <summary>
        /// When true (the registered default), the Loaded handler adds logging to a SimpleCommand.
        /// </summary>
        public bool IsAutoSendLog
        {
            get => (bool)GetValue(IsAutoSendLogPropertyProperty);
            set => SetValue(IsAutoSendLogPropertyProperty, value);
        }
        /// <summary>
        /// Default radius is 2 on every corner; no code here reads it, so it only matters where a
        /// style or template binds to it.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// Zero by default on all four sides.
        /// </summary>
        public Thickness ContentMargin
        {
            get => (Thickness)GetValue(ContentMarginProperty);
            set => SetValue(ContentMarginProperty, value);
        }

        /// <summary>
        /// Centered by default.
        /// </summary>
        public HorizontalAlignment ContentPresenterHorizontalAlignment
        {
            get => (HorizontalAlignment)GetValue(ContentPresenterHorizontalAlignmentProperty);
            set => SetValue(ContentPresenterHorizontalAlignmentProperty, value);
        }
        #endregion

        #region Property Changed Method
        /// <summary>
        /// Callbacks run only on a real change of the effective value, so the black registered
        /// default never reaches Foreground until FrgBrush is assigned.
        /// </summary>
        private static void OnFrgBrushPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StandardButton control = source as StandardButton;
            Brush brush = e.NewValue as Brush;
            // A null brush is still copied through, clearing Foreground, but then no state brush
            // is filled.
            control.Foreground = brush;
            if (brush != null)
            {
                // Only empty state brushes are filled, so brushes already chosen are kept.
                // PressFrgBrush starts black rather than null, so this branch runs only after it
                // has been cleared while FrgBrush was null.
                if (control.PressFrgBrush == null)
                {
                    control.PressFrgBrush = control.FrgBrush;
                }
                if (control.MOverFrgBrush == null)
                {
                    control.MOverFrgBrush = control.FrgBrush;
                }
                if (control.DisableFrgBrush == null)
                {
                    control.DisableFrgBrush = control.FrgBrush;
                }
            }
        }

        /// <summary>
        /// Example: with PressBkgBrush still null, setting BkgBrush to Red makes PressBkgBrush Red.
        /// A later change of BkgBrush to Blue leaves it Red, because it is no longer null.
        /// </summary>
        private static void OnBkgBrushPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StandardButton control = source as StandardButton;
            Brush brush = e.NewValue as Brush;
            control.Background = brush;
            if (brush != null)
            {
                if (control.PressBkgBrush == null)
                {
                    control.PressBkgBrush = control.BkgBrush;
                }
                if (control.MOverBkgBrush == null)
                {
                    control.MOverBkgBrush = control.BkgBrush;
                }
                if (control.DisableBkgBrush == null)
                {
                    control.DisableBkgBrush = control.BkgBrush;
                }
            }
        }

        /// <summary>
        /// Same steps as the background callback, applied to BorderBrush and the three state border
        /// brushes.
        /// </summary>
        private static void OnBdrBrushPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StandardButton control = source as StandardButton;
            Brush brush = e.NewValue as Brush;
            control.BorderBrush = brush;
            if (brush != null)
            {
                if (control.PressBdrBrush == null)
                {
                    control.PressBdrBrush = control.BdrBrush;
                }
                if (control.MOverBdrBrush == null)
                {
                    control.MOverBdrBrush = control.BdrBrush;
                }
                if (control.DisableBdrBrush == null)
                {
                    control.DisableBdrBrush = control.BdrBrush;
                }
            }
        }

        /// <summary>
        /// Setting a pressed brush to null immediately replaces it with the base brush. If the base
        /// brush is also null, nothing changes, so no further callback fires and there is no
        /// recursion.
        /// </summary>
        private static void OnPressFrgBrushPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StandardButton control = source as StandardButton;
            if ((e.NewValue as Brush) == null) control.PressFrgBrush = control.FrgBrush;
        }

        /// <summary>
        /// The replacement value is read at the moment the brush is cleared; later base changes do
        /// not flow in because the state brush is then non-null.
        /// </summary>
        private static void OnPressBkgBrushPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StandardButton control = source as StandardButton;
            if ((e.NewValue as Brush) == null) control.PressBkgBrush = control.BkgBrush;
        }

        /// <summary>
        /// Border counterpart of the pressed fallback above.
        /// </summary>
        private static void OnPressBdrBrushPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StandardButton control = source as StandardButton;
            if ((e.NewValue as Brush) == null) control.PressBdrBrush = control.BdrBrush;
        }

        /// <summary>
        /// Mouse-over fallbacks follow the same pattern: a null value is swapped for the current
        /// base brush.
        /// </summary>
        private static void OnMOverFrgBrushPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StandardButton control = source as StandardButton;
            if ((e.NewValue as Brush) == null) control.MOverFrgBrush = control.FrgBrush;
        }

        private static void OnMOverBkgBrushPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StandardButton control = source as StandardButton;
            if ((e.NewValue as Brush) == null) control.MOverBkgBrush = control.BkgBrush;
        }

        private static void OnMOverBdrBrushPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StandardButton control = source as StandardButton;
            if ((e.NewValue as Brush) == null) control.MOverBdrBrush = control.BdrBrush;
        }

        /// <summary>
        /// Disabled fallbacks work the same way, each using the base brush of the same kind.
        /// </summary>
        private static void OnDisableFrgBrushPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StandardButton control = source as StandardButton;
            if ((e.NewValue as Brush) == null) control.DisableFrgBrush = control.FrgBrush;
        }

        private static void OnDisableBkgBrushPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StandardButton control = source as StandardButton;
            if ((e.NewValue as Brush) == null) control.DisableBkgBrush = control.BkgBrush;
        }

        private static void OnDisableBdrBrushPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StandardButton control = source as StandardButton;
            if ((e.NewValue as Brush) == null) control.DisableBdrBrush = control.BdrBrush;
        }

        private static void OnDefaultFrgBrushPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StandardButton control = source as StandardButton;
            if ((e.NewValue as Brush) == null) control.DisableFrgBrush = control.FrgBrush;
        }

        private static void OnDefaultBkgBrushPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StandardButton control = source as StandardButton;
            if ((e.NewValue as Brush) == null) control.DisableBkgBrush = control.BkgBrush;
        }

        private static void OnDefaultBdrBrushPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StandardButton control = source as StandardButton;
            if ((e.NewValue as Brush) == null) control.DisableBdrBrush = control.BdrBrush;
        }
        #endregion       

        #region Event Method
        /// <summary>
        /// Runs once per instance and decides whether command execution should also log the button.
        /// </summary>
        private void StandardButton_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means that unloading and reloading the button, for example in a
            // tab switch, does not add the logging action a second time.
            this.Loaded -= this.StandardButton_Loaded;
            // All three must hold: the command is a SimpleCommand, IsAutoSendLog is true and the
            // button has a Name. Otherwise no logging is attached.
            if (this.Command is SimpleCommand && this.IsAutoSendLog && this.Name != string.Empty)
            {
                // The cast is safe here because the type test on the previous line has already
                // passed.
                SimpleCommand command = (SimpleCommand)this.Command;
                command.TryAddCommand(this.SendLog);
            }
        }
        /// <summary>
        /// Takes the command parameter only to fit the action signature and ignores it. The tracked
        /// event name is the button's Name.
        /// </summary>
        private void SendLog(object parameter)
        {
            LogSendManager.TrackEvent(this.Name);
        }
        #endregion


        /// <summary>
        /// This default is a single opaque black SolidColorBrush instance shared by every
        /// StandardButton that keeps the default.
        /// </summary>
        public static readonly DependencyProperty FrgBrushProperty = DependencyProperty.Register(
        nameof(FrgBrush),
        typeof(Brush),
        typeof(StandardButton),
        new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00)), OnFrgBrushPropertyChanged));

        /// <summary>
        /// A null default means the control starts with no background until BkgBrush is assigned.
        /// </summary>
        public static readonly DependencyProperty BkgBrushProperty = DependencyProperty.Register(
        nameof(BkgBrush),
        typeof(Brush),
        typeof(StandardButton),
        new PropertyMetadata(null, OnBkgBrushPropertyChanged));

        public static readonly DependencyProperty BdrBrushProperty = DependencyProperty.Register(
        nameof(BdrBrush),
        typeof(Brush),
        typeof(StandardButton),
        new PropertyMetadata(null, OnBdrBrushPropertyChanged));


        /// <summary>
        /// Unlike the pressed background and border brushes, the pressed foreground starts as black
        /// rather than null, so assigning FrgBrush does not replace it.
        /// </summary>
        public static readonly DependencyProperty PressFrgBrushProperty = DependencyProperty.Register(
        nameof(PressFrgBrush),
        typeof(Brush),
        typeof(StandardButton),
        new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00)), OnPressFrgBrushPropertyChanged));

        /// <summary>
        /// Starts null so the first non-null BkgBrush fills it.
        /// </summary>
        public static readonly DependencyProperty PressBkgBrushProperty = DependencyProperty.Register(
            nameof(PressBkgBrush),
            typeof(Brush),
            typeof(StandardButton),
            new PropertyMetadata(null, OnPressBkgBrushPropertyChanged));

        public static readonly DependencyProperty PressBdrBrushProperty = DependencyProperty.Register(
        nameof(PressBdrBrush),
        typeof(Brush),
        typeof(StandardButton),
        new PropertyMetadata(null, OnPressBdrBrushPropertyChanged));


        /// <summary>
        /// The mouse-over foreground also starts black and keeps that value when FrgBrush changes.
        /// </summary>
        public static readonly DependencyProperty MOverFrgBrushProperty = DependencyProperty.Register(
        nameof(MOverFrgBrush),
        typeof(Brush),
        typeof(StandardButton),
        new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00)), OnMOverFrgBrushPropertyChanged));

        public static readonly DependencyProperty MOverBkgBrushProperty = DependencyProperty.Register(
            nameof(MOverBkgBrush),
            typeof(Brush),
            typeof(StandardButton),
            new PropertyMetadata(null, OnMOverBkgBrushPropertyChanged));

        public static readonly DependencyProperty MOverBdrBrushProperty = DependencyProperty.Register(
        nameof(MOverBdrBrush),
        typeof(Brush),
        typeof(StandardButton),
        new PropertyMetadata(null, OnMOverBdrBrushPropertyChanged));

        /// <summary>
        /// The disabled foreground likewise starts black.
        /// </summary>
        public static readonly DependencyProperty DisableFrgBrushProperty = DependencyProperty.Register(
        nameof(DisableFrgBrush),
        typeof(Brush),
        typeof(StandardButton),
        new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00)), OnDisableFrgBrushPropertyChanged));

        public static readonly DependencyProperty DisableBkgBrushProperty = DependencyProperty.Register(
            nameof(DisableBkgBrush),
            typeof(Brush),
            typeof(StandardButton),
            new PropertyMetadata(null, OnDisableBkgBrushPropertyChanged));

        public static readonly DependencyProperty DisableBdrBrushProperty = DependencyProperty.Register(
        nameof(DisableBdrBrush),
        typeof(Brush),
        typeof(StandardButton),
        new PropertyMetadata(null, OnDisableBdrBrushPropertyChanged));

        public static readonly DependencyProperty DefaultFrgBrushProperty = DependencyProperty.Register(
        nameof(DefaultFrgBrush),
        typeof(Brush),
        typeof(StandardButton),
        new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00)), OnDefaultFrgBrushPropertyChanged));

        public static readonly DependencyProperty DefaultBkgBrushProperty = DependencyProperty.Register(
            nameof(DefaultBkgBrush),
            typeof(Brush),
            typeof(StandardButton),
            new PropertyMetadata(null, OnDefaultBkgBrushPropertyChanged));

        public static readonly DependencyProperty DefaultBdrBrushProperty = DependencyProperty.Register(
        nameof(DefaultBdrBrush),
        typeof(Brush),
        typeof(StandardButton),
        new PropertyMetadata(null, OnDefaultBdrBrushPropertyChanged));

        /// <summary>
        /// This property has no change callback, so it affects layout only where a template binds
        /// to it.
        /// </summary>
        public static readonly DependencyProperty ContentMarginProperty = DependencyProperty.Register(
        nameof(ContentMargin),
        typeof(Thickness),
        typeof(StandardButton),
        new PropertyMetadata(new Thickness(0)));

        public static readonly DependencyProperty IsAutoSendLogPropertyProperty = DependencyProperty.Register(
            "IsAutoSendLogProperty",
            typeof(bool),
            typeof(StandardButton),
            new PropertyMetadata(true));

        /// <summary>
        /// Registered without a callback; a new value just becomes available to bindings.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
        nameof(CornerRadius),
        typeof(CornerRadius),
        typeof(StandardButton),
        new PropertyMetadata(new CornerRadius(2D)));

        public static readonly DependencyProperty ContentPresenterHorizontalAlignmentProperty = DependencyProperty.Register(
            nameof(ContentPresenterHorizontalAlignment),
            typeof(HorizontalAlignment),
            typeof(StandardButton),
            new PropertyMetadata(HorizontalAlignment.Center));


        /// <summary>
        /// Runs once per type before first use, so every instance picks up the themed style
        /// registered for StandardButton.
        /// </summary>
        static StandardButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StandardButton), new FrameworkPropertyMetadata(typeof(StandardButton)));
        }
    }
}
