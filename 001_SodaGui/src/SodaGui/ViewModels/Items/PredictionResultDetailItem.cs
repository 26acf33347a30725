/*
 * Wraps one PredictionResultDetail for the raw prediction result grid, passing ID and Reason
 * through and formatting the YES and NO probabilities to ten decimal places.
 */
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// 予測結果[RAW]グリッドの表示アイテム
    /// </summary>
    public class PredictionResultDetailItem : SharedPropertyBase
    {

        #region メンバー変数
        /// <summary>
        /// Every display property reads through this field, so it must not be null when they are
        /// read.
        /// </summary>
        private PredictionResultDetail predictionResultDetail;
        #endregion


        #region コンストラクタ
        public PredictionResultDetailItem(PredictionResultDetail prd)
        {
            PredictionResultDetail = prd;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// The setter is public, but it notifies only this property; ID, YES, NO and Reason are not
        /// raised again when the detail is replaced.
        /// </summary>
        public PredictionResultDetail PredictionResultDetail
        {
            get { return predictionResultDetail; }
            set { SetProperty(ref predictionResultDetail, value, nameof(PredictionResultDetail)); }
        }

        /// <summary>
        /// 番号フィールド
        /// </summary>
        public string ID
        {
            get { return PredictionResultDetail.ID; }
        }

        /// <summary>
        /// 推定対象の場合の確率
        /// </summary>
        public string YES
        {
            // The custom format always gives ten digits after the point, so 0.25 becomes
            // 0.2500000000; the decimal separator follows the current culture.
            get { return string.Format("{0:0.0000000000}", PredictionResultDetail.YES); }
        }

        /// <summary>
        /// 推定対象でない場合の確率
        /// </summary>
        public string NO
        {
            get { return string.Format("{0:0.0000000000}", PredictionResultDetail.NO); }
        }

        /// <summary>
        /// 予測事由
        /// </summary>
        public string Reason
        {
            get { return PredictionResultDetail.Reason; }
        }

        #endregion
    }
}
