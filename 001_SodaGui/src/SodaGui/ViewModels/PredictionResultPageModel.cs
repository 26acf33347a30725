/*
 * Shows the result of one prediction, with its data file name and execution date. It exports the
 * result as CSV and records the exported path. The "ModelResult" event leads to the model setting
 * page. Prediction and Training come from the base page model. CanExport and OnExport pick the
 * same source: the prediction's stored file, or the training's cache when no file is stored.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Win32;

using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.Views;

namespace SodaGui.ViewModels {
	public class PredictionResultPageModel : ProjectModelPredictPageModel {
		public PredictionResultPageModel(Frame frame) : base(frame) {
			Model = new PredictionResultModel();
			ExportCmd = new SimpleCommand(OnExport, CanExport);
		}

		#region Commands
		/// <summary>Model output command.</summary>
		public ICommand ExportCmd { get; private set; }

		#endregion

		#region Properties

		/// <summary>
		/// Returns an empty string when there is no prediction or it has no data path.
		/// </summary>
		public string PredictionData {
			get {
				string predictionData = string.Empty;
				if (Prediction != null && !string.IsNullOrEmpty(Prediction.DataPath)) {
					predictionData = FileUtility.GetFileName(Prediction.DataPath);
				}
				return predictionData;
			}
		}

		/// <summary>
		/// Formatted with a resource format string, so the layout of the date can differ by
		/// language.
		/// </summary>
		public string ExecutionDate {
			get {
				string executionDate = string.Empty;
				if (Prediction != null) {
					executionDate = Prediction.Date.ToString(Properties.Resources.IDS_PredictionResult_ExecutionDate_Format);
				}
				return executionDate;
			}
		}

		#endregion

		#region Models

		/// <summary>Model</summary>
		protected PredictionResultModel Model { get; private set; }

		#endregion

		#region Override Method
		/// <summary>
		/// Only "ModelResult" is handled here. Every other event goes to the base class, whose
		/// result is returned.
		/// </summary>
		public override bool NavigatPage(string naviEvent = "", object data = null) {
			FrameworkElement nextView = null;
			PageNavigateBase nextViewModel = null;
			switch (naviEvent) {
			case "ModelResult":
				nextView = new ModelSettingPage();
				nextViewModel = new ModelSettingPageModel(RootFrame);
				break;
			default:
				return base.NavigatPage(naviEvent, data);
			}
			this.NavigatePageExecute(nextView, nextViewModel, data);
			return true;
		}

		public override void UpdateLoadCompletedParametor(object parametor) {
			base.UpdateLoadCompletedParametor(parametor);
		}

		#endregion

		#region Event

		/// <summary>
		/// Exports from the prediction's own file when it has one. Otherwise it exports from the
		/// training. A clone carrying the new path is added to the training, so the exported file
		/// is recorded while the shown prediction stays unchanged.
		/// </summary>
		private void OnExport(object parameter) {
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.FilterIndex = 1;
			sfd.Filter = Properties.Resources.IDS_OFD_CSVFilter;
			if (sfd.ShowDialog() == true) {
				if (string.IsNullOrEmpty(Prediction.FilePath)) {
					Model.ExportPredictionResultFile(Training, sfd.FileName);
				} else {
					Model.ExportPredictionResultFile(Prediction.FilePath, sfd.FileName);
				}
				if (Prediction.Training != null) {
					// 予測結果を出力したらファイルパスも保存するように

					var prediction = (Models.Prediction)Prediction.Clone();
					prediction.FilePath = sfd.FileName;

					Prediction.Training.AddPrediction(prediction);

				}
				// エクスプローラーを開く
				FileUtility.OpenFileDirectory(sfd.FileName);
			}
		}

		/// <summary>
		/// Enables export only when the source file exists: the stored FilePath, or the training's
		/// prediction cache path when FilePath is empty.
		/// </summary>
		private bool CanExport(object parameter) {
			string filePath = Prediction.FilePath;
			if (string.IsNullOrEmpty(filePath)) {
				filePath = Model.GetPredictionCacheFilePath(Training);
			}
			return System.IO.File.Exists(filePath);
		}
		#endregion
	}
}
