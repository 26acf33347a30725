/*
 * Finds one fixed template by name among all template groups and exposes it together with a flag
 * telling whether it was found. Load must be called after construction, since
 * TimelineConvertTemplate stays null until Load finds a match. Next passes the template to
 * goTimelineDataConvertNextEvent, which the owner assigns before use. Cancel closes the overlay
 * and clears the dataset log info.
 */
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset.Template;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom
{
    /// <summary>
    /// Custom - データ変換機能 - Step.1 タイムラインデータ変換画面のビューモデル
    /// </summary>
    public class CustomTimelineDataConvertViewModel : SharedPropertyBase
    {
        #region Constant

        /// <summary>
        /// データ変換 画面用 テンプレート名
        /// </summary>
        private const string TimelineDataConvertTemplateName = "template_wiz0110";

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CustomTimelineDataConvertViewModel()
        {
            // Both commands are bound directly to private handlers, with no can-execute check.
            NextCommand = new SimpleCommand(OnNext);
            CancelCommand = new SimpleCommand(OnCancel);
            TemplateModel = new TemplateTabModel();
            // The flag stays false until Load finds the template.
            IsTemplateLoadSuccess = false;
        }

        #region Property
        
        /// <summary>
        /// プロジェクト内に存在するデータセット名のリスト取得設定
        /// </summary>
        public List<string> DatasetNameList { get; private set; }

        /// <summary>
        /// 開いているプロジェクト取得設定
        /// </summary>
        public Project CurrentProject { get; private set; }

        /// <summary>
        /// テンプレートデータ取得設定
        /// </summary>
        public TemplateTabModel TemplateModel { get; private set; }

        /// <summary>
        /// 進むコマンド取得設定
        /// </summary>
        public ICommand NextCommand { get; private set; }

        /// <summary>
        /// 戻るコマンド取得設定
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// タイムライン変換テンプレート取得設定
        /// </summary>
        public TemplateItem TimelineConvertTemplate
        {
            get { return selectTemplate; }
            private set { SetProperty(ref selectTemplate, value); }
        }

        /// <summary>
        /// テンプレートのロードに成功していれば true
        /// </summary>
        public bool IsTemplateLoadSuccess
        {
            get { return isTemplateLoadSuccess; }
            private set { SetProperty(ref isTemplateLoadSuccess, value); }
        }

        #endregion

        /// <summary>
        /// テンプレートデータ一覧から、データ変換テンプレートを検索して設定する
        /// </summary>
        public void Load()
        {
            // テンプレートリスト取得
            ObservableCollection<TemplateGroup> list = TemplateModel.GetTemplateList();

            // This stays null unless some item's name matches the template name.
            TemplateItem timelineConvertTemplateItem = null;

            foreach (var group in list)
            {
                foreach (var item in group.TemplateItemList)
                {
                    // The comparison is exact and case-sensitive, and each item's Name must be
                    // non-null for Equals to be called.
                    if (item.Name.Equals(TimelineDataConvertTemplateName))
                    {
                        timelineConvertTemplateItem = item;
                        // break leaves only the inner loop. If several groups hold the name, the
                        // match from the last such group is kept.
                        break;
                    }
                }
            }

            // When nothing matches, TimelineConvertTemplate keeps its previous value and only the
            // flag turns false.
            if(timelineConvertTemplateItem != null)
            {
                TimelineConvertTemplate = timelineConvertTemplateItem;
                IsTemplateLoadSuccess = true;
            }
            else
            {
                // The view can use this flag to tell that the template list held no item with the
                // expected name.
                IsTemplateLoadSuccess = false;
            }
        }

        #region Event
        /// <summary>
        /// The owner's delegate receives the current template, which is null if Load found none.
        /// With no delegate assigned, pressing Next does nothing.
        /// </summary>
        private void OnNext(object parameter)
        {
            // データ変換画面へ遷移
            goTimelineDataConvertNextEvent?.Invoke(TimelineConvertTemplate);
        }

        /// <summary>
        /// This closes the main overlay and then clears the dataset log info, so cancelling here
        /// discards what was logged for this dataset.
        /// </summary>
        private void OnCancel(object parameter)
        {
            // オーバレイ画面を閉じる
            OverlayViewModel.Instance.CloseOverlay();

            // データセットのログ情報をクリア
            LogSendManager.ClearDatasetLogInfo();
        }
        #endregion

        #region Field

        /// <summary>
        /// 選択タイムライン変換テンプレート
        /// </summary>
        private TemplateItem selectTemplate;

        /// <summary>
        /// 進むボタン押したときの動作。変換テンプレートを引数に入れて返す。
        /// </summary>
        public Action<TemplateItem> goTimelineDataConvertNextEvent;

        /// <summary>
        /// テンプレートのロードに成功していれば true
        /// </summary>
        private bool isTemplateLoadSuccess;
        #endregion
    }
}
