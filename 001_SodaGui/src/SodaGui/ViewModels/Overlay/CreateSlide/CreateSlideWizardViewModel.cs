/*
 * Drives a wizard overlay that collects a model's description, business task, intended use and
 * analysis phase, then generates a report slide for one training. OnCreate builds a run context
 * that writes to a Slide folder under the training path. It hands the context the values gathered
 * by GetBizInfo, awaits generation, and maps the context's ProcessResult onto IsRunning,
 * IsCompleted, ProgressValue, OutputPath and StatusMessage. The ots field is shared between
 * OnCreate and OnCloseClicked, so closing the overlay during a run can cancel it. After a
 * successful run, the create command's predicate stays false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;

namespace SodaGui.ViewModels.Overlay.CreateSlide
{
    using Training = SodaGui.Models.Training;

    /// <summary>
    /// 資料作成ウィザードのViewModelクラス。
    /// モデルの説明などを入力して、PredictionOneCmdでモデルの報告スライドを作る。
    /// </summary>
    public class CreateSlideWizardViewModel : CreateSlideWizardViewModelBase
    {
        private readonly Training training;

        /// <summary>
        /// Cancellation source for the run in progress. OnCreate sets it at the start and clears it
        /// in its finally block, so OnCloseClicked cancels something only while a run is active.
        /// </summary>
        private OperationTokenSource ots;

        private string modelDescription = string.Empty;
        private string bizTask = string.Empty;
        private string howToUse = string.Empty;
        /// <summary>
        /// Chosen phase number. GetBizInfo widens it to long when storing it.
        /// </summary>
        private int analysisPhase;
        private bool isRunning;
        private bool isCompleted;
        private double progressValue;
        private string outputPath = string.Empty;
        private string statusMessage = string.Empty;

        public CreateSlideWizardViewModel(Training training)
        {
            this.training = training;

            CloseWizardCommand = new SimpleCommand(OnCloseClicked);
            // Create is enabled only while no run is in progress and none has succeeded.
            // IsCompleted is set only on success, so a failed or cancelled run can be started
            // again.
            CreateCommand = new SimpleCommand(OnCreate, p => !IsRunning && !IsCompleted);
            // OutputPath is filled only on success, which is why opening the folder is tied to
            // IsCompleted.
            OpenOutputFolderCommand = new SimpleCommand(OnOpenOutputFolder, p => IsCompleted);
            // Four phase choices whose text matches their position, so the entry at index 2 reads
            // "2".
            AnalysisPhaseItems = new List<string> { "0", "1", "2", "3" };

            LogSendManager.TrackPageView("CreateSlideWizardView");
            InAppHelpPresenter.ShowInAppHelp(this);
        }

        /// <summary>
        /// 対象モデル名
        /// </summary>
        public string ModelName => training?.Name ?? string.Empty;

        /// <summary>
        /// 予測モデルの説明
        /// </summary>
        public string ModelDescription
        {
            get { return modelDescription; }
            // Null from the view is stored as empty, so GetBizInfo always passes a string.
            set { SetProperty(ref modelDescription, value ?? string.Empty); }
        }

        /// <summary>
        /// 予測モデルの作成によって解決したいビジネス課題
        /// </summary>
        public string BizTask
        {
            get { return bizTask; }
            set { SetProperty(ref bizTask, value ?? string.Empty); }
        }

        /// <summary>
        /// 予測モデルの活用方法
        /// </summary>
        public string HowToUse
        {
            get { return howToUse; }
            set { SetProperty(ref howToUse, value ?? string.Empty); }
        }

        /// <summary>
        /// 取り組みのフェーズの選択肢
        /// </summary>
        public List<string> AnalysisPhaseItems { get; }

        /// <summary>
        /// ご自身の取り組みのフェーズ（選択肢の番号）
        /// </summary>
        public int AnalysisPhase
        {
            get { return analysisPhase; }
            set { SetProperty(ref analysisPhase, value); }
        }

        /// <summary>
        /// 作成中か
        /// </summary>
        public bool IsRunning
        {
            get { return isRunning; }
            private set { SetProperty(ref isRunning, value); }
        }

        /// <summary>
        /// 作成が終わったか
        /// </summary>
        public bool IsCompleted
        {
            get { return isCompleted; }
            private set { SetProperty(ref isCompleted, value); }
        }

        /// <summary>
        /// 進捗（%）
        /// </summary>
        public double ProgressValue
        {
            get { return progressValue; }
            private set { SetProperty(ref progressValue, value); }
        }

        /// <summary>
        /// 作成したスライドのパス
        /// </summary>
        public string OutputPath
        {
            get { return outputPath; }
            private set { SetProperty(ref outputPath, value); }
        }

        /// <summary>
        /// 状態の表示
        /// </summary>
        public string StatusMessage
        {
            get { return statusMessage; }
            private set { SetProperty(ref statusMessage, value); }
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public ICommand CloseWizardCommand { get; }

        /// <summary>
        /// 資料作成の開始
        /// </summary>
        public ICommand CreateCommand { get; }

        /// <summary>
        /// 出力先フォルダを開く
        /// </summary>
        public ICommand OpenOutputFolderCommand { get; }

        /// <summary>
        /// 入力されたモデルのビジネス情報
        /// </summary>
        public MkSlideModdelBizInfo GetBizInfo()
        {
            var bizInfo = new MkSlideModdelBizInfo();
            // A fresh object is built on each call, so it reflects the property values at the
            // moment generation starts.
            bizInfo.AddOrReplace(MkSlideModdelBizInfo.KEY_MODEL_DESC, ModelDescription);
            bizInfo.AddOrReplace(MkSlideModdelBizInfo.KEY_BIZ_TASK, BizTask);
            bizInfo.AddOrReplace(MkSlideModdelBizInfo.KEY_HOW_TO_USE, HowToUse);
            bizInfo.AddOrReplace(MkSlideModdelBizInfo.KEY_ANALYSIS_PHASE, (long)AnalysisPhase);
            return bizInfo;
        }

        /// <summary>
        /// Runs one generation: it resets state, configures the context, awaits generation, cleans
        /// up, and then reports. Because it is async void, nothing awaits it; every exception
        /// inside the try is logged and becomes FAILURE instead of escaping.
        /// </summary>
        private async void OnCreate(object parameter)
        {
            LogSendManager.TrackEvent("CreateSlideStart");
            IsRunning = true;
            ProgressValue = 0;
            StatusMessage = string.Empty;

            // For example, a training path of C:\work\t1 gives the output folder C:\work\t1\Slide.
            var outDir = Path.Combine(training.TrainingPath, "Slide");
            ots = new OperationTokenSource();
            var ctx = new MkSlideRunCtx();
            // The try block sets this from the context, or the catch sets FAILURE. Any value other
            // than SUCCESS or CANCELED leads to the error message below.
            var result = ProcessResult.NONE;
            try
            {
                ctx.Initialize(outDir);
                ctx.SetModelInfo(training);
                ctx.BizInfo = GetBizInfo();
                ctx.ProgressChanged += status =>
                {
                    // Skips updates while there is no estimate, which also avoids dividing by
                    // zero. The ratio is capped because elapsed time can pass the estimate: 30 s
                    // elapsed against 20 s estimated gives 150, which is shown as 100.
                    if (status.EstimatedTime > 0)
                    {
                        ProgressValue = Math.Min(100.0, 100.0 * status.ElapsedTime / status.EstimatedTime);
                    }
                };
                await ctx.GenerateSlideAsync(ots.GetCancelToken());
                // The outcome is read from the context rather than inferred from the await
                // finishing, so a completed await can still be a failure or a cancellation.
                result = ctx.ProcessResult;
                if (result == ProcessResult.SUCCESS)
                {
                    OutputPath = ctx.SlideFilePath;
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"[Error] CreateSlideWizardViewModel OnCreate Error='{ex.Message}'");
                // Errors from Initialize or SetModelInfo land here too, and the user sees them
                // only as the common error.
                result = ProcessResult.FAILURE;
            }
            finally
            {
                // Cleanup runs on every path. Clearing ots makes a later Close skip cancellation,
                // and clearing IsRunning re-enables Create unless the run succeeded.
                ctx.Dispose();
                ots?.TryDispose();
                ots = null;
                IsRunning = false;
            }

            // Reporting happens after cleanup, so IsRunning is already false when the result is
            // shown.
            if (result == ProcessResult.SUCCESS)
            {
                // The bar is forced to 100 because the last progress event may have reported less.
                ProgressValue = 100;
                IsCompleted = true;
                StatusMessage = OutputPath;
                LogSendManager.TrackEvent("CreateSlideComplete");
            }
            else if (result != ProcessResult.CANCELED)
            {
                // A CANCELED result ends silently. Any other non-success result shows the common
                // error both in the status line and in an overlay message box.
                StatusMessage = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, Resources.IDS_CommonError, null,
                    MsgButtonStyle.OK, HorizontalAlignment.Center);
            }
        }

        private void OnOpenOutputFolder(object parameter)
        {
            LogSendManager.TrackEvent("CreateSlideOpenFolder");
            // OutputPath holds the slide file path taken from the context; the extension method
            // opens the folder that contains it.
            OutputPath.OpenFileDirectory();
        }

        private void OnCloseClicked(object parameter)
        {
            // Cancels a running generation, if any. OnCreate's finally block still disposes the
            // source.
            ots?.Cancel();
            LogSendManager.ClearCleateSlideInfo();
            LogSendManager.TrackEvent("CloseCreateSlide");
            OverlayViewModel.Instance.CloseOverlay();
        }
    }
}
