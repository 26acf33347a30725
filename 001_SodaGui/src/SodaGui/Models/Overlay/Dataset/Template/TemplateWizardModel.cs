/*
 * Drives the template wizard on behalf of the view models. It creates a wizard controller for a
 * chosen template, moves between steps, and reports whether the wizard can advance, go back or
 * complete. It also stores a chosen data pattern, creates a dataset and adds it to the project,
 * and supplies the step icons. The constructor creates the template manager once, and
 * CreateTemplateCtrl needs it; the other methods work on controller or page wrappers passed in by
 * the caller. Several methods log core errors and return false, null or an empty list, while
 * NextPage, CanNext, CanReturn and CreateDataset let exceptions through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using SodaCoreWrapper;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.Views;

namespace SodaGui.Models.Overlay.Dataset.Template
{
    public class TemplateWizardModel
    {
        public TemplateWizardModel()
        {
            // The project object is used only to obtain the manager and is not kept. If the cast
            // yields null, the next line throws and construction fails.
            DataAnalyzerProjectWrapper analyzeProject = new SodaClassFactoryWrapper().CreateObject(typeof(DataAnalyzerProjectWrapper)) as DataAnalyzerProjectWrapper;

             //Template管理クラス取得
            this.TemplateManeger = analyzeProject.CreateTemplateWizardManager();
        }

        /// <summary>
        /// テンプレートの管理オブジェクト(C++)
        /// </summary>
        public TemplateManagerWrapper TemplateManeger { get; private set; }

        /// <summary>
        /// Returns the controller's step titles as strings; on error the failure is logged and the
        /// empty list is returned.
        /// </summary>
        public List<string> GetTemplateNameList(TemplateWizardCtrlWrapper wizardCtrlWrap)
        {
            List<string> ret = new List<string>();
            try
            {
                ret = wizardCtrlWrap.GetStepTitleList().ToStringList();
            }
            catch(Exception exp)
            {
                string errorMessage = exp.Message ?? string.Empty;
                Logger.Error($"[Error] GetTemplateNameList ErrorMessage = '{errorMessage}'");
            }
            return ret;
        }

        /// <summary>
        /// 現在存在してるページオブジェクトの取得
        /// </summary>
        /// <param name="wizardCtrlWrap"></param>
        /// <param name="page"></param>
        public bool GetCurentPageID(TemplateWizardCtrlWrapper wizardCtrlWrap, out WizardStepPageWrapper page)
        {
            bool isSuccess = true;
            page = null;
            try
            {
                WizardStepPageWrapper pageId = wizardCtrlWrap.GetCurrentPage();
                page = pageId;
            }
            catch(Exception exp)
            {
                string errorMessage = exp.Message ?? string.Empty;
                Logger.Error($"[Error] GetCurentPageID ErrorMessage = '{errorMessage}'");
                isSuccess = false; 
            }
            return isSuccess;
        }

        /// <summary>
        /// "次へ"ボタンによってページの移動
        /// </summary>
        /// <param name="wizardCtrlWrap"></param>
        public bool NextPage(TemplateWizardCtrlWrapper wizardCtrlWrap)
        {
            bool isSuccess = true;
            if (wizardCtrlWrap.CanNext())
            {
                isSuccess = wizardCtrlWrap.MoveToNextPage();
            }
            else
            {
                return false;
            }
            return isSuccess;
        }

        /// <summary>
        /// テンプレート作成が完了状態かの判定
        /// </summary>
        /// <param name="wizardCtrlWrap"></param>
        /// <returns></returns>
        public bool CanComplete(TemplateWizardCtrlWrapper wizardCtrlWrap)
        {
            bool isSuccess = false;
            try
            {
                isSuccess = wizardCtrlWrap.CanComplete();
            }
            catch(Exception exp)
            {
                string errorMessage = exp.Message ?? string.Empty;
                Logger.Error($"[Error] CanComplete ErrorMessage = '{errorMessage}'");
            }
            return isSuccess;
        }

        /// <summary>
        /// "戻る"ボタンによるページの戻り移動
        /// </summary>
        /// <param name="wizardCtrlWrap"></param>
        public bool ReturnPage(TemplateWizardCtrlWrapper wizardCtrlWrap)
        {
            bool isSuccess;
            try
            {
                //ページの遷移判定
                if (wizardCtrlWrap.CanPrev())
                {
                    isSuccess = wizardCtrlWrap.ModeToPrevPage();
                }
                else
                {
                    return false;
                }
            }
            catch(Exception exp)
            {
                string errorMessage = exp.Message ?? string.Empty;
                Logger.Error($"[Error] ReturnPage ErrorMessage = '{errorMessage}'");
                isSuccess = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// テンプレートウィザードコントロールの作成
        /// </summary>
        /// <param name="tempSpec">作成するテンプレートスペック</param>
        /// <returns></returns>
        public TemplateWizardCtrlWrapper CreateTemplateCtrl(TemplateSpecWrapper tempSpec)
        {
            TemplateWizardCtrlWrapper ret = null;
            try
            {
                ret = this.TemplateManeger.CreateWizardController(tempSpec);
            }
            catch (Exception exp)
            {
                string errorMessage = exp.Message ?? string.Empty;
                Logger.Error($"[Error] CreateTemplateCtrl ErrorMessage = '{errorMessage}'");
            }
            return ret;
        }

        /// <summary>
        /// 次のページに進めるかの判定
        /// </summary>
        /// <param name="wizCtrl"></param>
        /// <returns></returns>
        public bool CanNext(TemplateWizardCtrlWrapper wizCtrl)
        {
            return wizCtrl.CanNext();
        }

        /// <summary>
        /// 品目選択のページに戻る可能パターン
        /// </summary>
        /// <param name="wizCtrl"></param>
        /// <returns></returns>
        public bool CanReturn(TemplateWizardCtrlWrapper wizCtrl)
        {
            return wizCtrl.CanPrev();
        }

        /// <summary>
        /// Sets the pattern on the page, then commits only when the page reports its input as
        /// satisfied; true means the pattern was committed. If the input is not satisfied, the
        /// pattern stays set but uncommitted and false is returned.
        /// </summary>
        public bool RegisterSelectedPattern(WzpDataPatternSelectWrapper wzpDatapatternWrap, DataPatternSpecWrapper dataPattern)
        {
            bool isSuccess = false;
            try
            {
                wzpDatapatternWrap.SetSelectedDataPattern(dataPattern);

                if(wzpDatapatternWrap.IsPageInputSatisfied())
                {
                    wzpDatapatternWrap.Commit();
                    isSuccess = true;
                }

            }
            catch(Exception exp)
            {
                isSuccess = false;
                string errorMessage = exp.Message ?? string.Empty;
                Logger.Error($"[Error] RegisterSelectedPattern ErrorMessage = '{errorMessage}'");
            }
            return isSuccess;
        }

        /// <summary>
        /// Names the dataset after the first source path without its extension and creates it with
        /// an empty comment. Creation comes before AddLearnObj, so the project receives a dataset
        /// that has already been created.
        /// </summary>
        public void CreateDataset(Project pj, DataSet dt)
        {
            string datasetName = FileUtility.GetFileNameWithoutExtension(dt.DatasetSourcePathList.FirstOrDefault());
            string comment = "";

            /// データセットの作成
            dt.Create(pj, datasetName, comment);

            /// プロジェクトに反映
            pj.AddLearnObj(dt);
        }

        /// <summary>
        /// Steps 1 to 9 each map to a pair of numbered icon resources, one selected and one normal;
        /// for example, stepCount 3 loads Icon_no03_select and Icon_no03_normal. Any other step, or
        /// a resource that is not a BitmapImage, leaves an image null and makes the method return
        /// false.
        /// </summary>
        public bool GetStepImage(int stepCount,out System.Windows.Media.Imaging.BitmapImage selectImage,out System.Windows.Media.Imaging.BitmapImage noSelectImage)
        {
            bool isSuccess = false;
            selectImage = null;
            noSelectImage = null;
            try
            {
                switch (stepCount)
                {
                    case 1:
                        selectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no01_select") as System.Windows.Media.Imaging.BitmapImage;
                        noSelectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no01_normal") as System.Windows.Media.Imaging.BitmapImage;
                        break;
                    case 2:
                        selectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no02_select") as System.Windows.Media.Imaging.BitmapImage;
                        noSelectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no02_normal") as System.Windows.Media.Imaging.BitmapImage;
                        break;
                    case 3:
                        selectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no03_select") as System.Windows.Media.Imaging.BitmapImage;
                        noSelectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no03_normal") as System.Windows.Media.Imaging.BitmapImage;
                        break;
                    case 4:
                        selectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no04_select") as System.Windows.Media.Imaging.BitmapImage;
                        noSelectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no04_normal") as System.Windows.Media.Imaging.BitmapImage;
                        break;
                    case 5:
                        selectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no05_select") as System.Windows.Media.Imaging.BitmapImage;
                        noSelectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no05_normal") as System.Windows.Media.Imaging.BitmapImage;
                        break;
                    case 6:
                        selectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no06_select") as System.Windows.Media.Imaging.BitmapImage;
                        noSelectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no06_normal") as System.Windows.Media.Imaging.BitmapImage;
                        break;
                    case 7:
                        selectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no07_select") as System.Windows.Media.Imaging.BitmapImage;
                        noSelectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no07_normal") as System.Windows.Media.Imaging.BitmapImage;
                        break;
                    case 8:
                        selectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no08_select") as System.Windows.Media.Imaging.BitmapImage;
                        noSelectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no08_normal") as System.Windows.Media.Imaging.BitmapImage;
                        break;
                    case 9:
                        selectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no09_select") as System.Windows.Media.Imaging.BitmapImage;
                        noSelectImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Icon_no09_normal") as System.Windows.Media.Imaging.BitmapImage;
                        break;
                    default:
                        break;
                }
                // Success needs both images, and a single null is enough to return false.
                isSuccess = selectImage != null && noSelectImage != null;
            }
            catch(Exception exp)
            {
                // The exception is swallowed without logging and is reported only through the
                // false result.
                string errorMessage = exp.Message;
                isSuccess = false;
            }
            return isSuccess;
        }
    }
}
