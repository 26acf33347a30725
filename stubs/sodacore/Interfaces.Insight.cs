// Stand-in for the native SodaCore engine (sodacore.dll): the correlation calculation context the GUI's setting-detail model uses.
using System;
using sodacore.Engine;

namespace sodacore
{
    public unsafe partial struct CorrelationCalcCtx_i
    {
        private IntPtr self;
        private CorrelationCalcContext O => (CorrelationCalcContext)Native.Target(self);

        public int CalucCorrelationScore(Column_i* target, ColumnList_i* list)
        {
            try
            {
                O.Calculate((Column)Native.Target(target), (ColumnList)Native.Target(list));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int CommitUpdatedScore(ColumnList_i* list)
        {
            try
            {
                O.Commit((ColumnList)Native.Target(list));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }
    }
}
