using SodaGui.Models;
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// 予測リストに表示する項目のクラスです。
    /// </summary>
    public class PredictionItem : SharedPropertyBase
    {
        /// <summary>
        /// ターゲットがチェックされているか
        /// </summary>
        private bool isTarget;

        /// <summary>
        /// 予測名
        /// </summary>
        private string name;

        /// <summary>
        /// 日付
        /// </summary>
        private string date;

        /// <summary>
        /// 予測ファイル
        /// </summary>
        private Prediction prediction;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="prediction">予測ファイル</param>
        public PredictionItem(Prediction prediction)
        {
            // Only the prediction is taken here. Name and Date stay null until their setters are
            // used.
            this.prediction = prediction;
        }

        /// <summary>
        /// ターゲットがチェックされているか
        /// </summary>
        public bool IsTarget
        {
            get { return isTarget; }
            set { SetProperty(ref isTarget, value, nameof(IsTarget)); }
        }


        /// <summary>
        /// 予測名
        /// </summary>
        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value, nameof(Name)); }
        }


        /// <summary>
        /// 日付
        /// </summary>
        public string Date
        {
            get { return date; }
            set { SetProperty(ref date, value, nameof(Date)); }

        }

        /// <summary>
        /// 予測ファイル
        /// </summary>
        public Prediction Prediction
        {
            // There is no setter, so the item stays tied to the prediction it was built with.
            get { return prediction; }

        }
    }
}
