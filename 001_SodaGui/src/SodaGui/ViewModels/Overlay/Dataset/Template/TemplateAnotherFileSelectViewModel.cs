/*
 * Drives the step where the user picks one or two extra CSV/TSV files for a dataset, either
 * through an open-file dialog or by dropping files. The owner builds the view model and then calls
 * Load, which reads the dataset's process content to choose single or double mode and to fetch the
 * matching data-pattern images. Each pick, by dialog or by drop, is checked by the model against
 * the expected input for that slot. An accepted path is stored in SelectFilePaths and shown by
 * name, and IsEnableNext is refreshed. Next passes the path array to nextEvent, and Return signals
 * returnEvent.
 */
using SodaCoreWrapper;
using SodaGui.Models.Overlay.Dataset.Template;
using SodaGui.Models;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.Properties;
using SodaGui.Utility;
using System.Windows;
using System.Windows.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using SodaGui.ViewModels.Items;
using SodaGui.Views.Overlay.Dataset;

namespace SodaGui.ViewModels.Overlay.Dataset.Template
{
    /// <summary>
    /// 追加ファイルの選択画面ビューモデルクラスの定義になります。
    /// </summary>
    public class TemplateAnotherFileSelectViewModel : SharedPropertyBase
    {
        #region メンバ変数

        /// <summary>
        /// Open-file dialog filter used by FileSelect, taken from the CSV/TSV resource string in
        /// the constructor.
        /// </summary>
        private string filter;
        private string firstFileName;
        private string secoundFileName;
        private bool isFirstFileSelect;
        private bool isSecoundFileSelect;
        private bool canDrop;
        /// <summary>
        /// Backing field for FileSelectCount; its setter also resizes SelectFilePaths.
        /// </summary>
        private FileSelectCount fileSelectCount;
        /// <summary>
        /// Extensions parsed from the dialog filter by GetSupportExtension when the view model is
        /// built.
        /// </summary>
        private List<string> supportExtension;

        #endregion;

        #region イベント

        /// <summary>
        /// Set by the owner; OnNext hands it the SelectFilePaths array itself, so empty slots reach
        /// it as null.
        /// </summary>
        public Action<string[]> nextEvent;

        /// <summary>
        /// Set by the owner; OnReturn always calls it with null.
        /// </summary>
        public Action<object> returnEvent;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 指定されたセッションから、各プロパティを初期化して、<see cref="TemplateAnotherFileSelectViewModel"/> クラスの
        /// 新しいインスタンスを作成します。
        /// </summary>
        public TemplateAnotherFileSelectViewModel(Training tm, DataSet dt, DatasetAnothorFileSelectType type)
        {
            // Dataset is needed before Load and every file check, since both read its
            // ProcessContentWrap.
            this.Dataset = dt;
            this.Model = new TemplateAnotherFileSelectModel();
            this.FirstFileSelectCommand = new SimpleCommand(this.OnFirstFileSelect);
            this.SecoundFileSelectCommand = new SimpleCommand(this.OnSecountFileSelect);
            this.MultiSelectFirstDropCmd = new SimpleCommand(OnMultiSelectFirstDrop);
            this.MultiSelectSecoundDropCmd = new SimpleCommand(OnMultiSelectSecoundDrop);
            this.NextCmd = new SimpleCommand(OnNext);
            this.ReturnCmd = new SimpleCommand(OnReturn);

            this.filter = Resources.IDS_ProjectTop_CSVTSVFilter;
            // Starts with one slot so IsEnableNext and the first-slot handlers work before Load
            // sets the real file count.
            this.SelectFilePaths = new string[1];
            this.CanDrop = true;
            this.supportExtension = this.GetSupportExtension(Resources.IDS_ProjectTop_CSVTSVFilter);

            // IsEnableNext is computed rather than stored, so bindings pick up a new value only
            // when this notification is raised.
            NotifyPropertyChanged("IsEnableNext");

            // SelectType must be set before any file check, since CheckTargetIndexFileMatch and
            // Load both read it.
            this.SelectType = type;
            this.Training = tm;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// ライブラリのモデルを取得します。
        /// </summary>
        public TemplateAnotherFileSelectModel Model { get; private set; }

        /// <summary>
        /// 次へボタンを押した時の処理を実行するコマンド
        /// </summary>
        public ICommand NextCmd { get; private set; }

        /// <summary>
        /// 戻るボタンを押した時の処理を実行するコマンド
        /// </summary>
        public ICommand ReturnCmd { get; private set; }

        /// <summary>
        /// データセットのプロパティを取得します。
        /// </summary>
        public DataSet Dataset { get; private set; }

        /// <summary>
        /// 学習モデルのプロパティを取得します。
        /// </summary>
        public Training Training { get; private set; }

        /// <summary>
        /// １つ目のファイル選択時処理
        /// </summary>
        public ICommand FirstFileSelectCommand { get; private set; }

        /// <summary>
        /// ２つ目のファイル選択時処理
        /// </summary>
        public ICommand SecoundFileSelectCommand { get; private set; }

        /// <summary>
        /// マルチ選択時の１つ目のファイルドロップ時処理
        /// </summary>
        public ICommand MultiSelectFirstDropCmd { get; private set; }

        /// <summary>
        /// マルチ選択時の２つ目のファイルドロップ時処理
        /// </summary>
        public ICommand MultiSelectSecoundDropCmd { get; private set; }

        /// <summary>
        /// 評価用判定
        /// </summary>
        public bool IsEvaluationSelectMode => SelectType == DatasetAnothorFileSelectType.Evaluation;

        /// <summary>
        /// 追加ファイル選択タイプ
        /// </summary>
        public DatasetAnothorFileSelectType SelectType { get; private set; }

        /// <summary>
        /// 次へボタンが押せるかどうか
        /// </summary>
        public bool IsEnableNext
        {
            // Next is enabled only when the array length matches the mode and every slot is
            // non-empty. For example, in Double mode with a length-2 array holding only the first
            // path, the result is false.
            get
            {
                bool enableNext = false;

                // Any FileSelectCount value other than Single or Double leaves Next disabled.
                if (this.FileSelectCount == FileSelectCount.Single)
                {
                    if (this.SelectFilePaths.Length == 1)
                    {
                        enableNext = !String.IsNullOrEmpty(this.SelectFilePaths[0]);
                    }
                }
                else if (this.FileSelectCount == FileSelectCount.Double)
                {
                    if (this.SelectFilePaths.Length == 2)
                    {
                        enableNext = !String.IsNullOrEmpty(this.SelectFilePaths[0]) &&
                            !String.IsNullOrEmpty(this.SelectFilePaths[1]);
                    }
                }

                return enableNext;
            }
        }

        /// <summary>
        /// ファイル選択結果
        /// </summary>
        public string[] SelectFilePaths { get; private set; }

        /// <summary>
        /// 追加で選択するファイルの数
        /// </summary>
        public FileSelectCount FileSelectCount
        {
            // The getter returns the stored count; the private setter also rebuilds the path
            // array.
            get
            {
                return this.fileSelectCount;
            }

            private set
            {
                // A new array replaces the old one, so any paths picked earlier are discarded
                // whenever the count is assigned.
                switch (value)
                {
                    case FileSelectCount.Single:
                        this.SelectFilePaths = new string[1];
                        break;

                    case FileSelectCount.Double:
                        this.SelectFilePaths = new string[2];
                        break;

                    // Unknown counts fall back to a single slot, matching Single.
                    default:
                        this.SelectFilePaths = new string[1];
                        break;
                }

                // The array is resized before the count is stored, so anything reacting to the
                // count change already sees an array of the new size.
                this.SetProperty(ref this.fileSelectCount, value);
            }
        }

        /// <summary>
        /// １つ目に選択したファイル名
        /// </summary>
        public string FirstFileName
        {
            get
            {
                return this.firstFileName;
            }

            private set
            {
                this.SetProperty(ref this.firstFileName, value);
            }
        }

        /// <summary>
        /// ２つ目に選択したファイル名
        /// </summary>
        public string SecoundFileName
        {
            get
            {
                return this.secoundFileName;
            }

            private set
            {
                this.SetProperty(ref this.secoundFileName, value);
            }
        }

        /// <summary>
        /// １つ目のファイルを選択したかどうか
        /// </summary>
        public bool IsFirstFileSelect
        {
            get
            {
                return this.isFirstFileSelect;
            }

            private set
            {
                this.SetProperty(ref this.isFirstFileSelect, value);
            }
        }

        /// <summary>
        /// ２つ目のファイルを選択したかどうか
        /// </summary>
        public bool IsSecoundFileSelect
        {
            get
            {
                return this.isSecoundFileSelect;
            }

            private set
            {
                this.SetProperty(ref this.isSecoundFileSelect, value);
            }
        }

        /// <summary>
        /// ファイルをドロップできるかどうか
        /// </summary>
        public bool CanDrop
        {
            get
            {
                return this.canDrop;
            }

            set
            {
                // Cleared while the file dialog is open and set again afterwards, so drop targets
                // bound to it are disabled during a dialog pick.
                this.SetProperty<bool>(ref this.canDrop, value);
            }
        }

        /// <summary>
        /// データ型イメージ
        /// </summary>
        public DataPatternImageItem FirstPatternImage { get; set; }

        /// <summary>
        /// データ型イメージ
        /// </summary>
        public DataPatternImageItem SecoundPatternImage { get; set; }

        #endregion

        /// <summary>
        /// 初期化されています。
        /// </summary>
        public void Load()
        {
            // Without process content, the count stays at its default and no pattern images are
            // loaded.
            if (this.Dataset.ProcessContentWrap != null)
            {
                // Assigning the count here resizes SelectFilePaths, so Load has to run before any
                // file is picked.
                this.FileSelectCount = this.Model.GetFileSelectCount(this.Dataset.ProcessContentWrap);

                // The evaluation flag selects which set of pattern images the model returns.
                var imageItemList = this.Model.GetDatapatternImage(this.Dataset, IsEvaluationSelectMode);

                if (imageItemList.Any())
                {
                    switch (this.FileSelectCount)
                    {
                        case FileSelectCount.Single:
                            // Single mode uses only the first image.
                            if (0 < imageItemList.Count)
                            {
                                this.FirstPatternImage = imageItemList[0];
                            }
                            break;

                        case FileSelectCount.Double:
                            // Double mode needs at least two images. With only one, neither
                            // pattern image property is set.
                            if (1 < imageItemList.Count)
                            {
                                this.FirstPatternImage = imageItemList[0];
                                this.SecoundPatternImage = imageItemList[1];
                            }
                            break;
                    }
                }
            }
        }

        #region プライベートメソッド

        /// <summary>
        /// フィルタで指定されている拡張子を配列で返します。
        /// </summary>
        /// <param name="filter">OpenFileDialogのフィルタ</param>
        /// <returns>拡張子リスト</returns>
        private List<string> GetSupportExtension(string filter)
        {
            // Splits the filter on '|' and keeps the odd-indexed parts, which are the patterns in
            // dialog-filter syntax. Each pattern is cut from its first '.', so "Text|*.txt" yields
            // ".txt". Parts without a '.' are skipped. A null or empty filter gives an empty list.
            var ret = new List<string>();

            if (!String.IsNullOrEmpty(filter))
            {
                // フィルター * 記号付ついてる拡張子を取得する
                char[] sep = new char[] { '|' };
                string[] filters = filter.Split(sep);

                for (int i = 1; i < filters.Count(); i += 2)
                {
                    int index = filters[i].IndexOf('.');
                    if (0 <= index)
                    {
                        ret.Add(filters[i].Substring(index));
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 1つ目のファイルをシングル選択時の選択時処理
        /// </summary>
        /// <param name="parameter">コマンドにバインドすパラメータ</param>
        private void OnFirstFileSelect(object parameter)
        {
            // FileSelect resets CanDrop to true in its own finally block, so the validation and
            // any error box below run with dropping allowed again.
            this.CanDrop = false;
            string selectFilePath = this.FileSelect();

            // ファイル選択成功ならば
            if (!String.IsNullOrEmpty(selectFilePath))
            {
                // 指定したファイル番目が、選択したファイルの項目数と合うかどうか
                if (this.CheckTargetIndexFileMatch(selectFilePath, 0))
                {
                    this.IsFirstFileSelect = true;
                    this.SelectFilePaths[0] = selectFilePath;
                    this.FirstFileName = FileUtility.GetFileName(selectFilePath);
                    NotifyPropertyChanged("IsEnableNext");
                }
                // 失敗
                else
                {
                    // The same resource key and message text are used for every rejected file in
                    // this class.
                    string BoxMessage = Resources.IDS_DatasetAnothorFile_ErrorMsg;
                    MsgBoxPresenter.ShowOverlayMessageBox(
                        "IDS_DatasetAnothorFile_ErrorMsg",
                        null,
                        BoxMessage,
                        null,
                        MsgButtonStyle.OK,
                        HorizontalAlignment.Center,
                        MsgBoxTextColor.Black);
                }
            }

            // Restores drop targets even when the dialog was cancelled, which returns an empty
            // path.
            this.CanDrop = true;
        }

        /// <summary>
        /// 2つ目のファイルをシングル選択時の選択時処理
        /// </summary>
        /// <param name="parameter">コマンドにバインドすパラメータ</param>
        private void OnSecountFileSelect(object parameter)
        {
            // Same flow as OnFirstFileSelect, but validated against index 1 and stored in the
            // second slot of SelectFilePaths.
            this.CanDrop = false;
            string selectFilePath = this.FileSelect();

            // ファイル選択成功ならば
            if (!String.IsNullOrEmpty(selectFilePath))
            {
                // 指定したファイル番目が、選択したファイルの項目数とが合うかどうか
                if (this.CheckTargetIndexFileMatch(selectFilePath, 1))
                {
                    this.IsSecoundFileSelect = true;
                    // Writes slot 1, which exists only after Load has set Double mode.
                    this.SelectFilePaths[1] = selectFilePath;
                    this.SecoundFileName = FileUtility.GetFileName(selectFilePath);

                    NotifyPropertyChanged("IsEnableNext");
                }
                // 失敗
                else
                {
                    string BoxMessage = Resources.IDS_DatasetAnothorFile_ErrorMsg;
                    MsgBoxPresenter.ShowOverlayMessageBox(
                        "IDS_DatasetAnothorFile_ErrorMsg",
                        null,
                        BoxMessage,
                        null,
                        MsgButtonStyle.OK,
                        HorizontalAlignment.Center,
                        MsgBoxTextColor.Black);
                }
            }

            this.CanDrop = true;
        }

        /// <summary>
        /// Valueオブジェクトのファイルドロップ時処理
        /// </summary>
        /// <param name="parameter">コマンドにバインドすパラメータ</param>
        private void OnMultiSelectFirstDrop(object parameter)
        {
            // Only the first dropped path is used; any other dropped files are ignored. Unlike the
            // dialog handlers, this one does not touch CanDrop.
            string filePath = (parameter as string[]).FirstOrDefault();
            if (!string.IsNullOrEmpty(filePath))
            {
                // 指定したファイル番目が、選択したファイルの項目数と合うかどうか
                if (this.CheckTargetIndexFileMatch(filePath, 0))
                {
                    this.IsFirstFileSelect = true;
                    this.SelectFilePaths[0] = filePath;
                    this.FirstFileName = FileUtility.GetFileName(filePath);
                    NotifyPropertyChanged("IsEnableNext");
                }
                // 失敗
                else
                {
                    var BoxMessage = Resources.IDS_DatasetAnothorFile_ErrorMsg;
                    MsgBoxPresenter.ShowOverlayMessageBox(
                        "IDS_DatasetAnothorFile_ErrorMsg",
                        null,
                        BoxMessage,
                        null,
                        MsgButtonStyle.OK,
                        HorizontalAlignment.Center,
                        MsgBoxTextColor.Black);
                }
            }
        }

        /// <summary>
        /// Retのファイルドロップ時処理
        /// </summary>
        /// <param name="parameter">コマンドにバインドすパラメータ</param>
        private void OnMultiSelectSecoundDrop(object parameter)
        {
            // Second-slot counterpart of OnMultiSelectFirstDrop; it uses only the first dropped
            // path and validates it against index 1.
            string filePath = (parameter as string[]).FirstOrDefault();
            if (!string.IsNullOrEmpty(filePath))
            {
                // 指定したファイル番目が、選択したファイルの項目数とが合うかどうか
                if (this.CheckTargetIndexFileMatch(filePath, 1))
                {
                    this.IsSecoundFileSelect = true;
                    // Writes slot 1, which exists only after Load has set Double mode.
                    this.SelectFilePaths[1] = filePath;
                    this.SecoundFileName = FileUtility.GetFileName(filePath);
                    NotifyPropertyChanged("IsEnableNext");
                }
                // 失敗
                else
                {
                    var BoxMessage = Resources.IDS_DatasetAnothorFile_ErrorMsg;
                    MsgBoxPresenter.ShowOverlayMessageBox(
                        "IDS_DatasetAnothorFile_ErrorMsg",
                        null,
                        BoxMessage,
                        null,
                        MsgButtonStyle.OK,
                        HorizontalAlignment.Center,
                        MsgBoxTextColor.Black);
                }
            }
        }

        /// <summary>
        /// 指定したファイル番目が、選択したファイルの項目数と合うかどうか
        /// </summary>
        /// <param name="selectFilePath">選択したファイルのパス</param>
        /// <param name="targetFileIndex">選択した指定ファイルの目番号</param>
        private bool CheckTargetIndexFileMatch(string selectFilePath, int targetFileIndex)
        {
            // モデル情報
            LearningModelWrapper model = null;
            // Without a Training, a null learning model is passed, and the model's check runs
            // without one.
            if (this.Training != null)
            {
                model = this.Training.UsingLeaningModel;
            }

            // The flag is true only for Prediction, so Evaluation and other selection types are
            // checked the non-prediction way.
            return this.Model.CheckInputFileMatching(
                    selectFilePath,
                    targetFileIndex,
                    this.SelectType == DatasetAnothorFileSelectType.Prediction,
                    model,
                    this.Dataset.ProcessContentWrap);
        }

        #endregion

        #region 共通メソッド

        /// <summary>
        /// ファイルを選択します。
        /// </summary>
        /// <returns>選択したファイル。未選択の場合は、string.Empty</returns>
        private string FileSelect()
        {
            // Returns string.Empty when the dialog is cancelled or closed, since ShowDialog then
            // gives false or null rather than true.
            string ret = string.Empty;
            this.CanDrop = false;

            try
            {
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();

                openFileDialog.Filter = this.filter;
                // FilterIndex is 1-based, so the dialog opens on the first filter pair.
                openFileDialog.FilterIndex = 1; // 表示するフィルタの指定

                bool? result = openFileDialog.ShowDialog();
                if (result != true)
                {
                    return ret;
                }

                ret = openFileDialog.FileName;
            }
            finally
            {
                // Runs on the early return as well, so CanDrop is restored on every exit from this
                // method.
                this.CanDrop = true;
            }

            return ret;
        }

        /// <summary>
        /// 戻るボタンクリック時の処理です。
        /// </summary>
        /// <param name="parameter">戻るボタンにバインドする値</param>
        private void OnReturn(object parameter)
        {
            this.returnEvent?.Invoke(null);
        }

        /// <summary>
        /// 次へボタンクリック時の処理です。
        /// </summary>
        /// <param name="parameter">次へボタンにバインドする値</param>
        private void OnNext(object parameter)
        {
            this.nextEvent?.Invoke(this.SelectFilePaths);
        }
        #endregion
    }
}
