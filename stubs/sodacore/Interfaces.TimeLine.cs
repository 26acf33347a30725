// Stand-in for the native SodaCore engine: time-line forecasting interfaces (analysis context, series column info,
// series items and their data iterators, forecasting-data preprocessor).
using System;
using System.Collections.Generic;
using System.Linq;
using sodacore.Engine;

namespace sodacore
{
    public unsafe partial struct DataAnalyzerProject_i
    {
        public TLAnalysisContext_i* CreateTimeLineAnalysisContext() => Native.New<TLAnalysisContext_i>(new TimeLineContext());
    }

    public unsafe partial struct DataAnalyzerProjectAsync_i
    {
        public TLForecastDataPreprocessor_i* CreateTimeLineForecastingDataPreprocessor() => Native.New<TLForecastDataPreprocessor_i>(new object());
    }

    public unsafe partial struct TLAnalysisContext_i
    {
        private IntPtr self;
        private TimeLineContext O => (TimeLineContext)Native.Target(self);

        public int Initialize(string path, string timeColumn, string target, int timeUnit, long rowLimit)
        {
            try
            {
                O.Initialize(path, timeColumn, target, timeUnit, rowLimit);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int GetTimeUnitID() => O.TimeUnitId;
        public ColumnList_i* CreateColumnListForTimeLine(ColumnList_i* list) => Native.New<ColumnList_i>(O.ColumnListForTimeLine((ColumnList)Native.Target(list)));
        public ColumnList_i* CheckSelectableColumnsAsForecastSeries(ColumnList_i* list, long limit) => Native.New<ColumnList_i>(O.SelectableSeries((ColumnList)Native.Target(list), limit));
        public ColumnList_i* GetRequiredColumnInForecastingCandidates(ColumnList_i* list) => Native.New<ColumnList_i>(O.RequiredColumns((ColumnList)Native.Target(list)));

        public TLForecastSeriesColumnInfo_i* CreateForecastSeriesColumnInfo(ColumnList_i* list, string seriesName) =>
            Native.New<TLForecastSeriesColumnInfo_i>(O.CreateSeriesColumnInfo((ColumnList)Native.Target(list), seriesName));
    }

    public unsafe partial struct TLForecastSeriesColumnInfo_i
    {
        private IntPtr self;
        private SeriesColumnInfo O => (SeriesColumnInfo)Native.Target(self);

        public int PrepareSeriesStatistics()
        {
            try
            {
                O.PrepareStatistics();
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public CoreStringList_i* GetSeriesNameList() => Native.New<CoreStringList_i>(O.SeriesNames.ToList());

        public int GetSeries(string name, TLForecastSeriesItem_i** item)
        {
            try
            {
                *item = Native.New<TLForecastSeriesItem_i>(O.Get(name));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *item = null;
                return ErrorInfo.Fail(e);
            }
        }

        public int Export(string path, int format, bool training)
        {
            try
            {
                O.Export(path, (FileFormat)format, training);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }
    }

    public unsafe partial struct TLForecastSeriesItem_i
    {
        private IntPtr self;
        private SeriesItem O => (SeriesItem)Native.Target(self);
        public TimeStampStatistics_i* GetSeriesTimeStampStat() => Native.New<TimeStampStatistics_i>(O.Stats);
        public TLForecastSeriesDataIterator_i* GetSeriesDataIterator() => Native.New<TLForecastSeriesDataIterator_i>(new SeriesIterator(O.Series));
    }

    public unsafe partial struct TLForecastSeriesDataIterator_i
    {
        private IntPtr self;
        private SeriesIterator O => (SeriesIterator)Native.Target(self);
        public long GetTotalCount() => O.TotalCount;
        public bool GetAndNext(out long timeUnitIndex, out double unixTime, out double value) => O.GetAndNext(out timeUnitIndex, out unixTime, out value);
    }

    public unsafe partial struct TLForecastDataPreprocessor_i
    {
        private IntPtr self;

        public bool CanGenerateForcastingData(LearningModel_i* model) => ForecastDataPreprocessor.CanGenerate((LearningModel)Native.Target(model));

        public int GenerateForecastingData(LearningModel_i* model, string outPath)
        {
            try
            {
                ForecastDataPreprocessor.Generate((LearningModel)Native.Target(model), outPath);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int PreprocessForecastingData(LearningModel_i* model, string inPath, string outPath)
        {
            try
            {
                ForecastDataPreprocessor.Preprocess((LearningModel)Native.Target(model), inPath, outPath);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }
    }
}
