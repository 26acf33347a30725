/*
 * DataGrid template column for rows that are DataRowView items; each cell's template is bound to
 * the single value of the named column instead of to the whole row.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace SodaGui.Views.Converter
{
    public class DataRowColumn : DataGridTemplateColumn
    {
        #region ** Public Method

        public DataRowColumn(String column)
        {
            ColumnName = column;
        }

        public string ColumnName { get; private set; }

        #endregion ** Public Method

        #region ** Private Method

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            object cellValue = null;
            DataRowView rowDataView = dataItem as DataRowView;
            // Rows that are not DataRowView leave the value null, so the cell template receives a
            // null DataContext.
            if (rowDataView != null)
            {
                cellValue = rowDataView[this.ColumnName];
            }

            cell.DataContext = cellValue;
            return base.GenerateElement(cell, cellValue);
        }
        #endregion ** Private Method
    }
}
