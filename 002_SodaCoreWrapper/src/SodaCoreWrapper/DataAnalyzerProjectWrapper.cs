/*
 * Wraps the engine's analysis project, the entry point for data, training, evaluation and
 * prediction, by turning each call into a native interface call. Some methods take their results
 * from out pointers after SodaError.Check, which throws SodaCoreException on failure. Others wrap
 * a value the engine returns directly, without a check. Optional wrapper arguments are passed as
 * null pointers, while required ones are dereferenced through m_pIF. The class is partial, and its
 * statistics, training, wizard and prediction-join members share the same interface pointer.
 */
namespace SodaCoreWrapper
{
    /// <summary>エンジンの分析プロジェクト (データ, 学習, 評価, 予測の入口) です。</summary>
    public partial class DataAnalyzerProjectWrapper : SodaIFWrapper
    {
        /// <summary>
        /// Only this assembly can build a project from a typed engine pointer. A second constructor
        /// takes a void* and serves derived classes in the same assembly.
        /// </summary>
        internal unsafe DataAnalyzerProjectWrapper(sodacore.DataAnalyzerProject_i* pIF)
            : base(pIF)
        {
        }

        private protected unsafe DataAnalyzerProjectWrapper(void* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Evaluated on every access, so each use fetches the typed interface again through IF.
        /// </summary>
        private unsafe sodacore.DataAnalyzerProject_i* Project => IF<sodacore.DataAnalyzerProject_i>();

        /// <summary>dstPath の下に dirName のフォルダと、学習結果・予測結果の出力先フォルダを作ります。</summary>
        public unsafe void PrepareOutputDirs(PathStringWrapper dirName, PathStringWrapper dstPath,
            out PathStringWrapper learningPath, out PathStringWrapper predictionPath)
        {
            // The engine fills both pointers, and they are wrapped only after the check passes. A
            // failed call throws, so the caller never receives either out value.
            sodacore.PathString_i* l;
            sodacore.PathString_i* p;
            SodaError.Check(Project->PrepareOutputDirs(dirName.GetStr(), dstPath.GetStr(), &l, &p));
            learningPath = new PathStringWrapper(l);
            predictionPath = new PathStringWrapper(p);
        }

        /// <summary>データファイル (CSV/TSV) を読み、列 (型と統計) のリストを返します。</summary>
        public unsafe ColumnListWrapper GetColumnListFromDataFile(PathStringWrapper dataFilePath)
        {
            sodacore.ColumnList_i* p;
            SodaError.Check(Project->GetColumnListFromDataFile(dataFilePath.GetStr(), &p));
            return new ColumnListWrapper(p);
        }

        /// <summary>データファイルを読み直し、列リストの統計 (今の型で) と目的変数との相関を更新します。</summary>
        public unsafe void UpdateColumnListWithDataFile(PathStringWrapper dataFilePath, ColumnListWrapper columnList)
        {
            SodaError.Check(Project->UpdateColumnListWithDataFile(dataFilePath.GetStr(), (sodacore.ColumnList_i*)columnList.m_pIF));
        }

        /// <summary>説明変数に使える列と使えない列に分けます。</summary>
        public unsafe void DiscriminateColumns(ColumnListWrapper columnList, ColumnWrapper targetColumn,
            out ColumnWrapper selectedTarget, out ColumnListWrapper selectedList, out ColumnListWrapper discriminatedList)
        {
            sodacore.Column_i* t;
            sodacore.ColumnList_i* s;
            sodacore.ColumnList_i* d;
            // A null targetColumn is passed as a null pointer. A null t gives a null
            // selectedTarget, but both lists are wrapped without a null check.
            SodaError.Check(Project->DiscriminateColumns((sodacore.ColumnList_i*)columnList.m_pIF,
                targetColumn == null ? null : (sodacore.Column_i*)targetColumn.m_pIF, &t, &s, &d));
            selectedTarget = t == null ? null : new ColumnWrapper(t);
            selectedList = new ColumnListWrapper(s);
            discriminatedList = new ColumnListWrapper(d);
        }

        /// <summary>データファイルが学習に使えるかを確かめます。使えなければ SodaCoreException。</summary>
        public unsafe void CheckDataFileAvailability(PathStringWrapper dataFilePath, ColumnListWrapper columnList,
            CoreStringWrapper targetColumnName, bool checkColumns)
        {
            // The column list and the target name are optional and reach the engine as null when
            // omitted. This method returns nothing, so unusable data shows up only as the
            // exception from the check.
            SodaError.Check(Project->CheckDataFileAvailability(dataFilePath.GetStr(),
                columnList == null ? null : (sodacore.ColumnList_i*)columnList.m_pIF, targetColumnName?.GetStr(), checkColumns));
        }

        /// <summary>学習設定を作ります。kFold は CVFoldConstants か分割数です。</summary>
        public unsafe LearningConfigInfoWrapper CreateLearningConfig(int kFold, ColumnListWrapper columnList)
        {
            // There is no result check here: the config the engine returns is wrapped directly,
            // and columnList may be null.
            return new LearningConfigInfoWrapper(Project->CreateLearningConfig(kFold,
                columnList == null ? null : (sodacore.ColumnList_i*)columnList.m_pIF));
        }

        /// <summary>列の選択を保存します。</summary>
        public unsafe void SaveColumnSelectionInfo(PathStringWrapper path, OutputFileFormat format, ColumnListWrapper allColumns, ColumnListWrapper selectedColumns)
        {
            // The managed format enum is mapped to the engine's format ID through Module1 before
            // the int cast. allColumns must be non-null, while selectedColumns may be null.
            SodaError.Check(Project->SaveColumnSelectionInfo(path.GetStr(), (int)Module1.ToFileOutputFormatID(format),
                (sodacore.ColumnList_i*)allColumns.m_pIF, selectedColumns == null ? null : (sodacore.ColumnList_i*)selectedColumns.m_pIF));
        }

        /// <summary>保存した列の選択 (型) を列リストに戻します。</summary>
        public unsafe void ApplyColumnSelectionInfo(PathStringWrapper path, ColumnListWrapper columnList)
        {
            SodaError.Check(Project->ApplyColumnSelectionInfo(path.GetStr(), (sodacore.ColumnList_i*)columnList.m_pIF));
        }

        /// <summary>エンジンからの通知を受けるリスナーを登録します。</summary>
        public unsafe void RegisterNotificationListener(NotificationListenerWrapper listener)
        {
            // Passing null gives the engine a null listener. The call returns no result, and
            // nothing checks it.
            Project->RegisterNotificationListener(listener == null ? null : (sodacore.NotificationListener_i*)listener.m_pIF);
        }
    }
}
