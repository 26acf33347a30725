/*
 * Backs the data format dialog for one input file of a custom dataset: a format choice, plus a
 * table of per-column data types with a name filter. Load fills DispColumnList, the filter
 * suggestions and FormatItemList from CustomDataFormatSettingModel. The format and data type
 * commands only set flags. OnOk shows a wait spinner and then, on a worker thread, writes back
 * only the parts whose flag is set before it reports CompleteEvent(true). Close reports
 * CompleteEvent(false) and writes nothing.
 */
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset.Custom;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom
{
    /// <summary>
    /// One row of the data type table: a column's name with its UniqueCount and Deficit text, the
    /// type choices, the chosen TrainingDataType, and whether the name filter shows the row.
    /// </summary>
    public class DatasetColumnItem : SharedPropertyBase
    {
        private ObservableCollection<ComboBoxItemContext> dataTypes;

        private TrainingDataType dataType;

        private string name;

        private string uniqueCount;

        private string deficit;

        private bool isColumnVisible;

        public DatasetColumnItem(string name, string uniqueCount, string deficit)
        {
            this.Name = name;
            this.UniqueCount = uniqueCount;
            this.Deficit = deficit;
            this.DataTypes = new ObservableCollection<ComboBoxItemContext>();
            // Rows start visible; only UpdateFilterdDataTypeColumns hides them.
            this.IsColumnVisible = true;
        }

        /// <summary>
        /// The getter returns a display form, not the stored value; the filter and the filter
        /// suggestions both use this form.
        /// </summary>
        public string Name
        {
            get
            {
                String _ret = string.Empty;

                // 全体が空白の場合、表示上はだいぶ齟齬が出る為、一文を入れておく
                var _isOnlyWhitespace = name.CoutOfChar('　') == name.Length;
                // Empty or blank names get one full-width space appended, and every other name
                // goes through ConvertLineCodeSpace instead, so a name never gets both changes.
                if (
                    name == String.Empty | _isOnlyWhitespace)
                {
                    _ret = name + '　';
                }
                else
                {
                    // Replace Line Code Space.
                    _ret = name.ConvertLineCodeSpace();
                }

                return _ret;
            }

            set
            {
                this.SetProperty(ref this.name, value);
            }
        }

        public string UniqueCount
        {
            get
            {
                return this.uniqueCount;
            }
            set
            {
                this.SetProperty(ref this.uniqueCount, value);
            }
        }

        public string Deficit
        {
            get
            {
                return this.deficit;
            }

            set
            {
                this.SetProperty(ref this.deficit, value);
            }
        }

        public ObservableCollection<ComboBoxItemContext> DataTypes
        {
            get
            {
                return this.dataTypes;
            }

            set
            {
                this.SetProperty(ref this.dataTypes, value);
            }
        }

        public TrainingDataType DataType
        {
            get
            {
                return this.dataType;
            }
            set
            {
                this.SetProperty(ref dataType, value);
            }
        }

        public bool IsColumnVisible
        {
            get
            {
                return this.isColumnVisible;
            }

            set
            {
                this.SetProperty(ref isColumnVisible, value);
            }
        }
    }

    /// <summary>
    /// One choice in the format list; items start unselected, and the first selected one is passed
    /// whole to RegisterFormat on OK.
    /// </summary>
    public class DatasetFormatSelectItem : SharedPropertyBase
    {
        private bool isSelected;

        public DatasetFormatSelectItem(string title, int formatTypeId)
        {
            this.Title = title;
            this.FormatTypeID = formatTypeId;
            this.IsSelected = false;
        }

        public string Title { get; private set; }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                this.SetProperty(ref isSelected, value);
            }
        }

        public int FormatTypeID { get; private set; }
    }

    public class CustomDataFormatSettingViewModel : Bases.SharedPropertyBase
    {
        /// <summary>
        /// Set by the commands and never reset here, so after a change every OK on this instance
        /// writes that part again.
        /// </summary>
        private bool isFormatChangeOperation;
        private bool isDataTypeChangeOperation;
        /// <summary>
        /// Called with true after OK has written the changes and with false on Close.
        /// </summary>
        public Action<bool> CompleteEvent;

        private string dataTypeColumnFilterText;

        /// <summary>
        /// Filter suggestions: the display names of the columns, filled by Load.
        /// </summary>
        private ObservableCollection<String> dataTypeColumnFilterItems;

        private String fileName;

        public CustomDataFormatSettingViewModel(ProcessInputFileWrapper processWrap, String fileName)
        {
            this.CloseCmd = new SimpleCommand(OnClose);
            this.Model = new CustomDataFormatSettingModel();
            this.DispColumnList = new ObservableCollection<DatasetColumnItem>();
            this.ProcessInputFileWrapper = processWrap;
            this.FormatItemList = new ObservableCollection<DatasetFormatSelectItem>();
            this.FormatSelectChangeCmd = new SimpleCommand(OnFormatSelectChange);
            this.IsDataTypeChangeOperation = false;
            this.IsFormatChangeOperation = false;
            this.DataTypeChangeCmd = new SimpleCommand(OnDatatypeChange);
            this.OkCmd = new SimpleCommand(OnOk);
            this.DataTypeColumnFilterItems = new ObservableCollection<String>();
            this.FileName = fileName;
            // Copied once from SettingManager; later changes to that setting do not reach this
            // instance.
            this.EnableDataPrepCustomDataFormatSettingMenu = SettingManager.EnableDataPrepCustomDataFormatSettingMenu;
        }

        public ICommand CloseCmd { get; private set; }

        public ICommand FormatSelectChangeCmd { get; private set; }

        public ICommand DataTypeChangeCmd { get; private set; }

        public ICommand OkCmd { get; private set; }

        public ProcessInputFileWrapper ProcessInputFileWrapper { get; private set; }

        public ObservableCollection<DatasetColumnItem> DispColumnList { get; private set; }

        public CustomDataFormatSettingModel Model { get; private set; }

        public ObservableCollection<DatasetFormatSelectItem> FormatItemList { get; private set; }

        public String FileName
        {
            get
            {
                return this.fileName;
            }
            private set
            {
                this.SetProperty(ref this.fileName, value);
            }
        }

        public string DataTypeColumnFilterText
        {
            get
            {
                return this.dataTypeColumnFilterText;
            }
            set
            {
                this.SetProperty(ref this.dataTypeColumnFilterText, value);
                // Setting the text runs the filter again at once, so each edit updates which rows
                // are visible.
                this.UpdateFilterdDataTypeColumns();
            }
        }

        public ObservableCollection<String> DataTypeColumnFilterItems
        {
            get
            {
                return this.dataTypeColumnFilterItems;
            }
            set
            {
                this.SetProperty(ref this.dataTypeColumnFilterItems, value);
            }
        }

        public bool IsFormatChangeOperation
        {
            get
            {
                return isFormatChangeOperation;
            }
            private set
            {
                this.SetProperty(ref this.isFormatChangeOperation, value);
            }
        }

        public bool IsDataTypeChangeOperation
        {
            get
            {
                return isDataTypeChangeOperation;
            }
            private set
            {
                this.SetProperty(ref this.isDataTypeChangeOperation, value);
            }
        }

        public bool EnableDataPrepCustomDataFormatSettingMenu { get; set; }

        /// <summary>
        /// Appends without clearing, so it should run once per instance; a second call would list
        /// each column, suggestion and format twice.
        /// </summary>
        public void Load()
        {
            this.Model.CreateColumnList(this.ProcessInputFileWrapper).ForEach(column =>
            {
                this.DispColumnList.Add(column);
            });

            foreach (var item in this.DispColumnList)
            {
                DataTypeColumnFilterItems.Add(item.Name);
            }

            this.Model.CreateFormatItemList(this.ProcessInputFileWrapper).ForEach(item =>
            {
                this.FormatItemList.Add(item);
            });
        }

        /// <summary>
        /// Only records that the user touched the format; the choice itself lives in the items'
        /// IsSelected.
        /// </summary>
        private void OnFormatSelectChange(object parameter)
        {
            IsFormatChangeOperation = true;
            LogSendManager.TrackEvent("FormatSelectChange");
        }

        private void OnDatatypeChange(object parameter)
        {
            IsDataTypeChangeOperation = true;
            LogSendManager.TrackEvent("DatatypeChange");
        }

        /// <summary>
        /// This async void command catches exceptions from the worker thread below and shows a
        /// common error; CompleteEvent is then not raised.
        /// </summary>
        private async void OnOk(object parameter)
        {
            try
            {
                LogSendManager.TrackEvent("OK");
                var _ol = OverlayOnOverlayViewModel.Instance;
                var _waitSpinner = new Views.Overlay.WaitSpinnerView();
                _waitSpinner.Name += "_DataformatSetting";
                var _waitSpinnerVm = new WaitSpinnerViewModel();
                _waitSpinnerVm.Title = Properties.Resources.IDS_Processing_Msg;
                _ol.ShowOverlay(_waitSpinner, _waitSpinnerVm);

                await Task.Run(() =>
                {
                    // フォーマット変更操作をした時だけ反映
                    if (this.IsFormatChangeOperation)
                    {
                        // The first selected item wins; with none selected no format is written,
                        // even though the flag is set.
                        DatasetFormatSelectItem selectItem = this.FormatItemList.FirstOrDefault(item => item.IsSelected == true);
                        if (selectItem != null)
                        {
                            this.Model.RegisterFormat(this.ProcessInputFileWrapper, selectItem);
                        }
                    }

                    // データタイプ変更操作をした時だけ反映
                    if (this.IsDataTypeChangeOperation)
                    {
                        // Every row is passed, whether visible or filtered out, as a list snapshot
                        // taken on the worker thread.
                        this.Model.RegisterColumnType(this.ProcessInputFileWrapper, this.DispColumnList.ToList());
                    }
                });

                this.CompleteEvent?.Invoke(true);
            }
            catch (Exception ex)
            {
                // 処理の登録に失敗しました。
                string msg = Properties.Resources.IDS_CommonError;
                Utility.MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);

                Logger.Error(string.Format("[Error] CustomDataFormatSettingViewModel OnOk Error='{0}'", ex.Message));
            }
        }

        private void OnClose(object parameter)
        {
            LogSendManager.TrackEvent("Close");
            this.CompleteEvent?.Invoke(false);
        }

        /// <summary>
        /// Matching is a case-sensitive substring test on the display name after trimming. For
        /// example " age " becomes "age", which shows "usage" but hides "Age". Null, empty or
        /// all-blank text shows every row.
        /// </summary>
        private void UpdateFilterdDataTypeColumns()
        {
            var text = this.DataTypeColumnFilterText;
            if (!string.IsNullOrEmpty(text))
            {
                text = text.Trim();
            }

            if (string.IsNullOrEmpty(text))
            {
                foreach (var column in this.DispColumnList)
                {
                    column.IsColumnVisible = true;
                }
            }
            else
            {
                foreach (var column in this.DispColumnList)
                {
                    column.IsColumnVisible = column.Name.Contains(text);
                }
            }
            // Sent on every change of the filter text, not only when it finishes.
            LogSendManager.TrackEvent("UpdateFilterdDataTypeColumns");
        }
    }
}
