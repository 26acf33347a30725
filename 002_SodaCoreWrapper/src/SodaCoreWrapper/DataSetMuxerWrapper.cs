/*
 * Wraps the engine objects that assemble data for a model update and for prediction with an
 * updated model, plus the joiner for training data. In the update muxer, Initialize takes the new
 * and old data paths and the old model. Setters then supply the column choices and a property set.
 * A synchronous or asynchronous build produces the data, and getters hand out the training,
 * evaluation and unextracted source sets. The prediction muxer aligns a data file to a new and an
 * old model and returns any notices as error info. The joiner builds a joined training set
 * asynchronously and exposes its outputs and its build configuration.
 */
namespace SodaCoreWrapper
{
    /// <summary>モデル更新のデータの組み立て (新しいデータと古いデータ, 学習用と評価用への振り分け) です。</summary>
    public class DataSetMuxerWrapper : SodaIFWrapper
    {
        /// <summary>古いデータの扱い。</summary>
        public enum MuxingStrategyType
        {
            /// <summary>古い学習データの行も足す。</summary>
            SimpleMux = 0,

            /// <summary>新しいデータだけを使う (学習済みモデルを保つ)。</summary>
            KeptLearnedModelMux = 1
        }

        internal unsafe DataSetMuxerWrapper(sodacore.DataSetMuxer_i* pIF)
            : base(pIF)
        {
        }

        private unsafe sodacore.DataSetMuxer_i* Muxer => IF<sodacore.DataSetMuxer_i>();

        public unsafe void Initialize(PathStringWrapper newDataPath, PathStringWrapper oldDataPath, LearningModelWrapper oldModel,
            MuxingStrategyType strategy, ProcessInfoWrapper procInfo)
        {
            // The old model is optional and reaches the engine as a null pointer when absent.
            SodaError.Check(Muxer->Initialize(PathStringWrapper.Str(newDataPath), PathStringWrapper.Str(oldDataPath),
                oldModel == null ? null : (sodacore.LearningModel_i*)oldModel.m_pIF, (int)strategy));
        }

        public unsafe void SetSelectedColumnList(ColumnListWrapper columnList)
        {
            Muxer->SetSelectedColumnList(columnList == null ? null : (sodacore.ColumnList_i*)columnList.m_pIF);
        }

        public unsafe void SetTargetColumn(ColumnWrapper column)
        {
            Muxer->SetTargetColumn(column == null ? null : (sodacore.Column_i*)column.m_pIF);
        }

        /// <summary>振り分けの方針を書く入れ物 (PropertySetKeys のキー)。</summary>
        public unsafe PropertySetWrapper CreatePropertySet()
        {
            return new PropertySetWrapper(Muxer->CreatePropertySet());
        }

        public unsafe void SetBuildPropertySet(PropertySetWrapper props)
        {
            Muxer->SetBuildPropertySet(props == null ? null : (sodacore.PropertySet_i*)props.m_pIF);
        }

        /// <summary>
        /// Blocks until the engine's build returns and throws through SodaError.Check on failure.
        /// BuildMuxedDataSetAsync instead returns a task, with no result check.
        /// </summary>
        public unsafe void BuildMuxedDataSet(ProcessInfoWrapper procInfo)
        {
            SodaError.Check(Muxer->BuildMuxedDataSet());
        }

        public unsafe AsyncApiTaskWrapper BuildMuxedDataSetAsync(ProcessInfoWrapper procInfo)
        {
            return new AsyncApiTaskWrapper(Muxer->BuildMuxedDataSetAsync());
        }

        /// <summary>学習用のデータ。組み立てに失敗していれば SodaCoreException。</summary>
        public unsafe MuxDataSetWrapper GetTrainDataSet()
        {
            // A failed build is reported through the result code, so the check runs before
            // wrapping. A null pointer from a successful call still gives null through Wrap.
            sodacore.MuxDataSet_i* p;
            SodaError.Check(Muxer->GetTrainDataSet(&p));
            return Wrap(p);
        }

        /// <summary>評価用のデータ。組み立てに失敗していれば SodaCoreException。</summary>
        public unsafe MuxDataSetWrapper GetEvalDataSet()
        {
            sodacore.MuxDataSet_i* p;
            SodaError.Check(Muxer->GetEvalDataSet(&p));
            return Wrap(p);
        }

        /// <summary>振り分ける前のデータ。</summary>
        public unsafe MuxDataSetWrapper GetUnextractedSourceDataSet()
        {
            // Unlike the training and evaluation getters, this one has no result check, and a null
            // pointer simply becomes null.
            return Wrap(Muxer->GetUnextractedSourceDataSet());
        }

        public unsafe ColumnListWrapper GetMuxedColumnList()
        {
            var p = Muxer->GetMuxedColumnList();
            return p == null ? null : new ColumnListWrapper(p);
        }

        public unsafe void GetDiscriminatedColumnList(CoreStringWrapper targetColumnName, ProcessInfoWrapper procInfo,
            out ColumnWrapper selectedTarget, out ColumnListWrapper selectedList, out ColumnListWrapper discriminatedList)
        {
            // The three out pointers start as null, so if the engine leaves the target unset,
            // selectedTarget stays null. Both lists are wrapped without a null check, and a null
            // targetColumnName reaches the engine as null.
            sodacore.Column_i* t = null;
            sodacore.ColumnList_i* s = null;
            sodacore.ColumnList_i* d = null;
            SodaError.Check(Muxer->GetDiscriminatedColumnList(targetColumnName?.GetStr(), &t, &s, &d));
            selectedTarget = t == null ? null : new ColumnWrapper(t);
            selectedList = new ColumnListWrapper(s);
            discriminatedList = new ColumnListWrapper(d);
        }

        /// <summary>
        /// Shared null-to-null wrapping, used by this muxer and by
        /// DataSetPredictMuxerWrapper.GetPredictionDataSet.
        /// </summary>
        internal static unsafe MuxDataSetWrapper Wrap(sodacore.MuxDataSet_i* p)
        {
            return p == null ? null : new MuxDataSetWrapper(p);
        }
    }

    /// <summary>モデル更新の予測データの組み立て (新旧モデルの列をそろえる) です。</summary>
    public class DataSetPredictMuxerWrapper : SodaIFWrapper
    {
        internal unsafe DataSetPredictMuxerWrapper(sodacore.DataSetPredictMuxer_i* pIF)
            : base(pIF)
        {
        }

        public unsafe void Initialize(PathStringWrapper dataPath, LearningModelWrapper model, LearningModelWrapper oldModel)
        {
            // Either model may be null and is then passed as a null pointer.
            IF<sodacore.DataSetPredictMuxer_i>()->Initialize(PathStringWrapper.Str(dataPath),
                model == null ? null : (sodacore.LearningModel_i*)model.m_pIF, oldModel == null ? null : (sodacore.LearningModel_i*)oldModel.m_pIF);
        }

        /// <summary>予測データを作ります。作れなければ SodaCoreException、知らせがあればそのエラー情報を返します (なければ null)。</summary>
        public unsafe ErrorInfoWrapper BuildMuxedDataSet(ProcessInfoWrapper procInfo)
        {
            // Passes 0 as limitCount, which is how this overload asks for the full build instead
            // of a preview.
            return BuildMuxedDataSet(0, procInfo);
        }

        /// <summary>先頭の limitCount 行だけで予測データを作ります (プレビュー)。</summary>
        public unsafe ErrorInfoWrapper BuildMuxedDataSet(int limitCount, ProcessInfoWrapper procInfo)
        {
            sodacore.ErrorInfo_i* p;
            // There are two outcomes. A failing result throws through the check, while a
            // successful build may still return error info that describes notices. p is null when
            // there are none.
            SodaError.Check(IF<sodacore.DataSetPredictMuxer_i>()->BuildMuxedDataSet(limitCount, &p));
            return p == null ? null : new ErrorInfoWrapper(p);
        }

        public unsafe MuxDataSetWrapper GetPredictionDataSet()
        {
            return DataSetMuxerWrapper.Wrap(IF<sodacore.DataSetPredictMuxer_i>()->GetPredictionDataSet());
        }
    }

    /// <summary>学習データの結合 (データコンバイン) です。</summary>
    public class DataSetPreprocWrapper : SodaIFWrapper
    {
        internal unsafe DataSetPreprocWrapper(sodacore.DataSetPreproc_i* pIF)
            : base(pIF)
        {
        }

        private unsafe sodacore.DataSetPreproc_i* Joiner => IF<sodacore.DataSetPreproc_i>();

        /// <summary>結合したデータセットを作ります。通知は登録済みのリスナーに届きます。</summary>
        public unsafe AsyncApiTaskWrapper BuildJoinedDataSetAsync(LearningConfigInfoWrapper config, ProcessInfoWrapper procInfo, NotificationListenerWrapper sink)
        {
            // Config and process info are optional and become null pointers. The returned task is
            // wrapped as it is, with no result check.
            return new AsyncApiTaskWrapper(Joiner->BuildJoinedDataSetAsync(config == null ? null : (sodacore.LearningConfigInfo_i*)config.m_pIF,
                procInfo == null ? null : (sodacore.ProcessInfo_i*)procInfo.m_pIF));
        }

        public unsafe LearningConfigInfoWrapper CreateLearningConfigInfoFromCurrentConfig(int kFold)
        {
            return new LearningConfigInfoWrapper(Joiner->CreateLearningConfigInfoFromCurrentConfig(kFold));
        }

        /// <summary>組み立て方 (元データの表, 結合の関係)。</summary>
        public unsafe DataSetConcatInfoWrapper ExportBuildConfig()
        {
            // The returned configuration is the object DataSetConcatInfoWrapper reads: source
            // tables, joined tables and relations.
            return new DataSetConcatInfoWrapper(Joiner->ExportBuildConfig());
        }

        /// <summary>列の自動選択をするか。</summary>
        public unsafe bool GetExecFeatureSelect()
        {
            return Joiner->GetExecFeatureSelect();
        }

        public unsafe ExportableDataSetWrapper GetOutputTrainDataSet()
        {
            // The output getters wrap the engine's pointer without a null check, unlike the
            // muxer's Wrap helper.
            return new ExportableDataSetWrapper(Joiner->GetOutputTrainDataSet());
        }

        public unsafe ExportableDataSetWrapper GetSelectionAppliedTrainDataSet()
        {
            return new ExportableDataSetWrapper(Joiner->GetSelectionAppliedTrainDataSet());
        }

        public unsafe ExportableDataSetWrapper GetOutputEvalDataSet()
        {
            return new ExportableDataSetWrapper(Joiner->GetOutputEvalDataSet());
        }
    }
}
