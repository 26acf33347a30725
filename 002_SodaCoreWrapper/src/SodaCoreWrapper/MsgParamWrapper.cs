using System.Collections.Generic;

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

        /// <summary>値がエラー情報のリストのとき、その要素。</summary>
        public unsafe List<ErrorInfoWrapper> GetErrorInfoList()
        {
            var p = IF<sodacore.MsgParam_i>();
            var rc = new List<ErrorInfoWrapper>();
            int cnt = p->GetErrorInfoCount();
            for (int i = 0; i < cnt; i++)
            {
                rc.Add(new ErrorInfoWrapper(p->GetErrorInfoAt(i)));
            }
            return rc;
        }

        public override string ToString()
        {
            return GetString();
        }
    }
}
