/*
 * Third wizard page of the custom data join. On Load it asks the model to build the aggregation
 * rows from the shared join-setting wrapper. On Next it passes those rows and the wrapper to the
 * model's RegisterAggregation, then raises the base class's next event. The wizard gives every
 * page the same wrapper instance, so all pages work on one setting object. Load must run before
 * Next, because AggregationItemList stays null until then. Any exception in either step is logged
 * and shows the common error box, whose OK closes the overlay.
 */
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset.Custom.CustomDataJoin;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom.CustomDataJoin
{
    public class CustomDataJoinAggregationViewModel : CustomDataJoinWizardViewModelBase
    {
        #region コンストラクタ
        public CustomDataJoinAggregationViewModel(ProcessHorizontalJoinSettingWrapper joinSettingWrapper)
        {
            JoinSettingWrapper = joinSettingWrapper;
            Model = new CustomDataJoinAggregationModel();

            // The combo-box command only sends a tracking event; it does not touch
            // AggregationItemList or the model.
            ComboboxChangeCmd = new SimpleCommand(OnComboBoxChange);
        }
        #endregion

        #region プロパティ
        public ProcessHorizontalJoinSettingWrapper JoinSettingWrapper { get; private set; }

        /// <summary>
        /// 集約アイテムリスト
        /// </summary>
        public List<DataJoinAggregationItem> AggregationItemList { get; private set; }

        /// <summary>
        /// モデル
        /// </summary>
        public CustomDataJoinAggregationModel Model { get; private set; }

        /// <summary>
        /// コンボ変更コマンド
        /// </summary>
        public ICommand ComboboxChangeCmd { get; private set; }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Load()
        {
            try
            {
                base.Load();

                // The list is assigned through a plain auto-property that raises no change
                // notification, so it has to be in place before the view binds; the wizard calls
                // Load before it sets the view's DataContext.
                AggregationItemList = Model.CreateAggregationItem(JoinSettingWrapper);
            }
            catch (Exception ex)
            {
                var message = Properties.Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (ret, param) =>
                {
                    OverlayOnOverlayViewModel.Instance.CloseOverlay();
                }, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);

                Logger.Error(string.Format("[Error] CustomDataJoinAggregationViewModel Load Error='{0}'", ex.Message));
            }
        }
        #endregion

        #region 内部処理
        /// <summary>
        /// コンボ変更処理
        /// </summary>
        /// <param name="parameter"></param>
        private void OnComboBoxChange(object parameter)
        {
            LogSendManager.TrackEvent("AggreagtionTypeChange");
        }
        #endregion

        #region オーバーライドメソッド
        protected override void OnNext(object parameter)
        {
            try
            {
                // Registration comes first so that a failure stops the move: if
                // RegisterAggregation throws, base.OnNext is skipped and the wizard's completion
                // handler is never reached.
                Model.RegisterAggregation(JoinSettingWrapper, AggregationItemList);
                base.OnNext(parameter);
            }
            catch (Exception ex)
            {
                var message = Properties.Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (ret, param) =>
                {
                    OverlayOnOverlayViewModel.Instance.CloseOverlay();
                }, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);

                Logger.Error(string.Format("[Error] CustomDataJoinAggregationViewModel OnNext Error='{0}'", ex.Message));
            }
        }
        #endregion
    }
}
