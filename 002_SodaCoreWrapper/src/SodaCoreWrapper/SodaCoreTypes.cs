/*
 * Tags the value type of a core message parameter; codes 0 to 7 and 9 match CorePropertyTypeIDs.
 */
using System.Security;
using System.Security.Permissions;
using System.Runtime.CompilerServices;

namespace SodaCoreWrapper
{
    public enum CoreMsgParamTypeIDs
    {
        kNone       = 0,
        kInt32      = 1,
        kUInt32     = 2,
        kInt64      = 3,
        kUInt64     = 4,
        kFloat      = 5,
        kDouble     = 6,
        kCoreStr    = 7,
        /// <summary>
        /// Code 8 here means an error-info list, whereas CorePropertyTypeIDs uses 8 for a
        /// property-set list.
        /// </summary>
        kErrInfoList= 8,
        kBool       = 9
    }
} // namespace SodaCoreWrapper
