/*
 * Pairs a core data pattern spec with its title, display image item and a checked flag; all four
 * are plain auto-properties with no checks, so any may be null.
 */
using SodaGui.Utility;

namespace SodaGui.Models.Overlay.Dataset.Template
{
	/// <summary>
    /// Core側で使用しているIPatternクラスとくっつける
    /// </summary>
	public class TemplatePatternItem
	{
        public SodaCoreWrapper.DataPatternSpecWrapper DataPattern
        {
            get;
            set;
        }
        public string TemplateTitle
        {
            get;
            set;
        }
        public ViewModels.Items.TemplatePatternImageItem PatternImageItem
        {
            get;
            set;
        }
        public bool IsChecked
        {
            get;
            set;
        }
    }
}
