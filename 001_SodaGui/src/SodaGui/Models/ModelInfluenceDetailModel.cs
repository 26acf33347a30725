/*
 * Serves the influence detail view from a training's core objects in two ways. It fills the series
 * combo box items and a list of timing values from the analysis result. It also exports the
 * analysis summary to CSV using a rank filter, label, series and combined display names. Both
 * methods read tm.Core directly and assume it is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SodaCoreWrapper;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;

namespace SodaGui.Models
{
    public class ModelInfluenceDetailModel : ModelInfluenceModelBase
    {
        public ModelInfluenceDetailModel()
        {
        }

		/// <summary>
		/// cmbCollection is cleared first, but timingList is only appended to, so the caller must
		/// pass an empty list to avoid duplicate timings.
		/// </summary>
		public void SetPredSeriesCmb(Training tm, List<ComboBoxItemContext> cmbCollection, List<long> timingList)
        {
            cmbCollection.Clear();

			AnalysisResultWrapper analysisResult = tm.Core.AnalysisResult;

            //系列名項目の作成
            CoreStringImmutableListWrapper seriesNameList = analysisResult.GetSeriesNameList();
            for (int index = 0; index < seriesNameList.GetSize(); index++)
            {
                string name = seriesNameList.GetAt(index).GetStr();
                // Empty series names are skipped. Each item's index is taken from
                // cmbCollection.Count, so indexes stay contiguous: for names "", "A", "B", A gets
                // 0 and B gets 1.
                if (name != string.Empty)
                {
                    ComboBoxItemContext item = new ComboBoxItemContext(name, cmbCollection.Count, false);
                    cmbCollection.Add(item);
                }
            }

            // TimelineTimingリスト
            foreach (var item in analysisResult.GetTimingList().ToList())
            {
                timingList.Add(item);
            }
        }

		/// <summary>
		/// CSV出力
		/// </summary>
		/// <param name="tm"></param>
		/// <param name="outputPath"></param>
		/// <param name="order"></param>
		/// <param name="label"></param>
		/// <param name="series"></param>
		/// <param name="combineDispNameList"></param>
		public void OutputInfluenceCSV(Training tm, string outputPath, EffectivenessOrderType order, string label, string series, List<string> combineDispNameList)
        {
            // tm.Core is read outside the try, so failures here reach the caller instead of being
            // logged.
            DataAnalyzerProjectWrapper dataAnalyzerProject = tm.Core.DataAnalyzerProject;

            try
            {
                if (dataAnalyzerProject != null)
                {
                    // Total is the default, so any order value not listed below exports with the
                    // Total filter.
                    SummaryFilterFlag filter = SummaryFilterFlag.Total;
                    switch (order)
                    {
                        case EffectivenessOrderType.Total:
                            filter = SummaryFilterFlag.Total;
                            break;
                        case EffectivenessOrderType.Positive:
                            filter = SummaryFilterFlag.Positive;
                            break;
                        case EffectivenessOrderType.Negative:
                            filter = SummaryFilterFlag.Negative;
                            break;
                    }

                    List<CoreStringWrapper> coreStringCombineDispNameList = new List<CoreStringWrapper>();
                    // A null list of combined display names becomes an empty core list instead of
                    // being passed as null.
                    if (combineDispNameList != null)
                    {
                        combineDispNameList.ForEach(name =>
                        {
                            coreStringCombineDispNameList.Add(CoreStringWrapper.FromString(name));
                        });
                    }

                    CoreStringListWrapper dispNameForCombine = CoreStringListWrapper.FromList(coreStringCombineDispNameList);
                    // The export uses the culture name from SettingManager. Failures are logged
                    // with the exception message and not rethrown. When DataAnalyzerProject is
                    // null, nothing is exported and nothing is logged.
                    dataAnalyzerProject.ExportAnalysisSummaryWithRankAscendingOrder(tm.Core.AnalysisResult, tm.GetEvaluatonResultWrap(),
                        OutputFileFormat.CSV, PathStringWrapper.FromString(outputPath), CoreStringWrapper.FromString(SettingManager.CultureName),
                        filter, CoreStringWrapper.FromString(label), CoreStringWrapper.FromString(series), dispNameForCombine);
                }
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("[Error] OutputInfluenceCSV ErrorCode = {0}", e.Message));
            }
        }
    }
}
