// Stand-in for LiveCharts 0.9 (not served by NuGet): reads a series' Values as chart points.
// Order: the SeriesCollection's mapper, then the one registered by Charting.For<T>, then the built-in types
// (numbers: x = position, y = value; ObservablePoint; ScatterPoint). Values no mapper fits are skipped.
using System;
using System.Collections.Generic;
using LiveCharts.Configurations;
using LiveCharts.Defaults;

namespace LiveCharts.Helpers
{
    /// <summary>グラフ上の一点</summary>
    internal struct ChartPoint
    {
        public double X;
        public double Y;
        public double Weight;
        public int Index;
    }

    internal static class ChartPoints
    {
        public static List<ChartPoint> Read(IChartValues values, object configuration)
        {
            var points = new List<ChartPoint>();
            if (values == null)
            {
                return points;
            }

            for (int i = 0; i < values.Count; i++)
            {
                object value = values[i];
                if (value == null)
                {
                    continue;
                }

                double x, y, weight;
                // A value that neither mapper nor the built-in types can read is skipped here,
                // while LiveCharts throws an exception when it meets a value type it has no
                // configuration for.
                if (TryMap(configuration as IPointMapper, value, i, out x, out y, out weight)
                    || TryMap(Charting.GetConfiguration(value.GetType()) as IPointMapper, value, i, out x, out y, out weight)
                    || TryBuiltIn(value, i, out x, out y, out weight))
                {
                    if (!double.IsNaN(x) && !double.IsNaN(y) && !double.IsInfinity(x) && !double.IsInfinity(y))
                    {
                        points.Add(new ChartPoint { X = x, Y = y, Weight = weight, Index = i });
                    }
                }
            }

            return points;
        }

        private static bool TryMap(IPointMapper mapper, object value, int index, out double x, out double y, out double weight)
        {
            x = y = 0;
            weight = 1;
            return mapper != null && mapper.TryMap(value, index, out x, out y, out weight);
        }

        private static bool TryBuiltIn(object value, int index, out double x, out double y, out double weight)
        {
            x = index;
            y = 0;
            weight = 1;
            if (value is ObservablePoint op)
            {
                x = op.X;
                y = op.Y;
                return true;
            }

            if (value is ScatterPoint sp)
            {
                x = sp.X;
                y = sp.Y;
                weight = sp.Weight;
                return true;
            }

            if (value is double || value is float || value is decimal || value is int || value is long || value is short || value is uint || value is ulong)
            {
                y = Convert.ToDouble(value);
                return true;
            }

            return false;
        }
    }
}
