namespace SodaGui.Models
{
    /// <summary>
    /// 折れ線グラフの1点(ラベル・系列名・値)
    /// </summary>
    public class ChartPointViewModel<T>
    {
        public ChartPointViewModel(string label, string series, T value)
        {
            Label = label;
            Series = series;
            Value = value;
        }

        /// <summary> X軸のラベル </summary>
        public string Label { get; private set; }

        /// <summary> 系列名 </summary>
        public string Series { get; private set; }

        /// <summary> 値 </summary>
        public T Value { get; private set; }
    }
}
