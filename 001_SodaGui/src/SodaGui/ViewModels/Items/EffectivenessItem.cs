/*
 * Presents one Effectiveness model to the effectiveness screen as bar lengths for the positive,
 * negative, total and multi scores, plus the empty space beside each bar. Each length is a string
 * of a number followed by an asterisk, which is the WPF star-size form for proportional lengths.
 * Each space is Max minus the score shown, so a bar and its space add up to Max. The display mode
 * in effectivenessType chooses which score each property reports. It starts as Total and changes
 * only through SetEffectivenessType, which raises change notifications again for the properties
 * that depend on it. SetMultiEffective is the only member that raises notifications for the
 * multi-score bindings.
 */
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// 影響度画面に表示する値のクラスです
    /// </summary>
    public class EffectivenessItem : SharedPropertyBase
    {
        #region フィールド

        /// <summary>
        /// 影響度クラス
        /// </summary>
        private Effectiveness effectiveness;

        /// <summary>
        /// チェックされているか
        /// </summary>
        private bool isChecked;

        /// <summary>
        /// 最大値 - アニメーション用
        /// </summary>
        private double max;

        /// <summary>
        /// 影響度が存在しないか
        /// </summary>
        private bool isNotEffectiveness;

        /// <summary>
        /// 影響度の表示タイプ
        /// </summary>
        private EffectivenessOrderType effectivenessType;

        /// <summary>
        /// 影響度ツールチップ表示値
        /// </summary>
        private string dispTooltipScore;

        /// <summary>
        /// マルチx影響度 若しくはマルチx予測影響度が存在しないか(コンバインファイルが存在しないか)
        /// </summary>
        private bool isNotExistCombineFile;
        #endregion


        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="e">影響度クラス</param>
        public EffectivenessItem(Effectiveness e)
        {
            // Assigning through the property also raises notifications for Name, Total, Positive,
            // Negative, Space and FilterdEffectiveness, since they all read from the model.
            Effectiveness = e;
            // The field is set directly, so no change notifications fire for the mode-dependent
            // properties during construction.
            effectivenessType = EffectivenessOrderType.Total;
            // An item counts as having no effectiveness only when both scores are exactly zero and
            // the model is not flagged IsTimelinePastTargetValue; a timeline past-target item with
            // zero scores still counts as having effectiveness.
            IsNotEffectiveness = Effectiveness.PositiveScore == 0f && Effectiveness.NegativeScore == 0f && !e.IsTimelinePastTargetValue;

            IsNotExistCombineFile = false;

        }
        #endregion

        #region プロパティ

        /// <summary>
        /// 影響度クラスのプロパティ
        /// </summary>
        public Effectiveness Effectiveness
        {
            get { return effectiveness; }
            private set
            {
                SetProperty(ref effectiveness, value, nameof(Effectiveness));
                // These notifications use literal names, so renaming any of these properties means
                // updating the strings too.
                NotifyPropertyChanged("Name");
                NotifyPropertyChanged("Total");
                NotifyPropertyChanged("Positive");
                NotifyPropertyChanged("Negative");
                NotifyPropertyChanged("Space");
                NotifyPropertyChanged("FilterdEffectiveness");
            }
        }

        /// <summary>
        /// チェックされているか
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value, nameof(IsChecked)); }
        }

        /// <summary>
        /// 名前
        /// </summary>
        public string Name
        {
            get { return Effectiveness.Name.ConvertLineCodeSpace(); }
        }

        /// <summary>
        /// 最大値 - アニメーション用
        /// </summary>
        public double Max
        {
            get { return max; }
            set
            {
                SetProperty(ref max, value, nameof(Max));
                // Space is computed from Max, so it is raised again along with it.
                NotifyPropertyChanged("Space");
            }
        }

        /// <summary>
        /// 総合影響度
        /// </summary>
        public double Total
        {
            get { return Effectiveness.Score; }
        }

        /// <summary>
        /// プラスの影響度
        /// </summary>
        public string Positive
        {
            get
            {
                string result = "0";
                // Total and Positive modes both show the positive score; in Negative mode this bar
                // becomes the plain string 0, with no asterisk.
                switch (effectivenessType)
                {

                    case EffectivenessOrderType.Total:
                    case EffectivenessOrderType.Positive:
                        result = Effectiveness.PositiveScore.ToString() + "*";
                        break;
                    default:
                        result = "0";
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// マルチ_影響度
        /// </summary>
        public string MultiEffective
        {
            get { return Effectiveness.MultiScoreEf.ToString() + "*"; }
        }

        /// <summary>
        /// マイナスの影響度
        /// </summary>
        public string Negative
        {
            get
            {
                string result = "0";
                // This mirrors Positive: Total and Negative modes show the negative score, and
                // Positive mode gives 0.
                switch (effectivenessType)
                {

                    case EffectivenessOrderType.Total:
                    case EffectivenessOrderType.Negative:
                        result = Effectiveness.NegativeScore.ToString() + "*";
                        break;
                    default:
                        result = "0";
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// 余白表示影響度
        /// </summary>
        public string Space
        {
            get
            {
                string result = "0";
                // The space pairs with whichever score the mode shows. Example: Max 10 and Total 6
                // in Total mode give 4*, and in Positive mode with PositiveScore 3 it is 7*.
                switch (effectivenessType)
                {
                    case EffectivenessOrderType.Total:
                        result = (Max - Total).ToString() + "*";
                        break;

                    case EffectivenessOrderType.Positive:
                        result = (Max - Effectiveness.PositiveScore).ToString() + "*";
                        break;

                    case EffectivenessOrderType.Negative:
                        result = (Max - Effectiveness.NegativeScore).ToString() + "*";
                        break;

                    default:
                        result = "0";
                        break;
                }
                return result;
            }
        }

        /// <summary>
        /// 影響度(プラス、マイナスどちらかのみの影響度を表示しているとき、もう片方の影響度を実態の長さで表示：予測影響度、タイムラインで使用)
        /// </summary>
        public string FilterdEffectiveness
        {
            get
            {
                string result = "0";
                // This gives the complement of the opposite score: Max minus NegativeScore in
                // Positive mode, Max minus PositiveScore in Negative mode, and 0 in Total mode,
                // where Positive and Negative already report both scores.
                switch (effectivenessType)
                {
                    case EffectivenessOrderType.Positive:
                        result = (Max - Effectiveness.NegativeScore).ToString() + "*";
                        break;

                    case EffectivenessOrderType.Negative:
                        result = (Max - Effectiveness.PositiveScore).ToString() + "*";
                        break;

                    case EffectivenessOrderType.Total:
                    default:
                        result = "0";
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// マルチ影響度_余白
        /// </summary>
        public string MultiSpace
        {
            // This follows the same complement rule as Space but uses MultiScoreEf. For example,
            // Max 10 and MultiScoreEf 2.5 give 7.5*, with the decimal separator of the current
            // culture.
            get { return (Max - Effectiveness.MultiScoreEf).ToString() + "*"; }
        }

        /// <summary>
        /// 影響度が存在しないか
        /// </summary>
        public bool IsNotEffectiveness
        {
            get { return isNotEffectiveness; }
            set { SetProperty(ref isNotEffectiveness, value, nameof(IsNotEffectiveness)); }
        }

        /// <summary>
        /// マルチx影響度 若しくはマルチx予測影響度が存在しないか(コンバインファイルが存在しないか)
        /// </summary>
        public bool IsNotExistCombineFile
        {
            get { return isNotExistCombineFile; }
            set { SetProperty(ref isNotExistCombineFile, value, nameof(IsNotExistCombineFile)); }
        }

        /// <summary>
        /// 影響度値ツールチップ表示
        /// </summary>
        public string DispTooltipScore
        {
            get { return dispTooltipScore; }
            set { SetProperty(ref dispTooltipScore, value, nameof(DispTooltipScore)); }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 影響度の表示タイプを変更するメソッド
        /// </summary>
        /// <param name="type"></param>
        public void SetEffectivenessType(EffectivenessOrderType type)
        {
            // Only the stored mode changes; Total, Name and the multi-score properties don't
            // depend on it and are not raised again.
            effectivenessType = type;
            NotifyPropertyChanged("Positive");
            NotifyPropertyChanged("Negative");
            NotifyPropertyChanged("Space");
            NotifyPropertyChanged("FilterdEffectiveness");
        }

        /// <summary>
        /// マルチ影響度を設定するメソッド
        /// </summary>
        public void SetMultiEffective()
        {
            // These two properties are notified nowhere else, so call this after MultiScoreEf or
            // Max changes for the multi bars to refresh.
            NotifyPropertyChanged("MultiEffective");
            NotifyPropertyChanged("MultiSpace");
        }
        #endregion
    }
}
