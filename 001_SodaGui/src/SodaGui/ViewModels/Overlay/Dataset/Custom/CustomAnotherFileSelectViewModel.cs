/*
 * Lets the user supply one extra CSV or TSV file for each slot that the model lists for a dataset,
 * for evaluation or for prediction depending on SelectType. Load asks CustomAnotherFileSelectModel
 * for the slots. Files arrive through the open-file dialog or by drop, and InputFile has the model
 * match each path to a slot index, then either fills that slot or shows an error box. Deleting
 * clears a slot, and each fill or clear raises IsEnableNext again. Next hands the slot paths to
 * nextEvent in list order, and Return calls returnEvent with null.
 */
using Microsoft.Win32;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset.Custom;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom
{
    public class CustomAnotherFileSelectViewModel : Bases.SharedPropertyBase
    {
        /// <summary>
        /// Set by the owner; it receives one path per slot, in SelectableFileList order, when Next
        /// runs.
        /// </summary>
        public Action<string[]> nextEvent;
        public Action<object> returnEvent;
        /// <summary>
        /// Extensions that GetSupportExtension parses from the filter text in the constructor.
        /// </summary>
        private List<string> supportExtension;
        private string filter;
        /// <summary>
        /// Backing field for CanDrop; it is false only while the open-file dialog from OnFileSelect
        /// is showing.
        /// </summary>
        private bool canDrop;

        public CustomAnotherFileSelectViewModel(Models.Training tm, DataSet dt, DatasetAnothorFileSelectType type)
        {
            this.Dataset = dt;

            this.NextCmd = new SimpleCommand(OnNext);
            this.ReturnCmd = new SimpleCommand(OnReturn);

            //CSV、TSV
            filter = Properties.Resources.IDS_ProjectTop_CSVTSVFilter;
            this.FileSelectCmd = new SimpleCommand(OnFileSelect);

            this.Model = new CustomAnotherFileSelectModel();

            this.NotifyPropertyChanged("IsEnableNext");

            this.DropCmd = new SimpleCommand(OnDrop);
            // Starts empty, so IsEnableNext is true until Load supplies the slots.
            this.SelectableFileList = new List<CustomSelectableFileItem>();
            this.FileDeleteCmd = new SimpleCommand(this.OnFileDelete);
            this.CanDrop = true;

            this.SelectType = type;

            this.Training = tm;

            supportExtension = this.GetSupportExtension(Properties.Resources.IDS_ProjectTop_CSVTSVFilter);
        }

        public ICommand DropCmd { get; private set; }

        public ICommand NextCmd { get; private set; }

        public ICommand ReturnCmd { get; private set; }

        public ICommand FileSelectCmd { get; private set; }

        public ICommand FileDeleteCmd { get; private set; }

        public Models.Training Training { get; private set; }

        public bool IsEvaluationSelectMode
        {
            get
            {
                return this.SelectType == DatasetAnothorFileSelectType.Evaluation;
            }
        }

        public DatasetAnothorFileSelectType SelectType { get; private set; }

        /// <summary>
        /// ドロップ可能
        /// </summary>
        public bool CanDrop
        {
            get
            {
                return this.canDrop;
            }
            set
            {
                this.SetProperty(ref this.canDrop, value);
            }
        }

        public CustomAnotherFileSelectModel Model { get; private set; }

        public DataSet Dataset { get; private set; }

        public List<CustomSelectableFileItem> SelectableFileList { get; private set; }

        public bool IsEnableNext
        {
            get
            {
                // True when there is no list or every slot has a file; an empty list also gives
                // true, because Any finds nothing.
                bool isEnable = true;
                if (this.SelectableFileList != null)
                {
                    isEnable = !this.SelectableFileList.Any(item => item.IsInputFile == false);
                }
                return isEnable;
            }
        }

        /// <summary>
        /// Replaces the slot list only when the dataset has processed content. The learning model
        /// is passed only when a Training was given, and the last argument is true only in
        /// Prediction mode.
        /// </summary>
        public void Load()
        {
            if (this.Dataset.ProcessContentWrap != null)
            {
                LearningModelWrapper learingModel = null;
                if(Training != null)
                {
                    learingModel = Training.UsingLeaningModel;
                }
                this.SelectableFileList = this.Model.GetSelectableFileItemList(this.Dataset.ProcessContentWrap,learingModel,this.SelectType == DatasetAnothorFileSelectType.Prediction);

            }
        }

        /// <summary>
        /// Keeps every second '|' separated segment of a file-dialog filter (the patterns, at odd
        /// indexes), taking the text from its first dot. Example: "CSV (*.csv)|*.csv|TSV
        /// (*.tsv)|*.tsv" gives ".csv" and ".tsv"; a segment such as "*.csv;*.txt" would be kept
        /// whole as ".csv;*.txt". Null or empty input returns an empty list.
        /// </summary>
        private List<string> GetSupportExtension(string filter)
        {
            List<string> result = new List<string>();
            if (!string.IsNullOrEmpty(filter))
            {
                char[] delimiterChars = { '|' };
                string[] words = filter.Split(delimiterChars);

                for (int i = 1; i < words.Count(); i += 2)
                {
                    int index = words[i].IndexOf('.');
                    if (0 <= index)
                    {
                        result.Add(words[i].Substring(index));
                    }
                }
            }
            return result;
        }

        private void OnReturn(object parameter)
        {
            this.returnEvent?.Invoke(null);
        }

        private void OnNext(object parameter)
        {
            try
            {
                LogSendManager.TrackEvent("Next");

                // Takes the path from every slot in list order, so the array index matches the
                // slot index; any exception, including one thrown by the nextEvent handler, is
                // logged and swallowed.
                List<string> filePathList = new List<string>();
                this.SelectableFileList.ForEach(item =>
                {
                    filePathList.Add(item.InputFilePath);
                });
                string[] filePaths = filePathList.ToArray();
                this.nextEvent?.Invoke(filePaths);
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("[Error] CustomAnotherFileSelectViewModel_OnNext Error='{0}'", e.Message));
            }
        }

        private void OnFileSelect(object parameter)
        {
            string filePath = string.Empty;
            // Drop is disabled while the modal dialog is open; the finally block turns it back on
            // even when the dialog is cancelled and the method returns early.
            this.CanDrop = false;
            try
            {
                // ファイルを開くダイアログ
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = this.filter;
                dialog.FilterIndex = 1; // is selectiong index
                // ShowDialog returns bool?; negating null gives null and ?? turns that into true,
                // so both Cancel and a null result return here.
                if ((!dialog.ShowDialog()) ?? true)
                {
                    return;
                }
                filePath = dialog.FileName;
            }
            finally
            {
                // 復帰
                this.CanDrop = true;
            }
            if (!string.IsNullOrEmpty(filePath))
            {
                this.InputFile(filePath);
            }
        }

        /// <summary>
        /// Each non-empty path in a dropped string array goes through InputFile separately, so
        /// several mismatching files show several error boxes; any other parameter type is ignored.
        /// </summary>
        private void OnDrop(object parameter)
        {
            string[] data = parameter as string[];
            if (data != null)
            {
                foreach (string x in data)
                {
                    if (!string.IsNullOrEmpty(x))
                    {
                        this.InputFile(x);
                    }
                }
            }
        }

        private void InputFile(string filePath)
        {
            try
            {
                Int32 index = -1;
                LearningModelWrapper learingModel = null;
                if (Training != null)
                {
                    learingModel = Training.UsingLeaningModel;
                }
                // The model decides whether the file fits one of the slots and reports which slot
                // through index; the learning model and the prediction flag are chosen the same
                // way as in Load.
                if (this.Model.CheckInputFileMatching(this.Dataset.ProcessContentWrap, filePath,learingModel,this.SelectType == DatasetAnothorFileSelectType.Prediction, out index))
                {
                    // An index at or past the end of the list leaves every slot unchanged; a later
                    // file for the same slot overwrites the earlier path and name.
                    if (index < this.SelectableFileList.Count)
                    {
                        CustomSelectableFileItem target = this.SelectableFileList[index];
                        target.IsInputFile = true;
                        target.InputFilePath = filePath;
                        target.InputFileName = Utility.FileUtility.GetFileName(filePath);
                    }
                }
                else
                {
                    string msg = Properties.Resources.IDS_DatasetAnothorFile_ErrorMsg;
                    string manualLink = Properties.Resources.IDS_ERR_NotMatch_TrainingEvaluation_ManualLink;
                    string manualText = Properties.Resources.IDS_ERR_NotMatch_TrainingEvaluation_ManualText;
                    Utility.MsgBoxPresenter.ShowOverlayMessageBox("IDS_DatasetAnothorFile_ErrorMsg", null, msg, null, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null, true, true, false, null, "", "", manualLink, manualText, false, true);
                }
                // Raised after both a match and a mismatch so that the Next button state is
                // recomputed.
                this.NotifyPropertyChanged("IsEnableNext");
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("[Error] InputFile Error='{0}'", ex.Message));
            }
        }

        private void OnFileDelete(object parameter)
        {
            try
            {
                // The parameter is the slot item bound to the delete button; clearing its
                // IsInputFile makes IsEnableNext false again.
                CustomSelectableFileItem target = parameter as CustomSelectableFileItem;
                if (target != null)
                {
                    target.IsInputFile = false;
                    target.InputFilePath = string.Empty;
                    target.InputFileName = string.Empty;

                }
                this.NotifyPropertyChanged("IsEnableNext");
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("[Error] OnFileDelete Error='{0}'", ex.Message));
            }
        }
    }
}
