/*
 * Wraps the time-series forecasting flow. A project creates an analysis context, Initialize reads
 * a data file into it, and the context then derives column lists and the forecast-series
 * information. That information prepares per-series statistics, returns each series with its
 * timestamp statistics and a value iterator, and exports the training and evaluation splits. The
 * async project creates a preprocessor that turns a trained time-regression model plus data into
 * forecasting input files. Native failure codes go through SodaError.Check and surface as
 * SodaCoreException.
 */
namespace SodaCoreWrapper
{
    /// <summary>時系列の分析のコンテキスト (データファイル, 時刻の列, 目的変数) です。</summary>
    public class TLAnalysisContextWrapper : SodaIFWrapper
    {
        internal unsafe TLAnalysisContextWrapper(sodacore.TLAnalysisContext_i* pIF)
            : base(pIF)
        {
        }

        private unsafe sodacore.TLAnalysisContext_i* Ctx => IF<sodacore.TLAnalysisContext_i>();

        /// <summary>データファイルを読みます。timeLineColumnName が空なら行の順を時刻にします。rowLimit が正ならその行数まで。</summary>
        public unsafe void Initialize(PathStringWrapper dataPath, CoreStringWrapper timeLineColumnName, CoreStringWrapper targetColumnName,
            TimeUnitType timeUnit, long timeUnitInterval, long rowLimit)
        {
            // The column names use the null-conditional GetStr, so null names reach the engine as
            // null. timeUnit is passed as its int value and rowLimit unchanged.
            SodaError.Check(Ctx->Initialize(PathStringWrapper.Str(dataPath), timeLineColumnName?.GetStr(), targetColumnName?.GetStr(), (int)timeUnit, rowLimit));
        }

        public unsafe TimeUnitType GetTimeUnitID()
        {
            return (TimeUnitType)Ctx->GetTimeUnitID();
        }

        /// <summary>時系列用の列リスト (時刻の列と目的変数の用途を付けたもの)。</summary>
        public unsafe ColumnListWrapper CreateColumnListForTimeLine(ColumnListWrapper columnList)
        {
            // columnList must be live, because its raw pointer is passed directly; it stays owned
            // by the caller, and the returned list is a separate wrapper to dispose.
            return new ColumnListWrapper(Ctx->CreateColumnListForTimeLine((sodacore.ColumnList_i*)columnList.m_pIF));
        }

        /// <summary>予測系列にできる列。</summary>
        public unsafe ColumnListWrapper CheckSelectableColumnsAsForecastSeries(ColumnListWrapper columnList, long limit)
        {
            return new ColumnListWrapper(Ctx->CheckSelectableColumnsAsForecastSeries((sodacore.ColumnList_i*)columnList.m_pIF, limit));
        }

        /// <summary>予測のデータに要る列。</summary>
        public unsafe ColumnListWrapper GetRequiredColumnInForecastingCandidates(ColumnListWrapper columnList)
        {
            return new ColumnListWrapper(Ctx->GetRequiredColumnInForecastingCandidates((sodacore.ColumnList_i*)columnList.m_pIF));
        }

        /// <summary>予測する系列 (目的変数と seriesName) の情報を作ります。</summary>
        public unsafe TLForecastSeriesColumnInfoWrapper CreateForecastSeriesColumnInfo(ColumnListWrapper columnList, CoreStringWrapper seriesName)
        {
            // A null seriesName is passed to the engine as a null string.
            return new TLForecastSeriesColumnInfoWrapper(Ctx->CreateForecastSeriesColumnInfo((sodacore.ColumnList_i*)columnList.m_pIF, seriesName?.GetStr()));
        }
    }

    /// <summary>予測する系列の情報です。</summary>
    public class TLForecastSeriesColumnInfoWrapper : SodaIFWrapper
    {
        internal unsafe TLForecastSeriesColumnInfoWrapper(sodacore.TLForecastSeriesColumnInfo_i* pIF)
            : base(pIF)
        {
        }

        private unsafe sodacore.TLForecastSeriesColumnInfo_i* Info => IF<sodacore.TLForecastSeriesColumnInfo_i>();

        /// <summary>系列ごとの値と時刻の統計を用意します。</summary>
        public unsafe void PrepareSeriesStatistics()
        {
            // A failing native code is turned into a SodaCoreException by SodaError.Check.
            SodaError.Check(Info->PrepareSeriesStatistics());
        }

        public unsafe CoreStringListWrapper GetSeriesNameList()
        {
            return new CoreStringListWrapper(Info->GetSeriesNameList());
        }

        public unsafe TLForecastSeriesItemWrapper GetSeries(CoreStringWrapper seriesName)
        {
            sodacore.TLForecastSeriesItem_i* p;
            // p is wrapped only after Check succeeds, so a failure code throws instead of
            // returning a wrapper over an unset pointer.
            SodaError.Check(Info->GetSeries(seriesName?.GetStr(), &p));
            return new TLForecastSeriesItemWrapper(p);
        }

        /// <summary>時刻順の前 8 割を学習データとして書きます。</summary>
        public unsafe void ExportTimelineTrainingData(PathStringWrapper path, OutputFileFormat format)
        {
            // The final true selects the training part; the evaluation export differs only by
            // passing false. For example, with 50 rows in time order, rows 1 to 40 go here and
            // rows 41 to 50 go to the evaluation file. Module1.ToFileOutputFormatID maps the
            // format enum to the engine's ID.
            SodaError.Check(Info->Export(PathStringWrapper.Str(path), (int)Module1.ToFileOutputFormatID(format), true));
        }

        /// <summary>時刻順の後ろ 2 割を評価データとして書きます。</summary>
        public unsafe void ExportTimelineEvaluationData(PathStringWrapper path, OutputFileFormat format)
        {
            SodaError.Check(Info->Export(PathStringWrapper.Str(path), (int)Module1.ToFileOutputFormatID(format), false));
        }
    }

    /// <summary>系列 1 つです。</summary>
    public class TLForecastSeriesItemWrapper : SodaIFWrapper
    {
        internal unsafe TLForecastSeriesItemWrapper(sodacore.TLForecastSeriesItem_i* pIF)
            : base(pIF)
        {
        }

        public unsafe TimeStampStatisticsWrapper GetSeriesTimeStampStat()
        {
            return new TimeStampStatisticsWrapper(IF<sodacore.TLForecastSeriesItem_i>()->GetSeriesTimeStampStat());
        }

        public unsafe TLForecastSeriesDataIteratorWrapper GetSeriesDataIterator()
        {
            return new TLForecastSeriesDataIteratorWrapper(IF<sodacore.TLForecastSeriesItem_i>()->GetSeriesDataIterator());
        }
    }

    /// <summary>系列の値を時刻順に返します。</summary>
    public class TLForecastSeriesDataIteratorWrapper : SodaIFWrapper
    {
        internal unsafe TLForecastSeriesDataIteratorWrapper(sodacore.TLForecastSeriesDataIterator_i* pIF)
            : base(pIF)
        {
        }

        public unsafe long GetTotalCount()
        {
            return IF<sodacore.TLForecastSeriesDataIterator_i>()->GetTotalCount();
        }

        /// <summary>今の値 (時点番号, 時刻 (UNIX 秒), 値) を返して進みます。まだ値が残っていれば true。</summary>
        public unsafe bool GetAndNext(out long timeUnitIndex, out double timeStampUnixSec, out double value)
        {
            // The out values go straight to the native iterator. Because the current value comes
            // back even on the call that returns false, use the values before testing the result.
            // For example, with 3 values the calls return true, true, false, and the third call
            // still delivers the third value.
            return IF<sodacore.TLForecastSeriesDataIterator_i>()->GetAndNext(out timeUnitIndex, out timeStampUnixSec, out value);
        }
    }

    /// <summary>時系列の予測に使うデータを作ります。</summary>
    public class TLForecastDataPreprocessorWrapper : SodaIFWrapper
    {
        internal unsafe TLForecastDataPreprocessorWrapper(sodacore.TLForecastDataPreprocessor_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>学習データの最後の値から予測データを作れるか。</summary>
        public unsafe bool CanGenerateForcastingData(LearningModelTimeRegressionWrapper model)
        {
            // A null model is passed as a null pointer; otherwise the wrapper's pointer is cast to
            // the general learning-model interface.
            return IF<sodacore.TLForecastDataPreprocessor_i>()->CanGenerateForcastingData(model == null ? null : (sodacore.LearningModel_i*)model.m_pIF);
        }

        /// <summary>学習データの最後の値から予測データを作ります。失敗すればエンジンのエラー情報を付けて SodaCoreException を投げます (errorInfo は null)。</summary>
        public unsafe void GenerateForecastingData(LearningModelTimeRegressionWrapper model, PathStringWrapper outPath, out ErrorInfoWrapper errorInfo)
        {
            int rc = IF<sodacore.TLForecastDataPreprocessor_i>()->GenerateForecastingData(model == null ? null : (sodacore.LearningModel_i*)model.m_pIF,
                PathStringWrapper.Str(outPath));
            // Check throws on a failure code, so errorInfo is assigned only on success, and then
            // always as null.
            SodaError.Check(rc);
            errorInfo = null;
        }

        /// <summary>入力ファイルを時刻順の予測データにします。失敗すればエンジンのエラー情報を付けて SodaCoreException を投げます (errorInfo は null)。</summary>
        public unsafe void PreprocessForecastingData(LearningModelTimeRegressionWrapper model, PathStringWrapper inPath, PathStringWrapper outPath,
            out ErrorInfoWrapper errorInfo)
        {
            int rc = IF<sodacore.TLForecastDataPreprocessor_i>()->PreprocessForecastingData(model == null ? null : (sodacore.LearningModel_i*)model.m_pIF,
                PathStringWrapper.Str(inPath), PathStringWrapper.Str(outPath));
            // On a failure code, Check throws before errorInfo is assigned.
            SodaError.Check(rc);
            errorInfo = null;
        }
    }

    public partial class DataAnalyzerProjectWrapper
    {
        /// <summary>時系列の分析のコンテキストを作ります (Initialize で読み込みます)。</summary>
        public unsafe TLAnalysisContextWrapper CreateTimeLineAnalysisContext()
        {
            // Each call returns a new context wrapper, which the caller disposes separately from
            // the project.
            return new TLAnalysisContextWrapper(IF<sodacore.DataAnalyzerProject_i>()->CreateTimeLineAnalysisContext());
        }
    }

    public partial class DataAnalyzerProjectAsyncWrapper
    {
        public unsafe TLForecastDataPreprocessorWrapper CreateTimeLineForecastingDataPreprocessor()
        {
            // Each call returns a new preprocessor wrapper that owns its own native pointer.
            return new TLForecastDataPreprocessorWrapper(IF<sodacore.DataAnalyzerProjectAsync_i>()->CreateTimeLineForecastingDataPreprocessor());
        }
    }
}
