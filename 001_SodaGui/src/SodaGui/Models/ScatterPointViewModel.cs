/*
 * Scatter-plot point holding a label and a value for each axis, all set once in the constructor
 * and read-only afterwards.
 */
namespace SodaGui.Models
{
    /// <summary>
    /// 散布図の1点(横軸・縦軸のラベルと値)
    /// </summary>
    public class ScatterPointViewModel
    {
        public ScatterPointViewModel(string horizontalLabel, double horizontalValue, string verticalLabel, double verticalValue)
        {
            HorizontalLabel = horizontalLabel;
            HorizontalValue = horizontalValue;
            VerticalLabel = verticalLabel;
            VerticalValue = verticalValue;
        }

        /// <summary> 横軸のラベル </summary>
        public string HorizontalLabel { get; private set; }

        /// <summary> 横軸の値 </summary>
        public double HorizontalValue { get; private set; }

        /// <summary> 縦軸のラベル </summary>
        public string VerticalLabel { get; private set; }

        /// <summary> 縦軸の値 </summary>
        public double VerticalValue { get; private set; }
    }
}
