/*
 * Builds a display model of one column's summarized analysis result from a
 * SummarizedResultEntryWrapper. It reads the name, the positive and negative scores, the rank and
 * the total score across all classes. For multi-class prediction it builds one MultiEffectiveness
 * per class, filled with EffectivenessDetail items. Otherwise it fills separate positive and
 * negative lists of EffectivenessDetail. The column type is handed to every EffectivenessDetail so
 * that range values are formatted per type. Score is not stored; it is summed from NegativeScore
 * and PositiveScore each time it is read.
 */
using SodaCoreWrapper;
using System.Collections.ObjectModel;

namespace SodaGui.Models
{
    /// <summary>
    /// 効果
    /// </summary>
    public class Effectiveness
    {
        /// <summary>
        /// 名前
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// ポジティブ効果
        /// </summary>
        public ObservableCollection<EffectivenessDetail> PositiveFeatureAndScores { get; set; }

        /// <summary>
        /// ネガティブ効果
        /// </summary>
        public ObservableCollection<EffectivenessDetail> NegativeFeatureAndScores { get; set; }

        /// <summary>
        /// クラスごとの特徴
        /// </summary>
        public ObservableCollection<MultiEffectiveness> ClassFeatureAndScore { get; set; }

        /// <summary>
        /// 総合スコア
        /// </summary>
        public double Score { get { return NegativeScore + PositiveScore; } }

        /// <summary>
        /// ポジティブスコア
        /// </summary>
        public double PositiveScore { get; private set; }

        /// <summary>
        /// ネガティブスコア
        /// </summary>
        public double NegativeScore { get; private set; }

        /// <summary>
        /// 多値分類時のスコア
        /// </summary>
        public double MultiScoreEf { get; set; }

        /// <summary>
        /// ランキング
        /// </summary>
        public int Rank { get; private set; }

        /// <summary>
        /// クラスに含まれる件数
        /// </summary>
        public int CountForClass { get; private set; }

        /// <summary>
        /// 全件件数
        /// </summary>
        public int TotalCountOfAllClasses { get; private set; }

        /// <summary>
        /// クラスに対する総合スコアの平均
        /// </summary>
        public float ScoreForClass { get; private set; }

        /// <summary>
        /// 総合スコアの平均
        /// </summary>
        public float TotalScoreOfAllClases { get; private set; }

        /// <summary>
        /// 目的変数に指定している値を超えたかどうか
        /// </summary>
        public bool IsTimelinePastTargetValue { get; set; }

        /// <summary>
        /// Effectivenessクラスのインスタンスを生成します。
        /// </summary>
        /// <param name="summarizedResultEntry"></param>
        /// <param name="columnType"></param>
        /// <param name="predictionype"></param>
        public Effectiveness(SummarizedResultEntryWrapper summarizedResultEntry, ColumnWrapper.ColumnTypeID columnType, PredictionType predictionype)
        {
            // All three collections are created before branching, so each is non-null for any
            // prediction type; only the class list or the positive/negative pair is filled
            // afterwards.
            this.PositiveFeatureAndScores = new ObservableCollection<EffectivenessDetail>();
            this.NegativeFeatureAndScores = new ObservableCollection<EffectivenessDetail>();
            this.ClassFeatureAndScore = new ObservableCollection<MultiEffectiveness>();
            this.Name = summarizedResultEntry.GetColumnName().GetStr();
            this.PositiveScore = summarizedResultEntry.GetPositiveScore();
            this.NegativeScore = summarizedResultEntry.GetNegativeScore();
            this.Rank = summarizedResultEntry.GetRank();
            this.TotalScoreOfAllClases = summarizedResultEntry.GetTotalScoreOfAllClasses();

            // For multi-class, PositiveScore is replaced by the all-class total, so Score becomes
            // that total plus the entry's negative score.
            if (predictionype == PredictionType.MultiClassification)
            {
                this.MultiScoreEf = this.TotalScoreOfAllClases;
                this.PositiveScore = this.TotalScoreOfAllClases;
                var classList = summarizedResultEntry.GetClassList();
                for (int j = 0; j < classList.GetSize(); j++)
                {
                    // Each class is read inside its own try. A SodaCoreException from any call for
                    // that class is logged and only that class is skipped, so ClassFeatureAndScore
                    // can hold fewer entries than classList. Exceptions of other types still leave
                    // the constructor.
                    try
                    {
                        var className = classList.GetAt(j);
                        var classScore = summarizedResultEntry.GetScoreForClass(className);
                        var name = className.GetStr();
                        var featureAndScores = summarizedResultEntry.GetFeatureAndScoreForClass(className);
                        var size = featureAndScores.GetSize();
                        var m = new MultiEffectiveness(name);
                        // The class score is set as the MultiEffectiveness total before its
                        // details are added.
                        m.TotalScore = classScore;

                        // Details are added in the order the wrapper returns them, with indices
                        // from 0 to size - 1.
                        for (ulong i = 0; i < size; i++)
                        {
                            var ef = new EffectivenessDetail(featureAndScores.GetAt(i), columnType);
                            m.AddEffectivenessDetails(ef);
                        }
                        this.ClassFeatureAndScore.Add(m);
                    }
                    catch (SodaCoreException e)
                    {
                        Logger.Error(string.Format("[Error] Effectiveness ErrorCode = {0}, Target = {1}", e.ErrorCode, e.TargetSite));
                        continue;
                    }
                }
            }
            else
            {
                // Unlike the multi-class path, there is no try here, so a SodaCoreException while
                // reading positive or negative entries escapes the constructor. Both lists keep
                // the wrapper's order.
                var positiveSummarizedFeatureAndScores = summarizedResultEntry.GetPositiveFeatureAndScores();
                var positiveSize = positiveSummarizedFeatureAndScores.GetSize();
                for (ulong i = 0; i < positiveSize; i++)
                {
                    var ef = new EffectivenessDetail(positiveSummarizedFeatureAndScores.GetAt(i), columnType);
                    this.PositiveFeatureAndScores.Add(ef);
                }

                var negativeSummarizedFeatureAndScores = summarizedResultEntry.GetNegativeFeatureAndScores();
                var negativeSize = negativeSummarizedFeatureAndScores.GetSize();
                for (ulong i = 0; i < negativeSize; i++)
                {
                    var ef = new EffectivenessDetail(negativeSummarizedFeatureAndScores.GetAt(i), columnType);
                    this.NegativeFeatureAndScores.Add(ef);
                }
            }
        }
    }
}
