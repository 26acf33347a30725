/*
 * Drives template-based data setup. The manager lists templates per culture and creates a wizard
 * controller for a chosen spec. A spec exposes its data patterns, each pattern its named sample
 * tables, and each table its rows and per-cell style property sets. The controller steps through
 * pages, returning each one as the subclass that matches its step ID. It also collects the
 * committed input files and starts the asynchronous write of content and dataset. Name lookups
 * return null when nothing matches, except the template lookup, which throws.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SodaCoreWrapper
{
    /// <summary>テンプレートの一覧を持ち、テンプレートウィザードを作ります。</summary>
    public class TemplateManagerWrapper : SodaIFWrapper
    {
        internal unsafe TemplateManagerWrapper(sodacore.TemplateManager_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// The pointer is fetched through IF on every call, so a disposed manager throws instead of
        /// using a released pointer.
        /// </summary>
        private unsafe sodacore.TemplateManager_i* Manager => IF<sodacore.TemplateManager_i>();

        /// <summary>その言語のテンプレートの一覧。</summary>
        public unsafe List<TemplateSpecWrapper> GetTemplateList(PathStringWrapper culture)
        {
            var rc = new List<TemplateSpecWrapper>();
            // The count and each item are requested with the same culture string, and a null
            // culture goes to the engine as null. A count of zero gives an empty list.
            int cnt = Manager->GetTemplateCount(culture?.GetStr());
            for (int i = 0; i < cnt; i++)
            {
                // Every element gets its own wrapper, so the caller owns and disposes each item of
                // the returned list separately.
                rc.Add(new TemplateSpecWrapper(Manager->GetTemplateAt(culture?.GetStr(), i)));
            }
            return rc;
        }

        /// <summary>名前 (GetName) のテンプレート。なければ SodaCoreException。</summary>
        public unsafe TemplateSpecWrapper GetTemplateSpecFromName(CoreStringWrapper name, PathStringWrapper culture)
        {
            // name must not be null, because GetStr is called on it directly.
            var p = Manager->GetTemplateFromName(name.GetStr());
            if (p == null)
            {
                // A missing template is reported with the engine's not-found code, so callers can
                // handle it like any other SodaCoreException.
                throw new SodaCoreException((int)SodaResult.SODA_E_NOT_FOUND, "Template not found: " + name.GetStr());
            }
            return new TemplateSpecWrapper(p);
        }

        public unsafe TemplateWizardCtrlWrapper CreateWizardController(TemplateSpecWrapper spec)
        {
            // spec must still be live here, because its raw pointer is passed without going
            // through IF. The spec wrapper stays the caller's to dispose; the returned controller
            // is a separate wrapper.
            return new TemplateWizardCtrlWrapper(Manager->CreateWizardController((sodacore.TemplateSpec_i*)spec.m_pIF));
        }
    }

    /// <summary>テンプレート 1 つの仕様です。</summary>
    public class TemplateSpecWrapper : SodaIFWrapper
    {
        internal unsafe TemplateSpecWrapper(sodacore.TemplateSpec_i* pIF)
            : base(pIF)
        {
        }

        private unsafe sodacore.TemplateSpec_i* Spec => IF<sodacore.TemplateSpec_i>();

        public unsafe CoreStringWrapper GetName() => CoreStringWrapper.FromString(Spec->GetName());

        public unsafe CoreStringWrapper GetTitle() => CoreStringWrapper.FromString(Spec->GetTitle());

        public unsafe CoreStringWrapper GetDescription() => CoreStringWrapper.FromString(Spec->GetDescription());

        public unsafe CoreStringWrapper GetCategoryName() => CoreStringWrapper.FromString(Spec->GetCategoryName());

        public unsafe CoreStringWrapper GetCategoryTitle() => CoreStringWrapper.FromString(Spec->GetCategoryTitle());

        /// <summary>
        /// The native int is returned unchanged, with no enum conversion.
        /// </summary>
        public unsafe int GetModelTypeFlags() => Spec->GetModelTypeFlags();

        public unsafe List<DataPatternSpecWrapper> GetDataPatterns()
        {
            var rc = new List<DataPatternSpecWrapper>();
            // The list holds the patterns in the engine's index order, from 0 to count minus one.
            int cnt = Spec->GetDataPatternCount();
            for (int i = 0; i < cnt; i++)
            {
                rc.Add(new DataPatternSpecWrapper(Spec->GetDataPatternAt(i)));
            }
            return rc;
        }

        /// <summary>名前のデータパターン。なければ null。</summary>
        public unsafe DataPatternSpecWrapper GetDataPatternFromName(CoreStringWrapper name)
        {
            var p = Spec->GetDataPatternFromName(name.GetStr());
            // A null native pointer means no pattern of that name; unlike the template lookup,
            // this returns null and does not throw.
            return p == null ? null : new DataPatternSpecWrapper(p);
        }
    }

    /// <summary>データパターン (入力ファイルの並べ方) と、その見本の表です。</summary>
    public class DataPatternSpecWrapper : SodaIFWrapper
    {
        internal unsafe DataPatternSpecWrapper(sodacore.DataPatternSpec_i* pIF)
            : base(pIF)
        {
        }

        public unsafe CoreStringWrapper GetName() => CoreStringWrapper.FromString(IF<sodacore.DataPatternSpec_i>()->GetName());

        public unsafe CoreStringWrapper GetTitle() => CoreStringWrapper.FromString(IF<sodacore.DataPatternSpec_i>()->GetTitle());

        public unsafe CoreStringImmutableListWrapper GetPatternImageNames()
        {
            return new CoreStringImmutableListWrapper(IF<sodacore.DataPatternSpec_i>()->GetPatternImageNames());
        }

        /// <summary>名前の見本の表。なければ null。</summary>
        public unsafe DataPatternImageWrapper GetPatternImage(CoreStringWrapper name)
        {
            var p = IF<sodacore.DataPatternSpec_i>()->GetPatternImage(name.GetStr());
            // name must not be null, because GetStr is called on it directly.
            return p == null ? null : new DataPatternImageWrapper(p);
        }
    }

    /// <summary>データパターンの見本の表 (行, セルのスタイル) です。</summary>
    public class DataPatternImageWrapper : SodaIFWrapper
    {
        internal unsafe DataPatternImageWrapper(sodacore.PatternImage_i* pIF)
            : base(pIF)
        {
        }

        public unsafe CoreStringWrapper GetTitle() => CoreStringWrapper.FromString(IF<sodacore.PatternImage_i>()->GetTitle());

        public unsafe int GetRowCount() => IF<sodacore.PatternImage_i>()->GetRowCount();

        public unsafe int GetColCount() => IF<sodacore.PatternImage_i>()->GetColCount();

        public unsafe RowWrapper GetRowAt(int index)
        {
            var p = IF<sodacore.PatternImage_i>()->GetRowAt(index);
            // A null native row comes back as null, not as a wrapper around a null pointer.
            return p == null ? null : new RowWrapper(p);
        }

        /// <summary>セルのスタイル。なければ null。</summary>
        public unsafe PropertySetWrapper GetCellStyleInfo(int row, int col)
        {
            var p = IF<sodacore.PatternImage_i>()->GetCellStyleInfo(row, col);
            // row and col are passed to the engine unchecked; a null result means that cell has no
            // style.
            return p == null ? null : new PropertySetWrapper(p);
        }
    }

    public partial class PropertySetWrapper
    {
        /// <summary>キーの値。なければ null。</summary>
        public unsafe PropertyValueWrapper GetForKey(CoreStringWrapper key)
        {
            // key must not be null, because GetStr is called on it directly.
            var p = IF<sodacore.PropertySet_i>()->GetForKey(key.GetStr());
            return p == null ? null : new PropertyValueWrapper(p);
        }
    }

    /// <summary>プロパティの値 1 つです。</summary>
    public class PropertyValueWrapper : SodaIFWrapper
    {
        /// <summary>
        /// Built over the native message-parameter interface; GetString returns its text as a
        /// CoreStringWrapper.
        /// </summary>
        internal unsafe PropertyValueWrapper(sodacore.MsgParam_i* pIF)
            : base(pIF)
        {
        }

        public unsafe CoreStringWrapper GetString() => CoreStringWrapper.FromString(IF<sodacore.MsgParam_i>()->GetString());
    }

    /// <summary>テンプレートウィザード (ページの進む・戻る, 完了) です。</summary>
    public class TemplateWizardCtrlWrapper : SodaIFWrapper
    {
        internal unsafe TemplateWizardCtrlWrapper(sodacore.TemplateWizardCtrl_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// The pointer is re-fetched through IF on each call, so navigation on a disposed
        /// controller throws.
        /// </summary>
        private unsafe sodacore.TemplateWizardCtrl_i* Ctrl => IF<sodacore.TemplateWizardCtrl_i>();

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool CanNext() => Ctrl->CanNext();

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool CanPrev() => Ctrl->CanPrev();

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool CanComplete() => Ctrl->CanComplete();

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool MoveToNextPage() => Ctrl->MoveToNextPage();

        /// <summary>前のページに戻ります (ネイティブ API の綴りのまま)。</summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ModeToPrevPage() => Ctrl->MoveToPrevPage();

        public unsafe CoreStringImmutableListWrapper GetStepTitleList()
        {
            return new CoreStringImmutableListWrapper(Ctrl->GetStepTitleList());
        }

        /// <summary>今のページ。種類に合った Wzp*Wrapper で返します。</summary>
        public unsafe WizardStepPageWrapper GetCurrentPage()
        {
            var p = Ctrl->GetCurrentPage();
            // The step ID chooses the concrete wrapper, and the same native pointer is cast to
            // that page's interface. For example, an ID equal to StepPageIDs.FileSelect returns a
            // WzpFileSelectWrapper, which the caller can downcast to reach RegisterFiles.
            switch ((StepPageIDs)p->GetStepPageId())
            {
            case StepPageIDs.DataPatternSelect:
                return new WzpDataPatternSelectWrapper((sodacore.WzpDataPatternSelect_i*)p);
            case StepPageIDs.FileSelect:
                return new WzpFileSelectWrapper((sodacore.WzpFileSelect_i*)p);
            case StepPageIDs.ColumnSelect:
                return new WzpColumnSelectWrapper((sodacore.WzpColumnSelect_i*)p);
            case StepPageIDs.TimeUnitSelect:
                return new WzpTimeUnitSelectWrapper((sodacore.WzpTimeUnitSelect_i*)p);
            case StepPageIDs.InputValue:
                return new WzpInputValueWrapper((sodacore.WzpInputValue_i*)p);
            case StepPageIDs.DataPreview:
                return new WzpDataPreviewWrapper((sodacore.WzpDataPreview_i*)p);
            case StepPageIDs.DataJoin:
                return new WzpDataJoinWrapper((sodacore.WzpDataJoin_i*)p);
            default:
                // An ID not listed above still returns a working base page with the common
                // members, instead of an error.
                return new WizardStepPageWrapper(p);
            }
        }

        /// <summary>確定した入力ファイル。</summary>
        public unsafe List<ProcessInputFileWrapper> GetCommittedInputList()
        {
            var rc = new List<ProcessInputFileWrapper>();
            // Items are wrapped in the engine's index order; each wrapper owns its own
            // committed-input pointer.
            int cnt = Ctrl->GetCommittedInputCount();
            for (int i = 0; i < cnt; i++)
            {
                rc.Add(new ProcessInputFileWrapper(Ctrl->GetCommittedInputAt(i)));
            }
            return rc;
        }

        /// <summary>データセット (datasetPath) と処理コンテンツ (contentPath) を書き出します。</summary>
        public unsafe AsyncApiTaskWrapper WizardCompleteAsync(PathStringWrapper contentPath, PathStringWrapper datasetPath)
        {
            sodacore.AsyncApiTask_i* p;
            // The engine writes the task pointer into p. SodaError.Check runs before p is wrapped,
            // so a failure code throws and no wrapper is built over an unset pointer. Neither path
            // may be null, because GetStr is called on both directly.
            SodaError.Check(Ctrl->WizardCompleteAsync(contentPath.GetStr(), datasetPath.GetStr(), &p));
            return new AsyncApiTaskWrapper(p);
        }
    }
}
