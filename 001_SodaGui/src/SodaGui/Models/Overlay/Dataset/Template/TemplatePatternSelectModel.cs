/*
 * Turns a template spec's data patterns into display items for the pattern selection area, one
 * item per pattern in the order the spec returns them. Each item keeps its pattern wrapper and the
 * pattern's title as text.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SodaCoreWrapper;
using SodaGui.ViewModels.Items;
using System.Linq;
using System.Collections.ObjectModel;
using SodaGui.Utility;
using SodaGui.Properties;

namespace SodaGui.Models.Overlay.Dataset.Template
{
    /// <summary>
    /// 品目選択領域のModelクラス
    /// </summary>
    public class TemplatePatternSelectModel
    {
        public TemplatePatternSelectModel()
        {
        }

        /// <summary>
        /// Nothing here catches errors, so an exception from the spec propagates to the caller; a
        /// null spec throws on the first call.
        /// </summary>
        public ObservableCollection<TemplatePatternItem> GetPatternList(TemplateSpecWrapper specWrap)
        {
            ObservableCollection<TemplatePatternItem> tempPatternItemList = new ObservableCollection<TemplatePatternItem>();

            List<DataPatternSpecWrapper> patternWrapList = specWrap.GetDataPatterns().ToList();

            foreach (DataPatternSpecWrapper tempPattern in patternWrapList)
            {
                TemplatePatternItem templatePattern = new TemplatePatternItem();
                templatePattern.DataPattern = tempPattern;
                templatePattern.TemplateTitle = tempPattern.GetTitle().ToString();
                tempPatternItemList.Add(templatePattern);
            }
            return tempPatternItemList;
        }
    }
}
