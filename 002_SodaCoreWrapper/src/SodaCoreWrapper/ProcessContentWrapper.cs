/*
 * Wraps a native process content, the recipe that turns input files into a data set. Simple
 * getters forward to the native object. Column lists are copied into managed
 * ProcessColumnListWrapper objects that pair names with types by position. Display steps are read
 * from four text slots per step, and relations from left and right key lists. ProcessAsync applies
 * the recipe to other files and returns a task.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace SodaCoreWrapper
{
    /// <summary>処理コンテンツ (入力ファイルからデータセットを作る手順) です。</summary>
    public class ProcessContentWrapper : SodaIFWrapper
    {
        internal unsafe ProcessContentWrapper(sodacore.ProcessContent_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Fetches the interface pointer anew on each use.
        /// </summary>
        private unsafe sodacore.ProcessContent_i* Content => IF<sodacore.ProcessContent_i>();

        public unsafe ProcessContentBuildModeIDs GetBuildMode() => (ProcessContentBuildModeIDs)Content->GetBuildMode();

        /// <summary>
        /// Each call wraps the returned string in a new CoreStringWrapper.
        /// </summary>
        public unsafe CoreStringWrapper GetTemplateID() => CoreStringWrapper.FromString(Content->GetTemplateID());

        public unsafe CoreStringWrapper GetDataPatternName() => CoreStringWrapper.FromString(Content->GetDataPatternName());

        /// <summary>作れるモデルの種類。決まっていなければ null。</summary>
        public unsafe LearnModelType? GetModelType()
        {
            int t = Content->GetModelType();
            // 0 means no model type. For example, 0 gives null and 2 gives (LearnModelType)2.
            return t == 0 ? (LearnModelType?)null : (LearnModelType)t;
        }

        public unsafe int GetMainFileIndex() => Content->GetMainFileIndex();

        public unsafe int GetInputFileCount() => Content->GetInputFileCount();

        /// <summary>
        /// Names and types come from two calls for the same index, and the list wrapper pairs them
        /// by position.
        /// </summary>
        public unsafe ProcessColumnListWrapper GetInputFileColumns(int index) => new ProcessColumnListWrapper(Content->GetInputFileColumns(index), Content->GetInputFileColumnTypes(index));

        /// <summary>予測のときの入力ファイルの列 (目的変数を除く)。</summary>
        public unsafe ProcessColumnListWrapper GetInputFileColumnsForPrediction(LearningModelWrapper model, int index)
        {
            var target = Content->GetTargetColumn();
            var names = Content->GetInputFileColumns(index);
            var types = Content->GetInputFileColumnTypes(index);
            // Removes every column whose name equals the target exactly. For example, names [id,
            // price, label] with target label keep indexes [0, 1]. Types are filtered by the same
            // indexes, so each name keeps its own type.
            var kept = Enumerable.Range(0, names.Count).Where(i => names[i] != target).ToList();
            return new ProcessColumnListWrapper(kept.Select(i => names[i]).ToList(), kept.Select(i => types[i]).ToList());
        }

        public unsafe ProcessColumnListWrapper GetOutputFileColumns() => new ProcessColumnListWrapper(Content->GetOutputFileColumns(), Content->GetOutputFileColumnTypes());

        public unsafe int GetInputRelationCount() => Content->GetInputRelationCount();

        public unsafe ProcessInputRelationWrapper GetInputRelation(int index)
        {
            // true fetches the left keys and false the right ones, matching the constructor's
            // argument order.
            return new ProcessInputRelationWrapper(Content->GetRelationKeys(index, true), Content->GetRelationKeys(index, false));
        }

        /// <summary>目的変数の列名。なければ null。</summary>
        public unsafe CoreStringWrapper GetTargetColumn()
        {
            var s = Content->GetTargetColumn();
            // Both null and empty become null, so callers only need to test for null.
            return string.IsNullOrEmpty(s) ? null : CoreStringWrapper.FromString(s);
        }

        /// <summary>時系列の日時の列名。なければ null。</summary>
        public unsafe CoreStringWrapper GetTimelineDateColumn()
        {
            var s = Content->GetTimelineDateColumn();
            return string.IsNullOrEmpty(s) ? null : CoreStringWrapper.FromString(s);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool CanPredictionTarget(CoreStringWrapper columnName) => Content->CanPredictionTarget(columnName.GetStr());

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool DidConvertInputFile() => Content->DidConvertInputFile();

        /// <summary>目的変数と説明変数の列がこのコンテンツの出力にあるか。ない列を invalidColumns に返します。</summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsValidModelSetting(CoreStringWrapper target, ColumnListWrapper dependents, out ColumnListWrapper invalidColumns)
        {
            sodacore.ColumnList_i* p;
            // dependents may be null and is then passed as a null pointer. target must not be
            // null.
            bool rc = Content->IsValidModelSetting(target.GetStr(), dependents == null ? null : (sodacore.ColumnList_i*)dependents.m_pIF, &p);
            // The pointer the engine wrote is wrapped whatever rc is, so invalidColumns is set on
            // both outcomes.
            invalidColumns = new ColumnListWrapper(p);
            return rc;
        }

        public unsafe int GetDisplayStepCount() => Content->GetDisplayStepCount();

        public unsafe ProcessDisplayStepWrapper GetDisplayStep(PathStringWrapper culture, int index)
        {
            // Slots 0 to 3 hold the name, description, targets and parameters, in the same order
            // the constructor takes them.
            return new ProcessDisplayStepWrapper(Content->GetDisplayStepText(index, 0), Content->GetDisplayStepText(index, 1),
                Content->GetDisplayStepText(index, 2), Content->GetDisplayStepText(index, 3));
        }

        /// <summary>段のパラメーター (JSON)。</summary>
        public unsafe string GetDisplayStepParamsJson(int index)
        {
            // Uses only slots 0, 2 and 3. For example, the name a"b is written as a\"b and the
            // params C:\x as C:\\x.
            return "{\"name\":\"" + Escape(Content->GetDisplayStepText(index, 0)) + "\",\"targets\":\"" + Escape(Content->GetDisplayStepText(index, 2))
                + "\",\"params\":\"" + Escape(Content->GetDisplayStepText(index, 3)) + "\"}";
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped, so the backslash added in front of
        /// each quote is not doubled again. Null becomes an empty string.
        /// </summary>
        private static string Escape(string s) => (s ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"");

        /// <summary>そのファイルが入力ファイルのどれに合うか。合わなければ -1。</summary>
        public unsafe int FindMatchedFileIndex(PathStringWrapper path) => Content->FindMatchedFileIndex(path.GetStr(), false, null);

        /// <summary>予測のファイル (目的変数がなくてよい) が入力ファイルのどれに合うか。合わなければ -1。</summary>
        public unsafe int FindMatchedFileIndexForPrediction(LearningModelWrapper model, PathStringWrapper path) =>
            Content->FindMatchedFileIndex(path.GetStr(), true, model == null ? null : (sodacore.LearningModel_i*)model.m_pIF);

        /// <summary>別の入力ファイルにこの手順を施し、outputPath に書き出します。flags は PluginRunFlagIDs (予測では目的変数の列がなくてよい)。</summary>
        public unsafe AsyncApiTaskWrapper ProcessAsync(PathStringListWrapper inputPaths, PathStringWrapper outputPath, uint flags)
        {
            sodacore.AsyncApiTask_i* p;
            // inputPaths and outputPath must not be null. Check throws on a negative result before
            // p is wrapped, so a task wrapper exists only on success.
            SodaError.Check(Content->ProcessAsync(inputPaths.ToStringList(), outputPath.GetStr(), flags, &p));
            return new AsyncApiTaskWrapper(p);
        }
    }

    /// <summary>処理コンテンツの表示用の段 (名前, 説明, 対象, パラメーター) です。</summary>
    public class ProcessDisplayStepWrapper
    {
        private readonly string name_;
        private readonly string desc_;
        private readonly string targets_;
        private readonly string params_;

        /// <summary>
        /// Holds plain strings, and each getter builds a new CoreStringWrapper from them on every
        /// call.
        /// </summary>
        internal ProcessDisplayStepWrapper(string name, string desc, string targets, string parameters)
        {
            name_ = name;
            desc_ = desc;
            targets_ = targets;
            params_ = parameters;
        }

        public CoreStringWrapper GetName() => CoreStringWrapper.FromString(name_);

        public CoreStringWrapper GetDescription() => CoreStringWrapper.FromString(desc_);

        public CoreStringWrapper GetTargets() => CoreStringWrapper.FromString(targets_);

        public CoreStringWrapper GetParams() => CoreStringWrapper.FromString(params_);
    }

    /// <summary>処理コンテンツの入出力ファイルの列のリストです。</summary>
    public class ProcessColumnListWrapper
    {
        private readonly List<string> names_;
        private readonly List<int> types_;

        /// <summary>
        /// The lists are stored by reference. types may be null.
        /// </summary>
        internal ProcessColumnListWrapper(List<string> names, List<int> types)
        {
            names_ = names;
            types_ = types;
        }

        public int GetColumnCount() => names_.Count;

        public ProcessColumnWrapper GetColumn(int index)
        {
            // With no type list, every column reports None. Otherwise types_ must be at least as
            // long as names_.
            return new ProcessColumnWrapper(names_[index], types_ == null ? ColumnWrapper.ColumnTypeID.None : (ColumnWrapper.ColumnTypeID)types_[index]);
        }
    }

    /// <summary>処理コンテンツの列 1 つ (名前と型) です。</summary>
    public class ProcessColumnWrapper
    {
        private readonly string name_;
        private readonly ColumnWrapper.ColumnTypeID type_;

        internal ProcessColumnWrapper(string name, ColumnWrapper.ColumnTypeID type)
        {
            name_ = name;
            type_ = type;
        }

        public CoreStringWrapper GetName() => CoreStringWrapper.FromString(name_);

        /// <summary>列の型 (ネイティブ API の名前のまま)。</summary>
        public new ColumnWrapper.ColumnTypeID GetType() => type_;
    }

    /// <summary>入力ファイル間の結合の関係 (左右のキー) です。</summary>
    public class ProcessInputRelationWrapper
    {
        private readonly List<string> left_;
        private readonly List<string> right_;

        internal ProcessInputRelationWrapper(List<string> left, List<string> right)
        {
            left_ = left;
            right_ = right;
        }

        /// <summary>
        /// ToList copies the stored keys on each call before Native.New builds the native list.
        /// </summary>
        public unsafe CoreStringImmutableListWrapper GetLeftKeys() => new CoreStringImmutableListWrapper(sodacore.Native.New<sodacore.CoreStringImmutableList_i>(left_.ToList()));

        public unsafe CoreStringImmutableListWrapper GetRightKeys() => new CoreStringImmutableListWrapper(sodacore.Native.New<sodacore.CoreStringImmutableList_i>(right_.ToList()));
    }
}
