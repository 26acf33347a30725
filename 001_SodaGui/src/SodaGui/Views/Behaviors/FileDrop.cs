/*
 * An attached property that hooks an element's Drop event when a command is set, and passes the
 * dropped file paths to that command as a string array. The handler looks the command up at drop
 * time, so a rebound command takes effect without subscribing again.
 */
using System.Windows;
using System.Windows.Input;

namespace SodaGui.Views.Behaviors
{
    /// <summary>
    /// ドロップされたファイルのパスをコマンドに渡す添付プロパティ (ファイルを落とす欄で共通)
    /// </summary>
    public static class FileDrop
    {
        /// <summary>ドロップされたファイルのパス (string[]) を受け取るコマンド</summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(FileDrop), new PropertyMetadata(null, OnCommandChanged));

        public static ICommand GetCommand(DependencyObject d) => (ICommand)d.GetValue(CommandProperty);

        public static void SetCommand(DependencyObject d, ICommand value) => d.SetValue(CommandProperty, value);

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Subscribes only when the previous value was null, so setting a new command over an
            // old one adds no second handler.
            if (d is UIElement element && e.OldValue == null)
            {
                element.Drop += OnDrop;
            }
        }

        private static void OnDrop(object sender, DragEventArgs e)
        {
            var command = GetCommand((DependencyObject)sender);
            var paths = e.Data.GetData(DataFormats.FileDrop) as string[];
            // Drops without file data, or refused by CanExecute, are ignored.
            if (command != null && paths != null && command.CanExecute(paths))
            {
                command.Execute(paths);
            }
        }
    }
}
