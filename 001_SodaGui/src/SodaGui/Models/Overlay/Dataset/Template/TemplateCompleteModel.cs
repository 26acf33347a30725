/*
 * Finishes a template wizard by turning the two output path strings into core path wrappers,
 * starting the wizard's asynchronous completion and blocking until it ends. Any exception is
 * logged as a warning and turned into a false result; otherwise the result is true.
 */
using System;
using System.Windows;
using System.Linq;

using SodaGui.Utility;

namespace SodaGui.Models.Overlay.Dataset.Template
{
	public class TemplateCompleteModel
	{
		public TemplateCompleteModel()
		{
        }

        /// <summary>
        /// このメソッド内で、Complete処理を実行します
        /// </summary>
        public bool ExcecutionCompleteProcess(SodaCoreWrapper.TemplateWizardCtrlWrapper wizCtrl, string contentOutPath, string datasetOutPath, IOperationToken token)
        {
            bool isSucceeded = true;

            try
            {
                SodaCoreWrapper.PathStringWrapper contentPath = SodaCoreWrapper.PathStringWrapper.FromString(contentOutPath);
                SodaCoreWrapper.PathStringWrapper datasetPath = SodaCoreWrapper.PathStringWrapper.FromString(datasetOutPath);
                SodaCoreWrapper.AsyncApiTaskWrapper task = wizCtrl.WizardCompleteAsync(contentPath, datasetPath);

                // The token holds the running task only while the one-second polling loop below
                // runs, and is cleared before Join.
                token.SetAsyncTaskProxy(task);
                while (task.WaitFor(1000) == SodaCoreWrapper.IAsyncTaskProxy.WaitResult.WaitTimeOut) { };
                token.SetAsyncTaskProxy(null);
                task.Join();

             }
            catch (Exception e)
            {
                Logger.Warn("ExcecutionCompleteProcess" + e.Message);
                return false;
            }

            return isSucceeded;
        }
	}
}
