/*
 * Drives the output-preview step of the prediction wizard. The user picks output options: label
 * column, input data, reasons, primary/ID column, results of the model before retraining and, for
 * binary classification, a threshold. Whenever those options change, the page rebuilds a small
 * preview table; on Next it passes the options and a chosen save path on through GoNextEvent.
 * Option values live in SettingManager and are gated by IsEnable flags that the constructor
 * derives from the prediction type. RequesetUpdate calls UpdatePreview, which either runs the
 * model on a few rows and reads its file back, or builds a placeholder table with
 * CreateDatacombineRawData. A one-slot semaphore allows one generation at a time, and CancelUpdate
 * must be awaited before leaving the page so a running generation is cancelled and drained first.
 */
using SodaCoreWrapper;
using SodaGui.Constants;
using SodaGui.Models;
using SodaGui.Models.Overlay;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// 予測結果出力プレビュー画面ビューモデル
    /// </summary>
    internal class PredictionOutputPreviewViewModel
        : PredictionWizardPageViewModelBase
    {
        /// <summary>
        /// プレビュー表示Rawデータ件数
        /// </summary>
        public static int DisplayRawCount = 10;

        #region 内部使用クラス
        //----------------------------------------
        // 内部使用クラス定義
        //----------------------------------------
        /// <summary>
        /// プレビュー表示項目
        /// </summary>
        public class Item
        {
            /// <summary>
            /// カラム名
            /// </summary>
            public string ColumnName
            {
                get;
                set;
            }

            /// <summary>
            /// 予測値データ
            /// </summary>
            public List<string> RawItems
            {
                // Holds the values of this one column for the preview rows; UpdatePreview fills it
                // from one entry of the column-major raw data, so it can be empty for placeholder
                // columns.
                get;
                set;
            }

            /// <summary>
            /// IDカラム
            /// </summary>
            public bool IsIDColumn
            {
                get;
                set;
            }

            /// <summary>
            /// 分類/回帰結果カラム
            /// </summary>
            public bool IsResultColumn
            {
                get;
                set;
            }

            /// <summary>
            /// 結果先頭カラム
            /// </summary>
            public bool IsFirstResult
            {
                get;
                set;
            }

            /// <summary>
            /// 結果末尾カラム
            /// </summary>
            public bool IsLastResult
            {
                get;
                set;
            }

            /// <summary>
            /// プレビュー表示が出来ないデータ
            /// </summary>
            public bool IsNotRawCreate
            {
                // Set only for columns that have no values and were built without completed data
                // combination, that is, the placeholder columns from CreateDatacombineRawData.
                get;
                set;
            }
        }

        /// <summary>
        /// プライマリカラム選択コンボボックスの表示用クラス
        /// </summary>
        public class ComboboxItem
        {
            /// <summary>
            /// Text
            /// </summary>
            public String Text
            {
                get;
                private set;
            }
            /// <summary>
            /// Value
            /// </summary>
            public String Value
            {
                get;
                private set;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public ComboboxItem(string text, string value)
            {
                // Text is what the combo shows and Value is what gets passed on as the primary
                // column name; the two differ only for the row-number entry, whose Value is empty.
                this.Text = text;
                this.Value = value;
            }
        }

        /// <summary>
        /// 予測結果出力画面出力データ
        /// </summary>
        public struct Output
        {
            /// <summary>
            /// Gets or sets 予測データファイルパス
            /// </summary>
            public string predictionFilePath;

            /// <summary>
            /// Gets or sets プライマリカラム名
            /// </summary>
            public string primaryColumnName;

            /// <summary>
            /// Gets or sets 推論結果(ラベル列)を含むか
            /// </summary>
            public bool isLabelOut;

            /// <summary>
            /// Gets or sets 入力データを含むか
            /// </summary>
            public bool isAddOriginalData;

            /// <summary>
            /// Gets or sets 根拠を含むか
            /// </summary>
            public bool isAddPredictionReasons;

            /// <summary>
            /// Gets or sets IDを除くか
            /// </summary>
            public bool isOmitID;

            /// <summary>
            /// Gets or sets 出力先
            /// </summary>
            public string outputFilePath;

            /// <summary>
            /// Gets or sets 閾値
            /// </summary>
            public double threshold;
            /// <summary>
            /// Gets or sets 2値分類全量予測の分析ベースのパス
            /// </summary>
            public string datacombineBasePath;
            /// <summary>
            /// Gets or sets 再学習前モデル推論結果を含むか
            /// </summary>
            public bool isAddOldModelRes;
        }
        #endregion

        #region メンバ変数
        //----------------------------------------
        // メンバ変数
        //----------------------------------------
        private Training training;
        /// <summary>
        /// Path of the prediction data as given to the constructor; it goes unchanged into
        /// preprocessing in UpdatePreview and into the Output built at Next.
        /// </summary>
        private string predictionFilePath;
        /// <summary>
        /// Token source of the model run in progress; it is assigned just before the background run
        /// and cleared after it, so CancelUpdate's Cancel only reaches a run that is actually under
        /// way and does nothing otherwise.
        /// </summary>
        private OperationTokenSource opTokenSrc = null;
        /// <summary>
        /// Backing field of the preview table; it is replaced as a whole list after each successful
        /// generation, never edited in place.
        /// </summary>
        private List<Item> itemsSource = null;
        /// <summary>
        /// Set false at the start of each UpdatePreview and true only after the table is rebuilt,
        /// so a failed or cancelled run leaves the preview hidden.
        /// </summary>
        private bool isPreviewDisp = false;
        /// <summary>
        /// Raised by CancelUpdate for the length of its wait; the loop in RequesetUpdate checks it
        /// before each pass, so no further pass starts while a cancel is pending.
        /// </summary>
        private bool isCancelTask = false;
        /// <summary>
        /// 選択中のプライマリカラム名 ※ログ出力用
        /// </summary>
        public string selectedPrimaryColumnName;

        /// <summary>
        /// 選択中のプライマリカラムインデックス ※ログ出力用
        /// </summary>
        public int selectedPrimaryColumnIndex;
        /// <summary>
        /// プレビュー画面表示を完了したか
        /// </summary>
        public bool isCompletedFirstPreview;
        /// <summary>
        /// Starts true so the Close command is usable; CancelUpdate clears it while it waits and
        /// sets it again when done.
        /// </summary>
        private bool isEnableControl = true;

        /// <summary>
        /// 処理同期用の排他オブジェクト
        /// </summary>
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Items whose text is the rounded threshold and whose value is the exact one; filled only
        /// for binary classification, so indexing it with SelectedComboboxIndex is done only for
        /// that type.
        /// </summary>
        private ObservableCollection<ComboBoxItemContext> thresholdCollection;
        /// <summary>
        /// Index into ThresholdCollection; the constructor sets it to the default metrics index
        /// from the evaluation result.
        /// </summary>
        private int _selectedComboboxIndex;

        /// <summary>
        /// ダウンロードのファイルパス
        /// </summary>
        private string datacombineOutputPath;
        #endregion

        #region コンストラクタ
        //----------------------------------------
        // コンストラクタ
        //----------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="training">トレーニング/編集オブジェクト</param>
        /// <param name="predictionFilePath">予測データファイルパス(トリミング済)</param>
        /// <param name="columnNames">カラム名</param>
        /// <param name="isCompleteDataCombine">
        /// データ結合機能による全量推論フラグ
        /// true：反映が完了している場合はトレーニング生成時に生成したPrepareValid.csvを利用する。
        /// false：反映が未完了の場合、予測データのプレビューを生成する。
        /// </param>
        /// <param name="listItem">予測データのプレビュー</param>
        public PredictionOutputPreviewViewModel(Training training, string predictionFilePath
                                                , string[] columnNames
                                                , bool isCompleteDataCombine = true
                                                , List<PredictionInputPreviewViewModel.ListItem> listItem = null )
            : base(PredictionWizardPhase.Prediction)
        {
            this.training = training;
            this.predictionFilePath = predictionFilePath;
            this.IsCompleteDataCombine = isCompleteDataCombine;

            // Close is enabled only while IsEnableControl is true, so it cannot be pressed while
            // CancelUpdate is draining a run; Next is gated by CanNext until a first preview has
            // succeeded.
            this.CloseCmd = new SimpleCommand(OnClose,
                                        obj => this.IsEnableControl);
            this.BackCmd = new SimpleCommand(this.OnBack);
            this.NextCmd = new SimpleCommand(this.OnNext, this.CanNext);
            this.UpdateParamCmd = new SimpleCommand(this.OnUpdateParam);
            this.ThresholdChangeCmd = new SimpleCommand(this.OnThresholdChange);

            // The input preview rows are kept for CreateDatacombineRawData, which copies the
            // primary column and the original-data columns from them when the model is not run.
            this.OutPutListItem = listItem;
            this.FileName = System.IO.Path.GetFileName(predictionFilePath);

            //初期化
            this.ThresholdCollection = new ObservableCollection<ComboBoxItemContext>();

            // With data combination, the path of the first data set in the first predict table is
            // kept and later passed on as Output.datacombineBasePath; otherwise the field stays
            // null.
            if (training.IsUseDataCombine)
            {
                var pWrap = training.Core.DatasetPredictPreprocWrap;
                this.datacombineOutputPath = pWrap.GetDataSetTableForPredict(0).GetDataSetAt(0).GetDataPath().ToString();
            }

            // Old-model results can be offered only for an update model that still holds its
            // previous training; the time-series case below turns this off again.
            this.IsEnableOldModelRes = training.IsModelUpdateModel && training.ModelUpdateOldTraining != null;

            //出力選択チェックボックスの選択可否設定（2値分類：モデル評価値表示）
            switch (training.PredictionType)
            {
                // Binary and multi-class classification enable every option; numerical prediction
                // has no label option; time series also drops primary column choice and old-model
                // results. A type outside these four cases leaves all four IsEnable flags false,
                // so every option getter returns its default.
                case PredictionType.BinaryClassification:
                    //---------------------------
                    // 分類
                    this.IsEnableLabelOut = true;
                    this.IsEnableAddOriginalData = true;
                    this.IsEnableAddPredictionReasons = true;
                    this.IsEnablePrimaryColumnSelect = true;
                    break;
                case PredictionType.MultiClassification:
                    this.IsEnableLabelOut = true;
                    this.IsEnableAddOriginalData = true;
                    this.IsEnableAddPredictionReasons = true;
                    this.IsEnablePrimaryColumnSelect = true;
                    break;
                //---------------------------
                // 回帰
                case PredictionType.NumericalPrediction:
                    this.IsEnableLabelOut = false;
                    this.IsEnableAddOriginalData = true;
                    this.IsEnableAddPredictionReasons = true;
                    this.IsEnablePrimaryColumnSelect = true;
                break;

            //---------------------------
            // 時系列
            case PredictionType.TimelinePrediction:
                    this.IsEnableLabelOut = false;
                    this.IsEnableAddOriginalData = true;
                    this.IsEnableAddPredictionReasons = true;
                    this.IsEnablePrimaryColumnSelect = false;
                    this.IsEnableOldModelRes = false;
                    break;
            }

            //LabelOut表示用テキスト取得
            if (training.PredictionType == PredictionType.BinaryClassification)
            {
                // Binary classification gets its own wording for the label-output checkbox; all
                // other types share one resource string.
                this.LabelOutString = Properties.Resources.IDS_PredictionTop_LabelOut_BinaryClassification;
            }
            else
            {
                this.LabelOutString = Properties.Resources.IDS_PredictionTop_LabelOut_Other;
            }

            //プライマリカラム リスト作成
            this.ColumnNames = new List<ComboboxItem>();
            // The first entry stands for row numbers and its value is empty; an empty primary
            // column name is what later selects row numbering in both the preview and the output.
            this.ColumnNames.Add(new ComboboxItem(Properties.Resources.IDS_PredictionTop_RowNum, string.Empty));

            // When primary column choice is disabled (time series), only the row-number entry
            // exists, so index 0 is the only valid selection.
            if (this.IsEnablePrimaryColumnSelect)
            {
                foreach (var str in columnNames)
                {
                    this.ColumnNames.Add(new ComboboxItem(str, str));
                }
            }

            //表示用データ来れに使用するプライマリカラム名(初期値は行名称)
            this.SelectedPrimaryColumnName = this.ColumnNames[0].Text;

            // Next stays disabled until UpdatePreview sets this after a successful preview.
            this.IsCompletedFirstPreview = false;

            if (this.training.PredictionType == PredictionType.BinaryClassification)
            {
                // The threshold choices come from the stored evaluation metrics;
                // CreateThresholdCmb adds one combo item per entry in list order, so the default
                // metrics index selects the matching default item.
                EvalMetricsInfoListWrapper EvalMetricsInfoList = this.training.Core.ModelEvaluationResultWithGraphPlots.GetMetricsList();
                int defThreIndex = this.training.Core.ModelEvaluationResultWithGraphPlots.GetDefaultMetricsIndex();

                var thresholdList = new List<EvalMetricsInfoWrapper>();
                for (int i = 0; i < EvalMetricsInfoList.GetSize(); i++)
                {
                    thresholdList.Add(EvalMetricsInfoList.GetAt(i));
                }
                //コンボ登録
                this.CreateThresholdCmb(thresholdList);
                //閾値選択
                this.SelectedComboboxIndex = defThreIndex;
            }
        }

        #endregion

        #region プロパティ
        //----------------------------------------
        // プロパティ
        //----------------------------------------
        #region Command
        /// <summary>
        /// Command-戻る
        /// </summary>
        public ICommand BackCmd
        {
            get;
            private set;
        }

        /// <summary>
        /// Command-次へ
        /// </summary>
        public ICommand NextCmd
        {
            get;
            private set;
        }

        /// <summary>
        /// Command-変更
        /// </summary>
        public ICommand UpdateParamCmd
        {
            get;
            private set;
        }
        /// <summary>
        /// 閾値値変更Command
        /// </summary>
        public ICommand ThresholdChangeCmd
        {
            get;
            private set;
        }

        #endregion
        /// <summary>
        /// 予測対象データファイル名
        /// </summary>
        public string FileName
        {
            get;
            private set;
        }

        /// <summary>
        /// 「アイテムデータ」プロパティ
        /// </summary>
        public List<Item> ItemsSource
        {
            get { return itemsSource; }
            set
            {
                // SetProperty raises change notification so the bound grid swaps to the new table
                // in one step.
                SetProperty(ref itemsSource, value);
            }
        }

        /// <summary>
        /// プレビュー表示フラグ
        /// </summary>
        public bool IsPreviewDisp
        {
            get { return this.isPreviewDisp; }
            set
            {
                SetProperty(ref isPreviewDisp, value);
            }
        }

        /// <summary>
        /// コントロール操作の可否
        /// </summary>
        public bool IsEnableControl
        {
            get { return isEnableControl; }
            set
            {
                SetProperty(ref this.isEnableControl, value);
                // InvalidateRequerySuggested makes WPF ask CanExecute again, so the Close button
                // greys out or comes back as soon as this flag changes.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// 推論結果出力オプション追加可否
        /// </summary>
        public bool IsEnableLabelOut
        {
            get;
            set;
        }

        /// <summary>
        /// 入力データを含むオプション追加可否
        /// </summary>
        public bool IsEnableAddOriginalData
        {
            get;
            set;
        }

        /// <summary>
        /// 根拠を含むオプション追加可否
        /// </summary>
        public bool IsEnableAddPredictionReasons
        {
            get;
            set;
        }

        /// <summary>
        /// プライマリカラム指定の可否
        /// </summary>
        public bool IsEnablePrimaryColumnSelect
        {
            get;
            private set;
        }

        /// <summary>
        /// 再学習前モデル推論結果を含むオプション追加可否
        /// </summary>
        public bool IsEnableOldModelRes
        {
            get;
            set;
        }

        /// <summary>
        /// ラベル出力表示文言
        /// </summary>
        public string LabelOutString
        {
            get;
            private set;
        }

        /// <summary>
        /// 推論結果を含むか
        /// </summary>
        public bool IsLabelOut
        {
            get
            {
                // When the option is disabled (numerical and time-series prediction) the getter
                // reports false whatever is stored, and the setter below ignores writes, so a
                // hidden option never reaches the preview or the output.
                if(!IsEnableLabelOut)
                {
                    return false;
                }

                // 設定値を返却
                return SettingManager.IsLabelOut;
            }
            set
            {
                if (!IsEnableLabelOut)
                {
                    return;
                }

                // 設定を更新
                SettingManager.IsLabelOut = value;
                // Each change is logged as the event name joined to the new value, for example
                // "IsLabelOutChange-True".
                LogSendManager.TrackEvent(string.Format("{0}-{1}", "IsLabelOutChange", value.ToString()));
            }
        }

        /// <summary>
        /// 入力データを含むか
        /// </summary>
        public bool IsAddOriginalData
        {
            get
            {
                // Same gating as the label option: disabled means reported as false and writes are
                // dropped; the value itself persists in SettingManager across pages.
                if(!IsEnableAddOriginalData)
                {
                    return false;
                }

                // 設定値を返却
                return SettingManager.IsAddPredictionData;
            }
            set
            {
                if (!IsEnableAddOriginalData)
                {
                    return;
                }

                // 設定を更新
                SettingManager.IsAddPredictionData = value;
                LogSendManager.TrackEvent(string.Format("{0}-{1}", "IsAddOriginalDataChange", value.ToString()));
            }
        }

        /// <summary>
        /// 根拠を含むか
        /// </summary>
        public bool IsAddPredictionReasons
        {
            get
            {
                // Same gating as the other options; the stored setting is shared, so a value
                // chosen earlier reappears when the option is enabled.
                if (!IsEnableAddPredictionReasons)
                {
                    return false;
                }

                // 設定値を返却
                return SettingManager.IsAddPredictionReasons;
            }
            set
            {
                if (!IsEnableAddPredictionReasons)
                {
                    return;
                }

                // 設定を更新
                SettingManager.IsAddPredictionReasons = value;
                LogSendManager.TrackEvent(string.Format("{0}-{1}", "IsAddPredictionReasonsChange", value.ToString()));
            }
        }

        /// <summary>
        /// プライマリカラムを含むか
        /// </summary>
        public bool IsPrimaryColumnSelect
        {
            get
            {
                // Unlike the other options, a disabled primary column choice reports true, so
                // time-series prediction always keeps its ID column and IsOmitID is false for it.
                if (!IsEnablePrimaryColumnSelect)
                {
                    return true;
                }

                // 設定値を返却
                return SettingManager.IsAddPrimaryColumn;
            }
            set
            {
                if (!IsEnablePrimaryColumnSelect)
                {
                    return;
                }

                // 設定を更新
                SettingManager.IsAddPrimaryColumn = value;
                // Change notification is raised explicitly because the value lives in
                // SettingManager, not in a backing field of this class.
                NotifyPropertyChanged("IsPrimaryColumnSelect");
                LogSendManager.TrackEvent(string.Format("{0}-{1}", "IsPrimaryColumnSelectChange", value.ToString()));
            }
        }

        /// <summary>
        /// 再学習前モデル推論結果を含むか
        /// </summary>
        public bool IsAddOldModelResult
        {
            get
            {
                // Reports false whenever the old model is unavailable or the type is time series,
                // so no old-model columns are counted in the preview ranges.
                if (!IsEnableOldModelRes)
                {
                    return false;
                }

                // 設定値を返却
                return SettingManager.IsAddOldModelResult;
            }
            set
            {
                if (!IsEnableOldModelRes)
                {
                    return;
                }

                // 設定を更新
                SettingManager.IsAddOldModelResult = value;
                NotifyPropertyChanged("IsAddOldModelResult");
                LogSendManager.TrackEvent(string.Format("{0}-{1}", "IsAddOldModelResultChange", value.ToString()));
            }
        }

        /// <summary>
        /// プライマリカラム名リスト
        /// </summary>
        public List<ComboboxItem> ColumnNames
        {
            get;
            private set;
        }

        /// <summary>
        /// 選択中プライマリカラム名
        /// </summary>
        public string SelectedPrimaryColumnName
        {
            get { return this.selectedPrimaryColumnName; }
            set
            {
                SetProperty(ref this.selectedPrimaryColumnName, value);
            }
        }

        /// <summary>
        /// 選択中プライマリカラムインデックス
        /// </summary>
        public int SelectedPrimaryColumnIndex
        {
            get { return this.selectedPrimaryColumnIndex; }
            set
            {
                // The index is what UpdatePreview and OnNext use to pick the column's value, while
                // RequesetUpdate compares the selected name to detect changes during a run.
                SetProperty(ref this.selectedPrimaryColumnIndex, value);
                LogSendManager.TrackEvent(string.Format("ChangedPrimaryColumnIndex_Index:{0}", value));
            }
        }

        /// <summary>
        /// プレビュー画面表示を許可するか
        /// </summary>
        public bool IsCompletedFirstPreview
        {
            get { return this.isCompletedFirstPreview; }
            set
            {
                SetProperty(ref this.isCompletedFirstPreview, value);
            }
        }

        /// <summary>
        /// 閾値リストボックス用データ取得
        /// コレクション変更=>画面表示変更
        /// </summary>
        public ObservableCollection<ComboBoxItemContext> ThresholdCollection
        {
            get { return this.thresholdCollection; }
            private set
            {
                SetProperty(ref this.thresholdCollection, value);
            }
        }

        /// <summary>
        /// 選択中の閾値インデックス
        /// </summary>
        public int SelectedComboboxIndex
        {
            get { return this._selectedComboboxIndex; }
            set
            {
                SetProperty(ref this._selectedComboboxIndex, value);
            }
        }

        /// <summary>
        /// 閾値選択コンボボックス表示
        /// 推論種別が「２値分類」の場合表示する。
        /// </summary>
        public bool IsDiapThresholdCmb
        {
            get
            {
                // Same condition under which the constructor fills ThresholdCollection, so the
                // combo is shown only for the type whose items were built.
                if(this.training.PredictionType == PredictionType.BinaryClassification)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// データ結合のプレビューか
        /// </summary>
        public bool IsCompleteDataCombine
        {
            get;
            private set;
        }

        /// <summary>
        /// 予測データのプレビュー
        /// </summary>
        public List<PredictionInputPreviewViewModel.ListItem> OutPutListItem
        {
            get;
            private set;
        }
        #endregion

        #region イベント
        //------------------------------
        // イベント
        //------------------------------
        /// <summary>
        /// 戻るされたイベント
        /// </summary>
        public event Action GoBackEvent;

        /// <summary>
        /// 完了イベント
        /// </summary>
        public event Action<Output> GoNextEvent;

        /// <summary>
        /// エラーイベント
        /// </summary>
        public event Action<string, string, string, string> ErrorEvent;
        #endregion

        #region メソッド
        /// <summary>
        /// Command-終了
        /// </summary>
        /// <param name="parameter"></param>
        private async void OnClose(object parameter)
        {
            // Asks for confirmation first; cancelling the dialog leaves the page and any running
            // preview untouched.
            LogSendManager.TrackEvent("PredictionClose");
            string message = Properties.Resources.IDS_PredictionProgress_NoSaveMsg;
            MsgResultState ret = await MsgBoxPresenter.ShowMessageBoxAsync("PredictionCloseConfirmDialog"
                                                                    , null
                                                                    , message
                                                                    , MsgButtonStyle.OKCancel
                                                                    , System.Windows.HorizontalAlignment.Center
                                                                    , MsgBoxTextColor.Black);
            if (ret == MsgResultState.OK)
            {
                // Only after OK is the running preview cancelled and drained before the close
                // event, so no background generation is still running when the page closes.
                await this.CancelUpdate();
                this.CallCloseEvent();
            }
        }

        /// <summary>
        /// Command-戻る
        /// </summary>
        /// <param name="parameter"></param>
        private async void OnBack(object parameter)
        {
            // Waits for any running preview to stop before notifying the wizard; GoBackEvent needs
            // a subscriber, since invoking a null delegate throws.
            await this.CancelUpdate();
            this.GoBackEvent();
        }

        /// <summary>
        /// Command-次へ可否判定
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool CanNext(object parameter)
        {
            // True only after some UpdatePreview has completed successfully; nothing in this class
            // sets it back to false afterwards.
            return this.IsCompletedFirstPreview;
        }

        /// <summary>
        /// Command-次へ
        /// </summary>
        /// <param name="parameter"></param>
        private async void OnNext(object parameter)
        {
            LogSendManager.TrackEvent("BrowsePredictionResultPath");

            // ダイアログ表示
            var sfd = new Microsoft.Win32.SaveFileDialog();
            // FilterIndex is one-based, so 1 selects the first filter of the CSV filter resource.
            sfd.FilterIndex = 1;
            sfd.Filter = Properties.Resources.IDS_OFD_CSVFilter;

            // ShowDialog returns a nullable bool; a cancelled or closed dialog gives false or null
            // and the method returns without touching the preview.
            if (!sfd.ShowDialog().GetValueOrDefault())
            {
                return;
            }

            // 計算待ちの場合はキャンセル
            await this.CancelUpdate();

            // The output repeats the option values UpdatePreview used, read again from the same
            // properties, so the file matches the preview settings at the moment Next is pressed.
            var output = new Output();
            output.predictionFilePath = this.predictionFilePath;
            output.isLabelOut = this.IsLabelOut;
            output.isAddOriginalData = this.IsAddOriginalData;
            output.isAddPredictionReasons = this.IsAddPredictionReasons;
            // ID omission is the inverse of the primary column checkbox: unchecked means the ID
            // column is dropped from the output.
            output.isOmitID = !this.IsPrimaryColumnSelect;
            output.datacombineBasePath = this.datacombineOutputPath;
            output.isAddOldModelRes = this.IsAddOldModelResult;    // 旧モデルでの推論結果を出力するか

            //２値分類（モデル評価値表示）の場合、閾値をデフォルトからリストで変えたものを取得しなおす
            if (this.training.PredictionType == PredictionType.BinaryClassification)
            {
                // The exact threshold from the item's value is passed on, not the rounded text
                // shown in the combo.
                output.threshold = (double)this.ThresholdCollection[this.SelectedComboboxIndex].Value;
            }
            else
            {
                output.threshold = 0;
            }

            if (this.IsPrimaryColumnSelect)
            {
                // Index 0 gives an empty name, which means row numbers; any other index gives the
                // chosen column name.
                output.primaryColumnName = this.ColumnNames[this.SelectedPrimaryColumnIndex].Value;
            }
            else
            {
                output.primaryColumnName = string.Empty;
            }

            output.outputFilePath = sfd.FileName;
            // GoNextEvent needs a subscriber; invoking it when none is attached throws.
            this.GoNextEvent(output);
        }

        /// <summary>
        /// Command-更新
        /// </summary>
        /// <param name="parameter"></param>
        private void OnUpdateParam(object parameter)
        {
            // Goes through RequesetUpdate so a click during a running generation is folded into
            // that run instead of starting a second one.
            this.RequesetUpdate();
        }

        /// <summary>
        /// 画面生成後処理
        /// </summary>
        public override void OnLoaded()
        {
            // Produces the first preview as soon as the page is shown; until it succeeds, Next
            // stays disabled.
            this.RequesetUpdate();
        }

        /// <summary>
        /// 処理のキャンセルを行う。
        /// </summary>
        private async Task CancelUpdate()
        {
            // Disabling controls first also disables Close while the wait below is in progress.
            this.IsEnableControl = false;
            try
            {
                // Raising the flag before cancelling makes the running loop exit after its current
                // pass instead of starting another.
                this.isCancelTask = true;

                this.opTokenSrc?.Cancel();
                // Acquiring and at once releasing the semaphore is a wait for the current
                // RequesetUpdate to exit; when none runs it returns immediately.
                await this.semaphore.WaitAsync();
                this.semaphore.Release();
            }
            finally
            {
                // Restored in finally so later preview requests can run and controls come back
                // even if the wait throws.
                this.isCancelTask = false;
                this.IsEnableControl = true;
            }
        }

        /// <summary>
        /// 処理を要求する
        /// </summary>
        private async void RequesetUpdate()
        {
            // Non-blocking attempt: if a generation already holds the slot, this request is
            // dropped, and the running loop catches the new option values when it compares them
            // after its pass.
            if (!this.semaphore.Wait(0))
            {
                // 0よりあとに開放されていた場合は次のタイミングで実行させるのでここでは何もしない
                return;
            }

            try
            {
                // Repeats generation until a pass ends with the same option values it started
                // with, or until CancelUpdate raises its flag.
                while (!this.isCancelTask)
                {
                    // 計算に影響するプロパティを退避する
                    var isLabelPut = this.IsLabelOut;
                    var isAddOriginalData = this.IsAddOriginalData;
                    var isAddPredictionReasons = this.IsAddPredictionReasons;
                    var isPrimaryColumnSelect = this.IsPrimaryColumnSelect;
                    var selectedPrimaryColumnName = this.SelectedPrimaryColumnName;

                    // プレビュー生成主処理
                    await this.UpdatePreview();

                    // プレビュー生成中に、計算に影響するプロパティの値が書き換えられたら
                    // もう一度実行し、ユーザーによる多重実行を抑止する
                    if (isLabelPut == this.IsLabelOut &&
                        isAddOriginalData == this.IsAddOriginalData &&
                        isAddPredictionReasons == this.IsAddPredictionReasons &&
                        isPrimaryColumnSelect == this.IsPrimaryColumnSelect &&
                        selectedPrimaryColumnName == this.SelectedPrimaryColumnName)
                    {
                        // Example: the user toggles reasons while a pass runs; the comparison
                        // fails, so the loop runs once more with the new value instead of leaving
                        // a stale preview.
                        break;
                    }
                }
            }
            finally
            {
                // Released in finally so an exception escaping UpdatePreview cannot leave the slot
                // held and block every later request and CancelUpdate.
                this.semaphore.Release();
            }
        }

        /// <summary>
        /// プレビューを更新する
        /// </summary>
        /// <returns></returns>
        private async Task UpdatePreview()
        {
            try
            {  // 処理中にToken取消の例外が飛んできたら、このメソッドを抜ける
                ErrorInfoWrapper errorInfoGetError = null;

                // The preview is hidden during generation and shown again only after a successful
                // rebuild.
                this.IsPreviewDisp = false;

                var model = new PredictionProgressModel();

                // The same date goes to the constructor and to the Date property.
                var preDate = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);
                var prediction = new Prediction(preDate);
                // Because this is set false here, the PreprocessPredictionData branch below is the
                // one taken.
                prediction.IsAutoCreatePredictionFile = false;          // 自動前処理ファイルではない
                prediction.IsLabelOut = this.IsLabelOut;
                prediction.IsAddOriginalData = this.IsAddOriginalData;
                prediction.IsAddPredictionReasons = this.IsAddPredictionReasons;
                prediction.IsAddOldModelRes = this.IsAddOldModelResult; // 再学習前モデル推論結果付加するか
                // Omitting the ID is the inverse of the primary column option, as in OnNext.
                prediction.IsOmitID = (!this.IsPrimaryColumnSelect);

                //２値分類（モデル評価値表示）の場合、閾値をデフォルトからリストで変えたものを取得しなおす
                if(this.training.PredictionType == PredictionType.BinaryClassification)
                {
                    // Binary classification uses the exact threshold of the selected combo item;
                    // other types pass 0, which is not sent to the model call below.
                    prediction.Threshold = (double)this.ThresholdCollection[this.SelectedComboboxIndex].Value;
                }
                else
                {
                    prediction.Threshold = 0;
                }

                //プライマリカラム選択しているものを使う。
                if (this.IsPrimaryColumnSelect)
                {
                    // Index 0 yields an empty name, meaning row numbers; when the option is off
                    // the name is empty as well.
                    prediction.PrimaryColumnName = this.ColumnNames[this.SelectedPrimaryColumnIndex].Value;
                }
                else
                {
                    prediction.PrimaryColumnName = string.Empty;
                }

                prediction.PredictionDataPath = this.predictionFilePath;
                prediction.InputPredictionDataPath = this.predictionFilePath;
                prediction.Date = preDate;

                var predictionDataPath = string.Empty;  //実際に使う予測ファイル

                errorInfoGetError = null;

                if (prediction.IsAutoCreatePredictionFile)
                {
                    predictionDataPath = model.AutoCreatePredictionFile(
                            this.training, out errorInfoGetError);
                    prediction.InputPredictionDataPath = predictionDataPath;
                }
                else
                {
                    // Preprocessing takes the given prediction file and returns the path of the
                    // data actually fed to the model; the error info is written to the out
                    // variable.
                    predictionDataPath = model.PreprocessPredictionData(
                            prediction.PredictionDataPath, this.training, out errorInfoGetError);
                }

                // データ結合量モデルの予測
                // prepare(valid)展開用ファイルのパスを作成
                var prepareValidpath = System.IO.Path.Combine(this.training.TrainingPath, "Prediction_Prepare_Valid.csv");

                 // 完全版データを利用する場合、予測時点で作成しておいたPrepare（valid）のパスを渡す。

                if (this.IsCompleteDataCombine)
                {
                    // A fresh token source per run is stored in the field so CancelUpdate can
                    // cancel this run from the UI thread.
                    this.opTokenSrc = new OperationTokenSource();

                    // The model runs on the thread pool so the UI stays responsive; it is asked
                    // for only DisplayRawCount rows and is given the file path that is read back
                    // below.
                    await Task.Run(() =>
                    {
                        SodaGuiResult result = SodaGuiResult.E_Failed;

                        // 二値分類の場合のみ閾値情報を与える
                        if (this.training.PredictionType == PredictionType.BinaryClassification)
                        {
                            // Only binary classification passes a threshold; the other branch
                            // calls the overload without it, otherwise with the same arguments.
                            result = model.Prediction(predictionDataPath
                            , this.training
                            , prediction.IsAddPredictionReasons
                            , prediction.PrimaryColumnName
                            , prediction.IsAddOriginalData
                            , prediction.IsLabelOut
                            , prediction.IsOmitID
                            , DisplayRawCount
                            , this.opTokenSrc
                            , null
                            , prediction.Threshold  //【閾値】
                            , prepareValidpath, prediction.IsAddOldModelRes
                            );
                        }
                        else
                        {
                            result = model.Prediction(predictionDataPath
                            , this.training
                            , prediction.IsAddPredictionReasons
                            , prediction.PrimaryColumnName
                            , prediction.IsAddOriginalData
                            , prediction.IsLabelOut
                            , prediction.IsOmitID
                            , DisplayRawCount
                            , this.opTokenSrc
                            , null
                            , prepareValidpath, prediction.IsAddOldModelRes
                            );
                        }

                        return result;
                    });

                    // Cleared after a normal finish; the finally block clears it as well when the
                    // run ends with an exception.
                    this.opTokenSrc = null;
                }


                var items = new List<Item>();

                string[] columnInfo;
                string[][] itemsRawData;

                // データ結合量予測予測データのプレビュー表示を作成
                if (this.IsCompleteDataCombine)
                {
                    //RAWデータの取得
                    SodaCoreWrapperUtility.ReadRawData(prepareValidpath, DisplayRawCount, out columnInfo, out itemsRawData);
                }
                else
                {
                    // Without completed data combination the model is not run; a table of column
                    // names with placeholder or copied values is built instead.
                    CreateDatacombineRawData(prediction, out columnInfo, out itemsRawData);
                }

                // Result columns form the half-open range from checkIndex up to but excluding
                // checkLast; checkIndex is 1 when the ID column occupies index 0.
                int checkIndex = 1;

                //ID列があれば1始まりにする
                if (prediction.IsOmitID)
                {
                    checkIndex = 0;
                }

                int checkLast = 1;

                if(this.training.PredictionType == PredictionType.BinaryClassification)
                {
                    // Binary example with ID kept: checkIndex 1 gives checkLast 3; with old-model
                    // results 5; with label output 6; with both label and old model 7, so indexes
                    // 1 to 6 are results.
                    checkLast = checkIndex + 2;

                    // 再学習前モデル推論結果含む場合は4列
                    if (this.IsAddOldModelResult)
                    {
                        checkLast += 2;
                    }

                    if (prediction.IsLabelOut)
                    {
                        checkLast++;

                        // 再学習前モデル推論結果含む場合は予測ラベル1列増える
                        if (this.IsAddOldModelResult)
                        {
                            checkLast++;
                        }
                    }
                }
                else if(this.training.PredictionType == PredictionType.MultiClassification)
                {
                    // Multi-class example with ID kept and three classes: checkLast is 1 + 3 = 4;
                    // old-model results add 3 more, giving 7, and label output adds 1 per model.
                    checkLast = checkIndex + (int)this.training.TrainingDatas[this.training.PredictionTargetIndex].UniqueCount;

                    // 再学習前モデル推論結果含む場合は1列増える
                    if (this.IsAddOldModelResult)
                    {
                        checkLast += (int)this.training.TrainingDatas[this.training.PredictionTargetIndex].UniqueCount;
                    }

                    if (prediction.IsLabelOut)
                    {
                        checkLast++;

                        // 再学習前モデル推論結果含む場合は予測ラベル1列増える
                        if (this.IsAddOldModelResult)
                        {
                            checkLast++;
                        }
                    }
                }
                else if(this.training.PredictionType == PredictionType.NumericalPrediction)
                {
                    // Numerical prediction has one result column, for example index 1 when the ID
                    // is kept; old-model results add a second.
                    checkLast = checkIndex + 1;

                    // 再学習前モデル推論結果含む場合は1列増える
                    if (this.IsAddOldModelResult)
                    {
                        checkLast++;
                    }
                }
                else if(this.training.PredictionType == PredictionType.TimelinePrediction)           // 時系列
                {
                    // Prediction上、必ずID 列+予測値+説明変数1列+時間+ターゲットの列数になるのでindexは常に1開始位置にする
                    checkIndex = 1;

                    // Time series always starts at 1; with a series name the result start moves to
                    // 2, because the series column sits before the prediction, and either way
                    // there is one prediction column.
                    if (string.IsNullOrEmpty(this.training.TimelinePredSeriesName))
                    {
                        checkLast = checkIndex + 1;
                    }
                    else
                    {
                        checkIndex++;
                        checkLast = checkIndex + 1;      // 説明変数も結果に含まれている
                    }

                    if (this.training.IsPredictionInterval)         // 予測区間の結果カラム追加
                    {
                        // Prediction intervals add two result columns, for example indexes 1 to 3
                        // when there is no series name.
                        checkLast = checkLast + 2;
                    }
                }

                // Raw data is column-major: the entry for column i holds that column's values for
                // all preview rows.
                for (int i = 0; i < columnInfo.Length; i++)
                {
                    var item = new Item();
                    item.ColumnName = columnInfo[i];
                    item.RawItems = itemsRawData[i].ToList();

                    // The first column is marked as ID only when the ID is kept; index 0 is the ID
                    // or row-number column.
                    if ((!prediction.IsOmitID) && (i == 0))
                    {
                        item.IsIDColumn = true;
                    }

                    if ((i >= checkIndex) && (i < checkLast))
                    {
                        item.IsResultColumn = true;
                        // The first and last result columns are flagged separately so the view can
                        // mark the edges of the result block.
                        if (i == checkIndex)
                        {
                            item.IsFirstResult = true;
                        }
                        if (i == (checkLast - 1))
                        {
                            item.IsLastResult = true;
                        }
                    }

                    // Empty columns count as placeholders only on the no-model path, since an
                    // empty column read from the model's file is real data.
                    item.IsNotRawCreate = (!item.RawItems.Any()) && (!this.IsCompleteDataCombine);
                    items.Add(item);
                }

                // The new list replaces the old one in one assignment, then the preview is shown
                // and Next is unlocked.
                this.ItemsSource = items;
                this.IsPreviewDisp = true;
                this.IsCompletedFirstPreview = true;
            }
            catch (OperationCanceledException)
            {
                // 処理を抜ける
                return;
            }
            catch (SodaCoreException ex)
            {
                // Core errors are turned into a prediction-specific message, title and button
                // texts via their error code and info; the preview stays hidden.
                Logger.Error($"[Error] PredictionOutputPreviewViewModel - UpdatePreview Core ErrorCode = {ex.ErrorCode}");
                string message = SodaCoreWrapperUtility.GetSodaRetErrorMsgOnPredict(ex.ErrorCode
                                                                        , out string errorTitle
                                                                        , out string buttonOKString
                                                                        , out string buttonNoString
                                                                        , ex.GetErrorInfo()
                                                                        , this.training);

                this.ErrorEvent(errorTitle, message, buttonOKString,
                    buttonNoString);
            }
            catch (SodaWrapperException ex)
            {
                // Wrapper errors and any other exception get one fixed cannot-read message; the
                // title argument is the resource key itself, not its text.
                Logger.Error($"[Error] PredictionOutputPreviewViewModel - UpdatePreview Wrapper Error = '{ex.Message ?? string.Empty}'");
                string message = Properties.Resources.IDS_ProjectTop_CannotReadTrainFile;
                string errorTitle = "IDS_ProjectTop_CannotReadTrainFile";
                this.ErrorEvent(errorTitle, message, string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                Logger.Error($"[Error] PredictionOutputPreviewViewModel - UpdatePreview ErrorMessage = '{ex.Message ?? string.Empty}'");
                string message = Properties.Resources.IDS_ProjectTop_CannotReadTrainFile;
                string errorTitle = "IDS_ProjectTop_CannotReadTrainFile";
                this.ErrorEvent(errorTitle, message, string.Empty, string.Empty);
            }
            finally
            {
                // Clears the token source on every exit, including errors, so a later CancelUpdate
                // does not act on a finished run.
                this.opTokenSrc = null;
            }
        }

        /// <summary>
        /// データ結合時に一時ファイルからRAWデータを作成
        /// 生成データの変更などがある場合はここも変更する。
        /// </summary>
        /// <param name="predictipn">予測IDを除くか</param>
        /// <param name="columnNames">プレビュー用カラム名</param>
        /// <param name="rawData">プレビュー用RAWデータ</param>
        private void CreateDatacombineRawData(Prediction predictipn
                                                , out string[] columnNames
                                                , out string[][] rawData)
        {
            // Columns are built in output order: ID, label, one per target value, reasons, then
            // input data; each name has a matching entry in the value list at the same position.
            var columnNamesList = new List<string>();
            var rawDataList = new List<string[]>();

            #region 列名
            //予測IDを含むか
            if (!predictipn.IsOmitID)
            {
                string columnId = string.Empty;
                // An empty primary name means row numbers, shown as the ten values 1 to 10; this
                // count is fixed here and does not follow DisplayRawCount.
                if (predictipn.PrimaryColumnName.Equals(string.Empty))
                {
                    //行番号
                    columnId = "行番号";
                    //行番号は1, 2, 3, ....の連番データを作って表示する。
                    var rowIdRaw = new List<string>();

                    for (int i = 1; i <= 10; i++)
                    {
                        rowIdRaw.Add(i.ToString());
                    }
                    rawDataList.Add(rowIdRaw.ToArray());
                }
                else
                {
                    // A named primary column is copied from the input preview entry with exactly
                    // that column name; only the first match is used.
                    columnId = predictipn.PrimaryColumnName;
                    //プライマリカラムの場合は元データをそのまま表示する。
                    var list = this.OutPutListItem.Where(item =>
                                                        item.ColumnName.Equals(columnId));

                    var target = list.FirstOrDefault();

                    rawDataList.Add(target.RawItems.ToArray());
                }
                
                columnNamesList.Add(columnId);
            }

            //推論結果 説明変数は出さない
            if (this.training.PredictionType == PredictionType.NumericalPrediction || predictipn.IsLabelOut)
            {
                string labelName = this.training.PredictionTargetName;

                columnNamesList.Add(labelName);

                //回帰と分類ラベルを含む場合は出てくるが中身はdummyを入れておく
                var variableColumRaw = new List<string>();

                rawDataList.Add(variableColumRaw.ToArray());
            }

            // One placeholder column is added per key of the target column's value-count
            // statistics, in key order, for every prediction type.
            var uniqueColumNames = this.training.TrainingDatas[this.training.PredictionTargetIndex].Column.GetStatistics().GetValCntMap().GetKeyList().ToStringList();
            foreach (var uniqueColumName in uniqueColumNames)
            {
                columnNamesList.Add(uniqueColumName);

                //このメソッドで列名が取れるものは中身はdummyを入れておく
                var uniqeColumRaw = new List<string>();

                rawDataList.Add(uniqeColumRaw.ToArray());
            }

            //推論根拠を含む場合
            if (predictipn.IsAddPredictionReasons)
            {
                // Numerical prediction gets three raise and three lower columns, six in all, each
                // without values.
                if(this.training.PredictionType == PredictionType.NumericalPrediction)
                {
                    for (int i = 1; i <= 3; i++)
                    {
                        var strPlusname = string.Format("予測値を上げる{0}", i.ToString());
                        columnNamesList.Add(strPlusname);

                        //推論根拠の一時ファイルからでは一時的なID・最終列が取得できないのでRaw作成不能のため
                        var variableColumRaw = new List<string>();

                        rawDataList.Add(variableColumRaw.ToArray());
                    }
                    for (int i = 1; i <= 3; i++)
                    {
                        var strMinusname = string.Format("予測値を下げる{0}", i.ToString());
                        columnNamesList.Add(strMinusname);

                        //推論根拠の一時ファイルからでは一時的なID・最終列が取得できないのでRaw作成不能のため
                        var variableColumRaw = new List<string>();

                        rawDataList.Add(variableColumRaw.ToArray());
                    }
                }
                else
                {
                    // Classification gets three raise columns per target value, for example two
                    // values give six reason columns, all without values.
                    foreach (var uniqueColumName in uniqueColumNames)
                    {
                        for (int i = 1; i <= 3; i++)
                        {
                            var strPlusname = string.Format("{0}の確率を上げる{1}", uniqueColumName, i.ToString());
                            columnNamesList.Add(strPlusname);

                            //推論根拠の一時ファイルからでは一時的なID・最終列が取得できないのでRaw作成不能のため
                            var variableColumRaw = new List<string>();

                            rawDataList.Add(variableColumRaw.ToArray());
                        }
                    }
                }
            }

            //入力データを含む場合
            if (predictipn.IsAddOriginalData)
            {
                // 元データをそのまま表示する
                foreach(var item in this.OutPutListItem)
                {
                     // Every input preview column is appended as it stands, values included, so
                     // these columns are the only ones after the ID that carry data.
                     columnNamesList.Add(item.ColumnName);
                        rawDataList.Add(item.RawItems.ToArray());
                }
            }
            #endregion

            //出力
            columnNames = columnNamesList.ToArray();
            // Both arrays come from the lists built above, with one value array per column name.
            rawData = rawDataList.ToArray();
        }

        /// <summary>
        /// 閾値設定用コンボボックス項目リストの生成
        /// </summary>
        /// <param name="threList"></param>
        private void CreateThresholdCmb(List<EvalMetricsInfoWrapper> threList)
        {

            foreach (var thre in threList)
            {
                //コンボボックスの値設定は小数点第二位で四捨五入
                var re = thre.GetThres();
                // The shown text is rounded to two decimals away from zero, for example 0.125
                // becomes "0.13", while the item keeps the exact threshold as its value for the
                // model.
                var item = new ComboBoxItemContext(Math.Round(re, 2, MidpointRounding.AwayFromZero).ToString(), re);

                //コンボに登録
                this.ThresholdCollection.Add(item);
            }
        }

        /// <summary>
        /// 閾値変更時処理
        /// </summary>
        private void OnThresholdChange(object parameter)
        {
            // The change is logged and then routed through RequesetUpdate, so it is merged into a
            // run already in progress instead of starting a parallel one.
            LogSendManager.TrackEvent("PredictThresholdChange");
            this.RequesetUpdate();
        }
        #endregion
    }
}
