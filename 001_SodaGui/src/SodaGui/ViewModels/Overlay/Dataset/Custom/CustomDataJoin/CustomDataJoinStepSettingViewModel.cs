/*
 * Builds a two-tab settings view for an existing horizontal join. The relation-summary tab and the
 * aggregation tab are each a fresh view whose DataContext is a tab view model built from the same
 * join-setting wrapper. They are exposed as JoinRelationContent and AggregationContent for
 * binding. Close sends a tracking event and closes the overlay-on-overlay layer.
 */
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.Views.Overlay.Dataset.Custom.CustomDataJoin;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom.CustomDataJoin
{
    public class CustomDataJoinStepSettingViewModel : SharedPropertyBase
    {
        #region フィールド
        private FrameworkElement joinRelationContent;
        private FrameworkElement aggregationContent;
        #endregion

        #region コンストラクタ
        public CustomDataJoinStepSettingViewModel(ProcessHorizontalJoinSettingWrapper horizontalSettingWrapper)
        {
            CloseCmd = new SimpleCommand(OnClose);
            // TabSetting is public; calling it again replaces both tab views with new ones built
            // from the wrapper, and the property setters notify the bound view.
            TabSetting(horizontalSettingWrapper);
        }
        #endregion

        #region プロパティ
        public ICommand CloseCmd { get; private set; }

        /// <summary>
        /// 結合リレーション設定ビュー
        /// </summary>
        public FrameworkElement JoinRelationContent
        {
            get { return joinRelationContent; }
            set { SetProperty(ref joinRelationContent, value); }
        }

        /// <summary>
        /// 集約設定ビュー
        /// </summary>
        public FrameworkElement AggregationContent
        {
            get { return aggregationContent; }
            set { SetProperty(ref aggregationContent, value); }
        }

        #endregion

        #region パブリックメソッド
        /// <summary>
        /// タブ設定処理
        /// </summary>
        /// <param name="horizontalSettingWrapper"></param>
        public void TabSetting(ProcessHorizontalJoinSettingWrapper horizontalSettingWrapper)
        {
            // 結合リレーション設定
            CustomDataJoinRelationSettingTabView relationSettingTabView = new CustomDataJoinRelationSettingTabView();
            CustomDataJoinRelationSettingTabViewModel relationSettingTabViewModel = new CustomDataJoinRelationSettingTabViewModel(horizontalSettingWrapper);
            // The relation tab view model reads the wrapper in its constructor, so the tab shows
            // the wrapper's state at the moment the tab is built, not later changes.
            relationSettingTabView.DataContext = relationSettingTabViewModel;
            JoinRelationContent = relationSettingTabView;

            // 集約設定
            CustomDataJoinAggregationSettingTabView aggregationSettingTabView = new CustomDataJoinAggregationSettingTabView();
            // The aggregation tab receives the same wrapper instance as the relation tab, so both
            // tabs describe one join.
            CustomDataJoinAggregationSettingTabViewModel aggregationSettingTabViewModel = new CustomDataJoinAggregationSettingTabViewModel(horizontalSettingWrapper);
            aggregationSettingTabView.DataContext = aggregationSettingTabViewModel;
            AggregationContent = aggregationSettingTabView;

        }
        #endregion

        #region 内部処理

        private void OnClose(object parameter)
        {
            LogSendManager.TrackEvent("Close");
            // Closing raises no completion or result; it only removes the overlay layer.
            OverlayOnOverlayViewModel.Instance.CloseOverlay();
        }
        #endregion
    }
}
