/*
 * Holds the header text and tooltip memo of one timeline metric column.
 */
namespace SodaGui.Models
{
	public class TimelineMetricHeaderItem
	{
		public string HeaderName { get; set; }
		public string ToolTipMemo { get; set; }
	}
}
