/*
 * Wraps the custom-mode native interfaces: the manager creates input files, input file lists,
 * content builders and plugin info managers, and can reapply an existing processing content to
 * other files. Each wrapper keeps its native interface through SodaIFWrapper and reaches it with
 * IF<T>(). When one native call takes another object, the wrapper passes that object's m_pIF cast
 * to the matching interface pointer. A builder is filled step by step: first an input step from an
 * input file list, then plugin steps from parameter settings or horizontal join steps from join
 * settings, with PopStep removing the last one. BuildAsync or ApplyAnotherFileAsync then returns
 * an AsyncApiTaskWrapper for the background write.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SodaCoreWrapper
{
    /// <summary>カスタムモードの管理 (入力ファイル, コンテンツビルダー, 処理プラグイン) です。</summary>
    public class CustomModeManagerWrapper : SodaIFWrapper
    {
        internal unsafe CustomModeManagerWrapper(sodacore.CustomModeManager_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Shorthand for the native manager, used by every member below.
        /// </summary>
        private unsafe sodacore.CustomModeManager_i* Manager => IF<sodacore.CustomModeManager_i>();

        public unsafe void SetCulture(PathStringWrapper culture)
        {
            // The culture's string is handed straight to native code; culture must be non-null
            // because GetStr is called on it.
            Manager->SetCulture(culture.GetStr());
        }

        public unsafe ProcessInputFileWrapper CreateInputFile()
        {
            return new ProcessInputFileWrapper(Manager->CreateInputFile());
        }

        /// <summary>
        /// Turns managed input file wrappers into the native pointer array that list-taking calls
        /// expect, keeping list order; an empty list gives an empty array, and a null list throws
        /// on files.Count.
        /// </summary>
        private static unsafe sodacore.ProcessInputFile_i*[] Pointers(List<ProcessInputFileWrapper> files)
        {
            var rc = new sodacore.ProcessInputFile_i*[files.Count];
            for (int i = 0; i < files.Count; i++)
            {
                rc[i] = (sodacore.ProcessInputFile_i*)files[i].m_pIF;
            }
            return rc;
        }

        public unsafe ProcessInputFileListWrapper CreateInputFileList(List<ProcessInputFileWrapper> files)
        {
            // The native list is built from the pointers of the given wrappers; the returned
            // ProcessInputFileListWrapper is what PushCustomModeInputStep later takes.
            return new ProcessInputFileListWrapper(Manager->CreateInputFileList(Pointers(files)));
        }

        /// <summary>ファイルがどれも同じ列なら縦に繋ぐ (true)。</summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool WillVerticalJoin(List<ProcessInputFileWrapper> files)
        {
            // Shares the pointer conversion with CreateInputFileList, so the same list can be
            // tested here and then made into a file list; the U1 marshalling attribute marks the
            // bool as a one-byte value.
            return Manager->WillVerticalJoin(Pointers(files));
        }

        public unsafe ProcessContentBuilderWrapper CreateContentBuilder()
        {
            return new ProcessContentBuilderWrapper(Manager->CreateContentBuilder());
        }

        /// <summary>処理コンテンツを別の入力ファイルで組み立て直したビルダー。</summary>
        public unsafe ProcessContentBuilderWrapper CreateContentBuilderForCopy(PathStringListWrapper paths, ProcessContentWrapper content)
        {
            sodacore.ProcessContentBuilder_i* p;
            // The native call writes the new builder into p through its address; the status is
            // passed to SodaError.Check before p is wrapped.
            SodaError.Check(Manager->CreateContentBuilderForCopy(paths.ToStringList(), (sodacore.ProcessContent_i*)content.m_pIF, &p));
            return new ProcessContentBuilderWrapper(p);
        }

        public unsafe ProcessPluginInfoMgrWrapper CreatePluginInfoMgr()
        {
            return new ProcessPluginInfoMgrWrapper(Manager->CreatePluginInfoMgr());
        }

        /// <summary>処理コンテンツを別のファイルに施し、データセット (outputPath) と処理コンテンツ (contentPath) を書き出します。flags は PluginRunFlagIDs。</summary>
        public unsafe AsyncApiTaskWrapper ApplyAnotherFileAsync(PathStringListWrapper paths, ProcessContentWrapper content,
            PathStringWrapper contentPath, PathStringWrapper outputPath, int flags)
        {
            sodacore.AsyncApiTask_i* p;
            SodaError.Check(Manager->ApplyAnotherFileAsync(paths.ToStringList(), (sodacore.ProcessContent_i*)content.m_pIF,
                contentPath.GetStr(), outputPath.GetStr(), (uint)flags, &p));
            return new AsyncApiTaskWrapper(p);
        }
    }

    /// <summary>カスタムモードの入力ファイル (形式の判定と変換, 列の型) です。</summary>
    public class ProcessInputFileWrapper : SodaIFWrapper
    {
        /// <summary>
        /// Holds one native input file; Initialize takes the path, and the format, column type and
        /// converted dataset members work on the same native object afterwards.
        /// </summary>
        internal unsafe ProcessInputFileWrapper(sodacore.ProcessInputFile_i* pIF)
            : base(pIF)
        {
        }

        private unsafe sodacore.ProcessInputFile_i* File => IF<sodacore.ProcessInputFile_i>();

        /// <summary>ファイルを読み、形式を判定して変換します。</summary>
        public unsafe void Initialize(PathStringWrapper path)
        {
            // The path is passed as its native string, and the native status goes through
            // SodaError.Check.
            SodaError.Check(File->Initialize(path.GetStr()));
        }

        /// <summary>
        /// Each call creates a new ColumnListWrapper around whatever list the native file returns
        /// at that moment.
        /// </summary>
        public unsafe ColumnListWrapper GetColumnList() => new ColumnListWrapper(File->GetColumnList());

        /// <summary>形式 (0 通常, 1 系列名×日時, 2 日時×系列名)。</summary>
        public unsafe int GetFormat() => File->GetFormat();

        /// <summary>
        /// format uses the same numbering as GetFormat (0, 1 or 2), so a value read from GetFormat
        /// can be passed back unchanged.
        /// </summary>
        public unsafe void SetFormatAndConvert(int format)
        {
            SodaError.Check(File->SetFormatAndConvert(format));
        }

        /// <summary>
        /// columnIndex and columnType are passed through unchecked; range checking, if any, is left
        /// to native code, whose status goes through SodaError.Check.
        /// </summary>
        public unsafe void SetColumnType(int columnIndex, int columnType)
        {
            SodaError.Check(File->SetColumnType(columnIndex, columnType));
        }

        /// <summary>
        /// Returns a fresh wrapper for the native converted dataset on each call, so two calls give
        /// two wrapper objects.
        /// </summary>
        public unsafe ProcessNamedDatasetWrapper GetConvertedDataset() => new ProcessNamedDatasetWrapper(File->GetConvertedDataset());
    }

    /// <summary>入力ファイルのリストです。</summary>
    public class ProcessInputFileListWrapper : SodaIFWrapper
    {
        /// <summary>
        /// Has no members of its own; it only carries the native list from CreateInputFileList to
        /// PushCustomModeInputStep.
        /// </summary>
        internal unsafe ProcessInputFileListWrapper(sodacore.ProcessInputFileList_i* pIF)
            : base(pIF)
        {
        }
    }

    /// <summary>処理中の名前つきデータセットです。</summary>
    public class ProcessNamedDatasetWrapper : SodaIFWrapper
    {
        internal unsafe ProcessNamedDatasetWrapper(sodacore.ProcessNamedDataset_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// The ID here is what CreateLatestStepProcessParamSetting takes as datasetId.
        /// </summary>
        public unsafe int GetDatasetID() => IF<sodacore.ProcessNamedDataset_i>()->GetDatasetID();

        /// <summary>
        /// Name and path are copied out of the native strings into wrapper objects through
        /// FromString.
        /// </summary>
        public unsafe CoreStringWrapper GetName() => CoreStringWrapper.FromString(IF<sodacore.ProcessNamedDataset_i>()->GetName());

        public unsafe PathStringWrapper GetPath() => PathStringWrapper.FromString(IF<sodacore.ProcessNamedDataset_i>()->GetPath());
    }

    /// <summary>処理プラグインの一覧を出します。</summary>
    public class ProcessPluginInfoMgrWrapper : SodaIFWrapper
    {
        internal unsafe ProcessPluginInfoMgrWrapper(sodacore.ProcessPluginInfoMgr_i* pIF)
            : base(pIF)
        {
        }

        public unsafe ProcessPluginInfoListWrapper GetPluginInfoList()
        {
            // Each call wraps the list the native manager returns; the list wrapper below reads
            // its entries one index at a time.
            return new ProcessPluginInfoListWrapper(IF<sodacore.ProcessPluginInfoMgr_i>()->GetPluginInfoList());
        }
    }

    public class ProcessPluginInfoListWrapper : SodaIFWrapper
    {
        internal unsafe ProcessPluginInfoListWrapper(sodacore.ProcessPluginInfoList_i* pIF)
            : base(pIF)
        {
        }

        public unsafe int GetCount() => IF<sodacore.ProcessPluginInfoList_i>()->GetCount();

        /// <summary>
        /// index is passed straight to native code; valid values run from 0 to GetCount() - 1.
        /// </summary>
        public unsafe ProcessPluginInfoWrapper GetAt(int index) => new ProcessPluginInfoWrapper(IF<sodacore.ProcessPluginInfoList_i>()->GetAt(index));

        /// <summary>
        /// Reads the count once, then fetches each index in order, so a list of 3 plugins gives a
        /// List with entries 0, 1, 2; a count of 0 gives an empty list.
        /// </summary>
        public List<ProcessPluginInfoWrapper> ToList()
        {
            var rc = new List<ProcessPluginInfoWrapper>();
            int cnt = GetCount();
            for (int i = 0; i < cnt; i++)
            {
                rc.Add(GetAt(i));
            }
            return rc;
        }
    }

    /// <summary>処理プラグイン 1 つの情報です。</summary>
    public class ProcessPluginInfoWrapper : SodaIFWrapper
    {
        internal unsafe ProcessPluginInfoWrapper(sodacore.ProcessPluginInfo_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Shorthand for the native plugin info, shared by the getters below.
        /// </summary>
        private unsafe sodacore.ProcessPluginInfo_i* Info => IF<sodacore.ProcessPluginInfo_i>();

        public unsafe CoreStringWrapper GetPluginName() => CoreStringWrapper.FromString(Info->GetPluginName());

        public unsafe CoreStringWrapper GetPluginTitle() => CoreStringWrapper.FromString(Info->GetPluginTitle());

        public unsafe CoreStringWrapper GetPluginDesc() => CoreStringWrapper.FromString(Info->GetPluginDesc());

        public unsafe CoreStringWrapper GetCategoryName() => CoreStringWrapper.FromString(Info->GetCategoryName());

        public unsafe CoreStringWrapper GetCategoryTitle() => CoreStringWrapper.FromString(Info->GetCategoryTitle());

        /// <summary>説明書の場所。なければ null。</summary>
        public unsafe CoreStringWrapper GetReferenceURI()
        {
            var s = Info->GetReferenceURI();
            // A null native string becomes null here instead of a wrapper around null, so callers
            // test the result for null.
            return s == null ? null : CoreStringWrapper.FromString(s);
        }
    }

    /// <summary>処理プラグインの設定 (コントロールの木) です。</summary>
    public class ProcessParamSettingWrapper : SodaIFWrapper
    {
        internal unsafe ProcessParamSettingWrapper(sodacore.ProcessParamSetting_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>設定のコントロールの根。</summary>
        public unsafe ProcessControlWrapper GetControl(bool readOnly)
        {
            // The native root control is cast to a control list and wrapped as
            // ProcessControlListWrapper, returned under its base type; readOnly is stored on the
            // wrapper through IsReadOnly and is not passed to native code.
            return new ProcessControlListWrapper((sodacore.PluginControlList_i*)IF<sodacore.ProcessParamSetting_i>()->GetControl()) { IsReadOnly = readOnly };
        }

        /// <summary>設定が変わったときに呼ばれる関数を登録します。</summary>
        public unsafe void SetChangedCallback(Action<object> callback)
        {
            // The lambda captures both callback and this, so the callback receives this settings
            // wrapper as its argument whenever native code reports a change.
            IF<sodacore.ProcessParamSetting_i>()->SetChangedCallback(() => callback(this));
        }
    }

    /// <summary>処理コンテンツを段ごとに組み立てます (0 段目は入力ファイル)。</summary>
    public class ProcessContentBuilderWrapper : SodaIFWrapper
    {
        internal unsafe ProcessContentBuilderWrapper(sodacore.ProcessContentBuilder_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Shorthand for the native builder, used by every member below.
        /// </summary>
        private unsafe sodacore.ProcessContentBuilder_i* Builder => IF<sodacore.ProcessContentBuilder_i>();

        public unsafe void PushCustomModeInputStep(ProcessInputFileListWrapper files)
        {
            // Pushes step 0, the input step built from the file list; the native status goes
            // through SodaError.Check.
            SodaError.Check(Builder->PushCustomModeInputStep((sodacore.ProcessInputFileList_i*)files.m_pIF));
        }

        /// <summary>
        /// Step 0 is the input step, so the count includes it.
        /// </summary>
        public unsafe int GetStepCount() => Builder->GetStepCount();

        /// <summary>
        /// Shared by the two public preview getters: active selects the datasets left after the
        /// step (true) or the ones the step uses (false). It reads the count once, then wraps each
        /// entry in index order, so 2 datasets give a list of 2 new wrappers, and a count of 0
        /// gives an empty list.
        /// </summary>
        private unsafe List<ProcessNamedDatasetWrapper> Datasets(int step, bool active)
        {
            var rc = new List<ProcessNamedDatasetWrapper>();
            int cnt = Builder->GetStepDatasetCount(step, active);
            for (int i = 0; i < cnt; i++)
            {
                rc.Add(new ProcessNamedDatasetWrapper(Builder->GetStepDatasetAt(step, active, i)));
            }
            return rc;
        }

        /// <summary>その段の後に残るデータセット。</summary>
        public List<ProcessNamedDatasetWrapper> GetStepActivePreviewDatasets(int step) => Datasets(step, true);

        /// <summary>その段が使うデータセット。</summary>
        public List<ProcessNamedDatasetWrapper> GetStepInputPreviewDatasets(int step) => Datasets(step, false);

        /// <summary>
        /// Returns the native plugin name of that step as a CoreStringWrapper.
        /// </summary>
        public unsafe CoreStringWrapper GetStepPluginName(int step) => CoreStringWrapper.FromString(Builder->GetStepPluginName(step));

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsHorizontalJoinPlugin(CoreStringWrapper pluginName) => Builder->IsHorizontalJoinPlugin(pluginName.GetStr());

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsHorizontalJoinStep(int step) => Builder->IsHorizontalJoinStep(step);

        /// <summary>
        /// pluginName and columns must be non-null because GetStr and ToStringList are called on
        /// them; datasetId comes from ProcessNamedDatasetWrapper.GetDatasetID.
        /// </summary>
        public unsafe ProcessParamSettingWrapper CreateLatestStepProcessParamSetting(CoreStringWrapper pluginName, int datasetId, CoreStringListWrapper columns)
        {
            sodacore.ProcessParamSetting_i* p;
            // The new setting is written through &p and wrapped after SodaError.Check; that
            // setting is what PushPluginStepWithSetting later takes.
            SodaError.Check(Builder->CreateLatestStepProcessParamSetting(pluginName.GetStr(), datasetId, columns.ToStringList(), &p));
            return new ProcessParamSettingWrapper(p);
        }

        /// <summary>
        /// Wraps the stored setting of an existing step, as opposed to the new setting made for the
        /// latest step above.
        /// </summary>
        public unsafe ProcessParamSettingWrapper GetStepParamSetting(int step) => new ProcessParamSettingWrapper(Builder->GetStepParamSetting(step));

        public unsafe void PushPluginStepWithSetting(ProcessParamSettingWrapper setting)
        {
            // Appends a plugin step from a setting made by CreateLatestStepProcessParamSetting or
            // read with GetStepParamSetting.
            SodaError.Check(Builder->PushPluginStepWithSetting((sodacore.ProcessParamSetting_i*)setting.m_pIF));
        }

        public unsafe ProcessHorizontalJoinSettingWrapper CreateLatestStepHorizontalJoinSetting()
        {
            // Horizontal joins use their own setting type and push method, separate from plugin
            // settings.
            return new ProcessHorizontalJoinSettingWrapper(Builder->CreateLatestStepHorizontalJoinSetting());
        }

        public unsafe ProcessHorizontalJoinSettingWrapper GetStepHorizontalJoinSetting(int step)
        {
            return new ProcessHorizontalJoinSettingWrapper(Builder->GetStepHorizontalJoinSetting(step));
        }

        public unsafe void PushHorizontalJoinStepWithSetting(ProcessHorizontalJoinSettingWrapper setting)
        {
            // Appends a horizontal join step from its setting; the native status goes through
            // SodaError.Check.
            SodaError.Check(Builder->PushHorizontalJoinStepWithSetting((sodacore.ProcessHorizontalJoinSetting_i*)setting.m_pIF));
        }

        /// <summary>最後の処理の段を除きます。</summary>
        public unsafe void PopStep()
        {
            // Removes the last pushed step; the native status is checked like the other builder
            // calls.
            SodaError.Check(Builder->PopStep());
        }

        /// <summary>データセット (outputPath) と処理コンテンツ (contentPath) を書き出します。</summary>
        public unsafe AsyncApiTaskWrapper BuildAsync(PathStringWrapper contentPath, PathStringWrapper outputPath, uint flags)
        {
            sodacore.AsyncApiTask_i* p;
            // Both paths go to native code as their strings; the running write is returned as an
            // AsyncApiTaskWrapper.
            SodaError.Check(Builder->BuildAsync(contentPath.GetStr(), outputPath.GetStr(), &p));
            return new AsyncApiTaskWrapper(p);
        }
    }
}
