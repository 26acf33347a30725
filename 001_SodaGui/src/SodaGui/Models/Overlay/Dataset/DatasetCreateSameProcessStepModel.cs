/*
 * Creates a dataset and adds it to a project, and reruns a source dataset's processing content on
 * other input files. ApplyAnotherFile starts an asynchronous core task that writes into the
 * destination dataset's folder, then blocks until that task finishes. While it waits, the caller's
 * token holds the task.
 */
using System.Collections.Generic;
using System.Windows;
using System.IO;

using SodaGui.Utility;

namespace SodaGui.Models.Overlay.Dataset
{
	public class DatasetCreateSameProcessStepModel
	{
		public DatasetCreateSameProcessStepModel()
		{
		}

		/// <summary>
		/// Datasetの作成
		/// </summary>
		public void CreateDataset(Project pj, DataSet dt, string datasetName)
		{
			// The name is passed on unchanged and the description is always empty.
			var trimmedDatasetName = datasetName;
            var description = "";
			// Create runs before AddLearnObj, so the project only receives a dataset that was
			// already created with this project and name.
			dt.Create(pj, trimmedDatasetName, description);
			pj.AddLearnObj(dt);
		}
        /// <summary>
        /// Dataset作成(APFromDataset)処理
        /// </summary>
        public bool ApplyAnotherFile(DataSet srcDataset, DataSet dstDataset, List<string> inputPathList, IOperationToken token)
        {
            bool isSuccess = true;
            // 結果出力フォルダ
            var dataFolderPath = System.IO.Path.Combine(dstDataset.DatasetPath, Properties.Resources.IDS_Dataset_ContentName);
            // コンテントファイルパス
            var contentFilePath = System.IO.Path.Combine(dstDataset.DatasetPath, Properties.Resources.IDS_Dataset_OutputFileName);

            // Both paths lie inside the destination dataset folder: the first is its content
            // folder and the second is its output file.
            SodaCoreWrapper.PathStringWrapper srcDatasetPath = SodaCoreWrapper.PathStringWrapper.FromString(dataFolderPath);
            SodaCoreWrapper.PathStringWrapper dstDatasetPath = SodaCoreWrapper.PathStringWrapper.FromString(contentFilePath);
            SodaCoreWrapper.PathStringListWrapper pathList = SodaCoreWrapper.PathStringListWrapper.FromStringList(inputPathList);


            SodaCoreWrapper.AsyncApiTaskWrapper task = srcDataset.DatasetUtility.DataAnalezerProject.CreateCustomModeManager().ApplyAnotherFileAsync(pathList, srcDataset.ProcessContentWrap, srcDatasetPath, dstDatasetPath, 1);

            // The token holds the running task only while the wait loop polls it every 1000 ms,
            // and it is cleared before Join.
            token.SetAsyncTaskProxy(task);
            while (task.WaitFor(1000) == SodaCoreWrapper.IAsyncTaskProxy.WaitResult.WaitTimeOut) { };
            token.SetAsyncTaskProxy(null);
            task.Join();
            // isSuccess is never changed, so the method returns true whenever it returns at all.
            return isSuccess;
        }
	}
}
