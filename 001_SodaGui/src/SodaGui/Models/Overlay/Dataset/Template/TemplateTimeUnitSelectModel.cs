/*
 * Supports the time unit selection step of the template wizard. It reads the units a wizard page
 * allows, maps each unit to a display label, and passes the user's choice back to the page. The
 * selectable item pairs a unit with its label and a selection flag that starts false.
 */
using System;
using System.Collections.Generic;
using SodaCoreWrapper;

namespace SodaGui.Models.Overlay.Dataset.Template
{
    /// <summary>
    /// タイムユニット選択のアイテム
    /// </summary>
    public class SelectableTimeUnitItem
    {
        public SelectableTimeUnitItem(SodaCoreWrapper.TimeUnitType type, string dispName)
        {
            this.Type = type;
            this.DispName = dispName;
            this.IsSelected = false;
        }

        public TimeUnitType Type { get; private set; }

        public string DispName { get; private set; }

        /// <summary>
        /// IsSelected is a plain property that raises no change notification.
        /// </summary>
        public bool IsSelected { get; set; }
    }

    public class TemplateTimeUnitSelectModel
    {
        public TemplateTimeUnitSelectModel()
        {
        }

        #region Wrapper基底

        /// <summary>
        /// Any exception from the wrapper reaches the caller; the empty list is only the starting
        /// value.
        /// </summary>
        public List<TimeUnitType> GetAvailableUnits(WzpTimeUnitSelectWrapper wrapper)
        {
            List<TimeUnitType> typeList = new List<TimeUnitType>();

            try
            {
                typeList = wrapper.GetAvailableUnits();
            }
            catch(Exception exp)
            {
                throw exp;
            }

            return typeList;
        }

        /// <summary>
        /// Maps each of the six listed units to a fixed Japanese label. Any other value, for
        /// example a unit the switch does not name, gives an empty string, so callers get no label
        /// rather than an error.
        /// </summary>
        public string GetTimeUnitTypeString(TimeUnitType type)
        {
            string retStr;
            switch (type)
            {
                case SodaCoreWrapper.TimeUnitType.YEAR:
                    retStr = "年ごと";
                    break;
                case SodaCoreWrapper.TimeUnitType.MONTH:
                    retStr = "月ごと";
                    break;
                case SodaCoreWrapper.TimeUnitType.DAY:
                    retStr = "日ごと";
                    break;
                case SodaCoreWrapper.TimeUnitType.HOUR:
                    retStr = "時間ごと";
                    break;
                case SodaCoreWrapper.TimeUnitType.SECOND:
                    retStr = "秒ごと";
                    break;
                case SodaCoreWrapper.TimeUnitType.WEEK:
                    retStr = "週ごと";
                    break;
                default:
                    retStr = string.Empty;
                    break;
            }
            return retStr;
        }

        /// <summary>
        /// 時間による集計を行うための、時間単位の選択。
        /// </summary>
        /// <param name="selectedUnitType">選択された時間単位。</param>
        public void SetTimeUnitType(WzpTimeUnitSelectWrapper wrapper,TimeUnitType selectedUnitType)
        {
            try
            {
                wrapper.SetSelectedUnitId(selectedUnitType);
            }
            catch (Exception exp)
            {
                string errorMessage = exp.Message ?? string.Empty;
                Logger.Error($"[Error] SetTimeUnitType ErrorMessage = '{errorMessage}'");
            }

        }
        #endregion
    }
}
