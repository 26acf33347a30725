using Newtonsoft.Json;
using System.Collections.Generic;

namespace SodaGui.Models
{
    /// <summary>
    /// Insight log model
    /// </summary>
    [JsonObject]
    public class InsightLogModel
    {
        /// <summary>
        /// Summary insight data
        /// </summary>
        [JsonProperty("summary")]
        public SummaryLogModel SummaryLogModel
        { get; set; }

        /// <summary>
        /// Univariate insight data
        /// </summary>
        [JsonProperty("univariate")]
        public UnivariateLogModel UnivariateLogModel
        { get; set; }

        /// <summary>
        /// Multivariate insight data
        /// </summary>
        [JsonProperty("multivariate")]
        public MultivariateLogModel MultivariateLogModel
        { get; set; }
    }

    /// <summary>
    /// Summary insight log data
    /// </summary>
    [JsonObject]
    public class SummaryLogModel
    {
        /// <summary>
        /// Column name
        /// </summary>
        [JsonProperty("col")]
        public List<string> ColumnName
        { get; set; }

        /// <summary>
        /// Title
        /// </summary>
        [JsonProperty("title")]
        public List<string> Title
        { get; set; }

        /// <summary>
        /// Summary data quality data
        /// </summary>
        [JsonProperty("summary_data_quality")]
        public List<string> DataQuality
        { get; set; }
    }

    /// <summary>
    /// Univariate log data
    /// </summary>
    [JsonObject]
    public class UnivariateLogModel
    {
        /// <summary>
        /// Detail of column
        /// </summary>
        [JsonProperty("single_column")]
        public List<SingleColumnLogModel> Columns
        { get; set; }
    }

    /// <summary>
    /// Detail of column
    /// </summary>
    public class SingleColumnLogModel
    {
        /// <summary>
        /// Column name
        /// </summary>
        [JsonProperty("col")]
        public string ColumnName
        { get; set; }

        /// <summary>
        /// Basic info
        /// </summary>
        [JsonProperty("basic_info")]
        public string BasicInfo
        { get; set; }

        /// <summary>
        /// Chart type
        /// </summary>
        [JsonProperty("chart_type")]
        public string ChartType
        { get; set; }

        /// <summary>
        /// Is target column
        /// </summary>
        [JsonProperty("is_label")]
        public bool IsTargetColumn
        { get; set; }
    }

    /// <summary>
    /// Multivariate log data
    /// </summary>
    [JsonObject]
    public class MultivariateLogModel
    {
        /// <summary>
        /// Both heatmap lists use the same HeatmapLogModel shape, and the property names do not
        /// follow the keys: CorScore is bound to "mi_score_heatmap" and CorCoef to "corr_coef". The
        /// three keys here are the same ones MultivariateInsights reads, but this log model keeps
        /// only labels and scores per heatmap and only the two column names per pair plot, not the
        /// chart data. Newtonsoft.Json leaves a list null when its key is absent from the JSON, so
        /// any of these properties can be null after deserialization, not just empty.
        /// </summary>
        [JsonProperty("mi_score_heatmap")]
        public List<HeatmapLogModel> CorScore
        { get; set; }

        /// <summary>
        /// Corr heatmap
        /// </summary>
        [JsonProperty("corr_coef")]
        public List<HeatmapLogModel> CorCoef
        { get; set; }

        /// <summary>
        /// Pair plot
        /// </summary>
        [JsonProperty("pair_plot")]
        public List<PairPlotLogModel> PairPlots
        { get; set; }
    }

    /// <summary>
    /// Heatmap log data
    /// </summary>
    [JsonObject]
    public class HeatmapLogModel
    {
        /// <summary>
        /// Labels
        /// </summary>
        [JsonProperty("labels")]
        public List<string> Labels
        { get; set; }

        /// <summary>
        /// Scores
        /// </summary>
        [JsonProperty("scores")]
        public List<List<double>> Scores
        { get; set; }
    }

    /// <summary>
    /// PairPlot log data
    /// </summary>
    [JsonObject]
    public class PairPlotLogModel
    {
        /// <summary>
        /// Chart type
        /// </summary>
        [JsonProperty("chart_type")]
        public string ChartType
        { get; set; }

        /// <summary>
        /// Labels of pair
        /// </summary>
        [JsonProperty("label1")]
        public string Label1
        { get; set; }

        /// <summary>
        /// Labels of pair
        /// </summary>
        [JsonProperty("label2")]
        public string Label2
        { get; set; }
    }
}
