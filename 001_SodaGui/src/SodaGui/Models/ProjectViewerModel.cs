/*
 * Supports the project view's list of trained models. It deletes a model and moves the active mark
 * to a neighbour, makes one item the only active one, and reads a training data file's size along
 * with its column and row counts. The public methods log any exception and return false instead of
 * throwing.
 */
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SodaGui.Models
{

    public class ProjectViewerModel
    {
        /// <summary>
        /// Takes the column count from TrainingDatas, the row count from the first column's
        /// statistics and the byte size of the data file. Returns false when tm is null or the
        /// first column has no statistics. Only SodaCoreException is caught, so a missing data file
        /// throws out of GetFileSize.
        /// </summary>
        private bool GetDataFileInfo(Training tm, out long fileSize, out int columnSize, out int rowSize)
        {
            bool success = true;
            fileSize = 0;
            columnSize = 0;
            rowSize = 0;

            //ファイルサイズ
            try
            {
                if (tm == null) { return false; }
                columnSize = tm.TrainingDatas.Count;
                if (columnSize > 0)
                {
                    SodaCoreWrapper.ColumnStatisticsWrapper statistics = null;
                    if (tm.TrainingDatas[0].Column != null)
                    {
                        statistics = tm.TrainingDatas[0].Column.GetStatistics();
                    }

                    if (statistics == null)
                    {
                        return false;
                    }
                    rowSize = statistics.GetTotalNum();
                }
                fileSize = GetFileSize(tm.TrainingDataPath);
            }
            catch (SodaCoreWrapper.SodaCoreException ex)
            {
                int errCode = ex.ErrorCode;
                Logger.Error(string.Format("[Error] GetDataFileInfo ErrorCode = {0}", ex.ErrorCode));
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Returns 0 for a null or empty path; otherwise FileInfo.Length throws if the file does
        /// not exist.
        /// </summary>
        private long GetFileSize(string path)
        {
            long fileSize = 0;
            if (!string.IsNullOrEmpty(path))
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(path);
                fileSize = fi.Length;
            }
            return fileSize;
        }

        /// <summary>
        /// Deletes the model on disk before touching the list, so a failed delete leaves the list
        /// unchanged. The active mark moves to the previous item, or to the next one when the first
        /// item is removed. For example, removing index 0 of three activates the item at index 1,
        /// even if the removed item was not active.
        /// </summary>
        public bool RemoveModel(ObservableCollection<TrainingItem> modelItemList, TrainingItem ti)
        {
            bool success = true;
            try
            {
                if (modelItemList == null || ti == null) { throw new ArgumentNullException(); }

                var index = modelItemList.IndexOf(ti);
                success = ti.Training.Delete();
                if (!success) { return success; }
                ti.IsActive = false;
                if (index > 0)
                {
                    modelItemList[index - 1].IsActive = true;
                }
                else if (index + 1 < modelItemList.Count)
                {
                    modelItemList[index + 1].IsActive = true;
                }

                modelItemList.Remove(ti);
            }
            catch (Exception ex)
            {
                var errMsg = ex.Message;
                Logger.Error(string.Format("[Error] RemoveModel Error = {0}", errMsg));
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Makes ti the only active item. If ti is not in the list, nothing changes and false is
        /// returned.
        /// </summary>
        public bool SetActive(ObservableCollection<TrainingItem> modelItemList, TrainingItem ti)
        {
            bool success = true;
            try
            {
                if (modelItemList == null || ti == null) { throw new ArgumentNullException(); }
                if (modelItemList.IndexOf(ti) < 0) { throw new ArgumentException(); }

                foreach (var item in modelItemList)
                {
                    item.IsActive = false;
                }

                ti.IsActive = true;
            }
            catch (Exception ex)
            {
                var errMsg = ex.Message;
                Logger.Error(string.Format("[Error] SetActive Error = {0}", errMsg));
                success = false;
            }
            return success;
        }
    }
}
