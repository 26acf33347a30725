/*
 * Shows the finished dataset with a preview of its output CSV, and lets the user either finish or
 * go on to create a model. The constructor calls Load, so the preview is read from DatasetPath
 * when the view model is built. CompleteEvent and CleateModelEvent each just pass the dataset to
 * their subscribers.
 */
using SodaGui.ViewModels.Bases;
using SodaGui.Models;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay.Custom;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom
{
    public class CustomCompleteViewModel : CustomWizardViewModelBase
    {

        /// <summary>
        /// Backing field for IsDispPreview; it is true only after the output file was found and
        /// read without error.
        /// </summary>
        private bool isDispPreview;

        public event Action<DataSet> CompleteEvent;

        public event Action<DataSet> CleateModelEvent;


        public CustomCompleteViewModel(DataSet dt)
        {
            this.CompleteCmd = new SimpleCommand(OnComplete);
            this.CreateModelCmd = new SimpleCommand(this.OnCreateModel);
            this.Dataset = dt;
            this.DispPreviewColumnList = new ObservableCollection<Items.DispColumnItem>();

            Load();
        }

        public ICommand CompleteCmd { get; private set; }

        public ICommand CreateModelCmd { get; private set; }

        public DataSet Dataset { get; private set; }

        public ObservableCollection<DispColumnItem> DispPreviewColumnList { get; private set; }

        public bool IsDispPreview
        {
            get
            {
                return this.isDispPreview;
            }
            set
            {
                this.SetProperty(ref this.isDispPreview, value);
            }
        }

        /// <summary>
        /// Public, so the preview can be read again; LoadPreviewData clears the column list first
        /// on each call.
        /// </summary>
        public void Load()
        {
            LoadPreviewData();
        }

        private void OnComplete(object parameter)
        {
            this.CompleteEvent?.Invoke(this.Dataset);
        }

        private void OnCreateModel(object parameter)
        {
            this.CleateModelEvent?.Invoke(this.Dataset);
        }

        private void LoadPreviewData()
        {
            try
            {
                DispPreviewColumnList.Clear();

                string[] columnNameList = null;
                string[][] rowDataList = null;

                string resultCSVPath = Path.Combine(this.Dataset.DatasetPath, Properties.Resources.IDS_Dataset_OutputFileName);
                if (File.Exists(resultCSVPath))
                {
                    // rowDataList is used column by column: entry i holds the preview values of
                    // column i and is paired with columnNameList[i] below.
                    Utility.SodaCoreWrapperUtility.ReadRawData(resultCSVPath, 20, out columnNameList, out rowDataList, null, null);
                    for(int i=0;i < columnNameList.Length; i++)
                    {
                        string[] rowDataArray = rowDataList[i];
                        DispPreviewColumnList.Add(new DispColumnItem(columnNameList[i], false, false, rowDataArray));
                    }

                    this.IsDispPreview = true;
                }
                else
                {
                    this.IsDispPreview = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, for example fewer value arrays than column names, hides the
                // preview; columns added before the failure stay in the list.
                this.IsDispPreview = false;
                Logger.Error(string.Format("[Error] DatasetResultPreviewTabViewModel LoadPreviewData Error='{0}'", ex.Message));
            }
        }
    }
}
