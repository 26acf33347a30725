/*
 * Insight content that carries an error message, defaulting to the generation-failed resource
 * text.
 */
namespace SodaGui.Models
{
    public class InsightGraphError : InsightContentBase
    {
        public string Message { get; set; } = Properties.Resources.IDS_InsightResult_Generation_Failed;
    }
}
