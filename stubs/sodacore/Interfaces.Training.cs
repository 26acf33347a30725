// Stand-in for the native SodaCore engine: the joiner's set-up interface for the training-data combine.
using System;
using System.Linq;
using sodacore.Engine;

namespace sodacore
{
    public unsafe partial struct DataSetPreproc_i
    {
        public int AddSourceDataSet(int tableIndex, string tableName, string dataPath)
        {
            try
            {
                TrainingCombine.AddSourceDataSet(O, tableIndex, tableName, dataPath);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int AddTableRelation(int rightTableIndex, string leftKey, string rightKey)
        {
            try
            {
                TrainingCombine.AddTableRelation(O, rightTableIndex, leftKey, rightKey);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }
    }
}

namespace sodacore
{
    public unsafe partial struct CalcStatCtx_i
    {
        /// <summary>時系列の系列情報 (欠けた時刻のある系列を統計から引けるように、学習データのパスで登録する)。</summary>
        public void SetTLForecastSeriesColumnInfo(TLForecastSeriesColumnInfo_i* info) =>
            TimeLineForecastInfo.Register(O.DataSetPath, info == null ? null : (SeriesColumnInfo)Native.Target(info));
    }

    public unsafe partial struct DataSetStatistics_i
    {
        public TimeLineForecastInfo_i* GetTimeLineForecastInfo() => Native.New<TimeLineForecastInfo_i>(TimeLineForecastInfo.Of(O));
    }

    public unsafe partial struct TimeLineForecastInfo_i
    {
        private IntPtr self;
        private TimeLineForecastInfo O => (TimeLineForecastInfo)Native.Target(self);
        public int GetInvalidSeriesCount() => O.InvalidSeriesNames.Count;
        public CoreStringList_i* GetInvalidSeriesNameList() => Native.New<CoreStringList_i>(O.InvalidSeriesNames.ToList());
    }
}
