/*
 * Setting page of the training wizard, for a Training whose data is already loaded. It edits the
 * model name, prediction target, prediction type, and each column's use and type. Choosing a
 * target forces that column on and, except when updating an existing model, infers the prediction
 * type. ApplyToTraining validates the settings and writes them back to the Training; OnNext calls
 * it before moving on. Settings import and export go through the base class's
 * RegisterCurrentSettings and ApplyImportedSettings overrides.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// 学習ウィザードの学習設定ページ (予測対象、予測の種類、使う列と型) のビューモデル
    /// </summary>
    internal class TrainingSettingViewModel : TrainingSettingImportExportBase
    {
        /// <summary>データの先頭を表示する行数</summary>
        public static int DisplayRawCount = 100;

        private string predictionTargetName;
        private PredictionType predictionType;
        private bool isDetailSetting;
        private string modelName;
        private readonly List<string> modelNameList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="tm">学習データを読み込んだ学習</param>
        /// <param name="modelNames">既存のモデル名</param>
        /// <param name="isModelUpdate">モデル更新か</param>
        public TrainingSettingViewModel(Training tm, List<string> modelNames, bool isModelUpdate) : base(TrainingWizardPhase.Setting)
        {
            Training = tm;
            IsModelUpdate = isModelUpdate;
            modelNameList = modelNames ?? new List<string>();
            // A null column list gives an empty collection, so the target candidates and rows are
            // empty rather than failing.
            TrainingDataItems = new ObservableCollection<TrainingData>(tm.TrainingDatas ?? new List<TrainingData>());
            TargetCandidates = TrainingDataItems.Select(td => td.Name).ToList();
            // Unset is left out of the choices, so the user cannot pick it.
            PredictionTypes = Enum.GetValues(typeof(PredictionType)).Cast<PredictionType>().Where(t => t != PredictionType.Unset).ToList();
            DataTypes = Enum.GetValues(typeof(TrainingDataType)).Cast<TrainingDataType>().ToList();
            // The backing fields are set directly, bypassing the PredictionTargetName setter.
            // Opening the page therefore neither forces the target column on nor re-infers the
            // prediction type.
            modelName = tm.Name;
            predictionTargetName = tm.PredictionTargetName;
            predictionType = tm.PredictionType;

            NextCmd = new SimpleCommand(OnNext);
            BackCmd = new SimpleCommand(p => GoBackEvent?.Invoke());
            DetailSettingCmd = new SimpleCommand(p => IsDetailSetting = !IsDetailSetting);
            // Data combining is not offered when updating an existing model.
            DataCombineCmd = new SimpleCommand(p => DataCombineEvent?.Invoke(), p => !IsModelUpdate);
            CloseCmd = new SimpleCommand(p => CallCloseEvent());
        }

        public Training Training { get; private set; }

        /// <summary>モデル更新か (予測対象と予測の種類は元のモデルのまま)</summary>
        public bool IsModelUpdate { get; private set; }

        /// <summary>列の一覧 (使う、型)</summary>
        public ObservableCollection<TrainingData> TrainingDataItems { get; private set; }

        /// <summary>表に出す列 (型の選択肢は TrainingDataItem が列の値に合う型だけにする)</summary>
        public List<TrainingDataItem> TrainingDataRows => TrainingDataItems.Select((td, i) => new TrainingDataItem(td, i)).ToList();

        public List<string> TargetCandidates { get; private set; }
        public List<PredictionType> PredictionTypes { get; private set; }
        public List<TrainingDataType> DataTypes { get; private set; }

        /// <summary>詳細設定を表示しているか</summary>
        public bool IsDetailSetting
        {
            get => isDetailSetting;
            set => SetProperty(ref isDetailSetting, value);
        }

        public string ModelName
        {
            get => modelName;
            set => SetProperty(ref modelName, value);
        }

        /// <summary>予測対象の列名</summary>
        public string PredictionTargetName
        {
            get => predictionTargetName;
            set
            {
                SetProperty(ref predictionTargetName, value);
                // The target is looked up by exact name. An unknown name changes only the stored
                // name.
                var target = TrainingDataItems.FirstOrDefault(td => td.Name == value);
                if (target != null)
                {
                    target.IsUsed = true;
                    if (!IsModelUpdate)
                    {
                        // A Number column gives numerical prediction. A non-number column with
                        // exactly 2 distinct values gives binary classification; any other count,
                        // including 1, gives multi-class. During a model update this is skipped,
                        // so the original type stays.
                        PredictionType = target.DataType == TrainingDataType.Number ? PredictionType.NumericalPrediction
                            : target.UniqueCount == 2 ? PredictionType.BinaryClassification : PredictionType.MultiClassification;
                    }
                }
            }
        }

        /// <summary>予測の種類</summary>
        public PredictionType PredictionType
        {
            get => predictionType;
            set => SetProperty(ref predictionType, value);
        }

        public ICommand NextCmd { get; private set; }
        public ICommand BackCmd { get; private set; }
        public ICommand DetailSettingCmd { get; private set; }
        public ICommand DataCombineCmd { get; private set; }

        /// <summary>次へ (設定を学習に反映済み)</summary>
        public event Action<Training> GoNextEvent;
        public event Action GoBackEvent;
        /// <summary>データ結合ページへ</summary>
        public event Action DataCombineEvent;

        /// <summary>
        /// 設定を学習に反映する。予測対象がなければ拒否する。
        /// </summary>
        /// <returns>反映できたか</returns>
        public bool ApplyToTraining(out string error)
        {
            error = null;
            // The target must be non-empty and must name an existing column.
            if (string.IsNullOrEmpty(PredictionTargetName) || TrainingDataItems.All(td => td.Name != PredictionTargetName))
            {
                error = Resources.IDS_ModelSetting_DisableCreateModel_ToolTip_NoTarget;
                return false;
            }
            if (PredictionType == PredictionType.Unset)
            {
                error = Resources.IDS_ModelSetting_DisableCreateModel_ToolTip_NoTarget;
                return false;
            }
            // A model update does not require a name, but the current ModelName is still written
            // below.
            if (!IsModelUpdate && string.IsNullOrWhiteSpace(ModelName))
            {
                error = Resources.IDS_ProjectTop_ModelName;
                return false;
            }
            Training.Name = ModelName;
            Training.PredictionTargetName = PredictionTargetName;
            // First cannot fail here, because the check above guaranteed a column with this name.
            Training.PredictionTargetIndex = TrainingDataItems.First(td => td.Name == PredictionTargetName).Index;
            Training.PredictionType = PredictionType;
            Training.TrainingDatas = TrainingDataItems.ToList();
            // The positive value is chosen only for new binary models; a model update keeps the
            // Training's existing value.
            if (PredictionType == PredictionType.BinaryClassification && !IsModelUpdate)
            {
                // 正例の値は設定詳細と同じ規則 (ModelSettingDetailModel.GetPredictionValueBinary が選ぶ値)
                string ratio;
                // The first checked value becomes the positive value. No checked value, or a value
                // that is not a string, leaves it as an empty string.
                var positive = new ModelSettingDetailModel().GetPredictionValueBinary(TrainingDataItems.First(td => td.Name == PredictionTargetName), out ratio).FirstOrDefault(item => item.IsChecked);
                Training.PredictionTargetValue = positive?.Value as string ?? string.Empty;
            }
            return true;
        }

        private void OnNext(object parameter)
        {
            string error;
            if (!ApplyToTraining(out error))
            {
                // The error text comes from ApplyToTraining; the message box ID is the same
                // whichever check failed.
                ShowMessageBox("IDS_ModelSetting_DisableCreateModel_ToolTip_NoTarget", error);
                return;
            }
            // The base class's navigation step runs before listeners receive the updated Training.
            OnNavigateToNextPage();
            GoNextEvent?.Invoke(Training);
        }

        /// <summary>現在の設定を登録する</summary>
        protected override void RegisterCurrentSettings()
        {
            // This page itself is passed to the extractor, so the registered settings reflect the
            // current, possibly unapplied, page state.
            TrainingSettingManager.RegisterBasicSettings(TrainingSettingManager.ExtractBasicSettings(this));
        }

        /// <summary>インポートした設定を列に適用する。ない列、合わない型はメッセージに入れる。</summary>
        protected override void ApplyImportedSettings(TrainingSetting settingData, ref List<string> message)
        {
            // A null import or one without basic settings adds a single failure message and
            // changes nothing.
            var basic = settingData?.BasicSettings;
            if (basic == null)
            {
                message.Add(Resources.IDS_ModelSetting_Import_Failed);
                return;
            }
            foreach (var info in basic.ColumnInfoList)
            {
                var item = TrainingDataItems.FirstOrDefault(td => td.Name == info.Name);
                if (item == null)
                {
                    // Columns that are not in the current data are reported by name.
                    message.Add(info.Name);
                    continue;
                }
                item.IsUsed = info.IsUse;
                // Types are matched by their localized description text. A type that is found but
                // incompatible, or not found, reports the column. An empty type is skipped
                // silently. IsUsed is applied in every case.
                var type = DataTypes.Where(t => t.GetLocalizedDescription() == info.Type).Cast<TrainingDataType?>().FirstOrDefault();
                if (type.HasValue && item.IsCompatibleType(type.Value))
                {
                    item.DataType = type.Value;
                }
                else if (!string.IsNullOrEmpty(info.Type))
                {
                    message.Add(info.Name);
                }
            }
            // A missing or unknown target is reported. During a model update even a valid imported
            // target is ignored, so the original target stays.
            if (string.IsNullOrEmpty(basic.PredictionTargetName) || TrainingDataItems.All(td => td.Name != basic.PredictionTargetName))
            {
                message.Add(Resources.IDS_ModelSetting_Import_EmptyTargetColumn);
            }
            else if (!IsModelUpdate)
            {
                // This assignment goes through the setter, so the target column is forced on and
                // the prediction type is inferred.
                PredictionTargetName = basic.PredictionTargetName;
            }
            // Replacing the collection instance and raising both notifications makes bindings
            // re-read the columns and rebuild the rows with the imported values.
            TrainingDataItems = new ObservableCollection<TrainingData>(TrainingDataItems);
            NotifyPropertyChanged(nameof(TrainingDataItems));
            NotifyPropertyChanged(nameof(TrainingDataRows));
        }
    }
}
