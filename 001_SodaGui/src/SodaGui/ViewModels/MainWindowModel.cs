/*
 * Backs the main window's size, position and state with bindable properties, and stores them in
 * SettingManager when the window closes. The constructor reads the stored height and width and
 * creates the closing command. OnClosing writes all five window values back to SettingManager. It
 * then passes the close to the current page's view model, together with whether an application
 * shutdown is in progress.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.Views;
using SodaGui.Views.Popup;
using static SodaGui.Models.SettingManager;

namespace SodaGui.ViewModels {
	public class MainWindowModel : ViewModelBase {
		public MainWindowModel(Frame frame) : base(frame) {
			Model = new MainModel();

			MainWindowHeight = SettingManager.MainWindowHeight;
			MainWindowWidth = SettingManager.MainWindowWidth;
			// The closing command runs OnClosing. MainWindowActivatedCmd is declared above but is
			// not assigned in this class.
			MainWindowClosingCmd = new SimpleCommand(OnClosing);
		}

		// ---- View markup association ----
		#region Model objects
		/// <summary>モデル</summary>
		protected MainModel Model { get; private set; }
		#endregion

		#region Commands

		/// <summary>Activatedイベント</summary>
		public ICommand MainWindowActivatedCmd { get; private set; }

		/// <summary>Closingイベント</summary>
		public ICommand MainWindowClosingCmd { get; private set; }

		#endregion

		/// <summary>
		/// Adds no navigation events of its own, so every event goes to the base class.
		/// </summary>
		public override bool NavigatPage(string naviEvent = "", object data = null) {
			return base.NavigatPage(naviEvent, data);
		}

		#region Window Size

		private double mainWindowHeight;
		public double MainWindowHeight {
			get { return mainWindowHeight; }
			set { SetProperty(ref mainWindowHeight, value); }
		}

		private double mainWindowWidth;
		public double MainWindowWidth {
			get { return mainWindowWidth; }
			set { SetProperty(ref mainWindowWidth, value); }
		}

		private double mainWindowLeft;
		public double MainWindowLeft {
			get { return mainWindowLeft; }
			set { SetProperty(ref mainWindowLeft, value); }
		}

		private double mainWindowTop;
		public double MainWindowTop {
			get { return mainWindowTop; }
			set { SetProperty(ref mainWindowTop, value); }
		}

		/// <summary>
		/// Bound so that a maximized or minimized state can be saved along with the bounds.
		/// </summary>
		private WindowState mainWindowState;
		public WindowState MainWindowState {
			get { return mainWindowState; }
			set { SetProperty(ref mainWindowState, value); }
		}

		#endregion

		#region Event

		/// <summary>
		/// Copies the window values that the binding keeps current back into the persisted settings
		/// before the window goes away, so the next start can restore them.
		/// </summary>
		private void OnClosing(object parameter) {
			SettingManager.MainWindowHeight = MainWindowHeight;
			SettingManager.MainWindowWidth = MainWindowWidth;
			SettingManager.MainWindowLeft = MainWindowLeft;
			SettingManager.MainWindowTop = MainWindowTop;
			SettingManager.MainWindowState = MainWindowState;

			// When no page view model is set, the null-conditional call skips the close
			// notification.
			ViewModel?.OnClosing(App.IsShutdownExecuting);
		}

		#endregion
	}
}
