/*
 * Prepares and runs the external slide command that builds a document about a trained model.
 * Initialize sets the output folder and a work subfolder. SetModelInfo must follow it: it writes
 * four JSON files describing the model into that subfolder and records their paths and the model's
 * file paths in the parameter object. GenerateSlideAsync then serializes the parameters into the
 * same folder and runs PredictionOneCmd on a worker thread, relaying progress. With AutoDelete
 * set, Dispose deletes only the work subfolder, so the created document in the output folder
 * stays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SodaGui.Models;

namespace SodaGui.Utility
{
    /// <summary>
    /// 資料(スライド)作成(PredictionOneCmd slide)の実行コンテキスト
    /// モデルの情報を JSON に書き出し、パラメータJSON(MkSlideParam)を渡して外部ツールを起動する。
    /// </summary>
    public class MkSlideRunCtx : IDisposable
    {
        /// <summary>外部ツールのコマンドライン引数の書式</summary>
        public const string CmdArgsFormat = "slide --input \"{0}\"";

        private const string WorkDirName = "mkslide_work";
        private const string ParamFileName = "mkslide_param.json";

        /// <summary>
        /// Sub-objects are created up front, so the setters and SetModelInfo can fill them without
        /// null checks.
        /// </summary>
        private readonly MkSlideParam param = new MkSlideParam
        {
            ModelInfo = new MkSlideModelFileInfo(),
            DetailInfo = new MkSlideModelDetailInfo(),
            OutputConfig = new MkSlideModelOutputConfig(),
        };

        private string workDirPath;
        private bool disposed;

        public MkSlideRunCtx()
        {
            ProcessResult = ProcessResult.NONE;
            AutoDelete = true;
        }

        /// <summary>進捗が変わった時</summary>
        public event Action<ProgressStatus> ProgressChanged;

        /// <summary>Dispose 時にパラメータとモデル情報の一時ファイルを削除するか</summary>
        public bool AutoDelete { get; set; }

        /// <summary>モデルのビジネス情報(ユーザーの入力)</summary>
        public MkSlideModdelBizInfo BizInfo
        {
            get { return param.BizInfo; }
            set { param.BizInfo = value; }
        }

        /// <summary>外部ツールの処理結果</summary>
        public ProcessResult ProcessResult { get; private set; }

        /// <summary>作成した資料のファイル(Markdown)</summary>
        public string SlideFilePath => Path.Combine(param.OutputConfig.OutRootDirPath, param.OutputConfig.OutPPTXFileName + ".md");

        /// <summary>
        /// 資料の出力先フォルダを指定して初期化します。
        /// </summary>
        public void Initialize(string outRootDir)
        {
            param.OutputConfig.OutRootDirPath = outRootDir;
            workDirPath = Path.Combine(outRootDir, WorkDirName);
            ProcessResult = ProcessResult.NONE;
        }

        /// <summary>
        /// 学習結果からモデルのファイルと詳細情報(モデル、評価値、影響度、列)を設定します。
        /// </summary>
        public void SetModelInfo(Training tm)
        {
            // WriteJson needs this folder; Initialize must have run first, or the path is null.
            Directory.CreateDirectory(workDirPath);

            var modelDir = new ModelDirectoryPathExtractor(tm);
            var files = param.ModelInfo;
            files.TrainDataPath = modelDir.TrainDataPath;
            files.EvalDataPath = modelDir.EvaluationDataPath;
            files.LearningModelPath = modelDir.LearningModelPath;
            files.AdviceJsonPath = modelDir.AdviceJsonPath;
            files.UserSelectedEvalType = tm.EvalDataPolisy.GetStringExpression();
            // 評価データの範囲は設定詳細 (ModelSettingDetailViewModel) と同じ文: 数値ならその値以上、日時ならその時刻以降
            bool isDataOrder = tm.EvaluationRangeType == SodaCoreWrapper.TimeUnitType.DATAORDER;
            // Text is set only for range picking with a set range. With DATAORDER the range is
            // printed as a number. Otherwise it is read as Unix seconds and shown as a local
            // date-time; for example, 3600 shows as local time one hour after the Unix epoch.
            files.EvalDataPickingCondition = tm.EvalDataPolisy == SodaCoreWrapper.DataProcPolicyIDs.RangePickingEvalData && tm.EvaluationRange != null
                ? string.Format(isDataOrder ? Properties.Resources.IDS_TrainingSetting_ItemRangeText_Format : Properties.Resources.IDS_TrainingSetting_ItemRangeText_DateFormat,
                    tm.EvaluationRangeColumnname, isDataOrder ? tm.EvaluationRange.ToString() : DateTimeOffset.FromUnixTimeSeconds((long)tm.EvaluationRange).LocalDateTime.ToString())
                : string.Empty;
            files.IsCreatedFromDataset = tm.IsCreateFromDataset;

            var detail = param.DetailInfo;
            // Each WriteJson call writes the file into the work folder and returns its path, which
            // is stored for the tool.
            detail.LearnModelInfoJsonPath = WriteJson("learn_model_info.json", new JObject
            {
                ["name"] = tm.Name ?? string.Empty,
                ["model_type"] = DaaRunParamBuilder.GetModelTypeString(tm.PredictionType),
                ["target_column"] = tm.PredictionTargetName ?? string.Empty,
            });
            detail.EvalResultInfoJsonPath = WriteJson("eval_result_info.json", new JObject { ["metrics"] = DaaRunParamBuilder.GetMetrics(tm) });
            detail.AnalysisResultInfoJsonPath = WriteJson("analysis_result_info.json", new JObject
            {
                ["influences"] = DaaRunParamBuilder.GetInfluences(tm.Core?.AnalysisResult, int.MaxValue),
            });
            detail.ColumnsDetailInfoJsonPath = WriteJson("columns_detail_info.json", new JObject
            {
                ["columns"] = new JArray((tm.TrainingDatas ?? new List<TrainingData>()).Select(td => new JObject
                {
                    ["name"] = td.Name,
                    ["type"] = td.DataType.ToString(),
                    ["used"] = td.IsUsed,
                })),
            });
        }

        /// <summary>
        /// パラメータを書き出して外部ツールを実行します。結果は外部ツールの終了コード(0 が成功、中断は -1)。
        /// </summary>
        public Task<int> GenerateSlideAsync(CancellationToken cancelToken)
        {
            return Task.Run(() =>
            {
                // The folder is recreated in case it was removed; the parameter file captures the
                // current values, so every setter and SetModelInfo must come first.
                ProcessResult = ProcessResult.NONE;
                Directory.CreateDirectory(workDirPath);
                var paramPath = WriteJson(ParamFileName, JObject.FromObject(param));
                // A cancel during the write returns -1 without starting the tool.
                if (cancelToken.IsCancellationRequested)
                {
                    ProcessResult = ProcessResult.CANCELED;
                    return -1;
                }

                bool canceled;
                // No abandon callback is passed, so only the token can stop this tool.
                int exitCode = PredictionOneCmdProcess.Run(FileUtility.GetPredictionOneCmdPath(), string.Format(CmdArgsFormat, paramPath), cancelToken, null,
                    status => ProgressChanged?.Invoke(status), out canceled);
                // A cancel takes precedence over the exit code; 0 is success and any other code is
                // failure.
                ProcessResult = canceled ? ProcessResult.CANCELED : exitCode == 0 ? ProcessResult.SUCCESS : ProcessResult.FAILURE;
                return exitCode;
            });
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;

            // Repeated calls return early, and a context that was never initialized deletes
            // nothing.
            if (AutoDelete && !string.IsNullOrEmpty(workDirPath) && Directory.Exists(workDirPath))
            {
                try
                {
                    Directory.Delete(workDirPath, true);
                }
                catch (IOException ex)
                {
                    Logger.Warn(string.Format("MkSlideRunCtx: temporary files are left. msg='{0}'", ex.Message));
                }
            }
        }

        /// <summary>
        /// Overwrites an existing file of the same name and writes UTF-8 without a byte-order mark.
        /// </summary>
        private string WriteJson(string fileName, JObject content)
        {
            var path = Path.Combine(workDirPath, fileName);
            File.WriteAllText(path, content.ToString(Formatting.Indented), new UTF8Encoding(false));
            return path;
        }
    }
}
