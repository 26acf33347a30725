/*
 * Reads a training's analysis results for the influence view and turns them into three things: the
 * largest score across all summary entries, one Effectiveness item per entry, and the display
 * labels for the positive and negative direction. The public methods get their entries through
 * GetSummarizedResult, which takes a per-series summary for timeline predictions that name a
 * series and the overall summary otherwise. GetAnalysisResult, GetModelEvaluationResult and
 * GetDataSetStatistics each return null when the training or its Core is null, so callers test for
 * null instead of catching. GetColumnType resolves an entry's column type from the dataset
 * statistics. The class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SodaCoreWrapper;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;

namespace SodaGui.Models
{
    /// <summary>
    /// Has no fields, so one instance can be used for any number of trainings.
    /// </summary>
    public class InfluenceManager
    {
		/// <summary>
		/// 説明変数の重要度の最大値を取得する。
		/// </summary>
		/// <param name="tm"></param>
		/// <param name="timing"></param>
		/// <param name="seriesName"></param>
		/// <returns></returns> 
		public double GetMaxImpact(Training tm, Int32 timing, string seriesName = "")
        {
            // The maximum starts at 0, so negative scores never raise it, and a summary with no
            // scores yields 0.
            double value = 0;
            try
            {
                // A null training is turned into an exception so that it reaches the catch below
                // and the method returns 0.
                if (tm == null)
                    throw new System.ArgumentNullException();

				// With the default empty seriesName, the overall summary is used and timing is not
				// applied.
				SummarizedResultEntryListWrapper summarizedList = GetSummarizedResult(tm, seriesName, timing);
				if (summarizedList == null)
                    return value;

				// The entry count is read once before the loop starts.
				for (int listIndex = 0, listSize = summarizedList.GetSize(); listIndex < listSize; listIndex++)
                {
					SummarizedResultEntryWrapper summaryWrap = summarizedList.GetAt(listIndex);
                    if (summaryWrap != null)
                    {
						// NegativeDirectionScore
						SummarizedFeatureAndScoreListWrapper negativeList = summaryWrap.GetNegativeFeatureAndScores();
						// Every list is compared on raw scores, not absolute values: negative-list
						// scores 0.3 and 0.7 plus a positive-list score 0.5 give a maximum of 0.7.
						UInt64 size = negativeList.GetSize();
						for (UInt64 itemIndex = 0; itemIndex < size; itemIndex++)
						{
							SummarizedFeatureAndScoreWrapper school = negativeList.GetAt(itemIndex);
                            if (school != null)
                            {
								float schoolscore = school.GetScore();
								if (value < schoolscore)
								{
									value = schoolscore;
								}
							}
						}

						// PositiveDirectionScore
						SummarizedFeatureAndScoreListWrapper positiveList = summaryWrap.GetPositiveFeatureAndScores();
						size = positiveList.GetSize();
						for (UInt64 itemIndex = 0; itemIndex < size; itemIndex++)
						{
							SummarizedFeatureAndScoreWrapper school = positiveList.GetAt(itemIndex);
                            if (school != null)
                            {
								float schoolscore = school.GetScore();
                                if (value < schoolscore)
                                {
									value = schoolscore;
								}
							}
						}

						// ClassScore
						CoreStringImmutableListWrapper classList = summaryWrap.GetClassList();
                        // Each class name has its own feature/score list, and that list is scanned
                        // the same way; positiveList is reused to hold it.
                        for(int index = 0; index < classList.GetSize(); index++)
                        {
                            positiveList = summaryWrap.GetFeatureAndScoreForClass(classList.GetAt(index));
                            size = positiveList.GetSize();
                            for (UInt64 itemIndex = 0; itemIndex < size; itemIndex++)
                            {
                                SummarizedFeatureAndScoreWrapper school = positiveList.GetAt(itemIndex);
                                if (school != null)
                                {
                                    float schoolscore = school.GetScore();
                                    if (value < schoolscore)
                                    {
                                        value = schoolscore;
                                    }
                                }
                            }
                        }
                    }
				}
            }
            catch (Exception exception)
            {
				string message = exception.Message;
                // Any failure from the core calls resets the result to 0, which drops the maximum
                // found so far.
                value = 0;
            }

            return value;
        }

		/// <summary>
		/// Effectiveness情報を取得する
		/// </summary>
		/// <param name="tm"></param>
		/// <param name="seriesName"></param>
		/// <param name="timing"></param>
		/// <returns></returns>
		public ObservableCollection<Effectiveness> GetEffectiveness(Training tm, string seriesName, Int32 timing)
        {
            // When there is no analysis result, an empty collection is returned instead of null.
            ObservableCollection<Effectiveness> retList = new ObservableCollection<Effectiveness>();
            SummarizedResultEntryListWrapper summarizedList = GetSummarizedResult(tm, seriesName, timing);
            if (summarizedList == null)
                return retList;

            // listIndex： listSizeでenum
            for (int listIndex = 0, listSize = summarizedList.GetSize(); listIndex < listSize; listIndex++)
            {
                summarizedList.GetAt(listIndex);
                SummarizedResultEntryWrapper sumRslt = summarizedList.GetAt(listIndex);
                CoreStringWrapper columnName = sumRslt.GetColumnName();
                // This is None when the column is missing from the dataset statistics or the
                // lookup fails.
                ColumnWrapper.ColumnTypeID columnType = GetColumnType(tm, columnName);
                Effectiveness eff = new Effectiveness(sumRslt, columnType, tm.PredictionType);

                //Target項目検索
                if ((tm.PredictionType == PredictionType.TimelinePrediction) &&
                  (columnType == ColumnWrapper.ColumnTypeID.None))
                {
                    eff.IsTimelinePastTargetValue = true;
                }
                retList.Add(eff);
            }

            return retList;
        }
		/// <summary>
		/// positiveCmb, negativeCmbの表示名を取得
		/// </summary>
		/// <param name="tm"></param>
		/// <param name="positiveName"></param>
		/// <param name="negativeName"></param>
		/// <returns></returns>
		public bool GetPositiveNagativeName(Training tm, out string positiveName, out string negativeName)
        {
            // Only a SodaCoreException turns the result false; other exceptions propagate to the
            // caller.
            bool result = true;
            positiveName = string.Empty;
            negativeName = string.Empty;

            try
            {
                // For classification, the two names come from the confusion-matrix labels;
                // numerical and timeline predictions use fixed resource strings.
                if (tm.PredictionType != PredictionType.NumericalPrediction &&
                    tm.PredictionType != PredictionType.TimelinePrediction)
                {
                    ModelEvaluationResultWithGraphPlotsWrapper evalResult = GetModelEvaluationResult(tm);
                    // When there is no evaluation result, both names stay empty and the method
                    // still returns true.
                    if (evalResult != null)
                    {
                        CoreStringImmutableListWrapper retList;

                        System.Collections.Generic.List<SortObject> lstObjects = new System.Collections.Generic.List<SortObject>();
                        retList = evalResult.GetConfusionMatrixLabels();
                        for (int index = 0, cnt = retList.GetSize(); index < cnt; ++index)
                        {
                            CoreStringWrapper corelabel = retList.GetAt(index);
                            // Index keeps the label's original position; the sort below uses only
                            // the label text.
                            lstObjects.Add(new SortObject() { Index = (UInt64)index, Object = corelabel.GetStr() });
                        }

                        //ペアのどちらが異常なのか判定する時があるので、昇順に並び変える
                        List<SortObject> orderObject = lstObjects.OrderBy<SortObject, string>((SortObject q) => { return q.Object.ToString(); }).ToList();
                        if (orderObject[0].Object.ToString().Equals(tm.PredictionTargetValue)) //下位項目に対してポジティブな説明変数が求まっている為、対になっている文字反転させる
                        {
                            positiveName = orderObject[0].Object.ToString();
                            negativeName = orderObject[1].Object.ToString();
                        }
                        else //上位項目に対してポジティブな説明変数が求まっている為、対になっている文字判定が不要
                        {
                            positiveName = orderObject[1].Object.ToString();
                            negativeName = orderObject[0].Object.ToString();
                        }
                    }
                }
                else
                {
                    positiveName = Properties.Resources.IDS_Influence_Num_Positive_Name;
                    negativeName = Properties.Resources.IDS_Influence_Num_Negative_Name;
                }
            }
            catch (SodaCoreException e)
            {
                Int32 code = e.ErrorCode;
                Logger.Error(string.Format("[Error] GetPositiveNagativeName ErrorCode = {0}", e.ErrorCode));
                result = false;
            }

            return result;
        }
		/// <summary>
		/// 結果情報を取得する
		/// </summary>
		/// <param name="tm"></param>
		/// <returns></returns>
		private SummarizedResultEntryListWrapper GetSummarizedResult(Training tm, string seriesName, Int32 timing)
        {
            // For a timeline prediction with a non-empty series name, the summary of that series
            // at the given timing is used. Otherwise timing is ignored and the overall summary is
            // returned. The result is null when no analysis result exists.
            SummarizedResultEntryListWrapper summarizedList = null;
            AnalysisResultWrapper analysisResult = GetAnalysisResult(tm);
            if (analysisResult != null)
            {
                // 時系列の場合
                if ((tm.PredictionType == PredictionType.TimelinePrediction) &&
                    !seriesName.Equals(string.Empty))
                {
                    // The series name has to be a core string created through the training's Core
                    // before the series lookup can take it.
                    CoreStringWrapper seriesNameCoreText = SodaCoreWrapperUtility.ConvertCoreStringWrap(seriesName, tm.Core);
                    summarizedList = analysisResult.GetSummarizedResultOfSeries(seriesNameCoreText, timing);
                }
                else
                {
                    summarizedList = analysisResult.GetSummarizedResult();
                }
            }

            return summarizedList;
        }
        /// <summary>
        /// AnalysisResult情報を取得
        /// </summary>
        /// <param name="tm"></param>
        /// <returns></returns>
        private AnalysisResultWrapper GetAnalysisResult(Training tm)
        {
            AnalysisResultWrapper analysisResult = null;
            if (tm != null && tm.Core != null)
            {
                analysisResult = tm.Core.AnalysisResult;
            }

            return analysisResult;
        }

        /// <summary>
        /// ModelEvaluationResultWithGraphPlotsWrapper情報を取得する
        /// </summary>
        /// <param name="tm"></param>
        /// <returns></returns>
        private ModelEvaluationResultWithGraphPlotsWrapper GetModelEvaluationResult(Training tm)
        {
            ModelEvaluationResultWithGraphPlotsWrapper evalResult = null;
            if (tm != null && tm.Core != null)
            {
                evalResult = tm.Core.ModelEvaluationResultWithGraphPlots;
            }

            return evalResult;
        }

        /// <summary>
        /// GetDataSetStatistics情報を取得する
        /// </summary>
        /// <param name="tm"></param>
        /// <returns></returns>
        private DataSetStatisticsWrapper GetDataSetStatistics(Training tm)
        {
            DataSetStatisticsWrapper datasetstatisticsWrap = null;
            if (tm != null && tm.Core != null)
            {
                datasetstatisticsWrap = tm.Core.DataSetStatistics;
            }

            return datasetstatisticsWrap;
        }

		/// <summary>
		/// カラムタイプを取得する
		/// </summary>
		/// <param name="tm"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		private ColumnWrapper.ColumnTypeID GetColumnType(Training tm, CoreStringWrapper name)
        {
            // The result falls back to None at each step that finds nothing: no training or Core
            // or name, no statistics, no column list, or no column with that name. An exception
            // also gives None.
            ColumnWrapper.ColumnTypeID type = ColumnWrapper.ColumnTypeID.None;
            try
            {
                if (tm == null || tm.Core == null || name == null)
                    throw new ArgumentNullException();

                SodaCoreWrapperUtility core = tm.Core;
                DataSetStatisticsWrapper statistics = GetDataSetStatistics(tm);
                if (statistics == null)
                    return type;

				ColumnListWrapper columnList = statistics.GetColumnList();
                if (columnList == null)
                    return type;

                ColumnWrapper column = columnList.GetByName(name);
                if (column == null)
                    return type;

                type = column.GetColumnType();
            }
            catch(Exception e)
            {
                string message = e.Message;
                type = ColumnWrapper.ColumnTypeID.None;
            }

            return type;
        }

        /// <summary>
        /// Pairs a confusion-matrix label with its original index so the labels can be sorted.
        /// </summary>
        private class SortObject
        {
            public UInt64 Index { get; set; }

            public object Object { get; set; }
        }
    }
}
