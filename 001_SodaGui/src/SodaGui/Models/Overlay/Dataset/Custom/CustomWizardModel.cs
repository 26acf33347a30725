/*
 * Sets up the core objects for the analysis wizard. These are a custom mode manager created
 * through a class factory and project, a content builder copied from an existing DataSet, input
 * file wrappers, and new DataSet objects. CreateCustomModeManager comes first, since
 * LoadCopyContentBuilder and CrateCoreFileFormat need its manager. Failures in the two builder and
 * manager methods are logged and yield null.
 */
using SodaCoreWrapper;
using SodaGui.Properties;
using SodaGui.ViewModels.Overlay.Dataset.Custom;
using System;
using System.Collections.Generic;
using SodaGui.Utility;

namespace SodaGui.Models.Overlay.Dataset.Custom
{
    /// <summary>
    /// 分析ウィザードのModelクラス
    /// </summary>
    public class CustomWizardModel
    {
        /// <summary>
        /// 分析モードのマネージャを生成
        /// </summary>
        /// <returns></returns>
        public CustomModeManagerWrapper CreateCustomModeManager(string culture)
        {
            CustomModeManagerWrapper manager = null;

            try
            {
                var fact = new SodaClassFactoryWrapper();
                // The factory returns an object that is cast to DataAnalyzerProjectWrapper. The
                // manager is taken from that project and given the culture string wrapped as a
                // PathStringWrapper.
                var proj = (DataAnalyzerProjectWrapper)fact.CreateObject(typeof(DataAnalyzerProjectWrapper));
                manager = proj.CreateCustomModeManager();
                manager.SetCulture(PathStringWrapper.FromString(culture));
            }

            catch (Exception ex)
            {
                // If SetCulture throws, the manager created just before it is still returned, not
                // null.
                Logger.Error(string.Format("[Error] CreateCustomModeManager Error='{0}'", ex.Message));
            }

            return manager;
        }

        /// <summary>
        /// コピーモードで所定のコンテントビルダーを作成
        /// </summary>
        /// <param name="srcDt"></param>
        public ProcessContentBuilderWrapper LoadCopyContentBuilder(CustomModeManagerWrapper customManager, DataSet srcDt)
        {
            ProcessContentBuilderWrapper builder = null;

            try
            {

                // 引き継ぎ対象の物理データPath一覧を作成
                var pathList = PathStringListWrapper.FromStringList(srcDt.RelationDatasetSourcePathList);

                // ファイル準備
                builder = customManager.CreateContentBuilderForCopy(pathList, srcDt.ProcessContentWrap);

                // 学習データのログも更新
                try
                {
                    // The dataset log is refreshed by opening each source path again as an input
                    // file. Any error in this block is swallowed, so it cannot stop the builder
                    // from being returned.
                    List<ColumnListWrapper> colList = new List<ColumnListWrapper>();
                    foreach (var @file in srcDt.RelationDatasetSourcePathList)
                    {
                        ProcessInputFileWrapper targetFile = CrateCoreFileFormat(customManager, @file);
                        // CrateCoreFileFormat returns null only when the manager is null.
                        if (targetFile != null)
                        {
                            colList.Add(targetFile.GetColumnList());
                        }
                    }
                    LogSendManager.SetDatasetStaticLog(colList, 10);
                }
                catch
                {
                    // なにもしない
                }
            }

            catch (Exception ex)
            {
                // Errors while building the copy are logged and give a null builder.
                Logger.Error(string.Format("[Error] CreateCustomModeManager Error='{0}'", ex.Message));
            }

            return builder;
        }

        /// <summary>
        /// データセットのファイルの扱いタイプを取得
        /// </summary>
        public ProcessInputFileWrapper CrateCoreFileFormat(CustomModeManagerWrapper wrapper, string path)
        {
            ProcessInputFileWrapper targetFile = null;

            if (wrapper != null)
            {
                var inputFile = wrapper.CreateInputFile();

                inputFile.Initialize(PathStringWrapper.FromString(path));
                targetFile = inputFile;
            }

            return targetFile;
        }

        /// <summary>
        /// データセットクラスを生成して返す
        /// </summary>
        /// <param name="pj"></param>
        /// <returns></returns>
        public DataSet CreateDataset(Project pj)
        {
            var newDataset = new DataSet();
            // A new DataSet is created against the given project with both string arguments empty.
            newDataset.Create(pj, string.Empty, string.Empty);
            return newDataset;
        }
    }
}
