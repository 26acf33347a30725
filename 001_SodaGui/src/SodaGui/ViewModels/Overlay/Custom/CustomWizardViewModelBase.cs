/*
 * Base for the wizard's page view models. Its Next and Back commands only raise GoNextEvent and
 * GoBackEvent with the command parameter, so the hosting wizard decides where navigation goes.
 * Either command does nothing when no handler is attached.
 */
using SodaGui.Models;
using SodaGui.Views.Overlay.Dataset;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Custom
{
    public class CustomWizardViewModelBase : WizardViewModelBase
    {
        #region Constructors

        public CustomWizardViewModelBase()
        {
            NextCommand = new SimpleCommand(OnNext);
            BackCommand = new SimpleCommand(OnBack);
        }

        #endregion

        #region Commands

        public ICommand NextCommand { get; private set; }

        public ICommand BackCommand { get; private set; }

        #endregion

        #region Events

        public Action<object> GoNextEvent { get; set; }

        public Action<object> GoBackEvent { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Virtual so a page can do its own work before raising GoNextEvent, or instead of raising
        /// it.
        /// </summary>
        protected virtual void OnNext(object parameter)
        {
            GoNextEvent?.Invoke(parameter);
        }

        private void OnBack(object parameter)
        {
            GoBackEvent?.Invoke(parameter);
        }

        #endregion
    }
}
