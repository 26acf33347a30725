/*
 * Builds the column list and join layout shown for a dataset result, reading them from a
 * ProcessContentWrapper. GetDataTypeList turns one input file's columns into items that pair a
 * name with a type label. GetDatajoinItemList calls GetDataTypeList for every input file except
 * the main one. It pairs each of those files with the next input relation and uses that relation's
 * first left and right keys to find the joined column positions. IsUseDataJoinDataset reports
 * whether any relation exists. Each method catches its own exceptions, logs them, and returns
 * false or whatever list it had built so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SodaCoreWrapper;
using SodaGui.ViewModels.Items;

namespace SodaGui.Models
{
    /// <summary>
    /// DatasetResult DataType Tab Model
    /// </summary>
    public class DatasetResultDataTypeTabModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DatasetResultDataTypeTabModel()
        {
        }

        /// <summary>
        /// Dataset for main file is DataJoin dataset
        /// </summary>
        /// <param name="wrap"></param>
        /// <returns></returns>
        public bool IsUseDataJoinDataset(ProcessContentWrapper wrap)
        {
            // True only when the wrapper reports at least one input relation. If reading the count
            // throws, the error is logged and false is returned, so a failure looks the same as
            // having no join.
            try
            {
                // RelationInfo
                return 0 < wrap.GetInputRelationCount();
            }
            catch (Exception ex)
            {
                string message = ex.Message ?? string.Empty;
                Logger.Error(string.Format(@"[Error] IsUseDataJoinDataset ErrorMessage = '{0}'", message));
                return false;
            }
        }

        /// <summary>
        /// Get data join items
        /// </summary>
        /// <param name="wrap"></param>
        /// <param name="mainDatatypeList"></param>
        /// <param name="mainIndex"></param>
        /// <returns></returns>
        public List<DatasetDatatypeDataJoinItem> GetDatajoinItemList(ProcessContentWrapper wrap, List<DatasetDataTypeItem> mainDatatypeList, int mainIndex)
        {
            // Holds one item per non-main input file. If a wrapper call throws partway through,
            // the items already added are still returned.
            List<DatasetDatatypeDataJoinItem> retList = new List<DatasetDatatypeDataJoinItem>();
            try
            {
                // Input datetype list
                int inputFileCount = wrap.GetInputFileCount();
                // Relations are taken in the order of the non-main files, so relCount falls one
                // behind index once the main file is skipped. Example: with three files and
                // mainIndex 1, file 0 uses relation 0 and file 2 uses relation 1.
                int relCount = 0;
                for (int index = 0; index < inputFileCount; index++)
                {
                    // Main dataset
                    if (index == mainIndex)
                    {
                        continue;
                    }

                    // Related dataset
                    // DataType list
                    List<DatasetDataTypeItem> relatedDatatypeList = GetDataTypeList(wrap, index);

                    // RelationInfo
                    ProcessInputRelationWrapper relationWrap = wrap.GetInputRelation(relCount);
                    CoreStringImmutableListWrapper leftKeys = relationWrap.GetLeftKeys();
                    // Only the first key on each side is used, so a relation with several keys is
                    // reduced to its first column pair.
                    var leftKey = leftKeys.ToStringList().FirstOrDefault();
                    CoreStringImmutableListWrapper rightKeys = relationWrap.GetRightKeys();
                    string rightKey = rightKeys.ToStringList().FirstOrDefault();

                    // When no column name equals the key, FirstOrDefault returns null, and
                    // IndexOf(null) then gives -1 as long as the list holds no null entries. A
                    // null key never matches, because Name.Equals(null) is false.
                    int relatedIndex = relatedDatatypeList.IndexOf(relatedDatatypeList.FirstOrDefault(relItem => relItem.Name.Equals(rightKey)));
                    int selectedMainColumnindex = mainDatatypeList.IndexOf(mainDatatypeList.FirstOrDefault(mainItem => mainItem.Name.Equals(leftKey)));
                    int selectedRelatedColumnindex = relatedIndex;

                    DatasetDatatypeDataJoinItem datajoinItem = new DatasetDatatypeDataJoinItem(selectedMainColumnindex, selectedRelatedColumnindex, relatedDatatypeList);
                    retList.Add(datajoinItem);
                    relCount++;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("[Error] GetDatajoinItemList Error='{0}'", ex.Message));
            }
            return retList;
        }

        /// <summary>
        /// Get data type list
        /// </summary>
        /// <param name="contentWrap"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public List<DatasetDataTypeItem> GetDataTypeList(ProcessContentWrapper contentWrap, int index)
        {
            // Comes back empty for a null wrapper, and partly filled if an exception stops the
            // column loop.
            List<DatasetDataTypeItem> datatypeList = new List<DatasetDataTypeItem>();
            try
            {
                // Null check
                if (null == contentWrap)
                {
                    return datatypeList;
                }
                // Input datetype list
                ProcessColumnListWrapper listWrapper = contentWrap.GetInputFileColumns(index);
                for (int colIndex = 0; colIndex < listWrapper.GetColumnCount(); colIndex++)
                {
                    var column = listWrapper.GetColumn(colIndex);
                    string showName = column.GetName().GetStr();
                    ColumnWrapper.ColumnTypeID columnType = column.GetType();

                    // Convert type
                    string showType = string.Empty;
                    // REAL and INTEGER share the Number label. Any other column type is still
                    // listed with its name, but its type string stays empty.
                    switch (columnType)
                    {
                        case ColumnWrapper.ColumnTypeID.DATE:
                            showType = Properties.Resources.IDS_Enum_TrainingDataType_Date;
                            break;
                        case ColumnWrapper.ColumnTypeID.REAL:
                        case ColumnWrapper.ColumnTypeID.INTEGER:
                            showType = Properties.Resources.IDS_Enum_TrainingDataType_Number;
                            break;
                        case ColumnWrapper.ColumnTypeID.STRING:
                            showType = Properties.Resources.IDS_Enum_TrainingDataType_String;
                            break;
                        case ColumnWrapper.ColumnTypeID.TEXT:
                            showType = Properties.Resources.IDS_Enum_TrainingDataType_Text;
                            break;
                    }
                    DatasetDataTypeItem item = new DatasetDataTypeItem(showName, showType);
                    datatypeList.Add(item);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("[Error] GetDataTypeList Error='{0}'", ex.Message));
            }
            return datatypeList;
        }
    }
}
