/*
 * Base view model for data-insight wizard dialogs. It keeps the phase passed at construction and
 * wires NextCommand and BackCommand to OnNext and OnBack. Those forward the command parameter to
 * the GoNextEvent and GoBackEvent actions that the hosting code assigns. Before closing,
 * RequestClose or RequestCloseAsync sends closeDialogLogMessage as a tracking event when a
 * subclass has set it, then returns true. Dispose drops both actions.
 */
using SodaGui.Models;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Overlay;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace SodaGui.ViewModels.Bases
{
    public class DataInsightWizardViewModelBase : WizardViewModelBase, IDisposable
    {
        /// <summary>
        /// ダイアログが閉じたときのログメッセージ.
        /// </summary>
        protected string closeDialogLogMessage;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="phase">ダイアログのフェーズの種類.</param>
        public DataInsightWizardViewModelBase(InsightPhase phase)
        {
            Phase = phase;
            NextCommand = new SimpleCommand(OnNext);
            BackCommand = new SimpleCommand(OnBack);
        }

        /// <summary>
        /// ダイアログのフェーズの種類
        /// </summary>
        public InsightPhase Phase { get; }

        /// <summary>
        /// 次へコマンド.
        /// </summary>
        public ICommand NextCommand { get; protected set; }

        /// <summary>
        /// 戻るコマンド.
        /// </summary>
        public ICommand BackCommand { get; protected set; }

        /// <summary>
        /// 次へイベント.
        /// </summary>
        public Action<object> GoNextEvent { get; set; }

        /// <summary>
        /// 戻るイベント.
        /// </summary>
        public Action<object> GoBackEvent { get; set; }

        /// <summary>
        /// 終了確認ダイアログ有効/無効
        /// </summary>
        public bool HasCloseConfirmation { get; protected set; }

        /// <summary>
        /// 閉じる前の確認.
        /// </summary>
        /// <returns>成功（true）/失敗（false）.</returns>
        public virtual bool RequestClose()
        {
            // A null or empty message skips tracking, so a subclass that never sets the field
            // sends no close event.
            if (!string.IsNullOrEmpty(closeDialogLogMessage))
            {
                LogSendManager.TrackEvent(closeDialogLogMessage);
            }
            // The base never refuses. It returns true after the optional tracking event, and any
            // other outcome has to come from an override.
            return true;
        }

        /// <summary>
        /// 閉じる前の確認.
        /// </summary>
        /// <returns>成功（true）/失敗（false）.</returns>
        public virtual async Task<bool> RequestCloseAsync()
        {
            if (!string.IsNullOrEmpty(closeDialogLogMessage))
            {
                LogSendManager.TrackEvent(closeDialogLogMessage);
            }
            // The tracking event above has already been sent synchronously. Task.Run only makes
            // the completion asynchronous, and the result is always true.
            return await Task.Run(() =>
               {
                   return true;
               });
        }

        /// <summary>
        /// 次へボタンの実行時.
        /// </summary>
        /// <param name="parameter">パラメータ.</param>
        protected virtual void OnNext(object parameter)
        {
            // The null-conditional call makes Next do nothing until the host assigns GoNextEvent,
            // and again after Dispose clears it.
            GoNextEvent?.Invoke(parameter);
        }

        /// <summary>
        /// 戻るボタンの実行時.
        /// </summary>
        /// <param name="parameter">パラメータ.</param>
        protected virtual void OnBack(object parameter)
        {
            GoBackEvent?.Invoke(parameter);
        }

        #region IDisposable Support
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Clearing both actions drops the references to the host's handlers, so later Next and
            // Back commands do nothing. The disposing flag is not consulted.
            GoNextEvent = null;
            GoBackEvent = null;
        }
        #endregion
    }
}
