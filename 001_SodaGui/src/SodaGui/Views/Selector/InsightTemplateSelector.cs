/*
 * Chooses the DataTemplate for an Insight content item from its runtime type. Each listed subtype
 * maps to a fixed resource key, and the template is fetched through StaticResourceManager.
 */
using System.Windows;
using System.Windows.Controls;

using SodaGui.Models;

namespace SodaGui.Views.Selector
{
    /// <summary>
    /// Insightデータテンプレートセレクタクラス
    /// </summary>
    public class InsightTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Insightデータテンプレートの取得
        /// </summary>
        /// <param name="item">選択対象アイテム</param>
        /// <param name="container">コンテナ</param>
        /// <returns>Insightデータテンプレート</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Items that are not InsightContentBase get no template at all.
            if (!(item is InsightContentBase)) { return null; }

            // アイテムにより、DataTemplate Key値を切り替える
            var selectTargetItem = item;
            var templateKey = "";

            // 各アイテムに応じたTemplateKey値を取得する
            switch (selectTargetItem)
            {
                // Cases are tested from top to bottom and the first type match wins, so a class
                // derived from a listed type takes its ancestor's key unless it is listed earlier.
                // A subtype that matches no case keeps the initial key.
                case InsightBarGraph _:
                    templateKey = "BarChartTemplate";
                    break;

                case InsightLineGraph _:
                    templateKey = "LineChartTemplate";
                    break;

                case InsightScatterGraph _:
                    templateKey = "ScatterPlotTemplate";
                    break;

                case InsightHeatmapTable _:
                    templateKey = "HeatmapTableTemplate";
                    break;

                case InsightText _:
                    templateKey = "TextTemplate";
                    break;

                case InsightTable _:
                    templateKey = "TableTemplate";
                    break;

                case InsightGraphError _:
                    templateKey = "ChartErrorTemplate";
                    break;
            }

            // The as cast yields null when the resource found is not a DataTemplate.
            return SodaGui.Utility.StaticResourceManager.GetStaticResource(StaticResourceType.DataTemplate, templateKey) as DataTemplate;
        }
    }
}
