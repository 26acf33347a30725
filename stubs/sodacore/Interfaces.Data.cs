// Stand-in for the native SodaCore engine: class factory, analyzer project (data side), columns, statistics,
// row scanner, data sets, learning config and notification listener interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using sodacore.Engine;

namespace sodacore
{
    public unsafe partial struct SodaClassFactory_i
    {
        private IntPtr self;
        private ClassFactory O => (ClassFactory)Native.Target(self);

        /// <summary>クラス名のオブジェクトを作り、T のポインタで返す。</summary>
        public int CreateObject<T>(string className, T** obj) where T : unmanaged
        {
            try
            {
                *obj = Native.New<T>(O.Create(className));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *obj = null;
                return ErrorInfo.Fail(e);
            }
        }
    }

    public unsafe partial struct DataAnalyzerProject_i
    {
        private Project O => (Project)Native.Target(self);

        public int PrepareOutputDirs(string dirName, string dstPath, PathString_i** learningPath, PathString_i** predictionPath)
        {
            try
            {
                string l, p;
                O.PrepareOutputDirs(dirName, dstPath, out l, out p);
                *learningPath = Native.New<PathString_i>(new StringValue(l));
                *predictionPath = Native.New<PathString_i>(new StringValue(p));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int GetColumnListFromDataFile(string path, ColumnList_i** list)
        {
            try
            {
                *list = Native.New<ColumnList_i>(O.GetColumnListFromDataFile(path));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int UpdateColumnListWithDataFile(string path, ColumnList_i* list)
        {
            try
            {
                O.UpdateColumnListWithDataFile(path, (ColumnList)Native.Target(list));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int DiscriminateColumns(ColumnList_i* list, Column_i* target, Column_i** selectedTarget, ColumnList_i** selected, ColumnList_i** discriminated)
        {
            try
            {
                Column t;
                ColumnList s, d;
                O.DiscriminateColumns((ColumnList)Native.Target(list), (Column)Native.Target(target), out t, out s, out d);
                *selectedTarget = Native.New<Column_i>(t);
                *selected = Native.New<ColumnList_i>(s);
                *discriminated = Native.New<ColumnList_i>(d);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int CheckDataFileAvailability(string path, ColumnList_i* list, string targetName, bool checkColumns)
        {
            try
            {
                O.CheckDataFileAvailability(path, (ColumnList)Native.Target(list), targetName, checkColumns);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public LearningConfigInfo_i* CreateLearningConfig(int kFold, ColumnList_i* list) =>
            Native.New<LearningConfigInfo_i>(O.CreateLearningConfig(kFold, (ColumnList)Native.Target(list)));

        public int SaveColumnSelectionInfo(string path, int format, ColumnList_i* all, ColumnList_i* selected)
        {
            try
            {
                O.SaveColumnSelectionInfo(path, (FileFormat)format, (ColumnList)Native.Target(all), (ColumnList)Native.Target(selected));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int ApplyColumnSelectionInfo(string path, ColumnList_i* list)
        {
            try
            {
                O.ApplyColumnSelectionInfo(path, (ColumnList)Native.Target(list));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public void RegisterNotificationListener(NotificationListener_i* listener)
        {
            var l = listener == null ? null : (NotificationListener)Native.Target(listener);
            if (l != null && !O.Listeners.Contains(l))
            {
                O.Listeners.Add(l);
            }
        }
    }

    public unsafe partial struct ColumnList_i
    {
        private IntPtr self;
        private ColumnList O => (ColumnList)Native.Target(self);
        public int GetSize() => O.Columns.Count;
        public Column_i* GetAt(int index) => Native.New<Column_i>(O.Columns[index]);
        public Column_i* GetByColumnId(int id) => Native.New<Column_i>(O.ById(id));
        public Column_i* GetByName(string name) => Native.New<Column_i>(O.ByName(name));

        public int InsertAt(int index, Column_i* column)
        {
            if (index < 0 || index > O.Columns.Count || column == null)
            {
                return ErrorInfo.Fail(new EngineException(ResultCodes.E_OUTOFRANGE, "The index is out of range."));
            }
            O.Columns.Insert(index, (Column)Native.Target(column));
            return ResultCodes.S_OK;
        }
    }

    public unsafe partial struct Column_i
    {
        private Column O => (Column)Native.Target(self);
        public int GetColumnId() => O.Id;
        public string GetColumnName() => O.Name;
        public int GetColumnType() => (int)O.Type;

        /// <summary>型を変える (None はカテゴリ: 値が許せば文字列、許さなければ推定した型)。値がその型に合わなければ E_TYPE_MISMATCH。</summary>
        public int SetColumnType(int type)
        {
            if (type != (int)ColumnType.None && !O.IsCompatible((ColumnType)type))
            {
                return ErrorInfo.Fail(new EngineException(ResultCodes.E_TYPE_MISMATCH,
                    $"The column '{O.Name}' cannot be of type {(ColumnType)type}."));
            }
            O.Type = type != (int)ColumnType.None ? (ColumnType)type : O.IsCompatible(ColumnType.String) ? ColumnType.String : O.InferredType;
            return ResultCodes.S_OK;
        }

        public int GetLearnabilityTypes() => O.LearnabilityTypes;
        public ColumnStatistics_i* GetStatistics() => Native.New<ColumnStatistics_i>(O.Stats);
        public uint GetUsage() => O.Usage;
        public void SetUsage(uint usage) => O.Usage = usage;
        public bool IsCompatibleColumnType(int candidateFlags) => (O.Candidates & candidateFlags) != 0;
        public bool QueryAttrValue(uint attr) => (O.Attributes & attr) != 0;

        /// <summary>時系列予測のデータに要る列 (時刻 ID, 時刻, 予測系列の列)。</summary>
        public bool IsRequiredInTLForcastingData() => O.Usage >= 2 && O.Usage <= 4;
    }

    public unsafe partial struct ColumnStatistics_i
    {
        private IntPtr self;
        private ColumnStats O => (ColumnStats)Native.Target(self);
        public int GetTotalNum() => (int)O.TotalNum;
        public long GetMissingNum() => O.MissingNum;
        public long GetUniqueNum() => O.UniqueNum;
        public double GetMinValue() => O.MinValue;
        public double GetMaxValue() => O.MaxValue;
        public double GetMean() => O.Mean;
        public double GetMedian() => O.Median;
        public double GetCoRCoef() => O.CorrelationCoef;
        public double GetCoRScore() => O.CorrelationScore;
        public int GetAppropriateTimeUnit() => O.TimeUnitId;
        public long GetTimeUnitInterval() => O.TimeUnitInterval;
        public long GetMinDateByUnixTime() => double.IsNaN(O.MinDate) ? 0 : (long)O.MinDate;
        public long GetMaxDateByUnixTime() => double.IsNaN(O.MaxDate) ? 0 : (long)O.MaxDate;

        /// <summary>最小値から最大値までの rate の位置の値。</summary>
        public double GetValueOfMinMaxRange(double rate) => O.MinValue + (O.MaxValue - O.MinValue) * rate;

        public long GetDateOfMinMaxRangeByUnixTime(double rate) =>
            double.IsNaN(O.MinDate) ? 0 : (long)Math.Round(O.MinDate + (O.MaxDate - O.MinDate) * rate);

        public string GetSelectedDateFormatPattern() => O.DateFormatPattern;
        public double GetTextAverageLength() => O.TextAverageLength;
        public long GetTextLengthUniqueNum() => O.TextLengthUniqueNum;
        public bool IsHasLossValue() => O.MissingNum > 0;
        public bool IsHasTextData() => O.HasTextData;
        public ValueCountMap_i* GetValCntMap() => Native.New<ValueCountMap_i>(O);
    }

    /// <summary>値ごとの件数 (列の統計のオブジェクト)。</summary>
    public unsafe partial struct ValueCountMap_i
    {
        private IntPtr self;
        private ColumnStats O => (ColumnStats)Native.Target(self);
        public CoreStringList_i* GetKeyList() => Native.New<CoreStringList_i>(O.ValueCounts.Select(kv => kv.Key).ToList());
        public long GetValue(string key) => O.ValueCounts.Where(kv => kv.Key == key).Select(kv => kv.Value).FirstOrDefault();
    }

    public unsafe partial struct RowScanner_i
    {
        private IntPtr self;
        private RowScanner O => (RowScanner)Native.Target(self);

        public int Open(string path)
        {
            try
            {
                O.Open(path);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public void SetReadLimit(int limit) => O.ReadLimit = limit;
        public void SetColumnFilter(ColumnList_i* list) => O.SetColumnFilter(((ColumnList)Native.Target(list)).Columns.Select(c => c.Name));
        public void RegisterMaskingByColumnName(string columnName, string mask) => O.RegisterMasking(columnName, mask);
        public CoreStringList_i* GetHeaderInfo() => Native.New<CoreStringList_i>(O.Header);
        public Row_i* GetNextRow() => Native.New<Row_i>(O.NextRow());
        public int GetCurrentRowCount() => O.CurrentRowCount;
    }

    public unsafe partial struct Row_i
    {
        private IntPtr self;
        private string[] O => (string[])Native.Target(self);
        public int GetColumnCount() => O.Length;
        public CoreString_i* GetColumnValue(int index) => Native.New<CoreString_i>(new StringValue(O[index]));
    }

    public unsafe partial struct ExportableDataSet_i
    {
        private DataSet O => (DataSet)Native.Target(self);

        public int Export(string path, int format)
        {
            try
            {
                O.Export(path, (FileFormat)format);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }
    }

    public unsafe partial struct DataSet_i
    {
        private DataSet O => (DataSet)Native.Target(self);
        public string GetName() => O.Name;
        public string GetDataPath() => O.Path;
        public ColumnList_i* GetAllColumnList() => Native.New<ColumnList_i>(new ColumnList(O.Columns, O.Path));

        public DataSetStatistics_i* GetDataSetStat()
        {
            var stats = new DataSetStats { DataSet = O };
            stats.Columns.AddRange(O.Columns);
            stats.AllColumns.AddRange(O.Columns);
            return Native.New<DataSetStatistics_i>(stats);
        }
    }

    public unsafe partial struct LearningConfigInfo_i
    {
        private IntPtr self;
        private LearningConfig O => (LearningConfig)Native.Target(self);
        public bool IsDoCV() => O.IsDoCV;
        public int GetKFold() => O.KFold;
        public void SetModelTimeZoneID(string tzId) => O.ModelTimeZoneId = tzId ?? string.Empty;
    }

    public unsafe partial struct NotificationListener_i
    {
        private NotificationListener O => (NotificationListener)Native.Target(self);
        public NotificationListener Object => O;
        public void Subscribe(int flags) => O.SubscribeFlags = flags;
    }
}
