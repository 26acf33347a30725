// Stand-in for the native SodaCore engine: prediction entry points of the analyzer project.
using sodacore.Engine;

namespace sodacore
{
    public unsafe partial struct DataAnalyzerProjectAsync_i
    {
        private Project O => (Project)Native.Target(self);

        /// <summary>予測を始める。oldModel があればモデル更新 (新旧モデル) の予測。</summary>
        public int PredictAsync(LearningModel_i* model, LearningModel_i* oldModel, ModelEvaluationResult_i* eval,
            string dataFilePath, string primaryColumnName, int outFormat,
            string validDataPath, string invalidDataPath, string skipDataPath, ProcessInfo_i* procInfo,
            int outputConfig, double threshold, double oldThreshold, long limitCount, long reasonCountLimit, bool withReason,
            AsyncPredictionTask_i** task)
        {
            try
            {
                var er = Native.Target(eval) as ClassifyEvalResult;
                threshold = threshold <= 0 && er != null ? er.Default.Thres : threshold;
                *task = Native.New<AsyncPredictionTask_i>(ProgressTracker.Track(procInfo, O.PredictAsync((LearningModel)Native.Target(model), (LearningModel)Native.Target(oldModel),
                    dataFilePath, primaryColumnName, (FileFormat)outFormat, validDataPath, invalidDataPath, skipDataPath, outputConfig, threshold, oldThreshold,
                    limitCount, reasonCountLimit, withReason)));
                return ResultCodes.S_OK;
            }
            catch (System.Exception e)
            {
                *task = null;
                return ErrorInfo.Fail(e);
            }
        }
    }
}
