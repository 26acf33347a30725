/*
 * Converts one feature/score entry from the core wrapper into display values: score, rank,
 * occupancy, range flags, bounds and a display name. The constructor picks one of three paths from
 * IsValueRange and the column type. Integer ranges have their bounds rounded inward and are named
 * by the integer helpers. Real ranges are named from ValueUtility.PredaValueToString text. Every
 * other entry keeps its raw bounds and uses the feature name as given. The private helpers are
 * called only from the constructor, and each returns empty text rather than throwing when
 * formatting fails.
 */
using SodaCoreWrapper;
using SodaGui.Utility;
using System;

namespace SodaGui.Models
{
    /// <summary>
    /// 効果詳細
    /// </summary>
    public class EffectivenessDetail
    {
        /// <summary>
        /// 名前
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// スコア
        /// </summary>
        public double Score { get; private set; }

        /// <summary>
        /// 占有度
        /// </summary>
        public double Occupancy { get; private set; }

        /// <summary>
        /// ランキング
        /// </summary>
        public int Rank { get; private set; }

        /// <summary>
        /// 数値の範囲フラグ
        /// </summary>
        public bool IsValueRange { get; private set; }

        /// <summary>
        /// カテゴリの集合物フラグ
        /// </summary>
        public bool IsValueRangeTypeItem { get; private set; }

        /// <summary>
        /// 下限値
        /// </summary>
        public double LowerBound { get; private set; }

        /// <summary>
        /// 上限値
        /// </summary>
        public double UppeBound { get; private set; }

        /// <summary>
        /// EffectivenessDetailクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="summarizedFeatureAndScore"></param>
        /// <param name="columnType"></param>
        public EffectivenessDetail(SummarizedFeatureAndScoreWrapper summarizedFeatureAndScore, ColumnWrapper.ColumnTypeID columnType)
        {
            this.Score = summarizedFeatureAndScore.GetScore();
            this.Rank = summarizedFeatureAndScore.GetRank();
            this.Occupancy = summarizedFeatureAndScore.GetOccupancy();
            this.IsValueRange = summarizedFeatureAndScore.IsValueRange();
            this.IsValueRangeTypeItem = summarizedFeatureAndScore.IsValueRangeTypeItem();
            // Integer range example: raw bounds 2.3 and 5.8 become cLB 3 and cUB 5, and the name
            // is "3～5". LowerBound and UppeBound then hold the rounded values, not the raw ones.
            // The bool returned by GetIntegerValueRange is not used here.
            if (this.IsValueRange && columnType == ColumnWrapper.ColumnTypeID.INTEGER)
            {
                int cLB;
                int cUB;
                this.GetIntegerValueRange(summarizedFeatureAndScore.GetLowerBound(), summarizedFeatureAndScore.GetUppeBound(), out cLB, out cUB);
                this.LowerBound = cLB;
                this.UppeBound = cUB;
                // The raw bounds are passed along as well, so the name can fall back to them when
                // rounding leaves no integer in the range.
                this.Name = this.GetIntegerValueRangeString(cLB, cUB, summarizedFeatureAndScore.GetLowerBound(), summarizedFeatureAndScore.GetUppeBound());
            }
            else if (this.IsValueRange && columnType == ColumnWrapper.ColumnTypeID.REAL)
            {
                this.LowerBound = summarizedFeatureAndScore.GetLowerBound();
                this.UppeBound = summarizedFeatureAndScore.GetUppeBound();
                this.Name = this.GetDoubleValueRangeString(this.LowerBound, this.UppeBound);
            }
            else
            {
                // This path covers non-range entries and range entries of any other column type.
                // Bounds are copied unchanged, and the name comes from the feature name.
                this.LowerBound = summarizedFeatureAndScore.GetLowerBound();
                this.UppeBound = summarizedFeatureAndScore.GetUppeBound();
                this.Name = summarizedFeatureAndScore.GetFeatureName().GetStr();
            }
        }

        /// <summary>
        /// 整数値域の変換
        /// </summary>
        /// <param name="lowerBound"></param>
        /// <param name="upperBound"></param>
        /// <param name="convLB"></param>
        /// <param name="convUB"></param>
        /// <returns></returns>
        private bool GetIntegerValueRange(double lowerBound, double upperBound, out int convLB, out int convUB)
        {
            bool ret = true;
            // The out parameters are given truncated values before the try, because C# requires
            // them to be assigned on every path, including through the catch.
            convLB = (int)lowerBound;
            convUB = (int)upperBound;

            try
            {
                // Ceiling on the lower bound and Floor on the upper bound keep only the integers
                // inside [lowerBound, upperBound]. For example, 1.5 to 1.9 gives 2 and 1.
                convLB = (int)Math.Ceiling(lowerBound);
                convUB = (int)Math.Floor(upperBound);
            }
            catch (Exception e)
            {
                string s = e.Message;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// 整数値域の文字列生成
        /// </summary>
        /// <param name="convLB"></param>
        /// <param name="convUB"></param>
        /// <param name="lowerBound"></param>
        /// <param name="upperBound"></param>
        /// <returns></returns>
        private string GetIntegerValueRangeString(int convLB, int convUB, double lowerBound, double upperBound)
        {
            string ret = string.Empty;

            try
            {
                // Equal rounded bounds mean exactly one integer lies in the range. For example,
                // 4.0 to 4.9 gives 4 and 4, shown as "4".
                if (convLB == convUB)
                {
                    ret = string.Format("{0:D}", convLB);
                }
                else if (convLB < convUB)
                {
                    ret = string.Format("{0:D}～{1:D}", convLB, convUB);
                }
                else
                {
                    // Here convLB exceeds convUB, meaning no integer falls in the range (1.5 to
                    // 1.9 gives 2 and 1). The raw doubles are shown with default formatting, and a
                    // warning is logged.
                    ret = string.Format("{0}～{1}", lowerBound, upperBound);
                    Logger.Warn(string.Format("[Warring] Abnormal numbers: LowerValue={0}, UpperValue={1}", lowerBound, upperBound));
                }
            }
            catch (Exception e)
            {
                // Any formatting failure yields an empty name instead of an exception.
                string s = e.Message;
                ret = string.Empty;
            }

            return ret;
        }

        /// <summary>
        /// 少数値域の文字列生成
        /// </summary>
        /// <param name="lowerBound"></param>
        /// <param name="upperBound"></param>
        /// <returns></returns>
        private string GetDoubleValueRangeString(double lowerBound, double upperBound)
        {
            string ret = string.Empty;

            try
            {
                // Both bounds go through the same value-to-text conversion and are joined with the
                // same full-width wave dash used for integer ranges.
                string lowerBoundText = ValueUtility.PredaValueToString(lowerBound);
                string upperBoundText = ValueUtility.PredaValueToString(upperBound);
                ret = string.Format("{0}～{1}", lowerBoundText, upperBoundText);
            }
            catch (Exception e)
            {
                // On any failure, an empty name is returned, as in the integer helper.
                string s = e.Message;
                ret = string.Empty;
            }

            return ret;
        }
    }
}
