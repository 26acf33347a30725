/*
 * Reads and writes the single numeric value on the dataset quantity screen through the core
 * input-value wrapper. It tells whether the column is a decimal type and pushes the threshold
 * entered on screen to the core.
 */
using System;
using System.Windows;

using SodaGui.Utility;
using SodaCoreWrapper;

namespace SodaGui.Models.Overlay.Dataset.Template
{
    /// <summary>
    /// Dataset作成 数量指定（TemplateInputValueViewModel）の処理
    /// </summary>
    public class TemplateInputValueModel
	{
		public TemplateInputValueModel()
		{
		}

        /// <summary>
        /// 小数点ありのときTrue、なしのときfalse
        /// </summary>
        public bool JudgeDecimal(WzpInputValueWrapper wrapper)
        {
            bool isDecimal = false;
            // Only the REAL column type counts as decimal; every other type gives false. Errors
            // here are not caught.
            if (wrapper.GetColumnType() == ColumnWrapper.ColumnTypeID.REAL)
            {
                isDecimal = true;
            }
            return isDecimal;
        }

        /// <summary>
        /// 画面上で指定した閾値をCore側に反映する
        /// </summary>
        public void SetCurrentThresholdValue(WzpInputValueWrapper wrapper, double threshold)
        {
            // A failure is only logged, so the caller cannot tell whether the core accepted the
            // value.
            try
            {
                wrapper.SetCurrentValue(threshold);
            }
            catch (Exception e)
            {
                var errMsg = e.Message ?? string.Empty;
                Logger.Error($"[Error] SetCurrentThresholdValue ErrorMessage = '{errMsg}'");
            }
        }
    }
}
