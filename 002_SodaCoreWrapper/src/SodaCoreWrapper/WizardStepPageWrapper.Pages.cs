/*
 * Adds the page-specific calls of the template wizard. Each Wzp*Wrapper reads its pointer as the
 * common native WizardStepPage_i and calls the getter or setter for its step kind. These steps
 * include choosing a data pattern, registering files, selecting columns, choosing a time unit,
 * entering a value and picking join columns. Pages come from
 * TemplateWizardCtrlWrapper.GetCurrentPage, which picks the subclass by step ID. The shared base
 * members report titles and whether the input is complete, and Commit confirms the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace SodaCoreWrapper
{
    public partial class WizardStepPageWrapper
    {
        /// <summary>
        /// The pointer is re-fetched through IF on each call, so any page call after Dispose
        /// throws.
        /// </summary>
        private unsafe sodacore.WizardStepPage_i* Page => IF<sodacore.WizardStepPage_i>();

        public unsafe StepPageIDs GetStepPageId() => (StepPageIDs)Page->GetStepPageId();

        public unsafe CoreStringWrapper GetStepTitle() => CoreStringWrapper.FromString(Page->GetStepTitle());

        public unsafe CoreStringWrapper GetStepDesc() => CoreStringWrapper.FromString(Page->GetStepDesc());

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsPageInputSatisfied() => Page->IsPageInputSatisfied();

        /// <summary>ページの入力を確定します。揃っていなければ SodaCoreException。</summary>
        public unsafe void Commit()
        {
            SodaError.Check(Page->Commit());
        }
    }

    public partial class WzpDataPatternSelectWrapper
    {
        public unsafe void SetSelectedDataPattern(DataPatternSpecWrapper pattern)
        {
            // pattern must be live, because its raw pointer is passed directly; the pattern
            // wrapper stays owned by the caller.
            IF<sodacore.WizardStepPage_i>()->SetSelectedDataPattern((sodacore.DataPatternSpec_i*)pattern.m_pIF);
        }
    }

    public partial class WzpFileSelectWrapper
    {
        /// <summary>
        /// The native ID is converted through cvtGetDataPatternId, not by a plain enum cast.
        /// </summary>
        public unsafe DataPatternIDs GetDataPatternId() => cvtGetDataPatternId(IF<sodacore.WizardStepPage_i>()->GetDataPatternId());

        public unsafe void RegisterFiles(PathStringListWrapper files)
        {
            // The path list is converted with ToStringList before the native call; files must not
            // be null.
            IF<sodacore.WizardStepPage_i>()->RegisterFiles(files.ToStringList());
        }
    }

    public partial class WzpProcessorStepWrapper
    {
        /// <summary>このページの入力を施した今のデータの列。</summary>
        public unsafe ColumnListWrapper GetStepCurrentColumnList()
        {
            return new ColumnListWrapper(IF<sodacore.WizardStepPage_i>()->GetStepCurrentColumnList());
        }

        public unsafe RowScannerWrapper GetStepCurrentPreviewScanner()
        {
            return new RowScannerWrapper(IF<sodacore.WizardStepPage_i>()->GetStepCurrentPreviewScanner());
        }
    }

    public partial class WzpColumnSelectWrapper
    {
        public unsafe ColumnListWrapper GetStepInputColumnList()
        {
            return new ColumnListWrapper(IF<sodacore.WizardStepPage_i>()->GetStepInputColumnList());
        }

        public unsafe ColumnListWrapper GetCandidateColumnList()
        {
            return new ColumnListWrapper(IF<sodacore.WizardStepPage_i>()->GetCandidateColumnList());
        }

        public unsafe int GetSelectionIndex() => IF<sodacore.WizardStepPage_i>()->GetSelectionIndex();

        /// <summary>
        /// The select type goes through cvtColumnSelectTypeId, not a direct enum cast.
        /// </summary>
        public unsafe WzdColumnSelectPageTypeIDs GetSelectTypeID() => cvtColumnSelectTypeId(IF<sodacore.WizardStepPage_i>()->GetSelectTypeID());

        public unsafe void SetSelectedColumns(CoreStringListWrapper columns)
        {
            // columns must not be null; it is converted with ToStringList and passed to the
            // engine.
            IF<sodacore.WizardStepPage_i>()->SetSelectedColumns(columns.ToStringList());
        }
    }

    public partial class WzpTimeUnitSelectWrapper
    {
        public unsafe List<TimeUnitType> GetAvailableUnits()
        {
            // Each native unit ID is cast to TimeUnitType, and ToList copies the result into a new
            // managed list.
            return IF<sodacore.WizardStepPage_i>()->GetAvailableUnits().Select(u => (TimeUnitType)u).ToList();
        }

        public unsafe void SetSelectedUnitId(TimeUnitType unit)
        {
            // The enum is passed as its int value.
            IF<sodacore.WizardStepPage_i>()->SetSelectedUnitId((int)unit);
        }
    }

    public partial class WzpInputValueWrapper
    {
        /// <summary>しきい値をかける列の型。</summary>
        public unsafe ColumnWrapper.ColumnTypeID GetColumnType() => (ColumnWrapper.ColumnTypeID)IF<sodacore.WizardStepPage_i>()->GetColumnType();

        /// <summary>入力できる値の範囲 (最小, 最大)。</summary>
        public unsafe Tuple<double, double> GetValueRange() => IF<sodacore.WizardStepPage_i>()->GetValueRange();

        public unsafe void SetCurrentValue(double value)
        {
            // No range check is made on this side; the value goes to the engine unchanged.
            IF<sodacore.WizardStepPage_i>()->SetCurrentValue(value);
        }
    }

    public partial class WzpDataPreviewWrapper
    {
    }

    public partial class WzpDataJoinWrapper
    {
        /// <summary>メイン (結合キーを選ぶ最初のページ) か関連ファイルか。</summary>
        public unsafe WzdJoinPageTypeIDs GetJoinPageType() => (WzdJoinPageTypeIDs)IF<sodacore.WizardStepPage_i>()->GetJoinPageType();

        public unsafe ColumnListWrapper GetStepInputColumnList()
        {
            // The result is a new ColumnListWrapper that the caller owns and must dispose.
            return new ColumnListWrapper(IF<sodacore.WizardStepPage_i>()->GetStepInputColumnList());
        }

        public unsafe RowScannerWrapper GetStepInputPreviewScanner()
        {
            return new RowScannerWrapper(IF<sodacore.WizardStepPage_i>()->GetStepInputPreviewScanner());
        }

        public unsafe CoreStringImmutableListWrapper GetCandidateColumnNameList()
        {
            return new CoreStringImmutableListWrapper(IF<sodacore.WizardStepPage_i>()->GetCandidateColumnNameList());
        }

        public unsafe void SetSelectedColumns(CoreStringListWrapper columns)
        {
            // This works like the column-select page: columns must not be null and is converted
            // with ToStringList.
            IF<sodacore.WizardStepPage_i>()->SetSelectedColumns(columns.ToStringList());
        }
    }
}
