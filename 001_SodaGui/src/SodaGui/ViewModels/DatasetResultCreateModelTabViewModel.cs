/*
 * Builds a dataset result tab that lists the models trained from the selected dataset. Whenever
 * the shared selected-dataset item raises PropertyChanged, UpdateProperties rebuilds
 * DispTrainingCollction from the shared TrainingCollection. It matches the file names in the
 * dataset's CreateTrainingPaths against each training's path, puts the newest end time first, and
 * sets IsExistCreateModel. Choosing an entry raises selectModelEvent, unless the settings manager
 * is in select-and-delete mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;

using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Bases;
using SodaGui.Models;
using SodaGui.Utility;

namespace SodaGui.ViewModels
{
    public class DatasetResultCreateModelTabViewModel : ViewModelBase
    {
        private bool isExistCreateModel = false;

        /// <summary>
        /// Raised with the chosen TrainingItem, and only when the command parameter is one.
        /// </summary>
        public event Action<TrainingItem> selectModelEvent;

        public DatasetResultCreateModelTabViewModel(Frame frame, SelectedDatasetItem dtitem, ObservableCollection<ModelListItem> trainingCollection) : base(frame)
        {
            this.SelectedDatasetItem = dtitem;
            this.SelectedDatasetItem.PropertyChanged += SelectedDtItem_PropertyChanged;

            this.TrainingCollection = trainingCollection;
            this.DispTrainingCollction = new ObservableCollection<TrainingItem>();
            this.ModelSelectCmd = new SimpleCommand(OnModelSelect, CanSelectModel);

            this.IsExistCreateModel = false;
        }

        public SelectedDatasetItem SelectedDatasetItem { get; private set; }

        public ICommand ModelSelectCmd { get; private set; }

        public DataSet Dataset { get; private set; }

        public ObservableCollection<ModelListItem> TrainingCollection { get; private set; }

        public ObservableCollection<TrainingItem> DispTrainingCollction { get; private set; }

        public bool IsExistCreateModel
        {
            get
            {
                return isExistCreateModel;
            }
            set
            {
                SetProperty(ref isExistCreateModel, value, nameof(IsExistCreateModel));
            }
        }

        public void UpdateProperties()
        {
            try
            {
                // The list is cleared first, so it stays empty when no dataset is selected or the
                // dataset has no creation paths.
                DispTrainingCollction.Clear();
                var dataset = SelectedDatasetItem.SelectedDataset;
                if ((dataset != null) && dataset.CreateTrainingPaths.Any())
                {
                    List<TrainingItem> itemList = new List<TrainingItem>();
                    foreach (ModelListItem tr_item in TrainingCollection)
                    {
                        // Margin entries are skipped. Only entries of type Training are read, and
                        // their learn items are cast to TrainingItem.
                        if (tr_item.IsMarginItem)
                        {
                            continue;
                        }
                        foreach (var learn_item in tr_item.ProjectLearnItems)
                        {
                            if (tr_item.Type == ModelListItemType.Training)
                            {
                                var curTrainingItem = learn_item as TrainingItem;
                                // Trainings without a name are left out of the candidates.
                                if (curTrainingItem.Training.Name != null)
                                {
                                    itemList.Add(curTrainingItem);
                                }
                            }
                        }
                    }

                    // パス情報からリストを抽出
                    List<TrainingItem> resultList = new List<TrainingItem>();
                    foreach (var tmPath in dataset.CreateTrainingPaths)
                    {
                        // Only the file-name parts from FileUtility.GetFileName are compared,
                        // using case-sensitive ordinal string equality. If several trainings share
                        // a name, the first one in TrainingCollection order wins, and a path with
                        // no match is dropped.
                        TrainingItem resultItem = itemList.FirstOrDefault(ti => FileUtility.GetFileName(ti.Training.TrainingPath).Equals(FileUtility.GetFileName(tmPath)));
                        if (resultItem != null)
                        {
                            resultList.Add(resultItem);
                        }
                    }

                    // 作成日順で並び替え
                    resultList = resultList.OrderByDescending((trainingitem) => trainingitem.Training.TrainingEndTime).ToList();
                    // Items are added in sorted order, latest TrainingEndTime first. A path listed
                    // twice in CreateTrainingPaths adds its training twice.
                    resultList.ForEach((tmi) =>
                    {
                        DispTrainingCollction.Add(tmi);
                    });
                }
                // True only when at least one created model was matched.
                IsExistCreateModel = DispTrainingCollction.Any();
            }
            catch(Exception e)
            {
                // Errors are logged and swallowed. IsExistCreateModel then keeps whatever value it
                // had before.
                Logger.Error($"[Error] {nameof(DatasetResultCreateModelTabViewModel)} {nameof(UpdateProperties)} Error='{e.Message}'");
            }
        }

        private void SelectedDtItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.UpdateProperties();
        }

        private void OnModelSelect(object parameter)
        {
            if (parameter is TrainingItem)
            {
                this.selectModelEvent?.Invoke(parameter as TrainingItem);
            }
        }

        private bool CanSelectModel(object parameter)
        {
            // While IsSelectAndDelete is set on the inherited settings manager, the command is
            // disabled and clicks on list entries do nothing.
            return !this.observableSettingManager.IsSelectAndDelete;
        }
    }
}
