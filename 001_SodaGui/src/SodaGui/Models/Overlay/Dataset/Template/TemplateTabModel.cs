/*
 * Loads the templates available for the current culture from the core template manager and groups
 * them by category for the template tab. The constructor creates the core objects once, in order:
 * a class factory, an analyzer project made by that factory, and the template manager obtained
 * from the project. GetTemplateList turns each template spec into a display item with its text
 * fields, model type flags and one pattern image entry per data pattern. It then groups the items
 * by category name in first-seen order and attaches a resource description to known categories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SodaCoreWrapper;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;

namespace SodaGui.Models.Overlay.Dataset.Template
{
    /// <summary>
    /// A group is one category of templates. GroupTitle is read from the first item, so it needs at
    /// least one item in the list; GetTemplateList adds one whenever it creates a group.
    /// </summary>
    public class TemplateGroup
    {
        public string GroupTitle
        {
            get
            {
                TemplateItem tempItem = TemplateItemList.FirstOrDefault();
                return tempItem.TemplateCategoryTitle;
            }
        }

        /// <summary>
        /// カテゴリー名（用途別テンプレートなど）
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// このカテゴリーに属するテンプレート情報のリスト
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TemplateItem> TemplateItemList { get; private set; }

        public string GroupDescripiton { get; set; }
        /// <summary>
        /// The description starts empty rather than null, and stays empty for categories with no
        /// known description.
        /// </summary>
        public TemplateGroup()
        {
            this.TemplateItemList = new System.Collections.ObjectModel.ObservableCollection<TemplateItem>();
            this.GroupDescripiton = string.Empty;
        }
    }

    /// <summary>
    /// テンプレートタブ
    /// </summary>
    public class TemplateTabModel
    {
        public SodaClassFactoryWrapper ClassFactory { get; private set; }
        public DataAnalyzerProjectWrapper DataAnalyzerProject { get; private set; }
        public TemplateManagerWrapper TemplateManeger { get; private set; }

        /// <summary>
        /// If creating the core objects fails, the error is only logged and the properties stay
        /// null. GetTemplateList then fails inside its outer try, logs the error and returns an
        /// empty list.
        /// </summary>
        public TemplateTabModel()
        {
            this.SetCoreObject();
        }

        public System.Collections.ObjectModel.ObservableCollection<TemplateGroup> GetTemplateList()
        {
            var tempGroupList = new System.Collections.ObjectModel.ObservableCollection<TemplateGroup>();
            try
            {
                List<TemplateItem> templateItemList = new List<TemplateItem>();

                // The culture name from settings is wrapped as a path string before it is given to
                // the manager.
                PathStringWrapper pathWrap = SodaCoreWrapper.PathStringWrapper.FromString(SettingManager.CultureName);
                List<TemplateSpecWrapper> templateSpecList = this.TemplateManeger.GetTemplateList(pathWrap).ToList();

                foreach (var tempSpec in templateSpecList)
                {
                    // Each template is converted in its own try, so a spec that fails is logged
                    // and left out while the rest are still listed.
                    try
                    {
                        TemplateItem templateItem = new TemplateItem();
                        templateItem.TemplateTitle = tempSpec.GetTitle().ToString();
                        templateItem.Name = tempSpec.GetName().ToString();
                        templateItem.Description = tempSpec.GetDescription().ToString();
                        templateItem.ModelType = tempSpec.GetModelTypeFlags();
                        // Every item starts unselected and keeps its spec wrapper so later steps
                        // can build a wizard from it.
                        templateItem.IsSelect = false;
                        templateItem.TemplateSpec = tempSpec;
                        templateItem.TemplateCategoryName = tempSpec.GetCategoryName().ToString();
                        templateItem.TemplateCategoryTitle = tempSpec.GetCategoryTitle().ToString();

                        List<DataPatternSpecWrapper> tempSpecList = tempSpec.GetDataPatterns().ToList();
                        // Each data pattern adds one entry to the item's PatternImageList. The
                        // entry holds the pattern's title and the images fetched with the
                        // main-name resource.
                        foreach (var tempSpeit in tempSpecList)
                        {
                            string patternTitle = tempSpeit.GetTitle().ToString();
                            List<DataPatternImageItem> imageItemList = DatasetWrapperUtility.GetDatasetPatternImage(tempSpeit, Resources.IDS_DataPetternImage_MainName);
                            var patternImage = new TemplatePatternImageItem(patternTitle, imageItemList);
                            templateItem.PatternImageList.Add(patternImage);
                        }
                        templateItemList.Add(templateItem);
                    }
                    catch(Exception exp)
                    {
                        string errorMessage = exp.Message ?? string.Empty;
                        Logger.Error($"[Error] GetTemplateList_templateItemListAdd ErrorMessage = '{errorMessage}'");
                    }
                }
                //グループ分け
                foreach(var tempItem in templateItemList)
                {
                    // The category name must match exactly, using case-sensitive string equality.
                    var tempGroup = tempGroupList.FirstOrDefault(group => group.GroupName.Equals(tempItem.TemplateCategoryName));
                    if(tempGroup != null)
                    {
                        tempGroup.TemplateItemList.Add(tempItem);
                    }
                    else
                    {
                        TemplateGroup copyGroup = new TemplateGroup();
                        copyGroup.GroupName = tempItem.TemplateCategoryName;
                        copyGroup.TemplateItemList.Add(tempItem);
                        
                        //カテゴリごとのコピーObjectに説明文を追加
                        if (copyGroup.GroupName.Equals(Resources.IDS_TemplateCategoryName_CatBaisic))
                        {
                            copyGroup.GroupDescripiton = Resources.IDS_TemplateCategoryName_CatBaisic_Description;
                        }
                        else if (copyGroup.GroupName.Equals(Resources.IDS_TemplateCategoryName_CatDemandForecast))
                        {
                            copyGroup.GroupDescripiton = Resources.IDS_TemplateCategoryName_CatDemandForecast_Description;
                        }
                        else if (copyGroup.GroupName.Equals(Resources.IDS_TemplateCategoryName_CatManagement))
                        {
                            copyGroup.GroupDescripiton = Resources.IDS_TemplateCategoryName_CatManagement_Description;
                        }
                        else if (copyGroup.GroupName.Equals(Resources.IDS_TemplateCategoryName_CatManufacturing))
                        {
                            copyGroup.GroupDescripiton = Resources.IDS_TemplateCategoryName_CatManufacturing_Description;
                        }
                        else if (copyGroup.GroupName.Equals(Resources.IDS_TemplateCategoryName_CatMarketing))
                        {
                            copyGroup.GroupDescripiton = Resources.IDS_TemplateCategoryName_CatMarketing_Description;
                        }
                        else if (copyGroup.GroupName.Equals(Resources.IDS_TemplateCategoryName_CatRAndD))
                        {
                            copyGroup.GroupDescripiton = Resources.IDS_TemplateCategoryName_CatRAndD_Description;
                        }
                        else
                        {
                            copyGroup.GroupDescripiton = string.Empty;
                        }
                        tempGroupList.Add(copyGroup);
                    }
                }
            }
            catch(Exception exp)
            {
                string errorMessage = exp.Message ?? string.Empty;
                Logger.Error($"[Error] GetTemplateList_All ErrorMessage = '{errorMessage}'");
            }
            return tempGroupList;
        }

        /// <summary>
        /// Creates the factory, then the project through it, then the manager from the project;
        /// each step needs the one before it. If the project cast yields null, the manager call
        /// throws and is logged, which leaves TemplateManeger null.
        /// </summary>
        private void SetCoreObject()
        {
            try
            {
                this.ClassFactory = new SodaCoreWrapper.SodaClassFactoryWrapper();

                // Sodaオブジェクトを作る
                this.DataAnalyzerProject = this.ClassFactory.CreateObject(typeof(SodaCoreWrapper.DataAnalyzerProjectWrapper)) 
                    as SodaCoreWrapper.DataAnalyzerProjectWrapper;

                // Template管理クラス取得
                this.TemplateManeger = this.DataAnalyzerProject.CreateTemplateWizardManager();
            }
            catch (Exception exp)
            {
                string errorMessage = exp.Message ?? string.Empty;
                Logger.Error($"[Error] SetCoreObject ErrorMessage = '{errorMessage}'");
            }
        }
    }
}
