/*
 * Backs a dashboard summary of influence analysis for one training. SetTraining loads the
 * influence data through the base class, then announces the two computed text properties so bound
 * views re-read them. ShowDetailCmd forwards to the ShowDetailEvent handler unless
 * select-and-delete mode is on.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using Training = SodaGui.Models.Training;

namespace SodaGui.ViewModels {
	/// <summary>
	/// 要因分析をDashboardで用いる画面のViewModel
	/// </summary>
	internal class ModelInfluenceSummaryViewModel : ModelInfluenceViewModelBase, Interface.ITrainingViewModel {
		/// <summary>
		/// 要因分析詳細表示イベント
		/// </summary>
		public Action ShowDetailEvent;

		/// <summary>
		/// 要因分析をDashboardで用いる画面のコンストラクタ
		/// </summary>
		/// <param name="frame">Frame</param>
		public ModelInfluenceSummaryViewModel(Frame frame)
			: base(frame, new ModelInfluenceModelBase()) {
			// The command calls ShowDetailEvent directly, so a handler must be assigned before the
			// command can run.
			this.ShowDetailCmd = new SimpleCommand(o => { this.ShowDetailEvent.Invoke(); }, CanShowDetail);
		}

		/// <summary>
		/// 要因分析詳細表示
		/// </summary>
		public ICommand ShowDetailCmd { get; set; }

		/// <summary>
		/// 最も影響がる要因
		/// </summary>
		public string TopInfluation  { get { return this.Effectivenesses?.FirstOrDefault()?.Name ?? string.Empty; } }

		/// <summary>
		///要因分析詳細表示
		/// </summary>
		public string InfluenceGraphDescription { get { return string.Format(Resources.IDS_ModelSummaryInfluence_Description, this.Training?.PredictionTargetName ?? string.Empty); } }

		/// <summary>
		/// TABの要因分析をTrainingにセットする
		/// </summary>
		/// <param name="tm">対象のTraining情報</param>
		public void SetTraining(Training tm) {
			this.SetInfluenceData(tm, true);

			// Both properties are computed on each read with no stored value, so they must be
			// announced after the data changes. TopInfluation gives the first Effectivenesses
			// name, or an empty string when there are none.
			this.NotifyPropertyChanged("TopInfluation");
			this.NotifyPropertyChanged("InfluenceGraphDescription");
		}

		/// <summary>
		/// CanExecute Function
		/// </summary>
		/// <param name="parameter">Command Parameter</param>
		/// <returns>true or false</returns>
		private bool CanShowDetail(object parameter) {
			// The detail view is refused while select-and-delete mode is on.
			return !this.observableSettingManager.IsSelectAndDelete;
		}
	}
}
