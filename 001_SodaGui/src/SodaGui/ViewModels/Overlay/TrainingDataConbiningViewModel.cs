/*
 * Data combining page of the training wizard. It starts from a base training file and lets the
 * user add files. For each file it reads only the header and guesses whether the file adds rows
 * (vertical) or adds columns through a key column (horizontal). SetUpJoiner turns the current
 * Files list into the core's combine configuration and is called by both Preview and Next, so they
 * always use the latest list. BuildJoinedTrainingData builds the joined set, exports it as CSV
 * into the training folder, records table order and counts on the Training, and reloads the
 * training data from that CSV. Preview and Next need at least one added file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.Views.Overlay;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// 学習ウィザードのデータ結合ページのビューモデル。学習データに、行を足すファイル (縦結合) と、
    /// キー列で列を足すファイル (横結合) を加え、結合した学習データを作る。
    /// </summary>
    internal class TrainingDataConbiningViewModel : TrainingWizardPageViewModelBase
    {
        /// <summary>結合するファイル</summary>
        public class CombineFileItem : SharedPropertyBase
        {
            private bool isVertical;
            private string keyColumnName;
            private string baseKeyColumnName;

            public string FilePath { get; set; }
            public string FileName => FileUtility.GetFileName(FilePath);
            public List<string> ColumnNames { get; set; }

            /// <summary>行を足す (縦結合) か</summary>
            public bool IsVertical
            {
                get => isVertical;
                set => SetProperty(ref isVertical, value);
            }

            /// <summary>このファイルのキー列 (横結合)</summary>
            public string KeyColumnName
            {
                get => keyColumnName;
                set => SetProperty(ref keyColumnName, value);
            }

            /// <summary>学習データのキー列 (横結合)</summary>
            public string BaseKeyColumnName
            {
                get => baseKeyColumnName;
                set => SetProperty(ref baseKeyColumnName, value);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="tm">学習データを読み込んだ学習</param>
        /// <param name="copySource">コピー元 (データ結合を使ったモデルなら、その結合を初期値にする)</param>
        public TrainingDataConbiningViewModel(Training tm, Training copySource) : base(TrainingWizardPhase.DataCombine)
        {
            Training = tm;
            // When the training already uses combining, its pre-combine source becomes the base.
            // The new combine then starts from the original data, not from a previously joined
            // output.
            BaseFilePath = tm.IsUseDataCombine && !string.IsNullOrEmpty(tm.DataCombineSourceFilePath) ? tm.DataCombineSourceFilePath : tm.TrainingDataPath;
            BaseColumnNames = ReadColumnNames(BaseFilePath);
            Files = new ObservableCollection<CombineFileItem>();
            // A copied model's combine is restored only when the copy source used combining and
            // its core statistics are present.
            if (copySource != null && copySource.IsUseDataCombine && copySource.Core.DataSetStatistics != null)
            {
                AddFromConcatInfo(copySource.Core.DataSetStatistics.GetDataSetConcatInfo());
            }

            AddFileCmd = new SimpleCommand(OnAddFile);
            // A drop parameter that is not a string array is treated as empty. Each dropped path
            // goes through AddFile's checks.
            DropCmd = new SimpleCommand(p => ((p as string[]) ?? new string[0]).ForEachX(AddFile));
            // A null or non-item parameter removes nothing, because ObservableCollection.Remove
            // just returns false.
            RemoveFileCmd = new SimpleCommand(p => Files.Remove(p as CombineFileItem));
            PreviewCmd = new SimpleCommand(OnPreview, p => Files.Any());
            NextCmd = new SimpleCommand(OnNext, p => Files.Any());
            BackCmd = new SimpleCommand(p => GoBackEvent?.Invoke());
            CloseCmd = new SimpleCommand(p => CallCloseEvent());
        }

        public Training Training { get; private set; }

        /// <summary>元の学習データ</summary>
        public string BaseFilePath { get; private set; }
        public string BaseFileName => FileUtility.GetFileName(BaseFilePath);
        public List<string> BaseColumnNames { get; private set; }

        public ObservableCollection<CombineFileItem> Files { get; private set; }

        public ICommand AddFileCmd { get; private set; }
        public ICommand DropCmd { get; private set; }
        public ICommand RemoveFileCmd { get; private set; }
        public ICommand PreviewCmd { get; private set; }
        public ICommand NextCmd { get; private set; }
        public ICommand BackCmd { get; private set; }

        public event Action GoNextEvent;
        public event Action GoBackEvent;

        private static List<string> ReadColumnNames(string path)
        {
            string[] names;
            string[][] rows;
            // Only one data row is requested, since only the header names are needed. A null names
            // result becomes an empty list, so later Contains and SequenceEqual calls still work.
            SodaCoreWrapperUtility.ReadRawData(path, 1, out names, out rows);
            return names?.ToList() ?? new List<string>();
        }

        private void AddFromConcatInfo(DataSetConcatInfoWrapper info)
        {
            // Table 0 holds the row-stacked datasets, and its dataset 0 is the base file itself,
            // so d starts at 1 there. Every dataset in later tables is a column-joined file. For
            // example, tables [base, a.csv] and [b.csv] give a.csv as vertical and b.csv as
            // horizontal.
            for (int t = 0; t < info.GetTableCount(); t++)
            {
                var table = info.GetSourceDataSetTable(t);
                for (int d = (t == 0 ? 1 : 0); d < table.GetDataSetCount(); d++)
                {
                    var path = table.GetDataSetAt(d).GetDataPath().ToString();
                    // Files no longer on disk are skipped silently.
                    if (File.Exists(path))
                    {
                        AddFile(path);
                        // The item's direction is set from the table it came from, replacing the
                        // guess AddFile made from its columns.
                        Files.Last().IsVertical = t == 0;
                    }
                }
            }
        }

        private void OnAddFile(object parameter)
        {
            var dlg = new OpenFileDialog() { Filter = Resources.IDS_ProjectTop_CSVTSVFilter, Multiselect = true };
            if (dlg.ShowDialog() == true)
            {
                // Each selected file goes through AddFile, so missing files and paths already
                // listed are dropped.
                dlg.FileNames.ForEachX(AddFile);
            }
        }

        private void AddFile(string path)
        {
            // Duplicates are detected by exact path string comparison.
            if (!File.Exists(path) || Files.Any(f => f.FilePath == path))
            {
                return;
            }
            var columns = ReadColumnNames(path);
            // The key is the first column of the new file, in that file's order, whose name also
            // exists in the base. It is used for both sides. For example, new columns [date, id,
            // x] with base [id, date] give "date". If no name is shared, the key is null.
            var common = columns.FirstOrDefault(BaseColumnNames.Contains);
            // IsVertical is guessed true only when the new file's column names equal the base's
            // names in the same order.
            Files.Add(new CombineFileItem
            {
                FilePath = path,
                ColumnNames = columns,
                IsVertical = columns.SequenceEqual(BaseColumnNames),
                KeyColumnName = common,
                BaseKeyColumnName = common,
            });
        }

        /// <summary>
        /// 結合の設定を学習のデータ結合オブジェクトに入れる
        /// </summary>
        public void SetUpJoiner()
        {
            // The combine object is initialized on every call before any source is added, then
            // filled from the current Files list.
            Training.Core.InitDataCombineObj();
            var joiner = Training.Core.DatasetPreprocWrap;
            // The base file goes into table 0, named by its file name without extension.
            joiner.AddSourceDataSet(0, CoreStringWrapper.FromString(FileUtility.GetFileNameWithoutExtension(BaseFilePath)), PathStringWrapper.FromString(BaseFilePath));
            foreach (var f in Files.Where(f => f.IsVertical))
            {
                // Vertical files are added to table 0 with no name, stacking their rows under the
                // base.
                joiner.AddSourceDataSet(0, null, PathStringWrapper.FromString(f.FilePath));
            }
            // Each horizontal file gets its own table starting at 1, plus a relation from the base
            // key column to its own key column. For example, two horizontal files use tables 1 and
            // 2.
            int index = 1;
            foreach (var f in Files.Where(f => !f.IsVertical))
            {
                joiner.AddSourceDataSet(index, CoreStringWrapper.FromString(FileUtility.GetFileNameWithoutExtension(f.FilePath)), PathStringWrapper.FromString(f.FilePath));
                joiner.AddTableRelation(index, CoreStringWrapper.FromString(f.BaseKeyColumnName), CoreStringWrapper.FromString(f.KeyColumnName));
                index++;
            }
        }

        /// <summary>結合したデータセットを作り、学習データとして読み込む</summary>
        public void BuildJoinedTrainingData()
        {
            SetUpJoiner();
            var joiner = Training.Core.DatasetPreprocWrap;
            // The build task is joined immediately, so this call blocks until the joined data set
            // exists. The using block disposes the task afterwards.
            using (var task = joiner.BuildJoinedDataSetAsync(Training.CvInfo, null, null))
            {
                task.Join();
            }
            string joinedPath = Path.Combine(Training.TrainingPath, Resources.IDS_DataCombin_LearnOutPutName);
            joiner.GetOutputTrainDataSet().Export(PathStringWrapper.FromString(joinedPath), OutputFileFormat.CSV);
            // 横結合したテーブルの ID と表示の順番 (モデルの結合タブと予測の結合が読む)
            var config = joiner.ExportBuildConfig();
            // Table 0 is the base, so only tables 1 to count-1 are mapped. Each table's ID maps to
            // a zero-based position; for example, 3 tables map the IDs of tables 1 and 2 to 0 and
            // 1.
            Training.DataCombineTableIndexDictionary = Enumerable.Range(1, config.GetTableCount() - 1)
                .ToDictionary(t => config.GetSourceDataSetTable(t).GetTableID().ToString(), t => t - 1);

            Training.IsUseDataCombine = true;
            // The base path is stored so a later construction of this page starts again from the
            // original file rather than the joined CSV.
            Training.DataCombineSourceFilePath = BaseFilePath;
            Training.HorizontalDataCombineCount = Files.Count(f => !f.IsVertical);
            Training.VerticalDataCombineCount = Files.Count(f => f.IsVertical);
            // Loading the joined file is the last step, so it runs only after the export and all
            // bookkeeping above have succeeded.
            Training.LoadTrainingData(joinedPath);
        }

        private List<List<string>> DataSetNamesList()
        {
            var list = new List<List<string>>();
            // The first group is the base plus the vertical files, mirroring table 0. Each
            // horizontal file becomes its own one-name group, in the same order SetUpJoiner gives
            // them table indexes.
            list.Add(new[] { BaseFileName }.Concat(Files.Where(f => f.IsVertical).Select(f => f.FileName)).ToList());
            list.AddRange(Files.Where(f => !f.IsVertical).Select(f => new List<string> { f.FileName }));
            return list;
        }

        private void OnPreview(object parameter)
        {
            try
            {
                // Preview only sets up the configuration and passes the exported build config to
                // the preview page; it does not build or export the joined data.
                SetUpJoiner();
                var vm = new DataConbinPreviewPageViewModel(DataSetNamesList(), Training.Core.DatasetPreprocWrap.ExportBuildConfig());
                OverlayOnOverlayViewModel.Instance.ShowOverlay(new DataConbinPreviewPage(), vm, VerticalAlignment.Center, HorizontalAlignment.Center);
            }
            catch (SodaCoreException ex)
            {
                ShowCombineError(ex);
            }
        }

        private void OnNext(object parameter)
        {
            try
            {
                // GoNextEvent is raised only if the build finished without a SodaCoreException. On
                // such an error the page stays and shows the message.
                BuildJoinedTrainingData();
                GoNextEvent?.Invoke();
            }
            catch (SodaCoreException ex)
            {
                ShowCombineError(ex);
            }
        }

        private void ShowCombineError(SodaCoreException ex)
        {
            Logger.Error($"[Error] TrainingDataConbiningViewModel ErrorCode = {ex.ErrorCode}");
            string msgID, manualLink, manualText;
            // The message text and message ID are chosen from the error code and the exception's
            // error info, specific to data combining.
            string message = SodaCoreWrapperUtility.GetSodaRetErrorMsgOnDataCombine(ex.ErrorCode, out msgID, out manualLink, out manualText, ex.GetErrorInfo());
            MsgBoxPresenter.ShowMessageBox(msgID, null, message, null);
        }
    }
}
