/*
 * Turns an evaluation result's integer level code into display values: a numeric level on a 1 to 5
 * scale in half steps, and a matching comment string. A third method picks a comment for the
 * training's advice score. Each method is stateless and chooses its output with a switch over the
 * code, falling back to a fixed default for any code not listed. ModelAccuracyDetailNumModel and
 * ModelAccuracySummaryModel inherit these helpers.
 */
using LiveCharts;
using SodaCoreWrapper;
using SodaGui.Properties;

namespace SodaGui.Models
{
    public class ModelAccuracyModelBase
    {
        /// <summary>
        /// 学習結果を取得します。
        /// </summary>
        /// <param name="tm">トレーニングオブジェクト</param>
        /// <param name="evaluationRes">予測評価結果オブジェクト</param>
        /// <returns></returns>
        public double GetModelLevel(Training tm, ModelEvaluationResultWrapper evaluationRes)
        {
            // 3 is returned when evaluationRes is null or its level code lies outside 1 to 9.
            double modelLevel = 3;
            if (evaluationRes != null)
            {
                // Codes 1 to 9 map linearly as 1 + (code - 1) / 2, e.g. code 4 gives 2.5 and code
                // 9 gives 5.
                switch (evaluationRes.GetModelLevel())
                {
                    case 1:
                        modelLevel = 1;
                        break;

                    case 2:
                        modelLevel = 1.5;
                        break;

                    case 3:
                        modelLevel = 2;
                        break;

                    case 4:
                        modelLevel = 2.5;
                        break;

                    case 5:
                        modelLevel = 3;
                        break;

                    case 6:
                        modelLevel = 3.5;
                        break;

                    case 7:
                        modelLevel = 4;
                        break;

                    case 8:
                        modelLevel = 4.5;
                        break;

                    case 9:
                        modelLevel = 5;
                        break;
                }
            }

            return modelLevel;
        }

        /// <summary>
        /// 学習結果のコメントを取得します。
        /// </summary>
        /// <param name="tm">トレーニングオブジェクト</param>
        /// <param name="evaluationRes">予測評価結果オブジェクト</param>
        /// <returns></returns>
        public string GetModelLevelComment(Training tm, ModelEvaluationResultWrapper evaluationRes)
        {
            // An empty string is returned when evaluationRes is null or the code lies outside 1 to
            // 9.
            string ret = string.Empty;
            if (evaluationRes != null)
            {
                // Codes share comments in pairs 1–2, 3–4, 5–6 and 7–8, with 9 alone. The comment
                // chosen therefore matches the whole part of GetModelLevel's result, e.g. code 4
                // gives level 2.5 and the second comment.
                switch (evaluationRes.GetModelLevel())
                {
                    case 1:
                    case 2:
                        ret = Resources.IDS_EvaluationResult_ModelLevel1_Comment;
                        break;

                    case 3:
                    case 4:
                        ret = Resources.IDS_EvaluationResult_ModelLevel2_Comment;
                        break;

                    case 5:
                    case 6:
                        ret = Resources.IDS_EvaluationResult_ModelLevel3_Comment;
                        break;

                    case 7:
                    case 8:
                        ret = Resources.IDS_EvaluationResult_ModelLevel4_Comment;
                        break;

                    case 9:
                        ret = Resources.IDS_EvaluationResult_ModelLevel5_Comment;
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// アドバイススコアのコメントを取得します。
        /// </summary>
        /// <param name="tm">トレーニングオブジェクト</param>
        /// <returns></returns>
        public string GetAdviceScoreComment(Training tm)
        {
            var ret = string.Empty;

            // Only scores 1 and 2 map to a comment; 0 and any other value leave the empty string.
            switch (tm.AdviceScore)
            {
                case 0:
                    break;
                case 1:
                    ret = Resources.IDS_TrainingProgress_AdviceScore1_Comment;
                    break;
                case 2:
                    ret = Resources.IDS_TrainingProgress_AdviceScore2_Comment;
                    break;
            }
            return ret;
        }

    }
}
