/*
 * Supports replacing the input files of a custom process. The model reports how many input files
 * the process expects, builds one selectable item per file slot with that slot's column names, and
 * finds which slot a chosen file fits. Both column reading and matching use either prediction
 * variants, which consult a learning model, or plain variants, depending on the isPrediction flag.
 * The item type holds the slot label, the chosen file's name and path, and a flag for whether a
 * file has been set. The name and the flag raise change notifications through SetProperty so a
 * bound view updates.
 */
using System;
using System.Collections.Generic;
using SodaCoreWrapper;
using SodaGui.Properties;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Overlay.Dataset.Custom;

namespace SodaGui.Models.Overlay.Dataset.Custom
{
    /// <summary>
    /// 入力ファイルを置き換えた際の入力要素のアイテム
    /// </summary>
    public class CustomSelectableFileItem : SharedPropertyBase
    {
        string inputFileName;
        bool isInputFile;

        /// <summary>
        /// A new item starts with no file chosen: IsInputFile is false and InputFileName is empty.
        /// InputFilePath stays null until it is assigned.
        /// </summary>
        public CustomSelectableFileItem(string fileCountName, List<string> columnNamelist)
        {
            this.FileCountName = fileCountName;
            this.IsInputFile = false;
            this.InputFileName = string.Empty;
            this.ColumnNameList = columnNamelist;
        }

        public string FileCountName { get; private set; }

        public string InputFileName { get { return inputFileName; } set { SetProperty(ref inputFileName, value); } }

        /// <summary>
        /// InputFilePath is a plain auto-property, so changing it raises no notification, unlike
        /// the name and the flag around it.
        /// </summary>
        public string InputFilePath { get; set; }

        public bool IsInputFile { get { return isInputFile; } set { SetProperty(ref isInputFile, value); } }

        public List<string> ColumnNameList { get; set; }

        
    }

    /// <summary>
    /// 入力ファイル追加のモデルクラス
    /// </summary>
    public class CustomAnotherFileSelectModel
    {
        public CustomAnotherFileSelectModel()
        {
        }

        /// <summary>
        /// Returns 1 when no process content is given; otherwise it returns the content's own input
        /// file count. Exceptions from the core reach the caller.
        /// </summary>
        public int GetFileSelectCount(ProcessContentWrapper contentWrapper)
        {
            int defaultCount = 1;
            try
            {
                if(contentWrapper != null)
                {
                    defaultCount = contentWrapper.GetInputFileCount();
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return defaultCount;
        }

        /// <summary>
        /// Builds one item per input file slot, labelled from a resource format with the 1-based
        /// slot number; index 0 is shown as "1". If anything throws, the loop stops, the error is
        /// logged, and the items built so far are returned.
        /// </summary>
        public List<CustomSelectableFileItem> GetSelectableFileItemList(ProcessContentWrapper contentWrapper, LearningModelWrapper learningModel,bool isPrediction)
        {
            List<CustomSelectableFileItem> tempFileItemList = new List<CustomSelectableFileItem>();

            try
            {
                int tempCount = contentWrapper.GetInputFileCount();

                for (int i = 0; i < tempCount; i++)
                {
                    //表示用ファイルネーム
                    string displayFileString = string.Format(Resources.IDS_CustomAnotherFileSelect_FileCountName, (i + 1).ToString());

                    ProcessColumnListWrapper processColumnListWrapper;

                    // In prediction mode the columns come from the learning model's view of slot
                    // i; otherwise they come from the process content alone.
                    if(isPrediction)
                    {
                        processColumnListWrapper = contentWrapper.GetInputFileColumnsForPrediction(learningModel,i);
                    }
                    else
                    {
                        processColumnListWrapper = contentWrapper.GetInputFileColumns(i);
                    }
                   
                    List<string> columnNameList = new List<string>();

                    //カラム名をリストに入れる
                    for (int j = 0; j < processColumnListWrapper.GetColumnCount(); j++)
                    {
                        string tempColumnName = processColumnListWrapper.GetColumn(j).GetName().ToString();
                        columnNameList.Add(tempColumnName);
                    }

                    CustomSelectableFileItem tempSelectableFile = new CustomSelectableFileItem(displayFileString, columnNameList);

                    tempFileItemList.Add(tempSelectableFile);
                }
            }
            catch (Exception exp)
            {
                string errorMessage = exp.Message ?? string.Empty;
                Logger.Error($"[Error] GetSelectableFileItemList ErrorMessage = '{errorMessage}'");
            }
            return tempFileItemList;
        }

        /// <summary>
        /// Asks the core which input slot the given path matches, where -1 from the core means no
        /// match. It returns true with targetIndex set to that slot. Otherwise it returns false
        /// with targetIndex at -1, which also covers an exception that was logged.
        /// </summary>
        public bool CheckInputFileMatching(ProcessContentWrapper contentWrapper, string path, LearningModelWrapper learningModel, bool isPrediction, out int targetIndex)
        {
            bool isSuccess = false;
            targetIndex = -1;

            try
            {
                int matchIndex = -1;

                // If prediction is requested but no learning model is given, the plain lookup is
                // used instead.
                if (isPrediction && learningModel != null)
                {
                    matchIndex = contentWrapper.FindMatchedFileIndexForPrediction(learningModel, PathStringWrapper.FromString(path));
                }
                else
                {
                    matchIndex = contentWrapper.FindMatchedFileIndex(PathStringWrapper.FromString(path));
                }

                if (matchIndex != -1)
                {
                    targetIndex = matchIndex;
                    isSuccess = true;
                }

            }
            catch (Exception exp)
            {
                string errorMessage = exp.Message ?? string.Empty;
                Logger.Error($"[Error] CheckInputFileMatching ErrorMessage = '{errorMessage}'");
                return false;
            }
            return isSuccess;
        }
    }
}
