/*
 * Gathers summary figures for a Training's data: the number of columns, the number of rows and the
 * size of the data file. The row count is taken from the first column's statistics and used for
 * the whole table. Core library errors are logged by error code and turn into a false result.
 */
using SodaCoreWrapper;

namespace SodaGui.Models
{
    public class SummaryTabModel
    {
        /// <summary>
        /// データファイルの状態を取得
        /// </summary>
        /// <param name="tm"></param>
        /// <param name="fileSize"></param>
        /// <param name="columnSize"></param>
        /// <param name="rowSize"></param>
        /// <returns></returns>
        private bool GetDataFileInfo(Training tm, out long fileSize, out int columnSize, out int rowSize)
        {
            bool result = true;
            // The outs are zeroed first, so every return path, including the early false ones,
            // leaves them defined.
            fileSize = 0;
            columnSize = 0;
            rowSize = 0;
            try
            {
                if (tm == null)
                {
                    return false;
                }

                columnSize = tm.TrainingDatas.Count;

                // With no columns, the row count stays 0 and only the file size is read.
                if (columnSize > 0)
                {
                    //行数はDataStatisticsとcolumn.GetStatisticsそれぞれを使って取得している
                    //データ数が異なることがあるとのことなので、こちらで実装してるcolumn.GetStatisticsを使った行数取得処理に修正
                    ColumnWrapper c = tm.TrainingDatas[0].Column;
                    ColumnStatisticsWrapper st = null;

                    if (c != null)
                    {
                        st = c.GetStatistics();
                    }

                    // A missing column or statistics object returns false before the file size is
                    // read, so fileSize stays 0.
                    if (st == null)
                    {
                        return false;
                    }

                    rowSize = st.GetTotalNum();
                }



                fileSize = GetFileSize(tm.TrainingDataPath);
            }
            catch (SodaCoreWrapper.SodaCoreException e)
            {
                Logger.Error(string.Format("[Error] GetDataFileInfo ErrorCode = {0}", e.ErrorCode));
                result = false;
            }
            return result;
        }

        private long GetFileSize(string path)
        {
            long fileSize = 0;

            // A null or empty path gives size 0 without touching the file system.
            if (!string.IsNullOrEmpty(path))
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(path);
                fileSize = fi.Length;

            }
            return fileSize;
        }
    }
}
