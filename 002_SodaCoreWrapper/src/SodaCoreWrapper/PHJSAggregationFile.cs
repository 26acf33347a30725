/*
 * Wraps a native join-setting pointer together with a relation index, both fixed when the object
 * is built.
 */
using System.Windows;

namespace SodaCoreWrapper
{
    public partial class PHJSAggregationFile
    {
        private unsafe sodacore.ProcessHorizontalJoinSetting_i* ptr_;
        private int relIndex_;

        public unsafe PHJSAggregationFile(sodacore.ProcessHorizontalJoinSetting_i* ptr, int relIndex)
        {
            ptr_ = ptr;
            relIndex_ = relIndex;
        }
    } //public class PHJSAggregationFile
}
