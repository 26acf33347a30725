/*
 * Adds result getters to five task wrappers, and each follows the same order: Join blocks until
 * the task ends and throws SodaCoreException on failure, then the native result is wrapped. Model,
 * evaluation and analysis results go through their types' Wrap factories, while path lists and
 * advice results are wrapped directly.
 */
namespace SodaCoreWrapper
{
    public partial class AsyncDataSplittingTaskWrapper
    {
        /// <summary>分けたファイルのパス (学習, 評価)。終わるまで待ち、失敗なら SodaCoreException。</summary>
        public unsafe PathStringImmutableListWrapper GetPathList()
        {
            Join();
            return new PathStringImmutableListWrapper(IF<sodacore.AsyncDataSplittingTask_i>()->GetPathList());
        }
    }

    public partial class AsyncLearningTaskWrapper
    {
        /// <summary>学習したモデル。終わるまで待ち、失敗なら SodaCoreException。</summary>
        public unsafe LearningModelWrapper GetModel()
        {
            Join();
            return LearningModelWrapper.Wrap(IF<sodacore.AsyncLearningTask_i>()->GetModel());
        }
    }

    public partial class AsyncEvaluationTaskWrapper
    {
        /// <summary>評価結果。終わるまで待ち、失敗なら SodaCoreException。</summary>
        public unsafe ModelEvaluationResultWrapper GetEvalResult()
        {
            Join();
            return ModelEvaluationResultWrapper.Wrap(IF<sodacore.AsyncEvaluationTask_i>()->GetEvalResult());
        }
    }

    public partial class AsyncAnalysisTaskWrapper
    {
        /// <summary>影響度分析の結果。終わるまで待ち、失敗なら SodaCoreException。</summary>
        public unsafe AnalysisResultWrapper GetAnalysisResult()
        {
            Join();
            // Wrap can return a comparison-result wrapper, which derives from
            // AnalysisResultWrapper, so callers may test for that subtype.
            return AnalysisResultWrapper.Wrap(IF<sodacore.AsyncAnalysisTask_i>()->GetAnalysisResult());
        }
    }

    public partial class AsyncAdvisingTaskWrapper
    {
        /// <summary>アドバイス。終わるまで待ち、失敗なら SodaCoreException。</summary>
        public unsafe AdviceResultWrapper GetAdviceResult()
        {
            Join();
            return new AdviceResultWrapper(IF<sodacore.AsyncAdvisingTask_i>()->GetAdviceResult());
        }
    }
}
