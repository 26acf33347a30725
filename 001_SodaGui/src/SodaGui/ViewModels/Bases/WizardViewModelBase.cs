/*
 * Common base for wizard view models that adds only a parameterless constructor to
 * SharedPropertyBase.
 */
using SodaGui.ViewModels.Commands;
using SodaGui.Models;

namespace SodaGui.ViewModels.Bases
{
    /// <summary>
    /// ウィザードベースクラス.
    /// </summary>
    public class WizardViewModelBase : SharedPropertyBase
    {
        public WizardViewModelBase() : base()
        {
        }
    }
}
