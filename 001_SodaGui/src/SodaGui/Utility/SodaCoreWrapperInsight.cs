/*
 * Wraps the core library's data analyzer project for the data insight screens. The constructor
 * makes one class factory and one project object from it, and every later call goes through that
 * same project. A file path is first packed into a path string object made by the factory, then
 * handed to the project, either to read a data file's column list or to save a column selection as
 * TSV. Core exceptions are logged with their error code and rethrown, and each timeline context
 * handed out shares the same project.
 */
using System;
using SodaCoreWrapper;

namespace SodaGui.Utility
{
    /// <summary>
    /// データインサイト用の SodaCoreWrapper ユーティリティ(列情報の取得と保存、時系列情報)
    /// </summary>
    public class SodaCoreWrapperInsight
    {
        #region Constructor
        public SodaCoreWrapperInsight()
        {
            ClassFactory = new SodaClassFactoryWrapper();
            // The project is built once here and kept for the object's lifetime, so column reads,
            // column saves and timeline contexts all act on this single instance.
            DataAnalyzerProject = (DataAnalyzerProjectWrapper)ClassFactory.CreateObject(typeof(DataAnalyzerProjectWrapper));
        }
        #endregion

        #region Properties
        public SodaClassFactoryWrapper ClassFactory { get; private set; }

        public DataAnalyzerProjectWrapper DataAnalyzerProject { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// データファイルの列情報を取得する
        /// </summary>
        /// <param name="dataPath">データファイルのパス</param>
        /// <returns>列情報</returns>
        public ColumnListWrapper GetColumnListFromDataFile(string dataPath)
        {
            try
            {
                PathStringWrapper dataPathWrapper = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                dataPathWrapper.SetStr(dataPath);

                return DataAnalyzerProject.GetColumnListFromDataFile(dataPathWrapper);
            }
            catch (SodaCoreException ex)
            {
                Logger.Error($"[Error] {nameof(GetColumnListFromDataFile)} ErrorCode = {ex.ErrorCode}");
                // Rethrown after logging, so callers still see the core failure and get no return
                // value.
                throw;
            }
        }

        /// <summary>
        /// 列の選択情報を保存する
        /// </summary>
        /// <param name="saveTo">保存先</param>
        /// <param name="orgList">元の列情報</param>
        /// <param name="selected">選択した列</param>
        /// <returns>成否</returns>
        public bool SaveColumnInfo(string saveTo, ColumnListWrapper orgList, ColumnListWrapper selected)
        {
            try
            {
                PathStringWrapper psw = (PathStringWrapper)ClassFactory.CreateObject(typeof(PathStringWrapper));
                psw.SetStr(saveTo);

                DataAnalyzerProject.SaveColumnSelectionInfo(psw, OutputFileFormat.TSV, orgList, selected);
                // Reached only when the save did not throw; a failure leaves through the rethrow
                // below instead of returning false.
                return true;
            }
            catch (SodaCoreException ex)
            {
                Logger.Error($"[Error] {nameof(SaveColumnInfo)} ErrorCode = {ex.ErrorCode}");
                throw;
            }
        }

        /// <summary>
        /// 時系列情報のコンテキストを作成する
        /// </summary>
        public TimelineInfoCtx CreateTimelineInfoCtx()
        {
            // Each call makes a fresh context bound to this project; its Initialize has to run
            // before its other methods use the analysis context.
            return new TimelineInfoCtx(DataAnalyzerProject);
        }
        #endregion
    }
}
