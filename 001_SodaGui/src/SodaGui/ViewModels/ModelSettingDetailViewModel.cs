/*
 * Backs the model setting detail screen by refreshing every bindable property each time the shared
 * selected-model holder raises PropertyChanged. The refresh copies the chosen Training and picks
 * one of the three layouts used here: data combine, timeline or common. It then fills the matching
 * attribute lists, file names, row-count header, training time and evaluation range text. The
 * layout must be chosen before the lists are built, because list building and the name search both
 * branch on it. The file paths stored during the refresh are what the two open-folder commands
 * check and open. Other commands handle attribute-name search with a watermark opacity, and a
 * confirm-then-save capture of the view's element named All.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.Views.Overlay;

namespace SodaGui.ViewModels
{
    /// <summary>
    ///     モデル設定詳細画面のビューモデル
    /// </summary>
    public class ModelSettingDetailViewModel : ViewModelBase
    {
        /// <summary>
        /// キャプチャ画像の拡張子
        /// </summary>
        public const string Extension = "png";

        /// <summary>
        /// 透かし文字の不透明度
        /// </summary>
        private const double WatermarkOpacity = 50d / 100d;

        /// <summary>
        /// Assigned only in UpdateProperties, once a selection with a known prediction type
        /// arrives. Until then it is null, and the computed text properties return empty strings.
        /// </summary>
        private Training training;

        private Visibility predictionValueRadioVisibility;

        private ObservableCollection<string> textItems;

        private Visibility predictionValueTextVisibility;

        private double findTextOpacity;

        private ObservableCollection<TrainingDataItem> trainingDatas;

        private ObservableCollection<string> findItemsSource;

        private string trainingDataFileName;

        private string trainingDataInfo;

        private PredictionType predictionType;

        private string findText;

        private string trainingDataColmunHeaderUniqueCount;

        private string trainingDataColmunHeaderDeficit;

        private string evalutionDataFileName;

        private string trainingTime;

        private string trainingStartTime;

        private bool isTimeInfoExist;

        /// <summary>
        /// Set true together with the TimeLine layout in UpdateProperties. The later fallback to
        /// Common in UpdateTrainingProperties changes only the layout, not this flag.
        /// </summary>
        private bool isUseTimelineModel = false;

        private string cVDivisionCountText;

        private ObservableCollection<CombinTrainingItem> dataCombineTrainingDataCollection;

        /// <summary>
        /// Path opened by the learning-file command and checked by its can-execute predicate.
        /// UpdateTrainingProperties writes it from the combine source path, the original training
        /// path or the training path.
        /// </summary>
        private string usedLearningPath;

        /// <summary>
        /// Path opened by the evaluation-file command. In the common and timeline layouts an empty
        /// string is stored when no evaluation file applies.
        /// </summary>
        private string usedEvalPath;

        private string itemRangeColumnName;

        private string itemRangeValueText;

        private ObservableCollection<TrainingDataItem> timelineAutoInputDatas;

        private ObservableCollection<TrainingDataItem> timelineIndividualInputDatas;

        /// <summary>
        /// Chosen in UpdateProperties and possibly changed to Common in UpdateTrainingProperties.
        /// FindItems reads it to decide which list to rebuild.
        /// </summary>
        private ModelDetailSettingType modelDetailSettingType;

        private bool isDispCorScore;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelSettingDetailViewModel"/> class.
        /// </summary>
        /// <param name="frame">Frame</param>
        /// <param name="selectedTr">選択されたモデル</param>
        public ModelSettingDetailViewModel(Frame frame, SelectedTrainingItem selectedTr)
            : base(frame)
        {
            // The model supplies the helpers that format data file info and the prediction-value
            // lists.
            this.Model = new ModelSettingDetailModel();

            // Runs as the search text changes. The new text arrives as the parameter, sets the
            // watermark opacity and filters the list immediately.
            this.FindTextChanged = new SimpleCommand(
                p =>
                {
                    var text = p as string;
                    this.SetFindTextOpacity(text);
                    this.FindItems(text);
                },
                null);

            this.FindCmd = new SimpleCommand(
                p =>
                {
                    this.FindItems(p as string);
                },
                null);
            // Both the Enter-key and selection paths filter by the bound FindText property rather
            // than by a command parameter.
            this.FindKeyDownCmd = new SimpleCommand(this.OnFindKeyDown, null);
            this.FindSelChangeCmd = new SimpleCommand(this.OnFindSelChange, null);
            // Every list must exist before the subscription below, because
            // UpdateTrainingProperties calls Clear on these instances before replacing some of
            // them.
            this.TextItems = new ObservableCollection<string>();
            this.TrainingDatas = new ObservableCollection<TrainingDataItem>();
            this.FindItemsSource = new ObservableCollection<string>();
            this.TimelineAutoInputDatas = new ObservableCollection<TrainingDataItem>();
            this.TimelineIndividualInputDatas = new ObservableCollection<TrainingDataItem>();
            this.DataCombineTrainingDataCollection = new ObservableCollection<CombinTrainingItem>();
            this.PredictionType = PredictionType.Unset;
            // Training is still null and the type is Unset here, so both prediction-value areas
            // collapse and TextItems stays empty until a model is selected.
            this.UpdatePredictionProperties(this.PredictionType);
            this.SelectedTrItem = selectedTr;
            // Any property change on the shared holder triggers a full UpdateProperties refresh;
            // the handler does not look at which property changed.
            this.SelectedTrItem.PropertyChanged += this.SelectedTrItem_PropertyChanged;
            this.FindTextOpacity = WatermarkOpacity;
            this.ScreenImageCmd = new SimpleCommand(this.OnGetScreenImageClickCmd, null);

            // Both predicates depend on paths and flags filled during a refresh, so the commands
            // stay disabled until a model has been loaded.
            this.LearningFileClickCmd = new SimpleCommand(this.OnLearningFileClick, this.CanLearningFileClick);
            this.EvalFileClickCmd = new SimpleCommand(this.OnEvalFileClick, this.CanEvalFileClick);

            this.ModelDetailSettingType = ModelDetailSettingType.Common;
            this.IsDispCorScore = false;
            this.IsUseTimelineModel = false;
        }

        /// <summary>
        /// 検索テキストフォーカス変更イベント
        /// </summary>
        public ICommand FindTextChanged { get; private set; }

        /// <summary>
        /// 項目検索コマンド
        /// </summary>
        public ICommand FindCmd { get; private set; }

        /// <summary>
        /// 検索テキストKeyDownイベント
        /// </summary>
        public ICommand FindKeyDownCmd { get; private set; }

        /// <summary>
        /// 検索テキスト選択イベント
        /// </summary>
        public ICommand FindSelChangeCmd { get; private set; }

        /// <summary>
        /// 印刷コマンド
        /// </summary>
        public ICommand ScreenImageCmd { get; private set; }

        /// <summary>
        /// 学習データファイル選択コマンド
        /// </summary>
        public ICommand LearningFileClickCmd { get; private set; }

        /// <summary>
        /// 評価データファイル選択コマンド
        /// </summary>
        public ICommand EvalFileClickCmd { get; private set; }

        /// <summary>
        /// 予測対象の値のラジオ表示可能情報
        /// </summary>
        public Visibility PredictionValueRadioVisibility
        {
            get
            {
                return this.predictionValueRadioVisibility;
            }

            set
            {
                this.SetProperty(ref this.predictionValueRadioVisibility, value);
            }
        }

        /// <summary>
        /// 予測対象の値のテキスト表示可能情報
        /// </summary>
        public ObservableCollection<string> TextItems
        {
            get
            {
                return this.textItems;
            }

            set
            {
                this.SetProperty(ref this.textItems, value);
            }
        }

        /// <summary>
        /// 予測対象の値のテキスト表示可能情報
        /// </summary>
        public Visibility PredictionValueTextVisibility
        {
            get
            {
                return this.predictionValueTextVisibility;
            }

            set
            {
                this.SetProperty(ref this.predictionValueTextVisibility, value);
            }
        }

        /// <summary>
        /// 学習データファイル名
        /// </summary>
        public string TrainingDataFileName
        {
            get
            {
                return this.trainingDataFileName;
            }

            set
            {
                this.SetProperty(ref this.trainingDataFileName, value);
            }
        }

        /// <summary>
        /// 学習データ情報
        /// </summary>
        public string TrainingDataInfo
        {
            get
            {
                return this.trainingDataInfo;
            }

            set
            {
                this.SetProperty(ref this.trainingDataInfo, value);
            }
        }

        /// <summary>
        /// 評価データファイル名
        /// </summary>
        public string EvalutionDataFileName
        {
            get
            {
                return this.evalutionDataFileName;
            }

            set
            {
                this.SetProperty(ref this.evalutionDataFileName, value);
            }
        }

        /// <summary>
        /// 検索テキスト
        /// </summary>
        public string FindText
        {
            get
            {
                return this.findText;
            }

            set
            {
                this.SetProperty(ref this.findText, value);
            }
        }

        /// <summary>
        /// 検索テキストブロックの不透明度
        /// </summary>
        public double FindTextOpacity
        {
            get
            {
                return this.findTextOpacity;
            }

            private set
            {
                this.SetProperty(ref this.findTextOpacity, value);
            }
        }

        /// <summary>
        /// 選択されたモデル
        /// </summary>
        public Training Training
        {
            get
            {
                return this.training;
            }

            private set
            {
                this.SetProperty(ref this.training, value);
            }
        }

        /// <summary>
        /// 学習データの属性
        /// </summary>
        public ObservableCollection<TrainingDataItem> TrainingDatas
        {
            get
            {
                return this.trainingDatas;
            }

            set
            {
                this.SetProperty(ref this.trainingDatas, value);
            }
        }

        /// <summary>
        /// タイムラインモデル学習データ属性（自動生成）
        /// </summary>
        public ObservableCollection<TrainingDataItem> TimelineAutoInputDatas
        {
            get
            {
                return this.timelineAutoInputDatas;
            }

            private set
            {
                this.SetProperty(ref this.timelineAutoInputDatas, value);
            }
        }

        /// <summary>
        /// タイムラインモデル学習データ属性（個別学習）
        /// </summary>
        public ObservableCollection<TrainingDataItem> TimelineIndividualInputDatas
        {
            get
            {
                return this.timelineIndividualInputDatas;
            }

            private set
            {
                this.SetProperty(ref this.timelineIndividualInputDatas, value);
            }
        }

        /// <summary>
        /// 属性名の検索元
        /// </summary>
        public ObservableCollection<string> FindItemsSource
        {
            get
            {
                return this.findItemsSource;
            }

            set
            {
                this.SetProperty(ref this.findItemsSource, value);
            }
        }

        /// <summary>
        /// 予測の種類
        /// </summary>
        public PredictionType PredictionType
        {
            get
            {
                return this.predictionType;
            }

            set
            {
                this.SetProperty(ref this.predictionType, value);
            }
        }

        /// <summary>
        /// モデル設定詳細のモデル
        /// </summary>
        protected ModelSettingDetailModel Model { get; private set; }

        /// <summary>
        /// 学習データの属性一覧の詳細データ列1のヘッダ
        /// </summary>
        public string TrainingDataColmunHeaderUniqueCount
        {
            get
            {
                return this.trainingDataColmunHeaderUniqueCount;
            }

            set
            {
                this.SetProperty(ref this.trainingDataColmunHeaderUniqueCount, value);
            }
        }

        /// <summary>
        /// 学習データの属性一覧の詳細データ列2のヘッダ
        /// </summary>
        public string TrainingDataColmunHeaderDeficit
        {
            get
            {
                return this.trainingDataColmunHeaderDeficit;
            }

            set
            {
                this.SetProperty(ref this.trainingDataColmunHeaderDeficit, value);
            }
        }

        /// <summary>
        /// 学習期間（分表示までの文字列）
        /// </summary>
        public string TrainingTime
        {
            get
            {
                return this.trainingTime;
            }

            set
            {
                this.SetProperty(ref this.trainingTime, value);
            }
        }

        /// <summary>
        /// 学習開始時間（文字列）
        /// </summary>
        public string TrainingStartTime
        {
            get
            {
                return this.trainingStartTime;
            }

            set
            {
                this.SetProperty(ref this.trainingStartTime, value);
            }
        }

        /// <summary>
        ///  学習時間有無
        /// </summary>
        public bool IsTimeInfoExist
        {
            get
            {
                return this.isTimeInfoExist;
            }

            set
            {
                this.SetProperty(ref this.isTimeInfoExist, value);
            }
        }

        /// <summary>
        /// 相関係数を表示する必要があるかどうか
        /// </summary>
        public bool IsDispCorScore
        {
            get
            {
                return this.isDispCorScore;
            }

            private set
            {
                this.SetProperty(ref this.isDispCorScore, value);
            }
        }

        /// <summary>
        /// 選択されたモデル格納クラスを取得する
        /// </summary>
        public SelectedTrainingItem SelectedTrItem { get; private set; }

        /// <summary>
        /// Joins TimelinePeriodFromValue with the unit text from ValueUtility, so a value of 3
        /// gives "3" followed by that unit text. It returns empty while no Training is set. It has
        /// no setter, so UpdateProperties raises its notification by name.
        /// </summary>
        public string TimelinePeriodFromStr
        {
            get
            {
                string timePeriodFromStr = string.Empty;
                string valueStr = Training == null ? "" : this.Training.TimelinePeriodFromValue.ToString();
                if (Training != null)
                {
                    timePeriodFromStr = $"{valueStr}{ValueUtility.GetUnitStr(Training.TimelinePeriodUnit)}";
                }

                return timePeriodFromStr;
            }
        }

        /// <summary>
        /// Same format as TimelinePeriodFromStr, using TimelinePeriodToValue with the same
        /// TimelinePeriodUnit.
        /// </summary>
        public string TimelinePeriodToStr
        {
            get
            {
                string timePeriodFromStr = string.Empty;
                string valueStr = Training == null ? "" : this.Training.TimelinePeriodToValue.ToString();

                if (Training != null)
                {
                    timePeriodFromStr = $"{valueStr}{ValueUtility.GetUnitStr(Training.TimelinePeriodUnit)}";
                }

                return timePeriodFromStr;
            }
        }

        /// <summary>
        /// モデル詳細画面の表示タイプ
        /// </summary>
        public ModelDetailSettingType ModelDetailSettingType
        {
            get
            {
                return this.modelDetailSettingType;
            }

            private set
            {
                this.SetProperty(ref this.modelDetailSettingType, value);
            }
        }

        /// <summary>
        ///タイムラインモデル判定
        /// </summary>
        public bool IsUseTimelineModel
        {
            get
            {
                return this.isUseTimelineModel;
            }

            private set
            {
                this.SetProperty(ref this.isUseTimelineModel, value);
            }
        }

        /// <summary>
        /// 交差検証の分割数テキスト
        /// </summary>
        public string CVDivisionCountText
        {
            get
            {
                return this.cVDivisionCountText;
            }

            private set
            {
                this.SetProperty(ref this.cVDivisionCountText, value);
            }
        }

        /// <summary>
        /// 予測対象の値を表示する文字列を算出
        /// </summary>
        public string PredictionValueText
        {
            get
            {
                string str = string.Empty;
                if (this.Training == null)
                {
                    return str;
                }

                // Timeline predictions reuse the numerical label. Unset and any other type give an
                // empty string.
                switch (this.Training.PredictionType)
                {
                    case PredictionType.BinaryClassification:
                        str = Resources.IDS_ModelSetting_PredictionValue_Bin;
                        break;

                    case PredictionType.MultiClassification:
                        str = Resources.IDS_ModelSetting_PredictionValue_Mul;
                        break;

                    case PredictionType.NumericalPrediction:
                    case PredictionType.TimelinePrediction:
                        str = Resources.IDS_ModelSetting_PredictionValue_Num;
                        break;

                    default:
                        str = string.Empty;
                        break;
                }

                return str;
            }
        }

        /// <summary>
        /// データ結合情報
        /// </summary>
        public ObservableCollection<CombinTrainingItem> DataCombineTrainingDataCollection
        {
            get
            {
                return this.dataCombineTrainingDataCollection;
            }

            private set
            {
                this.SetProperty(ref this.dataCombineTrainingDataCollection, value);
            }
        }

        /// <summary>
        /// データ範囲に使用した属性名
        /// </summary>
        public string ItemRangeColumnName
        {
            get
            {
                return this.itemRangeColumnName;
            }

            private set
            {
                this.SetProperty(ref this.itemRangeColumnName, value);
            }
        }

        /// <summary>
        /// データ範囲に指定された値
        /// </summary>
        public string ItemRangeValueText
        {
            get
            {
                return this.itemRangeValueText;
            }

            private set
            {
                this.SetProperty(ref this.itemRangeValueText, value);
            }
        }

        /// <summary>
        /// キャプチャ対象のビュー
        /// </summary>
        public WeakReference<FrameworkElement> TargetView { get; set; }

        /// <summary>
        ///     選択されたモデルの変更イベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">PropertyChangedEventArgs</param>
        private void SelectedTrItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.UpdateProperties();
        }

        /// <summary>
        ///     選択されたモデル情報を更新
        /// </summary>
        private void UpdateProperties()
        {
            // A missing selection or an Unset type ends the refresh here, leaving every property
            // as the previous model set it.
            Training t = this.SelectedTrItem.SelectedTraining;
            if (t == null || t.PredictionType == PredictionType.Unset)
            {
                return;
            }

            this.Training = t;
            this.PredictionType = t.PredictionType;
            // Reset first so that only the timeline branch below can turn it on.
            this.IsUseTimelineModel = false;

            // Data combine takes precedence, so a timeline model that also uses data combine gets
            // the DataCombine layout.
            if (t.IsUseDataCombine)
            {
                this.ModelDetailSettingType = ModelDetailSettingType.DataCombine;
            }
            else if (t.PredictionType == PredictionType.TimelinePrediction)
            {
                this.ModelDetailSettingType = ModelDetailSettingType.TimeLine;
                this.IsUseTimelineModel = true;
            }
            else
            {
                this.ModelDetailSettingType = ModelDetailSettingType.Common;
            }

            // The correlation score is shown only for numerical prediction from a model whose
            // AppVersion is at least 3.1. For example, a numerical model at 3.0 gives false, and
            // timeline models always give false.
            this.IsDispCorScore = (this.PredictionType == PredictionType.NumericalPrediction) && (t.AppVersion >= Version.Parse("3.1"));

            //学習データの属性一覧の更新
            this.UpdateTrainingProperties(t);

            // This must run after Training is assigned, because its binary and multi branches
            // write ratio text back into this.Training.
            this.UpdatePredictionProperties(this.PredictionType);

            // The fold text is written only when cross-validation is on with more than one fold,
            // for example CvCount 5. Otherwise it keeps its earlier value.
            if (t.IsCrossValidation && t.CvCount > 1)
            {
                this.CVDivisionCountText = string.Format(Resources.IDS_ModelCVDivisionCount, Training.CvCount.ToString());
            }

            // These three getters are computed from Training with no backing field, so bindings
            // see the new model only through these explicit notifications.
            this.NotifyPropertyChanged("TimelinePeriodFromStr");
            this.NotifyPropertyChanged("TimelinePeriodToStr");
            this.NotifyPropertyChanged("PredictionValueText");

            //データ範囲
            if (t.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
            {
                // When no range is stored the method returns here, so ItemRangeValueText keeps the
                // text from the previous model.
                if (t.EvaluationRange == null)
                {
                    return;
                }

                var fmt = string.Empty;
                var value = string.Empty;

                // DATAORDER ranges are shown as the plain number. Any other range type is read as
                // Unix seconds and shown in local time; for example, 86400 is 1970-01-02 00:00:00
                // UTC converted to the local zone.
                if (t.EvaluationRangeType == TimeUnitType.DATAORDER)
                {
                    fmt = Resources.IDS_TrainingSetting_ItemRangeText_Format;
                    value = t.EvaluationRange.ToString();
                }
                else
                {
                    fmt = Resources.IDS_TrainingSetting_ItemRangeText_DateFormat;
                    try
                    {
                        // FromUnixTimeSeconds throws for seconds outside the years 0001 to 9999.
                        // The catch logs the error and leaves value empty, and the format below
                        // still runs with the column name.
                        DateTime dateTime = DateTimeOffset.FromUnixTimeSeconds((long)t.EvaluationRange).LocalDateTime;
                        value = dateTime.ToString();
                    }
                    catch (Exception ex)
                    {
                        string innerException = ex.Message ?? string.Empty;
                        Logger.Error($"[Error]ModelSettingDetailViewModel_UpdateProperties  Error='{innerException}'");
                    }
                }

                // The chosen format receives the range column name and the value as its two
                // arguments, and line codes in the result are converted by ConvertLineCodeSpace.
                this.ItemRangeValueText = string.Format(fmt, t.EvaluationRangeColumnname, value).ConvertLineCodeSpace();
            }
            else
            {
                // Every evaluation policy other than range picking clears the range text.
                this.ItemRangeValueText = string.Empty;
            }
        }

        /// <summary>
        ///     学習データ情報を更新
        /// </summary>
        /// <param name="tm">Training</param>
        private void UpdateTrainingProperties(Training tm)
        {
            var itemSrc = new ObservableCollection<string>();
            // The lists are cleared in place before the branch below replaces some of them with
            // new instances. Any list the branch does not rebuild is therefore left empty instead
            // of showing the previous model's rows.
            this.DataCombineTrainingDataCollection.Clear();
            this.TrainingDatas.Clear();
            this.TimelineAutoInputDatas.Clear();
            this.TimelineIndividualInputDatas.Clear();

            // The search source lists every attribute name, including excluded ones that never
            // appear in the filtered lists.
            foreach (var td in tm.TrainingDatas)
            {
                itemSrc.Add(td.Name.ConvertLineCodeSpace());
            }

            this.FindItemsSource = itemSrc;

            if (this.ModelDetailSettingType == ModelDetailSettingType.DataCombine)
            {
                this.DataCombineTrainingDataCollection = this.GetDataCombineTrainingItems(tm);
            }
            else if (this.ModelDetailSettingType == ModelDetailSettingType.TimeLine)
            {
                this.TimelineAutoInputDatas = this.GetTimelineTrainingData(tm, false);
                this.TimelineIndividualInputDatas = this.GetTimelineTrainingData(tm, true);
                if (!this.TimelineAutoInputDatas.Any() || !this.TimelineIndividualInputDatas.Any())
                {
                    this.ModelDetailSettingType = ModelDetailSettingType.Common;
                    this.TrainingDatas = this.GetTrainingData(tm);
                }
            }
            else
            {
                this.TrainingDatas = this.GetTrainingData(tm);
            }

            // Checked again after the possible fallback, so a timeline model that fell back to
            // Common uses the non-combine file-name path below.
            if (this.ModelDetailSettingType == ModelDetailSettingType.DataCombine)
            {
                string trainingFileStr = string.Empty;

                // The evaluation text for combined data starts with the file name of the combine
                // source evaluation path. The loop below appends every table name except the
                // first.
                string bindingLeanrinigDataPath = FileUtility.GetFileName(this.Training.DataCombineSourceEvalPath);
                bindingLeanrinigDataPath += Environment.NewLine;

                // For example, with tables A, B and C and vertical file V, the training text is A,
                // B, C and V each on its own line, then a blank line and the after-combine label.
                // The evaluation text is the source evaluation name followed by B and C.
                foreach (CombinTrainingItem item in this.DataCombineTrainingDataCollection)
                {
                    trainingFileStr += item.FileName;
                    trainingFileStr += Environment.NewLine;
                    if (this.DataCombineTrainingDataCollection.IndexOf(item) != 0)
                    {
                        bindingLeanrinigDataPath += item.FileName;
                        bindingLeanrinigDataPath += Environment.NewLine;
                    }
                }

                foreach (string verticalFile in this.Training.VerticalDataCombineNameList)
                {
                    trainingFileStr += verticalFile;
                    trainingFileStr += Environment.NewLine;
                }

                trainingFileStr += Environment.NewLine;
                trainingFileStr += Resources.IDS_ModelSettingDetail_AfterCombineDataName;

                this.usedLearningPath = tm.DataCombineSourceFilePath;
                this.usedEvalPath = tm.DataCombineSourceEvalPath;

                this.TrainingDataFileName = trainingFileStr;

                // For combined data, the evaluation list is shown only when an evaluation path
                // exists and an evaluation file was explicitly specified. Otherwise the
                // no-evaluation-file text is used.
                if (string.IsNullOrEmpty(Training.EvalutionDataPath) || Training.IsSpecifiedEvaluationFile == false)
                {
                    this.EvalutionDataFileName = Resources.IDS_ModelSetting_NoEvaluationFile;
                }
                else
                {
                    this.EvalutionDataFileName = bindingLeanrinigDataPath;
                }
            }
            else
            {
                // The original training path is preferred, and the current training path is used
                // when the original is empty.
                this.usedLearningPath = string.IsNullOrEmpty(tm.OriginalTrainingDataPath) ? tm.TrainingDataPath : tm.OriginalTrainingDataPath;
                this.TrainingDataFileName = Path.GetFileName(this.usedLearningPath);
                var evalPath = this.Training.EvalutionDataPath;

                // For update models, auto-picked evaluation data means no separate file, and every
                // other policy keeps the path as stored. Other models need a non-empty path and
                // the specified flag.
                if (tm.IsModelUpdateModel)
                {
                    this.usedEvalPath = tm.EvalDataPolisy == DataProcPolicyIDs.AutoPickingEvalData ? string.Empty : evalPath;
                }
                else
                {
                    this.usedEvalPath = string.IsNullOrEmpty(evalPath) || Training.IsSpecifiedEvaluationFile == false ? string.Empty : evalPath;
                }

                // Dataset-created models with a specified evaluation file show a fixed display
                // name, while usedEvalPath still holds the real path for the open command.
                if (tm.IsCreateFromDataset && tm.IsSpecifiedEvaluationFile)
                {
                    this.EvalutionDataFileName = Resources.IDS_DatasetEvalFile_DispName;
                }
                else
                {
                    this.EvalutionDataFileName = string.IsNullOrEmpty(this.usedEvalPath) ? Resources.IDS_ModelSetting_NoEvaluationFile : Path.GetFileName(this.usedEvalPath);
                }
            }

            // ActualTrainingDataRowCount is converted to int for the model's formatter.
            // Convert.ToInt32 throws OverflowException for counts beyond the int range.
            this.TrainingDataInfo = this.Model.GetDataFileInfo(tm.TrainingDataSize, tm.TrainingDataColumnCount, Convert.ToInt32(tm.ActualTrainingDataRowCount));
            this.TrainingDataColmunHeaderDeficit = Resources.IDS_ModelSetting_Tab_InputColumn_Deficit;

            // The threshold is tested on TrainingDataRowCount, while the full-count text formats
            // ActualTrainingDataRowCount. For example, 250 rows gives the description filled with
            // "250", and 5000 rows without full data fetch gives the 1000-row header.
            if (tm.TrainingDataRowCount >= 1000 && !this.Training.IsGetFullTrainingData)
            {
                this.TrainingDataColmunHeaderUniqueCount = Resources.IDS_ModelSetting_Tab_InputColumn_UniqueCount1000;
            }
            else
            {
                //ユニーク値の全件数を表示する
                this.TrainingDataColmunHeaderUniqueCount = string.Format(Resources.IDS_ModelSettingDetail_UniqueCountDescription, tm.ActualTrainingDataRowCount.ToString());
            }

            // A default DateTime (0001-01-01 00:00:00) in either timestamp means no timing was
            // recorded. The return then leaves TrainingTime and TrainingStartTime unchanged.
            DateTime zeroTime = default(DateTime);
            if (tm.TrainingEvaluationStartTime.CompareTo(zeroTime) == 0 || tm.TrainingEvaluationEndTime.CompareTo(zeroTime) == 0)
            {
                this.IsTimeInfoExist = false;
                return;
            }

            this.IsTimeInfoExist = true;
            TimeSpan ts = tm.TrainingEvaluationEndTime - tm.TrainingEvaluationStartTime;

            // Seconds are truncated, and hours are not wrapped at 24: 3725 seconds gives 01:02:05
            // and 90061 seconds gives 25:01:01.
            long ss = ((long)ts.TotalSeconds) % 60;
            long mm = (((long)ts.TotalSeconds) / 60) % 60;
            long hh = (((long)ts.TotalSeconds) / 60) / 60;
            this.TrainingTime = $"{hh:D2}:{mm:D2}:{ss:D2}";

            // In .NET custom formats, "/" is the culture's date separator, so the separator shown
            // follows the current culture.
            this.TrainingStartTime = tm.TrainingEvaluationStartTime.ToString("yyyy/MM/dd HH:mm:ss");
        }

        /// <summary>
        ///     予測対象の値をUI表示用に設定
        /// </summary>
        /// <param name="type">PredictionType</param>
        private void UpdatePredictionProperties(PredictionType type)
        {
            var textItemsSrc = new ObservableCollection<string>();
            TrainingData targetData = null;
            // The target column is looked up by PredictionTargetIndex only when the index is
            // within the list. Otherwise the model helpers receive null.
            if (this.Training != null && this.Training.TrainingDatas != null)
            {
                if (this.Training.PredictionTargetIndex >= 0 && this.Training.PredictionTargetIndex < this.Training.TrainingDatas.Count)
                {
                    targetData = this.Training.TrainingDatas[this.Training.PredictionTargetIndex];
                }
            }

            // Binary prediction shows the radio area, hides the text list, and writes the class
            // ratio into Training. This branch is reached only from UpdateProperties, where
            // Training is set.
            if (type == PredictionType.BinaryClassification)
            {
                this.PredictionValueRadioVisibility = Visibility.Visible;
                this.PredictionValueTextVisibility = Visibility.Collapsed;
                string trainingDataRatio = string.Empty;
                this.Model.GetPredictionValueBinary(targetData, out trainingDataRatio);
                this.Training.TargetClassRatioText = trainingDataRatio;
            }
            else if (type == PredictionType.MultiClassification)
            {
                this.PredictionValueRadioVisibility = Visibility.Collapsed;
                this.PredictionValueTextVisibility = Visibility.Visible;
                string trainingDataRatioMulti = string.Empty;
                // Multi-class prediction returns the text items and also writes the ratio text
                // into Training.
                textItemsSrc = this.Model.GetPredictionValueMulti(targetData, out trainingDataRatioMulti);

                this.Training.TargetClassRatioText = trainingDataRatioMulti;
            }
            else if (type == PredictionType.NumericalPrediction || type == PredictionType.TimelinePrediction)
            {
                this.PredictionValueRadioVisibility = Visibility.Collapsed;
                this.PredictionValueTextVisibility = Visibility.Visible;
                // Numerical and timeline predictions fill only the text items and produce no ratio
                // text.
                textItemsSrc = this.Model.GetPredictionValueNumerical(targetData);
            }
            else
            {
                this.PredictionValueRadioVisibility = Visibility.Collapsed;
                this.PredictionValueTextVisibility = Visibility.Collapsed;
            }

            // Assigning a new collection raises the change notification, so the view rebinds
            // TextItems, including to an empty list for Unset.
            this.TextItems = textItemsSrc;
        }

        /// <summary>
        /// 属性名検索
        /// </summary>
        /// <param name="text">検索属性名</param>
        private void FindItems(string text)
        {
            // Each branch rebuilds the current layout's lists as new collections, so empty text
            // restores the full list. With no Training, the combine query throws inside its try
            // and returns an empty collection.
            if (this.ModelDetailSettingType == ModelDetailSettingType.DataCombine)
            {
                this.DataCombineTrainingDataCollection = this.GetDataCombineTrainingItems(this.Training, text);
            }
            else if (this.ModelDetailSettingType == ModelDetailSettingType.TimeLine)
            {
                this.TimelineAutoInputDatas = this.GetTimelineTrainingData(this.Training, false, text);
                this.TimelineIndividualInputDatas = this.GetTimelineTrainingData(this.Training, true, text);
            }
            else
            {
                this.TrainingDatas = this.GetTrainingData(this.Training, text);
            }
        }

        /// <summary>
        /// 属性名検索
        /// </summary>
        /// <param name="tm">Training</param>
        /// <param name="text">検索属性名</param>
        /// <returns>属性名</returns>
        private ObservableCollection<TrainingDataItem> GetTrainingData(Training tm, string text = "")
        {
            // Each item keeps its position in tm.TrainingDatas, not its position in the result.
            // For example, if column 0 is excluded, the first item shown carries index 1.
            var items = new ObservableCollection<TrainingDataItem>();
            if (tm != null)
            {
                if (string.IsNullOrEmpty(text))
                {
                    for (int i = 0; i < tm.TrainingDatas.Count; i++)
                    {
                        // Attributes without a Column are skipped, as are excluded ones. The
                        // unfiltered path does not test Name.
                        if (tm.TrainingDatas[i].Column != null && tm.TrainingDatas[i].Column.GetUsage() != ColumnUsage.Excluded)
                        {
                            items.Add(new TrainingDataItem(tm.TrainingDatas[i], i));
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < tm.TrainingDatas.Count; i++)
                    {
                        var td = tm.TrainingDatas[i];
                        //一覧から除外は表示しない、目的列は表示する項目とした
                        if (!string.IsNullOrEmpty(td.Name))
                        {
                            // string.Contains is ordinal and case-sensitive. It matches the name
                            // after line-code conversion, the same form stored in FindItemsSource.
                            if (td.Name.ConvertLineCodeSpace().Contains(text) && (td.Column != null && td.Column.GetUsage() != ColumnUsage.Excluded))
                            {
                                items.Add(new TrainingDataItem(tm.TrainingDatas[i], i));
                            }
                        }
                    }
                }

                //目的列に印を付ける
                foreach (var td in items)
                {
                    // The target is marked by name equality, so it is flagged only if its column
                    // survived the exclusion and search filters.
                    if (td.Name.Equals(tm.PredictionTargetName))
                    {
                        td.IsTarget = true;
                    }
                }
            }

            return items;
        }

        //InputRequiredDataの取得
        private ObservableCollection<TrainingDataItem> GetTimelineTrainingData(Training tm, bool isLagFeature, string text = "")
        {
            // Returns an empty list when no Training is given, which lets FindItems call this
            // before any model is loaded.
            var items = new ObservableCollection<TrainingDataItem>();
            if (tm == null)
            {
                return items;
            }

            if (string.IsNullOrEmpty(text))
            {
                for (int i = 0; i < tm.TrainingDatas.Count; i++)
                {
                    // A column is kept when IsRequiredInTLForcastingData equals isLagFeature. Each
                    // non-excluded column therefore lands in exactly one list: true goes to the
                    // individual list and false to the auto list.
                    if ((tm.TrainingDatas[i].Column != null && tm.TrainingDatas[i].Column.IsRequiredInTLForcastingData() == isLagFeature) && tm.TrainingDatas[i].Column.GetUsage() != ColumnUsage.Excluded)
                    {
                        items.Add(new TrainingDataItem(tm.TrainingDatas[i], i));
                    }
                }
            }
            else
            {
                for (int i = 0; i < tm.TrainingDatas.Count; i++)
                {
                    var td = tm.TrainingDatas[i];
                    // With search text, the name must also be non-empty, and the filter then
                    // repeats the exclusion test on the same column.
                    if (tm.TrainingDatas[i].Column != null && (tm.TrainingDatas[i].Column.IsRequiredInTLForcastingData() == isLagFeature) && !string.IsNullOrEmpty(td.Name))
                    {
                        if (td.Name.ConvertLineCodeSpace().Contains(text) && (td.Column != null && td.Column.GetUsage() != ColumnUsage.Excluded))
                        {
                            items.Add(new TrainingDataItem(tm.TrainingDatas[i], i));
                        }
                    }
                }
            }

            return items;
        }

        private ObservableCollection<CombinTrainingItem> GetDataCombineTrainingItems(Training tm, string text = "")
        {
            // Builds one item per combined table in list order, with each table's columns in
            // CombinedColumnNames order.
            var collection = new ObservableCollection<CombinTrainingItem>();

            try
            {
                foreach (var combinedTable in tm.CombinedTableList)
                {
                    var tableItem = new CombinTrainingItem();
                    tableItem.FileName = combinedTable.TableName;
                    tableItem.IsFirstItem = false;

                    foreach (var columnName in combinedTable.CombinedColumnNames)
                    {
                        // Find returns the first attribute with an equal name. Names absent from
                        // TrainingDatas are skipped silently.
                        TrainingData trainData = tm.TrainingDatas.Find(data => data.Name == columnName);
                        if (trainData != null)
                        {
                            if (trainData.Column != null && trainData.Column.GetUsage() != ColumnUsage.Excluded)
                            {
                                bool isIncludeText = true;

                                if (!string.IsNullOrEmpty(text))
                                {
                                    isIncludeText = trainData.Name.ConvertLineCodeSpace().Contains(text);
                                }

                                if (isIncludeText)
                                {
                                    // The index is the position within this table's filtered list
                                    // and restarts at 0 for every table. For example, the second
                                    // matching column of table B gets 1.
                                    var item = new TrainingDataItem(trainData, tableItem.TrainingDatas.Count);
                                    tableItem.TrainingDatas.Add(item);
                                }
                            }
                        }
                    }

                    // Tables are added even when none of their columns match, so every table
                    // header remains visible during a search.
                    collection.Add(tableItem);
                }

                // Only the first table is flagged as first. All others keep the false set when
                // they were created.
                if (collection.Count > 0)
                {
                    collection[0].IsFirstItem = true;
                }
            }
            catch (Exception ex)
            {
                // On any exception the tables built so far are returned, after the message is
                // logged.
                string innerException = ex.Message ?? string.Empty;
                Logger.Error($"[Error]ModelSettingDetailViewModel_GetDataCombineTrainingItems  Error='{innerException}'");
            }

            return collection;
        }

        /// <summary>
        /// 検索テキスト KeyDownイベント
        /// </summary>
        /// <param name="parameter">KeyEventArgs</param>
        private void OnFindKeyDown(object parameter)
        {
            var p = parameter as KeyEventArgs;
            // Keys other than Return are ignored, so filtering on this path happens only on Enter.
            if (p.Key != Key.Return)
            {
                return;
            }

            this.FindItems(this.FindText);
        }

        /// <summary>
        /// 検索テキスト 選択イベント
        /// </summary>
        /// <param name="parameter">SelectedItemChangedEventArgs</param>
        private void OnFindSelChange(object parameter)
        {
            // The selection-change path ignores its argument and filters by the current FindText.
            this.FindItems(this.FindText);
        }

        /// <summary>
        /// 検索テキストブロックの不透明度をテキストに応じて設定
        /// </summary>
        /// <param name="text">検索属性名</param>
        private void SetFindTextOpacity(string text)
        {
            // Empty or null text shows the watermark at 0.5 opacity, and any text shows it fully
            // opaque.
            var opacity = 1.0d;
            if (string.IsNullOrEmpty(text))
            {
                opacity = WatermarkOpacity;
            }

            this.FindTextOpacity = opacity;
        }

        /// <summary>
        /// スクリーンキャプチャ
        /// </summary>
        /// <param name="param">パラメータ</param>
        private void OnGetScreenImageClickCmd(object param)
        {
            // While select-and-delete mode is on, a click only leaves that mode and logs the
            // cancel event, with no capture.
            if (observableSettingManager.IsSelectAndDelete)
            {
                LogSendManager.TrackEvent("CancelSelectAndDelete_ModelSettingTabCaptureStart");
                observableSettingManager.IsSelectAndDelete = false;
                return;
            }

            LogSendManager.TrackEvent("ModelSettingTabCaptureStart");
            // The capture itself runs in the GetScreenImage callback after the user confirms the
            // dialog.
            MsgBoxPresenter.ShowMessageBox("IDS_OutPut_Confirm_Msg", null, Resources.IDS_OutPut_Confirm_Msg, this.GetScreenImage, MsgButtonStyle.OKCancel, HorizontalAlignment.Center);
        }

        /// <summary>
        /// 確認ダイアログ
        /// </summary>
        /// <param name="state">MsgResultState</param>
        /// <param name="param">パラメータ</param>
        private void GetScreenImage(MsgResultState state, object param)
        {
            // Any result other than OK ends here without capturing.
            if (state == MsgResultState.OK)
            {
                this.OutPutScreenImage();
            }
        }

        /// <summary>
        /// スクリーンキャプチャ
        /// </summary>
        private void OutPutScreenImage()
        {
            /* overlay画面作成 */
            var overlayVm = OverlayViewModel.Instance;

            var dSave = new SaveFileDialog();

            var waitSpinnerView = new WaitSpinnerView();
            // The suffix is appended to the spinner view's name before the spinner is shown as the
            // overlay.
            waitSpinnerView.Name += "_CaptureProcessing";
            WaitSpinnerViewModel waitSpinnerVm = new WaitSpinnerViewModel();
            waitSpinnerVm.Title = Resources.IDS_Processing_Msg;

            try
            {
                // The suggested name includes the project name only when the model has a parent
                // project.
                string name = this.training.Project.IsNoParentModelProject ? string.Format(Resources.IDS_OutPut_ModelSettingDetail_NoProject, this.training.Name) : string.Format(Resources.IDS_OutPut_ModelSettingDetail, this.training.Project.Name, this.training.Name);

                dSave.FileName = name;
                var r = dSave.ShowDialog();
                // ShowDialog returns a nullable bool, and only an explicit true continues; cancel
                // and null skip the save.
                if (r == true)
                {
                    /* overlay画面を表示する */
                    overlayVm.ShowOverlay(waitSpinnerView, waitSpinnerVm);

                    var img = this.GetScreenImage();
                    // The chosen save name is used as a folder path and created if missing. The
                    // PNG inside is named by GetFileName of that path plus "." and Extension.
                    Directory.CreateDirectory(dSave.FileName);
                    var aFile = $"{dSave.FileName.GetFileName()}.{Extension}";
                    var file = Path.Combine(dSave.FileName, aFile);
                    img.SaveToPngFile(file);
                    // Opens the folder location of the saved image for the user.
                    file.OpenFileDirectory();
                }
            }
            catch (Exception ex)
            {
                string innerException = ex.Message ?? string.Empty;
                Logger.Error($"[Error]OutPutScreenImage  Error='{innerException}'");
                // Any failure in naming, capturing or saving is logged and reported with an
                // auto-closing message.
                MsgBoxPresenter.ShowMessageBox("IDS_Output_Error", null, Resources.IDS_Output_Error, null, MsgButtonStyle.OK, HorizontalAlignment.Center, autoClose: true);
            }
            finally
            {
                // CloseOverlay runs on every path, including cancel, where the overlay was never
                // shown.
                overlayVm.CloseOverlay();
            }
        }

        /// <summary>
        /// スクリーンキャプチャ
        /// </summary>
        /// <returns>Bitmap</returns>
        private Bitmap GetScreenImage()
        {
            FrameworkElement fe;
            // The result of TryGetTarget is not checked. If the view has been collected, fe stays
            // null and the next line throws, which OutPutScreenImage catches and reports as an
            // output error.
            this.TargetView.TryGetTarget(out fe);
            // Captures only the descendant named All, not the whole view.
            return ScreenCaptureUtility.CaptureElementDiv(fe.FindName("All") as FrameworkElement);
        }

        /// <summary>
        /// 評価データファイル選択
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void OnEvalFileClick(object parameter)
        {
            try
            {
                // Opens the folder of the evaluation file. Any exception shows the file-open
                // failure message.
                this.usedEvalPath.OpenFileDirectory();
            }
            catch
            {
                MsgBoxPresenter.ShowMessageBox("IDS_ErrorMsg_FileOpenFailed", null, Resources.IDS_ErrorMsg_FileOpenFailed, null, MsgButtonStyle.OK, HorizontalAlignment.Center, autoCloseParent: false, autoClose: true);
            }
        }

        /// <summary>
        /// 評価データファイル選択コマンドの実行可否判定処理
        /// </summary>
        /// <param name="parameter">Training</param>
        /// <returns>true</returns>
        private bool CanEvalFileClick(object parameter)
        {
            // Disabled while select-and-delete mode is on, so a click cannot open a folder in that
            // mode.
            if (observableSettingManager.IsSelectAndDelete)
            {
                return false;
            }

            // Otherwise enablement follows ExistsFile on the stored evaluation path.
            return this.usedEvalPath.ExistsFile();
        }

        /// <summary>
        /// 学習データファイル選択
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void OnLearningFileClick(object parameter)
        {
            try
            {
                // Opens the folder of the learning file, with the same failure message as the
                // evaluation command.
                this.usedLearningPath.OpenFileDirectory();
            }
            catch
            {
                MsgBoxPresenter.ShowMessageBox("IDS_ErrorMsg_FileOpenFailed", null, Resources.IDS_ErrorMsg_FileOpenFailed, null, MsgButtonStyle.OK, HorizontalAlignment.Center, autoCloseParent: false, autoClose: true);
            }
        }

        /// <summary>
        /// 学習データファイル選択コマンドの実行可否判定処理
        /// </summary>
        /// <param name="parameter">Training</param>
        /// <returns>true</returns>
        private bool CanLearningFileClick(object parameter)
        {
            if (observableSettingManager.IsSelectAndDelete)
            {
                return false;
            }

            // Disabled before any model has been loaded, when no learning path has been stored.
            if (this.Training == null)
            {
                return false;
            }

            // Dataset-created models have no openable learning file here, even if the stored path
            // exists.
            if (this.Training.IsCreateFromDataset)
            {
                return false;
            }

            // In all remaining cases, enablement follows ExistsFile on the stored learning path.
            return this.usedLearningPath.ExistsFile();
        }
    }
}
