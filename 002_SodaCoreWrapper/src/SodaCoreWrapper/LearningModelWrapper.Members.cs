/*
 * Adds statistics and learning-config access to learning models, plus a factory, Wrap, that picks
 * the wrapper subclass from the native model kind.
 */
namespace SodaCoreWrapper
{
    public partial class LearningModelWrapper
    {
        /// <summary>学習に使ったデータの統計。読み込んだモデルでは null。</summary>
        public unsafe DataSetStatisticsWrapper GetDataSetStatistics()
        {
            var p = IF<sodacore.LearningModel_i>()->GetDataSetStatistics();
            return p == null ? null : new DataSetStatisticsWrapper(p);
        }

        /// <summary>学習設定 (交差検証の分割数など)。</summary>
        public unsafe LearningConfigInfoWrapper GetLearningConfigInfo()
        {
            return new LearningConfigInfoWrapper(IF<sodacore.LearningModel_i>()->GetLearningConfigInfo());
        }

        /// <summary>モデルのポインタを、モデルの種類 (分類, 回帰, 時系列回帰) のラッパーにします。null なら null。</summary>
        internal static unsafe LearningModelWrapper Wrap(sodacore.LearningModel_i* p)
        {
            if (p == null)
            {
                return null;
            }
            LearningModelWrapper w;
            // Both kType_Classify and kType_MultiClassify map to the classify wrapper; any other
            // kind, known or not, falls through to the base wrapper.
            switch ((LearnModelType)p->GetKind())
            {
            case LearnModelType.kType_Classify:
            case LearnModelType.kType_MultiClassify:
                w = new LearningModelClassifyWrapper(sodacore.Native.QueryInterface<sodacore.LearningModelClassify_i>(p));
                break;
            case LearnModelType.kType_Regression:
                w = new LearningModelRegressionWrapper(sodacore.Native.QueryInterface<sodacore.LearningModelRegression_i>(p));
                break;
            case LearnModelType.kType_TimeRegression:
                w = new LearningModelTimeRegressionWrapper(sodacore.Native.QueryInterface<sodacore.LearningModelTimeRegression_i>(p));
                break;
            default:
                // Here p itself is wrapped, so it must not be released; the early return skips the
                // Release below.
                return new LearningModelWrapper(p);
            }
            // The new wrapper holds the pointer returned by QueryInterface, so the reference held
            // through p is released here, after the typed pointer exists.
            sodacore.Native.Release(p);
            return w;
        }
    }
}
