/*
 * Wraps one EffectivenessDetail model for the effectiveness detail list and works out, once in the
 * constructor, what the row needs to draw: a seven-segment colour list for the effectiveness bar,
 * a twenty-five-segment colour list for the contribution-rate bar and a percentage string. The
 * effectiveness bar is scaled by the detail's Score divided by a maximum the caller passes in. Its
 * fill colour depends on the isPositive and isMultiReg flags. Only Index and Mark can change
 * afterwards; the other members read through to the wrapped detail or are set privately here, and
 * every setter goes through SetProperty so bindings see the change.
 */
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// 影響度情報リストに表示する項目のクラスです。
    /// </summary>
    public class EffectivenessDetailItem : SharedPropertyBase
    {

        #region フィールド
        /// <summary>
        /// インデックス
        /// </summary>
        private int index;

        /// <summary>
        /// 影響度要素を保持
        /// </summary>
        private EffectivenessDetail effectivenessDetail;

        /// <summary>
        /// 選択時に表示するマーク
        /// </summary>
        private BitmapImage mark;

        /// <summary>
        /// 影響度のバー表示部で使用する色情報のリスト
        /// </summary>
        private List<Brush> impactBarColorList;

        /// <summary>
        /// 寄与率のバー表示部で使用する色情報のリスト
        /// </summary>
        private List<Brush> rateBarColorList;

        /// <summary>
        /// 寄与率の文字列表示
        /// </summary>
        private string rate;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ed">影響度</param>
        /// <param name="maxValue">最大影響度</param>
        public EffectivenessDetailItem(EffectivenessDetail ed, double maxValue,bool isPositive,bool isMultiReg = false)
        {
            // Index and Mark start cleared; both have public setters, so callers can number rows
            // and set a selection mark later.
            Index = 0;
            Mark = null;

            // The detail must be stored first, because every later step and every read-through
            // property dereferences it.
            EffectivenessDetail = ed;
            double diffRate;
            // This is the ratio of this score to the maximum; a NaN or zero maximum gives 0
            // instead of dividing. Example: Score 2.5 with maxValue 10 gives 0.25.
            diffRate = ((!double.IsNaN(maxValue)) && (maxValue != 0))?EffectivenessDetail.Score / maxValue:0;
            // The ratio decides how many of seven segments are coloured; isMultiReg takes
            // precedence over isPositive when the colour is chosen.
            ImpactBarColorList = GetImpactBarColorList(diffRate, isPositive,isMultiReg);
            // Occupancy is read as a fraction, so 0.5 fills half of the rate bar.
            RateBarColorList = GetRateBarColorList(EffectivenessDetail.Occupancy);
            // P0 multiplies by 100 and rounds to a whole percentage in the current culture's
            // pattern, so 0.5 becomes a 50 percent string.
            Rate = string.Format("{0:P0}", EffectivenessDetail.Occupancy);
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// インデックスのプロパティ
        /// </summary>
        public int Index
        {
            get { return index; }
            set { SetProperty(ref index, value, nameof(Index)); }
        }

        /// <summary>
        /// 名前のプロパティ
        /// </summary>
        public string Name
        {
            get { return EffectivenessDetail.Name; }
        }

        /// <summary>
        /// 影響度
        /// </summary>
        public EffectivenessDetail EffectivenessDetail
        {
            get { return effectivenessDetail; }
            private set { SetProperty(ref effectivenessDetail, value, nameof(EffectivenessDetail)); }
        }

        /// <summary>
        /// 影響度のバー表示部で使用する色情報のリストのプロパティ
        /// </summary>
        public List<Brush> ImpactBarColorList
        {
            get { return impactBarColorList; }
            private set { SetProperty(ref impactBarColorList, value, nameof(ImpactBarColorList)); }
        }

        /// <summary>
        /// 寄与率のバー表示部で使用する色情報のリストのプロパティ
        /// </summary>
        public List<Brush> RateBarColorList
        {
            get { return rateBarColorList; }
            private set { SetProperty(ref rateBarColorList, value, nameof(RateBarColorList)); }
        }

        /// <summary>
        /// 寄与率の文字列表示
        /// </summary>
        public string Rate
        {
            get { return rate; }
            private set { SetProperty(ref rate, value, nameof(Rate)); }
        }

        /// <summary>
        /// 範囲の下限値
        /// </summary>
        public double LowerBound
        {
            get { return EffectivenessDetail.LowerBound; }
        }
        public double UppeBound
        {
            get { return EffectivenessDetail.UppeBound; }
        }

        /// <summary>
        /// 選択時に表示するマークのプロパティ
        /// </summary>
        public BitmapImage Mark
        {
            get { return mark; }
            set { SetProperty(ref mark, value, nameof(Mark)); }
        }

        /// <summary>
        /// 値の範囲指定か
        /// </summary>
        public bool IsValueRange
        {
            get { return EffectivenessDetail.IsValueRange; }
        }

        /// <summary>
        /// 値の範囲指定のアイテムか
        /// </summary>
        public bool IsValueRangeTypeItem
        {
            get { return EffectivenessDetail.IsValueRangeTypeItem; }
        }

        /// <summary>
        /// ツールチップ表示影響度
        /// </summary>
        public string DispTooltipScore
        {
            get { return ValueUtility.PredaValueToString(EffectivenessDetail.Score); }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 影響度の割合に合わせて色を変化させるための色情報リストを取得する
        /// </summary>
        /// <param name="value">影響度の割合</param>
        /// <param name="isPositive">プラスの項目か</param>
        /// <returns>影響度の割合に合わせて色を変化させるための色情報リスト</returns>
        /// <remarks>項目のバー表示で使用する</remarks>
        private List<Brush> GetImpactBarColorList(double value, bool isPositive, bool isMultiReg = false)
        {
            List<Brush> result = new List<Brush>();

            // This stays -1 when the ratio is NaN, negative or above 1, which leaves the returned
            // list empty so no bar is drawn.
            int lightningStartIndex = -1;

            // 項目によって色を変える
            if (double.IsNaN(value) == false)
            {
                // Seven equal bands of width 1/7 map to counts 1 through 7, and the top band
                // includes 1 itself. Continuing the example, 0.25 lies between 1/7 (about 0.143)
                // and 2/7 (about 0.286), so the count is 2. A ratio of exactly 0 still falls in
                // the first band and lights one segment.
                if (value >= 0 && value < (double)1 / 7)
                {
                    lightningStartIndex = 1;
                }
                else if (value >= (double)1 / 7 && value < (double)2 / 7)
                {
                    lightningStartIndex = 2;
                }
                else if (value >= (double)2 / 7 && value < (double)3 / 7)
                {
                    lightningStartIndex = 3;
                }
                else if (value >= (double)3 / 7 && value < (double)4 / 7)
                {
                    lightningStartIndex = 4;
                }
                else if (value >= (double)4 / 7 && value < (double)5 / 7)
                {
                    lightningStartIndex = 5;
                }
                else if (value >= (double)5 / 7 && value < (double)6 / 7)
                {
                    lightningStartIndex = 6;
                }
                else if (value >= (double)6 / 7 && value <= 1)
                {
                    lightningStartIndex = 7;
                }
            }

            // Only a ratio from 0 to 1 reaches this point, and the list built here always has
            // exactly seven entries.
            if (lightningStartIndex >= 0)
            {
               // Multi-regression rows use blue; otherwise positive rows use teal and negative
               // rows red.
               var color = isMultiReg ? new SolidColorBrush(Color.FromRgb(0, 138, 212)) :
                   isPositive ? new SolidColorBrush(Color.FromRgb(0, 162, 181)) :
                   new SolidColorBrush(Color.FromRgb(237, 95, 95));
                // 白色を表す色の生成
                var whiteColor = new SolidColorBrush(Color.FromRgb(230, 230, 230));
                // Lit segments come first and light-grey ones fill the rest: a count of 2 gives 2
                // coloured brushes and 5 grey ones.
                result.AddRange(Enumerable.Repeat(color, lightningStartIndex));
                result.AddRange(Enumerable.Repeat(whiteColor, 7 - lightningStartIndex));
            }

            return result;
        }

        /// <summary>
        /// 寄与率に合わせて色を変化させるための色情報リストを取得する
        /// </summary>
        /// <param name="value">寄与率</param>
        /// <returns>寄与率に合わせて色を変化させるための色情報リスト</returns>
        /// <remarks>項目のバー表示で使用する</remarks>
        private List<Brush> GetRateBarColorList(double value)
        {
            List<Brush> result = new List<Brush>();

            // 項目によって色を変える
            if (double.IsNaN(value) == false)
            {
                // Each segment stands for four percentage points: the fraction is rounded to two
                // decimals, scaled to a whole percent and divided with integer truncation.
                // Example: 0.5 becomes 50, and 50 / 4 gives 12 dark segments followed by 13 grey
                // ones; 1.0 gives all 25 dark.
                int lightningStartIndex = (int)(Math.Round(value, 2) * 100) / 4;

                // 黒系の色を表す
                var color = new SolidColorBrush(Color.FromRgb(7, 12, 41));

                // 白を表す
                var whiteColor = new SolidColorBrush(Color.FromRgb(230, 230, 230));
                // Counts outside 0 to 25, such as a percentage of 104 or more, fall back to 25
                // plain white brushes, which differ from the light grey used for unfilled
                // segments.
                if (lightningStartIndex < 0 || 25 < lightningStartIndex)  // データ異常時は100まで白く塗りつぶし
                {
                    result.AddRange(Enumerable.Repeat(Brushes.White, 25));
                }
                else
                {
                    // A valid count always yields exactly 25 brushes; a NaN rate yields an empty
                    // list instead.
                    result.AddRange(Enumerable.Repeat(color, lightningStartIndex));
                    result.AddRange(Enumerable.Repeat(whiteColor, 25 - lightningStartIndex));
                }
            }

            return result;
        }
        #endregion
    }
}
