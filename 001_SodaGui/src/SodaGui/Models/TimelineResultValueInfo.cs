/*
 * Holds one row of timeline accuracy metrics as raw doubles and exposes them as formatted strings
 * for display, with ItemIndex and IsBoldBackGroundColor carried along for the view.
 */
using System;
using SodaGui.Utility;

namespace SodaGui.Models
{
	public class TimelineResultValueInfo
	{
		public string BeforeDayValue { get; set; }
		public double ErrorMedium { get; set; }
		public string DispErrorMedium
		{
			get
			{
				return ValueUtility.PredaValueToString(ErrorMedium);
			}
		}
		public double ErrorRateMedium { get; set; }
		public string DispErrorRateMedium
		{
			get
			{
				// The P2 format does the scaling by 100 itself, so 0.1234 shows as 12.34 percent.
				return ValueUtility.ToString(ErrorRateMedium, "{0:P2}");
			}
		}
		public double MAE { get; set; }
		public string DispMAE
		{
			get
			{
				return ValueUtility.ToString(MAE, "{0:0.0000}");
			}
		}
		public double RMSE { get; set; }
		public string DispRMSE
		{
			get
			{
				return ValueUtility.ToString(RMSE, "{0:0.0000}");
			}

		}
		public double RSquared { get; set; }
		public string DispRSquared
		{
			get
			{
				return ValueUtility.ToString(RSquared, "{0:0.0000}");
			}
		}
		public double Coverage { get; set; }
		public string DispCoverage
		{
			get
			{
				// NaN shows as --%. Otherwise the ratio is scaled by hand because the percent sign
				// is outside the format item and is literal: 0.876 becomes 87.6, shown with no
				// decimals.
				string sRetCoverage = null;
				if (!Double.IsNaN(Coverage))
				{
					sRetCoverage = ValueUtility.ToString((Coverage * 100), "{0:0}%");
				}
				else
				{
					sRetCoverage = "--%";
				}

				return sRetCoverage;
			}
		}
		public bool IsBoldBackGroundColor { get; set; }
		public int ItemIndex { get; set; }
	}
}
