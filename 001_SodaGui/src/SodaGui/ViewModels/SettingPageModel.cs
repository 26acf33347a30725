/*
 * Backs the settings page, which hosts two tabs: various settings and software information. Each
 * time loading completes, new tab views and view models are built and paired through DataContext.
 * They are collected in a fresh collection and assigned to TabItems in one step.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;

using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Bases;
using SodaGui.Views;

namespace SodaGui.ViewModels {
	public class SettingPageModel : ViewModelBase, ITabPageViewModel {
		public SettingPageModel(Frame frame) : base(frame) {
			// Create Instance
			Model = new SettingModel();
			TabItems = new ObservableCollection<TabItemContext>();
		}

		#region Properties

		private int selectedTabIndex;
		public int SelectedTabIndex {
			get { return selectedTabIndex; }
			set { SetProperty(ref selectedTabIndex, value); }
		}

		private ObservableCollection<TabItemContext> tabItems;
		public ObservableCollection<TabItemContext> TabItems {
			get { return tabItems; }
			set { SetProperty(ref tabItems, value); }
		}

		#endregion

		#region Models

		/// <summary>Model</summary>
		protected SettingModel Model { get; private set; }

		#endregion

		#region Override Method
		public override bool NavigatPage(string naviEvent = "", object data = null) {
			// "Setting" means this page, so it returns true without navigating.
			if (naviEvent == "Setting") return true;

			return base.NavigatPage(naviEvent, data);
		}

		/// <summary>
		/// The base update runs first. The tabs are then rebuilt on every load, which discards the
		/// previous tab view models. The order of adds sets the tab indexes: various settings 0,
		/// software info 1.
		/// </summary>
		public override void UpdateLoadCompletedParametor(object parametor) {
			// must contain.
			base.UpdateLoadCompletedParametor(parametor);

			// tab
			var tabItems = new ObservableCollection<TabItemContext>();

			// Various tab
			var variousSettingTabView = new VariousSettingTabView();
			var variousSettingTabViewModel = new VariousSettingTabViewModel(RootFrame);
			variousSettingTabView.DataContext = variousSettingTabViewModel;
			tabItems.Add(new TabItemContext()
			{
				Label = Properties.Resources.IDS_Setting_TabLabel_VariousSetting,
				View = variousSettingTabView,
				ViewModel = variousSettingTabViewModel
			});

			// software info
			var softwareInfoTabView = new SoftwareInfoTabView();
			var softwareInfoTabViewModel = new SoftwareInfoTabViewModel(RootFrame);
			softwareInfoTabView.DataContext = softwareInfoTabViewModel;
			tabItems.Add(new TabItemContext()
			{
				Label = Properties.Resources.IDS_Setting_TabLabel_SoftwareInfo,
				View = softwareInfoTabView,
				ViewModel = softwareInfoTabViewModel
			});

			// Assigning the whole collection raises one change for TabItems instead of one per
			// added item.
			TabItems = tabItems;
		}
		#endregion
	}
}
