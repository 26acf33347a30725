/*
 * Wraps the core calls used when reading data files for a dataset. These cover a raw preview
 * dictionary for a path, an input file wrapper per path, a content builder, registering the chosen
 * files with that builder, and a check whether the files will be joined vertically.
 * RegisterFileList needs a builder from CreateContentBuilder and wrappers such as those from
 * CrateCoreFileFormat, all tied to the same manager. Error handling differs between methods:
 * GetFileDictionary returns false, CreateContentBuilder returns null, and RegisterFileList logs
 * and rethrows.
 */
using SodaCoreWrapper;
using SodaGui.Utility;
using System;
using System.Collections.Generic;

namespace SodaGui.Models.Overlay.Dataset.Custom
{
    /// <summary>
    /// 分析モードのファイル読み込みのモデル
    /// </summary>
    public class CustomReadFileModel
    {
        /// <summary>
        /// ファイルを読み込み辞書を構成して返す
        /// </summary>
        /// <param name="path"></param>
        /// <param name="rawdic"></param>
        /// <returns></returns>
        public bool GetFileDictionary(string path, out Dictionary<string, string[]> rawdic)
        {
            const int CONVERT_NUM = 20;

            bool result = true;
            var targetRawDic = new Dictionary<string, string[]>();

            // SodaCoreWrapperを通じて、ファイルを読み込み辞書化
            try
            {
                targetRawDic = SodaCoreWrapperUtility.ReadRawDataDictionary(path, CONVERT_NUM);
            }
            catch
            {
                result = false;
            }

            // On failure the out dictionary is still assigned, as an empty dictionary, and false
            // is returned.
            rawdic = targetRawDic;
            return result;
        }

        /// <summary>
        /// データセットのファイルの扱いタイプを取得
        /// </summary>
        public ProcessInputFileWrapper CrateCoreFileFormat(CustomModeManagerWrapper wrapper, string path)
        {
            ProcessInputFileWrapper targetFile = null;

            // A null manager gives null instead of an exception. Errors from Initialize are not
            // caught here.
            if (wrapper != null)
            {
                var inputFile = wrapper.CreateInputFile();

                inputFile.Initialize(PathStringWrapper.FromString(path));
                targetFile = inputFile;
            }

            return targetFile;
        }

        /// <summary>
        /// コンテントビルダを生成
        /// </summary>
        /// <returns></returns>
        public ProcessContentBuilderWrapper CreateContentBuilder(CustomModeManagerWrapper manager)
        {
            ProcessContentBuilderWrapper builderWrapper = null;

            try
            {
                builderWrapper = manager.CreateContentBuilder();
            }

            catch (Exception ex)
            {
                // A failure is logged and null is returned, so callers must check the result
                // before passing it to RegisterFileList.
                Logger.Error(string.Format("[Error] RegisterFileList Error='{0}'", ex.Message));
            }

            return builderWrapper;
        }

        /// <summary>
        /// ビルダにファイルリストを登録する
        /// </summary>
        /// <param name="fileList"></param>
        /// <param name="manager"></param>
        /// <param name="builderWrapper"></param>
        /// <returns></returns>
        public bool RegisterFileList(CustomModeManagerWrapper manager, ProcessContentBuilderWrapper builderWrapper, List<ProcessInputFileWrapper> fileList)
        {
            bool result = true;

            try
            {
                // ファイルリスト作成
                var inputList = manager.CreateInputFileList(fileList);

                // ビルダにファイルリストを登録
                builderWrapper.PushCustomModeInputStep(inputList);

                // 学習データの列情報をログに設定する
                List<ColumnListWrapper> colList = new List<ColumnListWrapper>();
                // Column lists are gathered in fileList order only after the input step has been
                // pushed. A failure while logging therefore still reaches the catch below.
                fileList.ForEach(file => colList.Add(file.GetColumnList()));
                LogSendManager.SetDatasetStaticLog(colList, 10);
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("[Error] RegisterFileList Error='{0}'", ex.Message));
                // Unlike the other methods here, errors are logged and then rethrown. As a result,
                // result is only ever returned as true.
                throw ex;
            }

            return result;
        }

        /// <summary>
        /// ファイルが垂直結合できるか確認する
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="processInputList"></param>
        /// <returns></returns>
        public bool IsVerticalJoin(CustomModeManagerWrapper manager, List<ProcessInputFileWrapper> processInputList)
        {
            bool targetState = false;

            // A null list answers false without asking the manager.
            if (processInputList != null)
            {
                targetState = manager.WillVerticalJoin(processInputList);
            }

            return targetState;
        }
    }
}
