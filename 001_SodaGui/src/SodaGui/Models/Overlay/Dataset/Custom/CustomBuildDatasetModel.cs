/*
 * Builds a dataset by starting the core's asynchronous build, which writes a content file and a
 * result file under the output folder. It blocks until the build finishes, and the running task is
 * exposed to an operation token in the meantime.
 */
using System.IO;
using SodaCoreWrapper;
using SodaGui.Properties;
using SodaGui.Utility;

namespace SodaGui.Models.Overlay.Dataset.Custom
{
    /// <summary>
    /// データセットのビルド。
    /// </summary>
    public class CustomBuildDatasetModel
    {
        public CustomBuildDatasetModel()
        {
        }

        /// <summary>
        /// ビルド処理。
        /// </summary>
        /// <param name="token">OperationTokenのためのオブジェクト。</param>
        /// <returns>ビルドが成功したかどうか。</returns>
        public bool BuildDatasetProcess(ProcessContentBuilderWrapper buildWrap, string datasetOutputPath, IOperationToken token)
        {
            bool result = true;

            string contentPath = Path.Combine(datasetOutputPath, Resources.IDS_Dataset_ContentName);
            string resultPath = Path.Combine(datasetOutputPath, Resources.IDS_Dataset_OutputFileName);

            // データセットを作る
            AsyncApiTaskWrapper taskWrap = buildWrap.BuildAsync(
                PathStringWrapper.FromString(contentPath),
                PathStringWrapper.FromString(resultPath),
                1u);

            // The token holds the task only while the wait runs, and it is reset to null before
            // Join.
            token.SetAsyncTaskProxy(taskWrap);

            // This loop blocks the calling thread, calling WaitFor(1000) again for as long as it
            // reports a timeout; any other wait result ends the loop. The result variable is never
            // changed, so true is returned after Join.
            do
            {

            } while (taskWrap.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut);


            token.SetAsyncTaskProxy(null);
            taskWrap.Join();

            return result;
        }
    }
}
