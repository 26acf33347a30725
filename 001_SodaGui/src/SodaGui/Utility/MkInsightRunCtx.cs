/*
 * Prepares and runs the external insight command for a data set and collects the files it writes.
 * Initialize sets the work paths. SetDataFileInfo and then SetTimelineObjects fill the parameter
 * object; the timeline step reads the column list and target column that the first stored.
 * GenerateInsightAsync writes the parameters as JSON and runs PredictionOneCmd on a worker thread,
 * relaying progress through ProgressChanged. Afterwards the output-list and save methods read the
 * output folder. Dispose releases owned wrappers and, with AutoDelete set, removes the parameter
 * file and the output folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SodaCoreWrapper;

namespace SodaGui.Utility
{
    /// <summary>
    /// データインサイト生成(PredictionOneCmd insight)の実行コンテキスト
    /// パラメータJSON(MkInsightParam)を書き出して外部ツールを起動し、進捗を受け取り、出力ファイルを保存する。
    /// </summary>
    public class MkInsightRunCtx : IDisposable
    {
        /// <summary>外部ツールのコマンドライン引数の書式</summary>
        public const string CmdArgsFormat = "insight --input \"{0}\"";

        /// <summary>パラメータファイル名</summary>
        private const string ParamFileName = "mkinsight_param.json";

        /// <summary>サマリーの出力ファイル名の書式</summary>
        private const string SummaryFileFormat = "{0}_summary.json";

        /// <summary>外部ツールの出力フォルダ名</summary>
        private const string WorkDirName = "mkinsight_out";

        private readonly MkInsightParam param = new MkInsightParam();

        private string paramFilePath;
        private ColumnListWrapper usedColumnList;
        /// <summary>
        /// Filled only by UpdateInsightOutputPathList; SaveInsightList copies whatever it last
        /// held.
        /// </summary>
        private List<string> outputPathList = new List<string>();
        /// <summary>
        /// Wrappers handed over with takeOwnership; they are disposed once, in Dispose.
        /// </summary>
        private List<IDisposable> ownedObjects = new List<IDisposable>();
        /// <summary>
        /// volatile because the worker thread polls it while the caller sets it.
        /// </summary>
        private volatile bool abandoned;
        private bool disposed;

        public MkInsightRunCtx()
        {
            ProcessResult = ProcessResult.NONE;
            AutoDelete = true;
        }

        /// <summary>進捗が変わった時</summary>
        public event Action<ProgressStatus> ProgressChanged;

        /// <summary>生成ミッション</summary>
        public MkInsightMode Mode
        {
            get { return param.Mode; }
            set { param.Mode = value; }
        }

        /// <summary>１ページあたりの列数(-1 は全列を 1 ページに)</summary>
        public int ColumnsPerPage
        {
            get { return param.ColumnsPerPage; }
            set { param.ColumnsPerPage = value; }
        }

        /// <summary>Dispose 時にパラメータファイルと出力フォルダを削除するか</summary>
        public bool AutoDelete { get; set; }

        /// <summary>呼び出し側の処理が中断されたか(true にすると実行中の外部ツールを止める)</summary>
        public bool Abandoned
        {
            get { return abandoned; }
            set { abandoned = value; }
        }

        /// <summary>外部ツールの処理結果</summary>
        public ProcessResult ProcessResult { get; private set; }

        /// <summary>
        /// 出力先のフォルダを指定して初期化します。パラメータファイルと外部ツールの出力はその下の作業フォルダに置きます。
        /// </summary>
        public void Initialize(string outRootDir)
        {
            // The tool's output goes to a subfolder and the parameter file sits beside it, so
            // Dispose removes the two separately.
            param.OutRootDirPath = Path.Combine(outRootDir, WorkDirName);
            paramFilePath = Path.Combine(outRootDir, ParamFileName);
            ProcessResult = ProcessResult.NONE;
        }

        /// <summary>
        /// データファイル、予測対象の列、使う列を設定します。
        /// </summary>
        public void SetDataFileInfo(string dataPath, string targetColumnName, ColumnListWrapper usedColumns)
        {
            // Null inputs become empty strings; the used-column list is rebuilt on every call and
            // stays empty when usedColumns is null.
            param.DataFileInfo.DataPath = dataPath ?? string.Empty;
            param.DataFileInfo.TargetColumnName = targetColumnName ?? string.Empty;
            param.DataFileInfo.UsedColumns = new List<MkInsightColumnItem>();
            // Kept for SetTimelineObjects, which needs the wrapper itself rather than the copied
            // names.
            usedColumnList = usedColumns;
            if (usedColumns == null)
            {
                return;
            }

            int size = usedColumns.GetSize();
            for (int i = 0; i < size; i++)
            {
                ColumnWrapper column = usedColumns.GetAt(i);
                param.DataFileInfo.UsedColumns.Add(new MkInsightColumnItem(column.GetColumnName().GetStr(), column.GetColumnType()));
            }
        }

        /// <summary>
        /// 時系列の情報(時刻の列、系列の列、時間の単位と間隔)を設定します。
        /// </summary>
        /// <param name="tlContext">時系列解析コンテキスト</param>
        /// <param name="seriesInfo">予測する系列の情報</param>
        /// <param name="takeOwnership">true なら Dispose 時に両方を解放する</param>
        public void SetTimelineObjects(TLAnalysisContextWrapper tlContext, TLForecastSeriesColumnInfoWrapper seriesInfo, bool takeOwnership)
        {
            if (tlContext == null)
            {
                return;
            }

            var info = new MkInsightTimeSeriesInfo();
            info.TimeUnitTypeID = tlContext.GetTimeUnitID();
            info.TimeUnitInterval = 1L;

            // 時刻の列は、時系列用の列リストで用途が TimeLineColumn の列
            if (usedColumnList != null)
            {
                var tlColumns = tlContext.CreateColumnListForTimeLine(usedColumnList);
                for (int i = 0; i < tlColumns.GetSize(); i++)
                {
                    // If several columns have TimeLineColumn usage, the last one wins; nothing is
                    // set when SetDataFileInfo gave no column list.
                    if (tlColumns.GetAt(i).GetUsage() == ColumnUsage.TimeLineColumn)
                    {
                        info.TimelineColumnName = tlColumns.GetAt(i).GetColumnName().GetStr();
                    }
                }
            }

            // 系列の列は、予測する系列のうち予測対象でないもの
            if (seriesInfo != null)
            {
                var names = seriesInfo.GetSeriesNameList().ToStringList();
                // Depends on the target column already being set. Example: series names
                // ["Sales","Store"] with target "Sales" give "Store"; if every name is the target
                // or the list is empty, the result is an empty string.
                info.TimeSeriesColumnName = names.FirstOrDefault(n => n != param.DataFileInfo.TargetColumnName) ?? string.Empty;
                if (names.Count > 0)
                {
                    // The interval comes from the first series' timestamp stats and is raised to
                    // at least 1, so 0 or a negative value becomes 1.
                    info.TimeUnitInterval = Math.Max(1L, seriesInfo.GetSeries(CoreStringWrapper.FromString(names[0])).GetSeriesTimeStampStat().GetTimeUnitInterval());
                }
            }

            param.DataFileInfo.TimeSeriesInfo = info;

            // Ownership is recorded only after all reads succeed; without takeOwnership, disposing
            // both wrappers stays the caller's job.
            if (takeOwnership)
            {
                ownedObjects.Add(tlContext);
                if (seriesInfo != null)
                {
                    ownedObjects.Add(seriesInfo);
                }
            }
        }

        /// <summary>
        /// パラメータを書き出して外部ツールを実行します。結果は外部ツールの終了コード(0 が成功、中断は -1)。
        /// </summary>
        public Task<int> GenerateInsightAsync(CancellationToken cancelToken)
        {
            return Task.Run(() => RunTool(cancelToken));
        }

        /// <summary>
        /// 外部ツールの出力フォルダにあるインサイトのファイルを一覧にします。
        /// </summary>
        public void UpdateInsightOutputPathList()
        {
            outputPathList = new List<string>();
            if (string.IsNullOrEmpty(param.OutRootDirPath) || !Directory.Exists(param.OutRootDirPath))
            {
                return;
            }

            foreach (var pattern in new[] { "*_summary.json", "*_univariate.json", "*_multivariate.json" })
            {
                // Sorted ordinally within each pattern, with summaries ahead of univariate and
                // multivariate files.
                outputPathList.AddRange(Directory.GetFiles(param.OutRootDirPath, pattern).OrderBy(p => p, StringComparer.Ordinal));
            }
        }

        /// <summary>
        /// サマリーインサイト(モード SUMMARY の出力)を指定のパスに保存します。
        /// </summary>
        public void SaveInsight(string savePath)
        {
            // Rescans the folder, so a summary written since the last scan is found; the first
            // summary in ordinal order is copied, overwriting savePath.
            UpdateInsightOutputPathList();
            var summary = outputPathList.FirstOrDefault(p => p.EndsWith("_summary.json", StringComparison.Ordinal));
            if (summary == null)
            {
                // The file name in the exception is built from the summary format with index 0 and
                // serves only for the message.
                throw new FileNotFoundException("The insight tool wrote no summary.", Path.Combine(param.OutRootDirPath, string.Format(SummaryFileFormat, 0)));
            }
            File.Copy(summary, savePath, true);
        }

        /// <summary>
        /// 出力したインサイトのファイル(一覧にあるもの)を指定のフォルダに保存します。
        /// </summary>
        public void SaveInsightList(string saveDir)
        {
            // Copies under the original file names and overwrites; UpdateInsightOutputPathList or
            // SaveInsight must run first, or the list is empty.
            Directory.CreateDirectory(saveDir);
            foreach (var path in outputPathList)
            {
                File.Copy(path, Path.Combine(saveDir, Path.GetFileName(path)), true);
            }
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;

            // TryDispose logs and ignores a failing wrapper, so the remaining ones still get
            // disposed.
            ownedObjects.ForEach(o => o.TryDispose());
            ownedObjects.Clear();

            if (AutoDelete)
            {
                try
                {
                    if (!string.IsNullOrEmpty(paramFilePath) && File.Exists(paramFilePath))
                    {
                        File.Delete(paramFilePath);
                    }
                    if (!string.IsNullOrEmpty(param.OutRootDirPath) && Directory.Exists(param.OutRootDirPath))
                    {
                        Directory.Delete(param.OutRootDirPath, true);
                    }
                }
                catch (Exception ex)
                {
                    // A deletion failure is logged instead of thrown, and the files stay in place.
                    Logger.Warn(string.Format("MkInsightRunCtx: temporary files are left. msg='{0}'", ex.Message));
                }
            }
        }

        private int RunTool(CancellationToken cancelToken)
        {
            ProcessResult = ProcessResult.NONE;

            if (string.IsNullOrEmpty(paramFilePath))
            {
                throw new InvalidOperationException("MkInsightRunCtx is not initialized.");
            }

            // Output from an earlier run is cleared before the tool starts, so the file list later
            // reflects only this run.
            Directory.CreateDirectory(Path.GetDirectoryName(paramFilePath));
            if (Directory.Exists(param.OutRootDirPath))
            {
                Directory.Delete(param.OutRootDirPath, true);
            }
            File.WriteAllText(paramFilePath, JsonConvert.SerializeObject(param, Formatting.Indented), new UTF8Encoding(false));

            // A cancel that arrives while the file is written is honoured here, returning -1
            // without starting the tool.
            if (cancelToken.IsCancellationRequested || Abandoned)
            {
                ProcessResult = ProcessResult.CANCELED;
                return -1;
            }

            bool canceled;
            // Abandoned is passed as a callback, so the polling loop sees changes made after the
            // run starts.
            int exitCode = PredictionOneCmdProcess.Run(FileUtility.GetPredictionOneCmdPath(), string.Format(CmdArgsFormat, paramFilePath), cancelToken, () => Abandoned,
                status => ProgressChanged?.Invoke(status), out canceled);
            // Cancellation takes precedence over the exit code; otherwise 0 means success and any
            // other code means failure.
            ProcessResult = canceled ? ProcessResult.CANCELED : exitCode == 0 ? ProcessResult.SUCCESS : ProcessResult.FAILURE;
            return exitCode;
        }
    }
}
