/*
 * Shows the progress of data-insight processing. It converts the millisecond timings from each
 * ProgressStatus into seconds, and between reports a one-second System.Timers.Timer advances a
 * local tick count so the remaining time and percentage keep moving. Each new report resets that
 * tick count to zero. Cancelling, through CancelCommand or a close request, first asks for
 * confirmation while IsTaskSuspended is true. Only OK disposes the timer and raises taskCanceled.
 * Raising taskCompleted, or moving to the next step, stops the timer.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.Utility;
using System.Timers;

namespace SodaGui.ViewModels.Overlay.DataInsight
{
    /// <summary>
    /// Wizard top or Progress bar from other thread
    /// </summary>
    public class DataInsightProgressViewModel : DataInsightWizardViewModelBase
    {
        #region Actions

        /// <summary>
        /// Public delegates supplied by the owner: taskCanceled is raised after a confirmed cancel,
        /// and taskCompleted is raised by whoever finishes the task.
        /// </summary>
        public Action taskCanceled;
        public Action taskCompleted;

        #endregion

        public DataInsightProgressViewModel() : base(InsightPhase.PROCESSING)
        {
            this.HasCloseConfirmation = true;
            this.CancelCommand = new SimpleCommand(this.OnCancel);
            // This handler is added to taskCompleted here, so any later += keeps timer shutdown in
            // the chain. Assigning with = would replace it.
            taskCompleted += () =>
            {
                timer?.Stop();
                timer?.Dispose();
            };
        }


        /// <summary>
        /// True only while a cancel-confirmation dialog is open.
        /// </summary>
        public bool IsTaskSuspended
        {
            get;
            private set;
        }

        public ICommand CancelCommand { get; private set; }

        #region Private Variables
        private Timer timer;
        private double remainSec;
        private double elapsedSec;
        private double estimatedSec;
        /// <summary>
        /// Seconds counted by the timer since the last progress report; it is added on top of the
        /// reported elapsed time.
        /// </summary>
        private int timerElapsedSec;
        #endregion

        #region ViewModel Property
        private double progressValue;
        public double ProgressValue
        {
            get
            {
                return this.progressValue;
            }

            private set
            {
                this.SetProperty(ref this.progressValue, value);
            }
        }

        private string remainingTime = string.Empty;
        public string RemainingTime
        {
            get
            {
                return this.remainingTime;
            }

            private set
            {
                this.SetProperty(ref this.remainingTime, value);
            }
        }
        #endregion

        public void OnProgressChanged(Utility.ProgressStatus status)
        {

            // A completed status with equal estimated and elapsed times is ignored, so the display
            // and timer are left as they are.
            if(status.ProcStatus == ProcStatus.Completed
                && status.EstimatedTime == status.ElapsedTime)
            {
                return;
            }
            this.remainSec = status.RemainTime / 1000.0;
            this.elapsedSec = status.ElapsedTime / 1000.0;
            this.estimatedSec = status.EstimatedTime / 1000.0;
            // Each report restarts local ticking from the fresh server-side figures.
            this.timerElapsedSec = 0;
            if (this.timer == null)
            {
                // The first report draws the display right away; later reports wait for the next
                // tick to refresh it.
                this.UpdateProgress(0);
                this.timer = new Timer();
                this.timer.Interval = 1.0 * 1000;
                this.timer.AutoReset = true;
                // System.Timers.Timer raises Elapsed on a thread-pool thread, so these property
                // updates come from off the UI thread.
                this.timer.Elapsed += (s, e) =>
                {
                    this.UpdateProgress(++this.timerElapsedSec);
                };
                this.timer.Start();
            }
        }

        private void UpdateProgress(double actualElapsedSec)
        {
            // For example, remainSec 3725 with 0 ticks gives h=1, m=2, s=5, shown as "01", "02",
            // "05".
            var RestOfRemainSec = this.remainSec - actualElapsedSec;
            double h = 0, m = 0, s = 0;
            
            // Once the estimate runs out, the display holds at one second instead of showing zero
            // or a negative time.
            if (RestOfRemainSec <= 0)
            {
                s = 1;
            }
            else
            {
                h = Math.Floor(RestOfRemainSec / 3600);
                m = Math.Floor((RestOfRemainSec - 3600 * h) / 60);
                s = Math.Floor(RestOfRemainSec - 3600 * h - 60 * m);
            }
            if (h <= 0 && m <= 0 && s <= 0)
            {
                s = 1;
            }
            this.RemainingTime = string.Format(Resources.IDS_ModelSetting_Training_RemainingTimeFormatM,
                h.ToString().PadLeft(2, '0'), m.ToString().PadLeft(2, '0'), s.ToString().PadLeft(2, '0'));
            // Percentage of the estimate used. For example, elapsed 30 s, estimate 120 s and 6
            // ticks give 36/120*100 = 30. An estimate of zero gives Infinity or NaN, not an
            // exception.
            this.ProgressValue = (this.elapsedSec + actualElapsedSec) / this.estimatedSec * 100;
        }

        /// <summary>
        /// Returns true only if the user confirms cancelling; otherwise processing continues and
        /// the close is refused.
        /// </summary>
        public override async Task<bool> RequestCloseAsync()
        {
            this.IsTaskSuspended = true;

            base.RequestClose();

            var state = await MsgBoxPresenter.ShowMessageBoxAsync(
                                "GenerateInsightCancelConfirmDialog",
                                null,
                                Resources.IDS_InsightWizard_CancelConfirmDlg_Msg,
                                MsgButtonStyle.OKCancel,
                                HorizontalAlignment.Center,
                                MsgBoxTextColor.Black,
                                Resources.IDS_InsightWizard_Suspension,
                                null,
                                false,
                                true,
                                true,
                                false,
                                null,
                                "",
                                "",
                                "",
                                "",
                                true,
                                false
                                );

            // Cleared as soon as the dialog returns, whatever the user chose.
            this.IsTaskSuspended = false;

            var result = state == MsgResultState.OK;
            if (result)
            {
                // The timer is disposed before taskCanceled is raised, so no further progress
                // ticks run after a confirmed cancel.
                this.timer?.Dispose();
                this.taskCanceled?.Invoke();
            }

            return result;
        }

        #region Cancel
        /// <summary>
        /// Same confirmation flow as RequestCloseAsync, but started from the Cancel button. It also
        /// logs the event and does not call the base close.
        /// </summary>
        protected async void OnCancel(object parameter)
        {
            LogSendManager.TrackEvent("GenerateInsightCancel\u200B");

            this.IsTaskSuspended = true;

            var state = await MsgBoxPresenter.ShowMessageBoxAsync(
                                "GenerateInsightCancelConfirmDialog",
                                 null,
                                Resources.IDS_InsightWizard_CancelConfirmDlg_Msg,
                                MsgButtonStyle.OKCancel, HorizontalAlignment.Center,
                                MsgBoxTextColor.Black,
                                Resources.IDS_InsightWizard_Suspension,
                                null,
                                false,
                                true,
                                true,
                                false,
                                null,
                                "",
                                "",
                                "",
                                "",
                                true,
                                false
                                );

            this.IsTaskSuspended = false;

            if (state == MsgResultState.OK)
            {
                this.timer?.Dispose();
                this.taskCanceled?.Invoke();
            }
        }
        #endregion
        protected override void OnNext(object parameter)
        {
            // Ticking stops before the wizard moves on, so no updates reach this view model after
            // the transition.
            this.timer?.Dispose();
            base.OnNext(parameter);
        }
    }
}
