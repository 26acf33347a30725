/*
 * Lists the processing steps of the selected dataset and rebuilds them whenever the shared
 * SelectedDatasetItem raises PropertyChanged. UpdateProperties clears ProcessStepCollection, asks
 * the dataset's own DatasetUtility for the steps of its ProcessContentWrap, and sets IsExistStep
 * from whether any step came back.
 */
using SodaGui.Models;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Linq;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// 加工履歴(手順)タブVM
    /// </summary>
    public class DatasetResultStepTabViewModel : ViewModelBase
    {
        #region パブリック/プロパティ

        public SelectedDatasetItem SelectedDatasetItem { get; private set; }

        public DataSet Dataset { get; private set; }

        /// <summary>
        /// 加工手順リスト
        /// </summary>
        public ObservableCollection<ProcessStepItem> ProcessStepCollection { get; private set; }

        /// <summary>
        /// 加工手順が存在するか
        /// </summary>
        public bool IsExistStep
        {
            get => isExistStep;
            set => SetProperty(ref isExistStep, value);
        }

        #endregion


        #region クラス生成/破棄

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="dtitem"></param>
        /// <param name="view"></param>
        public DatasetResultStepTabViewModel(Frame frame, SelectedDatasetItem dtitem, WeakReference<System.Windows.FrameworkElement> view) : base(frame)
        {
            // The selection holder is shared with the other tabs; each tab refreshes itself from
            // its own subscription.
            this.SelectedDatasetItem = dtitem;

            SelectedDatasetItem.PropertyChanged += SelectedDtItem_PropertyChanged;

            ProcessStepCollection = new ObservableCollection<ProcessStepItem>();

            IsExistStep = false;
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
                // Cleared before the null check, so with no dataset the list is empty while
                // IsExistStep keeps its last value.
                ProcessStepCollection.Clear();

                DataSet dat = SelectedDatasetItem.SelectedDataset;
                if (dat != null)
                {
                    // データセットをセット
                    this.Dataset = dat;

                    // プロパティの更新
                    dat.DatasetUtility.GetProcessingStep(Dataset.ProcessContentWrap).ForEach(item => { ProcessStepCollection.Add(item); });
                    // Computed after filling, so it is true exactly when at least one step was
                    // added. An exception thrown while filling skips this line.
                    IsExistStep = ProcessStepCollection.Any();
                }
            }
            catch (Exception ex)
            {
                // Logs only the message; steps added before the failure stay listed.
                Logger.Error(string.Format("[Error] DatasetResultStepTabViewModel UpdateProperties Error='{0}'", ex.Message));
            }
        }
        #endregion


        #region イベント

        /// <summary>
        /// 選択データセット変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SelectedDtItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts to any property change on the selection, whatever its name.
            UpdateProperties();
        }

        #endregion


        #region メンバ変数

        /// <summary>
        /// Starts false to match the empty list created in the constructor.
        /// </summary>
        private bool isExistStep = false;

        #endregion
    }
}
