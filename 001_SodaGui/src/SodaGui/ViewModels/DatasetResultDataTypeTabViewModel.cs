/*
 * Shows the data types of the selected dataset and, for a joined dataset, its join details,
 * rebuilding both lists whenever the shared SelectedDatasetItem raises PropertyChanged.
 * UpdateProperties empties the two collections, asks DatasetResultDataTypeTabModel whether
 * ProcessContentWrap uses a data join, and fills the lists from the model. For a joined dataset
 * the type list is read at the main file index, and that same list is passed back to the model to
 * build the join items. Any exception is logged and stops the refresh, so the collections can be
 * left partly filled.
 */
using SodaGui.Models;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// データタイプタブVM
    /// </summary>
    public class DatasetResultDataTypeTabViewModel : ViewModelBase
    {
        #region パブリック/プロパティ

        /// <summary>
        /// Shared selection holder; the constructor subscribes to its PropertyChanged, so every
        /// selection change reaches this view model.
        /// </summary>
        public SelectedDatasetItem SelectedDatasetItem { get; private set; }

        /// <summary>
        /// Stateless helper created once in the constructor; UpdateProperties routes every query
        /// about ProcessContentWrap through it.
        /// </summary>
        public DatasetResultDataTypeTabModel Model { get; private set; }

        public DataSet Dataset { get; private set; }

        /// <summary>
        /// データタイプ項目
        /// </summary>
        public ObservableCollection<DatasetDataTypeItem> DataTypeCollection { get; private set; }

        /// <summary>
        /// データ結合項目
        /// </summary>
        public ObservableCollection<DatasetDatatypeDataJoinItem> DataJoinCollection { get; private set; }

        /// <summary>
        /// データ結合データセットか
        /// </summary>
        public bool IsDataJoinDataset
        {
            get => isDataJoinDataset;
            private set => SetProperty(ref isDataJoinDataset, value);
        }

        #endregion


        #region クラス生成/破棄

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="dtitem"></param>
        /// <param name="view"></param>
        public DatasetResultDataTypeTabViewModel(Frame frame, SelectedDatasetItem dtitem, WeakReference<System.Windows.FrameworkElement> view) : base(frame)
        {
            this.SelectedDatasetItem = dtitem;

            // The handler ignores e.PropertyName, so a change to any property of the selection
            // rebuilds both lists.
            this.SelectedDatasetItem.PropertyChanged += SelectedDtItem_PropertyChanged;

            DataTypeCollection = new ObservableCollection<DatasetDataTypeItem>();
            DataJoinCollection = new ObservableCollection<DatasetDatatypeDataJoinItem>();

            IsDataJoinDataset = false;

            this.Model = new DatasetResultDataTypeTabModel();
        }

        #endregion


        #region プロパティの更新

        /// <summary>
        /// プロパティの更新
        /// </summary>
        public void UpdateProperties()
        {
            try
            {
                // Both lists are cleared before the null check, so with no dataset selected the
                // tab shows empty lists while Dataset and IsDataJoinDataset keep their last
                // values.
                DataTypeCollection.Clear();
                DataJoinCollection.Clear();

                DataSet dat = SelectedDatasetItem.SelectedDataset;
                if (dat != null)
                {
                    // データセットをセット
                    Dataset = dat;

                    // Drives which branch fills the collections and also sets IsDataJoinDataset,
                    // which the view binds to.
                    bool isUsedDataJoinDset = Model.IsUseDataJoinDataset(Dataset.ProcessContentWrap);
                    // 結合されたデータセットか確認
                    if (isUsedDataJoinDset)
                    {
                        IsDataJoinDataset = true;

                        // For a joined dataset, types are read at this index rather than at 0.
                        int mainFileIndex = Dataset.ProcessContentWrap.GetMainFileIndex();

                        List<DatasetDataTypeItem> dataTypeItemList = Model.GetDataTypeList(Dataset.ProcessContentWrap, mainFileIndex);
                        dataTypeItemList.ForEach(typeItem => { DataTypeCollection.Add(typeItem); });

                        // The join items are derived from the type list just built, so that list
                        // must be filled first.
                        List<DatasetDatatypeDataJoinItem> dataJoinItemList = Model.GetDatajoinItemList(Dataset.ProcessContentWrap, dataTypeItemList, mainFileIndex);
                        dataJoinItemList.ForEach(joinItem => { DataJoinCollection.Add(joinItem); });
                    }
                    else
                    {
                        IsDataJoinDataset = false;

                        // A dataset without a join always reads its types at index 0, and
                        // DataJoinCollection stays empty after the clear above.
                        List<DatasetDataTypeItem> dataTypeItemList = Model.GetDataTypeList(Dataset.ProcessContentWrap, 0);
                        dataTypeItemList.ForEach(item => { DataTypeCollection.Add(item); });
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged. Items already added before the failure stay in the
                // collections.
                Logger.Error(string.Format("[Error] DatasetResultDataTypeTabViewModel UpdateProperties Error='{0}'", ex.Message));
            }
        }

        #endregion


        #region イベント

        /// <summary>
        /// ヘッダ項目のデータセット変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SelectedDtItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs synchronously on whichever thread raised PropertyChanged.
            UpdateProperties();
        }

        #endregion


        #region メンバ変数

        /// <summary>
        /// Starts false; only UpdateProperties changes it, through the private setter so the view
        /// gets notified.
        /// </summary>
        private bool isDataJoinDataset = false;

        #endregion
    }
}
