/*
 * Builds LiveCharts axis sections and prepares DateModel point lists. CreateSections expands each
 * position into a pair from CreateSectionPair, which builds both parts with CreateSection;
 * CreateRundomDateModel makes sample series, and ReducePoint thins a series to a display limit.
 */
namespace SodaGui.Utility
{
    using LiveCharts.Wpf;
    using SodaGui.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows.Media;

    public static class GraphUtility
    {
        public static SectionsCollection CreateSections(List<double> posList, Brush brush)
        {
            SectionsCollection sections = new SectionsCollection();

            foreach (var pos in posList)
            {
                // Each position adds two sections, so n positions give 2n: a visible line, and a
                // transparent twin of zero thickness that only carries the data label.
                var sectionPair = CreateSectionPair(brush, pos);
                sections.Add(sectionPair.Item1);
                sections.Add(sectionPair.Item2);
            }

            return sections;
        }

        public static Tuple<AxisSection, AxisSection> CreateSectionPair(Brush brush, double pos, bool isShowDataLabel = true, double strokeThickness = 1)
        {
            AxisSection line = CreateSection(brush, pos, false, strokeThickness);
            AxisSection label = CreateSection(Brushes.Transparent, pos, isShowDataLabel, 0);

            return new Tuple<AxisSection, AxisSection>(line, label);
        }

        public static AxisSection CreateSection(Brush brush, double pos, bool isShowDataLabel = false, double strokeThickness = 1)
        {
            return new AxisSection()
            {
                Stroke = brush,
                StrokeThickness = strokeThickness,
                Value = pos,
                DataLabel = isShowDataLabel,
                DisableAnimations = true,
            };
        }

        /// <summary>
        /// 表示用データをランダムに作成
        /// </summary>
        /// <param name="count">作成したい総数</param>
        /// <returns></returns>
        public static List<DateModel> CreateRundomDateModel(int count, DateTime startDate, int intervalDateHour)
        {
            List<DateModel> result = new List<DateModel>();
            Random random = new Random();
            DateTime tempTime = startDate;

            for (int loop = 0; loop < count; loop++)
            {
                // Values fall in 200 to 399 because the upper bound of Next is exclusive;
                // timestamps start at startDate and step by intervalDateHour hours.
                var rundom = random.Next(200, 400);

                DateModel model = new DateModel() { DateTime = tempTime, Value = rundom };
                result.Add(model);

                tempTime += new TimeSpan(intervalDateHour, 0, 0);
            }

            Thread.Sleep(10);
            return result;
        }

        /// <summary>
        /// 最大表示数に収まるよう等間隔でポイントを間引く
        /// </summary>
        /// <param name="sourcePoints">ポイント</param>
        /// <param name="maxPointCount">最大表示数</param>
        /// <returns>ポイントのまとめ</returns>
        public static List<DateModel> ReducePoint(List<DateModel> sourcePoints, int maxPointCount)
        {
            // 点を減らしすぎた為、根本的解決策として、最大表示数で計算するよう設計
            if (maxPointCount < 1)
            {
                maxPointCount = 1;
            }

            // Short lists, an empty one included, come back as the same instance, which also keeps
            // Last below from running on an empty list.
            if (sourcePoints.Count <= maxPointCount)
            {
                return sourcePoints;
            }

            int reduceSource = sourcePoints.Count;
            int targetCount = maxPointCount;

            int divider = reduceSource;
            int fmod = divider;
            List<DateModel> finishList = new List<DateModel>();

            // An accumulator spaces the picks evenly. fmod starts at divider, so the first point
            // is always taken; it then grows by targetCount per point, and a point is taken each
            // time fmod reaches divider. For 10 points with a limit of 4, this picks indices 0, 3,
            // 5 and 8.
            foreach (DateModel loop in sourcePoints)
            {
                if (fmod >= divider)
                {
                    fmod -= divider;
                    finishList.Add(loop);
                }

                fmod += targetCount;
            }

            // The last source point is added if it was not picked, so the result can hold one
            // point more than maxPointCount: five in the example above.
            if (finishList.Last() != sourcePoints.Last())
            {
                finishList.Add(sourcePoints.Last());
            }

            return finishList;
        }
    }
}
