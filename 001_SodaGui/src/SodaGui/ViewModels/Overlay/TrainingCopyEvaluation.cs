/*
 * Helpers for creating a copy of a model in the training wizard. Carry copies the evaluation
 * policy and range settings from the source Training to the new one and flags the new one as a
 * copy. Preselect drives the evaluation file selection page's own commands, so the page starts in
 * the same state the source model used. Preselect only issues commands; the evaluation file path
 * itself is not written to the copy here.
 */
using SodaCoreWrapper;
using SodaGui.Models;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// 学習ウィザードのコピー作成 (TrainingWizardViewModel): 元のモデルの評価データの選び方 (方針、評価用ファイル、範囲) を引き継ぐ。
    /// </summary>
    internal static class TrainingCopyEvaluation
    {
        /// <summary>評価の方針と範囲を新しい学習に写し、コピー作成の学習と記録する (評価用ファイルは評価データ選択ページが学習に入れる)</summary>
        public static void Carry(Training source, Training copy)
        {
            copy.IsCreatedByCopyNew = true;
            copy.EvalDataPolisy = source.EvalDataPolisy;
            copy.EvaluationRange = source.EvaluationRange;
            copy.EvaluationRangeType = source.EvaluationRangeType;
            copy.EvaluationRangeColumnname = source.EvaluationRangeColumnname;
            copy.RangeEvalParamDataType = source.RangeEvalParamDataType;
            copy.RangeEvalParamColumnIndex = source.RangeEvalParamColumnIndex;
            copy.RangeEvalParamMin = source.RangeEvalParamMin;
            copy.RangeEvalParamMax = source.RangeEvalParamMax;
            copy.RangeEvalParamBoundary = source.RangeEvalParamBoundary;
        }

        /// <summary>評価データ選択ページで元のモデルの選び方を選んでおく: 評価用ファイルはドロップ、範囲は決定したときと同じにする</summary>
        public static void Preselect(EvaluationFileSelectViewModel page, Training source)
        {
            switch (source.EvalDataPolisy)
            {
                // Custom evaluation data is replayed as a one-file drop. When the source used data
                // combining, its pre-combine evaluation file is dropped instead of
                // EvalutionDataPath.
                case DataProcPolicyIDs.UseCustomEvalData:
                    page.DropCmd.Execute(new[] { source.IsUseDataCombine ? source.DataCombineSourceEvalPath : source.EvalutionDataPath });
                    break;
                case DataProcPolicyIDs.RangePickingEvalData:
                    // Range picking switches the page to range mode and then calls
                    // OnRangeDecision, as if the user had confirmed the range.
                    page.SelectChangedCmd.Execute(EvaluationFileSelectType.ItemRange);
                    page.OnRangeDecision();
                    break;
                default:
                    // Any other policy falls back to evaluating on the learning data.
                    page.SelectChangedCmd.Execute(EvaluationFileSelectType.LearningData);
                    break;
            }
        }
    }
}
