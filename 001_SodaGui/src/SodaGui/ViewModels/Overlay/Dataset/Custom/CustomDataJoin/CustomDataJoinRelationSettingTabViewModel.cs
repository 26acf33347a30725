/*
 * Builds the relation summary shown on the step-settings tab. The constructor creates one item for
 * the main data and one item for each relation in the horizontal join-setting wrapper. Each
 * relation item holds that relation's selected right-side key. The main item's column list gains
 * the matching left-side key, so entry i of the main list pairs with relation item i. Errors are
 * only logged; relation items already added stay in the collection, but the main item is then
 * never published.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom.CustomDataJoin
{
    public class CustomDataJoinRelationSettingTabViewModel : SharedPropertyBase
    {
        #region フィールド
        private ConbindingDataItem mainDataConbindingItem;
        private ObservableCollection<ConbindingDataItem> relationDataCollection;
        #endregion

        #region コンストラクタ
        public CustomDataJoinRelationSettingTabViewModel(ProcessHorizontalJoinSettingWrapper horizontalSettingWrapper)
        {
            RelationDataCollection = new ObservableCollection<ConbindingDataItem>();

            // ラッパー情報格納
            HorizontalSettingWrapper = horizontalSettingWrapper;
            // LoadSetting runs after the collection exists; calling it again would append a second
            // set of relation items, because the collection is not cleared.
            LoadSetting();
        }

        #endregion

        #region プロパティ
        public ProcessHorizontalJoinSettingWrapper HorizontalSettingWrapper { get; private set; }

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
        public void LoadSetting()
        {
            try
            {
                // A null wrapper leaves the collection empty and MainDataConbindingItem null.
                if (HorizontalSettingWrapper != null)
                {
                    var mainDataConbindingItem = new ConbindingDataItem();
                    mainDataConbindingItem.LearningDataName = HorizontalSettingWrapper.MainDataName;
                    mainDataConbindingItem.ConbindingType = ConbindingDataType.Main;

                    List<PHJSRelation> relationDataList = HorizontalSettingWrapper.RelationList;
                    int i = 0;
                    foreach (PHJSRelation relationData in relationDataList)
                    {
                        var relationconbindingItem = new ConbindingDataItem();
                        relationconbindingItem.LearningDataName = relationData.Name;
                        relationconbindingItem.ConbindingType = ConbindingDataType.Horizontal;

                        ObservableCollection<string> mainKeyList = new ObservableCollection<string>();
                        // The selected index picks one key from each side's key list; an index
                        // outside that list throws, and the catch below only logs it.
                        mainKeyList.Add(relationData.RightJoinKeys[relationData.SelectedRightJoinKeyIndex]);


                        relationconbindingItem.ColumnNameList = mainKeyList;
                        // FromIndex records the relation's position; the third relation gets 2,
                        // which is also the position of its left key in the main item's column
                        // list.
                        relationconbindingItem.FromIndex = i;

                        mainDataConbindingItem.ColumnNameList.Add(relationData.LeftJoinKeys[relationData.SelectedLeftJoinKeyIndex]);
                        relationconbindingItem.SyncCmbInit();

                        this.RelationDataCollection.Add(relationconbindingItem);
                        i++;
                    }
                    // The main item is assigned only after the loop, so the bound view first sees
                    // it with all its left keys already in place.
                    MainDataConbindingItem = mainDataConbindingItem;

                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("[Error] LoadSetting Error='{0}'", ex.Message));
            }
        }

        #endregion
    }
}
