using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace SodaGui.Models
{
    /// <summary>
    /// Summary data for ModelInsights screen
    /// </summary>
    public class SummaryInsights
    {
        /// <summary>
        /// Selected insights
        /// </summary>
        [JsonProperty("selected")]
        public List<SelectedInsight> Selected { get; set; }

        /// <summary>
        /// Data quality overview
        /// </summary>
        [JsonProperty("summary_data_quality")]
        public List<SummaryDataQuality> SummaryDataQuality { get; set; }
    }

    /// <summary>
    /// One class serves every kind of summary card. Fields whose keys are absent from a card stay
    /// null, and IsTargetColumn stays false, so consumers must check for null per chart type.
    /// DataQuality maps string keys to ImprovementPoint entries and is also null when
    /// "data_quality" is missing.
    /// </summary>
    public class SelectedInsight
    {
        /// <summary>
        /// Type of insight
        /// </summary>
        [JsonProperty("insight_type")]
        public string InsightType { get; set; }

        /// <summary>
        /// Resource of data
        /// </summary>
        [JsonProperty("resource_json")]
        public string ResourceJson { get; set; }

        /// <summary>
        /// Chart type
        /// </summary>
        [JsonProperty("chart_type")]
        public string ChartType { get; set; }

        /// <summary>
        /// Data for charts
        /// </summary>
        [JsonProperty("chart_data")]
        public MergedChartData MergedChartData { get; set; }

        /// <summary>
        /// Name of column
        /// </summary>
        [JsonProperty("col")]
        public string ColumnName { get; set; }

        /// <summary>
        /// Basic information of the column
        /// </summary>
        [JsonProperty("basic_info")]
        public BasicInfo BasicInfo { get; set; }

        /// <summary>
        /// Whether the target column
        /// </summary>
        [JsonProperty("is_label")]
        public bool IsTargetColumn { get; set; }

        /// <summary>
        /// Column of data quality
        /// </summary>
        [JsonProperty("data_quality")]
        public Dictionary<string, ImprovementPoint> DataQuality { get; set; }

        /// <summary>
        /// Title of the card
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }
    }

    /// <summary>
    /// Values is typed as JToken, so "values" may be an array, an object or a scalar, and readers
    /// have to check the token type before indexing it. The other keys match PairPlotChart, with an
    /// extra "title", and any of them is null when absent.
    /// </summary>
    public class MergedChartData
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
        public JToken Values { get; set; }

        /// <summary>
        /// Informations of graph details
        /// </summary>
        [JsonProperty("texts")]
        public Texts Texts { get; set; }

        /// <summary>
        /// Title of chart
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }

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

    /// <summary>
    /// Informations of graph details
    /// </summary>
    public class Texts
    {
        /// <summary>
        /// keys of texts
        /// </summary>
        [JsonProperty("keys")]
        public List<string> Keys { get; set; }

        /// <summary>
        /// Messages
        /// </summary>
        [JsonProperty("message_values")]
        public List<List<List<string>>> MessageValues { get; set; }
    }

    /// <summary>
    /// SummaryDataQuality text
    /// </summary>
    public class SummaryDataQuality
    {
        /// <summary>
        /// This reads the same "insight_type" key as SelectedInsight. Its Texts uses the Texts
        /// class above, whose MessageValues nests three levels of string lists. Nothing here checks
        /// the length of MessageValues against Keys, and either list is null when its key is
        /// missing.
        /// </summary>
        [JsonProperty("insight_type")]
        public string InsightType { get; set; }

        /// <summary>
        /// Messages
        /// </summary>
        [JsonProperty("texts")]
        public Texts Texts { get; set; }

    }
}
