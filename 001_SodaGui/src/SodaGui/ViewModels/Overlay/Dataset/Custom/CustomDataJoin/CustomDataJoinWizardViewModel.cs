/*
 * Hosts the three-page custom data join wizard as a stack of pages: file selection, then relation
 * setting, then aggregation. Each page view model is created with the same join-setting wrapper,
 * loaded, bound to its view and pushed. A page's GoNextEvent builds and pushes the next page, its
 * GoBackEvent pops the current one, and CurrentView returns the top of the stack. Finishing the
 * aggregation page raises DataJoinCompleteEvent with the wrapper and the process item. Closing, or
 * Back on the first page, raises the same event with two nulls, so a null wrapper marks a cancel.
 */
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.Views.Overlay.Dataset.Custom.CustomDataJoin;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom.CustomDataJoin
{
    public class CustomDataJoinWizardViewModel : SharedPropertyBase
    {

        #region イベント
        /// <summary>
        /// Receives the wrapper and the process item on completion, and null and null on close;
        /// both outcomes go through this one event.
        /// </summary>
        public Action<ProcessHorizontalJoinSettingWrapper, CustomProcessItem> DataJoinCompleteEvent;
        #endregion

        #region フィールド
        /// <summary>
        /// Each entry pairs a page view with its view model; the top entry is the page on screen.
        /// </summary>
        private Stack<PageData> pageStack = new Stack<PageData>();
        #endregion

        #region コンストラクタ
        public CustomDataJoinWizardViewModel(ProcessHorizontalJoinSettingWrapper joinSettingWrapper, CustomProcessItem processItem)
        {
            JoinSettingWrapper = joinSettingWrapper;

            CloseCmd = new SimpleCommand(OnClose);

            // The first page is pushed before ProcessItem is assigned, so nothing run during that
            // push can rely on ProcessItem.
            PushFileSelectPage();

            ProcessItem = processItem;
        }
        #endregion

        #region プロパティ
        public ICommand CloseCmd { get; private set; }

        /// <summary>
        /// カスタム処理アイテム
        /// </summary>
        public CustomProcessItem ProcessItem
        {
            get;
            private set;
        }

        /// <summary>
        /// データ結合設定情報
        /// </summary>
        public ProcessHorizontalJoinSettingWrapper JoinSettingWrapper
        {
            get;
            private set;
        }
        public FrameworkElement CurrentView
        {
            // With an empty stack this returns null, so a bound content host shows nothing.
            get { return pageStack.Count == 0 ? null : pageStack.Peek().View; }
        }
        #endregion

        #region 内部処理
        /// <summary>
        /// 画面追加処理
        /// </summary>
        /// <param name="view"></param>
        /// <param name="viewModel"></param>
        private void PushPage(FrameworkElement view, CustomDataJoinWizardViewModelBase viewModel)
        {
            try
            {
                view.DataContext = viewModel;

                PageData pageData = new PageData(view, viewModel);
                pageStack.Push(pageData);

                // CurrentView has no setter, so the change is announced by name to make the bound
                // host read it again.
                NotifyPropertyChanged("CurrentView");

                LogSendManager.TrackEvent("Next");
                // After the push CurrentView is the new page, so its Name is what gets tracked as
                // the page view.
                LogSendManager.TrackPageView(CurrentView.Name);
            }
            catch (Exception ex)
            {
                var message = Properties.Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message);

                Logger.Error(string.Format("[Error] CustomDataJoinWizardViewModel PushPage Error='{0}'", ex.Message));
            }
        }

        /// <summary>
        /// 前画面処理
        /// </summary>
        /// <param name="param"></param>
        private void PopPage(object param)
        {
            try
            {
                // An empty stack closes the main overlay instead of popping. The file selection
                // page overrides OnBack to raise CancelEvent, so that page never raises the
                // GoBackEvent wired to this method.
                if (pageStack.Count == 0)
                {
                    OverlayViewModel.Instance.CloseOverlay();
                    return;
                }

                // Going back from the relation page removes it, and the file selection page shows
                // again with its earlier selection intact, because its view and view model are
                // reused, not rebuilt.
                pageStack.Pop();

                NotifyPropertyChanged("CurrentView");

                LogSendManager.TrackEvent("Return");
                LogSendManager.TrackPageView(CurrentView.Name);
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("[Error] CustomDataJoinWizardViewModel PopPage Error='{0}'", ex.Message));
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
            }
        }

        /// <summary>
        /// ファイル選択画面起動定
        /// </summary>
        private void PushFileSelectPage()
        {
            CustomDataJoinFileSelectView view = new CustomDataJoinFileSelectView();
            CustomDataJoinFileSelectViewModel viewModel = new CustomDataJoinFileSelectViewModel(JoinSettingWrapper);
            // CancelEvent goes to OnClose, so Back on the first page cancels the whole wizard.
            viewModel.CancelEvent += OnClose;
            viewModel.GoNextEvent += PushRelationSettingPage;
            viewModel.GoBackEvent += PopPage;
            // Load runs before the push, so the view is bound to a view model that is already
            // filled.
            viewModel.Load();
            view.DataContext = viewModel;

            PushPage(view, viewModel);
        }

        /// <summary>
        /// 関連設定画面起動処理
        /// </summary>
        /// <param name="param"></param>
        private void PushRelationSettingPage(object param)
        {
            CustomDataJoinRelationSettingView view = new CustomDataJoinRelationSettingView();
            CustomDataJoinRelationSettingViewModel viewModel = new CustomDataJoinRelationSettingViewModel(JoinSettingWrapper);
            // Each Next on the file page creates a new relation page, so going back and forward
            // again rebuilds it from the wrapper's current state.
            viewModel.GoNextEvent += PushAggregationPage;
            viewModel.GoBackEvent += PopPage;
            viewModel.Load();
            view.DataContext = viewModel;

            PushPage(view, viewModel);
        }

        /// <summary>
        /// 集約設定画面起動処理
        /// </summary>
        /// <param name="patam"></param>
        private void PushAggregationPage(object patam)
        {
            CustomDataJoinAggregationView view = new CustomDataJoinAggregationView();
            CustomDataJoinAggregationViewModel viewModel = new CustomDataJoinAggregationViewModel(JoinSettingWrapper);
            // The aggregation page's Next ends the wizard instead of pushing another page, and the
            // stack is left as it is.
            viewModel.GoNextEvent += CompleteRelationSetting;
            viewModel.GoBackEvent += PopPage;
            viewModel.Load();
            view.DataContext = viewModel;

            PushPage(view, viewModel);
        }

        /// <summary>
        /// 関連設定終了処理
        /// </summary>
        /// <param name="param"></param>
        private void CompleteRelationSetting(object param)
        {
            // Completion hands back the same wrapper instance that every page was given, together
            // with the process item passed in at construction.
            DataJoinCompleteEvent?.Invoke(JoinSettingWrapper, ProcessItem);

            LogSendManager.TrackEvent("CompleteRelationSetting");
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        /// <param name="parameter"></param>
        private void OnClose(object parameter)
        {
            LogSendManager.TrackEvent("Close");
            DataJoinCompleteEvent?.Invoke(null, null);
        }
        #endregion
    }
}
