/*
 * Backs the wizard page that previews the prediction input before prediction runs. OnInit or
 * OnInitFromDataCombine reads the first DisplayRawCount values of each column into ListItems and
 * marks the column whose name equals the training's prediction target. A second read fetches the
 * raw column-name list on its own. Both methods report failure through out parameters instead of
 * throwing, turning core errors into a message ID, text and manual reference. OnLoaded then
 * scrolls to the target column through ScrollCommand, and Next hands the raw column names and the
 * items to GoNextEvent.
 */
using System.Collections.Generic;
using System.Windows.Input;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.Utility;
using SodaGui.Models;
using SodaGui.Properties;
using System.IO;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// Ver3.4.0 X's 予測実行ウィザードの予測データ確認画面の ViewModel です。
    /// </summary>
    internal class PredictionInputPreviewViewModel : PredictionWizardPageViewModelBase
    {


        /// <summary>
        /// Supplies the prediction target name used for marking and for Description, and in the
        /// combine case also the core preprocessing wrapper and the combined-table settings.
        /// </summary>
        private readonly Training training;

        /// <summary>
        /// 本画面で対象とする予測ファイルのパス
        /// </summary>
        private readonly string predictionFilePath;

        /// <summary>
        /// バックエンドの処理で利用する作為的なカラム名でないカラム名群を表示する。
        /// </summary>
        private string[] rawColumnNames;

        public PredictionInputPreviewViewModel(Training training, string predictionFilePath) : base(PredictionWizardPhase.Prediction)
        {
            this.training = training;
            this.predictionFilePath = predictionFilePath;

            // Stays null until an init method succeeds; OnNext passes on whatever value it holds.
            this.rawColumnNames = null;

            CloseCmd = new SimpleCommand(OnClose);
            BackCmd = new SimpleCommand(OnBack);
            NextCmd = new SimpleCommand(OnNext);

            // FileName keeps only the last path segment. ListItems stays null until OnInit or
            // OnInitFromDataCombine fills it, and OnLoaded depends on that.
            this.FileName = Path.GetFileName(predictionFilePath);
            this.ListItems = null;
        }

        #region Property

        /// <summary>
        /// GoBackEvent and GoNextEvent are invoked without a null check, so the page owner must
        /// subscribe before Back or Next is used.
        /// </summary>
        public event System.Action GoBackEvent;
        public event System.Action<string[], List<ListItem>> GoNextEvent;
        public ICommand BackCmd { get; private set; }

        public ICommand NextCmd { get; private set; }

        public string FileName { get; private set; }

        public List<ListItem> ListItems { get; private set; }

        /// <summary>
        /// Assigned from outside; OnLoaded executes it with the prediction-target row, so it must
        /// be set before the page loads whenever such a row exists.
        /// </summary>
        public ICommand ScrollCommand { get; set; }

        /// <summary>
        /// Rebuilt on every read from the format resource and the current prediction target name.
        /// </summary>
        public string Description => string.Format(Resources.IDS_PredictionWizard_InputPreviewDescription, training.PredictionTargetName);
        

        #endregion

        #region Event Handler

        /// <summary>
        /// Closeボタンを押した際の動作
        /// </summary>
        /// <param name="parameter"></param>
        private async void OnClose(object parameter)
        {
            LogSendManager.TrackEvent("PredictionClose");
            var msg = Properties.Resources.IDS_PredictionProgress_NoSaveMsg;
            // The page closes only when the user confirms with OK; any other answer keeps the
            // wizard open.
            if (await MsgBoxPresenter.ShowMessageBoxAsync("PredictionCloseConfirmDialog", null, msg, MsgButtonStyle.OKCancel) == MsgResultState.OK)
            {
                this.CallCloseEvent();
            }
        }


        /// <summary>
        /// Backボタンを押した際の動作
        /// </summary>
        /// <param name="parameter"></param>
        private void OnBack(object parameter)
        {
            this.GoBackEvent();
        }

        /// <summary>
        /// Nextボタンを押した際の動作
        /// </summary>
        /// <param name="parameter"></param>
        private void OnNext(object parameter)
        {
            this.GoNextEvent(this.rawColumnNames, this.ListItems);
        }

        #endregion

        #region Method

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="msgID">表示メッセージのID</param>
        /// <param name="errorMsg">エラーメッセージ</param>
        /// <param name="manualLink">現在の言語に一致するマニュアルへのリンク</param>
        /// <param name="manualText">マニュアルの場所を表す文字列</param>
        /// <returns>処理の成否</returns>
        public bool OnInit(out string msgID, out string errorMsg, out string manualLink, out string manualText)
        {
            try
            {
                // The first read returns, per column, up to DisplayRawCount raw values, and takes
                // the training's prediction target name and a question-mark string as extra
                // arguments. allColumnRawText is indexed in step with allColumnNames.
                SodaCoreWrapperUtility.ReadRawData(
                                this.predictionFilePath,
                                PredictionInputPreviewViewModel.DisplayRawCount,
                                out string[] allColumnNames,
                                out string[][] allColumnRawText,
                                this.training.PredictionTargetName,
                                "?");

                string predictionTargetName = this.training.PredictionTargetName;

                this.ListItems = new List<ListItem>();

                for (int i = 0; i < allColumnNames.Length; i++)
                {
                    string[] rawTexts = allColumnRawText[i];
                    // This is an exact, case-sensitive string comparison. If no column matches, no
                    // row is marked and OnLoaded does not scroll.
                    bool isPredictionTarget = (allColumnNames[i] == predictionTargetName);

                    this.ListItems.Add(new ListItem(allColumnNames[i], rawTexts, isPredictionTarget));
                }

                // The second read asks for zero values and passes null for both extra arguments,
                // so only its column-name list is used. These names are kept apart from ListItems
                // for the next step.
                SodaCoreWrapperUtility.ReadRawData(
                                this.predictionFilePath,
                                0,
                                out string[] rawColumnsAll,
                                out string[][] _,
                                null,
                                null);

                this.rawColumnNames = rawColumnsAll;
            }
            catch (SodaCoreWrapper.SodaCoreException e)
            {
                // SodaCoreException codes are mapped to message text, and the same call fills
                // msgID, manualLink and manualText.
                errorMsg = SodaCoreWrapperUtility.GetSodaRetErrorMsgOnPredict(e.ErrorCode, out msgID, out manualLink, out manualText, e.GetErrorInfo());
                return false;
            }
            catch (System.Exception)
            {
                // Any other exception, including one from the second read after ListItems was
                // rebuilt, reports the generic cannot-read-file message with no manual reference.
                errorMsg = Resources.IDS_ProjectTop_CannotReadTrainFile;
                msgID = "IDS_ProjectTop_CannotReadTrainFile";
                manualLink = string.Empty;
                manualText = string.Empty;
                return false;
            }
            // Success clears all four out values to empty strings.
            msgID = string.Empty;
            errorMsg = string.Empty;
            manualLink = string.Empty;
            manualText = string.Empty;

            return true;
        }

        /// <summary>
        /// 結合データからの初期化。結合データが全て読み込まれているかどうか（予測データ）で目的処理を変更する。
        /// </summary>
        /// <param name="isCompleteDataCombine">結合データが全て読み込まれているかどうか</param>
        /// <param name="msgID">メッセージID</param>
        /// <param name="errorMsg">エラーメッセージ</param>
        /// <param name="manualLink">マニュアルリンク</param>
        /// <param name="manualText">マニュアルのテキスト</param>
        /// <returns></returns>
        public bool OnInitFromDataCombine(bool isCompleteDataCombine, out string msgID, out string errorMsg, out string manualLink, out string manualText)
        {
            try
            {
                SodaCoreWrapper.DataSetPredictPreprocWrapper dataSetPredictPreprocWrapper = this.training.Core.DatasetPredictPreprocWrap;
                // The core's prediction data path comes from table 0, dataset 0 of the
                // preprocessing wrapper. In both branches below it is the source of the raw column
                // names.
                string predictionDataPath = dataSetPredictPreprocWrapper.GetDataSetTableForPredict(0).GetDataSetAt(0).GetDataPath().ToString();

                // When combining is complete, the preview rows come from predictionFilePath as in
                // OnInit, but the raw column names come from predictionDataPath.
                if (isCompleteDataCombine)
                {
                    SodaCoreWrapperUtility.ReadRawData(
                                this.predictionFilePath,
                                PredictionInputPreviewViewModel.DisplayRawCount,
                                out string[] allColumnNames,
                                out string[][] allColumnRawText,
                                this.training.PredictionTargetName,
                                "?");

                    string predictionTargetName = this.training.PredictionTargetName;
                    this.ListItems = new List<ListItem>();

                    for (int i = 0; i < allColumnNames.Length; i++)
                    {
                        string[] rawTexts = allColumnRawText[i];
                        bool isPredictionTarget = (allColumnNames[i] == predictionTargetName);

                        this.ListItems.Add(new ListItem(allColumnNames[i], rawTexts, isPredictionTarget));
                    }

                    SodaCoreWrapperUtility.ReadRawData(
                                predictionDataPath,
                                0,
                                out string[] rawColumnsAll,
                                out string[][] _,
                                null,
                                null);

                    this.rawColumnNames = rawColumnsAll;
                }
                else
                {

                    // Otherwise the preview rows are read from predictionDataPath itself.
                    SodaCoreWrapperUtility.ReadRawData(
                                predictionDataPath,
                                PredictionInputPreviewViewModel.DisplayRawCount,
                                out string[] allColumnNames,
                                out string[][] allColumnRawText,
                                this.training.PredictionTargetName,
                                "?");

                    string predictionTargetName = this.training.PredictionTargetName;
                    this.ListItems = new List<ListItem>();

                    for (int i = 0; i < allColumnNames.Length; i++)
                    {
                        string[] rawTexts = allColumnRawText[i];
                        bool isPredictionTarget = (allColumnNames[i] == predictionTargetName);

                        this.ListItems.Add(new ListItem(allColumnNames[i], rawTexts, isPredictionTarget));
                    }

                    // 未読込ファイルのテーブル分
                    int tableIndex = 0;
                    // tableIndex counts loop passes, not combinedTable.TableIndex, so only the
                    // first entry of CombinedTableList is treated as the base table. dummyList is
                    // one shared empty list used as the raw values of every placeholder row.
                    List<string> dummyList = new List<string>();
                    foreach (Training.CombinedTable combinedTable in this.training.CombinedTableList)
                    {
                        // The source file name is read from the core table at the entry's own
                        // TableIndex, and the columns to add are looked up by its TableName.
                        string fileName = dataSetPredictPreprocWrapper.GetDataSetTableForPredict(combinedTable.TableIndex).GetDataSetAt(0).GetName().ToString();
                        List<string> joinColumnList = this.training.HorizontalDatacombineColumnDictionary[combinedTable.TableName];

                        if (tableIndex != 0)
                        {
                            // 結合基準表以外のならば、列を追加する。
                            foreach (string joinColumn in joinColumnList)
                            {
                                // Example: with CombinedTableList [base, T1] and T1 mapped to
                                // columns a and b, rows a and b are appended after the columns
                                // read above. They are flagged IsCombineNotLoaded, have
                                // FromFileName set to T1's file name, and carry no raw values.
                                ListItem item = new ListItem(joinColumn, dummyList, false);
                                item.IsCombineNotLoaded = true;
                                item.FromFileName = fileName;

                                this.ListItems.Add(item);
                            }
                        }

                        ++tableIndex;
                    }

                    SodaCoreWrapperUtility.ReadRawData(
                                predictionDataPath,
                                0,
                                out string[] rawColumnsAll,
                                out string[][] _,
                                null,
                                null);

                    // The raw column names here come from predictionDataPath alone, independent of
                    // the placeholder rows appended to ListItems.
                    this.rawColumnNames = rawColumnsAll;
                }
            }
            catch (SodaCoreWrapper.SodaCoreException e)
            {
                errorMsg = SodaCoreWrapperUtility.GetSodaRetErrorMsgOnPredict(e.ErrorCode, out msgID, out manualLink, out manualText, e.GetErrorInfo());
                return false;
            }
            catch (System.Exception)
            {
                errorMsg = Resources.IDS_ProjectTop_CannotReadTrainFile;
                msgID = "IDS_ProjectTop_CannotReadTrainFile";
                manualLink = string.Empty;
                manualText = string.Empty;
                return false;
            }
            msgID = string.Empty;
            errorMsg = string.Empty;
            manualLink = string.Empty;
            manualText = string.Empty;

            return true;
        }

        public override void OnLoaded()
        {
            // Find returns the first marked row. If ListItems is still null this call throws, so
            // an init method must have succeeded before the page loads.
            var item = this.ListItems.Find(listItem => listItem.IsPredictionTarget);
            if (item != null)
            {
                this.ScrollCommand.Execute(item);
            }
        }
        #endregion

        /// <summary>
        /// One preview row per column, holding its name, its first raw values and flags.
        /// IsCombineNotLoaded and FromFileName are set only on placeholder rows for combined tables
        /// that are not yet loaded.
        /// </summary>
        public class ListItem : SharedPropertyBase
        {
            public ListItem(string columnName, IEnumerable<string> rawItems, bool isPredictionTarget)
            {
                this.ColumnName = columnName;
                this.RawItems = rawItems;
                this.IsPredictionTarget = isPredictionTarget;
            }

            public string ColumnName { get; private set; }              // 列名
            public IEnumerable<string> RawItems { get; private set; }   // 表示行数首からのrawデータ

            public bool IsPredictionTarget { get; private set; }        // 予測対象列

            /// <summary>
            /// 対象となる列が読み込まれていないか
            /// </summary>
            public bool IsCombineNotLoaded { get; set; }

            /// <summary>
            /// 読み込まれていない情報ならば教える
            /// </summary>
            public string FromFileName { get; set; }
        }

        /// <summary>
        /// 表示行数定義
        /// </summary>
        public static int DisplayRawCount = 10;
    }
}
