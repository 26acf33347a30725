/*
 * Wraps calls to the core analyzer project for dataset screens. It loads process content from a
 * path and turns its display steps into step items. It also builds data pattern images, reads step
 * previews into a dictionary keyed by column name, and maps core return codes to a message and a
 * message id. PrepareCoreObject must run before the instance methods can use DataAnalezerProject
 * and Culture. Most methods catch exceptions, log them and return whatever was collected before
 * the failure, which is usually empty.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;

using SodaGui.Constants;
using SodaGui.Utility;
using SodaCoreWrapper;

namespace SodaGui.Models.Overlay.Dataset
{
    /// <summary>
    /// Dataset処理関連のCoreラッパー操作をまとめたクラス
    /// </summary>
	public class DatasetWrapperUtility
	{
        public DatasetWrapperUtility()
        {
            // The factory is created once per instance and is later used by PrepareCoreObject to
            // build the project object.
            this.ClassFactory = new SodaClassFactoryWrapper() as SodaClassFactoryWrapper;
        }

        public SodaClassFactoryWrapper ClassFactory
        {
            get; private set;
        }
        #region Data

        /// <summary>
        /// Stays null until PrepareCoreObject runs, and the instance methods depend on it.
        /// </summary>
        public DataAnalyzerProjectWrapper DataAnalezerProject
        {
            get; private set;
        }

        public PathStringWrapper Culture
        {
            get; private set;
        }
        /// <summary>
        /// Each call creates a new project object that replaces the previous one. The culture
        /// string is wrapped so that the step and template lookups return localized text.
        /// </summary>
        public void PrepareCoreObject(string culture)
        {
            this.DataAnalezerProject = this.ClassFactory.CreateObject(typeof(DataAnalyzerProjectWrapper)) as DataAnalyzerProjectWrapper;
            this.Culture = PathStringWrapper.FromString(culture);
        }
        #endregion Data


        /// <summary>
        /// Returns null when PrepareCoreObject has not run yet. Otherwise it returns whatever the
        /// project loads from the given path.
        /// </summary>
        public ProcessContentWrapper GetContentWrap(string dataPath)
        {
            ProcessContentWrapper wrapper = null;

            PathStringWrapper pathWrapper = PathStringWrapper.FromString(dataPath);
            if (DataAnalezerProject != null)
            {
                wrapper = this.DataAnalezerProject.LoadProcessContent(pathWrapper);
            }
            return wrapper;
        }

        /// <summary>
        /// Builds one item per display step, in core order, from that step's name, description,
        /// targets and parameters converted to strings. A null content yields an empty list. This
        /// method has no try/catch, so core errors reach the caller.
        /// </summary>
        public List<ViewModels.Items.ProcessStepItem> GetProcessingStep(ProcessContentWrapper contentWrap)
        {
            var list = new List<ViewModels.Items.ProcessStepItem>();
            if (contentWrap != null)
            {
                var stepCount = (int)contentWrap.GetDisplayStepCount();
                for (var i = 0; i < stepCount; i++)
                {
                    var step = contentWrap.GetDisplayStep(Culture, i);
                    var name = step.GetName().ToString();
                    var desc = step.GetDescription().ToString();
                    var target = step.GetTargets().ToString();
                    var param = step.GetParams().ToString();
                    var item = new ViewModels.Items.ProcessStepItem(name, desc, target, param);
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Looks up the template by id and the data pattern by name, both under Culture, then hands
        /// the pattern to GetDatasetPatternImage. The wizard manager is disposed when the using
        /// block ends. Any failure, including a project that was never prepared, is logged and
        /// yields an empty list.
        /// </summary>
        public List<ViewModels.Items.DataPatternImageItem> GetUsedDataPatternImageList(ProcessContentWrapper contentWrap, string mainImageName)
        {
            List<ViewModels.Items.DataPatternImageItem> imageList = new List<ViewModels.Items.DataPatternImageItem>();
            try
            {
                using (var ctrlWrap = this.DataAnalezerProject.CreateTemplateWizardManager())
                {
                    var templateId = contentWrap.GetTemplateID();
                    CoreStringWrapper dupName = contentWrap.GetDataPatternName();
                    imageList = GetDatasetPatternImage(ctrlWrap.GetTemplateSpecFromName(templateId, this.Culture).GetDataPatternFromName(dupName), mainImageName);
                }
            }
            catch (Exception e)
            {
                Logger.Error($"[Error] GetUsedDataPatternImageList Error='{e.Message}'");
            }
            return imageList;
        }

        /// <summary>
        /// Reads at most CommonConstants.DatasetPreviewRawCount rows of the step's current columns
        /// and returns them column by column. For example, headers A and B with rows [1,2] and [3]
        /// give A → [1,3] and B → [2,""]. Short rows are padded with empty strings, and values
        /// beyond the header count are dropped.
        /// </summary>
        public static Dictionary<string, string[]> GetDatasetPreviewColumnList(WzpProcessorStepWrapper wrapper)
        {
            string[] colHeader = null;
            Dictionary<string, string[]> resultDic = new Dictionary<string, string[]>();
            try
            {
                var columnlist = wrapper.GetStepCurrentColumnList();
                using (RowScannerWrapper rowScan = wrapper.GetStepCurrentPreviewScanner())
                {
                    // The filter limits the scanner to the step's current columns, so the headers
                    // match that list.
                    rowScan.SetColumnFilterWithColumnList(columnlist);
                    rowScan.SetReadLimit(CommonConstants.DatasetPreviewRawCount);
                    List<string>[] previewData;
                    CoreStringListWrapper headers = rowScan.GetHeaderInfo();
                    var headerSize = headers.GetSize();
                    colHeader = new string[headerSize];
                    previewData = new List<string>[headerSize];
                    for (int i = 0; i < headerSize; ++i)
                    {
                        colHeader[i] = headers.GetAt(i).GetStr();
                        previewData[i] = new List<string>();
                    }

                    int rowidx = 0;
                    while (true)
                    {
                        // A null row marks the end of the scan, whether the data ran out or the
                        // read limit was reached.
                        RowWrapper row = rowScan.GetNextRow();
                        if (row == null)
                            break;
                        for (int columnIndex = 0; columnIndex < previewData.Length; columnIndex++)
                        {
                            if (columnIndex < row.GetColumnCount())
                            {
                                var val = row.GetColumnValue(columnIndex).GetStr();
                                previewData[columnIndex].Add(val);
                            }
                            else
                            {
                                previewData[columnIndex].Add(string.Empty);
                            }                                
                        }
                        rowidx++;
                    }

                    var resultData = new string[previewData.Length][];
                    for (int columnIndex = 0; columnIndex < previewData.Length; columnIndex++)
                    {
                        resultData[columnIndex] = previewData[columnIndex].ToArray();
                    }

                    for (int headerIndex = 0; headerIndex < colHeader.Length; headerIndex++)
                    {
                        // The indexer overwrites entries, so if two headers share a name, the
                        // later column's values win.
                        resultDic[colHeader[headerIndex]] = resultData[headerIndex];
                    }
                } 
            }
            catch (Exception e)
            {
                Logger.Error($"[Error] GetDatasetPreviewColumnList Error='{e.Message}'");
            }
            return resultDic;
        }

        /// <summary>
        /// Converts up to two pattern images into display items. The main image comes first if the
        /// pattern contains it, and then the relation image if present. Each item holds a title and
        /// one list of cells per column, read top to bottom. On failure, images already converted
        /// are still returned.
        /// </summary>
        public static List<ViewModels.Items.DataPatternImageItem> GetDatasetPatternImage(DataPatternSpecWrapper dataPatternSpecWrapper, string mainImageName)
        {
            List<ViewModels.Items.DataPatternImageItem> list = new List<ViewModels.Items.DataPatternImageItem>();
            try
            {
                var imageNames = dataPatternSpecWrapper.GetPatternImageNames().ToStringList();
                var names = new List<CoreStringWrapper>();
                if (imageNames.Contains(mainImageName))
                {
                    names.Add(CoreStringWrapper.FromString(mainImageName));
                }
                if (imageNames.Contains(Properties.Resources.IDS_DataPetternImage_RelationName))
                {
                    names.Add(CoreStringWrapper.FromString(Properties.Resources.IDS_DataPetternImage_RelationName));
                }
                foreach (var name in names)
                {
                    var df = dataPatternSpecWrapper.GetPatternImage(name);
                    var rowCount = df.GetRowCount();
                    var title = df.GetTitle().ToString();
                    var colCount = df.GetColCount();

                    // Cells are stored column-major: cells[col] collects that column's cells
                    // across all rows.
                    List<ViewModels.Items.DataPatternImageCellItem>[] cells = new List<ViewModels.Items.DataPatternImageCellItem>[colCount];
                    for (var colIdx = 0; colIdx < colCount; colIdx++)
                    {
                        cells[colIdx] = new List<ViewModels.Items.DataPatternImageCellItem>();
                    }
                    for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
                    {
                        var row = df.GetRowAt(rowIdx);
                        // A null row stops reading that image, so later rows are not shown.
                        if (row == null)
                            break;
                        for (int colIdx = 0; colIdx < cells.Length; colIdx++)
                        {
                            var isEmphasize = false;
                            // Columns missing from a short row become empty cells that are never
                            // emphasized.
                            if (colIdx < row.GetColumnCount())
                            {
                                var style = df.GetCellStyleInfo(rowIdx, colIdx);
                                if (style != null)
                                {
                                    var prop = style.GetForKey(CoreStringWrapper.FromString(CellPropertyName));
                                    if (prop != null)
                                    {
                                        // A cell is emphasized only when its style has
                                        // CellPropertyName set to exactly CellEmphasizeKey.
                                        isEmphasize = prop.GetString().GetStr().Equals(CellEmphasizeKey);
                                    }
                                }
                                var item = new ViewModels.Items.DataPatternImageCellItem(row.GetColumnValue(colIdx).GetStr(), isEmphasize);
                                cells[colIdx].Add(item);
                            }
                            else
                            {
                                var item = new ViewModels.Items.DataPatternImageCellItem(string.Empty, isEmphasize);
                                cells[colIdx].Add(item);
                            }
                        }
                    }
                    var imageRows = cells.ToList();
                    var target = new ViewModels.Items.DataPatternImageItem(title, imageRows);
                    list.Add(target);
                }
            }
            catch (Exception e)
            {
                Logger.Error($"[Error] GetDatasetPatternImage Error='{e.Message}'");
            }
            return list;
        }

        /// <summary>
        /// Key and value looked up in a cell's style info to decide emphasis in
        /// GetDatasetPatternImage.
        /// </summary>
        public const string CellPropertyName = "style_class";
        public const string CellEmphasizeKey = "emphasize1";


        /// <summary>
        /// Maps a core return code to a display message and returns the matching id through msgID.
        /// For -2147483407 the message is the common error, replaced by the plugin's own message
        /// when errInfo carries the PluginDisplayMessage key. In that common-error case msgID stays
        /// empty. For -2147483404 the message is the column-type error, and every other code gives
        /// the common error. Any exception yields empty strings for both.
        /// </summary>
        public static string GetSodaRetErrorMsgOnDataset(int sodaRet, out string msgID, ErrorInfoWrapper errInfo, object param = null)
        {
            string errorMessage = string.Empty;
            string messageID = string.Empty;
            msgID = messageID;
            try
            {
                if (sodaRet == -2147483407)
                {
                    errorMessage = Properties.Resources.IDS_CommonError;
                    var errKeys = errInfo.GetKeyList().ToStringList();
                    var pluginErrorKey = "PluginDisplayMessage";
                    // The key must be in the key list and also resolve through TryGetValue;
                    // otherwise the common error text is kept.
                    if (errKeys.Any(key => key.Equals(pluginErrorKey)))
                    {
                        Dictionary<string, MsgParamWrapper> dic = errInfo.GetInfoDic();
                        MsgParamWrapper val = null;
                        if (dic.TryGetValue(pluginErrorKey, out val))
                        {
                            errorMessage = val.GetString();
                            messageID = "PluginDisplayMessage";
                        }
                    }                                    
                }
                else if (sodaRet == -2147483404)
                {
                    errorMessage = Properties.Resources.IDS_CustomDatajoin_DifferentColumntTypeError;
                    messageID = "IDS_CustomDatajoin_DifferentColumntTypeError";
                }
                else
                {
                    errorMessage = Properties.Resources.IDS_CommonError;
                    messageID = "IDS_CommonError";
                }
            }
            catch (Exception e)
            {
                var errMsg = e.Message ?? string.Empty;
                Logger.Error($"[Error] GetSodaRetErrorMsgOnDataset ErrorMessage = '{errMsg}'");
                // Both results are cleared so that a failed lookup never returns a half-set pair.
                errorMessage = string.Empty;
                messageID = string.Empty;
            }
            msgID = messageID;
            return errorMessage;
        }

    }
}
