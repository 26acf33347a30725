/*
 * Loads a column-wise preview of the selected dataset's output file and rebuilds it whenever the
 * shared SelectedDatasetItem raises PropertyChanged. UpdateProperties remembers the dataset and
 * calls LoadPreviewData, which reads the file with SodaCoreWrapperUtility.ReadRawData. It turns
 * each header with its value array into a DispColumnItem. IsDispPreview is true only after a file
 * was found and read without an exception.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows.Controls;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// プレビュータブのVM
    /// </summary>
    public class DatasetResultPreviewTabViewModel : ViewModelBase
    {
        #region パブリック/プロパティ

        /// <summary>
        /// Shared selection holder; the constructor subscribes to its PropertyChanged.
        /// </summary>
        public SelectedDatasetItem SelectedDatasetItem { get; private set; }

        public DataSet Dataset { get; private set; }

        /// <summary>
        /// プレビューデータリスト
        /// </summary>
        public ObservableCollection<DispColumnItem> DispPreviewColumnList { get; private set; }

        /// <summary>
        /// プレビューを表示するかどうか
        /// </summary>
        public bool IsDispPreview
        {
            get => isDispPreview;
            set => SetProperty(ref isDispPreview, value);
        }

        #endregion


        #region クラス生成/破棄

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="dtitem"></param>
        /// <param name="view"></param>
        public DatasetResultPreviewTabViewModel(Frame frame, SelectedDatasetItem dtitem, WeakReference<System.Windows.FrameworkElement> view) : base(frame)
        {
            this.SelectedDatasetItem = dtitem;

            // Any property change on the selection reloads the preview; e.PropertyName is not
            // checked.
            SelectedDatasetItem.PropertyChanged += SelectedDtItem_PropertyChanged;

            DispPreviewColumnList = new ObservableCollection<DispColumnItem>();
        }

        #endregion


        #region プロパティの更新

        /// <summary>
        /// プロパティの更新
        /// </summary>
        public void UpdateProperties()
        {
            // A null selection returns without touching DispPreviewColumnList or IsDispPreview, so
            // the previous preview stays on screen.
            DataSet dat = SelectedDatasetItem.SelectedDataset;
            if (dat != null)
            {
                // データセットをセット
                Dataset = dat;

                // プレビューデータの取得
                LoadPreviewData();
            }
        }

        /// <summary>
        /// プレビューデータを取得
        /// </summary>
        private void LoadPreviewData()
        {
            try
            {
                // Cleared before the file check, so a missing file or a read error leaves an empty
                // list.
                DispPreviewColumnList.Clear();

                // The file name comes from the resources and is joined to the dataset folder, so
                // every dataset is expected to keep its output under the same name.
                string fpath = Path.Combine(Dataset.DatasetPath, Resources.IDS_Dataset_OutputFileName);
                if (File.Exists(fpath))
                {
                    // hd receives the column headers and vlList one value array per header.
                    SodaCoreWrapperUtility.ReadRawData(fpath, 20, out string[] hd, out string[][] vlList);
                    for (int i = 0; i < hd.Length; i++)
                    {
                        // vlList is indexed by column: vlList[i] holds the values shown under
                        // hd[i]. If vlList has fewer entries than hd, the exception is caught
                        // below and the preview is hidden.
                        string[] values = vlList[i];
                        DispPreviewColumnList.Add(new DispColumnItem(hd[i], false, false, values));
                    }
                    // Set only after every column was added.
                    IsDispPreview = true;
                }
                else
                {
                    IsDispPreview = false;
                }
            }
            catch(Exception ex)
            {
                // Hides the preview on any failure; columns added before the error remain in the
                // list.
                IsDispPreview = false;
                Logger.Error(string.Format("[Error] DatasetResultPreviewTabViewModel LoadPreviewData Error='{0}'", ex.Message));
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
            // Runs on the thread that raised PropertyChanged.
            UpdateProperties();
        }

        #endregion


        #region メンバ変数

        /// <summary>
        /// Starts false, so nothing is shown until a preview loads.
        /// </summary>
        private bool isDispPreview = false;

        #endregion
    }
}
