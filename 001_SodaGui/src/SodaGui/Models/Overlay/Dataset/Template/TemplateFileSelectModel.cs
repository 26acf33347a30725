/*
 * Serves the template file selection screen. It maps the core's data pattern id to a single or
 * double file choice and registers the dataset's source files with the core file-selection
 * wrapper. Both methods log core exceptions; they then return Single or false instead of throwing.
 */
using System;
using System.Windows;
using System.Linq;

using SodaGui.Utility;
using SodaCoreWrapper;

namespace SodaGui.Models.Overlay.Dataset.Template
{
    /// <summary>
    /// Dataset作成_Templateファイル選択画面（TemplateFileSelectViewModel）の処理
    /// </summary>
	public class TemplateFileSelectModel
	{
		public TemplateFileSelectModel()
		{
        }

        /// <summary>
        /// 単一・複数の選択パターンの取得
        /// </summary>
        public FileSelectCount GetPatternId(WzpFileSelectWrapper fileSelectWrap)
        {
            // Single is returned for DataPatternIDs.Single, for any other unlisted id, and when
            // the core call fails.
            FileSelectCount count = FileSelectCount.Single;
            try
            {
                var patterncount = fileSelectWrap.GetDataPatternId();
                switch (patterncount)
                {
                    case DataPatternIDs.Single:
                        count = FileSelectCount.Single;
                        break;
                    case DataPatternIDs.Double:
                        count = FileSelectCount.Double;
                        break;
                    default:
                        count = FileSelectCount.Single;
                        break;
                };
            }
            catch (Exception e)
            {
                var errMsg = e.Message ?? string.Empty;
                Logger.Error($"[Error] GetPatternId ErrorMessage = '{errMsg}'");
            }
            return count;
        }
        /// <summary>
        /// Templateで使用するファイルを登録する。
        /// </summary>
        /// <param name="fileSelectWrap">ファイル選択済み状態のファイル選択画面Wrapper</param>
        public bool RegisterFile(DataSet dt, WzpFileSelectWrapper fileSelectWrap)
        {
            // Files are registered only when the wrapper and dataset are both present and the
            // dataset has at least one source path. Otherwise the result is false and nothing is
            // sent.
            bool isValidated = false;
            try
            {
                if (fileSelectWrap != null && dt != null && dt.DatasetSourcePathList.Any())
                {
                    PathStringListWrapper pathList = PathStringListWrapper.FromStringList(dt.DatasetSourcePathList);
                    // All source paths are sent in one call, in the order of the dataset's list.
                    fileSelectWrap.RegisterFiles(pathList);
                    isValidated = true;
                }
            }
            catch (Exception e)
            {
                var errMsg = e.Message ?? string.Empty;
                Logger.Error($"[Error] RegisterFile ErrorMessage = '{errMsg}'");
                // A core failure during registration also yields false.
                isValidated = false;
            }

            return isValidated;
        }
	}
}
