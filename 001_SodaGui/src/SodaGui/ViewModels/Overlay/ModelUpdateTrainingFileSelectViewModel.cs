/*
 * Backs the wizard page where the user picks the extra training data file (CSV or TSV) for
 * updating an existing model, either through a file dialog or by dropping files. Both routes pass
 * the path through CheckSampleFileSelect, which reads the tutorial JSON and refuses a file taken
 * from a bundled model-update sample folder unless it is that sample's new-training file. An
 * accepted path sets LearningDataPath, LearningDataFileName and IsLearningDataSelect together.
 * OnSelectChange keeps the two data-mode flags opposite, like a radio pair. Next raises
 * GoNextEvent with the path, the source Training and the combine flag, and Back raises
 * GoBackEvent.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.Views.Overlay;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// モデル更新_学習ファイル選択画面
    /// </summary>
    class ModelUpdateTrainingFileSelectViewModel : TrainingWizardPageViewModelBase
    {
        /// <summary>
        /// Sub-folder of the sample data folder. CheckSampleFileSelect inspects a file only when
        /// its folder sits directly inside this one.
        /// </summary>
        private const string UseCaseDirectoryName = "use_case";

        /// <summary>
        /// Dialog filter string from resources. It also feeds supportExtension, so the dialog and
        /// drag-and-drop accept the same file types.
        /// </summary>
        private string filter;
        /// <summary>
        /// Extensions such as ".csv" parsed from the filter, used to pick an acceptable path from
        /// dropped files.
        /// </summary>
        private List<string> supportExtension;

        /// <summary>
        /// 以下2つのチェックボックスを1つのみONにできるように制御するためのコマンド
        /// </summary>
        public ICommand SelectChangedCmd { get; private set; }
        /// <summary>
        /// Opens the model update manual document, or shows an overlay error if it cannot be
        /// opened.
        /// </summary>
        public ICommand HelpModelUpdateCmd { get; private set; }

        /// <summary>
        /// ドロップ可否
        /// </summary>
        public bool CanDrop
        {
            get { return canDrop; }
            // Set to false while the file dialog is open, and set back to true in
            // OnLearningFileSelect's finally block.
            set { this.SetProperty(ref this.canDrop, value); }
        }
        private bool canDrop;

        /// <summary>
        /// 更新する学習モデル(グラフ)より作成したTraining
        /// </summary>
        public Training UpdateSourceTraining { get; private set; }

        /// <summary>
        /// 「追加データのみを学習に適用する」のチェック状態
        /// </summary>
        public bool IsCheckNewLearningDataOnly
        {
            get { return this.isCheckNewLearningDataOnly; }
            set { SetProperty(ref this.isCheckNewLearningDataOnly, value); }
        }
        private bool isCheckNewLearningDataOnly;

        /// <summary>
        /// 「オリジナル学習データと追加学習データを合わせて学習する」のチェック状態
        /// </summary>
        public bool IsCheckUseOldLearnDataData
        {
            get { return this.isCheckUseOldLearnDataData; }
            set { SetProperty(ref this.isCheckUseOldLearnDataData, value); }
        }
        private bool isCheckUseOldLearnDataData;

        /// <summary>
        /// 学習データファイルパス
        /// </summary>
        public string LearningDataPath
        {
            get { return this.learningDataPath; }
            private set { SetProperty(ref this.learningDataPath, value); }
        }
        private string learningDataPath;

        /// <summary>
        /// 学習データファイル名
        /// </summary>
        public string LearningDataFileName
        {
            get { return this.learningDataFileName; }
            private set { SetProperty(ref this.learningDataFileName, value); }
        }
        private string learningDataFileName;

        /// <summary>
        /// 学習データファイル選択コマンド
        /// </summary>
        public ICommand LearningFileSelectCmd { get; private set; }

        /// <summary>
        /// Back ボタンコマンド
        /// </summary>
        public ICommand BackCmd { get; private set; }

        /// <summary>
        /// Backボタン押下時のアクションイベント
        /// </summary>
        public event Action GoBackEvent;

        /// <summary>
        /// Next ボタンコマンド
        /// </summary>
        public ICommand NextCmd { get; private set; }

        /// <summary>
        /// ドロップ
        /// </summary>
        public ICommand DropCmd { get; private set; }

        /// <summary>
        /// 学習データが入力された状態か。
        /// </summary>
        public bool IsLearningDataSelect
        {
            get { return this.isLearningDataSelect; }
            private set { SetProperty(ref this.isLearningDataSelect, value); }
        }
        private bool isLearningDataSelect;

        /// <summary>
        /// Nextボタン押下時のアクションイベント
        /// </summary>
        public event Action<string, Training, bool> GoNextEvent;

        /// <summary>
        /// Nextボタン押下時のアクションイベント
        /// </summary>
        /// <param name="parameter"></param>
        private void OnNext(object parameter)
        {
            // Only the combine flag is passed on; because OnSelectChange always sets the two flags
            // opposite, the new-data-only choice is implied by it being false.
            GoNextEvent(LearningDataPath, UpdateSourceTraining, IsCheckUseOldLearnDataData);
        }

        /// <summary>
        /// Backボタン押下時のアクションイベント
        /// </summary>
        /// <param name="parameter"></param>
        private void OnBack(object parameter)
        {
            GoBackEvent();
        }

        /// <summary>
        /// オーバーレイを表示する
        /// </summary>
        public void Loaded()
        {
            var view = new ModelUpdateHelpPopupView();
            var viewModel = new ModelUpdateHelpPopupViewModel();

            // The help popup is shown on the overlay-on-overlay layer, so it sits above this
            // wizard page rather than replacing it.
            OverlayOnOverlayViewModel.Instance.ShowOverlay(
                overlayView: view, // 画面
                overlayViewModel: viewModel, // ビューモデル
                vAlignment: VerticalAlignment.Center, // 垂直方向位置
                hAlignment: HorizontalAlignment.Center, // 水平方向位置
                overlayMargin: null,
                overlayVisibility: Visibility.Visible // 透過
                );
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="updateSourceTraining">更新する学習モデルより作成したTraining</param>
        public ModelUpdateTrainingFileSelectViewModel(
            Training updateSourceTraining) : base(TrainingWizardPhase.InputFile)
        {

            this.filter = Resources.IDS_ProjectTop_CSVTSVFilter;
            // Parsed from the same resource as filter, so dialog and drop agree on supported
            // types.
            this.supportExtension = this.GetSupportExtension(Resources.IDS_ProjectTop_CSVTSVFilter);

            this.SelectChangedCmd = new SimpleCommand(this.OnSelectChange);
            this.HelpModelUpdateCmd = new SimpleCommand(this.OnHelpModelUpdate);
            this.DropCmd = new SimpleCommand(this.OnDrop);

            // The page starts in "new data only" mode; the combine option must be chosen
            // explicitly.
            this.IsCheckNewLearningDataOnly = true;
            this.IsCheckUseOldLearnDataData = false;
            this.LearningFileSelectCmd = new SimpleCommand(this.OnLearningFileSelect);
            this.BackCmd = new SimpleCommand(this.OnBack);
            this.NextCmd = new SimpleCommand(this.OnNext);
            this.UpdateSourceTraining = updateSourceTraining;

            // Drop is enabled from the start; only the open dialog disables it.
            this.CanDrop = true;
        }

        /// <summary>
        /// 拡張子リストを取得する
        /// </summary>
        /// <param name="filter">OpenFileDialog filterプロパティ 例："csvファイル |*.csv|tsvファイル |*.tsv"</param>
        /// <returns>".csv",".tsv"</returns>
        private List<string> GetSupportExtension(string filter)
        {
            // Null or empty filter yields an empty list, so no dropped file would match.
            List<string> extensions = new List<string>();
            if (!string.IsNullOrEmpty(filter))
            {
                char[] splitStr = { '|' };
                string[] s = filter.Split(splitStr);

                // Filter parts alternate description and pattern. For "csvファイル |*.csv|tsvファイル
                // |*.tsv", the split gives 4 parts, odd indices 1 and 3 are "*.csv" and "*.tsv",
                // and taking from the first dot yields ".csv" and ".tsv".
                for (int i = 1; i < s.Count(); i += 2)
                {
                    int index = s[i].IndexOf('.');
                    // A pattern without a dot adds nothing.
                    if (index >= 0)
                    {
                        extensions.Add(s[i].Substring(index));
                    }
                }
            }
            return extensions;
        }

        private void OnSelectChange(object parameter)
        {
            // The command parameter must be a boxed UpdateTrainingFileSelectType; any other object
            // makes this cast throw.
            UpdateTrainingFileSelectType type = (UpdateTrainingFileSelectType)parameter;

            switch (type)
            {
                //追加データのみを学習に適用する
                case UpdateTrainingFileSelectType.NewLearningDataOnly:
                    IsCheckNewLearningDataOnly = true;
                    IsCheckUseOldLearnDataData = false;
                    break;
                //オリジナル学習データと追加学習データを合わせて学習する
                case UpdateTrainingFileSelectType.UseOldLearnDataData:
                    IsCheckNewLearningDataOnly = false;
                    IsCheckUseOldLearnDataData = true;
                    break;
            }
            // The type is logged even for a value matching neither case, which leaves both flags
            // as they were.
            LogSendManager.TrackEvent("FileSelectTypeChange" + type.ToString());
        }

        /// <summary>
        /// 学習データファイルを取得する
        /// </summary>
        /// <param name="parameter"></param>
        private void OnLearningFileSelect(object parameter)
        {
            LogSendManager.TrackEvent("LearningDataBrowse");

            try
            {
                // Blocks drops while the modal dialog is open; the finally block restores it on
                // every exit, including cancel and rejection.
                this.CanDrop = false;
                var dialog = new OpenFileDialog();
                dialog.Filter = this.filter;
                dialog.FilterIndex = 1;
                // Cancel or close returns false or null, both ending here with the previous
                // selection unchanged.
                if (!(dialog.ShowDialog() == true))
                {
                    return;
                }

                // A rejected sample file has already shown its error; the earlier selection is
                // kept.
                if (this.CheckSampleFileSelect(dialog.FileName))
                {
                    return;
                }

                this.LearningDataPath = dialog.FileName;
                // The fallback resource text is used only when the dialog returns an empty file
                // name.
                this.LearningDataFileName = !string.IsNullOrEmpty(this.LearningDataPath) ? Path.GetFileName(this.LearningDataPath) : Resources.IDS_ModelSetting_ExcerptTrainingData;
                this.IsLearningDataSelect = true;
            }
            finally
            {
                this.CanDrop = true;
            }
        }

        /// <summary>
        /// ドロップイベント
        /// </summary>
        /// <param name="parameter"></param>
        private void OnDrop(object parameter)
        {
            // A non-string-array parameter becomes null here. A null or empty result ends the drop
            // without changing the selection.
            var dropFilePath = FileUtility.GetFirstPath(parameter as string[], this.supportExtension.ToArray());
            if (string.IsNullOrEmpty(dropFilePath))
            {
                return;
            }

            // Same sample-file guard as the dialog route, so both routes enforce one rule.
            if (this.CheckSampleFileSelect(dropFilePath))
            {
                return;
            }

            this.LearningDataPath = dropFilePath;
            // Same three-step update as the dialog route; keep them in step when changing either.
            this.LearningDataFileName = !string.IsNullOrEmpty(this.LearningDataPath) ? Path.GetFileName(this.LearningDataPath) : Resources.IDS_ModelSetting_ExcerptTrainingData;
            this.IsLearningDataSelect = true;
        }

        private void OnHelpModelUpdate(object parameter)
        {
            LogSendManager.TrackEvent("OnHelpModelUpdate");
            // The manual lives under the tutorial documents folder; the file name comes from
            // resources.
            var filePath = System.IO.Path.Combine(
                FileUtility.GetTutorialDocPath(false),
                Resources.IDS_ModelUpdate_ManualPath);

            try
            {
                // Opens the document with its associated application; any failure is caught and
                // reported instead of propagating.
                System.Diagnostics.Process.Start(filePath);
            }
            catch
            {
                MsgBoxPresenter.ShowOverlayMessageBox(
                    "IDS_ErrorMsg_FileOpenFailed",
                    null,
                    Resources.IDS_ErrorMsg_FileOpenFailed,
                    null,
                    MsgButtonStyle.OK,
                    HorizontalAlignment.Center,
                    MsgBoxTextColor.Black,
                    null,
                    null,
                    true,
                    true,
                    false,
                    null);
                return;
            }
        }

        /// <summary>
        /// サンプルファイルの誤指定チェック
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool CheckSampleFileSelect(string filePath)
        {
            // Stays false on every path except the rejection below, so callers accept the file
            // whenever no rejection is raised, including after an exception.
            bool result = false;

            try
            {
                //選択したファイルがどこにあるかを判断する 
                //選択したファイルが誤った場所を選択してる場合はエラー
                var fileName = FileUtility.GetFileName(filePath);
                var directoryPath = FileUtility.GetDirectoryName(filePath);

                // A path at a drive root has no parent, so the null result throws here and the
                // catch accepts the file.
                var doc = Directory.GetParent(directoryPath).FullName;

                var selectDirectoryPath1 = Path.Combine(
                    FileUtility.GetDocPath(),
                    Resources.IDS_DirectoryName_SampleData,
                    UseCaseDirectoryName);

                // Plain string equality, so the doc path must match exactly, including case and
                // separators, for the check to run.
                if (doc.Equals(selectDirectoryPath1))
                {
                    //使用例jsonを読み込む
                    var tutorialObject = new Dictionary<string, List<Dictionary<string, string>>>();
                    // The tutorial JSON is read from the application directory; a missing or
                    // unreadable file throws and falls into the catch.
                    using (StreamReader sr
                        = new StreamReader(Path.Combine(
                            FileUtility.GetApplicationDirectory(),
                            Resources.IDS_FileName_Json)))
                    {
                        tutorialObject = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, string>>>>(sr.ReadToEnd());
                    }

                    List<TutorialItem> tutorialList = new List<TutorialItem>();

                    // Required keys (the tutorial list, ID, Genre, Title, Path, Subdir) throw
                    // KeyNotFoundException when absent, which also ends in the catch.
                    var jsonList = tutorialObject[Resources.IDS_Tutorial_Key_Tutorial];
                    int index = 0;
                    foreach (Dictionary<string, string> json in jsonList)
                    {
                        TutorialItem tutorial = new TutorialItem();
                        tutorial.ID = json[Resources.IDS_Tutorial_ID];
                        tutorial.Index = index;
                        tutorial.Genre = json[Resources.IDS_Tutorial_Genre];
                        tutorial.Title = json[Resources.IDS_Tutorial_Title];
                        tutorial.Path = json[Resources.IDS_Tutorial_Path];
                        tutorial.Subdir = json[Resources.IDS_Tutorial_Subdir];
                        if (json.ContainsKey(Resources.IDS_Tutorial_IsFirstTime))
                        {
                            // Optional flags are true only for the exact text "True"; any other
                            // value, or a missing key, leaves the default.
                            tutorial.IsShowRecommend = json[Resources.IDS_Tutorial_IsFirstTime].Equals("True");
                        }
                        if (json.ContainsKey(Resources.IDS_Tutorial_IsDataCombine))
                        {
                            tutorial.IsDataCombine = json[Resources.IDS_Tutorial_IsDataCombine].Equals("True");
                        }
                        if (json.ContainsKey(Resources.IDS_Tutorial_IsModelUpdate))
                        {
                            // The model-update key is known to exist, but the four file-name keys
                            // may be missing, in which case TryGetValue sets them to null.
                            json.TryGetValue(Resources.IDS_Tutorial_IsModelUpdate, out var isModelUpdate);
                            json.TryGetValue(Resources.IDS_Tutorial_OldTrainFile, out var oldTrain);
                            json.TryGetValue(Resources.IDS_Tutorial_NewTrainFile, out var newTrain);
                            json.TryGetValue(Resources.IDS_Tutorial_EvalFile, out var eval);
                            json.TryGetValue(Resources.IDS_Tutorial_PredFile, out var pred);
                            tutorial.IsModelUpdate = isModelUpdate.Equals("True");
                            tutorial.OldTrainFileName = oldTrain;
                            tutorial.NewTrainFileName = newTrain;
                            tutorial.EvalFileName = eval;
                            tutorial.PredFileName = pred;
                        }

                        tutorialList.Add(tutorial);
                        index++;
                    }


                    // The first tutorial whose Subdir folder, placed under the documents path,
                    // equals the selected file's folder is taken; no match means the file is
                    // accepted.
                    var selectTutorialItem = tutorialList.FirstOrDefault(item => Path.Combine(FileUtility.GetDocPath(), FileUtility.GetDirectoryName(item.Subdir)).Equals(directoryPath));

                    if (selectTutorialItem != null)
                    {
                        var errorFlag = false;
                        // Only model-update tutorials are restricted; a file from any other sample
                        // folder passes.
                        if (selectTutorialItem.IsModelUpdate)
                        {
                            //NewTrainFile を選択してない場合
                            if (!fileName.Equals(selectTutorialItem.NewTrainFileName))
                            {
                                errorFlag = true;
                            }
                        }

                        if (errorFlag)
                        {
                            // The message names the file the user should have picked, taken from
                            // the tutorial entry.
                            var errorMsg = string.Format(Resources.IDS_ModelUpdateError_SampleFileSelectError, selectTutorialItem.NewTrainFileName);
                            MsgBoxPresenter.ShowOverlayMessageBox(
                                    "IDS_ModelUpdateError_SampleFileSelectError",
                                    null,
                                    errorMsg,
                                    null,
                                    MsgButtonStyle.OK,
                                    HorizontalAlignment.Center,
                                    MsgBoxTextColor.Black,
                                    null,
                                    null,
                                    true,
                                    true);
                            // True tells both selection routes to stop without storing the path.
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while checking is logged and treated as "not a misused sample", so
                // the file is accepted.
                string errorMessage = ex.Message ?? string.Empty;
                Logger.Error(
                    string.Format("[Error] TrainingProgressViewModelOldDesign - RunTraining ErrorMessage = '{0}'",
                        errorMessage));

                result = false;
            }

            return result;
        }
    }
}
