// Stand-in for the native SodaCore engine: processing-time estimation, the model-update data-set muxers and the
// learning data-set joiner interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using sodacore.Engine;

namespace sodacore
{
    public unsafe partial struct DataAnalyzerProject_i
    {
        public ProcTimeEstmCtx_i* CreateProcTimeEstimationContext() => Native.New<ProcTimeEstmCtx_i>(new ProcTimeEstimation());

        public DataSetMuxer_i* CreateDataSetMuxer() => Native.New<DataSetMuxer_i>(new DataSetMuxer());

        public DataSetPreproc_i* CreateDataSetJoiner() => Native.New<DataSetPreproc_i>(new DataSetJoiner());

        /// <summary>結合したデータの学習に使う列 (学習設定が使う列と、横結合した表の列)。</summary>
        public int CalcTrainColumnListForJoindData(DataSetPreproc_i* joiner, ColumnList_i** list)
        {
            try
            {
                var j = (DataSetJoiner)Native.Target(joiner);
                if (j?.Train == null)
                {
                    throw new EngineException(ResultCodes.E_INVALIDSTATE, "The joined data set has not been built.");
                }
                *list = Native.New<ColumnList_i>(new ColumnList(j.TrainColumns(), j.Train.Path));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *list = null;
                return ErrorInfo.Fail(e);
            }
        }
    }

    public unsafe partial struct DataAnalyzerProjectAsync_i
    {
        /// <summary>予測の処理時間を見積もる。flags の 0x2 は理由つき予測。</summary>
        public int EstimateProcessTimePredictionAsync(LearningModel_i* model, int flags, string path, AsyncTimeEstimationTask_i** task)
        {
            try
            {
                var m = (LearningModel)Native.Target(model);
                bool withReason = (flags & 0x2) != 0;
                *task = Native.New<AsyncTimeEstimationTask_i>(new ApiTask(t => ProcTimeEstimation.EstimatePrediction(m, withReason, path)));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *task = null;
                return ErrorInfo.Fail(e);
            }
        }

        public DataSetPredictMuxer_i* CreateDataSetPredictMuxer() => Native.New<DataSetPredictMuxer_i>(new DataSetPredictMuxer());
    }

    public unsafe partial struct AsyncTimeEstimationTask_i
    {
        private ApiTask O => (ApiTask)Native.Target(self);
        public ProcessInfoMap_i* GetProcessInfoMap() => Native.New<ProcessInfoMap_i>(O.Result as ProcessInfo);
    }

    public unsafe partial struct ProcTimeEstmCtx_i
    {
        private IntPtr self;
        private ProcTimeEstimation O => (ProcTimeEstimation)Native.Target(self);

        public void SetInputInfo(string trainPath, string evalPath, ColumnList_i* columns)
        {
            O.TrainPath = trainPath;
            O.EvalPath = evalPath;
            O.Columns = (ColumnList)Native.Target(columns);
        }

        public void SetInputInfoWithDataMuxer(DataSetMuxer_i* muxer) => O.Muxer = (DataSetMuxer)Native.Target(muxer);

        public void SetInputInfoWithJoinPreproc(DataSetPreproc_i* joiner) => O.Joiner = (DataSetJoiner)Native.Target(joiner);

        public void SetLearningConfig(int modelType, LearningConfigInfo_i* config)
        {
            O.ModelType = modelType;
            O.Config = (LearningConfig)Native.Target(config);
        }

        public void SetTimelineConfig(int from, int to)
        {
            O.ForecastFrom = from;
            O.ForecastTo = to;
        }

        public AsyncTimeEstimationTask_i* ExecEstimationAsync()
        {
            var ctx = O;
            return Native.New<AsyncTimeEstimationTask_i>(new ApiTask(t => ctx.Estimate()));
        }
    }

    public unsafe partial struct DataSetMuxer_i
    {
        private IntPtr self;
        private DataSetMuxer O => (DataSetMuxer)Native.Target(self);

        public int Initialize(string newDataPath, string oldDataPath, LearningModel_i* oldModel, int strategy)
        {
            try
            {
                O.Initialize(newDataPath, oldDataPath, (LearningModel)Native.Target(oldModel), strategy);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public void SetSelectedColumnList(ColumnList_i* list) => O.Selected = (ColumnList)Native.Target(list);

        public void SetTargetColumn(Column_i* column) => O.Target = (Column)Native.Target(column);

        public PropertySet_i* CreatePropertySet() => Native.New<PropertySet_i>(new PropertySet());

        public void SetBuildPropertySet(PropertySet_i* props) => O.Properties = (PropertySet)Native.Target(props) ?? new PropertySet();

        public int BuildMuxedDataSet()
        {
            try
            {
                O.Build(0);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public AsyncApiTask_i* BuildMuxedDataSetAsync()
        {
            var m = O;
            return Native.New<AsyncApiTask_i>(new ApiTask(t =>
            {
                m.Build(0);
                return null;
            }));
        }

        public int GetTrainDataSet(MuxDataSet_i** ds) => Built(O.Train, ds);

        public int GetEvalDataSet(MuxDataSet_i** ds) => Built(O.Eval, ds);

        /// <summary>組み立てたデータ。組み立てていない (失敗した) ならその SodaResult を返し、エラー情報を残す。</summary>
        private int Built(DataSet data, MuxDataSet_i** ds)
        {
            *ds = Native.New<MuxDataSet_i>(data);
            if (data != null)
            {
                return ResultCodes.S_OK;
            }
            ErrorInfo.Last = O.BuildError ?? new ErrorInfo(ResultCodes.E_INVALIDSTATE, "The muxed data set has not been built.");
            return ErrorInfo.Last.Code;
        }

        public MuxDataSet_i* GetUnextractedSourceDataSet() => Native.New<MuxDataSet_i>(O.Source);

        public ColumnList_i* GetMuxedColumnList() => Native.New<ColumnList_i>(O.Source == null ? null : new ColumnList(O.Source.Columns, O.Source.Path));

        /// <summary>組み立てたデータの列を、説明変数に使える列と使えない列に分ける。</summary>
        public int GetDiscriminatedColumnList(string targetName, Column_i** selectedTarget, ColumnList_i** selected, ColumnList_i** discriminated)
        {
            try
            {
                if (O.Source == null)
                {
                    throw new EngineException(ResultCodes.E_INVALIDSTATE, "The muxer is not initialized.");
                }
                var list = new ColumnList(O.Source.Columns, O.Source.Path);
                if (!string.IsNullOrEmpty(targetName) && list.ByName(targetName) == null)
                {
                    throw new EngineException(ResultCodes.E_MUX_NO_TARGET_IN_NEW_DATA, "The new data has no target column: " + targetName);
                }
                Column t;
                ColumnList s, d;
                new Project().DiscriminateColumns(list, list.ByName(targetName), out t, out s, out d);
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
    }

    public unsafe partial struct DataSetPredictMuxer_i
    {
        private IntPtr self;
        private DataSetPredictMuxer O => (DataSetPredictMuxer)Native.Target(self);

        public void Initialize(string path, LearningModel_i* model, LearningModel_i* oldModel)
        {
            O.Path = path;
            O.Model = (LearningModel)Native.Target(model);
            O.OldModel = (LearningModel)Native.Target(oldModel);
        }

        /// <summary>新旧モデルの列をそろえた予測データを作る。limit が正ならその行数まで。作れなければ失敗の結果コード (info は知らせ、なければ null)。</summary>
        public int BuildMuxedDataSet(int limit, ErrorInfo_i** info)
        {
            *info = null;
            try
            {
                O.Result = DataSetMuxer.ForPrediction(O.Path, O.Model, O.OldModel, limit);
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public MuxDataSet_i* GetPredictionDataSet() => Native.New<MuxDataSet_i>(O.Result);
    }

    public unsafe partial struct DataSetPreproc_i
    {
        private IntPtr self;
        private DataSetJoiner O => (DataSetJoiner)Native.Target(self);

        public AsyncApiTask_i* BuildJoinedDataSetAsync(LearningConfigInfo_i* config, ProcessInfo_i* procInfo)
        {
            var j = O;
            j.Config = (LearningConfig)Native.Target(config);
            return Native.New<AsyncApiTask_i>(ProgressTracker.Track(procInfo, new ApiTask(t =>
            {
                j.Build(t.Token);
                return null;
            })));
        }

        public LearningConfigInfo_i* CreateLearningConfigInfoFromCurrentConfig(int kFold) =>
            Native.New<LearningConfigInfo_i>(new LearningConfig(kFold, O.Train == null ? null : new ColumnList(O.Train.Columns, O.Train.Path)));

        public DataSetConcatInfo_i* ExportBuildConfig() => Native.New<DataSetConcatInfo_i>(O.Info);

        /// <summary>列の自動選択はしない。</summary>
        public bool GetExecFeatureSelect() => false;

        public ExportableDataSet_i* GetOutputTrainDataSet() => Native.New<ExportableDataSet_i>(O.Train);

        public ExportableDataSet_i* GetSelectionAppliedTrainDataSet() => Native.New<ExportableDataSet_i>(O.Train);

        public ExportableDataSet_i* GetOutputEvalDataSet() => Native.New<ExportableDataSet_i>(O.Eval);
    }
}

namespace sodacore
{
    public unsafe partial struct DataAnalyzerProject_i
    {
        public DataSetPredictPreproc_i* CreateDataSetJoinerForPrediction() => Native.New<DataSetPredictPreproc_i>(new DataSetPredictJoiner());
    }

    public unsafe partial struct DataSetPredictPreproc_i
    {
        private IntPtr self;
        private DataSetPredictJoiner O => (DataSetPredictJoiner)Native.Target(self);

        public void Initialize(DataSetConcatInfo_i* info) => O.Initialize((ConcatInfo)Native.Target(info) ?? new ConcatInfo());

        public int CreateDataSet(string path, DataSet_i** ds)
        {
            try
            {
                *ds = Native.New<DataSet_i>(DataSet.Load(path));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *ds = null;
                return ErrorInfo.Fail(e);
            }
        }

        public int AddDataSetToTable(int index, DataSet_i* ds)
        {
            try
            {
                O.Add(index, (DataSet)Native.Target(ds));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public int RemoveDataSetFromTable(int index, DataSet_i* ds)
        {
            try
            {
                O.Remove(index, (DataSet)Native.Target(ds));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }

        public bool IsCompatibleTable(int index, DataSet_i* ds) => index >= 0 && index < O.Info.SourceTables.Count && O.IsCompatible(index, (DataSet)Native.Target(ds));

        public SInt64ImmutableList_i* FindCompatibleTableIndexes(DataSet_i* ds) => Native.New<SInt64ImmutableList_i>(O.CompatibleTables((DataSet)Native.Target(ds)));

        public int GetDataSetTableForPredict(int index, DataSetTablePredict_i** table)
        {
            try
            {
                *table = Native.New<DataSetTablePredict_i>(O.Table(index));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *table = null;
                return ErrorInfo.Fail(e);
            }
        }

        public AsyncApiTask_i* BuildJoinedDataSetAsync(int limit, ProcessInfo_i* procInfo)
        {
            var j = O;
            return Native.New<AsyncApiTask_i>(ProgressTracker.Track(procInfo, new ApiTask(t =>
            {
                j.Build(limit, t.Token);
                return null;
            })));
        }

        /// <summary>結合の処理時間を見積もる (子の処理 0)。</summary>
        public AsyncTimeEstimationTask_i* EstimateBuildJoinedDataSetAsync()
        {
            var j = O;
            return Native.New<AsyncTimeEstimationTask_i>(new ApiTask(t =>
            {
                long cells = j.Info.SourceTables.SelectMany(st => st.DataSets).Sum(ds => (long)ds.Table.RowCount * ds.Table.ColumnCount);
                var pi = new ProcessInfo();
                pi.Child(0).EstimatedProcessTime = Math.Max(1, (long)Math.Ceiling(cells * ProcTimeEstimation.MillisecPerCell * 2));
                pi.EstimatedProcessTime = pi.Child(0).EstimatedProcessTime;
                pi.Status = 2;
                return pi;
            }));
        }

        public ExportableDataSet_i* GetOutputPredictDataSet() => Native.New<ExportableDataSet_i>(O.Output);
    }
}
