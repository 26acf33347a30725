/*
 * Holds the timeline analysis state for one data file, built on a project passed in by the caller.
 * Initialize has to run first: it creates the analysis context and the timeline column list, and
 * the series methods fall back on that list when given none. CommitSeriesColumn then fixes the
 * forecast series, disposing any earlier choice. The analysis context and the committed series are
 * then passed on together to an insight run context.
 */
using System;
using SodaCoreWrapper;

namespace SodaGui.Utility
{
    /// <summary>
    /// データインサイトの時系列情報(時刻の列、予測対象、予測する系列)のコンテキスト
    /// </summary>
    public class TimelineInfoCtx
    {
        /// <summary>系列候補の行数の上限</summary>
        private const long SeriesCandidateLimit = 1000000L;

        private readonly DataAnalyzerProjectWrapper project;
        /// <summary>
        /// Null until Initialize runs; SetTimelineInfoToMkInsightRunCtx checks it and passes
        /// nothing while it is null.
        /// </summary>
        private TLAnalysisContextWrapper context;
        private ColumnListWrapper timelineColumnList;
        /// <summary>
        /// Cleared by each Initialize and replaced by each commit, so it can be null when handed to
        /// the insight run context.
        /// </summary>
        private TLForecastSeriesColumnInfoWrapper seriesColumnInfo;

        public TimelineInfoCtx(DataAnalyzerProjectWrapper project)
        {
            this.project = project;
        }

        /// <summary>
        /// データファイルを読み、時系列解析コンテキストと時系列用の列リストを作る
        /// </summary>
        public void Initialize(string dataPath, string targetColumnName, string timelineColumnName, ColumnListWrapper selectedColumns)
        {
            // 列でない名前(「行番号」など)は行の順を時刻にする
            var tlColumn = IsColumn(selectedColumns, timelineColumnName) ? timelineColumnName : string.Empty;

            context = project.CreateTimeLineAnalysisContext();
            context.Initialize(PathStringWrapper.FromString(dataPath), CoreStringWrapper.FromString(tlColumn ?? string.Empty),
                CoreStringWrapper.FromString(targetColumnName ?? string.Empty), TimeUnitType.UNSPECIFIED, -1L, -1L);
            timelineColumnList = context.CreateColumnListForTimeLine(selectedColumns);
            // Resetting the committed series means a newly initialized file never keeps a series
            // chosen before; a new commit is needed.
            seriesColumnInfo = null;
        }

        /// <summary>
        /// 予測する系列の候補になる列(columnList が null なら初期化時の列)
        /// </summary>
        public ColumnListWrapper GetSeriesCandidateColumnList(ColumnListWrapper columnList)
        {
            // A null argument falls back to the list made in Initialize; the 1,000,000 row limit
            // is passed through to the core check.
            return context.CheckSelectableColumnsAsForecastSeries(columnList ?? timelineColumnList, SeriesCandidateLimit);
        }

        /// <summary>
        /// 予測する系列を確定する(「系列なし」または空なら予測対象のみ)
        /// </summary>
        public void CommitSeriesColumn(string seriesColumnName, ColumnListWrapper columnList = null)
        {
            // 列でない名前(「系列なし」など)は予測対象のみ
            var columns = columnList ?? timelineColumnList;
            var name = IsColumn(columns, seriesColumnName) ? seriesColumnName : string.Empty;
            // The earlier series info is disposed before being replaced, so an object returned
            // earlier by GetTLForecastSeriesColumnInfo is no longer usable.
            seriesColumnInfo?.Dispose();
            seriesColumnInfo = context.CreateForecastSeriesColumnInfo(columns, CoreStringWrapper.FromString(name));
        }

        /// <summary>
        /// 確定した系列の情報
        /// </summary>
        public TLForecastSeriesColumnInfoWrapper GetTLForecastSeriesColumnInfo()
        {
            return seriesColumnInfo;
        }

        private static bool IsColumn(ColumnListWrapper columns, string name)
        {
            if (columns == null || string.IsNullOrEmpty(name))
            {
                return false;
            }
            // Linear scan with exact, case-sensitive comparison; for example "Sales" matches only
            // a column named exactly "Sales", and a null list or empty name gives false.
            for (int i = 0; i < columns.GetSize(); i++)
            {
                if (columns.GetAt(i).GetColumnName().GetStr() == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 時系列情報をインサイト生成のコンテキストに渡す
        /// </summary>
        public void SetTimelineInfoToMkInsightRunCtx(MkInsightRunCtx insightCtx)
        {
            if (context == null)
            {
                return;
            }
            // The committed series stays null if no commit followed Initialize; the last argument
            // is always false here.
            insightCtx.SetTimelineObjects(context, seriesColumnInfo, false);
        }
    }
}
