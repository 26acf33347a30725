/*
 * Runs the dataset-creation template wizard: a core wizard controller decides which step page
 * comes next, and this view model turns each step into a view and view model pair kept on a stack.
 * Load creates the dataset and controller, builds the step indicator list and pushes the first
 * page. OnNext and OnReturn first move the controller, then re-read its current page through
 * SetCurrentPage, then push or pop a page and move the highlighted step via CurrentPageIndex. When
 * the controller can complete, a completion page is pushed, and its events are forwarded to
 * CompleteEvent, CreateModelEvent, or back through ReturnBuildPage. Closing the wizard asks for
 * confirmation and removes the dataset that Load created.
 */
using log4net;
using SodaCoreWrapper;
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset.Template;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay.Dataset.Template;
using SodaGui.Views.Overlay.Dataset;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SodaGui.ViewModels.Overlay.Dataset
{
    /// <summary>
    /// テンプレートウィザードのウィザード用ビューモデルのクラスです。
    /// </summary>
    public class TemplateWizardViewModel : DatasetWizardPageViewModelBase
    {
        private string templateTitle;
        /// <summary>
        /// Shown in the normal steps, and hidden while the completion page is on top.
        /// </summary>
        private bool isCloseButtonVisible = false;

        /// <summary>
        /// Raised when Return is pressed on the first step, so the owner can leave the wizard and
        /// return to the dataset page.
        /// </summary>
        public event Action BackDatasetPageEvent;
        public event Action<DataSet> CompleteEvent;
        public event Action<DataSet> CreateModelEvent;

        /// <summary>
        /// 各Step画面ViewModelのスタック
        /// </summary>
        private Stack<TemplatePageData> pageStack = new Stack<TemplatePageData>();

        /// <summary>
        /// 指定されたセッションから、各プロパティを初期化して、<see cref="TemplateWizardViewModel"/> クラスの
        /// 新しいインスタンスを作成します。
        /// </summary>
        /// <param name="proj">新規データセットを登録する プロジェクト</param>
        /// <param name="template">オープンするstandardウィザードのファイルパス</param>
        /// <param name="datasetNameList">データセットの名前一覧</param>
        public TemplateWizardViewModel(
            Project proj,
            TemplateItem template,
            List<string> datasetNameList)
        {
            // Commands are created first so they exist even if Load fails and shows an error.
            NextCmd = new SimpleCommand(OnNext);
            ReturnCmd = new SimpleCommand(OnReturn);

            this.CurrentProject = proj;
            this.Model = new TemplateWizardModel();
            this.StepCollection = new ObservableCollection<TemplateStep>();
            this.CurrentPageId = StepPageIDs.DataPatternSelect;
            // Template must be assigned before Load, which reads its title, spec and selected
            // pattern.
            this.Template = template;
            // Load runs before DatasetNameList is set, so nothing reached during Load may rely on
            // that list.
            this.Load();
            this.IsCloseButtonVisible = true;
            this.DatasetNameList = datasetNameList;
        }

        /// <summary>
        /// データセットの名前リストを取得します。
        /// </summary>
        public List<string> DatasetNameList { get; private set; }

        /// <summary>
        /// テンプレートを取得します。
        /// </summary>
        public TemplateItem Template { get; private set; }

        /// <summary>
        /// テンプレートウィザードウィザードクラスのラッパを取得します。
        /// </summary>
        public TemplateWizardCtrlWrapper WizardControllerWrap { get; private set; }

        /// <summary>
        /// テンプレートウィザードビューモデルの機能ロジック用モデルを取得します。
        /// </summary>
        public TemplateWizardModel Model { get; private set; }

        /// <summary>
        /// テンプレートタイトルを取得または設定します。
        /// </summary>
        public string TemplateTitle
        {
            get { return this.templateTitle; }
            private set { this.SetProperty(ref this.templateTitle, value); }
        }

        /// <summary>
        /// 次へボタンタップ時の処理するコマンドの取得と設定をします。
        /// </summary>
        public ICommand NextCmd { get; private set; }

        /// <summary>
        ///  戻るボタンタップ時の処理をするコマンドの取得と格納をします。
        /// </summary>
        public ICommand ReturnCmd { get; private set; }

        /// <summary>
        /// 新規データセットの登録を行うプロジェクトを取得します。
        /// </summary>
        public Project CurrentProject { get; private set; }

        /// <summary>
        /// 現在のview情報を取得します。
        /// </summary>
        public FrameworkElement CurrentView
        {
            get
            {
                // Returns null when no page has been pushed, for example when Load failed.
                if (this.pageStack.Count == 0)
                {
                    return null;
                }

                return this.pageStack.Peek().View;
            }
        }

        /// <summary>
        /// テンプレートステップ一覧を取得します
        /// </summary>
        public ObservableCollection<TemplateStep> StepCollection { get; private set; }

        /// <summary>
        /// 現在のステップインデックスを取得します。
        /// </summary>
        public int CurrentPageIndex { get; private set; }

        /// <summary>
        /// データセットを取得します。
        /// </summary>
        public DataSet Dataset { get; private set; }

        /// <summary>
        /// ステップページIDを取得します。
        /// </summary>
        public StepPageIDs CurrentPageId { get; private set; }

        /// <summary>
        /// ステップページラッパを取得または更新します。
        /// </summary>
        public WizardStepPageWrapper CurrentWizardStepPageWrapper { get; set; }

        /// <summary>
        /// 閉じるボタンの有無を取得します。
        /// </summary>
        public bool IsCloseButtonVisible
        {
            get { return this.isCloseButtonVisible; }
            private set { this.SetProperty(ref this.isCloseButtonVisible, value); }
        }

        /// <summary>
        /// ✕ボタンをクリックした時のイベント
        /// </summary>
        /// <param name="parameter">クリックしたときのToggleButtonコントロールのバインド値</param>
        protected override void OnClose(object parameter)
        {
            // Nothing changes unless the user confirms with OK; Cancel just closes the message
            // box.
            var message = Resources.IDS_TemplateWizard_CancelCreateDatasetMsg;

            MsgBoxPresenter.ShowOverlayMessageBox(
                "IDS_TemplateWizard_CancelCreateDatasetMsg",
                null,
                message,
                delegate (MsgResultState state, object param)
                {
                    if (state == MsgResultState.OK)
                    {
                        // Dataset can be null only if Load failed before creating it. When it
                        // exists, the dataset registered in Load is removed and the dataset log
                        // info is cleared before the overlay closes.
                        if (this.Dataset != null)
                        {
                            this.Dataset.RemoveDataset();
                            LogSendManager.ClearDatasetLogInfo();
                        }

                        base.OnClose(parameter);
                    }
                },
                MsgButtonStyle.OKCancel,
                HorizontalAlignment.Center,
                MsgBoxTextColor.Black);
        }

        /// <summary>
        /// ViewModel を初期化します。
        /// </summary>
        private void Load()
        {
            try
            {
                // The dataset carries the template and is registered with the project before the
                // controller exists, so a later cancel has something to remove.
                this.Dataset = new DataSet() { Template = this.Template };
                this.Model.CreateDataset(this.CurrentProject, this.Dataset);

                // テンプレート名の設定
                this.TemplateTitle = this.Template.TemplateTitle;

                // TemplateController作成
                this.WizardControllerWrap = this.Model.CreateTemplateCtrl(this.Template.TemplateSpec);

                // Without a controller, no steps or pages are built. The error box closes the
                // overlay when dismissed.
                if (this.WizardControllerWrap == null)
                {
                    var messageERROR = Resources.IDS_CommonError;

                    MsgBoxPresenter.ShowOverlayMessageBox(
                        "IDS_CommonError",
                        null,
                        messageERROR,
                        delegate (MsgResultState state, object param)
                        {
                            OverlayViewModel.Instance.CloseOverlay();
                        },
                        MsgButtonStyle.OK,
                        HorizontalAlignment.Center,
                        MsgBoxTextColor.Black);

                    return;
                }

                // テンプレート名称リスト取得
                var templateNameList = this.Model.GetTemplateNameList(this.WizardControllerWrap);

                // 遷移可能画面取得
                var stepId = this.WizardControllerWrap.GetCurrentPage().GetStepPageId();
                // The controller's step id is converted to the GUI's StepPageIDs by member name. A
                // name with no GUI counterpart throws, which the catch below handles.
                var afterPage = (StepPageIDs)Enum.Parse(typeof(StepPageIDs), stepId.ToString());

                // ステップ作成
                this.CreateTemplateStepCollection(templateNameList, afterPage != StepPageIDs.DataPatternSelect);

                // The first page is pushed only when steps exist and the controller's current page
                // can be read.
                if (this.StepCollection != null && this.StepCollection.Any())
                {
                    // 遷移可能画面の構成作成
                    if (this.SetCurrentPage())
                    {
                        // 現在判定中画面コントロール作成
                        this.CurrentPageIndex = 0;
                        // Index 0 and the highlighted step always start in step with each other.
                        // OnNext and OnReturn move both together afterwards.
                        this.StepCollection.FirstOrDefault().IsOperation = true;

                        var viewBundle = this.CreateTemplatePage(
                            this.CurrentPageId,
                            this.Dataset);

                        this.PushPage(viewBundle.Item1, viewBundle.Item2);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during setup shows a generic error, closes the overlay when
                // dismissed, and logs the exception message.
                var messageERROR = Resources.IDS_CommonError;

                MsgBoxPresenter.ShowOverlayMessageBox(
                    "",
                    null,
                    messageERROR,
                    delegate (MsgResultState state, object param)
                    {
                        OverlayViewModel.Instance.CloseOverlay();
                    },
                    MsgButtonStyle.OK,
                    HorizontalAlignment.Center,
                    MsgBoxTextColor.Black);

                Logger.Error(string.Format("[Error] TemplateWizardViewModel OnLoad Error='{0}'", ex.Message));
            }
        }

        /// <summary>
        /// 遷移可能画面の構成作成します。
        /// </summary>
        /// <returns>Tureなら成功、Falseなら失敗を返す</returns>
        private bool SetCurrentPage()
        {
            // Syncs CurrentWizardStepPageWrapper and CurrentPageId with the controller's current
            // page. On failure or an exception, both keep their previous values and false is
            // returned.
            bool isSucsess = false;

            try
            {
                WizardStepPageWrapper page = null;
                if (this.Model.GetCurentPageID(this.WizardControllerWrap, out page))
                {
                    this.CurrentWizardStepPageWrapper = page;
                    var stepId = page.GetStepPageId();
                    // Same name-based conversion as in Load. An unknown name throws and ends up as
                    // false here.
                    this.CurrentPageId = (StepPageIDs)Enum.Parse(typeof(StepPageIDs), stepId.ToString());
                    isSucsess = true;
                }
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] SetCurrentPage ErrorMessage = '{0}'", errorMessage));
                isSucsess = false;
            }

            return isSucsess;
        }

        /// <summary>
        /// ページをプッシュします。
        /// </summary>
        /// <param name="view">view情報</param>
        /// <param name="viewModel">view用ViewModel</param>
        private void PushPage(FrameworkElement view, TemplateWizardPageViewModelBase viewModel)
        {
            // DataContext設定
            view.DataContext = viewModel;

            var pg = new TemplatePageData(view, viewModel);
            this.pageStack.Push(pg);
            this.NotifyPropertyChanged("CurrentView");
            LogSendManager.TrackPageView(view.Name);
        }

        /// <summary>
        /// ページをポップします。
        /// </summary>
        private void PopPage()
        {
            // An empty stack means there is nothing to go back to, so the whole overlay closes
            // instead.
            if (this.pageStack.Count == 0)
            {
                OverlayViewModel.Instance.CloseOverlay();
                return;
            }

            this.pageStack.Pop();

            // Popping the last page also closes the overlay rather than leaving a blank view.
            if (this.pageStack.Count == 0)
            {
                OverlayViewModel.Instance.CloseOverlay();
                return;
            }

            // The page now on top is refreshed only when the controller's current page can be
            // read. Otherwise the stack is popped but CurrentView is not re-announced.
            if (this.SetCurrentPage())
            {
                // The revealed page gets the controller's current page wrapper again, then reloads
                // from the dataset, because later steps may have changed both.
                if (this.CurrentView.DataContext is ITemplatePageViewModel)
                {
                    (this.CurrentView.DataContext as ITemplatePageViewModel).SetWrapperPage(this.CurrentWizardStepPageWrapper);
                }

                if (this.CurrentView.DataContext is TemplateWizardPageViewModelBase)
                {
                    (this.CurrentView.DataContext as TemplateWizardPageViewModelBase).ReturnLoadPage(this.Dataset);
                }

                switch (this.CurrentPageId)
                {
                    // パターン選択画面の場合、名称一覧再作成
                    case StepPageIDs.DataPatternSelect:
                        // Going back to pattern selection rebuilds the steps without the final
                        // step, undoing what OnNext added after the pattern was registered.
                        var st = this.Model.GetTemplateNameList(this.WizardControllerWrap);
                        this.CreateTemplateStepCollection(st, false);
                        break;
                    default:
                        break;
                }

                LogSendManager.TrackEvent("Return");
                LogSendManager.TrackPageView(this.CurrentView?.Name);
                NotifyPropertyChanged("CurrentView");
            }
        }

        /// <summary>
        /// 戻るボタンタップ時処理です。
        /// </summary>
        /// <param name="parameter">戻るボタンのバインド値</param>
        private void OnReturn(object parameter)
        {
            // On the first step, the owner is told to go back. Execution still continues into the
            // block below.
            if (this.CurrentPageIndex == 0)
            {
                this.BackDatasetPageEvent?.Invoke();
            }

            // ウィザードコンドロール上処理
            if (this.Model.ReturnPage(this.WizardControllerWrap)
                && 0 <= this.CurrentPageIndex - 1)
            {
                // Example: with CurrentPageIndex 2, step 2 is unhighlighted, the index becomes 1,
                // step 1 is highlighted, and the top page is popped.
                this.StepCollection[this.CurrentPageIndex].IsOperation = false;
                this.CurrentPageIndex--;

                // ステップ情報更新
                if (0 <= this.CurrentPageIndex && this.CurrentPageIndex < this.StepCollection.Count)
                {
                    this.StepCollection[this.CurrentPageIndex].IsOperation = true;

                    // 画面更新
                    this.PopPage();
                }
            }
        }

        /// <summary>
        /// ウィザードコンドロールの現在ステップ画面へ遷移します。
        /// </summary>
        /// <param name="param">戻るボタンのバインド値</param>
        private void ReturnBuildPage(object param)
        {
            // Handler for the completion page's GoBackEvent. Unlike OnReturn, it does not call
            // Model.ReturnPage; it only moves the highlight back and pops the completion page.
            this.StepCollection[this.CurrentPageIndex].IsOperation = false;
            this.CurrentPageIndex--;

            // ステップ情報更新
            if (0 <= this.CurrentPageIndex && this.CurrentPageIndex < this.StepCollection.Count)
            {
                this.StepCollection[this.CurrentPageIndex].IsOperation = true;

                // 画面更新
                this.PopPage();
                // Brings back the close button that OnNext hid when it pushed the completion page.
                this.IsCloseButtonVisible = true;
            }
        }

        /// <summary>
        /// 次へボタンタップ時処理です。
        /// </summary>
        /// <param name="parameter">次へボタンのバインド値</param>
        private void OnNext(object parameter)
        {
            try
            {
                // パターン選択後の処理
                if (this.CurrentPageId == StepPageIDs.DataPatternSelect)
                {
                    // Moving on from pattern selection needs the wrapper to be the pattern-select
                    // type and the selected pattern to register successfully. Otherwise the wizard
                    // stays on this page.
                    var temp = this.CurrentWizardStepPageWrapper as WzpDataPatternSelectWrapper;
                    if (temp != null && this.Model.RegisterSelectedPattern(temp, this.Template.SelectedTemplatePattern.DataPattern))
                    {
                        // テンプレート名称リスト再取得
                        var templateNameList = this.Model.GetTemplateNameList(this.WizardControllerWrap);
                        // Once a pattern is chosen, the controller's step names may change, so the
                        // list is rebuilt with the final step appended.
                        this.CreateTemplateStepCollection(templateNameList, true);
                    }
                    else
                    {
                        return;
                    }
                }

                // 学習/評価データ選択の結果を保存
                if (this.CurrentPageId == StepPageIDs.FileSelect
                    || this.CurrentPageId == StepPageIDs.DataJoin)
                {
                    // After file selection or data join, the column lists of every committed input
                    // are passed to the log manager.
                    var columnLists = new List<ColumnListWrapper>();
                    this.WizardControllerWrap.GetCommittedInputList().ForEach(file => columnLists.Add(file.GetColumnList()));
                    LogSendManager.SetDatasetStaticLog(columnLists, 10);
                }

                // If the controller can advance, the GUI follows. If not, completion is tried.
                // When neither is possible, nothing happens.
                if (this.Model.NextPage(this.WizardControllerWrap))
                {
                    // The current step is unhighlighted before SetCurrentPage, so the index and
                    // highlight move only after the new page id is known.
                    this.StepCollection[this.CurrentPageIndex].IsOperation = false;

                    // 遷移可能画面の構成作成
                    if (this.SetCurrentPage())
                    {
                        // ステップ情報更新
                        this.CurrentPageIndex++;

                        if (this.CurrentPageIndex < this.StepCollection.Count)
                        {
                            this.StepCollection[this.CurrentPageIndex].IsOperation = true;

                            // 画面更新
                            var viewBundle = this.CreateTemplatePage(
                                this.CurrentPageId,
                                this.Dataset);

                            // CreateTemplatePage returns null for page ids it does not map, and
                            // then no page is pushed.
                            if (viewBundle != null)
                            {
                                this.PushPage(viewBundle.Item1, viewBundle.Item2);
                            }
                        }
                    }
                }
                else if (this.Model.CanComplete(this.WizardControllerWrap))
                {
                    // The completion page is built directly rather than through
                    // CreateTemplatePage, and its own events are routed to the handlers below.
                    var progressView = new TemplateCompleteView();
                    var progressViewModel = new TemplateCompleteViewModel(this.Dataset, this.WizardControllerWrap);
                    // LoadPage is called before any handler is attached, so events raised during
                    // loading reach none of them.
                    progressViewModel.LoadPage(null);

                    progressViewModel.CompleteEvent += DatasetCreateComplete;
                    progressViewModel.GoBackEvent += ReturnBuildPage;
                    progressViewModel.CleateModelEvent += DatasetCreateModel;

                    // 画面更新
                    this.StepCollection[this.CurrentPageIndex].IsOperation = false;
                    this.CurrentPageIndex++;

                    if (this.CurrentPageIndex < this.StepCollection.Count)
                    {
                        this.StepCollection[this.CurrentPageIndex].IsOperation = true;
                        this.PushPage(progressView, progressViewModel);
                        // Closing is disabled while the completion page is shown. ReturnBuildPage
                        // turns it back on.
                        this.IsCloseButtonVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while advancing show a generic message, and dismissing it closes both
                // this overlay and the overlay on top of it.
                var messageERROR = Resources.IDS_CommonError;

                MsgBoxPresenter.ShowOverlayMessageBox(
                    "",
                    null,
                    messageERROR,
                    delegate (MsgResultState state, object param)
                    {
                        OverlayViewModel.Instance.CloseOverlay();
                        OverlayOnOverlayViewModel.Instance.CloseOverlay();
                    },
                    MsgButtonStyle.OK,
                    HorizontalAlignment.Center,
                    MsgBoxTextColor.Black);

                Logger.Error(string.Format("[Error] TemplateWizardViewModel OnNext Error='{0}'", ex.Message));
            }
        }

        /// <summary>
        /// 指定次ステップ用のviewとViewModelを作成します。
        /// </summary>
        /// <param name="id">現在ステップページのID</param>
        /// <param name="dt">テンプレートページで用いるデータセット</param>
        /// <returns>ビューから作成したターンのビューとビューモデル</returns>
        private Tuple<FrameworkElement, TemplateWizardPageViewModelBase> CreateTemplatePage(StepPageIDs id, DataSet dt)
        {
            // Maps a step id to a new view and view model pair. Ids not listed leave both null,
            // and the method then returns null.
            FrameworkElement view = null;
            TemplateWizardPageViewModelBase pageViewModel = null;
            object param = null;

            switch (id)
            {
                case StepPageIDs.DataPatternSelect:
                    view = new TemplatePatternSelectView();
                    pageViewModel = new TemplatePatternSelectViewModel(dt);
                    break;

                case StepPageIDs.FileSelect:
                    view = new TemplateFileSelectView();
                    pageViewModel = new TemplateFileSelectViewModel(dt);
                    (pageViewModel as TemplateFileSelectViewModel).setDatasetNameEvent += SetDatasetName;
                    break;

                case StepPageIDs.ColumnSelect:
                    view = new TemplateSelectTargetView();
                    pageViewModel = new TemplateSelectTargetViewModel(dt);
                    break;

                case StepPageIDs.DataJoin:
                    view = new TemplateDataJoinView();
                    pageViewModel = new TemplateDataJoinViewModel(dt);
                    break;

                case StepPageIDs.TimeUnitSelect:
                    view = new TemplateTimeUnitSelectView();
                    pageViewModel = new TemplateTimeUnitSelectViewModel(dt);
                    break;

                case StepPageIDs.InputValue:
                    view = new TemplateInputValueView();
                    pageViewModel = new TemplateInputValueViewModel(dt);
                    break;

                case StepPageIDs.DataPreview:
                    view = new TemplateDataPreviewView();
                    pageViewModel = new TemplateDataPreviewViewModel(dt);
                    break;
            }

            // The wrapper is handed over before LoadPage, so the page can read the controller's
            // page while it loads.
            if (pageViewModel is ITemplatePageViewModel)
            {
                (pageViewModel as ITemplatePageViewModel).SetWrapperPage(this.CurrentWizardStepPageWrapper);
            }

            Tuple<FrameworkElement, TemplateWizardPageViewModelBase> viewBundle = null;
            if (view != null && pageViewModel != null)
            {
                // Page-level next and back requests are routed into this wizard's OnNext and
                // OnReturn.
                pageViewModel.GoNextEvent += OnNext;
                pageViewModel.GoBackEvent += OnReturn;
                pageViewModel.LoadPage(param);

                viewBundle = new Tuple<FrameworkElement, TemplateWizardPageViewModelBase>(view, pageViewModel);
            }

            Console.WriteLine("end");
            return viewBundle;
        }

        /// <summary>
        /// テンプレートステップコレクションを作成します。
        /// </summary>
        private void CreateTemplateStepCollection(List<string> typeNameList, bool addLastStep)
        {
            // The list is rebuilt from scratch on each call, so steps from an earlier call never
            // remain.
            this.StepCollection.Clear();

            foreach (var type in typeNameList)
            {
                // The step number is the 1-based position of the name's first occurrence. For the
                // list A, B, A, the steps are numbered 1, 2 and 1.
                var stepNo = typeNameList.IndexOf(type) + 1;
                var name = type;

                var inactiveImage = (BitmapImage)null;
                var activeImage = (BitmapImage)null;

                this.Model.GetStepImage(stepNo, out inactiveImage, out activeImage);
                var step = new TemplateStep(name, inactiveImage, activeImage);
                this.StepCollection.Add(step);
            }

            if (addLastStep)
            {
                var name = Resources.IDS_TemplateWizard_LastStepTitle;
                var inactiveImage = (BitmapImage)null;
                var activeImage = (BitmapImage)null;

                // The final step is numbered one past the current count. For example, three named
                // steps make the final step number 4.
                this.Model.GetStepImage(this.StepCollection.Count + 1, out inactiveImage, out activeImage);
                var step = new TemplateStep(name, inactiveImage, activeImage);
                this.StepCollection.Add(step);
            }
        }

        /// <summary>
        /// データセット作成完了処理です。
        /// </summary>
        /// <param name="dt">作成したデータセット情報</param>
        private void DatasetCreateCompleate(DataSet dt)
        {
            this.CompleteEvent?.Invoke(dt);
        }

        /// <summary>
        /// データセットからモデルを作成を行います。
        /// </summary>
        /// <param name="dt">作成するデータセット</param>
        private void DatasetCreateModel(DataSet dt)
        {
            // Forwards the completion page's create-model request to the owner.
            this.CreateModelEvent?.Invoke(dt);
        }
        /// <summary>
        /// Handler for the completion page's CompleteEvent; it forwards the finished dataset to the
        /// owner.
        /// </summary>
        private void DatasetCreateComplete(DataSet dt)
        {
            this.CompleteEvent?.Invoke(dt);
        }

        /// <summary>
        /// dataset名を設定します。
        /// </summary>
        /// <param name="dt">データセット</param>
        private void SetDatasetName(DataSet dt)
        {
            //1つ目のファイル名をベースにする
            string setName = FileUtility.GetFileNameWithoutExtension(dt.DatasetSourcePathList.FirstOrDefault());

            //以前に生成したdatasetと同じ名前にならないように
            setName = StringUtility.GetUniqueName(setName, DatasetNameList);

            dt.Name = setName;
        }
    }
}
