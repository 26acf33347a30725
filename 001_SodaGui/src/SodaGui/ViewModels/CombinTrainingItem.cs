/*
 * Groups a file name with an observable collection of training data items and a first-item flag,
 * starting with an empty collection and the flag false.
 */
using System.Collections.ObjectModel;
using SodaGui.ViewModels.Items;

namespace SodaGui.ViewModels
{
    public class CombinTrainingItem
    {
        public string FileName { get; set; }
        public ObservableCollection<TrainingDataItem> TrainingDatas { get; set; }
        public bool IsFirstItem { get; set; }

        public CombinTrainingItem()
        {
            TrainingDatas = new ObservableCollection<TrainingDataItem>();
            IsFirstItem = false;
        }
    }
}
