/*
 * Maps data-processing policy IDs to the short strings auto, range and file, and holds the values
 * used to drive a progress bar from an estimated finish time and a timer count. The two types are
 * independent: the extension is a plain lookup, while ProgressStatus is a mutable record whose
 * GetProgressRate derives remaining and total time from the current estimate.
 */
using System;
using SodaCoreWrapper;

namespace SodaGui.Utility {
    public static class DataProcPolicyIDsExtension {
        public static string GetStringExpression(this DataProcPolicyIDs policy) {
            string result = string.Empty;
            // Any policy without a case here yields the empty string.
            switch (policy) {
            case DataProcPolicyIDs.AutoPickingEvalData:
                result = "auto";
                break;
            case DataProcPolicyIDs.RangePickingEvalData:
                result = "range";
                break;
            case DataProcPolicyIDs.UseCustomEvalData:
                result = "file";
                break;
            }
            return result;
        }
    }

    #region process status control and refresh
    public class ProgressStatus {
        public ProcStatus ProcStatus { get; set; }
        // 解析完了までの推定時点を表す値 --
        // この値と、タイマカウントによる数値を用いて、プログレスバーの表示を更新する
        public long InitialEstimatedTime { get; set; }
        public long EstimatedTime { get; set; }
        // タイマカウントによる数値
        public long ElapsedTime { get; set; }
        // Estimated Progress Time
        public long RemainTime { get; set; }

        /// <summary>
        /// Returns (remaining, total) as EstimatedTime minus ElapsedTime and EstimatedTime; for
        /// example, an estimate of 100 and an elapsed count of 30 give (70, 100). RemainTime and
        /// InitialEstimatedTime are not read here, and an elapsed count past the estimate gives a
        /// negative remainder.
        /// </summary>
        public Tuple<long, long> GetProgressRate() {
            long estTime = EstimatedTime;
            long elapTime = ElapsedTime;
            long remainTime = estTime - elapTime;
            long totalTime = estTime;
            return Tuple.Create(remainTime, totalTime);
        }

        public ProgressStatus(ProcStatus status = ProcStatus.NotStarted, long initial = 0, long estm = 0, long elapsed = 0, long remain = 0) {
            ProcStatus = status;
            InitialEstimatedTime = initial;
            EstimatedTime = estm;
            ElapsedTime = elapsed;
            RemainTime = remain;
        }
    }
    #endregion
}
