/*
 * Completion step of the insight wizard. It passes the COMPLETED phase to its base and sets the
 * close-log name; on OK it records an event and invokes the Completed callback, which does nothing
 * when unset.
 */
using System;
using SodaGui.Models;
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels.Overlay.DataInsight
{
    /// <summary>
    /// インサイト-完了画面のViewModelクラス。
    /// </summary>
    public class DataInsightCompleteViewModel : DataInsightWizardViewModelBase
    {
        public DataInsightCompleteViewModel() : base(InsightPhase.COMPLETED)
        {
            closeDialogLogMessage = "CloseInsightComplete";
        }

        /// <summary>
        /// 完了（OK）時の処理
        /// </summary>
        public Action Completed { get; set; }

        /// <summary>
        /// OKボタン押下時。
        /// </summary>
        protected override void OnNext(object parameter)
        {
            LogSendManager.TrackEvent("InsightCompleteOK");
            Completed?.Invoke();
        }
    }
}
