/*
 * Delegate shapes for a command's can-execute check and its action, both taking the command
 * parameter.
 */
namespace SodaGui.ViewModels.Commands
{
    public delegate bool CanExecuteDelegate(object parameter);

    public delegate void CommandEventDelegate(object parameter);
}
