
/*
 * Lets the user choose a column and a boundary value that splits the evaluation data, and stores
 * the choice in the given Training. The constructor fills the combo list with the usable Date and
 * Number columns. It auto-selects the first one, whose statistics supply a default boundary, and
 * then overrides that default with any range already saved on the Training. Setting TimeType
 * switches the visibility flags between the single data-order field and the year-to-second fields.
 * OnDecision parses the visible fields, converts them to a number or Unix seconds, and writes the
 * range, its type and its column name together only when every step succeeds.
 */
using SodaCoreWrapper;

using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay
{
	public class EvaluationRangeSelectViewModel : SharedPropertyBase
	{
		#region Constructor and destructor.

		/// <summary>
		/// Text fields start empty before SetCmbBoxItem runs because OnSelectedTarget fills them.
		/// The saved-range block comes last so a stored range replaces the computed default.
		/// OnSelectedTarget still writes the RangeEvalParam properties on Training even when a
		/// saved range is restored afterwards.
		/// </summary>
		public EvaluationRangeSelectViewModel(Training tm, string targetName)
		{
			Training = tm;
			CloseCmd = new SimpleCommand(OnClose);
			DecisionCmd = new SimpleCommand(OnDecision);
			TargetColumnList = new ObservableCollection<ComboBoxItemContext>();
			SelectedTargetCmd = new SimpleCommand(OnSelectedTarget);
			SelectedCmbValue = null;
			DataOrderText = string.Empty;
			YearText = string.Empty;
			MonthText = string.Empty;
			DayText = string.Empty;
			HourText = string.Empty;
			MinuteText = string.Empty;
			SecondText = string.Empty;

			SetCmbBoxItem(targetName);

			// Restores only when both a range value and a real unit were saved. If the saved
			// column name matches no listed column, FirstOrDefault yields null, SelectedCmbValue
			// becomes null and OnDecision reports an error until another column is picked.
			if (Training.EvaluationRange != null && Training.EvaluationRangeType != TimeUnitType.UNSPECIFIED) {
				SelectedCmbValue = (TrainingData)TargetColumnList.FirstOrDefault(col => ((TrainingData)col.Value).Name.Equals(Training.EvaluationRangeColumnname))?.Value;
				TimeType = Training.EvaluationRangeType;
				// Setting TimeType just before this call matters, because SetRangeText branches on
				// the TimeType property rather than on its argument.
				SetRangeText(TimeType, Training.EvaluationRange);
			}
		}

		#endregion

		#region Bindig Properties.

		/// <summary>
		/// Raised only after a successful decision, after Training is updated and before the
		/// overlay closes.
		/// </summary>
		public Action DecisionEvent { get; set; }

		public ICommand CloseCmd { get; private set; }

		public ICommand DecisionCmd { get; private set; }

		/// <summary>
		/// Runs OnSelectedTarget with the command parameter; a parameter that is not a TrainingData
		/// is ignored.
		/// </summary>
		public ICommand SelectedTargetCmd { get; private set; }

		public Training Training { get; private set; }

		public ObservableCollection<ComboBoxItemContext> TargetColumnList {
			get {
				return this._targetColumnList;
			}
			private set {
				this.SetProperty(ref this._targetColumnList, value);
			}
		}

		public TrainingData SelectedCmbValue {
			get {
				return this._selectedCmbValue;
			}
			set {
				this.SetProperty(ref this._selectedCmbValue, value);
			}
		}

		public TimeUnitType TimeType {
			get {
				return this._timeType;
			}
			private set {
				this.SetProperty(ref this._timeType, value);
				// SetTimeType runs on every set, even when the value is unchanged, so the
				// visibility flags always match the current unit.
				this.SetTimeType();
			}
		}

		public bool IsYearVisible {
			get {
				return this._isYearVisible;
			}
			private set {
				this.SetProperty(ref this._isYearVisible, value);
			}
		}

		public bool IsMonthVisible {
			get {
				return this._isMonthVisible;
			}
			private set {
				this.SetProperty(ref this._isMonthVisible, value);
			}
		}

		public bool IsDayVisible {
			get {
				return this._isDayVisible;
			}
			private set {
				this.SetProperty(ref this._isDayVisible, value);
			}
		}

		public bool IsHourVisible {
			get {
				return this._isHourVisible;
			}
			private set {
				this.SetProperty(ref this._isHourVisible, value);
			}
		}

		public bool IsMinuteVisible {
			get {
				return this._isMinuteVisible;
			}
			private set {
				this.SetProperty(ref this._isMinuteVisible, value);
			}
		}

		public bool IsSecondVisible {
			get {
				return this._isSecondVisible;
			}
			private set {
				this.SetProperty(ref this._isSecondVisible, value);
			}
		}

		public bool IsDataOrderVisible {
			get {
				return this._isdataOrderVisible;
			}
			private set {
				this.SetProperty(ref this._isdataOrderVisible, value);
			}
		}

		public string DataOrderText {
			get {
				return this._dataOrderText;
			}
			set {
				this.SetProperty(ref this._dataOrderText, value);
			}
		}

		public string YearText {
			get {
				return this._yearText;
			}
			set {
				this.SetProperty(ref this._yearText, value);
			}
		}

		public string MonthText {
			get {
				return this._monthText;
			}
			set {
				this.SetProperty(ref this._monthText, value);
			}
		}

		public string DayText {
			get {
				return this._dayText;
			}
			set {
				this.SetProperty(ref this._dayText, value);
			}
		}

		public string HourText {
			get {
				return this._hourText;
			}
			set {
				this.SetProperty(ref this._hourText, value);
			}
		}

		public string MinuteText {
			get {
				return this._minuteText;
			}
			set {
				this.SetProperty(ref this._minuteText, value);
			}
		}

		public string SecondText {
			get {
				return this._secondText;
			}
			set {
				this.SetProperty(ref this._secondText, value);
			}
		}

		/// <summary>
		/// True after date fields were filled from a timestamp, false after a data-order value was
		/// shown.
		/// </summary>
		public bool IsTimelineColumn {
			get {
				return this._isTimelineColumn;
			}
			private set {
				this.SetProperty(ref this._isTimelineColumn, value);
			}
		}

		#endregion

		#region Private members.

		private TimeUnitType _timeType;

		private ObservableCollection<ComboBoxItemContext> _targetColumnList;

		private TrainingData _selectedCmbValue;

		private bool _isYearVisible;
		private bool _isMonthVisible;
		private bool _isDayVisible;
		private bool _isHourVisible;
		private bool _isMinuteVisible;
		private bool _isSecondVisible;
		private bool _isdataOrderVisible;

		private string _dataOrderText;
		private string _yearText;
		private string _monthText;
		private string _dayText;
		private string _hourText;
		private string _minuteText;
		private string _secondText;
		private bool _isTimelineColumn;

		#endregion

		#region Private Methods.

		/// <summary>
		/// Cancels without touching Training; only the top overlay layer closes.
		/// </summary>
		private void OnClose(object parameter)
		{
			LogSendManager.TrackEvent("CancelRangeSelect");

			OverlayOnOverlayViewModel.Instance.CloseOverlay();
		}

		/// <summary>
		/// For date units, the fields below the chosen unit are forced to their lowest values
		/// before parsing. For example, with MONTH, Year "2020" and Month "3", the code builds
		/// 2020-03-01 00:00:00. SECOND and any other unit keep every field as typed.
		/// </summary>
		private void OnDecision(object parameter)
		{
			LogSendManager.TrackEvent("RangeSelectDecision");

			// No column chosen: show the error and leave Training unchanged.
			if (SelectedCmbValue == null) {
				MsgBoxPresenter.ShowOverlayMessageBox("IDS_EvalRange_Error_FailedSetRangeValue", null, Properties.Resources.IDS_EvalRange_Error_FailedSetRangeValue);
				return;
			}

			var isSuccess = true;

			// The DateTime constructor throws for impossible dates such as month 13 or February
			// 30; the catch turns that into the same error message as a parse failure.
			try {
				if (TimeType == TimeUnitType.DATAORDER) {
					// Data-order ranges are stored as a double, for example "12.5" becomes 12.5.
					var success = double.TryParse(DataOrderText, out double value);
					if (success) {
						Training.EvaluationRange = value;
					}
					else {
						isSuccess = false;
					}
				}
				else {
					long value = 0;
					if (TimeType == TimeUnitType.YEAR) {
						MonthText = "1";
						DayText = "1";
						HourText = "0";
						MinuteText = "0";
						SecondText = "0";
					}
					else if (TimeType == TimeUnitType.MONTH) {
						DayText = "1";
						HourText = "0";
						MinuteText = "0";
						SecondText = "0";
					}
					else if (TimeType == TimeUnitType.DAY) {
						HourText = "0";
						MinuteText = "0";
						SecondText = "0";
					}
					else if (TimeType == TimeUnitType.HOUR) {
						MinuteText = "0";
						SecondText = "0";
					}
					else if (TimeType == TimeUnitType.MINUTE) {
						SecondText = "0";
					}

					var successYear = int.TryParse(YearText, out int year);
					var successMonth = int.TryParse(MonthText, out int month);
					var successDay = int.TryParse(DayText, out int day);
					var successHour = int.TryParse(HourText, out int hour);
					var successMinute = int.TryParse(MinuteText, out int minute);
					var successSecond = int.TryParse(SecondText, out int second);

					if (successYear && successMonth && successDay && successHour && successMinute && successSecond){
						// Date ranges are stored as the long returned by
						// ValueUtility.ConvertUnixTimeSeconds.
						value = ValueUtility.ConvertUnixTimeSeconds(new DateTime(year, month, day, hour, minute, second));
						Training.EvaluationRange = value;
					}
					else {
						isSuccess = false;
					}
				}
			}
			catch (Exception) {
				isSuccess = false;
			}

			// Type and column name are committed only alongside a successfully stored range, so
			// the constructor's restore sees a matching set.
			if (isSuccess) {
				Training.EvaluationRangeType = TimeType;
				Training.EvaluationRangeColumnname = SelectedCmbValue.Name;
				DecisionEvent?.Invoke();
				OverlayOnOverlayViewModel.Instance.CloseOverlay();
			}
			else {
				MsgBoxPresenter.ShowOverlayMessageBox("IDS_EvalRange_Error_FailedSetRangeValue", null, Properties.Resources.IDS_EvalRange_Error_FailedSetRangeValue);
			}
		}

		/// <summary>
		/// Offers every column except the target column and unused columns, and keeps only Date and
		/// Number types. With an empty list nothing is selected and all fields stay empty, so a
		/// decision only shows the error.
		/// </summary>
		private void SetCmbBoxItem(string targetName)
		{
			foreach (var data in Training.TrainingDatas) {
				if (!data.Name.Equals(targetName) && data.IsUsed) {
					if (data.DataType == TrainingDataType.Date || data.DataType == TrainingDataType.Number) {
						TargetColumnList.Add(new ComboBoxItemContext(data.Name, data));
					}
				}
			}

			if (TargetColumnList.Any()) {
				SelectedCmbValue = (TrainingData)TargetColumnList.FirstOrDefault().Value;
				// Computes the default boundary for the auto-selected column, the same as if the
				// user had picked it.
				OnSelectedTarget(SelectedCmbValue);
			}
		}

		/// <summary>
		/// Clears all fields and chooses the unit: DATAORDER for Number columns, otherwise the unit
		/// suggested by the statistics. It then computes a default boundary with factor 0.9 plus
		/// min and max strings and records them in Training's RangeEvalParam properties. Any
		/// exception is only logged, which can leave the fields cleared.
		/// </summary>
		private void OnSelectedTarget(object parameter)
		{
			var trainingData = parameter as TrainingData;

			try {
				if (trainingData != null) {
					DataOrderText = string.Empty;
					YearText = string.Empty;
					MonthText = string.Empty;
					DayText = string.Empty;
					HourText = string.Empty;
					MinuteText = string.Empty;
					SecondText = string.Empty;

					var statics = trainingData.Column.GetStatistics();

					if (trainingData.DataType == TrainingDataType.Number) {
						TimeType = TimeUnitType.DATAORDER;
					}
					else {
						TimeType = statics.GetAppropriateTimeUnit();
					}
					object rangeValue;
					var defaultValue = string.Empty;
					var maxValue = string.Empty;
					var minValue = string.Empty;
					if (TimeType == TimeUnitType.DATAORDER) {
						rangeValue = statics.GetValueOfMinMaxRange(0.9);
						defaultValue = rangeValue.ToString();
						maxValue = statics.GetMaxValue().ToString();
						minValue = statics.GetMinValue().ToString();
					}
					else if (TimeType == TimeUnitType.UNSPECIFIED || TimeType == TimeUnitType.DATAORDER || TimeType == TimeUnitType.UNSPECIFIED) {
						return;
					}
					else {
						rangeValue = statics.GetDateOfMinMaxRangeByUnixTime(0.9);
						// Date statistics are Unix seconds; defaults and limits are shown as local
						// date-time strings.
						var dateTime = DateTimeOffset.FromUnixTimeSeconds((long)rangeValue).LocalDateTime;
						defaultValue = dateTime.ToString();
						_ = statics.GetMaxDateByUnixTime();
						maxValue = DateTimeOffset.FromUnixTimeSeconds(statics.GetMaxDateByUnixTime()).LocalDateTime.ToString();
						minValue = DateTimeOffset.FromUnixTimeSeconds(statics.GetMinDateByUnixTime()).LocalDateTime.ToString();
					}

					Training.RangeEvalParamBoundary = defaultValue;
					// Index into the full TrainingDatas list, not into the filtered combo list,
					// stored as text.
					Training.RangeEvalParamColumnIndex = Training.TrainingDatas.IndexOf(trainingData).ToString();
					Training.RangeEvalParamDataType = trainingData.DataType.ToString();
					Training.RangeEvalParamMax = maxValue;
					Training.RangeEvalParamMin = minValue;

					SetRangeText(TimeType, rangeValue);
				}
			}
			catch (Exception e) {
				Logger.Error($"[Error] EvaluationRangeSelectViewModel - OnSelectedTarget Error = '{e.Message ?? string.Empty}'");
			}
		}

		/// <summary>
		/// Fills all six date fields even when some are hidden, though OnDecision overwrites the
		/// hidden ones. For example, rangeValue 86400 in a UTC time zone gives 1970-01-02 00:00:00.
		/// </summary>
		private void SetRangeText(TimeUnitType type, object rangeValue)
		{
			if (TimeType == TimeUnitType.DATAORDER) {
				DataOrderText = rangeValue.ToString();
				IsTimelineColumn = false;
			}
			else if(TimeType == TimeUnitType.UNSPECIFIED || TimeType == TimeUnitType.DATAORDER || TimeType == TimeUnitType.UNSPECIFIED) {
				return;
			}
			else {
				var dateTime = DateTimeOffset.FromUnixTimeSeconds((long)rangeValue).LocalDateTime;
				YearText = dateTime.Year.ToString();
				MonthText = dateTime.Month.ToString();
				DayText = dateTime.Day.ToString();
				HourText = dateTime.Hour.ToString();
				MinuteText = dateTime.Minute.ToString();
				SecondText = dateTime.Second.ToString();
				IsTimelineColumn = true;
			}
		}

		/// <summary>
		/// Each date unit shows Year down to that unit, for example HOUR shows year, month, day and
		/// hour. DATAORDER shows only the data-order field, and any other value shows all date
		/// fields.
		/// </summary>
		private void SetTimeType()
		{
			switch (TimeType) {
				case TimeUnitType.YEAR:
					IsDataOrderVisible = false;
					IsYearVisible = true;
					IsMonthVisible = false;
					IsDayVisible = false;
					IsHourVisible = false;
					IsMinuteVisible = false;
					IsSecondVisible = false;
					break;
				case TimeUnitType.MONTH:
					IsDataOrderVisible = false;
					IsYearVisible = true;
					IsMonthVisible = true;
					IsDayVisible = false;
					IsHourVisible = false;
					IsMinuteVisible = false;
					IsSecondVisible = false;
					break;
				case TimeUnitType.DAY:
					IsDataOrderVisible = false;
					IsYearVisible = true;
					IsMonthVisible = true;
					IsDayVisible = true;
					IsHourVisible = false;
					IsMinuteVisible = false;
					IsSecondVisible = false;
					break;
				case TimeUnitType.HOUR:
					IsDataOrderVisible = false;
					IsYearVisible = true;
					IsMonthVisible = true;
					IsDayVisible = true;
					IsHourVisible = true;
					IsMinuteVisible = false;
					IsSecondVisible = false;
					break;
				case TimeUnitType.MINUTE:
					IsDataOrderVisible = false;
					IsYearVisible = true;
					IsMonthVisible = true;
					IsDayVisible = true;
					IsHourVisible = true;
					IsMinuteVisible = true;
					IsSecondVisible = false;
					break;
				case TimeUnitType.SECOND:
					IsDataOrderVisible = false;
					IsYearVisible = true;
					IsMonthVisible = true;
					IsDayVisible = true;
					IsHourVisible = true;
					IsMinuteVisible = true;
					IsSecondVisible = true;
					break;
				case TimeUnitType.DATAORDER:
					IsDataOrderVisible = true;
					IsYearVisible = false;
					IsMonthVisible = false;
					IsDayVisible = false;
					IsHourVisible = false;
					IsMinuteVisible = false;
					IsSecondVisible = false;
					break;
				default:
					IsDataOrderVisible = false;
					IsYearVisible = true;
					IsMonthVisible = true;
					IsDayVisible = true;
					IsHourVisible = true;
					IsMinuteVisible = true;
					IsSecondVisible = true;
					break;
			}
		}

		#endregion
	}
}
