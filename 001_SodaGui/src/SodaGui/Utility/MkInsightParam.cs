/*
 * Builds the parameter object that Json.NET serializes as the settings for insight generation: the
 * output directory, the data file description, the LLM options, the page layout and the mode.
 * Enum-typed members are marked JsonIgnore and emitted through read-only companion properties that
 * turn them into lowercase strings, so new enum values need matching switch cases here.
 * Time-series settings travel as a dictionary that stays empty unless a timeline column is set.
 * LessByDateTime is a separate ascending comparer for DateTime values.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using SodaCoreWrapper;


namespace SodaGui.Utility {

    [JsonObject]
    public class MkInsightParam {

        [JsonProperty("output_dir")]
        public string OutRootDirPath { get; set; }
        [JsonProperty("data_file_info")]
        public MkDataFileInfo DataFileInfo { get; set; }
        [JsonProperty("use_llm")]
        public bool UseLLM { get; set; }
        [JsonProperty("azure_openai_info")]
        public AzureOpenAIInfo AzureOpenAIInfo { get; set; }
        [JsonProperty("cols_per_page")]
        public int ColumnsPerPage { get; set; }
        
        /// <summary>
        /// Json.NET serializes this private getter because of its JsonProperty attribute. It is the
        /// only way Mode reaches the JSON, under the key mode.
        /// </summary>
        [JsonProperty("mode")]
        private string ModeString {
            get {
                return Mode.GetStringValue();
            }
        }

        [JsonIgnore]
        public MkInsightMode Mode { get; set; }

        /// <summary>
        /// The defaults are summary mode, LLM off, an Azure OpenAI block written as null, and -1
        /// columns per page.
        /// </summary>
        public MkInsightParam() {
            DataFileInfo = new MkDataFileInfo();
            OutRootDirPath = string.Empty;
            Mode = MkInsightMode.SUMMARY;
            UseLLM = false;
            AzureOpenAIInfo = null;
            ColumnsPerPage = -1;
        }
    }

    [JsonObject]
    public class MkDataFileInfo {
        [JsonProperty("data_path")]
        public string DataPath { get; set; }
        /// <summary>
        /// This key is left out of the JSON while the value is null, which is the constructor's
        /// default.
        /// </summary>
        [JsonProperty("data_file_encoding", NullValueHandling = NullValueHandling.Ignore)]
        public string DataFileEncoding { get; set; }
        [JsonProperty("target_column")]
        public string TargetColumnName { get; set; }
        [JsonProperty("used_columns")]
        public List<MkInsightColumnItem> UsedColumns { get; set; }
        [JsonIgnore]
        public MkInsightTimeSeriesInfo TimeSeriesInfo { get; set; }

        /// <summary>
        /// Emits TimeSeriesInfo as a plain dictionary. The getter calls into TimeSeriesInfo
        /// directly, so it must be non-null when the object is serialized.
        /// </summary>
        [JsonProperty("time_series_info")]
        public Dictionary<string, object> TLInfo {
            get => TimeSeriesInfo.GetItemDic();
        }

        public MkDataFileInfo() {
            DataPath = string.Empty;
            DataFileEncoding = null;
            TargetColumnName = string.Empty;
            UsedColumns = new List<MkInsightColumnItem>();
            TimeSeriesInfo = new MkInsightTimeSeriesInfo();
        }
    }

    [JsonObject]
    public class MkInsightColumnItem {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("type")]
        public string TypeString {
            get => getTypeString(Type);
        }

        [JsonIgnore]
        public ColumnWrapper.ColumnTypeID Type { get; set; }

        public MkInsightColumnItem() :
            this(string.Empty, ColumnWrapper.ColumnTypeID.None) {
        }

        public MkInsightColumnItem(string name, ColumnWrapper.ColumnTypeID type) {
            Name = name;
            Type = type;
        }

        /// <summary>
        /// Column types without a case map to "none", while None itself maps to "empty", so the two
        /// outputs stay distinct.
        /// </summary>
        protected static string getTypeString(ColumnWrapper.ColumnTypeID typeId) {
            string result_str = "none";
            switch (typeId) {
            case ColumnWrapper.ColumnTypeID.INTEGER:
                result_str = "integer";
                break;
            case ColumnWrapper.ColumnTypeID.REAL:
                result_str = "float";
                break;
            case ColumnWrapper.ColumnTypeID.STRING:
                result_str = "string";
                break;
            case ColumnWrapper.ColumnTypeID.DATETIME:
                result_str = "date";
                break;
            case ColumnWrapper.ColumnTypeID.TEXT:
                result_str = "text";
                break;
            case ColumnWrapper.ColumnTypeID.None:
                result_str = "empty";
                break;
            }
            return result_str;
        }
    }

    public class MkInsightTimeSeriesInfo {
        public string TimelineColumnName { get; set; }
        public string TimeSeriesColumnName { get; set; }
        public TimeUnitType TimeUnitTypeID { get; set; }
        public long TimeUnitInterval { get; set; }

        public static readonly string KEY_TSC = "timeline_column";
        public static readonly string KEY_TSS = "series_column";
        public static readonly string KEY_TU = "time_unit";
        public static readonly string KEY_TUIV = "time_interval";

        public MkInsightTimeSeriesInfo() { }

        /// <summary>
        /// All four keys are written only when a timeline column is named; otherwise the result is
        /// empty and serializes as {}. A null or empty series column becomes "". For example, a
        /// timeline column "date" with no series column gives series_column "".
        /// </summary>
        public Dictionary<string, object> GetItemDic() {
            Dictionary<string, object> itemDic = new Dictionary<string, object>();
            if(!string.IsNullOrEmpty(TimelineColumnName)) {
                itemDic.AddOrReplace(KEY_TSC, TimelineColumnName);
                var tsc = string.IsNullOrEmpty(TimeSeriesColumnName) ? string.Empty : TimeSeriesColumnName;
                itemDic.AddOrReplace(KEY_TSS, tsc);
                string tun = getTimeUnitString(TimeUnitTypeID);
                itemDic.AddOrReplace(KEY_TU, tun);
                itemDic.AddOrReplace(KEY_TUIV, TimeUnitInterval);
            }
            return itemDic;
        }

        /// <summary>
        /// Units without a case fall back to "none".
        /// </summary>
        protected string getTimeUnitString(TimeUnitType tuid) {
            string result = "none";
            switch (tuid) {
            case TimeUnitType.YEAR:
                result = "year";
                break;
            case TimeUnitType.MONTH:
                result = "month";
                break;
            case TimeUnitType.DAY:
                result = "day";
                break;
            case TimeUnitType.HOUR:
                result = "hour";
                break;
            case TimeUnitType.MINUTE:
                result = "minute";
                break;
            case TimeUnitType.EOM:
                result = "eom";
                break;
            }
            return result;
        }
    }

    /// <summary>
    /// Orders values in ascending chronological order. The method is an explicit interface
    /// implementation, so callers reach it through an IComparer&lt;DateTime&gt; reference, such as
    /// the comparer argument of a sort.
    /// </summary>
    public class LessByDateTime : IComparer<DateTime> {
        int IComparer<DateTime>.Compare(DateTime x, DateTime y) {
            return x.CompareTo(y);
        }
    }
}
