
/*
 * Export confirmation dialog that lets the user choose between exporting all files and exporting
 * only the model. The radio commands keep the two check flags opposite and persist the choice in
 * SettingManager.IsExportAllFile, so the next dialog opens with the same choice. The result
 * delegate receives Cancel with null, or OK with IsAllFileCheck.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;

using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay
{
	public class ExportMsgViewModel : SharedPropertyBase
	{
		#region public method

		#region Constructor and destructor.

		public ExportMsgViewModel(MsgResultDelegate action, string title, string all, string part)
		{
			this.ExportButtonCmd = new SimpleCommand(this.OnExport);
			this.CancelCmd = new SimpleCommand(this.OnCancel);
			this.AllFileRadioButtonCmd = new SimpleCommand(this.OnAllFileRadioButton);
			this.ModelOnlyRadioButtonCmd = new SimpleCommand(this.OnModelOnlyRadioButton);
			resultAction = action;

			Title = title;
			ChoiceAllMessage = all;
			ChoicePartMessage = part;

			// Initial state comes from the saved setting; the two flags are always opposite.
			IsAllFileCheck = SettingManager.IsExportAllFile;
			IsModelOnlyCheck = !IsAllFileCheck;
		}

		#endregion
		#endregion
		#region Bindig Properties.
		public ICommand ExportButtonCmd { get; private set; }
		public ICommand CancelCmd { get; private set; }
		public ICommand AllFileRadioButtonCmd { get; private set; }
		public ICommand ModelOnlyRadioButtonCmd { get; private set; }
		public bool IsAllFileCheck {
			get { return this.isAllFileCheck; }
			set { this.SetProperty(ref this.isAllFileCheck, value); }
		}
		public bool IsModelOnlyCheck {
			get { return this.isModelOnlyCheck; }
			set { this.SetProperty(ref this.isModelOnlyCheck, value); }
		}
		public string Title { get; set; }
		public string ChoiceAllMessage { get; set; }
		public string ChoicePartMessage { get; set; }
		#endregion

		#region private members
		private bool isAllFileCheck;
		private bool isModelOnlyCheck;
		private MsgResultDelegate resultAction;
		#endregion

		#region private method
		private void OnModelOnlyRadioButton(object parameter)
		{
			this.IsAllFileCheck = false;
			this.IsModelOnlyCheck = true;
			SettingManager.IsExportAllFile = false;
		}
		private void OnAllFileRadioButton(object parameter)
		{
			this.IsAllFileCheck = true;
			this.IsModelOnlyCheck = false;
			SettingManager.IsExportAllFile = true;
		}

		/// <summary>
		/// Here the callback runs before the overlay closes, while OnExport closes first and then
		/// invokes it.
		/// </summary>
		private void OnCancel(object parameter)
		{
			this.resultAction?.Invoke(MsgResultState.Cancel, null);

			OverlayViewModel.Instance.CloseOverlay();
		}

		private void OnExport(object parameter)
		{
			OverlayViewModel.Instance.CloseOverlay();
			// The boxed bool is true when all files should be exported, false for model only.
			this.resultAction?.Invoke(MsgResultState.OK, this.IsAllFileCheck);
		}

		#endregion
	}
}
