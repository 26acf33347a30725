/*
 * Last page of the template dataset wizard, which builds the training data and previews it.
 * LoadPage sets the texts and starts CreateLearnData without waiting for it. CreateLearnData runs
 * Model.ExcecutionCompleteProcess on a worker thread with a cancellable token. On success it marks
 * the process done and fills the preview from the output file. If the process returns false, an
 * error box closes every view. On cancellation, a message box sends the wizard back through
 * GoBackEvent. OnCancel asks for confirmation and then requests cancellation through Token. The
 * complete and create-model commands only raise events that carry Dataset, and the owner acts on
 * them.
 */
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset.Template;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset
{
    /// <summary>
    /// テンプレート学習データ作成 - 終了画面
    /// </summary>
    public class TemplateCompleteViewModel : TemplateWizardPageViewModelBase
    {
        public event Action<DataSet> CompleteEvent;

        /// <summary>
        /// Raised by CreateModelCmd with the current Dataset.
        /// </summary>
        public event Action<DataSet> CleateModelEvent; // モデル作成

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dt">対象のDataSet</param>
        /// <param name="wrapper">ウィザードコア</param>
        public TemplateCompleteViewModel(DataSet dt, TemplateWizardCtrlWrapper wrapper)
            : base(dt)
        {
            this.CompleteCmd = new SimpleCommand(this.OnComplete);
            this.CreateModelCmd = new SimpleCommand(this.OnCreateModel);
            this.DispPreviewColumnList = new ObservableCollection<DispColumnItem>();
            this.Model = new TemplateCompleteModel();
            this.WizardCtrl = wrapper;
            // Stays false until the background creation reports success.
            this.IsCreateProcessDone = false;
            this.CancelCmd = new SimpleCommand(this.OnCancel);
            this.Dataset = dt;
        }

        /// <summary>
        /// データ取得・操作メソッド郡
        /// </summary>
        public TemplateCompleteModel Model { get; private set; }

        /// <summary>
        /// 完了ボタン押下コマンド
        /// </summary>
        public ICommand CompleteCmd { get; private set; }

        public ICommand CreateModelCmd { get; private set; }

        /// <summary>
        /// キャンセルボタン押下コマンド
        /// </summary>
        public ICommand CancelCmd { get; private set; }

        /// <summary>
        /// ウィザードコア
        /// </summary>
        public TemplateWizardCtrlWrapper WizardCtrl { get; private set; }

        /// <summary>
        /// プレビュー用カラムデータ
        /// </summary>
        public ObservableCollection<DispColumnItem> DispPreviewColumnList { get; private set; }

        /// <summary>
        /// Set while CreateLearnData runs so that OnCancel can reach the same token source. It is
        /// null before the first LoadPage.
        /// </summary>
        public OperationTokenSource Token { get; private set; }

        /// <summary>
        /// プレビューの表示有無
        /// </summary>
        private bool isDispPreview;
        public bool IsDispPreview
        {
            get { return this.isDispPreview; }
            set { this.SetProperty(ref this.isDispPreview, value); }
        }

        /// <summary>
        /// 作成プロセス
        /// </summary>
        private bool isCreateProcessDone;
        /// <summary>
        /// The setter is private. Only a successful CreateLearnData sets this to true.
        /// </summary>
        public bool IsCreateProcessDone
        {
            get { return this.isCreateProcessDone; }
            private set { this.SetProperty(ref this.isCreateProcessDone, value); }
        }

        /// <summary>
        /// 表示タイミングでの処理
        /// </summary>
        /// <param name="obj">表示タイミングの情報</param>
        public override void LoadPage(object obj)
        {
            // 初期設定
            this.Title = Properties.Resources.IDS_TemplateComplete_Title;
            this.Description = Properties.Resources.IDS_TemplateComplete_Description;
            // The title and description are set before the base LoadPage runs.
            base.LoadPage(obj);

            // CreateLearnData is async void, so LoadPage returns while creation is still running.
            // Its failures are handled inside it and never reach this caller.
            this.CreateLearnData();
        }

        /// <summary>
        /// 完了ボタン押下イベント
        /// </summary>
        /// <param name="parameter">未使用</param>
        private void OnComplete(object parameter)
        {
            this.CompleteEvent?.Invoke(this.Dataset);
        }

        private void OnCreateModel(object parameter)
        {
            this.CleateModelEvent?.Invoke(this.Dataset);
        }

        /// <summary>
        /// 学習データ作成プロセス処理
        /// </summary>
        private async void CreateLearnData()
        {
            // Both paths are under Dataset.DatasetPath. The output file here is the same file that
            // LoadPreviewData later reads.
            var contentPath = Path.Combine(Dataset.DatasetPath, Properties.Resources.IDS_Dataset_ContentName);
            var datasetPath = Path.Combine(Dataset.DatasetPath, Properties.Resources.IDS_Dataset_OutputFileName);

            using (OperationTokenSource tokenSrc = new OperationTokenSource())
            {
                try
                {
                    Token = tokenSrc;
                    // The core process runs on the thread pool. A true result means success, and
                    // false leads to the error box below.
                    if (await Task.Run(() =>
                        {
                            return Model.ExcecutionCompleteProcess(this.WizardCtrl, contentPath, datasetPath, Token);
                        }))
                    {
                        // The code after the await resumes on the caller's synchronization
                        // context. When LoadPage is called from the UI thread, the property and
                        // collection updates below therefore run on that thread.
                        IsCreateProcessDone = true;
                        LoadPreviewData();
                    }
                    else
                    {
                        // 失敗時
                        var message = Properties.Resources.IDS_CommonError;
                        Utility.MsgBoxPresenter.ShowOverlayMessageBox(
                        "IDS_CommonError", null, message,
                        (state, param) =>
                        {
                            // Pressing OK on the failure message closes all wizard views.
                            CloseAllView();
                        },
                        MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);
                    }
                }
                catch (OperationCanceledException)
                {
                    // 処理のキャンセル
                    var message = Properties.Resources.IDS_DatasetCreate_CancelMsg;
                    // Cancellation that surfaces as OperationCanceledException shows the cancel
                    // message. OK then raises GoBackEvent with null.
                    Utility.MsgBoxPresenter.ShowOverlayMessageBox(
                    "IDS_DatasetCreate_CancelMsg", null, message,
                    (state, param) =>
                    {
                        GoBackEvent?.Invoke(null);
                    },
                    MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);
                }
                catch (Exception ex)
                {
                    // Other exceptions are only logged. No message is shown, and
                    // IsCreateProcessDone stays false.
                    Logger.Error($"[Error] TemplateCompleteViewModel CreateLearnData Error='{ex.Message}'");
                }
            }
        }

        /// <summary>
        /// 生成したデータのプレビューを取得する
        /// </summary>
        private void LoadPreviewData()
        {
            try
            {
                // Cleared first so that loading again does not add duplicate columns.
                DispPreviewColumnList.Clear();
                string[] columns;
                string[][] dataArray;
                var path = Path.Combine(Dataset.DatasetPath, Properties.Resources.IDS_Dataset_OutputFileName);

                if (File.Exists(path))
                {
                    // プレビュー用のデータを用意
                    SodaCoreWrapperUtility.ReadRawData(path, 20, out columns, out dataArray);
                    // dataArray is read by column here: dataArray[i] is passed as the values for
                    // columns[i]. If there are fewer arrays than columns, the index throws and the
                    // catch hides the preview.
                    for (int i = 0; i < columns.Length; i++)
                    {
                        var data = dataArray[i];
                        var column = new DispColumnItem(columns[i], false, false, data);
                        DispPreviewColumnList.Add(column);
                    }
                    // The preview is shown only when the output file exists and was read without
                    // error.
                    IsDispPreview = true;
                }
                else
                {
                    IsDispPreview = false;
                }
            }
            catch (Exception ex)
            {
                IsDispPreview = false;
                Logger.Error($"[Error] TemplateCompleteViewModel LoadPreviewData Error='{ex.Message}'");
            }
        }
        /// <summary>
        /// Asks for confirmation. Only OK requests cancellation, and only when a token source has
        /// been set. The running process stops only if it watches the token.
        /// </summary>
        private void OnCancel(object parameter)
        {
            var message = Properties.Resources.IDS_Dataset_CancelCreateDatasetMsg;
            Utility.MsgBoxPresenter.ShowOverlayMessageBox(
                "IDS_Dataset_CancelCreateDatasetMsg", null, message,
                (state, param) =>
                {
                    if (state == MsgResultState.OK)
                    {
                        if (this.Token != null)
                        {
                            this.Token.Cancel();
                        }
                    }
                },
                MsgButtonStyle.OKCancel, HorizontalAlignment.Center, MsgBoxTextColor.Black,
                null, null, true, true, false, null, "", "", "", "", false, false);

        }
    }
}
