/*
 * Runs the training wizard. Each public constructor sets up one start mode (new file, copy of a
 * model, model update or dataset) and opens its first page. Every page is a fresh view and view
 * model whose events this class wires to the next or previous page. All pages share one draft
 * Training in the training field: it is created when data is loaded, replaced when another file is
 * chosen, and deleted by DiscardTraining if the wizard closes before training completes. Phase
 * tracks the current step and gates OnClose, and CompleteEvent receives the finished Training.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.Views.Overlay;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// 学習ウィザード (新規作成・コピー作成・データセットから作成・モデル更新・データ結合) のビューモデル。
    /// ページ: ファイル選択 → 学習設定 → (時系列設定) → (データ結合) → 評価データ選択 → 学習中 → 完了
    /// </summary>
    public class TrainingWizardViewModel : WizardViewModelBase
    {
        private readonly Project project;
        private readonly List<string> modelNameList;
        /// <summary>
        /// Which of copySource, updateSource and baseDataset is set marks the start mode and
        /// decides where Back on the settings page leads.
        /// </summary>
        private readonly Training copySource;
        private readonly Training updateSource;
        private readonly DataSet baseDataset;
        /// <summary>
        /// Set only by the copy constructor; together with a data-combined source it opens the data
        /// combine page instead of settings.
        /// </summary>
        private readonly bool doAutoTransitionDataCombinePage;
        private UserControl currentView;
        private TrainingWizardPhase phase;
        private Training training;
        /// <summary>
        /// Once true, the draft is never deleted and closing raises CompleteEvent instead.
        /// </summary>
        private bool isCompleted;

        /// <summary>
        /// 新規作成 (学習データファイルを選ぶ)
        /// </summary>
        public TrainingWizardViewModel(Project project, List<string> modelNames, ObservableCollection<ModelListItem> datasetItems)
            : this(project, modelNames)
        {
            ShowFileSelect();
        }

        /// <summary>
        /// コピー作成 (元のモデルの学習データと設定を使う)
        /// </summary>
        public TrainingWizardViewModel(Training currentModel, List<string> modelNames, bool doAutoTransitionDataCombinePage)
            : this(currentModel.Project, modelNames)
        {
            this.copySource = currentModel;
            this.doAutoTransitionDataCombinePage = doAutoTransitionDataCombinePage;
            StartCopy();
        }

        /// <summary>
        /// モデル更新 (追加の学習データを選ぶ)
        /// </summary>
        public TrainingWizardViewModel(Project project, Training updateSourceTraining, List<string> modelNames)
            : this(project, modelNames)
        {
            this.updateSource = updateSourceTraining;
            ShowModelUpdateFileSelect();
        }

        /// <summary>
        /// データセットから作成
        /// </summary>
        public TrainingWizardViewModel(Project project, DataSet ds, List<string> modelNames)
            : this(project, modelNames)
        {
            this.baseDataset = ds;
            // The dataset's output file inside its folder is the training data. The model name
            // comes from the dataset name, or from that path when the name is null.
            string path = Path.Combine(ds.DatasetPath, Resources.IDS_Dataset_OutputFileName);
            // On failure CreateTraining has already shown an error, so no page is opened.
            if (CreateTraining(path, FileUtility.GetFileNameWithoutExtension(ds.Name ?? path)))
            {
                training.ReadDatasetSettingData(ds);
                ShowSetting(false);
            }
        }

        private TrainingWizardViewModel(Project project, List<string> modelNames)
        {
            this.project = project;
            // A null list becomes empty so MakeUniqueName can always query it.
            this.modelNameList = modelNames ?? new List<string>();
            CloseCmd = new SimpleCommand(OnClose);
        }

        /// <summary>学習が完了したときのイベント</summary>
        public event Action<Training> CompleteEvent;

        /// <summary>表示中のページ</summary>
        public UserControl CurrentView
        {
            get => currentView;
            private set => SetProperty(ref currentView, value);
        }

        /// <summary>現在のフェーズ</summary>
        public TrainingWizardPhase Phase
        {
            get => phase;
            private set => SetProperty(ref phase, value);
        }

        /// <summary>作成中の学習</summary>
        public Training Training => training;

        public ICommand CloseCmd { get; private set; }

        private void ShowPage(UserControl view, object vm, TrainingWizardPhase pagePhase)
        {
            // Pages based on TrainingWizardPageViewModelBase get their close event routed to
            // OnClose, so their close buttons follow the same discard and phase rules.
            view.DataContext = vm;
            if (vm is TrainingWizardPageViewModelBase page)
            {
                page.CloseEvent += () => OnClose(null);
            }
            Phase = pagePhase;
            CurrentView = view;
            InAppHelpPresenter.ShowInAppHelp(this, false);
        }

        #region ページ遷移

        private void ShowFileSelect()
        {
            var vm = new TrainingFileSelectViewModel();
            vm.GoNextEvent += path =>
            {
                // Going back to file select and picking again deletes the earlier draft before the
                // new one is made.
                DiscardTraining();
                if (CreateTraining(path, FileUtility.GetFileNameWithoutExtension(path)))
                {
                    ShowSetting(false);
                }
            };
            ShowPage(new TrainingFileSelectView(), vm, TrainingWizardPhase.InputFile);
        }

        private void ShowModelUpdateFileSelect()
        {
            var vm = new ModelUpdateTrainingFileSelectViewModel(updateSource);
            // Back from this first page closes the wizard.
            vm.GoBackEvent += () => OnClose(null);
            vm.GoNextEvent += (path, oldTraining, useOldData) =>
            {
                DiscardTraining();
                if (CreateModelUpdateTraining(path, oldTraining, useOldData))
                {
                    ShowSetting(true);
                }
            };
            ShowPage(new ModelUpdateTrainingFileSelectView(), vm, TrainingWizardPhase.InputFile);
        }

        private void StartCopy()
        {
            // Uses the data-combine source file when the model used combining. Otherwise it uses
            // the original training data path, falling back to TrainingDataPath when that is
            // empty.
            string path = copySource.IsUseDataCombine ? copySource.DataCombineSourceFilePath
                : string.IsNullOrEmpty(copySource.OriginalTrainingDataPath) ? copySource.TrainingDataPath : copySource.OriginalTrainingDataPath;
            if (copySource.IsCreateFromDataset && copySource.BaseDataset != null)
            {
                // For models made from a dataset, only the file name is kept and looked up in the
                // dataset's folder.
                path = Path.Combine(copySource.BaseDataset.DatasetPath, FileUtility.GetFileName(path));
            }
            if (!CreateTraining(path, copySource.Name))
            {
                return;
            }
            if (copySource.IsCreateFromDataset && copySource.BaseDataset != null)
            {
                training.ReadDatasetSettingData(copySource.BaseDataset);
            }
            training.PredictionType = copySource.PredictionType;
            training.PredictionTargetValue = copySource.PredictionTargetValue;
            training.TimelineTargetName = copySource.TimelineTargetName;
            // Column flags and types are copied by name; columns absent from the source keep what
            // LoadTrainingData set.
            foreach (var td in training.TrainingDatas)
            {
                var src = copySource.TrainingDatas.FirstOrDefault(s => s.Name == td.Name);
                if (src != null)
                {
                    td.IsUsed = src.IsUsed;
                    td.DataType = src.DataType;
                }
            }
            // The target is copied only if the new data still has that column; otherwise it keeps
            // its default.
            if (training.TrainingDatas.Any(td => td.Name == copySource.PredictionTargetName))
            {
                training.PredictionTargetName = copySource.PredictionTargetName;
            }
            // Evaluation settings are carried over here, and the evaluation page later preselects
            // from copySource again.
            TrainingCopyEvaluation.Carry(copySource, training);
            if (doAutoTransitionDataCombinePage && copySource.IsUseDataCombine)
            {
                ShowDataCombine();
            }
            else
            {
                ShowSetting(false);
            }
        }

        private void ShowSetting(bool isModelUpdate)
        {
            var vm = new TrainingSettingViewModel(training, modelNameList, isModelUpdate);
            vm.GoBackEvent += () =>
            {
                // Back leads to the update file page in update mode and to the file page for a new
                // model. Copy and dataset starts close the wizard instead, since settings is their
                // first page.
                if (updateSource != null)
                {
                    ShowModelUpdateFileSelect();
                }
                else if (copySource == null && baseDataset == null)
                {
                    ShowFileSelect();
                }
                else
                {
                    OnClose(null);
                }
            };
            vm.DataCombineEvent += ShowDataCombine;
            vm.GoNextEvent += tm =>
            {
                // Only time-series predictions get the extra timeline page before evaluation.
                if (tm.PredictionType == PredictionType.TimelinePrediction)
                {
                    ShowTimelineSetting();
                }
                else
                {
                    ShowEvaluationFileSelect();
                }
            };
            ShowPage(new TrainingSettingView(), vm, TrainingWizardPhase.Setting);
        }

        private void ShowTimelineSetting()
        {
            var vm = new TrainingTimelineSettingViewModel(training);
            // IsModelUpdateModel is set only by CreateModelUpdateTraining, so going back keeps
            // update mode on the settings page.
            vm.GoBackEvent += () => ShowSetting(training.IsModelUpdateModel);
            vm.GoNextEvent += ShowEvaluationFileSelect;
            ShowPage(new TrainingTimelineSettingView(), vm, TrainingWizardPhase.Setting);
        }

        private void ShowDataCombine()
        {
            var vm = new TrainingDataConbiningViewModel(training, copySource);
            // Both directions return to settings with model update off.
            vm.GoBackEvent += () => ShowSetting(false);
            vm.GoNextEvent += () => ShowSetting(false);
            ShowPage(new TrainingDataConbiningView(), vm, TrainingWizardPhase.DataCombine);
        }

        private void ShowEvaluationFileSelect()
        {
            var vm = new EvaluationFileSelectViewModel(training);
            if (copySource != null)
            {
                TrainingCopyEvaluation.Preselect(vm, copySource);
            }
            vm.GoBackEvent = () => ShowSetting(training.IsModelUpdateModel);
            // Starting training moves to the progress page.
            vm.LearningStart = p => ShowProgress();
            ShowPage(new EvaluationFileSelectView(), vm, TrainingWizardPhase.Setting);
        }

        private void ShowProgress()
        {
            var vm = new TrainingProgressViewModel(training);
            vm.Result = (state, param) =>
            {
                if (state == MsgResultState.OK)
                {
                    ShowComplete();
                }
                else if (state == MsgResultState.Cancel)
                {
                    // Phase leaves Training first, because OnClose returns without closing while
                    // the phase is Training.
                    Phase = TrainingWizardPhase.Setting;
                    OnClose(null);
                }
                else
                {
                    // Any result other than OK or Cancel is treated as an error, with its details
                    // in param.
                    ShowError(param);
                }
            };
            ShowPage(new TrainingProgressView(), vm, TrainingWizardPhase.Training);
        }

        private void ShowComplete()
        {
            // Set first so that any later close keeps the trained model instead of deleting it.
            isCompleted = true;
            // 保存した評価値を読み込む (モデル一覧と同じ値を表示する)
            training.LoadCoreObject();
            var vm = new TrainingCompleteViewModel(training);
            vm.CloseEvent += () =>
            {
                OverlayViewModel.Instance.CloseOverlay();
                CompleteEvent?.Invoke(training);
            };
            Phase = TrainingWizardPhase.Complete;
            // Shown without ShowPage, so closing goes only through the complete page's CloseEvent,
            // which closes the overlay and raises CompleteEvent.
            var view = new TrainingCompleteView() { DataContext = vm };
            CurrentView = view;
        }

        private void ShowError(object param)
        {
            // 学習は終わったので、閉じられるようにする
            if (Phase == TrainingWizardPhase.Training)
            {
                Phase = TrainingWizardPhase.Setting;
            }
            // param is read as an object array whose first item is the failure. Anything else
            // yields null and the generic message.
            var info = (param as object[])?.FirstOrDefault();
            string msgID, manualLink, manualText;
            // Core exceptions get a message looked up from their error code; other failures get
            // the generic create-failed text.
            string message = info is SodaCoreWrapper.SodaCoreException ex
                ? SodaCoreWrapperUtility.GetSodaRetErrorMsgOnTrain(ex.ErrorCode, out msgID, out manualLink, out manualText, null)
                : Resources.IDS_NewModel_CreateFailed;
            // Any button closes the wizard, which deletes the draft unless training completed.
            MsgBoxPresenter.ShowMessageBox("IDS_NewModel_CreateFailed", null, message, (result, p) => OnClose(null));
        }

        #endregion

        #region 学習の作成

        private string MakeUniqueName(string baseName)
        {
            // An empty base uses the default model name. With 'Sales' and 'Sales (2)' taken, base
            // 'Sales' gives 'Sales (3)'.
            string name = string.IsNullOrEmpty(baseName) ? Resources.IDS_ProjectTop_ModelName : baseName;
            string candidate = name;
            for (int i = 2; modelNameList.Contains(candidate); i++)
            {
                candidate = $"{name} ({i})";
            }
            return candidate;
        }

        private bool CreateTraining(string path, string baseName)
        {
            try
            {
                var tm = new Training(project);
                tm.Create(project, MakeUniqueName(baseName), string.Empty, path);
                // Assigned before loading the data, so if LoadTrainingData throws, the close after
                // the error message still deletes the created draft.
                training = tm;
                tm.LoadTrainingData(path);
                return true;
            }
            catch (Exception e)
            {
                Logger.Error($"[Error] TrainingWizardViewModel CreateTraining ErrorMessage = '{e.Message}'");
                ShowError(new object[] { e });
                return false;
            }
        }

        private bool CreateModelUpdateTraining(string path, Training oldTraining, bool useOldData)
        {
            try
            {
                // The old model's core object is loaded before the new draft refers to it.
                oldTraining.LoadCoreObject();
                var tm = new Training(project);
                // Update flags are set before Create, and the old model's name and description
                // carry over to the new one.
                tm.IsModelUpdateModel = true;
                tm.IsUseOldLearningData = useOldData;
                tm.ModelUpdateOldTraining = oldTraining;
                tm.UpdateSourceModelName = oldTraining.Name;
                tm.Create(project, MakeUniqueName(oldTraining.Name), oldTraining.Description, path);
                training = tm;
                // When the new data lacks the target, a message is shown and false returned. The
                // draft stays in training and is deleted on the next file choice or on close.
                if (!tm.LoadTrainingDataForModelUpdate(path))
                {
                    MsgBoxPresenter.ShowMessageBox("IDS_ModelUpdate_Error_NoTargetInNewData", null, Resources.IDS_ModelUpdate_Error_NoTargetInNewData, null);
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.Error($"[Error] TrainingWizardViewModel CreateModelUpdateTraining ErrorMessage = '{e.Message}'");
                ShowError(new object[] { e });
                return false;
            }
        }

        /// <summary>学習前に閉じたら、作りかけの学習フォルダを消す</summary>
        private void DiscardTraining()
        {
            // Does nothing after completion, so a finished model is never deleted. Clearing
            // training makes a second call do nothing.
            if (training != null && !isCompleted)
            {
                training.Delete();
                training = null;
            }
        }

        #endregion

        private void OnClose(object parameter)
        {
            // After completion, closing only hands the finished training to CompleteEvent.
            if (isCompleted)
            {
                OverlayViewModel.Instance.CloseOverlay();
                CompleteEvent?.Invoke(training);
                return;
            }
            // Closing is ignored while training runs; ShowProgress and ShowError move the phase
            // off Training before they close.
            if (Phase == TrainingWizardPhase.Training)
            {
                return;
            }
            DiscardTraining();
            TrainingSettingManager.ClearSettings();
            OverlayViewModel.Instance.CloseOverlay();
        }
    }
}
