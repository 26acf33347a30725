/*
 * Adds a statistics getter to the calc-stat task wrapper; it blocks through Join and then wraps
 * the native statistics object.
 */
namespace SodaCoreWrapper
{
    public partial class AsyncCalcStatTaskWrapper
    {
        /// <summary>計算した統計。終わるまで待ち、失敗なら SodaCoreException。</summary>
        public unsafe DataSetStatisticsWrapper GetStatistics()
        {
            Join();
            return new DataSetStatisticsWrapper(IF<sodacore.AsyncCalcStatTask_i>()->GetStatistics());
        }
    }
}
