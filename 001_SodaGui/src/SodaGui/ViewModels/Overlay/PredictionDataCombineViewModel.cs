/*
 * Drives the prediction-time data-combine page, where the user attaches files so that a prediction
 * file can be joined the same way the training data was joined. OnLoaded first reads the
 * training's concat layout into the prediction preprocessor and builds the main item and one
 * candidate row per horizontal relation through SetDataCombineInfo. Later file choices (drop,
 * dialog, or take-over of the training files) go through AddRelationFile. That method places each
 * compatible dataset in a core table and then updates the display rows. Deleting a row restores
 * its candidate from a backup copy. OnNext builds the joined dataset in the background, exports it
 * as CSV and passes its path on through GoNextEvent.
 */
using Microsoft.Win32;
using SodaCoreWrapper;
using SodaGui.Constants;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// Keeps the preprocessor tables and the bound collections in step. Table 0 holds the
    /// prediction file followed by the vertical additions, and each other table holds the single
    /// file chosen for one horizontal relation.
    /// </summary>
    internal class PredictionDataCombineViewModel : PredictionWizardPageViewModelBase
    {
        /// <summary>
        /// Raised by the return button, and by the OK callback of the error box shown when OnLoaded
        /// fails.
        /// </summary>
        public event Action GoBackEvent;

        /// <summary>
        /// OnNext raises this with false, the exported file path and true after a successful build,
        /// or with false, an empty string and false otherwise.
        /// </summary>
        public event Action<bool, string, bool> GoNextEvent;

        /// <summary>
        /// The base is given the Input wizard phase. IsFirstLoad starts true so that the first
        /// OnLoaded builds the page from the training's combine layout.
        /// </summary>
        public PredictionDataCombineViewModel(Training tm, string selectedFilePath) : base(PredictionWizardPhase.Input)
        {
            factory = new SodaClassFactoryWrapper();
            ConbindingDataCollection = new ObservableCollection<ConbindingDataItem>();
            VerticalConbindingDataCollection = new ObservableCollection<ConbindingDataItem>();
            ReturnCmd = new SimpleCommand(OnReturn);
            NextCmd = new SimpleCommand(OnNext);
            DropCmd = new SimpleCommand(OnDrop);
            OpenCmd = new SimpleCommand(OnOpen);
            OpenDataConbinPreview = new SimpleCommand(OnOpenDataConbinePreview);
            // The take-over command is enabled only while CanTakeOverLearnModel finds a relation
            // row that still has no file.
            TakeOverCreateModelCombineCmd = new SimpleCommand(OnTakeOverCreateModelCombine, CanTakeOverLearnModel);
            RelationDeleteCmd = new SimpleCommand(OnRelationDelete);
            AnotherFileSelectCmd = new SimpleCommand(OnAnotherFileSelect);
            HelpDataCombineCmd = new SimpleCommand(OnHelpDataCombine);
            BkpConbindingDataCollection = new ObservableCollection<ConbindingDataItem>();
            // The same CSV/TSV filter string serves both file dialogs, OnOpen and
            // OnAnotherFileSelect.
            filter = Resources.IDS_ProjectTop_CSVTSVFilter;
            Training = tm;
            SelectedPredictionPath = selectedFilePath;
            CloseCmd = new SimpleCommand(OnClose);
            IsFirstLoad = true;
            CanDrop = true;
        }

        public ICommand ReturnCmd { get; private set; }

        public ICommand NextCmd { get; private set; }

        public Training Training { get; private set; }

        public ICommand DropCmd { get; private set; }

        public ICommand OpenCmd { get; private set; }

        public ICommand TakeOverCreateModelCombineCmd { get; private set; }

        public ICommand OpenDataConbinPreview { get; private set; }

        public ICommand RelationDeleteCmd { get; private set; } = null;

        public ICommand AnotherFileSelectCmd { get; private set; } = null;

        public ICommand HelpDataCombineCmd { get; private set; } = null;

        public string SelectedPredictionPath { get; private set; }

        /// <summary>
        /// Bound to the next button. It is recomputed from CanStartLearning after every add, delete
        /// or file change.
        /// </summary>
        public bool CanNext
        {
            get
            {
                return canNext;
            }
            set
            {
                SetProperty(ref canNext, value, "CanNext");
            }
        }

        /// <summary>
        /// Describes the prediction file itself. Its ColumnNameList holds the main-table key column
        /// of each relation in display order, not every column of the file.
        /// </summary>
        public ConbindingDataItem BaseDataConbindingItem
        {
            get
            {
                return baseDataConbindingItem;
            }
            set
            {
                SetProperty(ref baseDataConbindingItem, value, "BaseDataConbindingItem");
            }
        }

        /// <summary>
        /// Cleared while a file dialog is open so that drops are refused until the dialog returns.
        /// </summary>
        public bool CanDrop
        {
            get
            {
                return canDrop;
            }
            set
            {
                SetProperty(ref canDrop, value, "CanDrop");
            }
        }

        /// <summary>
        /// Holds one row per horizontal relation, indexed by display position. A row stays in
        /// candidate mode until a dataset is placed in that relation's right table.
        /// </summary>
        public ObservableCollection<ConbindingDataItem> ConbindingDataCollection
        {
            get
            {
                return conbindingDataCollection;
            }
            set
            {
                SetProperty(ref conbindingDataCollection, value, "ConbindingDataCollection");
            }
        }

        /// <summary>
        /// Holds the files appended to main table 0. Item n corresponds to dataset n + 1 of that
        /// table, because dataset 0 is the prediction file.
        /// </summary>
        public ObservableCollection<ConbindingDataItem> VerticalConbindingDataCollection
        {
            get
            {
                return verticalConbindingDataCollection;
            }
            set
            {
                SetProperty(ref verticalConbindingDataCollection, value, "VerticalConbindingDataCollection");
            }
        }

        /// <summary>
        /// Becomes false after OnNext finishes its build, so returning to this page keeps the
        /// chosen files instead of rebuilding them.
        /// </summary>
        public bool IsFirstLoad { get; private set; } = false;

        public DataSetPredictPreprocWrapper DataSetPredictionPreprocWrap { get; private set; }

        /// <summary>
        /// Filled once, in SetDataCombineInfo, with copies of the untouched candidate rows.
        /// OnRelationDelete copies a row back from here to reset it.
        /// </summary>
        public ObservableCollection<ConbindingDataItem> BkpConbindingDataCollection { get; private set; }

        private ObservableCollection<ConbindingDataItem> verticalConbindingDataCollection;

        private ObservableCollection<ConbindingDataItem> conbindingDataCollection;

        private ConbindingDataItem baseDataConbindingItem;

        private SodaClassFactoryWrapper factory;

        /// <summary>
        /// Maps a display row (FromIndex) to the relation index used by the concat info. It is
        /// filled by Training.CreateRelationIndexConverter.
        /// </summary>
        private int[] dispToCoreIndex;

        /// <summary>
        /// Maps a core table index to the display row of the relation that feeds it.
        /// AddRelationFile uses it for every table except 0.
        /// </summary>
        private int[] tableToDispIndex;

        private int verticalCombineCount;

        private int horizontalCombineCount;

        private string filter;

        private bool canDrop;

        private bool canNext;

        /// <summary>
        /// On the first load this resets all collections, initializes the prediction preprocessing
        /// in the core, and rebuilds the page. Later loads only re-read the preprocessor wrapper,
        /// so the existing datasets and rows stay as they were.
        /// </summary>
        public override void OnLoaded()
        {
            base.OnLoaded();
            string errorMessage = string.Empty;
            string resultMessageCode = string.Empty;
            string manualLink = string.Empty;
            string manualText = string.Empty;
            bool hasError = false;
            try
            {
                // The return inside this branch skips the wrapper re-read below, because the same
                // wrapper is already assigned two lines earlier.
                if (IsFirstLoad)
                {
                    VerticalConbindingDataCollection.Clear();
                    ConbindingDataCollection.Clear();
                    BkpConbindingDataCollection.Clear();
                    horizontalCombineCount = Training.HorizontalDataCombineCount;
                    verticalCombineCount = Training.VerticalDataCombineCount;
                    Training.Core.InitDatasetPredictionProc();
                    DataSetPredictionPreprocWrap = Training.Core.DatasetPredictPreprocWrap;
                    SetDataCombineInfo();
                    return;
                }
                DataSetPredictionPreprocWrap = Training.Core.DatasetPredictPreprocWrap;
            }
            catch (SodaCoreException ex)
            {
                hasError = true;
                errorMessage = SodaCoreWrapperUtility.GetSodaRetErrorMsgOnDataCombine(ex.ErrorCode, out resultMessageCode, out manualLink, out manualText, ex.GetErrorInfo());
            }
            catch (Exception ex)
            {
                string exceptionMessage = ex.Message ?? "";
                resultMessageCode = "IDS_DataCombineError_SelectPredictonFileNotUsed";
                errorMessage = Resources.IDS_DataCombineError_SelectPredictonFileNotUsed;
                hasError = true;
                Logger.Error($"[Error]Pred_SetMainTable  Error='{exceptionMessage}'");
            }
            // The message box is shown only after the try block has ended. Pressing OK raises
            // GoBackEvent, so a page that failed to load is left rather than shown half-built.
            if (hasError)
            {
                MsgBoxPresenter.ShowOverlayMessageBox(resultMessageCode, null, errorMessage, delegate
                {
                    GoBackEvent();
                }, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null, true, true, false, null, "", "", manualLink, manualText, false, true);
            }
        }

        /// <summary>
        /// The preprocessor is initialized from the training concat info before anything is added,
        /// then the prediction file is loaded as dataset 0 of table 0. Every exception is logged
        /// and rethrown to OnLoaded, which shows the message.
        /// </summary>
        private bool SetDataCombineInfo()
        {
            bool result = true;
            try
            {
                DataSetConcatInfoWrapper dataSetConcatInfo = Training.Core.DataSetStatistics.GetDataSetConcatInfo();
                int tableCount = dataSetConcatInfo.GetTableCount();
                int tableRelationCount = dataSetConcatInfo.GetTableRelationCount();
                DataSetPredictionPreprocWrap.Initialize(dataSetConcatInfo);
                PathStringWrapper pathStringWrapper = (PathStringWrapper)factory.CreateObject(typeof(PathStringWrapper));
                pathStringWrapper.SetStr(SelectedPredictionPath);
                DataSetWrapper dataSet = DataSetPredictionPreprocWrap.CreateDataSet(pathStringWrapper);
                DataSetPredictionPreprocWrap.AddDataSetToTable(0, dataSet);
                ConbindingDataItem conbindingDataItem = new ConbindingDataItem();
                conbindingDataItem.LearningDataName = FileUtility.GetFileName(SelectedPredictionPath);
                conbindingDataItem.ConbindingType = ConbindingDataType.Main;
                // All column names of the prediction file are collected so that the left-key
                // indexes of each relation can be resolved to names below.
                List<ColumnWrapper> mainColumns = dataSet.GetAllColumnList().ToList();
                List<string> mainColumnNames = new List<string>();
                ObservableCollection<string> columns = new ObservableCollection<string>();
                foreach (ColumnWrapper item in mainColumns)
                {
                    mainColumnNames.Add(item.GetColumnName().ToString());
                }
                // With no tables in the concat info, no relation rows are built and the main item
                // gets an empty column list.
                if (0 < tableCount)
                {
                    Training.CreateRelationIndexConverter(dataSetConcatInfo, out dispToCoreIndex, out var _, out tableToDispIndex);
                    // Rows are built in display order. Row i reads relation dispToCoreIndex[i],
                    // and i is stored as FromIndex so that later handlers can find the relation
                    // again.
                    for (int i = 0; i < tableRelationCount; i++)
                    {
                        int fromIndex = dispToCoreIndex[i];
                        ConbindingDataItem horizontalItem = new ConbindingDataItem();
                        JGTableRelationWrapper tableRelation = dataSetConcatInfo.GetTableRelation(fromIndex);
                        int rightTableIndex = tableRelation.GetRightTableIndex();
                        List<long> rightKeyColumnIndexes = tableRelation.GetRightKeyColumnIndexes().ToList();
                        // Only the first left-key index of each relation is used. It is cast to
                        // int to index the prediction file's column names.
                        columns.Add(mainColumnNames[(int)tableRelation.GetLeftKeyColumnIndexes().ToList().First()]);
                        JGTableWrapper rightTable = dataSetConcatInfo.GetTable(rightTableIndex);
                        horizontalItem.LearningDataName = rightTable.GetName().ToString();
                        ObservableCollection<string> rightKeyColumnNames = new ObservableCollection<string>();
                        // Only the first right-key column name is shown. FirstOrDefault yields
                        // index 0 when the relation lists no right key.
                        string columnName = rightTable.GetColumn((int)rightKeyColumnIndexes.FirstOrDefault()).GetName().ToString();
                        rightKeyColumnNames.Add(columnName);
                        horizontalItem.ColumnNameList = rightKeyColumnNames;
                        // SyncCmbInit is called after ColumnNameList is assigned, and before the
                        // row is marked as a candidate and added to the collection.
                        horizontalItem.SyncCmbInit();
                        horizontalItem.IsCandidateMode = true;
                        horizontalItem.ConbindingType = ConbindingDataType.Horizontal;
                        horizontalItem.FromIndex = i;
                        ConbindingDataCollection.Add(horizontalItem);
                    }
                    // Copies are stored, not references. Later edits to a live row, such as
                    // setting its path, therefore do not change the backup used for reset.
                    foreach (ConbindingDataItem dataItem in ConbindingDataCollection)
                    {
                        BkpConbindingDataCollection.Add(new ConbindingDataItem(dataItem));
                    }
                    dataSetConcatInfo.GetSourceDataSetTable(0);
                }
                conbindingDataItem.ColumnNameList = columns;
                BaseDataConbindingItem = conbindingDataItem;
                return result;
            }
            catch (Exception ex)
            {
                string text = ex.Message ?? "";
                Logger.Error($"[Error]LoadLearnedCombineInfo  Error='{text}'");
                throw ex;
            }
        }

        private bool SetMainTable()
        {
            bool result = true;
            try
            {
                PathStringWrapper pathStringWrapper = (PathStringWrapper)factory.CreateObject(typeof(PathStringWrapper));
                pathStringWrapper.SetStr(SelectedPredictionPath);
                DataSetWrapper dataSet = DataSetPredictionPreprocWrap.CreateDataSet(pathStringWrapper);
                DataSetPredictionPreprocWrap.AddDataSetToTable(0, dataSet);
                ConbindingDataItem conbindingDataItem = new ConbindingDataItem();
                conbindingDataItem.LearningDataName = FileUtility.GetFileName(SelectedPredictionPath);
                conbindingDataItem.ConbindingType = ConbindingDataType.Main;
                List<ColumnWrapper> columns = dataSet.GetAllColumnList().ToList();
                ObservableCollection<string> columnNames = new ObservableCollection<string>();
                foreach (ColumnWrapper item in columns)
                {
                    columnNames.Add(item.GetColumnName().ToString());
                }
                conbindingDataItem.ColumnNameList = columnNames;
                BaseDataConbindingItem = conbindingDataItem;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Places each file in every compatible core table. All failures are collected and reported
        /// in one message box, while successful placements are still shown. With isReadLearningData
        /// true, as used by the take-over, the duplicate check is skipped and tables or rows that
        /// are already filled are left untouched.
        /// </summary>
        private void AddRelationFile(List<string> filePaths, bool isReadLearningData = false)
        {
            List<Exception> exList = new List<Exception>();
            try
            {
                List<Tuple<int, DataSetWrapper>> addedDataSets = new List<Tuple<int, DataSetWrapper>>();
                for (int i = 0; i < filePaths.Count(); i++)
                {
                    try
                    {
                        // A file counts as a duplicate only if its path equals the InputDataPath
                        // of a row that already has a file. Candidate rows are ignored here, and
                        // vertical items are not checked at all.
                        if (ConbindingDataCollection.Where((ConbindingDataItem ConbindingData) => !ConbindingData.IsCandidateMode).Any((ConbindingDataItem data) => data.InputDataPath.Equals(filePaths[i])) && !isReadLearningData)
                        {
                            exList.Add(new SodaCoreException((int)SodaResult.SODA_E_EXIST_SAME_DATASET));
                        }
                        else
                        {
                            PathStringWrapper pathStringWrapper = (PathStringWrapper)factory.CreateObject(typeof(PathStringWrapper));
                            pathStringWrapper.SetStr(filePaths[i]);
                            DataSetWrapper dataSet = DataSetPredictionPreprocWrap.CreateDataSet(pathStringWrapper);
                            // FindCompatibleTableIndexes suggests tables, and each one is
                            // confirmed again with IsCompatibleTable. One file can fill more than
                            // one table.
                            List<long> compatibleTableIndexes = DataSetPredictionPreprocWrap.FindCompatibleTableIndexes(dataSet).ToList();
                            if (compatibleTableIndexes.Any())
                            {
                                foreach (long tableIndex in compatibleTableIndexes)
                                {
                                    if (DataSetPredictionPreprocWrap.IsCompatibleTable((int)tableIndex, dataSet))
                                    {
                                        DataSetTablePredictWrapper dataSetTableForPredict = DataSetPredictionPreprocWrap.GetDataSetTableForPredict((int)tableIndex);
                                        int dispIndex = -1;
                                        // Table 0 is the main table, so -1 marks a vertical
                                        // addition. Any other table is mapped to its relation row
                                        // through tableToDispIndex.
                                        if (tableIndex == 0)
                                        {
                                            dispIndex = -1;
                                        }
                                        else
                                        {
                                            dispIndex = tableToDispIndex[tableIndex];
                                        }
                                        int dataSetCount = dataSetTableForPredict.GetDataSetCount();
                                        // During take-over, a table that already holds a dataset
                                        // keeps it, so files the user chose are not replaced by
                                        // the training files.
                                        if (isReadLearningData && 0 < dataSetCount)
                                        {
                                            continue;
                                        }
                                        // A relation table holds one file, so older datasets are
                                        // removed first. Table 0 is never cleared, so main-table
                                        // additions accumulate after the prediction file.
                                        if (tableIndex != 0 && 0 < dataSetCount)
                                        {
                                            dataSetTableForPredict.RemoveDataSet(0, dataSetCount);
                                        }
                                        DataSetPredictionPreprocWrap.AddDataSetToTable((int)tableIndex, dataSet);
                                        addedDataSets.Add(new Tuple<int, DataSetWrapper>(dispIndex, dataSet));
                                    }
                                    else
                                    {
                                        exList.Add(new Exception());
                                    }
                                }
                                // This continue skips the failure below when at least one table
                                // was suggested. A file that no table accepts is recorded as a
                                // generic exception.
                                continue;
                            }
                            exList.Add(new Exception());
                        }
                    }
                    catch (Exception ex)
                    {
                        exList.Add(ex);
                    }
                }
                // The display is updated only after all files are processed. Each recorded pair
                // either appends a vertical item or fills the relation row at its display index.
                if (addedDataSets.Any())
                {
                    foreach (Tuple<int, DataSetWrapper> added in addedDataSets)
                    {
                        int dispIndex = added.Item1;
                        DataSetWrapper addedDataSet = added.Item2;
                        if (dispIndex == -1)
                        {
                            ConbindingDataItem verticalItem = new ConbindingDataItem();
                            verticalItem.LearningDataName = addedDataSet.GetName().ToString();
                            verticalItem.IsCandidateMode = false;
                            verticalItem.InputDataPath = addedDataSet.GetDataPath().ToString();
                            VerticalConbindingDataCollection.Add(verticalItem);
                        }
                        else if (!isReadLearningData || ConbindingDataCollection[dispIndex].IsCandidateMode)
                        {
                            ConbindingDataItem horizontalItem = ConbindingDataCollection[dispIndex];
                            horizontalItem.LearningDataName = addedDataSet.GetName().ToString();
                            horizontalItem.IsCandidateMode = false;
                            horizontalItem.InputDataPath = addedDataSet.GetDataPath().ToString();
                            // Assigning the same item back through the indexer makes the
                            // ObservableCollection raise a Replace notification, so the bound view
                            // shows the new values.
                            ConbindingDataCollection[dispIndex] = horizontalItem;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string text = ex.Message ?? "";
                Logger.Error($"[Error]Pred_SetMainTable  Error='{text}'");
                exList.Add(ex);
            }
            if (exList.Any())
            {
                string errorMessage = string.Empty;
                string resultMessageCode = string.Empty;
                // A single duplicate error gets the "already combined" message. Any other single
                // error, or any mix of several errors, gets the generic load-failure message.
                if (exList.Count == 1)
                {
                    if (exList.FirstOrDefault() is SodaCoreException sodaCoreException && sodaCoreException.ErrorCode == (int)SodaResult.SODA_E_EXIST_SAME_DATASET)
                    {
                        errorMessage = Resources.IDS_DataCombineError_AlreadyCombineData;
                        resultMessageCode = "IDS_DataCombineError_AlreadyCombineData";
                    }
                    else
                    {
                        errorMessage = Resources.IDS_DataCombineError_FailedLoadPredictFile;
                        resultMessageCode = "IDS_DataCombineError_FailedLoadPredictFile";
                    }
                }
                else
                {
                    errorMessage = Resources.IDS_DataCombineError_FailedLoadPredictFile;
                    resultMessageCode = "IDS_DataCombineError_FailedLoadPredictFile";
                }
                MsgBoxPresenter.ShowOverlayMessageBox(resultMessageCode, null, errorMessage);
            }
        }

        /// <summary>
        /// A wait spinner is shown, the joined dataset is built on a worker thread, and on success
        /// it is exported as CSV into the training folder. The spinner closes in the finally block
        /// whatever happens. Failures, including a failure while exporting, are logged and shown as
        /// a combine error.
        /// </summary>
        private async void OnNext(object parameter)
        {
            try
            {
                var inst = OverlayOnOverlayViewModel.Instance;
                var overlayView = new SodaGui.Views.Overlay.WaitSpinnerView();
                overlayView.Name = overlayView.Name + "PredictDataCombineWait";
                WaitSpinnerViewModel waitSpinner = new WaitSpinnerViewModel();
                waitSpinner.Title = "データ結合中";

                inst.ShowOverlay(overlayView, waitSpinner, VerticalAlignment.Center, HorizontalAlignment.Center);
                try
                {
                    // The output file name comes from a resource and is placed directly inside
                    // Training.TrainingPath.
                    var predictOutPutPath = System.IO.Path.Combine(Training.TrainingPath, Resources.IDS_DataCombin_PredictOutPutName);
                    PathStringWrapper predictOutPutPathWrap = (PathStringWrapper)factory.CreateObject(typeof(PathStringWrapper));
                    predictOutPutPathWrap.SetStr(predictOutPutPath);
                    var result = await System.Threading.Tasks.Task.Run(() =>
                    {
                        using (var tokenSource = new OperationTokenSource())
                        {
                            // A null proxy means the asynchronous build was not started, and this
                            // returns an internal-error result.
                            var proxy = DataSetPredictionPreprocWrap.BuildJoinedDataSetAsync(10, null, null);
                            if (proxy == null)
                            {
                                return SodaGuiResult.E_Internal;
                            }
                            tokenSource.SetAsyncTaskProxy(proxy);
                            bool isTimeOutCancel = false;
                            int count = 0;
                            // The loop polls once a second while WaitFor returns 0. Once more than
                            // five polls have passed, cancellation is requested on every further
                            // poll, and the run is reported as a timeout instead of a success.
                            while (proxy.WaitFor(1 * 1000) == 0)
                            {
                                count++;
                                System.Console.WriteLine("countcurrent;" + count);
                                if (5 < count)
                                {
                                    isTimeOutCancel = true;
                                    System.Console.WriteLine("timeOut");
                                    tokenSource.Cancel();
                                }
                            }
                            if (isTimeOutCancel)
                                return SodaGuiResult.E_TimeaOut;
                            // After a finished build the proxy is detached from the token source
                            // and then joined, before Success is returned.
                            tokenSource.SetAsyncTaskProxy(null);
                            proxy.Join();
                            return SodaGuiResult.Success;
                        }
                    });
                    // Only a Success result exports the file. Both other results raise GoNextEvent
                    // with an empty path and false.
                    if (result == SodaGuiResult.Success)
                    {
                        DataSetPredictionPreprocWrap.GetOutputPredictDataSet().Export(predictOutPutPathWrap, OutputFileFormat.CSV);
                        GoNextEvent(false, predictOutPutPath, true);
                    }
                    else
                    {
                        GoNextEvent(false, string.Empty, false);
                    }
                    // This runs after either result, so a later return to this page keeps the
                    // current combination.
                    IsFirstLoad = false;
                }
                finally
                {
                    inst.CloseOverlay();
                }
            }
            catch (Exception ex)
            {
                string text = ex.Message ?? "";
                Logger.Error($"[Error]Pred_OnNext  Error='{text}'");
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_DataCombineError_FaileCreateCombineData", null, Resources.IDS_DataCombineError_FaileCreateCombineData);
            }
        }

        /// <summary>
        /// Returns true only when no relation row is still a candidate. An empty relation
        /// collection therefore also returns true.
        /// </summary>
        public bool CanStartLearning()
        {
            return !ConbindingDataCollection.Any((ConbindingDataItem item) => item.IsCandidateMode);
        }

        private void OnReturn(object parameter)
        {
            GoBackEvent();
        }

        /// <summary>
        /// Accepts a string array of dropped paths. Folders add only their top-level .csv and .tsv
        /// files, and single files are kept by the same check. Extensions are compared
        /// case-insensitively, so "a.CSV" is accepted. Other paths are dropped silently.
        /// </summary>
        private void OnDrop(object parameter)
        {
            LogSendManager.TrackEvent("DropFile");
            var droppedValue = parameter as string[];
            List<string> list = new List<string>();
            for (int i = 0; i < droppedValue.Count(); i++)
            {
                if (FileUtility.ExistsDirectory(droppedValue[i]))
                {
                    var fileList = FileUtility.GetFileList(droppedValue[i], SearchOption.TopDirectoryOnly);
                    foreach (var item in fileList)
                    {
                        string extension = Path.GetExtension(item);
                        if (string.Compare(extension, ".csv", ignoreCase: true) == 0 || string.Compare(extension, ".tsv", ignoreCase: true) == 0)
                        {
                            list.Add(item);
                        }
                    }
                    continue;
                }

                string extension2 = Path.GetExtension(droppedValue[i]);
                if(string.Compare(extension2, ".csv", ignoreCase:true) == 0 ||
                    string.Compare(extension2, ".tsv", ignoreCase:true) == 0)
                {
                    list.Add(droppedValue[i]);
                }
            }
            // Every kept path goes to AddRelationFile in one call, so all errors from one drop are
            // reported together.
            AddRelationFile(list);
            CanNext = CanStartLearning();
        }

        /// <summary>
        /// Adds one file chosen in a dialog. The finally block turns dropping back on and
        /// recomputes CanNext even when the dialog is cancelled.
        /// </summary>
        private void OnOpen(object parameter)
        {
            LogSendManager.TrackEvent("FileSelect");
            try
            {
                CanDrop = false;
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = filter;
                openFileDialog.FilterIndex = 1;
                // ShowDialog returns a nullable bool, so the comparison with true treats both
                // cancel and null as "no file".
                if (!(openFileDialog.ShowDialog() == true))
                {
                    return;
                }
                string fileName = openFileDialog.FileName;
                AddRelationFile(new string[1] { fileName }.ToList());
            }
            catch (Exception ex)
            {
                string text = ex.Message ?? "";
                Logger.Error($"[Error]OnOpenDataConbinPreview  Error='{text}'");
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_DataCombineError_FailedDataCombine", null, Resources.IDS_DataCombineError_FailedDataCombine);
            }
            finally
            {
                CanDrop = true;
                CanNext = CanStartLearning();
            }
        }

        /// <summary>
        /// Collects dataset names per table for the preview page. A table that has no prediction
        /// datasets yet shows the training's source datasets instead.
        /// </summary>
        private void OnOpenDataConbinePreview(object parameter)
        {
            LogSendManager.TrackEvent("OpenDataConbinePreview");
            DataSetConcatInfoWrapper dataSetConcatInfo = Training.Core.DataSetStatistics.GetDataSetConcatInfo();
            List<List<string>> dataSetNamesList = new List<List<string>>();
            int tableCount = dataSetConcatInfo.GetTableCount();
            for (int i = 0; i < tableCount; i++)
            {
                DataSetTablePredictWrapper dataSetTableWrapper = DataSetPredictionPreprocWrap.GetDataSetTableForPredict(i);
                int dataSetCount = dataSetTableWrapper.GetDataSetCount();
                if (dataSetCount == 0)
                {
                    dataSetTableWrapper = dataSetConcatInfo.GetSourceDataSetTable(i);
                    dataSetCount = dataSetTableWrapper.GetDataSetCount();
                }
                List<string> dataSetNames = new List<string>();
                for (int j = 0; j < dataSetCount; j++)
                {
                    DataSetWrapper dataSetAt = dataSetTableWrapper.GetDataSetAt(j);
                    dataSetNames.Add(dataSetAt.GetName().GetStr());
                }
                dataSetNamesList.Add(dataSetNames);
            }
            OverlayOnOverlayViewModel.Instance.ShowOverlay(new SodaGui.Views.Overlay.DataConbinPreviewPage(), new DataConbinPreviewPageViewModel(dataSetNamesList, dataSetConcatInfo), VerticalAlignment.Stretch, HorizontalAlignment.Stretch);
        }

        /// <summary>
        /// Offers the files used in training for the relation tables. The first source dataset path
        /// of each table from 1 onward is collected. Paths that no longer exist on disk are
        /// dropped, the rest are added in take-over mode, and the missing-file message is shown
        /// only afterwards.
        /// </summary>
        private void OnTakeOverCreateModelCombine(object parameter)
        {
            LogSendManager.TrackEvent("TakeOverCreateModelCombine");
            bool needShowErrorMessage = false;
            List<string> learningPathList = new List<string>();
            DataSetConcatInfoWrapper dataSetConcatInfo = Training.Core.DataSetStatistics.GetDataSetConcatInfo();
            int tableCount = dataSetConcatInfo.GetTableCount();
            // Table 0 is skipped because its place is taken by the prediction file.
            for (int i = 1; i < tableCount; i++)
            {
                DataSetTableWrapper dataSetTableWrapper = dataSetConcatInfo.GetSourceDataSetTable(i);
                if (0 < ((DataSetTablePredictWrapper)dataSetTableWrapper).GetDataSetCount())
                {
                    learningPathList.Add(((DataSetTablePredictWrapper)dataSetTableWrapper).GetDataSetAt(0).GetDataPath().ToString());
                }
            }
            List<string> notFoundLearningFilePath = new List<string>();
            foreach (string item in learningPathList)
            {
                if (!File.Exists(item))
                {
                    notFoundLearningFilePath.Add(item);
                }
            }
            needShowErrorMessage = notFoundLearningFilePath.Any();
            // The missing paths are removed from the list before AddRelationFile, so only existing
            // files are loaded.
            notFoundLearningFilePath.ForEach(delegate (string path)
            {
                learningPathList.Remove(path);
            });
            AddRelationFile(learningPathList, isReadLearningData: true);
            if (needShowErrorMessage)
            {
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_DataCombineError_NotFindLearnedFile", null, Resources.IDS_DataCombineError_NotFindLearnedFile);
            }
            CanNext = CanStartLearning();
        }

        /// <summary>
        /// Returns a row to its starting state. A horizontal row loses the first dataset of its
        /// right table and is replaced by a fresh copy of its backup candidate. A vertical item is
        /// removed from table 0 and from the list.
        /// </summary>
        private void OnRelationDelete(object parameter)
        {
            LogSendManager.TrackEvent("RelationDelete");
            ConbindingDataItem conbindingDataItem = parameter as ConbindingDataItem;
            try
            {
                if (conbindingDataItem != null)
                {
                    if (conbindingDataItem.ConbindingType != ConbindingDataType.Vertical)
                    {
                        if (conbindingDataItem.ConbindingType == ConbindingDataType.Horizontal)
                        {
                            DataSetConcatInfoWrapper dataSetConcatInfo = Training.Core.DataSetStatistics.GetDataSetConcatInfo();
                            int fromIndex = conbindingDataItem.FromIndex;
                            int rightTableIndex = dataSetConcatInfo.GetTableRelation(dispToCoreIndex[fromIndex]).GetRightTableIndex();
                            DataSetTablePredictWrapper dataSetTableForPredict = DataSetPredictionPreprocWrap.GetDataSetTableForPredict(rightTableIndex);
                            if (0 < dataSetTableForPredict.GetDataSetCount())
                            {
                                DataSetWrapper dataSetAt = dataSetTableForPredict.GetDataSetAt(0);
                                DataSetPredictionPreprocWrap.RemoveDataSetFromTable(rightTableIndex, dataSetAt);
                            }
                            // A new copy is made from the backup so that later changes to the
                            // restored row cannot alter the backup.
                            ConbindingDataCollection[fromIndex] = new ConbindingDataItem(BkpConbindingDataCollection[fromIndex]);
                        }
                    }
                    else
                    {
                        int verticalIndex = -1;
                        if (VerticalConbindingDataCollection.Contains(conbindingDataItem))
                        {
                            // Adding 1 skips the prediction file at dataset 0. For example, the
                            // second vertical item (list index 1) is dataset 2 of the main table.
                            verticalIndex = VerticalConbindingDataCollection.IndexOf(conbindingDataItem) + 1;
                            DataSetTablePredictWrapper mainTable = DataSetPredictionPreprocWrap.GetDataSetTableForPredict(0);
                            int dataSetCount = mainTable.GetDataSetCount();
                            // The item is removed from the list only when the computed position
                            // exists in the main table, so the list and the table cannot drift
                            // apart here.
                            if (verticalIndex < dataSetCount)
                            {
                                mainTable.RemoveDataSet(verticalIndex, 1);
                                VerticalConbindingDataCollection.Remove(conbindingDataItem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string text = ex.Message ?? "";
                Logger.Error($"[Error]OnRelationDelete  Error='{text}'");
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_DataCombineError_FailedDelete", null, Resources.IDS_DataCombineError_FailedDelete);
            }
            // This runs after both success and failure, because a delete can turn a filled row
            // back into a candidate.
            CanNext = CanStartLearning();
        }

        /// <summary>
        /// Replaces the file of one horizontal row. The new dataset must pass IsCompatibleTable for
        /// that row's right table. It then replaces every dataset in that table, and the row shows
        /// the new name and path.
        /// </summary>
        private void OnAnotherFileSelect(object parameter)
        {
            LogSendManager.TrackEvent("AnotherFileSelect");
            bool changeFailed = false;
            try
            {
                CanDrop = false;
                ConbindingDataItem conbindingDataItem = parameter as ConbindingDataItem;
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = filter;
                openFileDialog.FilterIndex = 1;
                if (!(openFileDialog.ShowDialog() == true))
                {
                    return;
                }
                string fileName = openFileDialog.FileName;
                PathStringWrapper pathStringWrapper = (PathStringWrapper)factory.CreateObject(typeof(PathStringWrapper));
                pathStringWrapper.SetStr(fileName);
                DataSetWrapper dataSetWrapper = DataSetPredictionPreprocWrap.CreateDataSet(pathStringWrapper);
                // Only horizontal rows are changed. For any other row type the dataset is created
                // and then left unused, and no error is reported.
                if (conbindingDataItem.ConbindingType != ConbindingDataType.Vertical && conbindingDataItem.ConbindingType == ConbindingDataType.Horizontal)
                {
                    DataSetConcatInfoWrapper dataSetConcatInfo = Training.Core.DataSetStatistics.GetDataSetConcatInfo();
                    int fromIndex = conbindingDataItem.FromIndex;
                    int rightTableIndex = dataSetConcatInfo.GetTableRelation(dispToCoreIndex[fromIndex]).GetRightTableIndex();
                    DataSetTablePredictWrapper dataSetTableForPredict = DataSetPredictionPreprocWrap.GetDataSetTableForPredict(rightTableIndex);
                    if (DataSetPredictionPreprocWrap.IsCompatibleTable(rightTableIndex, dataSetWrapper))
                    {
                        if (0 < dataSetTableForPredict.GetDataSetCount())
                        {
                            dataSetTableForPredict.RemoveDataSet(0, dataSetTableForPredict.GetDataSetCount());
                        }
                        DataSetPredictionPreprocWrap.AddDataSetToTable(rightTableIndex, dataSetWrapper);
                        ConbindingDataItem horizontalItem = ConbindingDataCollection[fromIndex];
                        horizontalItem.LearningDataName = dataSetWrapper.GetName().ToString();
                        horizontalItem.IsCandidateMode = false;
                        horizontalItem.InputDataPath = dataSetWrapper.GetDataPath().ToString();
                        ConbindingDataCollection[fromIndex] = horizontalItem;
                    }
                    else
                    {
                        changeFailed = true;
                    }
                }
            }
            catch (Exception ex)
            {
                string text = ex.Message ?? "";
                Logger.Error($"[Error]Pred_OnAnotherFileSelect  Error='{text}'");
                changeFailed = true;
            }
            finally
            {
                CanDrop = true;
                CanNext = CanStartLearning();
            }
            // The failure box is shown after the finally block, so dropping is already enabled
            // again and CanNext is up to date when the message appears.
            if (changeFailed)
            {
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_DataCombineError_FailedChangeFile", null, Resources.IDS_DataCombineError_FailedChangeFile);
            }
        }

        /// <summary>
        /// Asks for confirmation, because leaving here discards the combine work. Only OK raises
        /// the close event, and Cancel leaves the page unchanged.
        /// </summary>
        private async void OnClose(object parameter)
        {
            LogSendManager.TrackEvent("PredictionDataCombineClose");
            MsgResultState msgResultState = await MsgBoxPresenter.ShowMessageBoxAsync("PredictionCloseConfirmDialog", null, Resources.IDS_PredictionProgress_NoSaveMsg, MsgButtonStyle.OKCancel);
            if (msgResultState == MsgResultState.OK)
            {
                CallCloseEvent();
            }
        }

        /// <summary>
        /// This is the CanExecute of the take-over command. It is the opposite of CanStartLearning:
        /// take-over is offered while any relation row still lacks a file.
        /// </summary>
        public bool CanTakeOverLearnModel(object param)
        {
            return ConbindingDataCollection.Any((ConbindingDataItem data) => data.IsCandidateMode);
        }

        /// <summary>
        /// Opens the data-combine manual from the tutorial document folder with the shell. Any
        /// failure to start it, including a missing file, is caught and shown as a file-open error.
        /// </summary>
        private void OnHelpDataCombine(object parameter)
        {
            LogSendManager.TrackEvent("OnHelpCandidate");
            string path = Path.Combine(FileUtility.GetTutorialDocPath(isHtml: false), Resources.IDS_Datacombine_ManualPath);
            try
            {
                System.Diagnostics.Process.Start(path);
            }
            catch
            {
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_ErrorMsg_FileOpenFailed", null, Resources.IDS_ErrorMsg_FileOpenFailed);
            }
        }
    }
}
