/*
 * Stores each project as a folder holding a project.xml file with name, description, timestamps,
 * index, flag and item type, and rebuilds Project objects from those folders. GetProjects scans
 * the workspace and goes one level deeper into the dataset and data-insight folders. It loads each
 * project with Load, which also loads the project's training, dataset or insight items and
 * renumbers them. Create picks the folder from the item type and writes the file through the
 * private Save, while RefreshUpdateTime rewrites only the UpdateTime element of an existing file.
 * Load, Delete and RefreshUpdateTime log failures and return null or false, but Save logs and
 * rethrows, so Create and the public Save can throw.
 */
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Newtonsoft.Json;
using SodaCoreWrapper;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Popup;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace SodaGui.Models
{
    public class Project
    {
        /// <summary>
        /// This file name marks a folder as a project; its presence alone decides what Exists and
        /// the GetProjects scan find.
        /// </summary>
        private const string InfoFileName = "project.xml";

        /// <summary>
        /// Save writes these element names under the root element and Load reads them back. If one
        /// is renamed, files already written lose that value on load and fall back to the defaults.
        /// </summary>
        private const string ElmName_Name = "Name";
        private const string ElmName_Description = "Description";
        private const string ElmName_UpdateTime = "UpdateTime";
        private const string ElmName_ProjectIndex = "ProjectIndex";
        private const string ElmName_IsNoParentModelProject = "IsNoParentModelProject";
        private const string ElmName_CreateTime = "CreateTime";
        private const string ElmName_ModelListItemType = "ModelListItemType";

        /// <summary>
        /// Load compares the stored IsNoParentModelProject text against TrueText exactly, and this
        /// matches the bool.ToString() text that Save writes.
        /// </summary>
        private const string TrueText = "True";
        private const string FalseText = "False";

        /// <summary>
        /// An index of -1 marks a project that has no number yet, and GetProjects replaces it.
        /// Items start empty and the type starts as Training.
        /// </summary>
        public Project()
        {
            ModelListItems = new List<LearnObjectBase>();
            ProjectIndex = -1;
            IsNoParentModelProject = false;
            ItemType = ModelListItemType.Training;
        }

        public string ProjectPath
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public DateTime UpdateTime
        {
            get;
            set;
        }

        public DateTime CreateTime
        {
            get;
            set;
        }

        public ModelListItemType ItemType
        {
            get;
            set;
        }

        public List<LearnObjectBase> ModelListItems
        {
            get;
            private set;
        }

        public int ProjectIndex
        {
            get;
            set;
        }

        public bool IsNoParentModelProject
        {
            get;
            set;
        }

        /// <summary>
        /// Reports whether any direct subfolder of the workspace contains project.xml, stopping at
        /// the first one found. It does not look inside the dataset or data-insight container
        /// folders, and any I/O error gives false.
        /// </summary>
        static public bool Exists()
        {
            bool exists = false;
            try
            {
                foreach (var dir in Directory.GetDirectories(FileUtility.GetWorkSpacePath(), "*", SearchOption.TopDirectoryOnly))
                {
                    var infoFilePath = Path.Combine(dir, InfoFileName);
                    if (File.Exists(infoFilePath))
                    {
                        exists = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                string errMsg = ex.Message;
                Logger.Error(string.Format("[Error] Load ErrorMessage = {0}", ex.Message));
                exists = false;
            }
            return exists;
        }

        /// <summary>
        /// Loads every project under the workspace, numbers the projects that have no index, and
        /// returns them newest first by UpdateTime. Folders whose project.xml fails to load are
        /// skipped, because Load returns null for them.
        /// </summary>
        static public ObservableCollection<Project> GetProjects()
        {
            var projects = new ObservableCollection<Project>();
            foreach (var dir in Directory.GetDirectories(FileUtility.GetWorkSpacePath(), "*", SearchOption.TopDirectoryOnly))
            {
                //[延伸]プロジェクトフォルダ＞データセット格納フォルダ
                //[予測]プロジェクトフォルダ
                if (dir.Equals(FileUtility.GetDatasetDirectoryPath()) || dir.Equals(FileUtility.GetDataInsightDirectoryPath()))
                {
                    /*[延伸]プロジェクトフォルダ＞データセット格納フォルダ*/
                    foreach (var dirInDataset in Directory.GetDirectories(dir, "*", SearchOption.TopDirectoryOnly))
                    {
                        // Dataset and data-insight projects sit one level below their container
                        // folders, so each child folder is checked instead of the container
                        // itself.
                        var infoFilePath = Path.Combine(dirInDataset, InfoFileName);
                        if (File.Exists(infoFilePath))
                        {
                            var project = Load(dirInDataset);
                            if (project != null)
                            {
                                projects.Add(project);
                            }
                        }
                    }

                    continue;
                }
                else
                {
                    /*[予測]プロジェクトフォルダ*/
                    var infoFilePath = Path.Combine(dir, InfoFileName);
                    if (File.Exists(infoFilePath))
                    {
                        var project = Load(dir);
                        if (project != null)
                        {
                            projects.Add(project);
                        }
                    }
                }
            }

            // Each project stored with index -1 gets one more than the current maximum and is
            // saved at once. Numbers are assigned in turn: with indices 0, 3, -1, -1, the first
            // unnumbered project becomes 4 and the second becomes 5.
            foreach (var project in projects)
            {
                if (project.ProjectIndex == -1)
                {
                    project.ProjectIndex = projects.Max(p => p.ProjectIndex) + 1;
                    // Save writes the current time as UpdateTime in the file, but the in-memory
                    // UpdateTime used for the sort below keeps its loaded value.
                    project.Save();
                }
            }

            projects = new ObservableCollection<Project>(projects.OrderByDescending(n => n.UpdateTime));
            return projects;
        }

        /// <summary>
        /// Reads project.xml from the given folder, then loads the items that match the project's
        /// type. Any exception, such as a missing file or a value that cannot be parsed, is logged
        /// and gives null.
        /// </summary>
        static public Project Load(string path)
        {
            Project ret = null;

            try
            {
                ret = new Project();
                // Set to now beforehand, so a file without an UpdateTime element reports the time
                // it was loaded.
                ret.UpdateTime = DateTime.Now.ConvertCurrentCultureDatetime();//往復するために必ず来る属性
                ret.CreateTime = default(DateTime);      //未指定があるため[default]で判定
                ret.ProjectPath = path;
                ret.Name = string.Empty;
                ret.Description = string.Empty;
                using (FileStream fs = new FileStream(Path.Combine(path, InfoFileName), FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var readerSettings = new XmlReaderSettings();
                    // No XML Xxternal Entity Reference
                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                    // Because DTDs are prohibited and there is no resolver, a project.xml
                    // containing a DTD throws here, and Load returns null.
                    readerSettings.XmlResolver = null;
                    XmlReader reader = XmlReader.Create(fs, readerSettings);
                    XmlDocument doc = new XmlDocument();
                    doc.Load(reader);
                    var root = doc.DocumentElement;
                    var existCreateTime = false;
                    // Elements are matched by exact, case-sensitive name. Unknown elements are
                    // ignored, and if an element appears twice the last one wins.
                    foreach (var childObj in root.ChildNodes)
                    {
                        XmlNode child = childObj as XmlNode;
                        if (string.Compare(ElmName_Name, child.Name) == 0)
                        {
                            ret.Name = child.InnerText;
                        }
                        else if (string.Compare(ElmName_Description, child.Name) == 0)
                        {
                            ret.Description = child.InnerText;
                        }
                        else if (string.Compare(ElmName_UpdateTime, child.Name) == 0)
                        {
                            // DateTime.Parse uses the current culture, so the yyyy/MM/dd
                            // HH:mm:ss.fff text that Save writes must parse under it. A parse
                            // failure aborts the whole load.
                            ret.UpdateTime = DateTime.Parse(child.InnerText);
                        }
                        else if (string.Compare(ElmName_CreateTime, child.Name) == 0)
                        {
                            ret.CreateTime = DateTime.Parse(child.InnerText);
                            existCreateTime = true;
                        }
                        else if (string.Compare(ElmName_ProjectIndex, child.Name) == 0)
                        {
                            ret.ProjectIndex = int.Parse(child.InnerText);
                        }
                        else if (string.Compare(ElmName_IsNoParentModelProject, child.Name) == 0)
                        {
                            // Only the exact text True sets the flag; anything else, including
                            // lower-case true, gives false.
                            ret.IsNoParentModelProject = child.InnerText == TrueText ? true : false;
                        }
                        else if (string.Compare(ElmName_ModelListItemType, child.Name) == 0)
                        {
                            // Unknown type text falls back to Training, and a file without this
                            // element also stays Training from the constructor default.
                            if (child.InnerText == ModelListItemType.Dataset.ToString())
                            {
                                ret.ItemType = ModelListItemType.Dataset;
                            }
                            else if (child.InnerText == ModelListItemType.DataInsight.ToString())
                            {
                                ret.ItemType = ModelListItemType.DataInsight;
                            }
                            else
                            {
                                ret.ItemType = ModelListItemType.Training;
                            }
                        }
                    }

                    //作成日がない場合は更新日を作成日とする
                    if (false == existCreateTime)
                    {
                        ret.CreateTime = ret.UpdateTime;
                    }

                    fs.Close();

                    //この後にする作業は、DataTypeがModelListItemTypeのみであるためこれに制限する
                    if (ret.ItemType == ModelListItemType.Training)
                    {
                        // Items flagged as crash data are dropped here, so they never enter
                        // ModelListItems and take no position in the renumbering below.
                        foreach (var tm in Training.Load(ret, path))
                        {
                            if (!tm.IsCrashData)
                            {
                                ret.ModelListItems.Add(tm);
                            }
                        }
                    }
                    else if (ret.ItemType == ModelListItemType.Dataset)
                    {
                        foreach (var tm in DataSet.Load(ret, path))
                        {
                            if (!tm.IsCrashData)
                            {
                                ret.ModelListItems.Add(tm);
                            }
                        }
                    }
                    else if (ret.ItemType == ModelListItemType.DataInsight)
                    {
                        foreach (var tm in DataInsight.Load(ret, path))
                        {
                            if (!tm.IsCrashData)
                            {
                                ret.ModelListItems.Add(tm);
                            }
                        }
                    }
                }

                // Renumbers the kept items to their positions in the list, and saves each item
                // whose stored index differs.
                ret.ArrangeMentModelIndex();
            }
            catch (Exception ex)
            {
                string errMsg = ex.Message;
                Logger.Error(string.Format("[Error] Load ErrorMessage = {0}", ex.Message));
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Fills in the metadata, builds the folder path under the type's container folder, and
        /// writes project.xml. Returns false when the type has no container or the folder already
        /// exists; the fixed no-parent folder may already exist and is reused. Errors from Save
        /// come out as exceptions.
        /// </summary>
        public bool Create(string name, string description, ModelListItemType type, bool isNotProjectModelListProject = false)
        {
            var now = DateTime.Now;
            Name = name;
            Description = description;
            UpdateTime = now;
            CreateTime = now;
            IsNoParentModelProject = isNotProjectModelListProject;
            ItemType = type;

            // Ordinary projects get a folder name built from the creation time down to
            // milliseconds. Two creations in the same millisecond map to the same folder, so the
            // second returns false.
            var fileName = isNotProjectModelListProject ?
                                Resources.IDS_DirectoryName_NoProjectModelFolder :
                                now.ToString("yyyyMMdd_HHmmss.fff");

            switch (type)
            {
                case ModelListItemType.Training:
                    ProjectPath = Path.Combine(FileUtility.GetWorkSpacePath(), fileName);
                    break;
                case ModelListItemType.Dataset:
                    ProjectPath = Path.Combine(FileUtility.GetDatasetDirectoryPath(), fileName);
                    break;
                case ModelListItemType.DataInsight:
                    ProjectPath = Path.Combine(FileUtility.GetDataInsightDirectoryPath(), fileName);
                    break;
                // An unlisted type leaves ProjectPath as it was, which on a new Project is null,
                // so the check below returns false.
                default:
                    break;
            }

            if (string.IsNullOrEmpty(ProjectPath) || (!isNotProjectModelListProject && Directory.Exists(ProjectPath)))
            {
                return false;
            }
            return Save(now);
        }

        /// <summary>
        /// Rewrites project.xml with the current time as UpdateTime. The UpdateTime property itself
        /// does not change, and write errors throw.
        /// </summary>
        public bool Save()
        {
            return Save(DateTime.Now.ConvertCurrentCultureDatetime());
        }

        /// <summary>
        /// Removes the whole project folder recursively. A null, empty or missing path counts as
        /// success.
        /// </summary>
        public bool Delete()
        {
            bool success = true;
            try
            {
                if (!string.IsNullOrEmpty(ProjectPath) && Directory.Exists(ProjectPath))
                {
                    success = Delete(ProjectPath);
                }
            }
            catch (Exception ex)
            {
                string errMsg = ex.Message;
                Logger.Error(string.Format("[Error] Delete ErrorMessage = {0}", ex.Message));
                success = false;
            }
            return success;
        }

        public bool RefreshUpdateTime()
        {
            return RefreshUpdateTime(DateTime.Now.ConvertCurrentCultureDatetime());
        }
        /// <summary>
        /// Changes only the UpdateTime element in the existing project.xml and keeps all other
        /// elements as stored. Returns false without writing when the path is empty, the file is
        /// missing or it has no UpdateTime element. The UpdateTime property changes only after a
        /// successful write.
        /// </summary>
        public bool RefreshUpdateTime(DateTime now)
        {
            bool success = true;
            try
            {

                if (string.IsNullOrEmpty(ProjectPath)) { return false; }

                var path = Path.Combine(ProjectPath, InfoFileName);
                if (!File.Exists(path)) { return false; }
                // The file is known to exist here, so OpenOrCreate only opens it. The single
                // read-write handle is then used both to read and to rewrite the file.
                using (FileStream fs = new FileStream(path,
                                    FileMode.OpenOrCreate,
                                    FileAccess.ReadWrite))
                {
                    var readerSettings = new XmlReaderSettings();
                    // No XML Xxternal Entity Reference
                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    XmlReader reader = XmlReader.Create(fs, readerSettings);
                    XmlDocument doc = new XmlDocument();
                    doc.Load(reader);
                    var root = doc.DocumentElement;

                    success = RefreshUpdateTime(root, now);

                    if (!success) { return success; }
                    // After reading, the stream sits at the end of the file. Truncating to zero
                    // also moves the position back to the start, so the new document replaces the
                    // old one instead of being appended after it.
                    fs.SetLength(0);

                    doc.Save(fs);
                    fs.Flush();
                    fs.Close();
                }
                UpdateTime = now;
            }
            catch (Exception ex)
            {
                string errMsg = ex.Message;
                Logger.Error(string.Format("[Error] RefreshUpdateTime ErrorMessage = {0}", ex.Message));
                success = false;
            }
            return success;
        }
        /// <summary>
        /// Adds an item only if its runtime type matches ItemType (Training, DataSet or
        /// DataInsight), and sets the item's Project back-reference. A mismatch returns false and
        /// changes nothing; with an unlisted ItemType any item is accepted.
        /// </summary>
        public bool AddLearnObj(LearnObjectBase lb)
        {
            bool ret = true;

            switch (ItemType)
            {
                case ModelListItemType.Training:
                    if (lb as Training == null)
                    {
                        ret = false;
                    }
                    break;
                case ModelListItemType.Dataset:
                    if (lb as DataSet == null)
                    {
                        ret = false;
                    }
                    break;
                case ModelListItemType.DataInsight:
                    if (lb as DataInsight == null)
                    {
                        ret = false;
                    }
                    break;
                default:
                    break;
            }

            if (!ret)
            {
                return ret;
            }

            lb.Project = this;
            ModelListItems.Add(lb);
            return ret;
        }
        /// <summary>
        /// Removes the first item equal to lb. The break is needed because changing the list inside
        /// the foreach would throw on the next iteration.
        /// </summary>
        public void RemoveTrainingModel(LearnObjectBase lb)
        {
            if (ModelListItems != null)
            {
                foreach (var tmi in ModelListItems)
                {
                    if (tmi != null && tmi.Equals(lb))
                    {
                        ModelListItems.Remove(lb);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a model name that no training folder in the project uses, with a default base of
        /// model plus today's yyyyMMdd. Suffixes are added to the base and never chained: if abc
        /// and abc-1 exist, the result is abc-2.
        /// </summary>
        public string GetUniqueModelName(string baseName = null)
        {
            string newName = baseName;
            if (string.IsNullOrEmpty(newName))
            {
                newName = "model " + DateTime.Now.ConvertCurrentCultureDatetime().ConvertCurrentCultureDatetime().ToString("yyyyMMdd");
            }

            // There is no catch here, so a null or missing ProjectPath throws to the caller.
            var dirEnumerator = Directory.EnumerateDirectories(this.ProjectPath);
            var countUpNames = from p in dirEnumerator
                                   where Training.IsTrainingDirectory(p)
                                   select Training.GetModelNameFromDir(p);
            if(!countUpNames.Any())
            {
                return newName;
            }
            var countUpNameList = countUpNames.ToList();

            string uniqueName = newName;
            int countUp = 1;
            while (countUpNameList.Contains(uniqueName))
            {
                uniqueName = $"{newName}-{countUp}";
                countUp++;
            }
            return uniqueName;
        }

        /// <summary>
        /// Rebuilds project.xml from the properties, creating the folder if needed. The time format
        /// written here is the one Load has to parse. Errors are logged and rethrown, so a normal
        /// return is always true.
        /// </summary>
        private bool Save(DateTime now)
        {
            bool success = true;

            try
            {
                if (!Directory.Exists(ProjectPath))
                {
                    Directory.CreateDirectory(ProjectPath);
                }

                var xmlDoc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmlDoc.AppendChild(xmldecl);
                var root = xmlDoc.CreateElement("root");
                xmlDoc.AppendChild(root);
                XmlElement name = xmlDoc.CreateElement(ElmName_Name);
                name.InnerText = Name;
                root.AppendChild(name);
                XmlElement description = xmlDoc.CreateElement(ElmName_Description);
                description.InnerText = Description;
                root.AppendChild(description);
                XmlElement updateTime = xmlDoc.CreateElement(ElmName_UpdateTime);
                updateTime.InnerText = now.ToString("yyyy/MM/dd HH:mm:ss.fff");
                root.AppendChild(updateTime);
                XmlElement createTime = xmlDoc.CreateElement(ElmName_CreateTime);
                // An unset CreateTime falls back to the save time, so the file always holds a
                // creation time.
                createTime.InnerText = (CreateTime == default(DateTime) ? now : CreateTime).ToString("yyyy/MM/dd HH:mm:ss.fff");
                root.AppendChild(createTime);
                XmlElement projectIndex = xmlDoc.CreateElement(ElmName_ProjectIndex);
                projectIndex.InnerText = ProjectIndex.ToString();
                root.AppendChild(projectIndex);
                XmlElement isNoParentModelProject = xmlDoc.CreateElement(ElmName_IsNoParentModelProject);
                isNoParentModelProject.InnerText = IsNoParentModelProject.ToString();
                root.AppendChild(isNoParentModelProject);
                XmlElement modelListItemType = xmlDoc.CreateElement(ElmName_ModelListItemType);
                modelListItemType.InnerText = ItemType.ToString();
                root.AppendChild(modelListItemType);

                var path = Path.Combine(ProjectPath, InfoFileName);
                if (!string.IsNullOrEmpty(path) && File.Exists(path)) { File.Delete(path); }
                using (FileStream fs = new FileStream(path,
                                    FileMode.Create,
                                    FileAccess.Write))
                {
                    fs.SetLength(0);
                    xmlDoc.Save(fs);
                    fs.Flush();
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                string errMsg = ex.Message;
                Logger.Error(string.Format("[Error] Save ErrorMessage = {0}", ex.Message));
                throw;
            }


            return success;
        }

        /// <summary>
        /// Deletes the files first, then each subfolder through recursion, and finally the folder
        /// itself. Directory.Delete fails on a folder that is not empty, so this order is required.
        /// </summary>
        private bool Delete(string path)
        {
            bool success = true;
            try
            {
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                {
                    foreach (var file in Directory.EnumerateFiles(path))
                    {
                        File.Delete(file);
                    }

                    foreach (var dir in Directory.EnumerateDirectories(path))
                    {
                        Delete(dir);
                    }

                    Directory.Delete(path);
                }
            }
            catch (Exception ex)
            {
                string errMsg = ex.Message;
                Logger.Error(string.Format("[Error] Delete ErrorMessage = {0}", ex.Message));
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Sets every UpdateTime child of root to now and reports whether at least one was found.
        /// An exception gives false.
        /// </summary>
        private bool RefreshUpdateTime(XmlElement root, DateTime now)
        {
            bool updateTimeEntry = false;
            try
            {
                foreach (var childObj in root.ChildNodes)
                {
                    XmlNode child = childObj as XmlNode;
                    if (string.Compare(ElmName_UpdateTime, child.Name) == 0)
                    {
                        child.InnerText = now.ToString("yyyy/MM/dd HH:mm:ss.fff");
                        updateTimeEntry = true;
                    }
                }
            }
            catch (Exception ex)
            {
                string errMsg = ex.Message;
                Logger.Error(string.Format("[Error] RefreshUpdateTime ErrorMessage = {0}", ex.Message));
                updateTimeEntry = false;
            }
            return updateTimeEntry;
        }

        /// <summary>
        /// Sets each Training's ModelIndex and each DataInsight's InsightIndex to its position in
        /// ModelListItems, and saves only the items whose index changed. DataSet items still hold a
        /// position but are left alone. An item whose save throws is skipped. For example, after
        /// the item at position 1 of three is removed, the former third item moves from 2 to 1 and
        /// is saved.
        /// </summary>
        public void ArrangeMentModelIndex()
        {
            foreach(var item in ModelListItems)
            {
                try
                {
                    if (item is Training)
                    {
                        var tr = (Training)item;
                        var idx = ModelListItems.IndexOf(tr);
                        if(tr.ModelIndex != idx)
                        {
                            tr.ModelIndex = idx;
                            tr.Save();
                        }
                    }
                    else if(item is DataInsight)
                    {
                        var tr = (DataInsight)item;
                        var idx = ModelListItems.IndexOf(tr);
                        if (tr.InsightIndex != idx)
                        {
                            tr.InsightIndex = idx;
                            tr.Save();
                        }
                    }
                }
                catch
                {
                    continue;
                }
            }
        }
    }
}
