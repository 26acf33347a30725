/*
 * Wraps the native process info. Each getter reads the current value from the engine, so repeated
 * calls can show the values as the engine fills them in.
 */
namespace SodaCoreWrapper
{
    /// <summary>長い処理の状態・見積もり時間・進捗です。処理に渡すとエンジンが埋めます。</summary>
    public class ProcessInfoWrapper : SodaIFWrapper
    {
        internal unsafe ProcessInfoWrapper(sodacore.ProcessInfo_i* pIF)
            : base(pIF)
        {
        }

        private protected unsafe ProcessInfoWrapper(void* pIF)
            : base(pIF)
        {
        }

        public unsafe ProcessStates GetProcessStatus()
        {
            // The native integer is cast straight to ProcessStates.
            return (ProcessStates)IF<sodacore.ProcessInfo_i>()->GetProcessStatus();
        }

        /// <summary>見積もった処理時間 (ミリ秒)。</summary>
        public unsafe long GetEstimatedProcessTime()
        {
            return IF<sodacore.ProcessInfo_i>()->GetEstimatedProcessTime();
        }
    }
}
