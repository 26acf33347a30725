/*
 * Pairs a native join-setting pointer with the index of one relation, both supplied once through
 * the constructor.
 */
using System.Windows;

namespace SodaCoreWrapper
{
    public partial class PHJSRelation
    {
        private unsafe sodacore.ProcessHorizontalJoinSetting_i* ptr_;
        private int relIndex_;

        public unsafe PHJSRelation(sodacore.ProcessHorizontalJoinSetting_i* ptr,int relIndex)
        {
            ptr_ = ptr;
            relIndex_ = relIndex;
        }
    } //public class PHJSRelation
}
