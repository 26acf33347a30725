/*
 * Reads the raw columns of a data file through the core wrapper and turns each column into a
 * display item for the column list. If reading fails, it logs the error and returns the items
 * built so far, which may be none.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SodaCoreWrapper;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;

namespace SodaGui.Models.Overlay.Dataset.Custom
{
    public class CustomAddProcessModel
    {
        public CustomAddProcessModel()
        {
        }

        public ObservableCollection<DispColumnItem> GetFileDictionary(string path)
        {
            Dictionary<string, string[]> sourceColumnDictionary = new Dictionary<string, string[]>();
            ObservableCollection<DispColumnItem> dispColumnItemList = new ObservableCollection<DispColumnItem>();

            try
            {
                // The row limit of 20 is passed to the reader as given. Each dictionary key
                // becomes a column name, and its string array is kept with the item.
                sourceColumnDictionary = SodaCoreWrapperUtility.ReadRawDataDictionary(path, 20);
                foreach (KeyValuePair<string, string[]> tempCol in sourceColumnDictionary)
                {
                    // Every column gets the same pair of flags, false then true.
                    DispColumnItem dispColumnItem = new DispColumnItem(tempCol.Key, false, true, tempCol.Value);
                    dispColumnItemList.Add(dispColumnItem);
                }
            }
            catch (Exception exp)
            {
                Logger.Error($"[Error] GetFileDictionary Error='{exp.Message}'");
            }

            return dispColumnItemList;
        }
    }
}
