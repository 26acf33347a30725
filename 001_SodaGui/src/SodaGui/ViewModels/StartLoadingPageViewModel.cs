/*
 * View model for the start loading page. It adds no state, and its override passes every
 * navigation event to the base class.
 */
using System.Windows.Controls;

using SodaGui.ViewModels.Bases;
using SodaGui.Views;

namespace SodaGui.ViewModels {
	public class StartLoadingPageViewModel : ViewModelBase {
		public StartLoadingPageViewModel(Frame frame) : base(frame) {
		}

		#region Override method

		public override bool NavigatPage(string naviEvent = "", object data = null) {
			return base.NavigatPage(naviEvent, data);
		}

		#endregion
	}
}
