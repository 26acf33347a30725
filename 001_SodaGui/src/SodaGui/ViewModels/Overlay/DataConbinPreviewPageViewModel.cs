/*
 * Builds a read-only preview of a dataset combination from the per-table dataset name lists and
 * the concat info wrapper. Source columns are read in index order and grouped into consecutive
 * runs that share a TableIndex. A run for table 0 becomes the base item, and every other run
 * becomes a horizontal item. The names after the first one in dataSetNamesList[0] become vertical
 * items, which carry no columns. The results are assigned to the bound properties once, at the end
 * of the constructor, and the close command logs an event and closes the overlay.
 */
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.Views.Overlay;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay
{
    public class DataConbinPreviewPageViewModel : SharedPropertyBase
    {
        public DataConbinPreviewPageViewModel(List<List<string>> dataSetNamesList, DataSetConcatInfoWrapper dataSetConcatInfo)
        {
            CloseCommand = new SimpleCommand(OnClose);

            ConbindingDataItem baseDataConbindingItemTmp = null;
            ObservableCollection<ConbindingDataItem> horizontalConbindingDataCollectionTmp = new ObservableCollection<ConbindingDataItem>();
            ObservableCollection<ConbindingDataItem> verticalConbindingDataCollectionTmp = new ObservableCollection<ConbindingDataItem>();

            // Horizontal Conbining Data
            int tableIndex = -1;
            // The grouping assumes columns arrive clustered by table. For a TableIndex sequence of
            // 0,0,1,1,2, the result is a base item with two columns plus horizontal items for
            // table 1 (two columns) and table 2 (one column). If table 0 appears again later, as
            // in 0,1,0, the later run replaces the earlier base item.
            ConbindingDataItem newConbindingDataItem = new ConbindingDataItem();
            int sourceColumnInfoLength = dataSetConcatInfo.GetSourceColumnInfoLength();
            for (int i = 0; i < sourceColumnInfoLength; i++) 
            {
                DataSourceColumnInfo columnInfo = dataSetConcatInfo.GetSourceColumnInfoByIndex(i);
                // A change of table index closes the current run. The initial item starts with
                // tableIndex -1 and no columns, so the first change has nothing to flush and only
                // renames that item.
                if (columnInfo.TableIndex != tableIndex)
                {
                    if (newConbindingDataItem.ColumnNameList.Count > 0) 
                    {
                        if (tableIndex == 0)
                        {
                            baseDataConbindingItemTmp = newConbindingDataItem;
                        }
                        else
                        {
                            horizontalConbindingDataCollectionTmp.Add(newConbindingDataItem);
                        }
                        newConbindingDataItem = new ConbindingDataItem();
                    }
                    tableIndex = columnInfo.TableIndex;

                    // Each item is named after the first name in its table's list, or null if that
                    // list is empty. TableIndex must be a valid index into dataSetNamesList,
                    // otherwise the indexer throws.
                    newConbindingDataItem.LearningDataName = dataSetNamesList[columnInfo.TableIndex].FirstOrDefault();
                }
                newConbindingDataItem.ColumnNameList.Add(columnInfo.ColumnName.GetStr());
            }
            // The loop only flushes a run when the index changes, so the final run is stored here.
            // With no source columns at all, the base item stays null and the horizontal
            // collection stays empty.
            if (newConbindingDataItem.ColumnNameList.Count > 0)
            {
                if (tableIndex == 0)
                {
                    baseDataConbindingItemTmp = newConbindingDataItem;
                }
                else
                {
                    horizontalConbindingDataCollectionTmp.Add(newConbindingDataItem);
                }
            }

            // Vertical Conbining Data
            List<string> dataSetNames0 = dataSetNamesList[0];
            // This starts at 1 because entry 0 of the first list is not turned into a vertical
            // item. For example, the names A, B, C yield vertical items B and C. The list at index
            // 0 is read unconditionally, so dataSetNamesList must not be empty.
            for (int i = 1; i < dataSetNames0.Count; i++) 
            {
                ConbindingDataItem item = new ConbindingDataItem();
                item.LearningDataName = dataSetNames0[i];
                verticalConbindingDataCollectionTmp.Add(item);
            }

            // The collections are built in temporaries and assigned once, so SetProperty raises
            // change notification only with complete data.
            BaseDataConbindingItem = baseDataConbindingItemTmp;
            HorizontalConbindingDataCollection = horizontalConbindingDataCollectionTmp;
            VerticalConbindingDataCollection = verticalConbindingDataCollectionTmp;
        }

        public ICommand CloseCommand { get; private set; }

        ConbindingDataItem baseDataConbindingItem;
        public ConbindingDataItem BaseDataConbindingItem 
        {
            get 
            {
                return baseDataConbindingItem;
            }
            set 
            {
                this.SetProperty(ref this.baseDataConbindingItem, value);
            }
        }

        ObservableCollection<ConbindingDataItem> horizontalConbindingDataCollection;
        public ObservableCollection<ConbindingDataItem> HorizontalConbindingDataCollection 
        {
            get 
            {
                return horizontalConbindingDataCollection;
            }
            set 
            {
                this.SetProperty(ref this.horizontalConbindingDataCollection, value);
            }
        }

        ObservableCollection<ConbindingDataItem> verticalConbindingDataCollection;
        public ObservableCollection<ConbindingDataItem> VerticalConbindingDataCollection 
        {
            get 
            {
                return verticalConbindingDataCollection;
            }
            set 
            {
                this.SetProperty(ref this.verticalConbindingDataCollection, value);
            }
        }

        private void OnClose(object parameter)
        {
            LogSendManager.TrackEvent("CloseDatacombinePreview");

            // This closes the second-level overlay through its shared instance.
            OverlayOnOverlayViewModel.Instance.CloseOverlay();
        }
    }
}
