/*
 * Dialog shown after a model export, holding the save path and the list of paths that failed. It
 * has no change notification, so both values are fixed at construction. Both commands close the
 * overlay, and the folder command first opens the save path's directory.
 */
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using System.Collections.Generic;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay
{
	public class ModelExportCautionDialogViewModel
	{
		public ICommand CloseCmd { get; private set; }
		public ICommand FolderOpenCmd { get; private set; }

		public string SavePath { get; private set; }
		public List<string> ErrorPathList { get; private set; }

		public ModelExportCautionDialogViewModel(string savePath, List<string> errorPathList)
		{
			this.CloseCmd = new SimpleCommand(this.OnClose);
			this.FolderOpenCmd = new SimpleCommand(this.FoledrOpen);
			this.SavePath = savePath;
			this.ErrorPathList = errorPathList;
		}

		private void FoledrOpen(object parameter)
		{
			// The directory is opened before the overlay closes.
			FileUtility.OpenFileDirectory(this.SavePath);
			OverlayViewModel.Instance.CloseOverlay();
		}

		private void OnClose(object parameter)
		{
			OverlayViewModel.Instance.CloseOverlay();
		}

	}
}
