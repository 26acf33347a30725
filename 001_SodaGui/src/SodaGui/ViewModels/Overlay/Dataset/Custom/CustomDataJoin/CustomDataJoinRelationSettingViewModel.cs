/*
 * Second wizard page, where the user chooses the key column that joins each relation to the main
 * data. Load builds the main item from the model's main data name and adds the relation items the
 * model returns, subscribing OnKeySelectChange to each item's CmbSelect event. When a key choice
 * changes, the two chosen values are turned into positions in that item's two combo-box lists. If
 * both positions are found, they are passed to the model to refresh that relation in the shared
 * join-setting wrapper. On Next, the model's NextPrepareProcess decides whether the wizard moves
 * on. Errors are logged and show the common error box, which closes the overlay on OK.
 */
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset.Custom.CustomDataJoin;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom.CustomDataJoin
{
    public class CustomDataJoinRelationSettingViewModel : CustomDataJoinWizardViewModelBase
    {
        #region フィールド
        private ConbindingDataItem mainDataConbindingItem;
        private ObservableCollection<ConbindingDataItem> relationDataCollection;
        #endregion

        #region コンストラクタ
        public CustomDataJoinRelationSettingViewModel(ProcessHorizontalJoinSettingWrapper joinSettingWrapper)
        {
            RelationDataCollection = new ObservableCollection<ConbindingDataItem>();

            // ラッパー情報格納
            JoinSettingWrapper = joinSettingWrapper;

            Model = new CustomDataJoinRelationSettingModel();

            IsSelectChangeOperation = false;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// True only while OnKeySelectChange is handling a change; any CmbSelect raised during that
        /// time is dropped instead of starting a nested refresh.
        /// </summary>
        public bool IsSelectChangeOperation { get; private set; }
        public CustomDataJoinRelationSettingModel Model { get; private set; }

        public ProcessHorizontalJoinSettingWrapper JoinSettingWrapper { get; private set; }
        public ConbindingDataItem MainDataConbindingItem
        {
            get { return mainDataConbindingItem; }
            set { SetProperty(ref mainDataConbindingItem, value); }
        }

        public ObservableCollection<ConbindingDataItem> RelationDataCollection
        {
            get { return relationDataCollection; }
            set { SetProperty(ref relationDataCollection, value); }
        }
        #endregion
        #region パブリックメソッド
        /// <summary>
        /// 初期化
        /// </summary>
        public override void Load()
        {
            try
            {
                base.Load();

                ConbindingDataItem mainDataConbindingItem = new ConbindingDataItem();
                mainDataConbindingItem.LearningDataName = Model.GetMainDataName(JoinSettingWrapper);
                mainDataConbindingItem.ConbindingType = ConbindingDataType.Main;

                MainDataConbindingItem = mainDataConbindingItem;

                // 結合設定リスト
                Model.GetCombineSettingList(JoinSettingWrapper).ForEach(rel =>
                {
                    // Subscribing here means a key change on any listed item reaches
                    // OnKeySelectChange; Load appends to the collection, so calling it twice would
                    // list each relation twice.
                    rel.CmbSelect += OnKeySelectChange;
                    RelationDataCollection.Add(rel);
                });
            }
            catch (Exception ex)
            {
                var message = Properties.Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (ret, param) =>
                {
                    OverlayOnOverlayViewModel.Instance.CloseOverlay();
                }, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);

                Logger.Error(string.Format("[Error] CustomDataJoinRelationSettingViewModel Load Error='{0}'", ex.Message));
            }
        }
        #endregion

        #region 内部処理
        /// <summary>
        /// キー選択変更処理
        /// </summary>
        /// <param name="item"></param>
        private void OnKeySelectChange(ConbindingDataItem item)
        {
            try
            {
                LogSendManager.TrackEvent("KeySelectChange");
                if (!IsSelectChangeOperation)
                {
                    IsSelectChangeOperation = true;

                    // 対象のリレーションデータを取得
                    var targetIndex = item.CustomRelationIndex;

                    // 選択対象の親データコンボボックスの値を取得
                    var seletedMainComboboxValue = item.ComboBoxNameList.FirstOrDefault(relitem => relitem.Value.Equals(item.SelectedCmbValue));
                    // -1 marks a value that is not in its list. For example, with main names [ID,
                    // Code, Date] and Code chosen, the main position becomes 1.
                    int seletedMainIndex = -1;
                    if (seletedMainComboboxValue != null)
                    {
                        seletedMainIndex = item.ComboBoxNameList.IndexOf(seletedMainComboboxValue);
                    }

                    // 選択対象の子データコンボボックスの値を取得
                    var selectedCustomComboboxValue = item.ComboBoxFromNameList.FirstOrDefault(mainItem => mainItem.Value.Equals(item.SelectedFromCmbValue));
                    int selectedCustomIndex = -1;
                    if (selectedCustomComboboxValue != null)
                    {
                        selectedCustomIndex = item.ComboBoxFromNameList.IndexOf(selectedCustomComboboxValue);
                    }

                    // The model is asked to refresh only when both sides resolve; otherwise the
                    // change is ignored. Note the argument order: the from-list position is passed
                    // before the main-list position.
                    if ((0 <= seletedMainIndex) && (0 <= selectedCustomIndex))
                    {
                        Model.GetRefleshRelationItemList(JoinSettingWrapper, item, targetIndex, selectedCustomIndex, seletedMainIndex);
                    }


                    // Clearing the flag lets the next user change be handled again.
                    IsSelectChangeOperation = false;
                }
            }
            catch (Exception ex)
            {
                var message = Properties.Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (ret, param) =>
                {
                    OverlayOnOverlayViewModel.Instance.CloseOverlay();
                }, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);

                Logger.Error(string.Format("[Error] CustomDataJoinRelationSettingViewModel OnKeySelectChange Error='{0}'", ex.Message));
            }
        }
        #endregion

        #region オーバーライドメソッド
        protected override void OnNext(object parameter)
        {
            try
            {
                // When NextPrepareProcess returns false, the wizard stays on this page and this
                // class shows no message.
                if (Model.NextPrepareProcess(JoinSettingWrapper))
                {
                    base.OnNext(parameter);
                }
            }
            catch (Exception ex)
            {
                var message = Properties.Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (ret, param) =>
                {
                    OverlayOnOverlayViewModel.Instance.CloseOverlay();
                }, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);

                Logger.Error(string.Format("[Error] CustomDataJoinRelationSettingViewModel OnNext Error='{0}'", ex.Message));
            }
        }
        #endregion
    }
}
