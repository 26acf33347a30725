/*
 * Helps the screen where other files are chosen for an existing dataset's processing. It decides
 * whether one or two input files are expected and checks that a chosen file matches the expected
 * input slot. It also fetches the pattern images for evaluation or prediction mode. Only the
 * file-count check passes core errors on; the other two methods log them and return false or an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using SodaGui.Utility;

namespace SodaGui.Models.Overlay.Dataset.Template
{
	public class TemplateAnotherFileSelectModel
	{
		public TemplateAnotherFileSelectModel()
		{
		}

        /// <summary>
        /// 単一・複数判定
        /// </summary>
        public FileSelectCount GetFileSelectCount(SodaCoreWrapper.ProcessContentWrapper contentWrapper)
        {
            // Single is the default: a null content, a count of 1 and any count other than 2 all
            // give Single.
            FileSelectCount count = FileSelectCount.Single;
            try
            {
                if (contentWrapper != null)
                {
                    switch (contentWrapper.GetInputFileCount())
                    {
                        case 1:
                            count = FileSelectCount.Single;
                            break;
                        case 2:
                            count = FileSelectCount.Double;
                            break;
                        default:
                            count = FileSelectCount.Single;
                            break;
                    }
                } 
            }
            catch (Exception e)
            {
                // Errors from the core are passed on to the caller instead of being logged here.
                throw e;
            }

            return count;
        }

        /// <summary>
        /// 指定選択項目（evaluate/predict）の場合のチェック処理
        /// </summary>
        public bool CheckInputFileMatching(string filePath, int targetIndex, bool isPrediction, SodaCoreWrapper.LearningModelWrapper learningModel, SodaCoreWrapper.ProcessContentWrapper contentWrapper)
        {
            bool isMatched = false;
            try
            {
                // The prediction lookup is used only when prediction mode also has a learning
                // model. Without a model, the plain lookup is used even in prediction mode.
                int fileIndex = -1;
                if (isPrediction && learningModel != null)
                {
                    fileIndex = contentWrapper.FindMatchedFileIndexForPrediction(learningModel, SodaCoreWrapper.PathStringWrapper.FromString(filePath));
                }
                else
                {
                    fileIndex = contentWrapper.FindMatchedFileIndex(SodaCoreWrapper.PathStringWrapper.FromString(filePath));
                }
                // A file matches only when the core finds it at exactly targetIndex. For example,
                // a file found at index 1 with targetIndex 0 fails, and -1 (not found) never
                // matches, even if targetIndex is -1.
                if (fileIndex == -1 || fileIndex != targetIndex)
                {
                    isMatched = false;
                }
                else
                {
                    isMatched = true;
                }
            }
            catch (Exception e)
            {
                // Any core failure counts as no match.
                isMatched = false;
                Logger.Error($"[Error] CheckInputFileMatching Error='{e.Message}'");
            }
            return isMatched;
        }

        /// <summary>
        /// 指定選択項目（evaluate/predict）に応じたデータパターン画像を取得する
        /// </summary>
		public List<ViewModels.Items.DataPatternImageItem> GetDatapatternImage(DataSet dt, bool isEvaluationSelectMode)
		{
            List<ViewModels.Items.DataPatternImageItem> list = new List<ViewModels.Items.DataPatternImageItem>();
            try
            {
                // Evaluation mode uses the evaluation main image and otherwise the prediction one.
                // The relation image is added by GetDatasetPatternImage when present.
                string mainImageName = isEvaluationSelectMode ? Properties.Resources.IDS_DataPetternImage_MainEvalName : Properties.Resources.IDS_DataPetternImage_MainPredName;
                list = dt.DatasetUtility.GetUsedDataPatternImageList(dt.ProcessContentWrap, mainImageName);
            }
            catch (Exception e)
            {
                Logger.Error($"[Error] GetDatapatternImage Error='{e.Message}'");
            }
            return list;
		}
	}
}
