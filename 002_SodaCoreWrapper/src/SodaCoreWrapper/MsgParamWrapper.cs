/*
 * Wraps single values from notifications or error info. MsgParamWrapper reads one value through
 * typed getters, with GetTypeID giving the native type tag. ErrorInfoListWrapper views a
 * list-valued parameter as indexed error entries.
 */
namespace SodaCoreWrapper
{
    /// <summary>通知やエラー情報の値 1 つです。</summary>
    public class MsgParamWrapper : SodaIFWrapper
    {
        internal unsafe MsgParamWrapper(sodacore.MsgParam_i* pIF)
            : base(pIF)
        {
        }

        public unsafe CoreMsgParamTypeIDs GetTypeID()
        {
            return (CoreMsgParamTypeIDs)IF<sodacore.MsgParam_i>()->GetTypeID();
        }

        public unsafe int GetI32()
        {
            return IF<sodacore.MsgParam_i>()->GetI32();
        }

        public unsafe long GetI64()
        {
            return IF<sodacore.MsgParam_i>()->GetI64();
        }

        public unsafe double GetDouble()
        {
            return IF<sodacore.MsgParam_i>()->GetDouble();
        }

        public unsafe string GetString()
        {
            return IF<sodacore.MsgParam_i>()->GetString();
        }

        /// <summary>値がエラー情報のリストのとき、そのリスト。</summary>
        public unsafe ErrorInfoListWrapper GetErrorInfoList()
        {
            // Passes this parameter's own pointer; the list wrapper builds its own handle from it.
            return new ErrorInfoListWrapper(IF<sodacore.MsgParam_i>());
        }

        public override string ToString()
        {
            // Returns the string getter's value regardless of the type ID.
            return GetString();
        }
    }

    /// <summary>エラー情報のリスト (値がエラー情報のリストの MsgParam) です。</summary>
    public class ErrorInfoListWrapper : SodaIFWrapper
    {
        /// <summary>
        /// Stores a new MsgParam_i pointer made from pIF's target instead of pIF itself, so this
        /// wrapper holds a handle separate from the MsgParamWrapper that created it.
        /// </summary>
        internal unsafe ErrorInfoListWrapper(sodacore.MsgParam_i* pIF)
            : base(sodacore.Native.New<sodacore.MsgParam_i>(sodacore.Native.Target(pIF)))
        {
        }

        public unsafe int GetCount()
        {
            return IF<sodacore.MsgParam_i>()->GetErrorInfoCount();
        }

        public unsafe ErrorInfoWrapper GetAt(int index)
        {
            return new ErrorInfoWrapper(IF<sodacore.MsgParam_i>()->GetErrorInfoAt(index));
        }
    }
}
