/*
 * Represents one dataset kept as a folder under a project. Its descriptive data lives in
 * dataset.xml, and its core process content lives in a separate file whose name comes from
 * resources. Load scans a project folder and keeps each subfolder that holds dataset.xml. It reads
 * that file through LoadDataset, then keeps the dataset only if LoadCoreObject can open the
 * content file, and returns the result ordered newest first. Create names a new folder from the
 * current time and writes dataset.xml through Save, which rewrites the whole file each time.
 * Delete detaches the object from its project and removes the folder tree from the bottom up.
 */
using SodaCoreWrapper;
using SodaGui.Models.Overlay.Dataset;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;

namespace SodaGui.Models
{
    /// <summary>
    /// Extends LearnObjectBase, which holds Name, Description, Project and IsFavorite. This class
    /// adds the folder location, source files and timestamps that Save and LoadDataset carry to and
    /// from dataset.xml.
    /// </summary>
    public class DataSet : LearnObjectBase
    {
        // タイトルはDatasetModel
        #region タイトル tag

        // タイトル tag...start:DatasetModel
        private const string ElmName_Name = "Name";
        /// <summary>
        /// These are the element names under the root of dataset.xml. LoadDataset matches child
        /// elements against them with a case-sensitive comparison and ignores any other element.
        /// </summary>
        private const string ElmName_Description = "Description";
        private const string ElmName_CreateTime = "CreateTime";
        private const string ElmName_UpdateTime = "UpdateTime";

        // 保存ファイルのファイル名
        public const string InfoFileName = "dataset.xml";

        // モデルの新規作成モード。DataPrepで編集済みの場合は1.
        public const string ElmName_CreateMode = "CreateMode";

        // ソースファイル
        public const string ElmName_DatasetSourcePaths = "DatasetSourcePaths";
        public const string ElmName_DatasetSourcePath = "DatasetSourcePath";

        // データセット書出しオブジェクト
        public const string ElmName_ExportID = "DatasetExportId";

        // Favorites
        private const string ElmName_IsFavoriteModel = "IsFavoriteModel";
        /// <summary>
        /// Save writes one of these two texts. LoadDataset treats only the exact text True as
        /// favorite, so any other text, including different casing, reads as false.
        /// </summary>
        private const string TrueText = "True";
        private const string FalseText = "False";

        /// <summary>
        /// Every list starts empty rather than null, so LoadDataset can append source paths
        /// directly and the getters can enumerate without checks. Name stays null until Create or
        /// LoadDataset sets it.
        /// </summary>
        public DataSet()
        {
            this.Name = null;
            this.DatasetPath = string.Empty;
            this.CreateTime = default(DateTime);
            this.UpdateTime = default(DateTime);
            this.DatasetSourcePathList = new List<string>();

            this.SelectedColumnNames = new List<string>();
            this.DatasetUtility = new DatasetWrapperUtility();
            this.DatajoinColumnNameList = new List<string>();
            this.TargetColumnName = string.Empty;
            this.TimelineColumnName = string.Empty;
            this.CreateTrainingPaths = new List<string>();
            this.TargetTimelineSeriesName = string.Empty;

            this.DatasetExportId = string.Empty;

            this.IsConvertInputFile = false;
        }

        #endregion タイトル tag

        public DatasetWrapperUtility DatasetUtility { get; private set; }

        #region フィールド

        // Pathは、要件定義書で使用されている用語のため、PathにしてFolderではないという表記

        public string DatasetPath { get; set; } //Key - DataPrepのフォルダ名をPathに持つ
        public string DatasetPathDirName { get { return FileUtility.GetFileName(this.DatasetPath); } }

        public string DatasetOutputPath
        {
            get { return Path.Combine(this.DatasetPath, Resources.IDS_Dataset_OutputFileName); }
        }

        public DateTime CreateTime { get; private set; }

        /// <summary>
        /// Stays null until LoadCoreObject finds the content file and opens it.
        /// </summary>
        public ProcessContentWrapper ProcessContentWrap { get; private set; }
        public ProcessContentBuilderWrapper ProcessContentBuilderWrapper { get; set; }

        // ProcessContentからデータセットデータを取得する必要があるか
        public bool IsGetFullDatasetData { get; private set; }

        /// <summary>
        /// PCに登録したデータソースの絶対パスのリストギ
        /// VariableSetのパスへの書き出し時は、アプリケーション実行フォルダからの相対パスに変換するケース有り
        /// </summary>
        public List<string> DatasetSourcePathList { get; private set; }

        /// <summary>
        /// Builds a new list on each read. Rooted entries are returned unchanged and relative ones
        /// are resolved under DatasetPath; for example, with DatasetPath P, the entry a.csv becomes
        /// P\a.csv. Changes to the returned list do not reach DatasetSourcePathList.
        /// </summary>
        public List<string> RelationDatasetSourcePathList
        {
            get
            {
                List<string> getList = new List<string>();
                foreach (string path in DatasetSourcePathList)
                {
                    if (Path.IsPathRooted(path))
                    {
                        getList.Add(path);
                    }
                    else
                    {
                        getList.Add(Path.Combine(this.DatasetPath, path));
                    }
                }
                return getList;
            }
        }

        /// <summary>
        /// ターゲットのカラム名
        /// </summary>
        public string TargetColumnName { get; set; }

        public string TargetTimelineSeriesName { get; set; }

        public string TimelineColumnName { get; set; }

        public List<String> SelectedColumnNames { get; set; }

        public List<string> DatajoinColumnNameList { get; set; }    // Count = 0のとき、データジョイン無し

        public List<string> CreateTrainingPaths { get; set; }   // List<DatasetModelのパス>,モデル、スライダー未訓練の場合は空

        public DateTime UpdateTime { get; set; }

        public TemplateItem Template { get; set; }

        public string DatasetExportId { get; set; }

        //コンバートファイルアプリ
        public bool IsConvertInputFile { get; private set; }

        #endregion フィールド

        #region 作成・読含み処理

        /// <summary>
        /// Only the immediate subfolders of path are examined. A folder is kept when it holds
        /// dataset.xml and its content file opens through LoadCoreObject; otherwise it is skipped
        /// without notice. Exceptions from Directory.GetDirectories, such as for a missing path,
        /// are not caught here.
        /// </summary>
        public static ObservableCollection<DataSet> Load(Project project, string path)
        {
            ObservableCollection<DataSet> datasetList = new ObservableCollection<DataSet>();

            foreach (string eachDir in Directory.GetDirectories(path, "*", SearchOption.TopDirectoryOnly))
            {
                if (IsDatasetDirectory(eachDir))
                {
                    DataSet dataset = LoadDataset(project, eachDir);
                    if (dataset != null && dataset.LoadCoreObject())
                    {
                        datasetList.Add(dataset);
                    }
                }
            }

            // LINQを使用し、CreateTimeで降順ソート
            datasetList = new ObservableCollection<DataSet>(datasetList.OrderByDescending(n => n.CreateTime));

            // The list was rebuilt by the descending sort. A dataset whose file had no CreateTime
            // element keeps default(DateTime) and therefore ends up last.
            return datasetList;
        }

        /// <summary>
        /// Null or empty input gives false. Otherwise only the presence of dataset.xml decides, so
        /// a folder without the content file still passes here; Load filters it out afterwards
        /// through LoadCoreObject.
        /// </summary>
        public static bool IsDatasetDirectory(string dirPath)
        {
            bool isDatasetDir = false;
            if (String.IsNullOrEmpty(dirPath))
            {
                return false;
            }

            // 必須Fileがある場合、Datasetのフォルダとして判定
            if (File.Exists(Path.Combine(dirPath, DataSet.InfoFileName)))
            {
                isDatasetDir = true;
            }

            return isDatasetDir;
        }

        /// <summary>
        /// One timestamp becomes CreateTime, the folder name and, through Save(now), UpdateTime.
        /// For example, a time of 14:05:09.123 gives a folder name ending in _140509.123. The
        /// content file is neither created nor opened here, and an I/O failure in Save is thrown
        /// rather than returned as false.
        /// </summary>
        public bool Create(Project project, string name, string description)
        {
            DateTime now = DateTime.Now;

            this.Project = project;
            this.Name = name;
            this.Description = description;
            this.CreateTime = now;

            string folderName = now.ToString("yyyyMMdd_HHmmss.fff");
            string path = Path.Combine(project.ProjectPath, folderName);
            this.DatasetPath = path;

            return Save(now);
        }

        /// <summary>
        /// Returns an object even when reading fails. The exception is logged and any fields read
        /// before it stay set, so a missing or malformed dataset.xml yields a dataset with empty
        /// Name and Description rather than null.
        /// </summary>
        public static DataSet LoadDataset(Project project, string path)
        {
            DataSet dataset = null;
            try
            {
                dataset = new DataSet();
                dataset.DatasetPath = path;
                // The constructor leaves Name null. Name and Description are reset to empty so
                // that a file lacking those elements still leaves non-null text.
                dataset.Name = string.Empty;
                dataset.Description = string.Empty;
                dataset.Project = project;

                using (FileStream stream = new FileStream(Path.Combine(path, DataSet.InfoFileName), FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // With DTD processing prohibited and no resolver set, the reader refuses a
                    // DOCTYPE and fetches no external resources while loading.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    XmlReader reader = XmlReader.Create(stream, settings);

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(reader);

                    // Child elements may appear in any order. Each one is matched by name, and
                    // unrecognised ones are skipped.
                    foreach (var elm in xmlDoc.DocumentElement.ChildNodes)
                    {
                        XmlNode node = elm as XmlNode;
                        if (String.Compare(DataSet.ElmName_Name, node.Name) == 0)
                        {
                            dataset.Name = node.InnerText;
                        }
                        else if (String.Compare(DataSet.ElmName_Description, node.Name) == 0)
                        {
                            dataset.Description = node.InnerText;
                        }
                        else if (String.Compare(DataSet.ElmName_CreateTime, node.Name) == 0)
                        {
                            // DateTime.Parse reads under the current culture. Save writes
                            // yyyy/MM/dd, where .NET replaces '/' with the culture's date
                            // separator, so both reading and writing depend on the current
                            // culture.
                            dataset.CreateTime = DateTime.Parse(node.InnerText);
                        }
                        else if (String.Compare(DataSet.ElmName_UpdateTime, node.Name) == 0)
                        {
                            dataset.UpdateTime = DateTime.Parse(node.InnerText);
                        }
                        else if (String.Compare(DataSet.ElmName_DatasetSourcePaths, node.Name) == 0)
                        {
                            // Each child's text is appended in file order, whatever that child
                            // element is named.
                            foreach (var subElement in node.ChildNodes)
                            {
                                XmlNode subNode = subElement as XmlNode;
                                dataset.DatasetSourcePathList.Add(subNode.InnerText);
                            }
                        }
                        else if (String.Compare(DataSet.ElmName_ExportID, node.Name) == 0)
                        {
                            dataset.DatasetExportId = node.InnerText;
                        }
                        else if (String.Compare(DataSet.ElmName_IsFavoriteModel, node.Name) == 0)
                        {
                            dataset.IsFavorite = node.InnerText.Equals(DataSet.TrueText);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message ?? String.Empty;
                Logger.Error(string.Format("[Error] LoadDataset ErrorMessage = '{0}'", msg));
            }

            return dataset;
        }

        // 内包するDataSetConcreteモデルを取得。
        // DataSetModelから固有化してないのはちょっと微妙だが、今は固有データだけなので良いかな。
        public bool LoadCoreObject()
        {
            bool isSuccess = true;
            try
            {
                // おおもとのプロセスコンテント読み込み
                string prcPath = Path.Combine(this.DatasetPath, Resources.IDS_Dataset_ContentName);
                // A missing content file is reported as false without logging, and Load then drops
                // the dataset.
                if (FileUtility.ExistsFile(prcPath))
                {
                    // 遅延で取得させるので。見えないデータセットを開くなら不要
                    this.DatasetUtility.PrepareCoreObject(SettingManager.CultureName);
                    this.ProcessContentWrap = this.DatasetUtility.GetContentWrap(prcPath);

                    this.IsConvertInputFile = this.ProcessContentWrap.DidConvertInputFile();
                    // This flag is set only after the wrapper has been obtained and queried. If
                    // DidConvertInputFile throws, the method returns false even though
                    // ProcessContentWrap already holds the new wrapper.
                    this.IsGetFullDatasetData = true;
                }
                else
                {
                    isSuccess = false;
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message ?? String.Empty;
                Logger.Error(string.Format("[Error] Dataset_LoadCoreObject ErrorMessage = '{0}'", msg));
                isSuccess = false;
            }

            return isSuccess;
        }
        #endregion 作成

        #region オーバーライドメソッド

        /// <summary>
        /// Uses the current time as UpdateTime. Callers that need one timestamp across several
        /// saves should pass it to Save(DateTime).
        /// </summary>
        public override bool Save()
        {
            return Save(DateTime.Now);
        }


        // 更新時刻は指定した現時刻を使用することで、一連の動作中に統一された時刻が使用できるようにしています.
        // これを DB 化するときに、トランザクションの管理が必要になるので更新時刻の指定がない場合と指定される場合で処理を分けています.
        public bool Save(DateTime now)
        {
            bool isSuccess = true;

            // 更新時刻
            UpdateTime = now;

            // UpdateTime was assigned before any file work, so it changes even when the write
            // below fails.
            try
            {
                // ディレクトリが存在しなければ作成
                if (!Directory.Exists(DatasetPath))
                {
                    Directory.CreateDirectory(DatasetPath);
                }

                XmlDocument xmlDoc = new XmlDocument();
                XmlDeclaration declaration = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmlDoc.AppendChild(declaration);
                // The root element is named root. LoadDataset only walks the children of
                // DocumentElement and does not check this name.
                XmlElement rootElement = xmlDoc.CreateElement("root");
                xmlDoc.AppendChild(rootElement);

                XmlElement nameElement = xmlDoc.CreateElement(DataSet.ElmName_Name);
                nameElement.InnerText = Name;
                rootElement.AppendChild(nameElement);

                XmlElement descriptionElement = xmlDoc.CreateElement(DataSet.ElmName_Description);
                descriptionElement.InnerText = Description;
                rootElement.AppendChild(descriptionElement);

                XmlElement createElement = xmlDoc.CreateElement(DataSet.ElmName_CreateTime);
                // Timestamps keep millisecond precision, so CreateTime survives a save and reload
                // to the millisecond.
                createElement.InnerText = CreateTime.ToString("yyyy/MM/dd HH:mm:ss.fff");
                rootElement.AppendChild(createElement);

                XmlElement updateElement = xmlDoc.CreateElement(DataSet.ElmName_UpdateTime);
                updateElement.InnerText = UpdateTime.ToString("yyyy/MM/dd HH:mm:ss.fff");
                rootElement.AppendChild(updateElement);

                // 取込元ファイル

                XmlElement exportIdElement = xmlDoc.CreateElement(ElmName_ExportID);
                exportIdElement.InnerText = DatasetExportId;
                rootElement.AppendChild(exportIdElement);

                // The container is attached before its children are added further down, so the
                // favorite element follows it in the file. LoadDataset accepts this because it
                // ignores element order.
                XmlElement sourdePathsListElement = xmlDoc.CreateElement(ElmName_DatasetSourcePaths);
                rootElement.AppendChild(sourdePathsListElement);

                XmlElement favoritElement = xmlDoc.CreateElement(ElmName_IsFavoriteModel);
                favoritElement.InnerText = this.IsFavorite ? DataSet.TrueText : DataSet.FalseText;
                rootElement.AppendChild(favoritElement);

                // An empty DatasetSourcePathList still produces an empty DatasetSourcePaths
                // element. Entries are written exactly as stored, whether rooted or relative.
                foreach (string path in this.DatasetSourcePathList)
                {
                    XmlElement sourdePathElement = xmlDoc.CreateElement(ElmName_DatasetSourcePath);
                    sourdePathElement.InnerText = path;
                    sourdePathsListElement.AppendChild(sourdePathElement);
                }

                // 出力ファイル                
                string filepath = Path.Combine(this.DatasetPath, DataSet.InfoFileName);

                // 削除
                if (!string.IsNullOrEmpty(filepath) && File.Exists(filepath))
                {
                    // The existing file is removed and then recreated. Until the write below
                    // finishes, the folder has no dataset.xml and IsDatasetDirectory would reject
                    // it.
                    File.Delete(filepath);
                }

                using (FileStream stream = new FileStream(filepath, FileMode.Create, FileAccess.Write))
                {
                    stream.SetLength(0);    // .NETのバグ？対策
                    xmlDoc.Save(stream);
                    stream.Flush();
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                Logger.Error(string.Format("[Error] DataSet_Save ErrorMessage = {0}", ex.Message));
                // Errors are logged and rethrown, so whenever this method returns, it returns
                // true.
                throw;
            }
            return isSuccess;
        }

        /// <summary>
        /// Discards the result of Delete, so a failed folder removal shows up only in the log.
        /// </summary>
        public void RemoveDataset()
        {
            // DataSetをProjectから削除
            Delete();
        }

        /// <summary>
        /// The object leaves Project.ModelListItems before the folder is touched. It therefore
        /// stays out of the list even when deleting the files fails and false is returned.
        /// </summary>
        public bool Delete()
        {
            bool success = true;
            try
            {
                if (this.Project != null)
                {
                    this.Project.ModelListItems.Remove(this);
                }

                // ディレクトリを削除
                if (!string.IsNullOrEmpty(DatasetPath) && Directory.Exists(DatasetPath))
                {
                    success = DeleteDatasetPathFile(DatasetPath);
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                Logger.Error(string.Format("[Error] Delete ErrorMessage = {0}", ex.Message));
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Deletes from the bottom up because Directory.Delete without the recursive flag needs an
        /// empty folder. Files go first, then each subfolder through a recursive call, then the
        /// folder itself.
        /// </summary>
        private bool DeleteDatasetPathFile(string path)
        {
            bool success = true;
            try
            {
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                {
                    // ディレクトリ内のファイルを削除
                    foreach (string file in Directory.EnumerateFiles(path))
                    {
                        File.Delete(file);
                    }

                    // 子ディレクトリを削除(再起)
                    foreach (string directory in Directory.GetDirectories(path, "*", SearchOption.TopDirectoryOnly))
                    {
                        // A failure inside the recursive call is logged there and its result is
                        // ignored. The Directory.Delete that follows then throws on the non-empty
                        // folder; this call catches it, returns false and leaves the remaining
                        // sibling folders in place.
                        DeleteDatasetPathFile(directory);
                        // directoryがDeleteデリゲートで消済みの場合有るので、再確認
                        if (Directory.Exists(directory))
                        {
                            Directory.Delete(directory);
                        }
                    }

                    if (Directory.Exists(path))
                    {
                        Directory.Delete(path);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                Logger.Error(string.Format("[Error] Delete ErrorMessage = {0}", ex.Message));
                success = false;
            }
            return success;
        }

        #endregion オーバーライドメソッド

        #region その他

        /// <summary>
        /// True only when both dataset.xml and the content file exist. Unlike IsDatasetDirectory,
        /// this also requires the content file.
        /// </summary>
        public bool CheckIndispensableFile()
        {
            // dataset.xml
            string datasetPath = Path.Combine(this.DatasetPath, InfoFileName);

            // データセット本体
            string contentsPath = Path.Combine(this.DatasetPath, Resources.IDS_Dataset_ContentName);

            return FileUtility.ExistsFile(datasetPath) && FileUtility.ExistsFile(contentsPath);
        }

        // データセット取込み - サンプル命名パス情報
        public void ExportPathInfoClear()
        {
            // Rewrites each non-empty rooted entry to the value FileUtility.GetFileName gives for
            // it, so RelationDatasetSourcePathList later resolves it under DatasetPath; relative
            // entries stay as they are. Replacements are collected first because assigning to the
            // list inside its own foreach would invalidate the enumerator. The change stays in
            // memory until Save is called.
            var fullPathIndexList = new Dictionary<int, string>();
            if (DatasetSourcePathList.Any())
            {
                foreach (var fullPath in DatasetSourcePathList)
                {
                    if (!String.IsNullOrEmpty(fullPath) && Path.IsPathRooted(fullPath))
                    {
                        var index = DatasetSourcePathList.IndexOf(fullPath);

                        fullPathIndexList.Add(index, FileUtility.GetFileName(fullPath));
                    }
                }
            }

            if (fullPathIndexList.Any())
            {
                foreach (var indexPair in fullPathIndexList)
                {
                    var index = indexPair.Key;
                    DatasetSourcePathList[index] = indexPair.Value;
                }
            }
        }

        #endregion その他

        /// <summary>
        /// Passes the current time through DateTimeExtension.ConvertCurrentCultureDatetime before
        /// saving, whereas Save() uses DateTime.Now directly.
        /// </summary>
        public override bool RefreshUpdateTime()
        {
            return RefreshUpdateTime(DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now));
        }

        /// <summary>
        /// Save(now) assigns UpdateTime again and throws on I/O failure, so success is true
        /// whenever this method returns.
        /// </summary>
        public bool RefreshUpdateTime(DateTime now)
        {
            bool success = false;
            this.UpdateTime = now;
            success = this.Save(now);
            return success;
        }
    }
}
