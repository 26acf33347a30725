// Stand-in for LiveCharts 0.9 (not served by NuGet): the ready-made point types of LiveCharts.Defaults.
namespace LiveCharts.Defaults
{
    /// <summary>x, y の点</summary>
    public class ObservablePoint
    {
        public ObservablePoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    /// <summary>x, y と重み (点の大きさ) を持つ散布図の点</summary>
    public class ScatterPoint
    {
        public ScatterPoint(double x, double y, double weight)
        {
            X = x;
            Y = y;
            Weight = weight;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Weight { get; set; }
    }
}
