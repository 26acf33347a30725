// Stand-in for the native SodaCore engine: data-set statistics, the statistics context and concat-info interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using sodacore.Engine;

namespace sodacore
{
    public unsafe partial struct DataAnalyzerProject_i
    {
        public CalcStatCtx_i* CreateCalcStatContext() => Native.New<CalcStatCtx_i>(new CalcStatContext());
    }

    public unsafe partial struct CalcStatCtx_i
    {
        private IntPtr self;
        private CalcStatContext O => (CalcStatContext)Native.Target(self);
        public void SetModelType(int modelType) => O.ModelType = modelType;

        public void SetCalcConfig(ColumnList_i* columns, LearningConfigInfo_i* config)
        {
            O.Columns = (ColumnList)Native.Target(columns);
            O.Config = (LearningConfig)Native.Target(config);
        }

        public void SetDataSetPath(string path) => O.DataSetPath = path;

        public void SetTargetColumnInfo(string targetName, string targetValue)
        {
            O.TargetName = targetName;
            O.TargetValue = targetValue;
        }

        public void SetUnknownTargetLabelSurveillance(LearningModel_i* model) => O.SurveillanceModel = Native.Target(model);

        public AsyncCalcStatTask_i* CalculateStatisticsAsync(ProcessInfo_i* progress)
        {
            var ctx = O;
            var pi = (ProcessInfo)Native.Target(progress);
            return Native.New<AsyncCalcStatTask_i>(new ApiTask(t => ctx.Calculate(pi)));
        }
    }

    public unsafe partial struct AsyncCalcStatTask_i
    {
        private ApiTask O => (ApiTask)Native.Target(self);
        public DataSetStatistics_i* GetStatistics() => Native.New<DataSetStatistics_i>(O.Result as DataSetStats);
    }

    public unsafe partial struct DataSetStatistics_i
    {
        private IntPtr self;
        private DataSetStats O => (DataSetStats)Native.Target(self);
        public CoreStringList_i* GetColumnHeaders() => Native.New<CoreStringList_i>(O.DataSet.Table.ColumnNames.ToList());
        public ColumnList_i* GetColumnList() => Native.New<ColumnList_i>(new ColumnList(O.Columns, O.DataSet.Path));
        /// <summary>モデルが使った列 (目的変数を含む)。GUI はこれを読み込んだモデルの使う列とする (Training.LoadCoreObject)。</summary>
        public ColumnList_i* GetColumnListForIdMap() => Native.New<ColumnList_i>(new ColumnList(O.Columns, O.DataSet.Path));
        public Column_i* GetTargetColumn() => Native.New<Column_i>(O.Target);
        public string GetTargetValue() => O.TargetValue;
        public DataSetConcatInfo_i* GetDataSetConcatInfo() => Native.New<DataSetConcatInfo_i>(O.ConcatInfo);

        /// <summary>組み立て方をモデルのものにし、表 0 の目的変数の列に印をつける (予測の結合ではその列がなくてよい)。</summary>
        public void SetDataSetConcatInfo(DataSetConcatInfo_i* info)
        {
            var o = O;
            o.ConcatInfo = (ConcatInfo)Native.Target(info);
            var target = o.ConcatInfo?.Tables.FirstOrDefault()?.Columns.FirstOrDefault(c => c.Name == o.Target?.Name);
            if (target != null)
            {
                target.Usage = 1;
            }
        }
    }

    public unsafe partial struct DataSetConcatInfo_i
    {
        private IntPtr self;
        private ConcatInfo O => (ConcatInfo)Native.Target(self);
        public int GetAppliedGenerationRuleTemplateID() => O.AppliedGenerationRuleTemplateId;
        public int GetSourceColumnInfoLength() => O.SourceColumns.Count;
        public string GetSourceColumnName(int index) => O.SourceColumns[index].ColumnName;
        public int GetSourceColumnTableIndex(int index) => O.SourceColumns[index].TableIndex;
        public DataSetTable_i* GetSourceDataSetTable(int index) => Native.New<DataSetTable_i>(O.SourceTables[index]);
        public int GetTableCount() => O.Tables.Count;
        public JGTable_i* GetTable(int index) => Native.New<JGTable_i>(O.Tables[index]);
        public int GetTableRelationCount() => O.Relations.Count;
        public JGTableRelation_i* GetTableRelation(int index) => Native.New<JGTableRelation_i>(O.Relations[index]);
    }

    public unsafe partial struct DataSetTablePredict_i
    {
        private SourceTable O => (SourceTable)Native.Target(self);
        public int GetDataSetCount() => O.DataSets.Count;
        public DataSet_i* GetDataSetAt(int index) => Native.New<DataSet_i>(O.DataSets[index]);

        public int RemoveDataSet(int index, int count)
        {
            if (index < 0 || count < 0 || index + count > O.DataSets.Count)
            {
                return ErrorInfo.Fail(new EngineException(ResultCodes.E_OUTOFRANGE, "The index is out of range."));
            }
            O.DataSets.RemoveRange(index, count);
            return ResultCodes.S_OK;
        }
    }

    public unsafe partial struct DataSetTable_i
    {
        private SourceTable O => (SourceTable)Native.Target(self);
        public string GetTableName() => O.Name;
        public ulong GetTableID() => O.Id;
    }

    public unsafe partial struct JGTable_i
    {
        private IntPtr self;
        private JoinTable O => (JoinTable)Native.Target(self);
        public string GetName() => O.Name;
        public int GetColumnCount() => O.Columns.Count;
        public string GetColumnName(int index) => O.Columns[index].Name;
        public int GetColumnType(int index) => (int)O.Columns[index].Type;
        public bool HasDateColumn() => O.HasDateColumn;
    }

    public unsafe partial struct JGTableRelation_i
    {
        private IntPtr self;
        private TableRelation O => (TableRelation)Native.Target(self);
        public int GetRightTableIndex() => O.RightTableIndex;
        public SInt64ImmutableList_i* GetLeftKeyColumnIndexes() => Native.New<SInt64ImmutableList_i>(new List<long>(O.LeftKeyColumnIndexes));
        public SInt64ImmutableList_i* GetRightKeyColumnIndexes() => Native.New<SInt64ImmutableList_i>(new List<long>(O.RightKeyColumnIndexes));
        public int GetTableRelationType() => O.RelationType;
    }
}

namespace sodacore
{
    public unsafe partial struct TimeStampStatistics_i
    {
        private IntPtr self;
        private TimeStampStats O => (TimeStampStats)Native.Target(self);
        public int GetMaxForcastableLength() => O.MaxForecastableLength;
        public long GetTimeUnitInterval() => O.TimeUnitInterval;
        public int GetTimeUnitID() => O.TimeUnitId;
    }

    /// <summary>データセットの表どうしの結合の関係。</summary>
    public unsafe partial struct DataSetTableRelation_i
    {
        private IntPtr self;
    }
}
