// Stand-in for the native SodaCore engine: the correlation context interface.
using System;
using sodacore.Engine;

namespace sodacore
{
    public unsafe partial struct CorrelationCalcCtx_i
    {
        private IntPtr self;
        private CorrelationCalcCtx O => (CorrelationCalcCtx)Native.Target(self);

        public int CalucCorrelationScore(Column_i* target, ColumnList_i* columns)
        {
            try
            {
                O.CalcCorrelationScore((Column)Native.Target(*(IntPtr*)target), (ColumnList)Native.Target(*(IntPtr*)columns));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int CommitUpdatedScore(ColumnList_i* columns)
        {
            O.CommitUpdatedScore((ColumnList)Native.Target(*(IntPtr*)columns));
            return ResultCodes.S_OK;
        }
    }
}
