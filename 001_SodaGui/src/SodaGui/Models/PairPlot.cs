using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace SodaGui.Models
{
    /// <summary>
    /// Multivariate data for ModelInsights screen
    /// </summary>
    public class MultivariateInsights
    {
        /// <summary>
        /// Mutual information heatmap
        /// </summary>
        [JsonProperty("mi_score_heatmap")]
        public List<MiScoreHeatmap> MiScoreHeatmap { get; set; }

        /// <summary>
        /// Corr heatmap
        /// </summary>
        [JsonProperty("corr_coef")]
        public List<MiScoreHeatmap> CorrCoef { get; set; }

        /// <summary>
        /// Pair plot
        /// </summary>
        [JsonProperty("pair_plot")]
        public List<PairPlot> PairPlot { get; set; }
    }

    /// <summary>
    /// Heatmap
    /// </summary>
    public class MiScoreHeatmap
    {
        /// <summary>
        /// This one class is used for both the "mi_score_heatmap" and "corr_coef" lists of
        /// MultivariateInsights. The insight_type and resource_json keys are the same ones that
        /// SelectedInsight and SummaryDataQuality use.
        /// </summary>
        [JsonProperty("insight_type")]
        public string InsightType { get; set; }

        [JsonProperty("resource_json")]
        public string ResourceJson { get; set; }

        /// <summary>
        /// Each inner list is one row. Nothing here checks the row count or row length against
        /// Labels, and the property is null when the key is absent.
        /// </summary>
        [JsonProperty("scores")]
        public List<List<double>> Scores { get; set; }

        [JsonProperty("labels")]
        public List<string> Labels { get; set; }
    }

    /// <summary>
    /// PairPlot
    /// </summary>
    public class PairPlot
    {
        [JsonProperty("insight_type")]
        public string InsightType { get; set; }

        [JsonProperty("resource_json")]
        public string ResourceJson { get; set; }

        /// <summary>
        /// PairPlot's title
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// PairPlot's chart type
        /// </summary>
        [JsonProperty("chart_type")]
        public string ChartType { get; set; }

        /// <summary>
        /// PairPlot's data to show chart
        /// </summary>
        [JsonProperty("chart_data")]
        public PairPlotChart PairPlotChart { get; set; }
    }

    /// <summary>
    /// This uses the same JSON keys as MergedChartData except for "title". Values is a JArray here,
    /// so a "values" entry that is an object fails to deserialize, while MergedChartData accepts
    /// any token.
    /// </summary>
    public class PairPlotChart
    {
        /// <summary>
        /// axis of Chart
        /// </summary>
        [JsonProperty("labels")]
        public List<string> Labels { get; set; }

        /// <summary>
        /// Series of Chart
        /// </summary>
        [JsonProperty("values")]
        public JArray Values { get; set; }

        /// <summary>
        /// Informations of graph details
        /// </summary>
        [JsonProperty("texts")]
        public Texts Texts { get; set; }

        /// <summary>
        ///Column's name of label
        /// </summary>
        [JsonProperty("label_col")]
        public string LabelCol { get; set; }

        /// <summary>
        ///Column's name of value
        /// </summary>
        [JsonProperty("value_col")]
        public string ValueCol { get; set; }

        /// <summary>
        /// Column's name of group_label
        /// </summary>
        [JsonProperty("group_label_col")]
        public string GroupLabelCol { get; set; }

        /// <summary>
        /// Group axis of Chart
        /// </summary>
        [JsonProperty("group_labels")]
        public List<string> GroupLabels { get; set; }

        /// <summary>
        /// HorizontalColumnName of chart
        /// </summary>
        [JsonProperty("x_col")]
        public string HorizontalColumnName { get; set; }

        /// <summary>
        /// VerticalColumnName of chart
        /// </summary>
        [JsonProperty("y_col")]
        public string VerticalColumnName { get; set; }

        /// <summary>
        /// Horizontal values
        /// </summary>
        [JsonProperty("x")]
        public List<double> HorizontalValues { get; set; }

        /// <summary>
        /// Vertical values
        /// </summary>
        [JsonProperty("y")]
        public List<double> VerticalValues { get; set; }

        /// <summary>
        /// Output data on outlier values
        /// </summary>
        [JsonProperty("outliers")]
        public List<int> Outliers { get; set; }

    }
}
