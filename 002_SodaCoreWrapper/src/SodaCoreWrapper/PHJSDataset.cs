/*
 * Holds a dataset name and its list of column names as plain settable properties, with no
 * validation.
 */
using System.Collections.Generic;
using System.Windows;

namespace SodaCoreWrapper
{
    public class PHJSDataset
    {
        private string name_;
        private List<string> columnList_;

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

        public List<string> ColumnList
        {
            get
            {
                // Returns the stored list reference rather than a copy; it is null until a list is
                // assigned.
                return columnList_;
            }
            set
            {
                columnList_ = value;
            }
        }
    } //public class PHJSDataset
}
