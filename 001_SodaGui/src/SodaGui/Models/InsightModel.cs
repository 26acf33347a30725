/*
 * Json.NET binding types for insight results. InsightModel matches a whole insight.json with its
 * three top-level sections. UnivariateInsightModel, MultivariateInsightModel and
 * SummaryInsightModel each match one split page file and read its ct number into PageNum. The
 * nested types describe one column's insight: basic information tables, chart data and
 * data-quality improvement points.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SodaGui.Models
{
    [JsonObject]
    public class InsightModel
    {
        [JsonProperty("univariate_insights")]
        public UnivariateInsights UnivariateInsights { get; set; }

        [JsonProperty("multivariate_insights")]
        public MultivariateInsights MultivariateInsights { get; set; }

        [JsonProperty("summary_insights")]
        public SummaryInsights SummaryInsights { get; set; }
    }

    [JsonObject]
    public class UnivariateInsightModel
    {
        [JsonProperty("univariate_insights")]
        public UnivariateInsights UnivariateInsights { get; set; }
        /// <summary>
        /// A page without ct leaves PageNum at the int default of 0.
        /// </summary>
        [JsonProperty("ct")]
        public int PageNum { get; set; }
    }

    [JsonObject]
    public class MultivariateInsightModel
    {
        [JsonProperty("multivariate_insights")]
        public MultivariateInsights MultivariateInsights { get; set; }
        [JsonProperty("ct")]
        public int PageNum { get; set; }
    }

    [JsonObject]
    public class SummaryInsightModel
    {
        [JsonProperty("summary_insights")]
        public SummaryInsights SummaryInsights { get; set; }
        [JsonProperty("ct")]
        public int PageNum { get; set; }
    }

    /// <summary>
    /// single_columns holds one entry per column; in a univariate page file it holds only that
    /// page's slice of up to ten.
    /// </summary>
    [JsonObject]
    public class UnivariateInsights
    {
        [JsonProperty("single_columns")]
        public List<SingleColumns> SingleColumns { get; set; }
    }

    [JsonObject]
    public class SingleColumns
    {
        /// <summary>
        /// データ分布、ヒストグラム、相関分析、箱ひげ図、外れ値分析、頻度分析
        /// </summary>
        [JsonProperty("insight_type")]
        public string InsightType { get; set; }

        /// <summary>
        /// ResoureceJson切り分け追加
        /// </summary>
        [JsonProperty("resource_json")]
        public string ResourceJson { get; set; }

        /// <summary>
        /// カラム名
        /// </summary>
        [JsonProperty("col")]
        public string ColumnName { get; set; }

        /// <summary>
        /// 基本情報
        /// 
        /// データ分布、ヒストグラム、相関分析、箱ひげ図、外れ値分析、頻度分析
        /// </summary>
        [JsonProperty("basic_info")]
        public BasicInfo BasicInfo { get; set; }

        /// <summary>
        /// グラフ
        /// 
        /// データ分布、ヒストグラム、外れ値分析、頻度分析
        /// </summary>
        [JsonProperty("chart_data")]
        public SingleColumnChart ChartData { get; set; }

        /// <summary>
        /// グラフ種別 = 頻度分析、連続ヒストグラム、非連続ヒストグラム
        /// </summary>
        [JsonProperty("chart_type")]
        public string ChartType { get; set; }

        /// <summary>
        /// ターゲットか
        /// </summary>
        [JsonProperty("is_label")]
        public bool IsTargetColumn { get; set; }

        /// <summary>
        /// 改善ポイント
        /// 
        /// データ分布、ヒストグラム、箱ひげ図、外れ値分析、頻度分析
        /// </summary>
        [JsonProperty("data_quality")]
        public Dictionary<string, ImprovementPoint> DataQuality { get; set; }
    }

    /// <summary>
    /// Values is a list of rows, each row a list of strings, alongside the Columns names.
    /// </summary>
    public class BasicInfo
    {
        [JsonProperty("columns")]
        public List<string> Columns { get; set; }

        [JsonProperty("values")]
        public List<List<string>> Values { get; set; }
    }

    public class SingleColumnChart
    {
        [JsonProperty("labels")]
        public List<string> Labels { get; set; }

        /// <summary>
        /// Kept as a raw JToken, so chart values of any JSON shape bind without a fixed type.
        /// </summary>
        [JsonProperty("values")]
        public JToken Values { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("texts")]
        public Texts Texts { get; set; }
    }

    /// <summary>
    /// Named properties for five data_quality keys, whereas SingleColumns binds data_quality as a
    /// string-keyed dictionary of ImprovementPoint.
    /// </summary>
    public class DataQuality
    {
        [JsonProperty("cls_biased")]
        public ImprovementPoint ClsBiased { get; set; }

        [JsonProperty("num_biased")]
        public ImprovementPoint NumBiased { get; set; }

        [JsonProperty("outlier")]
        public ImprovementPoint Outlier { get; set; }

        [JsonProperty("missing")]
        public ImprovementPoint Missing { get; set; }

        [JsonProperty("unique")]
        public ImprovementPoint Unique { get; set; }
    }

    /// <summary>
    /// An improvement point pairs explanatory texts with a table.
    /// </summary>
    public class ImprovementPoint
    {
        [JsonProperty("texts")]
        public Texts Texts { get; set; }

        [JsonProperty("table")]
        public Table Table { get; set; }
    }

    public class Table
    {
        [JsonProperty("columns")]
        public List<string> Columns { get; set; }

        /// <summary>
        /// Table values stay as a raw JToken, so cells may hold any JSON type.
        /// </summary>
        [JsonProperty("values")]
        public JToken Values { get; set; }
    }
}
