/*
 * Keeps one aggregation column's name, column type and list of method names as settable
 * properties; each setter stores the given value as is, with no check for null.
 */
using System.Collections.Generic;
using System.Windows;

namespace SodaCoreWrapper
{
    public partial class PHJSAggregationColumn
    {
        private unsafe sodacore.ProcessHorizontalJoinSetting_i* ptr_;
        private int relIndex_;
        private int aggColumnIndex_;
        private string name_;
        private ColumnWrapper.ColumnTypeID columnType_;
        private List<string> methodList_;

        public string Name
        {
            get
            {
                return name_;
            }
            set
            {
                name_ = value;
            }
        }

        public ColumnWrapper.ColumnTypeID ColumnType
        {
            get
            {
                return columnType_;
            }
            set
            {
                columnType_ = value;
            }
        }

        public List<string> MethodList
        {
            get
            {
                // The getter hands back the stored list itself, not a copy, so adding to or
                // removing from it changes this column's methods directly.
                return methodList_;
            }
            set
            {
                methodList_ = value;
            }
        }
    } //public class PHJSAggregationColumn
}
