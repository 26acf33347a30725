using System;
using SodaCoreWrapper;
using SodaGui.Properties;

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
        private TLAnalysisContextWrapper context;
        private ColumnListWrapper timelineColumnList;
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
            var tlColumn = (timelineColumnName ?? string.Empty).Equals(Resources.IDS_PredictionTop_RowNum) ? string.Empty : timelineColumnName;

            context = project.CreateTimeLineAnalysisContext();
            context.Initialize(PathStringWrapper.FromString(dataPath), CoreStringWrapper.FromString(tlColumn ?? string.Empty),
                CoreStringWrapper.FromString(targetColumnName ?? string.Empty), TimeUnitType.UNSPECIFIED, -1L, -1L);
            timelineColumnList = context.CreateColumnListForTimeLine(selectedColumns);
            seriesColumnInfo = null;
        }

        /// <summary>
        /// 予測する系列の候補になる列(columnList が null なら初期化時の列)
        /// </summary>
        public ColumnListWrapper GetSeriesCandidateColumnList(ColumnListWrapper columnList)
        {
            return context.CheckSelectableColumnsAsForecastSeries(columnList ?? timelineColumnList, SeriesCandidateLimit);
        }

        /// <summary>
        /// 予測する系列を確定する(「系列なし」または空なら予測対象のみ)
        /// </summary>
        public void CommitSeriesColumn(string seriesColumnName, ColumnListWrapper columnList = null)
        {
            var name = (seriesColumnName ?? string.Empty).Equals(Resources.IDS_TimelineEdit_PredSeries_NoTarget) ? string.Empty : seriesColumnName;
            seriesColumnInfo?.Dispose();
            seriesColumnInfo = context.CreateForecastSeriesColumnInfo(columnList ?? timelineColumnList, CoreStringWrapper.FromString(name ?? string.Empty));
        }

        /// <summary>
        /// 確定した系列の情報
        /// </summary>
        public TLForecastSeriesColumnInfoWrapper GetTLForecastSeriesColumnInfo()
        {
            return seriesColumnInfo;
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
            insightCtx.SetTimelineObjects(context, seriesColumnInfo, false);
        }
    }
}
