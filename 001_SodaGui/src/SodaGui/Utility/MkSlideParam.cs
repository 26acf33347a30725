/*
 * Defines the JSON input for slide generation: the file locations of the trained model and its
 * data, the paths of detail JSON files, the output file naming, and optional business context.
 * Json.NET writes the public fields and properties under snake_case keys. The business info object
 * is hidden and serialized through a private dictionary view instead.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SodaGui.Utility {
    [JsonObject]
    public class MkSlideParam {
        [JsonProperty("model_file_info")]
        public MkSlideModelFileInfo ModelInfo;
        [JsonProperty("model_detail_info")]
        public MkSlideModelDetailInfo DetailInfo;
        [JsonProperty("output_config")]
        public MkSlideModelOutputConfig OutputConfig;
        [JsonIgnore]
        public MkSlideModdelBizInfo BizInfo = null;
        /// <summary>
        /// Yields the business info's item dictionary, or null when BizInfo is unset. Json.NET's
        /// default null handling then writes model_biz_info as null rather than dropping the key.
        /// </summary>
        [JsonProperty("model_biz_info")]
        private Dictionary<string, object> bizInfo
        {
            get => BizInfo?.ItemDic;
        }
    }

    [JsonObject]
    public class MkSlideModelFileInfo {
        [JsonProperty("train_data_path")]
        public string TrainDataPath { get; set; }
        [JsonProperty("eval_data_path")]
        public string EvalDataPath { get; set; }
        [JsonProperty("learning_model_path")]
        public string LearningModelPath { get; set; }
        [JsonProperty("advice_json_path")]
        public string AdviceJsonPath { get; set; }
        [JsonProperty("user_selected_eval_type")]
        public string UserSelectedEvalType { get; set; }
        [JsonProperty("eval_condition_string")]
        public string EvalDataPickingCondition { get; set; }
        [JsonProperty("is_created_from_dataset")]
        public bool IsCreatedFromDataset { get; set; }

        /// <summary>
        /// Every string starts empty rather than null, so unset entries serialize as empty strings.
        /// </summary>
        public MkSlideModelFileInfo() {
            TrainDataPath = string.Empty;
            EvalDataPath = string.Empty;
            LearningModelPath = string.Empty;
            AdviceJsonPath = string.Empty;
            UserSelectedEvalType = string.Empty;
            EvalDataPickingCondition = string.Empty;
            IsCreatedFromDataset = false;
        }
    }

    [JsonObject]
    public class MkSlideModelDetailInfo {
        [JsonProperty("learn_model_info_path")]
        public string LearnModelInfoJsonPath { get; set; }
        [JsonProperty("eval_result_info_path")]
        public string EvalResultInfoJsonPath { get; set; }
        [JsonProperty("analysis_result_info_path")]
        public string AnalysisResultInfoJsonPath { get; set; }
        [JsonProperty("columns_detail_info_path")]
        public string ColumnsDetailInfoJsonPath { get; set; }

        public MkSlideModelDetailInfo() {
            LearnModelInfoJsonPath = string.Empty;
            EvalResultInfoJsonPath = string.Empty;
            AnalysisResultInfoJsonPath = string.Empty;
            ColumnsDetailInfoJsonPath = string.Empty;
        }
    }

    [JsonObject]
    public class MkSlideModelOutputConfig {
        [JsonProperty("out_root_dir")]
        public string OutRootDirPath { get; set; }
        [JsonProperty("content_img_dir")]
        public string ContentImgDirName { get; set; }
        [JsonProperty("out_json_name")]
        public string OutJsonFileName { get; set; }
        [JsonProperty("out_pptx_name")]
        public string OutPPTXFileName { get; set; }
        [JsonProperty("out_llm_csv_name")]
        public string OutLLMCsvName { get; set; }
        [JsonProperty("out_status_json_name")]
        public string OutStatusJsonName { get; set; }

        /// <summary>
        /// The output names are base names without extensions, and the image folder name defaults
        /// to images.
        /// </summary>
        public MkSlideModelOutputConfig() {
            OutRootDirPath = string.Empty;
            ContentImgDirName = "images";
            OutJsonFileName = "content";
            OutPPTXFileName = "slide";
            OutLLMCsvName = "llm";
            OutStatusJsonName = "status";
        }
    }

    /// <summary>
    /// Seeds the fixed question keys at construction, so all four are present in ItemDic before any
    /// answer is filled in.
    /// </summary>
    public class MkSlideModdelBizInfo : GeneralJsonObjectBase {
        public static readonly string KEY_MODEL_DESC = "予測モデルの説明";
        public static readonly string KEY_BIZ_TASK = "予測モデルの作成によって解決したいビジネス課題";
        public static readonly string KEY_HOW_TO_USE = "予測モデルの活用方法";
        public static readonly string KEY_ANALYSIS_PHASE = "ご自身の取り組みのフェーズ";

        public MkSlideModdelBizInfo() {
            AddOrReplace(KEY_MODEL_DESC, string.Empty);
            AddOrReplace(KEY_BIZ_TASK, string.Empty);
            AddOrReplace(KEY_HOW_TO_USE, string.Empty);
            // The phase is cast so that the stored object is a boxed long rather than an int.
            AddOrReplace(KEY_ANALYSIS_PHASE, (long)0);
        }
    }
}
