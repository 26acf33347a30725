/*
 * Runs the file-reading step of the Custom-mode dataset wizard, where files picked in a dialog or
 * dropped onto the view each become one detail tab. Each path is first added to
 * Dataset.DatasetSourcePathList, then turned off the UI thread into an input file wrapper and a
 * column dictionary. ProcessInputFileList, TabItems and DatasetSourcePathList are kept in step on
 * add, failure and delete, and deletion relies on the first and last sharing indexes. Load must
 * run before any file command, since those commands write to Dataset. A per-tab format dialog
 * reloads that tab's columns when it completes, and IsVerticalJoin is recomputed after each
 * change. OnNext registers all input files with a new content builder and advances only when
 * registration succeeds.
 */
using Microsoft.Win32;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset;
using SodaGui.Models.Overlay.Dataset.Custom;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay.Custom;
using SodaGui.Views.Overlay;
using SodaGui.Views.Overlay.Custom;
using SodaGui.Views.Overlay.Dataset.Custom;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom
{
    /// <summary>
    /// Custom ファイル読み込みのビューモデル
    /// </summary>
    public class CustomReadFileViewModel : CustomWizardViewModelBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="manager">マネージャ</param>
        /// <param name="proj">プロジェクト情報</param>
        public CustomReadFileViewModel(CustomModeManagerWrapper manager, Project proj)
        {
            // One model instance serves all file handling here: creating core formats, reading
            // column dictionaries, checking for a vertical join and building the content builder.
            Model = new CustomReadFileModel();
            Project = proj;
            TabItems = new ObservableCollection<CustomDetailTabItemContext>();
            // Every handler wired to these commands wraps its body in a try/catch that shows a
            // message box and logs the exception message.
            FileOpenCmd = new SimpleCommand((parameter) => { OnFileOpen(parameter); });
            DropCmd = new SimpleCommand(x => { OnDrop(x); });
            DeleteFileCmd = new SimpleCommand(x => { OnDeleteFile(x); });
            // CanDrop starts true, and this class never sets it again.
            CanDrop = true;
            Manager = manager;
            // CreateTab adds to this list and OnDeleteFile removes from it; OnNext needs at least
            // one entry before it registers anything.
            ProcessInputFileList = new List<ProcessInputFileWrapper>();
            DataFormatSettingCmd = new SimpleCommand(parameter => { OnDataFormatSetting(parameter); });
            // OnDataFormatSetting sets this to the tab being edited, and FormatSettingComplete
            // clears it.
            OperationTabContext = null;
            SelectedTabIndex = 0;
            IsVerticalJoin = false;
            // The setting is read once at construction, so a later change does not reach an
            // existing instance.
            EnableDataPrepCustomDataFormatSettingMenu = SettingManager.EnableDataPrepCustomDataFormatSettingMenu;
        }

        #region Property              

        /// <summary>
        /// プロジェクト情報モデル取得
        /// </summary>
        public Project Project { get; private set; }

        /// <summary>
        /// モデル取得
        /// </summary>
        public CustomReadFileModel Model { get; private set; }

        /// <summary>
        /// ロールを持つマネージャ取得
        /// </summary>
        public CustomModeManagerWrapper Manager { get; private set; }

        /// <summary>
        /// ファイル選択コマンド取得
        /// </summary>
        public ICommand FileOpenCmd { get; private set; }

        /// <summary>
        /// データフォーマット設定コマンド取得
        /// </summary>
        public ICommand DataFormatSettingCmd { get; private set; }

        /// <summary>
        /// ドロップコマンド取得
        /// </summary>
        public ICommand DropCmd { get; private set; }

        /// <summary>
        /// ファイル削除コマンド取得
        /// </summary>
        public ICommand DeleteFileCmd { get; private set; }

        /// <summary>
        /// 読み込みファイル存在フラグ取得
        /// </summary>
        public bool IsExistReadFile
        {
            get { return isExistReadFile; }
            // This is reset to false by Load and set after each add or delete from whether
            // ProcessInputFileList has any entries.
            private set { SetProperty(ref isExistReadFile, value); }
        }

        /// <summary>
        /// D&Dを許可するか取得設定
        /// </summary>
        public bool CanDrop
        {
            get { return canDrop; }
            private set { SetProperty(ref canDrop, value); }
        }

        /// <summary>
        /// Custom モードでメニューを有効にするか
        /// </summary>
        public bool EnableDataPrepCustomDataFormatSettingMenu { get; set; }
        #endregion

        #region Event

        /// <summary>
        /// タブ項目取得設定
        /// </summary>
        public ObservableCollection<CustomDetailTabItemContext> TabItems { get; set; }

        /// <summary>
        /// プロセスで使用する入力ファイル情報リスト取得
        /// </summary>
        public List<ProcessInputFileWrapper> ProcessInputFileList { get; private set; }

        /// <summary>
        /// データセット取得
        /// </summary>
        public DataSet Dataset { get; private set; }

        /// <summary>
        /// 操作中のファイルのタブ項目取得
        /// </summary>
        public CustomDetailTabItemContext OperationTabContext { get; private set; }

        /// <summary>
        /// ファイルが同列な場合 true
        /// </summary>
        public bool IsVerticalJoin
        {
            get { return isVerticalJoin; }
            // Although the setter is public, this class overwrites the value with
            // Model.IsVerticalJoin after every add, format completion and delete.
            set { SetProperty(ref isVerticalJoin, value); }
        }

        /// <summary>
        /// 選択タブインデックス取得設定
        /// </summary>
        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            // CreateTab sets this to each new tab's index in turn, so after a batch the last added
            // file's tab is selected.
            set { SetProperty(ref selectedTabIndex, value); }
        }

        /// <summary>
        /// タイムラインデータ変換のコンテンツ
        /// </summary>
        public FrameworkElement TimelineConvertContent
        {
            get { return timelineConvertContent; }
            // This holds the timeline conversion view that Load builds and binds.
            set { SetProperty(ref timelineConvertContent, value); }
        }

        /// <summary>
        /// 次画面へ遷移するイベント
        /// </summary>
        public Action<TemplateItem> goTimelineDataConvertNextEvent;

        /// <summary>
        /// タイムライン変換画面タブ選択インデックス 0:テンプレートを使う、1:テンプレートを使わない
        /// </summary>
        public int SelectedTimelineCovnertTabIndex
        {
            set
            {
                // The result of SetProperty is not checked, so the event is tracked and the in-app
                // help refreshed on every assignment, even when the index is unchanged.
                SetProperty(ref selectedTimelineCovnertTabIndex, value);
                LogSendManager.TrackEvent("TimelineConvertTabChange");

                InAppHelpPresenter.ShowInAppHelp(this, false);
            }
            get
            {
                return selectedTimelineCovnertTabIndex;
            }
        }

        #endregion

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="dt">データセットモデル</param>
        public void Load(DataSet dt)
        {
            // Dataset must be set here before any file command runs, because FileSelect, OnDrop,
            // CreateTab and OnDeleteFile all write to Dataset.DatasetSourcePathList.
            Dataset = dt;
            IsExistReadFile = false;

            // タイムラインデータ変換画面
            CustomTimelineDataConvertView timelineDataConvert = new CustomTimelineDataConvertView();
            CustomTimelineDataConvertViewModel timelineDataConvertVM = new CustomTimelineDataConvertViewModel();
            // The delegate is copied into the child view model at this moment.
            // goTimelineDataConvertNextEvent must therefore be assigned before Load, because a
            // later assignment does not reach the child.
            timelineDataConvertVM.goTimelineDataConvertNextEvent = goTimelineDataConvertNextEvent;
            // The child looks up its conversion template here; if none is found, its
            // IsTemplateLoadSuccess becomes false.
            timelineDataConvertVM.Load();
            timelineDataConvert.DataContext = timelineDataConvertVM;
            TimelineConvertContent = timelineDataConvert;
        }

        /// <summary>
        /// 次へ
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        protected override async void OnNext(object parameter)
        {
            try
            {
                // CreateContentBuilder may return null. With a null builder or an empty input
                // list, no spinner is shown, isSuccessRegistered stays false and the wizard does
                // not advance.
                var builder = Model.CreateContentBuilder(Manager);
                bool isSuccessRegistered = false;
                if (builder != null && ProcessInputFileList.Any())
                {
                    //待機スピナー表示
                    OverlayOnOverlayViewModel overlayVM = OverlayOnOverlayViewModel.Instance;
                    WaitSpinnerView view = new WaitSpinnerView();
                    // The name suffix marks this spinner view; CreateTab gives its spinner the
                    // same suffix.
                    view.Name += "_ReadDatasetFile";
                    WaitSpinnerViewModel viewmodel = new WaitSpinnerViewModel();
                    viewmodel.Title = Properties.Resources.IDS_Processing_Msg;
                    overlayVM.ShowOverlay(view, viewmodel, VerticalAlignment.Center, HorizontalAlignment.Center, null, Visibility.Visible);

                    //バックグラウンドで実行
                    //processContentBuilderWrapper の生成と RegisterFileList は同じスレッドでないとエラーになるので、まとめて実施
                    isSuccessRegistered = await Task.Run(()=> { Dataset.ProcessContentBuilderWrapper = builder;  return Model.RegisterFileList(Manager, Dataset.ProcessContentBuilderWrapper, ProcessInputFileList); });
                }
                // Only a true result from RegisterFileList moves on, and base.OnNext receives the
                // dataset that now holds the builder.
                if (isSuccessRegistered)
                {
                    base.OnNext(Dataset);
                }
            }
            catch (SodaCoreException ex)
            {
                string detailCode = string.Empty;
                // The core error code and error info are turned into a display message, and
                // detailCode is filled; it then serves as the message id for the box.
                string emsg = DatasetWrapperUtility.GetSodaRetErrorMsgOnDataset(ex.ErrorCode, out detailCode, ex.GetErrorInfo(), null);
                MsgBoxPresenter.ShowOverlayMessageBox(detailCode, null, emsg);
                // On a core failure, the spinner shown before registration is closed after the
                // message box is raised.
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
            }
            catch (Exception e)
            {
                // Any other failure shows the common error message, logs only the exception
                // message and closes the spinner.
                string msg = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] CustomReadFileViewModel OnNext Error='{0}'", e.Message));
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
            }
        }

        /// <summary>
        /// パスリストからファイルごとのタブを作成する
        /// </summary>
        /// <param name="pathList">ファイルパスリスト</param>
        private async void CreateTab(List<string> pathList)
        {
            // This tracks whether the batch reached ProcessInputFileList. The catch block uses it
            // to decide whether the batch's paths must be taken back out of DatasetSourcePathList.
            bool isAddedToInputList = false;
            try
            {
                //待機スピナー表示
                OverlayOnOverlayViewModel overlayVM = OverlayOnOverlayViewModel.Instance;
                WaitSpinnerView view = new WaitSpinnerView();
                view.Name += "_ReadDatasetFile";
                WaitSpinnerViewModel viewmodel = new WaitSpinnerViewModel();
                viewmodel.Title = Properties.Resources.IDS_Processing_Msg;
                overlayVM.ShowOverlay(view, viewmodel, VerticalAlignment.Center, HorizontalAlignment.Center, null, Visibility.Visible);

                // addFileList and failedPathList are filled on the worker thread and read on the
                // UI thread after the await.
                List<ProcessInputFileWrapper> addFileList = new List<ProcessInputFileWrapper>();
                List<string> failedPathList = new List<string>();

                // Each tuple holds one tab's column items, its input file wrapper and its
                // converted dataset. The tuples are built in the background so that only view
                // creation is left for the UI thread.
                System.Collections.Generic.List<System.Tuple<System.Collections.ObjectModel.ObservableCollection<DispColumnItem>, ProcessInputFileWrapper, ProcessNamedDatasetWrapper>> tabItemList = new List<Tuple<ObservableCollection<DispColumnItem>, ProcessInputFileWrapper, ProcessNamedDatasetWrapper>>();
                
                // バックグラウンドで実行
                await Task.Run(() =>
                {
                    // パスリストから ProcessInputFileWrapper を生成
                    foreach (var path in pathList)
                    {
                        // A path that does not exist, or whose core format cannot be created, is
                        // recorded as failed. For example, with A readable and B missing,
                        // addFileList gets A's wrapper and failedPathList gets B.
                        if (FileUtility.ExistsFile(path))
                        {
                            var target = Model.CrateCoreFileFormat(Manager, path);
                            if (target != null)
                            {
                                addFileList.Add(target);
                                continue;
                            }
                        }
                        failedPathList.Add(path);
                    }



                    foreach (var processInputFileWrapper in addFileList)
                    {
                        // ProcessNamedDatasetWrapper を得る
                        var convertedName = processInputFileWrapper.GetConvertedDataset();
                        var processNamedDataset = convertedName;
                        // The column dictionary is read from the converted dataset's path, not
                        // from the path the user chose.
                        var path = processNamedDataset.GetPath().ToString();
                        Dictionary<string, string[]> list = new Dictionary<string, string[]>();
                        // If the dictionary cannot be read, no tab is made for this file, but its
                        // wrapper stays in addFileList.
                        if (Model.GetFileDictionary(path, out list))
                        {
                            ObservableCollection<DispColumnItem> itemList = new ObservableCollection<DispColumnItem>();
                            foreach (KeyValuePair<string, string[]> pair in list)
                            {
                                DispColumnItem item = new DispColumnItem(pair.Key, false, true, pair.Value);
                                itemList.Add(item);
                            }

                            // タブの作成
                            tabItemList.Add(new Tuple<ObservableCollection<DispColumnItem>, ProcessInputFileWrapper, ProcessNamedDatasetWrapper>(itemList, processInputFileWrapper, processNamedDataset));
                        }
                    }
                });


                // タブの作成は UI スレッドで行わないとエラーになるので別途作成
                foreach (var createTabArg in tabItemList)
                {
                    // Each tab pairs a new detail view with its view model. The view model keeps
                    // the input file wrapper so that delete and format setting can find the file
                    // from the tab.
                    var item = new CustomDetailTabItemContext();
                    CustomReadDataDetailView detailView = new CustomReadDataDetailView();
                    CustomReadDataDetailViewModel detailVM = new CustomReadDataDetailViewModel(createTabArg.Item1, false, true);
                    detailVM.ProcessInputFileWrapper = createTabArg.Item2;
                    detailView.DataContext = detailVM;
                    item.View = detailView;
                    item.ViewModel = detailVM;
                    // The tab label comes from the converted dataset's name, not from the file
                    // path.
                    item.Label = createTabArg.Item3.GetName().GetStr();
                    TabItems.Add(item);
                    SelectedTabIndex = TabItems.IndexOf(item);
                }
                // New files are appended after the existing entries in the order their paths were
                // given.
                addFileList.ForEach(file => { ProcessInputFileList.Add(file); });
                isAddedToInputList = true;
                // Failed paths were added to DatasetSourcePathList just before CreateTab ran.
                // LastIndexOf therefore removes the newest copy and leaves an identical path from
                // an earlier batch in place.
                failedPathList.ForEach(failedPath => { this.Dataset.DatasetSourcePathList.RemoveAt(this.Dataset.DatasetSourcePathList.LastIndexOf(failedPath)); });
                IsExistReadFile = ProcessInputFileList.Any();
                // Whether the files can be joined vertically is recomputed over all files read so
                // far, not just this batch.
                IsVerticalJoin = Model.IsVerticalJoin(Manager, ProcessInputFileList);
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
            }
            catch (Exception e)
            {
                // If the failure came before the batch was appended to ProcessInputFileList, every
                // path of the batch is removed from DatasetSourcePathList so the two lists stay
                // aligned.
                if (!isAddedToInputList)
                {
                    pathList.ForEach(path => { this.Dataset.DatasetSourcePathList.RemoveAt(this.Dataset.DatasetSourcePathList.LastIndexOf(path)); });
                }
                string msg = Resources.IDS_Custom_FileRead_ErrorMsg;
                // The OK callback of this box closes the main overlay as well, and the box carries
                // the manual link and link text resources.
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_Custom_FileRead_ErrorMsg", null, msg,
                    (state, param) =>
                    {
                        OverlayViewModel.Instance.CloseOverlay();
                    }, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null, true, true, false, null, "", "", Resources.IDS_Custom_FileRead_ErrorMsg_ManualLink, Resources.IDS_Custom_FileRead_ErrorMsg_ManualText, false, true);

                Logger.Error(string.Format("[Error] CustomReadFileViewModel CreateTab Error='{0}'",
                    e.Message));
            }
            finally
            {
                // This runs on success and on error, so the spinner is closed whether or not the
                // batch failed.
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
            }
        }

        /// <summary>
        /// ファイル選択
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void OnFileOpen(object parameter)
        {
            try
            {
                List<string> addFileList = new List<string>();
                // FileSelect fills the list in place and also adds each path to
                // DatasetSourcePathList; a cancelled dialog leaves both unchanged.
                FileSelect(addFileList);
                // CreateTab is async void and is not awaited, so this handler returns while files
                // are still being read. Errors from reading are handled inside CreateTab.
                if (addFileList.Any())
                {
                    // リストをタブに追加
                    CreateTab(addFileList);
                }
            }
            catch (Exception e)
            {
                string msg = Properties.Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] CustomReadFileViewModel OnFileOpen Error='{0}'", e.Message));
            }
        }

        /// <summary>
        /// ファイル選択
        /// </summary>
        /// <param name="addFileList">読み込んだファイルのフルパスのリスト</param>
        private void FileSelect(List<string> addFileList)
        {
            try
            {
                // 選択ファイルの取得
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Multiselect = true;
                openFileDialog.Filter = Resources.IDS_ProjectTop_CSVTSVFilter;
                openFileDialog.FilterIndex = 1;
                bool? showDialog = openFileDialog.ShowDialog();
                // Any result other than a confirmed dialog, whether false or null, ends here with
                // nothing added.
                if (showDialog != true) return;

                foreach (var file in openFileDialog.FileNames)
                {
                    // データセットにファイル名を追加
                    this.Dataset.DatasetSourcePathList.Add(file);
                    // The same path is added both to the dataset and to the caller's list,
                    // matching what OnDrop does for dropped files.
                    addFileList.Add(file);
                }
            }
            catch (Exception e)
            {
                string msg = Properties.Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] CustomReadFileViewModel FileSelect Error='{0}'", e.Message));
            }
        }

        /// <summary>
        /// データドロップ
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void OnDrop(object parameter)
        {
            try
            {
                // データのタイプがファイルのみ許容
                if (parameter is string[])
                {
                    // 拡張子のリスト取得
                    var extensionList = GetSupportExtension(Resources.IDS_ProjectTop_CSVTSVFilter);

                    // ドロップしたデータはstring配列 (NULLは渡らない)
                    string[] files = Enumerable.Cast<string>(parameter as string[]).ToArray();

                    // A parameter that is not a string array is ignored without a message. Each
                    // dropped file whose extension matches the filter is added to
                    // DatasetSourcePathList before CreateTab runs.
                    List<string> dropFileList = new List<string>();
                    foreach (string file in files)
                    {
                        // CSVもしくはTSVのファイルのみ許可
                        if (FileUtility.IsExistExtention(file, extensionList.ToArray()))
                        {
                            // データセットにファイル名を追加
                            this.Dataset.DatasetSourcePathList.Add(file);
                            dropFileList.Add(file);
                        }
                    }
                    // When every dropped file is filtered out, a cannot-read message is shown and
                    // no tab is created.
                    if (dropFileList.Any())
                    {
                        CreateTab(dropFileList);
                    }
                    else
                    {
                        string errorMsg = Resources.IDS_ProjectTop_CannotReadTrainFile;
                        MsgBoxPresenter.ShowOverlayMessageBox("IDS_ProjectTop_CannotReadTrainFile", null, errorMsg);
                    }
                }
            }
            catch (Exception e)
            {
                string msg = Properties.Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] CustomReadFileViewModel OnDrop Error='{0}'", e.Message));
            }
        }

        /// <summary>
        /// データフォーマット設定
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void OnDataFormatSetting(object parameter)
        {
            try
            {
                if (parameter != null)
                {
                    // The event is tracked as soon as a non-null parameter arrives, before the
                    // tab's file is checked.
                    LogSendManager.TrackEvent("DataFormatSetting");

                    // 操作中のタブを保持
                    CustomDetailTabItemContext context = parameter as CustomDetailTabItemContext;
                    // The tab is kept because FormatSettingComplete receives only a flag and must
                    // know which tab to reload.
                    OperationTabContext = context;

                    // ファイルのProcessInputFileWrapperを保持
                    var selectedFile = context.ViewModel.ProcessInputFileWrapper;

                    // A tab without an input file wrapper opens no dialog, and OperationTabContext
                    // then stays set.
                    if (selectedFile != null)
                    {
                        CustomDataFormatSettingView view = new CustomDataFormatSettingView();
                        CustomDataFormatSettingViewModel viewModel = new CustomDataFormatSettingViewModel(selectedFile, context.Label);
                        viewModel.Load();
                        // The dialog reports its result through CompleteEvent, which drives the
                        // reload and closes the overlay.
                        viewModel.CompleteEvent += FormatSettingComplete;
                        OverlayOnOverlayViewModel.Instance.ShowOverlay(view, viewModel, VerticalAlignment.Stretch, HorizontalAlignment.Stretch, null, Visibility.Visible);
                    }
                }
            }
            catch (Exception e)
            {
                string msg = Properties.Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] CustomReadFileViewModel OnDataFormatSetting Error='{0}'", e.Message));
            }
        }

        /// <summary>
        /// フォーマット設定完了したとき
        /// </summary>
        /// <param name="iscomplete">完了フラグ</param>
        private async void FormatSettingComplete(bool iscomplete)
        {
            try
            {
                // On a cancelled setting the tab is not reloaded, but the context is still cleared
                // and the join check and overlay close still run.
                if (iscomplete)
                {
                    if (OperationTabContext != null)
                    {
                        // The reconversion runs on a worker thread; after the await, the
                        // dictionary read and ReloadRawItem continue on the calling context.
                        var convertedName = await Task.Run(() => { return OperationTabContext.ViewModel.ProcessInputFileWrapper.GetConvertedDataset(); });
                        var processNamedDataset = convertedName;
                        var path = processNamedDataset.GetPath().ToString();
                        Dictionary<string, string[]> list = new Dictionary<string, string[]>();
                        if (Model.GetFileDictionary(path, out list))
                        {
                            ObservableCollection<DispColumnItem> itemList = new ObservableCollection<DispColumnItem>();
                            foreach (KeyValuePair<string, string[]> pair in list)
                            {
                                DispColumnItem item = new DispColumnItem(pair.Key, false, true, pair.Value);
                                itemList.Add(item);
                            }

                            // The tab's items are replaced in place rather than by building a new
                            // tab, so the tab keeps its position and label.
                            OperationTabContext.ViewModel.ReloadRawItem(itemList);
                        }
                    }
                }
                OperationTabContext = null;
                // This is recomputed because the format setting can change the converted columns
                // that the join check reads.
                IsVerticalJoin = Model.IsVerticalJoin(Manager, ProcessInputFileList);
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
            }
            catch (Exception e)
            {
                string msg = Properties.Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] CustomReadFileViewModel FormatSettingComplete Error='{0}'", e.Message));

                OverlayOnOverlayViewModel.Instance.CloseOverlay();
            }
        }

        /// <summary>
        /// ファイル削除
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void OnDeleteFile(object parameter)
        {
            try
            {
                // A null parameter does nothing, while a non-null parameter that is not a tab
                // context only triggers the join check.
                if (parameter != null)
                {
                    LogSendManager.TrackEvent("FIleReadCancel");

                    // 項目を削除した場合はタブも削除する
                    var item = parameter as CustomDetailTabItemContext;
                    if (item != null)
                    {
                        // The index found in ProcessInputFileList is also used on
                        // DatasetSourcePathList, so both lists are expected to hold the same files
                        // in the same order.
                        int idx = ProcessInputFileList.IndexOf(item.ViewModel.ProcessInputFileWrapper);
                        ProcessInputFileList.RemoveAt(idx);
                        TabItems.Remove(item);
                        this.Dataset.DatasetSourcePathList.RemoveAt(idx);
                        IsExistReadFile = ProcessInputFileList.Any();
                    }
                    // This is recomputed over the remaining files, including when the list becomes
                    // empty.
                    IsVerticalJoin = Model.IsVerticalJoin(Manager, ProcessInputFileList);
                }
            }
            catch (Exception e)
            {
                string msg = Properties.Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] CustomReadFileViewModel OnDeleteFile Error='{0}'", e.Message));
            }
        }

        /// <summary>
        /// 拡張子取得
        /// </summary>
        /// <param name="filter">ファイルフィルター情報</param>
        /// <returns>拡張子リスト</returns>
        private List<string> GetSupportExtension(string filter)
        {
            List<string> extensionList = new List<string>();
            if (!string.IsNullOrEmpty(filter))
            {
                // For example, "A (*.csv)|*.csv|B (*.tsv)|*.tsv" splits into four parts; i = 1
                // gives ".csv" and i = 3 gives ".tsv".
                string[] splitFilter = filter.Split('|');

                // インデックスが１つ飛びで、拡張子が記述されている
                // ex) "テキストファイル(*.txt;*.csv)|*.txt;*.csv|すべてのファイル(*.*)|*.*"
                for (int i = 1; i < splitFilter.Count(); i = i + 2)
                {
                    // Only the first dot is searched. For the part "*.txt;*.csv", the entry
                    // becomes ".txt;*.csv" as one string.
                    int idx = splitFilter[i].IndexOf('.');

                    // A part without a dot, such as "*", adds nothing.
                    if (idx >= 0)
                    {
                        extensionList.Add(splitFilter[i].Substring(idx));
                    }
                }
            }
            return extensionList;
        }

        #region Field
        private System.Windows.FrameworkElement timelineConvertContent;

        /// <summary>
        /// タイムラインデータ変換タブインデックス
        /// </summary>
        private int selectedTimelineCovnertTabIndex;

        /// <summary>
        /// タブインデックス
        /// </summary>
        private int selectedTabIndex;

        /// <summary>
        /// 読み込みファイル存在フラグ
        /// </summary>
        private bool isExistReadFile;

        /// <summary>
        /// D&Dを許可するかのフラグ
        /// </summary>
        private bool canDrop;

        /// <summary>
        /// ファイルが同列かフラグ
        /// </summary>
        private bool isVerticalJoin;
        #endregion
    }
}
