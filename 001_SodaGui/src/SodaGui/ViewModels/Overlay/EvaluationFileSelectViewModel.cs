/*
 * View model for the training-wizard page where the user chooses how evaluation data is picked: a
 * separate file, a range over one item, or automatic picking from the learning data.
 * OnSelectChange keeps the three mode flags mutually exclusive, and SetEnableLearningButton
 * decides from the current mode whether learning can start: a file mode needs a path, and a range
 * mode needs a finished range choice. A file arrives either through an overlay (the dataset flow
 * or a drop-input view, both ending in OnDropEvalutionData) or through direct drag and drop in
 * OnDrop, and both paths first pass through CheckSampleFileSelect, which can reject files from
 * tutorial sample folders. Range picking runs in a separate overlay whose decision callback,
 * OnRangeDecision, formats the range text. OnLearningStart writes the chosen policy and its fields
 * into the shared Training object and passes it to the LearningStart callback.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SodaGui.Views.Overlay;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// Wizard page of the Setting phase; it reads and writes the Training object given at
    /// construction, and the range overlay also writes into that same object.
    /// </summary>
    class EvaluationFileSelectViewModel : TrainingWizardPageViewModelBase
    {
        //リソースディレクトリ名
        private const string UseCaseDirectoryName = "use_case";

        /// <summary>
        /// The three mode flags; OnSelectChange sets exactly one of them to true for each known
        /// EvaluationFileSelectType value.
        /// </summary>
        private bool isFileSelectCheck;
        private bool isItemRangeSelectCheck;
        private bool isLearningDataAutoSelectCheck;
        private string evalutionDataPath;
        private string evalutionDataFileName;
        private bool isLearningStartEnable;
        private string evaluationRangeText;
        private bool isEnableRangeSelect;
        private bool canDrop;
        private string filter;
        /// <summary>
        /// Extensions parsed from Filter by its setter; the constructor sets Filter, so OnDrop
        /// finds this list filled.
        /// </summary>
        private List<string> supportExtension;
        public EvaluationFileSelectViewModel(Training tm) : base(TrainingWizardPhase.Setting)
        {
            this.LearningStartCmd = new SimpleCommand(this.OnLearningStart);
            this.ReturnCmd = new SimpleCommand(this.OnReturn);
            this.Training = tm;
            SelectChangedCmd = new SimpleCommand(OnSelectChange);
            this.RangeSelectCmd = new SimpleCommand(this.OnRangeSelect);
            this.HelpEvaluationDataCmd = new SimpleCommand(this.OnHelpEvaluationData);
            // Starts in file mode; this also runs SetEnableLearningButton and sends one tracking
            // event during construction.
            this.OnSelectChange(EvaluationFileSelectType.File);
            this.EvaluationFileSelectCmd = new SimpleCommand(this.OnEvaluationData);
            // With file mode and no path yet, this leaves the start button disabled.
            this.SetEnableLearningButton();
            this.IsRangeSelectComplete = false;

            this.CanDrop = true;
            this.DropCmd = new SimpleCommand(this.OnDrop);

            // Setting Filter also fills supportExtension, which OnDrop passes to
            // FileUtility.GetFirstPath.
            this.Filter = Resources.IDS_OFD_CSVTSVFilter;
            // Fixed at construction: the property has a private setter and no later code changes
            // it.
            this.IsLearningDataAutoSelectCheckVisible = tm.IsUseOldLearningData;

            // Range selection is offered only if at least one used Date or Number column exists
            // besides the prediction target; e.g. a used Number target plus a used Date column
            // gives one candidate, so it is enabled, while the target alone gives none.
            var targetDataTypes = new List<TrainingData>();
            foreach (var data in tm.TrainingDatas)
            {
                if (data.DataType == TrainingDataType.Date || data.DataType == TrainingDataType.Number)
                {
                    if (data.IsUsed)
                    {
                        // Exact, case-sensitive name comparison against the prediction target.
                        if (!data.Name.Equals(tm.PredictionTargetName))
                        {
                            targetDataTypes.Add(data);
                        }
                    }
                }
            }
            this.IsEnableRangeSelect = targetDataTypes.Any();
        }
        /// <summary>
        /// Called by OnLearningStart with the updated Training object as its argument.
        /// </summary>
        public Action<object> LearningStart { get; set; }
        public ICommand EvaluationFileSelectCmd { get; set; }
        /// <summary>
        /// Called by OnReturn when set; this class changes no state before going back.
        /// </summary>
        public Action GoBackEvent { get; set; }
        public ICommand LearningStartCmd { get; private set; }
        public ICommand ReturnCmd { get; private set; }
        public ICommand RangeSelectCmd { get; private set; }
        public ICommand SelectChangedCmd { get; private set; }
        public ICommand HelpEvaluationDataCmd { get; private set; }
        public Training Training { get; private set; }
        /// <summary>
        /// Set to true only by OnRangeDecision and never reset, so a finished range choice stays
        /// valid after switching modes and back.
        /// </summary>
        public bool IsRangeSelectComplete { get; private set; }

        public ICommand DropCmd { get; private set; }
        public bool CanDrop
        {
            get { return this.canDrop; }
            set { SetProperty(ref this.canDrop, value); }
        }
        public string Filter
        {
            get { return this.filter; }
            set
            {
                SetProperty(ref this.filter, value);
                // Each assignment to Filter rebuilds the extension list, so the list always
                // matches the current filter.
                this.supportExtension = GetSupportExtension(this.filter);
            }
        }
        public bool IsEnableRangeSelect
        {
            get
            {
                return this.isEnableRangeSelect;
            }
            private set
            {
                this.SetProperty(ref this.isEnableRangeSelect, value);
            }
        }
        public bool IsFileSelectCheck
        {
            get
            {
                return this.isFileSelectCheck;
            }
            set
            {
                this.SetProperty(ref this.isFileSelectCheck, value);
            }
        }
        public bool IsItemRangeSelectCheck
        {
            get
            {
                return this.isItemRangeSelectCheck;
            }
            set
            {
                this.SetProperty(ref this.isItemRangeSelectCheck, value);
            }
        }
        public bool IsLearningDataAutoSelectCheck
        {
            get
            {
                return this.isLearningDataAutoSelectCheck;
            }
            set
            {
                this.SetProperty(ref this.isLearningDataAutoSelectCheck, value);
            }
        }
        public string EvalutionDataPath
        {
            get
            {
                return this.evalutionDataPath;
            }
            private set
            {
                this.SetProperty(ref this.evalutionDataPath, value);
            }
        }

        public string EvalutionDataFileName
        {
            get
            {
                return this.evalutionDataFileName;
            }
            private set
            {
                this.SetProperty(ref this.evalutionDataFileName, value);
            }
        }

        public string EvaluationRangeText
        {
            get { return this.evaluationRangeText; }
            private set { this.SetProperty(ref this.evaluationRangeText, value); }
        }

        public bool IsLearningStartEnable
        {
            get { return this.isLearningStartEnable; }
            set { SetProperty(ref this.isLearningStartEnable, value); }
        }

        public bool IsLearningDataAutoSelectCheckVisible { get; private set; }

        private void OnReturn(object parameter)
        {
            if (this.GoBackEvent != null)
            {
                this.GoBackEvent();
            }
        }

        /// <summary>
        /// Each branch rebuilds CvInfo with the same CreateLearningConfig(1, OrgColumnList) call
        /// and then sets the evaluation-data policy for the chosen mode; if no flag is set, the
        /// auto-picking branch runs.
        /// </summary>
        private void OnLearningStart(object parameter)
        {
            if (this.IsFileSelectCheck)
            {
                this.Training.CvInfo = this.Training.Core.DataAnalyzerProject.CreateLearningConfig(1, this.Training.OrgColumnList);
                // File mode stores the chosen path in both path fields and clears every range
                // field, so a range chosen earlier does not leak into a file-based run.
                this.Training.EvalutionDataPath = this.EvalutionDataPath;
                this.Training.UpdateEvalPath = this.EvalutionDataPath;
                this.Training.EvalDataPolisy = SodaCoreWrapper.DataProcPolicyIDs.UseCustomEvalData;
                this.Training.EvaluationRange = 0;
                this.Training.EvaluationRangeColumnname = string.Empty;
                this.Training.EvaluationRangeType = SodaCoreWrapper.TimeUnitType.UNSPECIFIED;
            }
            else if (this.IsItemRangeSelectCheck)
            {
                this.Training.CvInfo = this.Training.Core.DataAnalyzerProject.CreateLearningConfig(1, this.Training.OrgColumnList);
                this.Training.EvalDataPolisy = SodaCoreWrapper.DataProcPolicyIDs.RangePickingEvalData;
            }
            else
            {
                // Auto-picking clears the range fields the same way as file mode but leaves the
                // evaluation paths as they were.
                this.Training.CvInfo = this.Training.Core.DataAnalyzerProject.CreateLearningConfig(1, this.Training.OrgColumnList);
                this.Training.EvalDataPolisy = SodaCoreWrapper.DataProcPolicyIDs.AutoPickingEvalData;
                this.Training.EvaluationRange = 0;
                this.Training.EvaluationRangeColumnname = string.Empty;
                this.Training.EvaluationRangeType = SodaCoreWrapper.TimeUnitType.UNSPECIFIED;
            }
            // Invoked after Training is fully updated, so the receiver sees the final policy and
            // fields.
            if (this.LearningStart != null)
            {
                this.LearningStart(this.Training);
            }
        }
        private void OnSelectChange(object parameter)
        {
            // The command parameter must hold an EvaluationFileSelectType value; a null or other
            // boxed type makes this cast throw.
            var type = (EvaluationFileSelectType)parameter;
            switch (type)
            {
                case EvaluationFileSelectType.File:
                    this.IsFileSelectCheck = true;
                    this.IsItemRangeSelectCheck = false;
                    this.IsLearningDataAutoSelectCheck = false;
                    break;
                case EvaluationFileSelectType.ItemRange:
                    this.IsFileSelectCheck = false;
                    this.IsItemRangeSelectCheck = true;
                    this.IsLearningDataAutoSelectCheck = false;
                    break;
                case EvaluationFileSelectType.LearningData:
                    this.IsFileSelectCheck = false;
                    this.IsItemRangeSelectCheck = false;
                    this.IsLearningDataAutoSelectCheck = true;
                    break;
                // An unknown value leaves the flags unchanged, but the button state is still
                // recomputed and the event still logged.
                default:
                    break;
            }
            this.SetEnableLearningButton();
            // The event name is the prefix plus the enum name, e.g.
            // "EvaluationFileSelectTypeChangeItemRange".
            LogSendManager.TrackEvent("EvaluationFileSelectTypeChange" + type.ToString());
        }

        private void OnEvaluationData(object parameter)
        {
            // A model built from a dataset gets its evaluation file through the dataset overlay,
            // whose completion event goes to the same handler as a normal drop; this branch
            // returns early and so sends no "SetEvaluationData" event.
            if (this.Training.IsCreateFromDataset)
            {
                // データセットから作ったモデルは、評価用ファイルもデータセットと同じ手順で作る
                var datasetViewModel = new DatasetEvaluationFileSelectViewModel(this.Training);
                datasetViewModel.FileCreateCompleteEvent += OnDropEvalutionData;
                // Load runs before the overlay is shown.
                datasetViewModel.Load();
                OverlayOnOverlayViewModel.Instance.ShowOverlay(new DatasetEvaluationFileSelectView(), datasetViewModel);
                return;
            }
            var overlayViewModel = OverlayOnOverlayViewModel.Instance;
            var overlayView = new DataDropInputView();
            // The plain path shows a centered drop-input overlay; its DropFile event delivers the
            // chosen path to OnDropEvalutionData.
            var contentViewModel = new DataDropInputViewModel();
            contentViewModel.Title = "ファイルを選択";
            contentViewModel.DropFile += OnDropEvalutionData;
            contentViewModel.FileType = DataselectSelectFileType.EvaluationData;

            LogSendManager.TrackEvent("SetEvaluationData");

            overlayViewModel.ShowOverlay(
                overlayView,
                contentViewModel,
                VerticalAlignment.Center,
                HorizontalAlignment.Center);
        }
        /// <summary>
        /// ドロップイベント
        /// </summary>
        /// <param name="path"></param>
        /// <param name="isDatasetCreate"></param>
        private void OnDropEvalutionData(string path, bool isDatasetCreate)
        {
            var oldPath = this.EvalutionDataPath;
            var oldFileName = this.EvalutionDataFileName;

            OverlayOnOverlayViewModel overlay = OverlayOnOverlayViewModel.Instance;

            var waitArea = new WaitSpinnerView();
            waitArea.Name += "_EvaluationDataLoading";
            WaitSpinnerViewModel waViewModel = new WaitSpinnerViewModel();
            waViewModel.Title = Resources.IDS_ProjectViewer_Loading;

            // A rejected sample file returns before CloseOverlay, so the input overlay stays open
            // and the previous path is kept.
            if (CheckSampleFileSelect(path))
            {
                return;
            }

            this.EvalutionDataPath = path;
            // An empty path shows the resource placeholder text instead of a file name.
            this.EvalutionDataFileName = !String.IsNullOrEmpty(this.EvalutionDataPath) ? Path.GetFileName(this.EvalutionDataPath) : Resources.IDS_ModelSetting_ExcerptTrainingData;

            //UnifiedOverlayAreaの内容を確認を出す前の時点に戻す
            OverlayOnOverlayViewModel.Instance.CloseOverlay();

            // Recomputed after the path changes, so file mode enables the button as soon as a
            // non-empty path is stored.
            this.SetEnableLearningButton();
        }

        /// <summary>
        /// Checks the flags in priority order (file, range, auto); if none is set,
        /// IsLearningStartEnable keeps its previous value. Public, so other code can ask for a
        /// recompute.
        /// </summary>
        public void SetEnableLearningButton()
        {
            if (IsFileSelectCheck)
            {
                this.IsLearningStartEnable = !string.IsNullOrEmpty(this.EvalutionDataPath);
                return;
            }
            if (IsItemRangeSelectCheck)
            {
                this.IsLearningStartEnable = IsRangeSelectComplete;
                return;
            }
            if (IsLearningDataAutoSelectCheck)
            {
                this.IsLearningStartEnable = true;
                return;
            }
        }

        /// <summary>
        /// Opens the centered range overlay for the prediction target; that view model writes the
        /// chosen range into Training and then calls DecisionEvent.
        /// </summary>
        private void OnRangeSelect(object parameter)
        {
            var overlayViewModel = OverlayOnOverlayViewModel.Instance;
            var overlayView = new EvaluationRangeSelectView();
            var vm = new EvaluationRangeSelectViewModel(this.Training, this.Training.PredictionTargetName);
            vm.DecisionEvent = new Action(this.OnRangeDecision);

            LogSendManager.TrackEvent("RangeSelect");

            overlayViewModel.ShowOverlay(
                                        overlayView,
                                        vm,
                                        VerticalAlignment.Center,
                                        HorizontalAlignment.Center);
        }
        /// <summary>
        /// Builds the display text from the range stored in Training. With DATAORDER the value is
        /// printed as a number; any other type treats it as Unix seconds and converts it to local
        /// time, e.g. 86400 becomes 1970-01-02 00:00 UTC shown in the local zone and in the current
        /// culture's DateTime format.
        /// </summary>
        internal void OnRangeDecision()
        {

            var value = this.Training.EvaluationRange;
            string setDate = String.Empty;
            string formatString = string.Empty;

            if (this.Training.EvaluationRangeType == SodaCoreWrapper.TimeUnitType.DATAORDER)
            {
                setDate = value.ToString();
                formatString = Properties.Resources.IDS_TrainingSetting_ItemRangeText_Format;
            }
            else
            {
                formatString = Properties.Resources.IDS_TrainingSetting_ItemRangeText_DateFormat;
                var date = DateTimeOffset.FromUnixTimeSeconds((long)value).LocalDateTime;
                setDate = date.ToString();
            }
            // The column name is the first format argument and the formatted value is the second,
            // with the format string chosen by the branch above.
            this.EvaluationRangeText = string.Format(formatString, this.Training.EvaluationRangeColumnname, setDate);
            // Marks the range as chosen before the recompute, so range mode enables the start
            // button.
            IsRangeSelectComplete = true;
            this.SetEnableLearningButton();
        }

        private void OnHelpEvaluationData(object parameter)
        {
            LogSendManager.TrackEvent("OnHelpEvaluationData");

            // The help document path is the tutorial doc directory joined with a relative path
            // taken from resources.
            string path = System.IO.Path.Combine(FileUtility.GetTutorialDocPath(false), Resources.IDS_EvaluationFileSelect_HelpevaluationDataPath);
            try
            {
                // Process.Start opens the document with the program associated with it; any
                // exception shows an error overlay instead of leaving the method.
                System.Diagnostics.Process.Start(path);
            }
            catch
            {
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_ErrorMsg_FileOpenFailed", null, Properties.Resources.IDS_ErrorMsg_FileOpenFailed);
            }
        }

        private void OnDrop(object parameter)
        {
            // The parameter is expected to be the dropped string array; any other type reaches
            // GetFirstPath as null through the as-cast.
            string path = FileUtility.GetFirstPath(parameter as string[], this.supportExtension.ToArray());
            if (FileUtility.ExistsFile(path))
            {
                // The same sample-folder check as the overlay path; a rejected file leaves the
                // current path unchanged.
                if (CheckSampleFileSelect(path))
                {
                    return;
                }
                this.EvalutionDataPath = path;
                this.EvalutionDataFileName = !String.IsNullOrEmpty(this.EvalutionDataPath) ? Path.GetFileName(this.EvalutionDataPath) : Resources.IDS_ModelSetting_ExcerptTrainingData;
                // This first recompute uses the mode that was active before the drop; the
                // OnSelectChange call that follows switches to file mode and recomputes again.
                this.SetEnableLearningButton();
                this.OnSelectChange(EvaluationFileSelectType.File);
            }
            // Runs whether or not a file was accepted, so the drop command re-queries its
            // CanExecute each time.
            if (this.DropCmd is SimpleCommand simpleCmd)
            {
                simpleCmd.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Parses a dialog filter of the form "description|pattern|description|pattern" and takes
        /// the patterns at odd indices, keeping each from its first dot on; e.g. "CSV
        /// (*.csv)|*.csv|TSV (*.tsv)|*.tsv" gives ".csv" and ".tsv". A null or empty filter gives
        /// an empty list.
        /// </summary>
        private List<string> GetSupportExtension(string filter)
        {
            var extension = new List<string>();
            if (!string.IsNullOrEmpty(filter))
            {
                char[] splitter = { '|' };
                string[] targets = filter.Split(splitter);

                for (int i = 1; i < targets.Count(); i += 2)
                {
                    // IndexOf finds the first dot in the pattern; a pattern without a dot adds
                    // nothing.
                    var lastIndex = targets[i].IndexOf('.');
                    if (lastIndex >= 0)
                        extension.Add(targets[i].Substring(lastIndex));
                }
            }

            return extension;
        }

        /// <summary>
        /// サンプルデータ_説明付き からのD&Dか確認
        /// </summary>
        /// <param name="filePath"> 追加されるファイル名 </param>
        /// <returns> サンプルデータ_説明付きから追加時 = true </returns>
        private bool CheckSampleFileSelect(string filePath)
        {
            var isResult = false;
            try
            {
                var fileName = FileUtility.GetFileName(filePath);       // ドロップされたファイル名
                // ドロップされたファイルのディレクトリパス
                var directoryPath = FileUtility.GetDirectoryName(filePath);      

                // ドロップされたファイルの親ディレクトリ
                var parentDirectoryPath = Directory.GetParent(directoryPath).FullName;

                // サンプルデータ_説明付き ディレクトリ
                var sampleRootDirectoryPath =
                    Path.Combine(
                        FileUtility.GetDocPath(),        // ドキュメントフォルダ路下のSODA2.0以下のディレクトリ
                        Resources.IDS_DirectoryName_SampleData,
                        UseCaseDirectoryName);

                // サンプルデータ_説明付きディレクトリからD&Dされたら
                if (parentDirectoryPath.Equals(sampleRootDirectoryPath))
                {
                    var tutorials = new Dictionary<string, List<Dictionary<string, string>>>();
                    var items = new List<TutorialItem>();
                    //jsonファイルの読み込み
                    using (StreamReader r = new StreamReader(Path.Combine(FileUtility.GetApplicationDirectory(), Resources.IDS_FileName_Json)))
                    {
                        string json = r.ReadToEnd();
                        // The JSON is an object whose values are arrays of objects mapping strings
                        // to strings.
                        tutorials = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, string>>>>(json);
                    }

                    // Indexer lookups throw on a missing tutorial key or a missing required field
                    // such as ID or Path; the catch then lets the drop proceed.
                    var dates = tutorials[Resources.IDS_Tutorial_Key_Tutorial];
                    var index = 0;
                    foreach (var value in dates)
                    {
                        var item = new TutorialItem();
                        item.ID = value[Resources.IDS_Tutorial_ID];
                        item.Index = index;
                        item.Genre = value[Resources.IDS_Tutorial_Genre];
                        item.Title = value[Resources.IDS_Tutorial_Title];
                        item.Path = value[Resources.IDS_Tutorial_Path];
                        item.Subdir = value[Resources.IDS_Tutorial_Subdir];
                        if (value.ContainsKey(Resources.IDS_Tutorial_IsFirstTime))
                        {
                            // Only the exact text "True" counts; "true" or "1" gives false.
                            item.IsShowRecommend = value[Resources.IDS_Tutorial_IsFirstTime].Equals("True");
                        }
                        if (value.ContainsKey(Resources.IDS_Tutorial_IsDataCombine))
                        {
                            item.IsDataCombine = value[Resources.IDS_Tutorial_IsDataCombine].Equals("True");
                        }

                        // モデル更新チュートリアルの追加
                        if (value.ContainsKey(Resources.IDS_Tutorial_IsModelUpdate))
                        {
                            var isModelUpdate = String.Empty;
                            var oldTrainFileName = String.Empty;
                            var newTrainFileName = String.Empty;
                            var evalFileName = String.Empty;
                            var predFileName = String.Empty;
                            var isRangeEvalValue = String.Empty;

                            // jsonの読み取りに成功したらパラメーターを1つずつセット（なければ初期化）
                            if (value.TryGetValue(Resources.IDS_Tutorial_IsModelUpdate, out isModelUpdate))
                            {
                                item.IsModelUpdate = isModelUpdate.Equals("True");
                            }
                            if (value.TryGetValue(Resources.IDS_Tutorial_OldTrainFile, out oldTrainFileName))
                            {
                                item.OldTrainFileName = oldTrainFileName;
                            }
                            if (value.TryGetValue(Resources.IDS_Tutorial_NewTrainFile, out newTrainFileName))
                            {
                                item.NewTrainFileName = newTrainFileName;
                            }
                            if (value.TryGetValue(Resources.IDS_Tutorial_EvalFile, out evalFileName))
                            {
                                item.EvalFileName = evalFileName;
                            }
                            if (value.TryGetValue(Resources.IDS_Tutorial_PredFile, out predFileName))
                            {
                                item.PredFileName = predFileName;
                            }
                            if (value.TryGetValue(Resources.IDS_Tutorial_IsRangeEval, out isRangeEvalValue))
                            {
                                item.IsRangeEvalValue = isRangeEvalValue.Equals("True");
                            }
                        }

                        //リストに追加
                        items.Add(item);

                        index++;
                    }

                    // チュートリアルサンプルからドロップされた判定
                    var sampleItem = items.FirstOrDefault(
                        item => Path.Combine(FileUtility.GetDocPath(),
                                FileUtility.GetDirectoryName(item.Subdir)).Equals(directoryPath));

                    // dropされたんがモデル更新チュートリアルだったら
                    if (sampleItem != null && sampleItem.IsModelUpdate)
                    {
                        // 期間指定選択チュートリアルのとき
                        if (sampleItem.IsRangeEvalValue)
                        {
                            var message = Resources.IDS_ModelUpdateEvalFileSelectError_RangeSelectTutorial;
                            MsgBoxPresenter.ShowOverlayMessageBox("IDS_ModelUpdateEvalFileSelectError_RangeSelectTutorial", null, message);
                            // Range-evaluation tutorials reject every file from their folder,
                            // because their evaluation uses a range rather than a file.
                            return true;
                        }
                        // 期間指定ではないとき
                        else
                        {
                            // 検証にサンプルデータが選択されていなければ
                            if (!fileName.Equals(sampleItem.EvalFileName))
                            {
                                // The message is formatted with the tutorial's new training file
                                // name.
                                var message = string.Format(Resources.IDS_ModelUpdateEvalFileSelectError_SampleFileSelectError, sampleItem.NewTrainFileName);
                                MsgBoxPresenter.ShowOverlayMessageBox("IDS_ModelUpdateEvalFileSelectError_SampleFileSelectError", null, message);
                                return true; // D&Dをキャンセル
                            }

                            // 正しく検証ファイルが選択されている場合はD&D有効
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Any failure is logged with its message and treated as not a sample file, so the
                // caller goes on to accept the file.
                var message = e.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] EvaluationFileSelectViewModel - CheckSampleFileSelect ErrorMessage = '{0}'", message));
                isResult = false;
            }

            return isResult;
        }
    }
}
