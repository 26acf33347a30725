/*
 * Builds a result page with three insight tabs (summary, column, pair), each made of a view paired
 * with its view model, and keeps them in step with one shared selected-insight item. When that
 * item raises PropertyChanged, every tab model reloads its path list, and the column and pair tabs
 * reset their page navigation first. A usage log is sent once for a freshly created insight, and
 * then the scrolls are reset and the header properties are refreshed. The refresh remembers the
 * current tab by its label and selects it again afterwards, so switching insights keeps the user
 * on the same tab.
 */
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.Views.DataInsight;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SodaGui.ViewModels
{
	public class DataInsightResultViewModel : ResultViewModelBase, ITabPageViewModel
	{
		/// <summary>
		/// Label of the tab that was selected before a refresh. It is null when the index was out
		/// of range, and in that case RestoreSelectedTab leaves the index untouched.
		/// </summary>
		private string storedSelectedTabName;

		private TabItemContext summaryInsightTab;

		private TabItemContext columnInsightTab;

		private TabItemContext pairInsightTab;

		public SelectedDatainsightItem SelectedDataInsight
		{
			get;
			set;
		}

		public ICommand OpenInsightManualCommand
		{
			get;
		}

		public DataInsightResultViewModel(Frame frame, SelectedDatainsightItem selectedDataInsight)
			: base(frame, ModelListItemType.DataInsight)
		{
			OpenInsightManualCommand = new SimpleCommand(OnReferManual);
			DataInsightResultSummaryTabView summaryInsightView = new DataInsightResultSummaryTabView();
			DataInsightResultSummaryTabViewModel summaryVM = new DataInsightResultSummaryTabViewModel(frame);
			summaryInsightView.DataContext = summaryVM;
			summaryInsightTab = new TabItemContext
			{
				Label = Resources.IDS_InsightResult_Tab_SummaryInsight,
				View = summaryInsightView,
				ViewModel = summaryVM,
				LogDispName = summaryInsightView.Name
			};
			DataInsightResultColumnInsightTabView columnInsightView = new DataInsightResultColumnInsightTabView();
			DataInsightResultColumnInsightTabViewModel columnInsightVM = new DataInsightResultColumnInsightTabViewModel(frame);
			columnInsightView.DataContext = columnInsightVM;
			// Each handler captures its own view variable, so a scroll request from one tab model
			// only reaches that tab's view.
			columnInsightVM.ScrollToColumn += delegate(object param)
			{
				columnInsightView.ScrollToContent(param);
			};
			columnInsightTab = new TabItemContext
			{
				Label = Resources.IDS_InsightResult_Tab_ColumnInsight,
				View = columnInsightView,
				ViewModel = columnInsightVM,
				LogDispName = columnInsightView.Name
			};
			DataInsightResultPairInsightTabView pairInsightView = new DataInsightResultPairInsightTabView();
			DataInsightResultPairInsightTabViewModel pairInsightVM = new DataInsightResultPairInsightTabViewModel(frame);
			pairInsightView.DataContext = pairInsightVM;
			pairInsightVM.ScrollToColumn += delegate(object param)
			{
				pairInsightView.ScrollToContent(param);
			};
			pairInsightTab = new TabItemContext
			{
				Label = Resources.IDS_InsightResult_Tab_PairInsight,
				View = pairInsightView,
				ViewModel = pairInsightVM,
				LogDispName = pairInsightView.Name
			};
			// The order here fixes the tab positions: summary 0, column 1, pair 2.
			// SelectedTabIndex, StoreSelectedTab and ChangeSelectedTab all work on these
			// positions.
			TabItems = new System.Collections.ObjectModel.ObservableCollection<TabItemContext>
			{
				summaryInsightTab,
				columnInsightTab,
				pairInsightTab
			};
			SelectedDataInsight = selectedDataInsight;
			// The handler does not filter by property name, so any property change on the shared
			// item triggers a full reload of all three tabs.
			SelectedDataInsight.PropertyChanged += delegate(object s, System.ComponentModel.PropertyChangedEventArgs e)
			{
				try
				{
					summaryVM.UpdateInsightPathList(SelectedDataInsight.Selected);
					columnInsightVM.ResetPageNavigation();
					columnInsightVM.UpdateInsightPathList(SelectedDataInsight.Selected);
					pairInsightVM.ResetPageNavigation();
					pairInsightVM.UpdateInsightPathList(SelectedDataInsight.Selected);
					// IsAfterCreate is cleared before the log is built, so later change events for
					// the same insight do not send the log again.
					if (SelectedDataInsight.Selected?.IsAfterCreate ?? false)
					{
						SelectedDataInsight.Selected.IsAfterCreate = false;
						InsightLogModel insightLogModel = new InsightLogModel();
						insightLogModel.SummaryLogModel = summaryVM.GetLogModel();
						insightLogModel.UnivariateLogModel = columnInsightVM.GetLogModel();
						insightLogModel.MultivariateLogModel = pairInsightVM.GetLogModel();
						LogSendManager.TrackInsightLog(SelectedDataInsight.Selected, insightLogModel);
					}
				}
				catch
				{
				}
				// This call sits outside the try, so the scroll reset and the header refresh still
				// run when a tab update throws.
				this.OnSelectedDataInsightChanged(s, e);
			};
		}

		public void ResetTabScrolls()
		{
			System.Collections.ObjectModel.ObservableCollection<TabItemContext> tabs = base.TabItems;
			if (tabs == null)
			{
				return;
			}
			// Views that do not implement IScrollable map to null here, and the null-conditional
			// call below skips them.
			System.Collections.Generic.IEnumerable<SodaGui.Views.Controls.IScrollable> source = System.Linq.Enumerable.Select(tabs, (TabItemContext tab) => tab.View as SodaGui.Views.Controls.IScrollable);
			if (source == null)
			{
				return;
			}
			source.ForEachX(delegate(SodaGui.Views.Controls.IScrollable view)
			{
				view?.ResetScroll();
			});
		}

		/// <summary>
		/// Selects the first tab whose view model is of type T. If no tab matches, the current
		/// selection is kept.
		/// </summary>
		public void ChangeSelectedTab<T>() where T : PageNavigateBase
		{
			TabItemContext t = System.Linq.Enumerable.FirstOrDefault(base.TabItems, (TabItemContext item) => item.ViewModel is T);
			if (t != null)
			{
				int selectedTabIndex = base.TabItems.IndexOf(t);
				base.SelectedTabIndex = selectedTabIndex;
			}
		}

		private void OnSelectedDataInsightChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.ResetTabScrolls();
			this.UpdatePrperties();
		}

		private void StoreSelectedTab()
		{
			storedSelectedTabName = null;
			// Rejects -1 (no selection) and any index past the last tab.
			if (base.SelectedTabIndex >= 0 && base.SelectedTabIndex < base.TabItems.Count)
			{
				storedSelectedTabName = base.TabItems[base.SelectedTabIndex].Label;
			}
		}

		private void RestoreSelectedTab()
		{
			int idx = 0;
			// When nothing was stored, this returns early. When a label is stored but no tab
			// carries it, idx stays 0 and the first tab is selected.
			if (string.IsNullOrEmpty(storedSelectedTabName))
			{
				return;
			}
			TabItemContext t = System.Linq.Enumerable.FirstOrDefault(base.TabItems, (TabItemContext o) => o.Label == storedSelectedTabName);
			if (t != null)
			{
				int targetIdx = base.TabItems.IndexOf(t);
				if (targetIdx >= 0)
				{
					idx = targetIdx;
				}
			}
			// The flag on LogSendManager is raised right before this index change, which is made
			// by code rather than by the user.
			LogSendManager.IsStopSendPageView = true;
			base.SelectedTabIndex = idx;
		}

		private void UpdatePrperties()
		{
			DataInsight selected = SelectedDataInsight.Selected;
			// With no insight selected, the header is cleared and the index is set to -1, so no
			// tab is shown as selected.
			if (selected == null)
			{
				base.HasResultItem = false;
				base.ResultItemName = string.Empty;
				base.SelectedTabIndex = -1;
				base.IsFavoriteItem = false;
				return;
			}
			// isUserAction stays false while the properties and the tab index are set here by
			// code, and it becomes true again at the end.
			isUserAction = false;
			// Coming from an empty selection, the index is -1 and is raised to 0. StoreSelectedTab
			// then stores the summary label, and RestoreSelectedTab selects index 0.
			if (base.SelectedTabIndex < 0)
			{
				base.SelectedTabIndex = 0;
			}
			StoreSelectedTab();
			base.HasResultItem = true;
			base.ResultItemName = selected.Name;
			base.IsFavoriteItem = selected.IsFavorite;
			NotifyPropertyChanged("ViewMoedl");
			RestoreSelectedTab();
			isUserAction = true;
		}

		private void OnReferManual(object parameter)
		{
			// The manual path joins the non-sample tutorial document folder with a file name from
			// resources. Process.Start opens that file with the program associated with its type.
			string path = Path.Combine(FileUtility.GetTutorialDocPath(isPullSample: false), Resources.IDS_InsightResult_NoInsight_Manual);
			try
			{
				System.Diagnostics.Process.Start(path);
			}
			catch
			{
				MsgBoxPresenter.ShowOverlayMessageBox("IDS_ErrorMsg_FileOpenFailed", null, Resources.IDS_ErrorMsg_FileOpenFailed, null, MsgButtonStyle.OK, HorizontalAlignment.Center);
			}
		}
	}
}
