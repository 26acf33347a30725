/*
 * Computes statistics over training data for a classification or a regression model and waits
 * until they are ready. Both public methods forward to one private helper and pass it the matching
 * LearnModelType value. Regression passes null as the target value. The helper builds a new
 * context, fills it in, starts the calculation and reads the result before anything is disposed.
 */
namespace SodaCoreWrapper
{
    public partial class DataAnalyzerProjectWrapper
    {
        /// <summary>分類の学習データの統計を計算します (終わるまで待ちます)。</summary>
        public DataSetStatisticsWrapper CalculateDataSetStatClassify(PathStringWrapper dataPath, ColumnListWrapper columnList, CoreStringWrapper targetColumnName,
            LearningConfigInfoWrapper config, ProcessInfoWrapper processInfo, CoreStringWrapper targetValue, NotificationListenerWrapper listener)
        {
            return CalculateDataSetStat((int)LearnModelType.kType_Classify, dataPath, columnList, targetColumnName, config, processInfo, targetValue);
        }

        /// <summary>回帰の学習データの統計を計算します (終わるまで待ちます)。</summary>
        public DataSetStatisticsWrapper CalculateDataSetStatRegression(PathStringWrapper dataPath, ColumnListWrapper columnList, CoreStringWrapper targetColumnName,
            LearningConfigInfoWrapper config, ProcessInfoWrapper processInfo, NotificationListenerWrapper listener)
        {
            return CalculateDataSetStat((int)LearnModelType.kType_Regression, dataPath, columnList, targetColumnName, config, processInfo, null);
        }

        /// <summary>
        /// The context is fully configured before CalculateStatisticsAsync starts. The result is
        /// read inside both using blocks, so the task and the context are disposed only after
        /// GetStatistics has returned.
        /// </summary>
        private DataSetStatisticsWrapper CalculateDataSetStat(int modelType, PathStringWrapper dataPath, ColumnListWrapper columnList, CoreStringWrapper targetColumnName,
            LearningConfigInfoWrapper config, ProcessInfoWrapper processInfo, CoreStringWrapper targetValue)
        {
            using (CalcStatCtxWrapper ctx = CreateCalcStatContext())
            {
                ctx.SetModelType(modelType);
                ctx.SetCalcConfig(columnList, config);
                ctx.SetDataSetPath(dataPath);
                ctx.SetTargetColumnInfo(targetColumnName, targetValue);
                using (var task = ctx.CalculateStatisticsAsync(processInfo))
                {
                    return task.GetStatistics();
                }
            }
        }
    }
}
