/*
 * Holds the bindable state of the project viewer tab page: the model list, the evaluation type
 * choices, the selected evaluation type and the tab set. Two read-only properties are derived from
 * stored fields, IsShowTimeLine from the evaluation type and TabVisibleState from HasTraining.
 * Each is raised by hand from its source's setter, so bindings refresh when the source changes.
 * The command properties and Model have no setter calls in this class.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;

namespace SodaGui.ViewModels {
	public class ProjectViewerPageModel : ProjectPageModel, ITabPageViewModel {
		public ProjectViewerPageModel(Frame frame) : base(frame) {
		}

		#region Commands

		public ICommand ActiveModelCmd { get; private set; }
		public ICommand NewModelCmd { get; private set; }
		public ICommand SelectEvaluationTypeCmd { get; private set; }
		public ICommand ProjectListPushDownKey { get; private set; }
		public ICommand ProjectListPushUpKey { get; private set; }
		public ICommand TextChangedCmd { get; private set; }
		public ICommand CopyNewModelCmd { get; private set; }
		public ICommand EvaluationValueCmd { get; private set; }
		public ICommand EditCmd { get; private set; }
		public ICommand DeleteCmd { get; private set; }

		#endregion

		#region Binding Properties

		#region ViewModel's Property

		/// <summary>
		/// List bound to the model view, one TrainingItem per model.
		/// </summary>
		private ObservableCollection<TrainingItem> modelItems;
		/// <summary>
		/// モデルデータのリスト.
		/// </summary>
		public ObservableCollection<TrainingItem> ModelItems {
			get { return modelItems; }
			set { SetProperty(ref modelItems, value); }
		}

		private ObservableCollection<ComboBoxItemContext> evaluationTypeItems;
		public ObservableCollection<ComboBoxItemContext> EvaluationTypeItems {
			get { return evaluationTypeItems; }
			set { SetProperty(ref evaluationTypeItems, value); }
		}

		/// <summary>
		/// The derived IsShowTimeLine is notified here because its getter has no backing field of
		/// its own.
		/// </summary>
		private EvaluationType evaluationType;
		public EvaluationType EvaluationType {
			get { return evaluationType; }
			set {
				SetProperty(ref evaluationType, value);
				// Raised on every set, even when SetProperty found no change.
				NotifyPropertyChanged(nameof(IsShowTimeLine));
			}
		}

		/// <summary>
		/// true...Show time line of section left-side.
		/// </summary>
		public bool IsShowTimeLine {
			// True only for EvaluationType.Default. Every other type hides the time line.
			get { return evaluationType == EvaluationType.Default; }
		}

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

		/// <summary>
		/// Hidden keeps the tabs' layout space, unlike Collapsed, so the page does not shift when a
		/// training appears.
		/// </summary>
		public Visibility TabVisibleState {
			get {
				if (HasTraining == false) {
					return Visibility.Hidden;
				}
				return Visibility.Visible;
			}
		}

		private bool hasTraining;
		public bool HasTraining {
			get { return hasTraining; }
			// Private, so only this class decides whether a training exists. TabVisibleState is
			// re-notified because it is derived from this value.
			private set {
				SetProperty(ref hasTraining, value);
				NotifyPropertyChanged(nameof(TabVisibleState));
			}
		}

		#endregion

		#endregion
		#region Model

		/// <summary>Model</summary>
		protected ProjectViewerModel Model { get; private set; }

		#endregion
	}
}
