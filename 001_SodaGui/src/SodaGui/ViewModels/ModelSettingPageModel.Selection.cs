/*
 * Builds and reacts to the selection controls of the model settings page for three kinds of list
 * items: trained models, datasets and data insights. GetEvaluationTypeItems fills a
 * sort/evaluation combo box through AddEvaluationTypeItem, which keeps one entry per
 * EvaluationType. The three order handlers first strip the placeholder "select order" entry from
 * their combo list and then re-sort the item list. They share the lockEvaluationTypeItems flag
 * with HasEvaluationType as their search helper. OnSelectModel dispatches a clicked item to
 * SetActiveModel, SetActiveDataset or SetActiveInsight, which ask Model to mark it active and then
 * refresh page state and logging.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Overlay;

namespace SodaGui.ViewModels
{
    public partial class ModelSettingPageModel : ProjectModelPageModel
    {
        /// <summary>
        /// Returns an empty collection when learnedList is null or empty, but the entries
        /// themselves come from GetAllLearnedItem(itemType), not from learnedList. For training
        /// items, each distinct PredictionType adds its block of entries. Because
        /// AddEvaluationTypeItem skips values already present, several types give one merged list
        /// in first-added order. For example, binary plus multi-class yields UpdateDate, Default,
        /// Name, AUC, Accuracy, Precision, Recall, F_measure, PrecisionAvg, RecallAvg,
        /// F_measureAvg, with Accuracy listed once. An item type other than the three handled here
        /// yields an empty list.
        /// </summary>
        private ObservableCollection<ComboBoxItemContext> GetEvaluationTypeItems(ObservableCollection<ModelListItem> learnedList, ModelListItemType itemType)
        {
            ObservableCollection<ComboBoxItemContext> result = new ObservableCollection<ComboBoxItemContext>();
            if (learnedList == null || !(learnedList != null && learnedList.Any()))
            {
                return result;
            }

            if (itemType == ModelListItemType.Training)
            {
                var items = GetAllLearnedItem(itemType);
                List<PredictionType> types = new List<PredictionType>();
                // The foreach casts every learned item to TrainingItem, so this branch expects the
                // Training list to hold only that type.
                foreach (TrainingItem item in items)
                {
                    if (!types.Contains(item.PredictionType)) types.Add(item.PredictionType);
                }

                // An Unset prediction type offers only the date and name orders, with no metric
                // entries.
                if (types.Contains(PredictionType.Unset))
                {
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_SortType_UpdateDate, EvaluationType.UpdateDate);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_ProjectViewer_CreateDateTime, EvaluationType.Default);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_SortType_Name, EvaluationType.Name);
                }

                if (types.Contains(PredictionType.BinaryClassification))
                {
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_SortType_UpdateDate, EvaluationType.UpdateDate);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_ProjectViewer_CreateDateTime, EvaluationType.Default);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_SortType_Name, EvaluationType.Name);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_EvaluationType_AUC, EvaluationType.AUC);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_EvaluationType_Accuracy, EvaluationType.Accuracy);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_EvaluationType_Precision, EvaluationType.Precision);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_EvaluationType_Recall, EvaluationType.Recall);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_EvaluationType_F_measure, EvaluationType.F_measure);
                }

                if (types.Contains(PredictionType.MultiClassification))
                {
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_SortType_UpdateDate, EvaluationType.UpdateDate);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_ProjectViewer_CreateDateTime, EvaluationType.Default);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_SortType_Name, EvaluationType.Name);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_EvaluationType_Accuracy, EvaluationType.Accuracy);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_EvaluationType_PrecisionAvg, EvaluationType.PrecisionAvg);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_EvaluationType_RecallAvg, EvaluationType.RecallAvg);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_EvaluationType_F_measureAvg, EvaluationType.F_measureAvg);
                }

                // Numerical and timeline prediction share one set of error metrics, so having
                // either type adds the same entries.
                if (types.Contains(PredictionType.NumericalPrediction) || types.Contains(PredictionType.TimelinePrediction))
                {
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_SortType_UpdateDate, EvaluationType.UpdateDate);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_ProjectViewer_CreateDateTime, EvaluationType.Default);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_SortType_Name, EvaluationType.Name);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_EvaluationResult_ErrorMedian, EvaluationType.ErrorMedian);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_EvaluationResult_ErrorRateMedian, EvaluationType.ErrorRateMedian);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_EvaluationResult_MeanAbsoluteError, EvaluationType.ErrorMean);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_EvaluationResult_RMSE, EvaluationType.RMSE);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_EvaluationResult_RSquared, EvaluationType.RSquared);
                }
            }
            else if(itemType == ModelListItemType.Dataset)
            {
                // Datasets and data insights have no metrics, so they get only the date and name
                // orders, and only when at least one item exists.
                if (GetAllLearnedItem(itemType).Any())
                {
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_SortType_UpdateDate, EvaluationType.UpdateDate);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_ProjectViewer_CreateDateTime, EvaluationType.Default);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_SortType_Name, EvaluationType.Name);
                }
            }
            else if (itemType == ModelListItemType.DataInsight)
            {
                if (GetAllLearnedItem(itemType).Any())
                {
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_SortType_UpdateDate, EvaluationType.UpdateDate);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_ProjectViewer_CreateDateTime, EvaluationType.Default);
                    this.AddEvaluationTypeItem(result, Properties.Resources.IDS_Enum_SortType_Name, EvaluationType.Name);
                }
            }
            return result;
        }

        /// <summary>
        /// Appends one combo entry unless an entry with the same EvaluationType already exists. In
        /// that case the earlier entry and its text are kept. Both the new value and each existing
        /// Value are compared after going through ToString and Enum.Parse, so an enum value, its
        /// name or its numeric string all match the same member.
        /// </summary>
        private void AddEvaluationTypeItem(ObservableCollection<ComboBoxItemContext> cil, string text, object value)
        {
            if (cil == null) return;
            EvaluationType con = (EvaluationType)Enum.Parse(typeof(EvaluationType), value.ToString());
            foreach (ComboBoxItemContext i in cil)
            {
                if((EvaluationType)Enum.Parse(typeof(EvaluationType), i.Value.ToString()) == con)
                {
                    //target value is the same as existing one.
                    return;
                }
            }
            cil.Add(new ComboBoxItemContext(text, value, false));
        }

        /// <summary>
        /// Routes a selected list item by its runtime type. A null parameter, or an object of any
        /// other type, does nothing.
        /// </summary>
        private void OnSelectModel(object parameter)
        {
            ModelListItemBase mi = parameter as ModelListItemBase;
            if (mi is TrainingItem)
            {
                TrainingItem mlTi = (TrainingItem)mi;
                SetActiveModel(mlTi);
                // For a training item, folders are closed only when not in select-and-delete mode
                // and the item has no parent. The dataset and insight branches do not check that
                // mode.
                if (!this.IsSelectAndDelete)
                {
                    if (mlTi.IsNoParentTrainingItem)
                    {
                        this.CloseAllFolder();
                    }
                }
            }
            else if(mi is DatasetItem)
            {
                DatasetItem dataItem = (DatasetItem)mi;
                SetActiveDataset(dataItem);
                if(dataItem.IsNoParentDatasetItem)
                {
                    this.CloseAllFolder();
                    return;
                }                
            }
            else if (mi is DataInsightItem)
            {
                DataInsightItem insight = (DataInsightItem)mi;
                SetActiveInsight(insight);
                if (insight.IsNoParentDataInsightItem)
                {
                    this.CloseAllFolder();
                }
            }
        }

        /// <summary>
        /// The flag is shared with the dataset and insight order handlers, so a call that arrives
        /// while any of these lists is being edited returns at once. EvaluationType is saved here
        /// and restored in the finally block. This undoes any change made to the bound selection
        /// while entries are removed.
        /// </summary>
        private void OnSelectEvaluationType(object parameter)
        {
            if (this.lockEvaluationTypeItems)
            {
                return;
            }
            EvaluationType beforeEvaluationType = this.EvaluationType;
            try
            {
                this.lockEvaluationTypeItems = true;
                string selectOrder = Properties.Resources.IDS_Enum_EvaluationType_SelectOrder;
                // Delete the setting choice
                int checkSortText = 0;
                do
                {
                    // Removes every Default-valued entry whose text is the "select order" resource
                    // and keeps other Default entries, such as the creation-date one. The search
                    // resumes at the same index after a removal, because the next item has shifted
                    // into that slot. Trace with [Default "select order", UpdateDate, Default
                    // "create date"]: a match at 0 is removed, then a match at 1 has different
                    // text so the index moves to 2, and the search from 2 returns -1, which ends
                    // the loop.
                    checkSortText = this.HasEvaluationType(this.EvaluationTypeItems, EvaluationType.Default, checkSortText);
                    if (checkSortText >= 0)
                    {
                        if (selectOrder.Equals(this.EvaluationTypeItems[checkSortText].Text))
                        {
                            this.EvaluationTypeItems.RemoveAt(checkSortText);
                        }
                        else
                        {
                            checkSortText++;
                        }
                    }
                } while (checkSortText >= 0);
            }
            finally
            {
                this.EvaluationType = beforeEvaluationType;
                this.lockEvaluationTypeItems = false;
            }

            // The placeholder cleanup above runs even when the parameter is not a
            // ComboBoxItemContext. Sorting, evaluation value update and logging happen only for a
            // real item.
            ComboBoxItemContext selectedItem = parameter as ComboBoxItemContext;
            if (selectedItem != null)
            {
                // Enum.ToObject turns the boxed Value back into an EvaluationType. The sort is
                // applied before SetEvaluationValue uses the same target.
                EvaluationType target = (EvaluationType)Enum.ToObject(typeof(EvaluationType), selectedItem.Value);
                this.SortModelItems(target);
                this.SetEvaluationValue(target);
                LogSendManager.TrackEvent("ModelListOrderChange");
            }
        }

        /// <summary>
        /// Same cleanup pattern as OnSelectEvaluationType, applied to DatasetOrderItems and
        /// SelectedDatasetOrder. Only the dataset list is re-sorted, and no evaluation value is
        /// set.
        /// </summary>
        private void OnSelectDatasetOrder(object parameter)
        {
            if (this.lockEvaluationTypeItems)
            {
                return;
            }
            EvaluationType beforeEvaluationType = this.SelectedDatasetOrder;
            try
            {
                this.lockEvaluationTypeItems = true;
                string selectOrder = Properties.Resources.IDS_Enum_EvaluationType_SelectOrder;
                // Delete the setting choice
                int checkSortText = 0;
                do
                {
                    checkSortText = this.HasEvaluationType(this.DatasetOrderItems, EvaluationType.Default, checkSortText);
                    if (checkSortText >= 0)
                    {
                        if (selectOrder.Equals(this.DatasetOrderItems[checkSortText].Text))
                        {
                            this.DatasetOrderItems.RemoveAt(checkSortText);
                        }
                        else
                        {
                            checkSortText++;
                        }
                    }
                } while (checkSortText >= 0);
            }
            finally
            {
                this.SelectedDatasetOrder = beforeEvaluationType;
                this.lockEvaluationTypeItems = false;
            }
            ComboBoxItemContext selectedItem = parameter as ComboBoxItemContext;
            if (selectedItem != null)
            {
                EvaluationType target = (EvaluationType)Enum.ToObject(typeof(EvaluationType), selectedItem.Value);
                this.SortDatasetItems(target);
                LogSendManager.TrackEvent("OnSelectDatasetOrder");
            }
        }

        /// <summary>
        /// Same cleanup pattern, applied to DataInsightOrderItems and SelectedDataInsightOrder.
        /// </summary>
        private void OnSelectDataInsightOrder(object parameter)
        {
            if (this.lockEvaluationTypeItems)
            {
                return;
            }
            EvaluationType beforeEvaluationType = this.SelectedDataInsightOrder;
            try
            {
                this.lockEvaluationTypeItems = true;
                string selectOrder = Properties.Resources.IDS_Enum_EvaluationType_SelectOrder;
                // Delete the setting choice
                int checkSortText = 0;
                do
                {
                    checkSortText = this.HasEvaluationType(this.DataInsightOrderItems, EvaluationType.Default, checkSortText);
                    if (checkSortText >= 0)
                    {
                        if (selectOrder.Equals(this.DataInsightOrderItems[checkSortText].Text))
                        {
                            this.DataInsightOrderItems.RemoveAt(checkSortText);
                        }
                        else
                        {
                            checkSortText++;
                        }
                    }
                } while (checkSortText >= 0);
            }
            finally
            {
                this.SelectedDataInsightOrder = beforeEvaluationType;
                this.lockEvaluationTypeItems = false;
            }
            ComboBoxItemContext selectedItem = parameter as ComboBoxItemContext;
            if (selectedItem != null)
            {
                EvaluationType target = (EvaluationType)Enum.ToObject(typeof(EvaluationType), selectedItem.Value);
                this.SortDataInsightItems(target);
                // The tracked event names the order, logging Default as "CreateDate" and any other
                // value by its enum name.
                string order = target == EvaluationType.Default ? "CreateDate" : target.ToString();
                LogSendManager.TrackEvent("SelectInsightOrderChanged:"+ order);
            }
        }

        /// <summary>
        /// Returns the index of the first entry at or after startIndex whose Value parses to the
        /// given type, or -1 when none is found. It also returns -1 for a null or empty list. A
        /// negative startIndex is treated as 0, and a startIndex past the end gives -1 because the
        /// loop never runs.
        /// </summary>
        private int HasEvaluationType(ObservableCollection<ComboBoxItemContext> items, EvaluationType type, int startIndex=0)
        {
            int rst = -1;
            try
            {
                if (items == null || items.Count <= 0)
                {
                    return rst;
                }
                if (startIndex < 0)
                {
                    startIndex = 0;
                }
                for (int i = startIndex; i < items.Count; i++)
                {
                    if ((EvaluationType)Enum.Parse(typeof(EvaluationType), items[i].Value.ToString()) == type)
                    {
                        rst = i;
                        break;
                    }
                }
            }
            catch
            { }

            return rst;
        }

        /// <summary>
        /// Returns the first training item whose IsActive is set, or null when
        /// TrainingModelItemList is null, none is active, or reading the items throws.
        /// </summary>
        private TrainingItem GetActiveModel()
        {
            TrainingItem target = null;
            try
            {
                if(TrainingModelItemList != null)
                {
                    foreach(TrainingItem t in GetAllLearnedItem(ModelListItemType.Training))
                    {
                        if(t.IsActive)
                        {
                            target = t;
                            break;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                string message = ex.Message;
                target = null;
            }
            return target;
        }

        /// <summary>
        /// Passes every training item and the chosen one to Model.SetActive. Page state changes
        /// only when that call succeeds and active is not null. If SetActive reports failure
        /// without setting error, nothing changes and true is returned.
        /// </summary>
        private bool SetActiveModel(TrainingItem active, bool isAfterLearning=false)
        {
            bool error;
            try
            {
                List<TrainingItem> trainingList = new List<TrainingItem>();
                GetAllLearnedItem(ModelListItemType.Training).ForEach(ti => { trainingList.Add((TrainingItem)ti); });
                if(Model.SetActive(trainingList,active, out error) && active!=null)
                {
                    // The previously selected training is saved before SelectedTraining is
                    // replaced, since after the assignment the old one can no longer be reached.
                    // Right after learning this save is skipped.
                    if (!isAfterLearning)
                    {
                        this.SelectedTrItem?.SelectedTraining?.Save();
                    }
                    Training = active.Training;
                    SelectedTrItem.IsAfterLearning = isAfterLearning;
                    SelectedTrItem.SelectedTraining = active.Training;
                    // Evaluation values are refreshed with the current EvaluationType, so the
                    // chosen sort metric carries over to the newly active model.
                    SetEvaluationValue(EvaluationType);
                    // Model-update trainings get a different output menu text, and also the
                    // visible option to output evaluation predictions with reasons.
                    EvaluationOutputText = (this.Training.IsModelUpdateModel)
                        ? Properties.Resources.IDS_ModelCompareTab_Output_EvalPredictFile
                        : Properties.Resources.IDS_ModelListMenu_OutputEvaluatePredFile;

                    IsOutputEvalPredWithReasonVisible = this.Training.IsModelUpdateModel ? true : false;
                    this.IsOutputDataCombineDataVisible = this.Training.IsUseDataCombine? true: false;

                    // The update command re-checks whether it can run, because its state depends
                    // on the now active training.
                    ModelUpdateCmd.RaiseCanExecuteChanged();
                    // Model log info is cleared before the new training's info is set, so the
                    // tracked ModelSelect event carries only the current model.
                    LogSendManager.ClearModelLogInfo();
                    LogSendManager.SetModelInfoLog(Training, false);
                    LogSendManager.TrackEvent("ModelSelect");
                }
            }
            catch
            {
                error = true;

            }
            // On failure the user sees a load-failed message and the item is taken out of
            // TrainingModelItemList. The method then returns false.
            if(error)
            {
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_ModelList_ModelLoadFailed", null, Properties.Resources.IDS_ModelList_ModelLoadFailed);
                Model.ListRemoveLearnedItem(TrainingModelItemList, active);
            }
            return !error;
        }

        /// <summary>
        /// A null dataset is skipped and reported as success. Unlike the model and insight
        /// versions, a failure shows no message box and removes nothing. An exception is only
        /// logged and does not by itself make the result false.
        /// </summary>
        private bool SetActiveDataset(DatasetItem activeDti)
        {
            bool error = false;
            try
            {
                if (activeDti != null)
                {
                    List<DatasetItem> dtlist = new List<DatasetItem>();
                    GetAllLearnedItem(ModelListItemType.Dataset).ForEach(dt => { dtlist.Add((DatasetItem)dt); });
                    if(Model.SetDatasetActive(dtlist,activeDti, out error))
                    {
                        SelectedDatasetItem.SelectedDataset = activeDti.Dataset;
                        LogSendManager.TrackEvent("DatasetSelect");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format(
                    "[Error] ModelSettingPageModel SetActiveDataset Error='{0}'",
                    ex.Message
                ));
            }
            return !error;
        }

        /// <summary>
        /// Follows the same steps as SetActiveModel for data insights, without the save step. It
        /// refreshes the evaluation value, resets insight log info and tracks the selection only on
        /// success with a non-null item.
        /// </summary>
        private bool SetActiveInsight(DataInsightItem activatedItem)
        {
            bool error;
            try
            {
                List<DataInsightItem> trainingList = new List<DataInsightItem>();
                GetAllLearnedItem(ModelListItemType.DataInsight).ForEach(ti => { trainingList.Add((DataInsightItem)ti); });
                if (Model.SetDataInsightActive(trainingList, activatedItem, out error) && activatedItem != null)
                {
                    SelectedDataInsightItem.Selected = activatedItem.DataInsight;
                    SetEvaluationValue(EvaluationType);
                    LogSendManager.ClearInsightLogInfo();
                    LogSendManager.SetInsightLogInfo(activatedItem.DataInsight);
                    LogSendManager.TrackEvent("DataInsightSelect");
                }
            }
            catch
            {
                error = true;

            }
            // On failure the shared load-failed message is shown and the item is passed to
            // Model.ListRemoveLearnedItem together with TrainingModelItemList.
            if (error)
            {
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_ModelList_ModelLoadFailed", null, Properties.Resources.IDS_ModelList_ModelLoadFailed);
                Model.ListRemoveLearnedItem(TrainingModelItemList, activatedItem);
            }
            return !error;
        }
    }
}
