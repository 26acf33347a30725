// Stand-in for the native SodaCore engine: a long operation's process info (state, estimated time, progress,
// child steps by key), which the caller passes in and the engine fills while it works.
using System.Collections.Generic;

namespace sodacore.Engine
{
    public class ProcessInfo
    {
        /// <summary>状態 (SodaCoreWrapper.ProcessStates の値)。</summary>
        public int Status { get; set; }

        /// <summary>見積もった処理時間 (ミリ秒)。</summary>
        public long EstimatedProcessTime { get; set; }

        /// <summary>進捗 (0..1)。</summary>
        public double Progress { get; set; }

        public SortedDictionary<long, ProcessInfo> Children { get; } = new SortedDictionary<long, ProcessInfo>();

        /// <summary>子の処理 (なければ作る)。</summary>
        public ProcessInfo Child(long key)
        {
            ProcessInfo c;
            if (!Children.TryGetValue(key, out c))
            {
                c = new ProcessInfo();
                Children[key] = c;
            }
            return c;
        }
    }
}
