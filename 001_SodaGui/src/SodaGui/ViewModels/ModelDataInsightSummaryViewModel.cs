/*
 * Shows the model insight summary for the selected training. WillDisplay reads the training's
 * insight JSON file and turns its summary insights into categories through DataInsightResultModel.
 * When the training, its insight flag or the file is missing, it clears the list instead and picks
 * a message explaining why. The detailed-insight command passes the training and its training-data
 * path through CreateDetailedInsightEvent, and it is enabled only while that path names an
 * existing file.
 */
using Newtonsoft.Json;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;

namespace SodaGui.ViewModels
{
	public class ModelDataInsightSummaryViewModel : ViewModelBase
	{
		/// <summary>
		/// Trainings whose AppVersion parses lower than this get the old-model message instead of
		/// an insight.
		/// </summary>
		private const string ModelInsightAvailableVersion = "4.1.0.0";

		private List<InsightCategory> contentsList;

		private bool hasInsight;

		private string noInsightMessage = string.Empty;

		public Action<Training, string> CreateDetailedInsightEvent;

		public SelectedTrainingItem SelectedTrItem
		{
			get;
			private set;
		}

		public List<InsightCategory> ContentsList
		{
			get
			{
				return contentsList;
			}
			set
			{
				SetProperty(ref contentsList, value, "ContentsList");
			}
		}

		public bool HasInsight
		{
			get
			{
				return hasInsight;
			}
			set
			{
				SetProperty(ref hasInsight, value, "HasInsight");
			}
		}

		public string NoInsightMessage
		{
			get
			{
				return noInsightMessage;
			}
			set
			{
				SetProperty(ref noInsightMessage, value, "NoInsightMessage");
			}
		}

		public bool ShowCreateDetailedInsightButton { get; } = true;

		public ICommand CreateDetailedInsightCommand
		{
			get;
		}

		public ModelDataInsightSummaryViewModel(Frame frame, SelectedTrainingItem selectedTr)
			: base(frame)
		{
			SelectedTrItem = selectedTr;
			UpdateProperties();
			CreateDetailedInsightCommand = new SimpleCommand(OnCreateDetailedInsightCommand, CanCreateDetailedInsight);
		}

		/// <summary>
		/// Only resets the view to its empty state. The actual content is loaded by WillDisplay.
		/// </summary>
		public void UpdateProperties()
		{
			HasInsight = false;
			ContentsList = new List<InsightCategory>();
		}

		public void WillDisplay()
		{
			Training selectedTraining = SelectedTrItem.SelectedTraining;
			if (selectedTraining == null || !selectedTraining.HasInsight || !File.Exists(selectedTraining.ModelInsightFilePath))
			{
				HasInsight = false;
				ContentsList = new List<InsightCategory>();
				// The version check comes before the size check. A model that is both old and
				// trained on data above the size threshold shows the old-model message.
				if (selectedTraining != null && selectedTraining.AppVersion < Version.Parse(ModelInsightAvailableVersion))
				{
					NoInsightMessage = Resources.IDS_InsightResult_NoInsight_OldModel;
				}
				else if (selectedTraining != null && 20971520 < selectedTraining.TrainingDataSize)
				{
					NoInsightMessage = Resources.IDS_InsightResult_NoInsight_DatasetTooLarge;
				}
				else
				{
					// Otherwise the training's own message is used. A null training yields null
					// here, which is replaced by the generic message below.
					NoInsightMessage = selectedTraining?.NoInsightMessage;
				}
				if (string.IsNullOrEmpty(NoInsightMessage))
				{
					NoInsightMessage = Resources.IDS_InsightResult_NoInsightMessage;
				}
				return;
			}
			string jsonString = "";
			using (StreamReader r = new StreamReader(selectedTraining.ModelInsightFilePath))
			{
				jsonString = r.ReadToEnd();
			}
			// The whole file is read before deserializing. Read or parse errors are not caught in
			// this method and reach the caller.
			SummaryInsightModel summaryInsightModel = JsonConvert.DeserializeObject<SummaryInsightModel>(jsonString);
			DataInsightResultModel temp = new DataInsightResultModel();
			HasInsight = true;
			ContentsList = temp.GetSummaryInsight(summaryInsightModel.SummaryInsights);
		}

		private void OnCreateDetailedInsightCommand(object parameter)
		{
			Training tr = SelectedTrItem.SelectedTraining;
			string trainingDataPath = GetTrainingDataPathForInsight(tr);
			CreateDetailedInsightEvent?.Invoke(tr, trainingDataPath);
		}

		private bool CanCreateDetailedInsight(object parameter)
		{
			Training tr = SelectedTrItem.SelectedTraining;
			return FileUtility.ExistsFile(GetTrainingDataPathForInsight(tr));
		}

		private string GetTrainingDataPathForInsight(Training tr)
		{
			if (tr == null)
			{
				return string.Empty;
			}
			string trainingDataPath = string.Empty;
			// The original training-data path is preferred, with TrainingDataPath as the fallback
			// when it is empty. For trainings created from a dataset, only the file name is kept
			// and joined to the base dataset's DatasetPath.
			trainingDataPath = (string.IsNullOrEmpty(tr.OriginalTrainingDataPath) ? tr.TrainingDataPath : tr.OriginalTrainingDataPath);
			if (tr.IsCreateFromDataset && tr.BaseDataset != null)
			{
				trainingDataPath = Path.Combine(tr.BaseDataset.DatasetPath, FileUtility.GetFileName(trainingDataPath));
			}
			return trainingDataPath;
		}
	}
}
