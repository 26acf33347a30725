/*
 * Hosts the dataset detail page: four tabs (preview, processing steps, data types, created models)
 * share one SelectedDatasetItem. Each tab builds its own view model, and this class decides which
 * tabs are listed and which one is selected. The constructor builds the four TabItemContext
 * objects once, and UpdateProperties re-adds those same objects after each selection change,
 * selecting the tab whose label was selected before. Button presses and model selection are not
 * handled here; they are raised as events for the owner to handle.
 */
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.Views;
using SodaGui.Views.Controls;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// データセット詳細VM
    /// </summary>
    public class DatasetResultViewModel : ViewModelBase, ITabPageViewModel
    {
        #region 委譲

        /// <summary>
        /// データセットからモデルを作成する処理への要求
        /// </summary>
        public event Action createDatasetModelEvent;
        /// <summary>
        /// Relays the TrainingItem raised by the created-models tab's selectModelEvent.
        /// </summary>
        public event Action<TrainingItem> selectModelChangeEvent;
        /// <summary>
        /// Raised by the favorite command with the current favorite flag and
        /// ModelListItemType.Dataset; the flag is not changed here.
        /// </summary>
        public event Action<bool, ModelListItemType> FavoriteChangeEvent;
        #endregion


        #region パブリック/プロパティ

        /// <summary>
        /// Disabled while observableSettingManager.IsSelectAndDelete is true.
        /// </summary>
        public ICommand CreateDatasetToModelCmd { get; private set; }

        /// <summary>
        /// Same enable rule as CreateDatasetToModelCmd.
        /// </summary>
        public ICommand ModelFavoriteCmd { get; private set; }

        /// <summary>
        /// 選択タブのインデックス
        /// </summary>
        public int SelectedTabIndex
        {
            // Preconditions for the setter: a value of 0 or more must be below TabItems.Count, or
            // TabItems[value] throws. -1 skips page tracking.
            get => selectedTabIndex;
            set
            {
                SetProperty(ref selectedTabIndex, value);
                if (0 <= value)
                    LogSendManager.TrackPageView(TabItems[value].LogDispName);
                // Runs on every assignment, including -1 and an unchanged value.
                InAppHelpPresenter.ShowInAppHelp(this, false, default(Point));
            }
        }

        /// <summary>
        /// タブリスト
        /// </summary>
        public ObservableCollection<TabItemContext> TabItems { get; set; }

        /// <summary>
        /// Also handed to each tab view model, so one selection change reaches this class and all
        /// four tabs.
        /// </summary>
        public SelectedDatasetItem SelectedDataset { get; private set; }

        /// <summary>
        /// データセットが選択されているかどうか
        /// </summary>
        public bool HasDataset
        {
            get => hasDataset;
            set => SetProperty(ref hasDataset, value);
        }

        /// <summary>
        /// データセット名
        /// </summary>
        public string DatasetName
        {
            get => datasetName;
            set => SetProperty(ref datasetName, value);
        }

        /// <summary>
        /// お気に入り情報
        /// </summary>
        public bool IsFavoriteItem
        {
            get => isFavoriteItem;
            set => SetProperty(ref isFavoriteItem, value);
        }
        #endregion
        #region クラス生成/破棄

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="selectedDt">選択中のデータセット</param>
        /// <param name="trainingCollection">モデルリスト</param>
        public DatasetResultViewModel(Frame frame, SelectedDatasetItem selectedDt, ObservableCollection<ModelListItem> trainingCollection) : base(frame)
        {
            // Subscribed before the tab view models are built, so this handler is registered ahead
            // of theirs.
            this.SelectedDataset = selectedDt;

            this.SelectedDataset.PropertyChanged += SelectedDataset_PropertyChanged;

            this.TabItems = new ObservableCollection<TabItemContext>();

            // SimpleCommand takes the execute method and then the enable check.
            this.CreateDatasetToModelCmd = new SimpleCommand(OnCreateDatasetModel, CanCreateModelWithDataset);

            this.ModelFavoriteCmd = new SimpleCommand(OnModelFavorite, CanFavorite);

            // プレビューのタブ生成
            var previewView = new DatasetResultPreviewTabView();
            // The view is passed as a WeakReference alongside its DataContext assignment.
            var previewVm = new DatasetResultPreviewTabViewModel(RootFrame, selectedDt, new WeakReference<FrameworkElement>(previewView));
            previewView.DataContext = previewVm;
            previewTab = new TabItemContext
            {
                Label = "プレビュー",
                View = previewView,
                ViewModel = previewVm,
                LogDispName = previewView.Name
            };

            // 加工履歴のタブ生成
            var stepView = new DatasetResultStepTabView();
            var stepVm = new DatasetResultStepTabViewModel(RootFrame, selectedDt, new WeakReference<FrameworkElement>(stepView));
            stepView.DataContext = stepVm;
            stepTab = new TabItemContext
            {
                Label = "加工手順",
                View = stepView,
                ViewModel = stepVm,
                LogDispName = stepView.Name
            };

            // データタイプのタブ生成
            var dataTypeView = new DatasetResultDataTypeTabView();
            var resultBasicVm = new DatasetResultDataTypeTabViewModel(RootFrame, selectedDt, new WeakReference<FrameworkElement>(dataTypeView));
            dataTypeView.DataContext = resultBasicVm;
            dataTab = new TabItemContext
            {
                Label = "データタイプ",
                View = dataTypeView,
                ViewModel = resultBasicVm,
                LogDispName = dataTypeView.Name
            };

            // 作成したモデルのVMのタブ生成
            var createModelView = new DatasetResultCreateModelTabView();
            // Unlike the other three tabs, this one also receives the model list collection and
            // gets no view reference.
            var createModelVm = new DatasetResultCreateModelTabViewModel(RootFrame, selectedDt, trainingCollection);
            createModelView.DataContext = createModelVm;
            // Model selections inside the tab surface through this class's selectModelChangeEvent.
            createModelVm.selectModelEvent += SelectModelChangeEvent;
            createModelTab = new TabItemContext
            {
                Label = "作成したモデル",
                View = createModelView,
                ViewModel = createModelVm,
                LogDispName = createModelView.Name
            };

            // Fills the tab list for the initial selection, since the handler only runs on later
            // changes. At this point selectedTabIndex is 0 and TabItems is empty, so the
            // remembered label stays null and tab 0 is selected.
            UpdateProperties();
        }
        #endregion


        #region プロパティの更新

        // 各タブのスクロール位置を初期化
        public void ResetTabScrolls()
        {
            // Views that do not implement IScrollable become null and are skipped by view?. Only
            // tabs currently in TabItems are reset, so after a null selection cleared the list
            // nothing is reset.
            TabItems?.Select(tab => tab.View as IScrollable)?.ForEachX(view => view?.ResetScroll());
        }

        /// <summary>
        /// 指定のタブを選択
        /// </summary>
        /// <typeparam name="T">選択したいタブに紐づくView要素</typeparam>
        public void ChangeSelectedTab<T>() where T : PageNavigateBase
        {
            // Matches on the tab's view model type and takes the first match; if no tab's view
            // model is a T, the selection is left unchanged.
            TabItemContext vm = TabItems.FirstOrDefault(item => item.ViewModel is T);
            if (vm == null)
                return;
            int idx = TabItems.IndexOf(vm);
            // The index is found from an item taken from the list itself, so it is never -1 here.
            SelectedTabIndex = idx;
        }
        #endregion


        #region イベント

        /// <summary>
        /// 選択したデータセットの変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectedDataset_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The flag is set before the scroll reset and the tab reselection below.
            LogSendManager.IsStopSendPageView = true;
            ResetTabScrolls();      // タブのScrollViewerのScrollを初期化
            UpdateProperties();     // プロパティの更新
        }

        /// <summary>
        /// データセット情報の更新
        /// </summary>
        private void UpdateProperties()
        {
            // A null selection empties the page; otherwise the four tabs are re-added and the
            // previous tab is restored by label.
            DataSet dat = SelectedDataset.SelectedDataset;
            if (dat == null)
            {
                HasDataset = false;
                DatasetName = string.Empty;
                TabItems.Clear();
                // Set after clearing, and -1 skips the TabItems lookup in the setter, so an empty
                // list does not throw.
                SelectedTabIndex = -1;
                IsFavoriteItem = false;
            }
            else
            {
                // Read before TabItems.Clear, while the index still points at the old list.
                string currentTabLabel = null;
                if (0 <= SelectedTabIndex && SelectedTabIndex < TabItems.Count)
                    currentTabLabel = TabItems[SelectedTabIndex].Label;

                HasDataset = true;
                DatasetName = dat.Name;
                IsFavoriteItem = dat.IsFavorite;

                // The same four objects are re-added each time, so views and tab view models
                // persist across dataset changes.
                TabItems.Clear();
                TabItems.Add(previewTab);
                TabItems.Add(stepTab);
                TabItems.Add(dataTab);
                TabItems.Add(createModelTab);

                // 変更前タブ(Lable)で選択されていたタブと同じものがあったら、そちらに移動
                int restoretabindex = 0;
                // Example: "加工手順" was selected at index 1. After the rebuild it is found at index
                // 1 again. A null label, left when nothing was selected, falls back to 0.
                if (currentTabLabel != null) 
                {
                    TabItemContext next = TabItems.FirstOrDefault(o => o.Label == currentTabLabel);
                    if (next != null) 
                    {
                        int idx = TabItems.IndexOf(next);
                        if (0 <= idx) 
                        {
                            restoretabindex = idx;
                        }
                    }
                }
                // The flag is set again right before the assignment that calls TrackPageView.
                LogSendManager.IsStopSendPageView = true;
                SelectedTabIndex = restoretabindex;
            }
        }

        /// <summary>
        /// 「学習モデル作成」ボタン押下
        /// </summary>
        /// <param name="parameter"></param>
        private void OnCreateDatasetModel(object parameter)
        {
            // Only raises the event; nothing runs if no handler is attached.
            createDatasetModelEvent?.Invoke();
        }

        /// <summary>
        /// 「学習モデル作成」ボタンが有効かどうか
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool CanCreateModelWithDataset(object parameter)
        {
            // Blocks model creation while select-and-delete mode is on.
            return !observableSettingManager.IsSelectAndDelete;
        }


        private void SelectModelChangeEvent(TrainingItem obj)
        {
            // Forwards the tab's selection unchanged.
            selectModelChangeEvent?.Invoke(obj);
        }

        private void OnModelFavorite(object parameter)
        {
            // Passes the flag as it is now; the receiver decides what to change.
            FavoriteChangeEvent?.Invoke(IsFavoriteItem, ModelListItemType.Dataset);
        }
        
        private bool CanFavorite(object parameter)
        {
            return !observableSettingManager.IsSelectAndDelete;
        }
        #endregion


        #region メンバ変数
        /// <summary>
        /// Defaults to 0, which UpdateProperties in the constructor relies on (see above).
        /// </summary>
        private int selectedTabIndex;

        /// <summary>
        /// Built once in the constructor; the four tab fields are never replaced, only re-added to
        /// TabItems.
        /// </summary>
        private TabItemContext previewTab;

        private TabItemContext stepTab;

        private TabItemContext dataTab;

        private TabItemContext createModelTab;

        private bool hasDataset = false;

        private string datasetName;

        private bool isFavoriteItem;
        #endregion
    }
}
