/*
 * Represents one training result ("insight") kept as a directory under a project, whose metadata
 * lives in an insight.xml file next to the JSON output files. Load scans a project folder's direct
 * subdirectories, keeps those that pass IsTrainingDirectory, and builds an instance for each with
 * LoadTraining, which parses the XML back into properties. Create picks a timestamped folder and
 * calls Save, which writes the whole XML from the current property values. LoadTrainingData fills
 * the column list from a data file through the core wrapper and flags which columns are usable,
 * and ReadDatasetSettingData then refines those columns from a dataset. Stored data paths may be
 * relative; the path properties resolve them against TrainingPath, so TrainingPath must be set
 * before they are read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

using SodaCoreWrapper;

using SodaGui.Utility;
using SodaGui.ViewModels;

namespace SodaGui.Models
{
    public class DataInsight : LearnObjectBase
    {
        /// <summary>
        /// File name of the column selection written inside TrainingPath by
        /// SaveColumnSelectionInfo.
        /// </summary>
        public const string ColumnInfo_DataName = "ColumnInfo.csv";
        /// <summary>
        /// Metadata file that Save writes and LoadTraining reads. Both IsTrainingDirectory and
        /// CheckIndispensableFile require it in the training directory.
        /// </summary>
        public const string InfoFileName = "insight.xml";

        public const string OUTPUT_JSON_FILE_NAME = "insight.json";
        /// <summary>
        /// The "*" constants are Directory.GetFiles search patterns, and the _FORMAT constants are
        /// string.Format templates for the same names. For example, formatting with "abc" gives
        /// "abc_summary.json", which the "*_summary.json" pattern matches.
        /// </summary>
        public const string OUTPUT_SUMMARY_JSON_FILE_NAME = "*_summary.json";
        public const string OUTPUT_SUMMARY_JSON_FILE_FORMAT = "{0}_summary.json";
        public const string OUTPUT_UNIVARIATE_JSON_FILE_NAME = "*_univariate.json";
        public const string OUTPUT_UNIVARIATE_JSON_FILE_FORMAT = "{0}_univariate.json";
        public const string OUTPUT_MULTIVARIATE_JSON_FILE_NAME = "*_multivariate.json";
        public const string OUTPUT_MULTIVARIATE_JSON_FILE_FORMAT = "{0}_multivariate.json";

        public const int ColumnsPerPage = 10;

        /// <summary>
        /// XML tag names that Save writes and that LoadTraining and GetModelNameFromFile match. The
        /// stored tag is the string value, not the constant's name, so editing a value means
        /// insight.xml files already written with the old tag no longer load that field.
        /// </summary>
        private const string ElmName_Name = "Name";
        private const string ElmName_Description = "Description";
        private const string ElmName_TrainingData = "TrainingData";
        private const string ElmName_FilePath = "FilePath";
        private const string ElmName_FileSize = "FileSize";

        /// <summary>
        /// Written only when the original path is non-empty, so a file without it leaves the
        /// default empty value on load.
        /// </summary>
        private const string ElmName_OriginalFilePath = "OriginalFilePath";

        /// <summary>
        /// These two counts and the file path, size and timeline tags below are children of the
        /// TrainingData element. LoadTraining looks for them only inside that element.
        /// </summary>
        private const string ElmName_ColumnCount = "ColumnCount";
        private const string ElmName_RowCount = "RowCount";
        private const string ElmName_TrainingStartTime = "TrainingStartTime";
        /// <summary>
        /// Each time is stored twice, as a plain text and as an ISO 8601 text with offset.
        /// LoadTraining applies elements in document order, and Save writes the ISO form second, so
        /// on reload the ISO value is the one kept.
        /// </summary>
        private const string ElmName_TrainingStartTimeISO8601 = "TrainingStartTimeISO8601";
        private const string ElmName_TrainingEndTime = "TrainingEndTime";
        private const string ElmName_TrainingEndTimeISO8601 = "TrainingEndTimeISO8601";
        private const string ElmName_TrainingEvaluationStartTime = "TrainingEvaluationStartTime";
        private const string ElmName_TrainingEvaluationStartTimeISO8601 = "TrainingEvaluationStartTimeISO8601";
        private const string ElmName_TrainingEvaluationEndTime = "TrainingEvaluaitonEndTime";
        private const string ElmName_TrainingEvaluationEndTimeISO8601 = "TrainingEvaluaitonEndTimeISO8601";

        private const string ElmName_AppVersion = "AppVersion";
        private const string ElmName_PredictionTargetName = "PredictionTargetName";
        private const string ElmName_PredictionTargetValue = "PredictionTargetValue";
        private const string ElmName_ModelIndexText = "ModelIndex";
        private const string ElmName_IsUseSampleData = "IsUseSampleData";
        private const string ElmName_TimelinePeriodUnit = "TimelinePeriodUnit";
        private const string ElmName_TimelinePredSeriesName = "TimelinePredSeriesName";
        private const string ElmName_TimelinePredStartTimeValue = "TimelinePredStartValue";
        private const string ElmName_TimelinePredEndTimeValue = "TimelinePredEndValue";
        private const string ElmName_TimelineTargetName = "TimelineTargetname";
        private const string ElmName_IsCreateMetaData = "IsCreateMetaData";
        private const string ElmName_IsCrashItem = "IsCrashItem";
        private const string ElmName_UpdateTime = "UpdateTime";
        private const string ElmName_UpdateTimeISO8601 = "UpdateTimeISO8601";
        private const string ElmName_ModelExportID = "ModelExportID";

        private const string ElmName_IsCreateFromDataset = "IsCreateFromDataset";
        private const string ElmName_SourceDatasetPath = "SourceDatasetPath";

        private const string ElmName_IsFavoriteModel = "IsFavoriteModel";

        /// <summary>
        /// Booleans are stored as these exact texts. LoadTraining compares with a case-sensitive
        /// Equals, so any other text, including "true", loads as false.
        /// </summary>
        private const string TrueText = "True";
        private const string FalseText = "False";


        /// <summary>
        /// Raw stored path, which may be relative to TrainingPath. The TrainingDataPath getter
        /// resolves it, and Save writes this raw form.
        /// </summary>
        private string trainingDataPath;
        private string originalTrainingDataPath;

        private bool isCreateFromDataset;


        /// <summary>
        /// Parameterless form: Project stays unset and UpdateTime is default(DateTime), whereas the
        /// project constructor stamps the current time. The timeline double values start as NaN,
        /// which compares unequal to every value including itself, so checks on them must use
        /// double.IsNaN.
        /// </summary>
        public DataInsight()
        {
            TrainingDatas = new List<TrainingData>();

            CoreIns = new SodaCoreWrapperInsight();

            TrainingDataPath = string.Empty;
            OriginalTrainingDataPath = string.Empty;
            PredictionTargetIndex = -1;
            PredictionTargetName = string.Empty;
            PredictionTargetValue = string.Empty;
            TrainingDataSize = 0L;
            TrainingDataColumnCount = 0;
            TrainingDataRowCount = 0;
            InsightIndex = -1;

            // LoadTraining overwrites this with the AppVersion element, so a loaded item reports
            // the version that saved it rather than the running one.
            AppVersion = Assembly.GetEntryAssembly().GetName().Version;

            TimelinePeriodUnit = PredPeriodUnit.Default;
            TimelinePredSeriesName = string.Empty;

            TimelinePredStartTimeValue = 0;
            TimelinePredEndTimeValue = 0;

            TrainingEvaluationStartTime = DateTime.Now.ConvertCurrentCultureDatetime();
            TrainingEvaluationEndTime = DateTime.Now.ConvertCurrentCultureDatetime();

            TimeSeriesMetricReg = string.Empty;

            TimelineSeriesNumBefore = double.NaN;
            TimelineInterval = double.NaN;
            TimelineSeriesNumAfter = double.NaN;

            IsTimeSeriesBeforeLoadAll = null;

            TimelineTargetName = string.Empty;

            IsCrashData = false;

            UpdateTime = default(DateTime);

            TargetClassRatioText = string.Empty;

            IsCreateFromDataset = false;

            IsFavorite = false;
        }

        /// <summary>
        /// Same defaults as the parameterless constructor, except that Project is set and
        /// UpdateTime starts at the current time.
        /// </summary>
        public DataInsight(Project project)
        {
            Project = project;

            TrainingDatas = new List<TrainingData>();

            CoreIns = new SodaCoreWrapperInsight();

            TrainingDataPath = string.Empty;
            OriginalTrainingDataPath = string.Empty;
            PredictionTargetIndex = -1;
            PredictionTargetName = string.Empty;
            PredictionTargetValue = string.Empty;
            TrainingDataSize = 0L;
            TrainingDataColumnCount = 0;
            TrainingDataRowCount = 0;
            InsightIndex = -1;

            AppVersion = Assembly.GetEntryAssembly().GetName().Version;

            TimelinePeriodUnit = PredPeriodUnit.Default;
            TimelinePredSeriesName = string.Empty;

            TimelinePredStartTimeValue = 0;
            TimelinePredEndTimeValue = 0;

            TrainingEvaluationStartTime = DateTime.Now.ConvertCurrentCultureDatetime();
            TrainingEvaluationEndTime = DateTime.Now.ConvertCurrentCultureDatetime();

            TimeSeriesMetricReg = string.Empty;

            TimelineSeriesNumBefore = double.NaN;
            TimelineInterval = double.NaN;
            TimelineSeriesNumAfter = double.NaN;

            IsTimeSeriesBeforeLoadAll = null;

            TimelineTargetName = string.Empty;

            IsCrashData = false;

            UpdateTime = DateTime.Now.ConvertCurrentCultureDatetime();

            TargetClassRatioText = string.Empty;

            IsCreateFromDataset = false;

            IsFavorite = false;
        }

        public bool IsAfterCreate { get; set; }
        /// <summary>
        /// Directory of this insight. It holds insight.xml and is the base for relative data paths,
        /// and Create or LoadTraining sets it.
        /// </summary>
        public string TrainingPath { get; set; }

        /// <summary>
        /// Resolves the stored path. An empty value gives an empty string, and a rooted value is
        /// returned unchanged. Otherwise the value is joined to TrainingPath: "data.csv" under
        /// TrainingPath "D:\proj\run1" gives "D:\proj\run1\data.csv". With a relative value and a
        /// null TrainingPath, Path.Combine throws ArgumentNullException.
        /// </summary>
        public string TrainingDataPath
        {
            get
            {
                string returnpath = string.Empty;

                if (string.IsNullOrEmpty(trainingDataPath))
                {
                    return returnpath;
                }

                if (Path.IsPathRooted(trainingDataPath))
                {
                    returnpath = trainingDataPath;
                }
                else
                {
                    returnpath = Path.Combine(TrainingPath, trainingDataPath);
                }

                return returnpath;
            }

            set
            {
                trainingDataPath = value;
            }
        }
        /// <summary>
        /// Raw stored value without resolution, possibly relative; this is the text Save puts in
        /// the FilePath element.
        /// </summary>
        public string RelationTrainingDataPath
        {
            get
            {
                return trainingDataPath;
            }
        }

        public long TrainingDataSize { get; set; }

        /// <summary>
        /// Same resolution rules as TrainingDataPath: empty stays empty, rooted is kept, and
        /// relative is joined to TrainingPath.
        /// </summary>
        public string OriginalTrainingDataPath
        {
            get
            {
                string returnpath = string.Empty;

                if (string.IsNullOrEmpty(originalTrainingDataPath))
                {
                    return returnpath;
                }

                if (Path.IsPathRooted(originalTrainingDataPath))
                {
                    returnpath = originalTrainingDataPath;
                }
                else
                {
                    returnpath = Path.Combine(TrainingPath, originalTrainingDataPath);
                }

                return returnpath;
            }

            set
            {
                originalTrainingDataPath = value;
            }
        }

        public int TrainingDataColumnCount { get; set; }
        public int TrainingDataRowCount { get; set; }

        public DateTime TrainingStartTime { get; set; }
        public DateTime TrainingEvaluationStartTime { get; set; }
        public DateTime TrainingEndTime { get; set; }
        public DateTime TrainingEvaluationEndTime { get; set; }

        public DateTime UpdateTime { get; set; }

        /// <summary>
        /// One entry per column of OrgColumnList, built by LoadTrainingData. Each entry's Index
        /// equals its position in OrgColumnList and in DiscriminatedList.
        /// </summary>
        public List<TrainingData> TrainingDatas { get; set; }

        /// <summary>
        /// Full column list read from the data file by LoadTrainingData; SaveColumnSelectionInfo
        /// passes it to the core together with the selection.
        /// </summary>
        public ColumnListWrapper OrgColumnList { get; set; }
        public ColumnListWrapper SelectedColumnList { get; set; }
        /// <summary>
        /// Save never writes this index, so an item built by LoadTraining keeps -1.
        /// </summary>
        public int PredictionTargetIndex { get; set; }
        public string PredictionTargetName { get; set; }

        public string TimelineTargetName { get; set; }
        public string PredictionTargetValue { get; set; }
        /// <summary>
        /// Each instance gets its own core wrapper, which column loading, discrimination and the
        /// timeline context go through.
        /// </summary>
        public SodaCoreWrapperInsight CoreIns { get; private set; }
        /// <summary>
        /// Null until CreateTimelineInfoContext is called.
        /// </summary>
        public TimelineInfoCtx TlInfoCtx { get; private set; }

        /// <summary>
        /// LoadTrainingData sets this to false and copies ActualTrainingDataRowCount from
        /// TrainingDataRowCount.
        /// </summary>
        public bool IsGetFullTrainingData { get; private set; }
        public long ActualTrainingDataRowCount { get; private set; }

        /// <summary>
        /// Persisted under the ModelIndex tag. It starts at -1 and stays there when the element is
        /// missing, but it becomes 0 when the element's text is not an integer.
        /// </summary>
        public int InsightIndex { get; set; }

        public bool IsUseSampleData { get; set; }

        public Version AppVersion { get; private set; }

        public PredPeriodUnit TimelinePeriodUnit { get; set; }
        public string TimelinePredSeriesName { get; set; }

        public double TimelinePredStartTimeValue { get; set; }
        public double TimelinePredEndTimeValue { get; set; }

        public double TimelineInterval { get; set; }

        public double TimelineSeriesNumBefore { get; set; }
        public double TimelineSeriesNumAfter { get; set; }
        /// <summary>
        /// Null until set, so code reading it must handle three states.
        /// </summary>
        public bool? IsTimeSeriesBeforeLoadAll { get; set; }
        public string TimeSeriesMetricReg { get; set; }

        /// <summary>
        /// Only LoadTraining assigns this, from the IsCreateMetaData element.
        /// </summary>
        public bool IsCreateMetaData { get; private set; }
        public string ModelExportID { get; set; }
        public string TargetClassRatioText { get; set; }

        public Boolean IsCreateFromDataset
        {
            get
            {
                return this.isCreateFromDataset;
            }

            set
            {
                isCreateFromDataset = value;
            }
        }
        public string SourceDatasetPathName { get; set; }
        /// <summary>
        /// Set by ReadDatasetSettingData. Delete uses it to remove this TrainingPath from the
        /// dataset's CreateTrainingPaths.
        /// </summary>
        public DataSet BaseDataset { get; set; }

        /// <summary>
        /// One flag per column, in OrgColumnList order, where false marks a column the core
        /// discriminator listed as invalid.
        /// </summary>
        public List<bool> DiscriminatedList { get; private set; }

        // Logical.

        public static bool IsTrainingDirectory(string dirPath)
        {
            // A directory qualifies only if insight.xml exists and at least one summary, one
            // univariate and one multivariate JSON file are present. This is stricter than
            // CheckIndispensableFile, which also accepts insight.json alone. Null or empty input
            // returns false before any file call.
            bool returnsts = false;
            if (string.IsNullOrEmpty(dirPath))
            {
                return false;
            }

            string insightinfopath = Path.Combine(dirPath, InfoFileName);

            // Directory.GetFiles throws when dirPath does not exist, and that exception reaches
            // the caller.
            var summaryfiles = Directory.GetFiles(dirPath, OUTPUT_SUMMARY_JSON_FILE_NAME);
            var univariatefiles = Directory.GetFiles(dirPath,
                OUTPUT_UNIVARIATE_JSON_FILE_NAME);
            var multivariatefiles = Directory.GetFiles(dirPath,
                OUTPUT_MULTIVARIATE_JSON_FILE_NAME);
            if (File.Exists(insightinfopath) && summaryfiles.Any() &&
                univariatefiles.Any() && multivariatefiles.Any())
            {
                returnsts = true;
            }

            return returnsts;
        }

        /// <summary>
        /// Reads only the Name element of an insight.xml without building a DataInsight. A missing
        /// file, invalid XML or a DOCTYPE (DTD processing is prohibited and no resolver is set) is
        /// logged and yields an empty string.
        /// </summary>
        public static string GetModelNameFromFile(string path)
        {
            string name = string.Empty;

            try
            {
                using (System.IO.FileStream fs =
                    new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    System.Xml.XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    System.Xml.XmlReader xmlr = System.Xml.XmlReader.Create(fs, settings);
                    System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();

                    xdoc.Load(xmlr);

                    // Only direct children of the root are checked, with a case-sensitive
                    // comparison. The break means the first Name element wins.
                    foreach (var item in xdoc.DocumentElement.ChildNodes)
                    {
                        System.Xml.XmlNode node = item as System.Xml.XmlNode;

                        if (string.Compare(ElmName_Name, node.Name) == 0)
                        {
                            name = node.InnerText;
                            break;
                        }

                    }

                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                var xx = ex.Message;
                Logger.Error(string.Format("[Error] GetModelNameFromFile ErrorMessage = {0}",
                    ex.Message));
                name = string.Empty;
            }

            return name;
        }

        /// <summary>
        /// Scans only the top-level subdirectories of path; deeper folders are not visited.
        /// Directory.GetDirectories throws if path does not exist, and that exception is not caught
        /// here.
        /// </summary>
        public static ObservableCollection<DataInsight> Load(Project project, string path)
        {
            ObservableCollection<DataInsight> items = new ObservableCollection<DataInsight>();

            var dirs = Directory.GetDirectories(path, "*", SearchOption.TopDirectoryOnly);
            foreach (var i in dirs)
            {
                // check dir.
                if (IsTrainingDirectory(i))
                {
                    // LoadTraining returns null on any failure, already logged, so a corrupt
                    // folder is skipped and the others still load.
                    DataInsight _item = LoadTraining(project, i);

                    if (_item != null)
                    {
                        items.Add(_item);
                    }
                }
            }

            // sorted by newest.
            items = new ObservableCollection<DataInsight>(
                items.OrderByDescending(n => n.TrainingEndTime));

            return items;
        }
        /// <summary>
        /// Defaults are set before parsing, so a missing element keeps them. TrainingEndTime equals
        /// the start time, both evaluation times are default(DateTime), and name and description
        /// are empty. Any exception, such as a missing file, an unparsable date, an unknown enum
        /// name or a malformed version, makes the method return null.
        /// </summary>
        public static DataInsight LoadTraining(Project project, string path)
        {
            DataInsight item = null;

            try
            {
                item = new DataInsight(project);

                item.TrainingStartTime = DateTime.Now.ConvertCurrentCultureDatetime();
                item.TrainingEvaluationStartTime = default(DateTime);
                item.TrainingEvaluationEndTime = default(DateTime);
                item.TrainingEndTime = item.TrainingStartTime;
                item.TrainingPath = path;
                item.Name = string.Empty;
                item.Description = string.Empty;
                // Records whether either update time element appeared; without one, UpdateTime
                // falls back to TrainingEndTime after parsing.
                bool isUpdtimeNode = false;

                using (System.IO.FileStream reader =
                    new FileStream(Path.Combine(path, InfoFileName),
                        FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    System.Xml.XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    System.Xml.XmlReader textReader = System.Xml.XmlReader.Create(reader, settings);
                    System.Xml.XmlDocument xdoc = new XmlDocument();

                    xdoc.Load(textReader);

                    // Elements are applied in document order, and a later element with the same
                    // meaning overwrites an earlier one. Unrecognized tags are ignored.
                    foreach (var childNode in xdoc.DocumentElement.ChildNodes)
                    {
                        System.Xml.XmlNode node = childNode as System.Xml.XmlNode;

                        if (string.Compare(ElmName_Name, node.Name) == 0)
                        {
                            item.Name = node.InnerText;
                        }
                        else if (string.Compare(ElmName_Description, node.Name) == 0)
                        {
                            item.Description = node.InnerText;
                        }
                        else if (string.Compare(ElmName_TrainingStartTime, node.Name) == 0)
                        {
                            // The plain form is parsed with the current culture. A FormatException
                            // goes to the catch below and discards the whole item.
                            item.TrainingStartTime = DateTime.Parse(node.InnerText);
                        }
                        else if (string.Compare(ElmName_TrainingStartTimeISO8601, node.Name) == 0)
                        {
                            // With RoundtripKind, a text carrying an offset such as "+09:00" is
                            // converted to local time, so the instant is preserved across machines
                            // in different time zones.
                            item.TrainingStartTime =
                                DateTime.Parse(node.InnerText, null, DateTimeStyles.RoundtripKind);
                        }
                        else if (string.Compare(ElmName_TrainingEndTime, node.Name) == 0)
                        {
                            item.TrainingEndTime = DateTime.Parse(node.InnerText);
                        }
                        else if (string.Compare(ElmName_TrainingEndTimeISO8601, node.Name) == 0)
                        {
                            item.TrainingEndTime =
                                DateTime.Parse(node.InnerText, null, DateTimeStyles.RoundtripKind);
                        }
                        else if (string.Compare(ElmName_TrainingEvaluationStartTime, node.Name) == 0)
                        {
                            item.TrainingEvaluationStartTime = DateTime.Parse(node.InnerText);
                        }
                        else if (string.Compare(ElmName_TrainingEvaluationStartTimeISO8601, node.Name) == 0)
                        {
                            item.TrainingEvaluationStartTime =
                                    DateTime.Parse(node.InnerText, null,
                                        DateTimeStyles.RoundtripKind);
                        }
                        else if (string.Compare(ElmName_TrainingEvaluationEndTime, node.Name) == 0)
                        {
                            item.TrainingEvaluationEndTime = DateTime.Parse(node.InnerText);
                        }
                        else if (string.Compare(ElmName_TrainingEvaluationEndTimeISO8601, node.Name) == 0)
                        {
                            item.TrainingEvaluationEndTime =
                                DateTime.Parse(node.InnerText, null, DateTimeStyles.RoundtripKind);
                        }
                        else if (string.Compare(ElmName_AppVersion, node.Name) == 0)
                        {
                            // Version.Parse throws on malformed text, which discards the item.
                            item.AppVersion = Version.Parse(node.InnerText);
                        }
                        else if (string.Compare(ElmName_TrainingData, node.Name) == 0)
                        {
                            long size;
                            int intvalue;
                            double doublevalue;
                            // Only the file path and size, the two counts and the timeline fields
                            // are read from inside TrainingData. Numeric fields that do not parse
                            // fall back to 0 instead of failing the load.
                            foreach (var trainingDataChildObj in node.ChildNodes)
                            {
                                System.Xml.XmlNode trainingDataChild = trainingDataChildObj as System.Xml.XmlNode;
                                if (string.Compare(ElmName_FilePath, trainingDataChild.Name) == 0)
                                {
                                    item.TrainingDataPath = trainingDataChild.InnerText;
                                }
                                else if (string.Compare(ElmName_FileSize, trainingDataChild.Name) == 0)
                                {
                                    if (!long.TryParse(trainingDataChild.InnerText, out size))
                                    {
                                        size = 0;
                                    }
                                    item.TrainingDataSize = size;
                                }

                                if (string.Compare(ElmName_OriginalFilePath, trainingDataChild.Name) == 0)
                                {
                                    item.OriginalTrainingDataPath = trainingDataChild.InnerText;
                                }
                                else if (string.Compare(ElmName_ColumnCount, trainingDataChild.Name) == 0)
                                {
                                    if (!int.TryParse(trainingDataChild.InnerText, out intvalue))
                                    {
                                        intvalue = 0;
                                    }
                                    item.TrainingDataColumnCount = intvalue;
                                }
                                else if (string.Compare(ElmName_RowCount, trainingDataChild.Name) == 0)
                                {
                                    if (!int.TryParse(trainingDataChild.InnerText, out intvalue))
                                    {
                                        intvalue = 0;
                                    }
                                    item.TrainingDataRowCount = intvalue;
                                }
                                else if (string.Compare(ElmName_TimelinePeriodUnit, trainingDataChild.Name) == 0)
                                {
                                    // Enum.Parse is case-sensitive and throws on an unknown name,
                                    // which discards the item. Save writes the enum's ToString()
                                    // name, so values written by Save read back.
                                    item.TimelinePeriodUnit =
                                        (PredPeriodUnit)Enum.Parse(typeof(PredPeriodUnit),
                                        trainingDataChild.InnerText);
                                }
                                else if (string.Compare(ElmName_TimelinePredSeriesName, trainingDataChild.Name) == 0)
                                {
                                    item.TimelinePredSeriesName = trainingDataChild.InnerText;
                                }
                                else if (string.Compare(ElmName_TimelinePredStartTimeValue, trainingDataChild.Name) == 0)
                                {
                                    if (!double.TryParse(trainingDataChild.InnerText, out doublevalue))
                                    {
                                        doublevalue = 0;
                                    }
                                    item.TimelinePredStartTimeValue = doublevalue;
                                }
                                else if (string.Compare(ElmName_TimelinePredEndTimeValue, trainingDataChild.Name) == 0)
                                {
                                    if (!double.TryParse(trainingDataChild.InnerText, out doublevalue))
                                    {
                                        doublevalue = 0;
                                    }
                                    item.TimelinePredEndTimeValue = doublevalue;
                                }
                                else if (string.Compare(ElmName_TimelineTargetName, trainingDataChild.Name) == 0)
                                {
                                    item.TimelineTargetName = trainingDataChild.InnerText;
                                }
                            }
                        }
                        else if (string.Compare(ElmName_PredictionTargetName, node.Name) == 0)
                        {
                            item.PredictionTargetName = node.InnerText;
                        }
                        else if (string.Compare(ElmName_PredictionTargetValue, node.Name) == 0)
                        {
                            item.PredictionTargetValue = node.InnerText;
                        }
                        else if (string.Compare(ElmName_ModelIndexText, node.Name) == 0)
                        {
                            // A present but unparsable index becomes 0, not the constructor's -1.
                            int index;
                            if (!int.TryParse(node.InnerText, out index))
                            {
                                index = 0;
                            }
                            item.InsightIndex = index;
                        }
                        else if (string.Compare(ElmName_IsUseSampleData, node.Name) == 0)
                        {
                            // The flags below are true only for the exact text "True".
                            item.IsUseSampleData = node.InnerText.Equals(TrueText);
                        }
                        else if (string.Compare(ElmName_IsCreateMetaData, node.Name) == 0)
                        {
                            item.IsCreateMetaData = (node.InnerText.Equals(TrueText)) | false;
                        }
                        else if (string.Compare(ElmName_IsCrashItem, node.Name) == 0)
                        {
                            item.IsCrashData =  node.InnerText.Equals(TrueText);
                        }
                        else if (string.Compare(ElmName_UpdateTime, node.Name) == 0)
                        {
                            // Save writes this plain form with DateTime.ToString(), which has no
                            // milliseconds. Because the ISO element follows it, the ISO value is
                            // normally the one that remains.
                            item.UpdateTime = DateTime.Parse(node.InnerText);
                            isUpdtimeNode = true;
                        }
                        else if (string.Compare(ElmName_UpdateTimeISO8601, node.Name) == 0)
                        {
                            item.UpdateTime =
                                DateTime.Parse(node.InnerText, null, DateTimeStyles.RoundtripKind);

                            isUpdtimeNode = true;
                        }
                        else if (string.Compare(ElmName_ModelExportID, node.Name) == 0)
                        {
                            item.ModelExportID = node.InnerText;
                        }
                        else if (string.Compare(ElmName_IsCreateFromDataset, node.Name) == 0)
                        {
                            item.IsCreateFromDataset =  node.InnerText.Equals(TrueText);
                        }
                        else if (string.Compare(ElmName_SourceDatasetPath, node.Name) == 0)
                        {
                            item.SourceDatasetPathName = node.InnerText;
                        }
                        else if (string.Compare(ElmName_IsFavoriteModel, node.Name) == 0)
                        {
                            item.IsFavorite = node.InnerText.Equals(TrueText);
                        }
                    }

                    reader.Close();
                }

                // Older or partial files without an update time show the training end time
                // instead.
                if (!isUpdtimeNode)
                {
                    item.UpdateTime = item.TrainingEndTime;
                }
            }
            catch (Exception ex)
            {
                var xx = ex.Message;
                Logger.Error(string.Format("[Error] LoadTraining ErrorMessage = {0}",
                    ex.Message));
                // Returning null signals failure; Load relies on this to skip the folder.
                item = null;
            }

            return item;
        }

        /// <summary>
        /// Sets identity and paths, then writes insight.xml. The start and end times are both now,
        /// and the folder name follows "yyyyMMdd_HHmmss.fff", that is eight digits, an underscore,
        /// six digits, a dot and three digits. Two calls within the same millisecond in one project
        /// map to the same folder, and the second Save replaces the first insight.xml. Save
        /// rethrows on failure, so this method either returns true or throws.
        /// </summary>
        public bool Create(Project project, string name,
            string description, string trainingDataPath,
            string evaluationDataPath = null)
        {
            // Uses DateTime.Now directly, unlike the parameterless Save, which converts through
            // ConvertCurrentCultureDatetime.
            DateTime now = DateTime.Now;

            Project = project;

            Name = name;
            Description = description;
            // Stored as given: a relative value is later resolved against TrainingPath, and a
            // rooted one is kept as is.
            TrainingDataPath = trainingDataPath;

            TrainingStartTime = now;

            TrainingEndTime = TrainingStartTime;
            string dirstring = now.ToString("yyyyMMdd_HHmmss.fff");

            string dirpath = Path.Combine(project.ProjectPath, dirstring);

            TrainingPath = dirpath;

            bool sts = Save(now);

            return sts;
        }

        /// <summary>
        /// Convenience overload that passes the converted current time.
        /// </summary>
        public override bool Save()
        {
            return Save(DateTime.Now.ConvertCurrentCultureDatetime());
        }

        /// <summary>
        /// Creates TrainingPath if needed and builds the whole document from the current
        /// properties, so every field is rewritten on each call. It then replaces insight.xml.
        /// Errors are logged and rethrown, so every path that returns gives true.
        /// </summary>
        public bool Save(DateTime now)
        {
            bool sts = true;

            try
            {
                if (!Directory.Exists(TrainingPath))
                {
                    Directory.CreateDirectory(TrainingPath);
                }

                XmlDocument xdoc = new XmlDocument();

                XmlDeclaration xmldecl;
                xmldecl = xdoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xdoc.AppendChild(xmldecl);

                // Readers look only at direct children of this root element and at the children of
                // TrainingData, so new fields must go at one of those two levels to be read back.
                XmlElement xroot = xdoc.CreateElement("root");
                xdoc.AppendChild(xroot);


                XmlElement xname = xdoc.CreateElement(ElmName_Name);
                xname.InnerText = Name;
                xroot.AppendChild(xname);

                XmlElement xdescription = xdoc.CreateElement(ElmName_Description);
                xdescription.InnerText = Description;
                xroot.AppendChild(xdescription);

                XmlElement xstartTime = xdoc.CreateElement(ElmName_TrainingStartTime);
                // The custom format "yyyy/MM/dd HH:mm:ss.fff" inserts the current culture's
                // separators, while the ISO element below adds the UTC offset (for example
                // "T14:05:09.123+09:00"), which LoadTraining uses to restore the exact instant.
                xstartTime.InnerText = TrainingStartTime.ToString("yyyy/MM/dd HH:mm:ss.fff");
                xroot.AppendChild(xstartTime);

                XmlElement xstartTimeISO8601 = xdoc.CreateElement(ElmName_TrainingStartTimeISO8601);
                xstartTimeISO8601.InnerText = TrainingStartTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz");
                xroot.AppendChild(xstartTimeISO8601);

                XmlElement xendTime = xdoc.CreateElement(ElmName_TrainingEndTime);
                xendTime.InnerText = TrainingEndTime.ToString("yyyy/MM/dd HH:mm:ss.fff");
                xroot.AppendChild(xendTime);

                XmlElement xendTimeISO8601 = xdoc.CreateElement(ElmName_TrainingEndTimeISO8601);
                xendTimeISO8601.InnerText = TrainingEndTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz");
                xroot.AppendChild(xendTimeISO8601);

                XmlElement xtrainingEvalStartTime =
                                        xdoc.CreateElement(ElmName_TrainingEvaluationStartTime);
                xtrainingEvalStartTime.InnerText =
                                            TrainingEvaluationStartTime.ToString(
                                                            "yyyy/MM/dd HH:mm:ss.fff");
                xroot.AppendChild(xtrainingEvalStartTime);

                XmlElement xtrainingEvalStartTimeISO8601 =
                                        xdoc.CreateElement(ElmName_TrainingEvaluationStartTimeISO8601);
                xtrainingEvalStartTimeISO8601.InnerText =
                                            TrainingEvaluationStartTime.ToString(
                                                            "yyyy-MM-dd'T'HH:mm:ss.fffzzz");
                xroot.AppendChild(xtrainingEvalStartTimeISO8601);

                XmlElement xtrainingEvalEndTime =
                                        xdoc.CreateElement(ElmName_TrainingEvaluationEndTime);
                xtrainingEvalEndTime.InnerText =
                                            TrainingEvaluationEndTime.ToString(
                                                            "yyyy/MM/dd HH:mm:ss.fff");
                xroot.AppendChild(xtrainingEvalEndTime);

                XmlElement xtrainingEvalEndTimeISO8601 =
                                        xdoc.CreateElement(ElmName_TrainingEvaluationEndTimeISO8601);
                xtrainingEvalEndTimeISO8601.InnerText =
                                            TrainingEvaluationEndTime.ToString(
                                                            "yyyy-MM-dd'T'HH:mm:ss.fffzzz");
                xroot.AppendChild(xtrainingEvalEndTimeISO8601);

                XmlElement xdataInformation = xdoc.CreateElement(ElmName_TrainingData);
                xroot.AppendChild(xdataInformation);

                XmlElement xtrainingDataFilepath = xdoc.CreateElement(ElmName_FilePath);
                // The raw field is written, so a relative path stays relative in the file, which
                // keeps the folder movable.
                xtrainingDataFilepath.InnerText = this.trainingDataPath;
                // ModelExportID is created here but appended to the root, not to TrainingData,
                // where LoadTraining looks for it.
                XmlElement xmodexportId = xdoc.CreateElement(ElmName_ModelExportID);
                xmodexportId.InnerText = this.ModelExportID;
                xroot.AppendChild(xmodexportId);
                xdataInformation.AppendChild(xtrainingDataFilepath);

                // Omitted when empty; LoadTraining then keeps the default empty value.
                if (!string.IsNullOrEmpty(this.originalTrainingDataPath))
                {
                    XmlElement xoriginalFilePath = xdoc.CreateElement(ElmName_OriginalFilePath);
                    xoriginalFilePath.InnerText = this.originalTrainingDataPath;
                    xdataInformation.AppendChild(xoriginalFilePath);
                }

                XmlElement xtrainingFileSize = xdoc.CreateElement(ElmName_FileSize);
                // Sizes and counts are written as plain integers and read back with TryParse,
                // which gives 0 if the text does not parse.
                xtrainingFileSize.InnerText = this.TrainingDataSize.ToString();
                xdataInformation.AppendChild(xtrainingFileSize);

                XmlElement xcolumnCount = xdoc.CreateElement(ElmName_ColumnCount);
                xcolumnCount.InnerText = this.TrainingDataColumnCount.ToString();
                xdataInformation.AppendChild(xcolumnCount);

                XmlElement xrowCount = xdoc.CreateElement(ElmName_RowCount);
                xrowCount.InnerText = this.TrainingDataRowCount.ToString();
                xdataInformation.AppendChild(xrowCount);

                // The enum name is written, which is what Enum.Parse in LoadTraining expects.
                XmlElement xtimelinePeriodUnit = xdoc.CreateElement(ElmName_TimelinePeriodUnit);
                xtimelinePeriodUnit.InnerText = this.TimelinePeriodUnit.ToString();
                xdataInformation.AppendChild(xtimelinePeriodUnit);

                XmlElement xtimelinePredSeriesName =
                    xdoc.CreateElement(ElmName_TimelinePredSeriesName);
                xtimelinePredSeriesName.InnerText = this.TimelinePredSeriesName;
                xdataInformation.AppendChild(xtimelinePredSeriesName);

                XmlElement xtimelinePredStartTime =
                    xdoc.CreateElement(ElmName_TimelinePredStartTimeValue);
                xtimelinePredStartTime.InnerText = this.TimelinePredStartTimeValue.ToString();
                xdataInformation.AppendChild(xtimelinePredStartTime);

                XmlElement xtimelinePredEndTime =
                    xdoc.CreateElement(ElmName_TimelinePredEndTimeValue);
                xtimelinePredEndTime.InnerText = this.TimelinePredEndTimeValue.ToString();
                xdataInformation.AppendChild(xtimelinePredEndTime);

                XmlElement xtimelineTargetName = xdoc.CreateElement(ElmName_TimelineTargetName);
                xtimelineTargetName.InnerText = this.TimelineTargetName;
                xdataInformation.AppendChild(xtimelineTargetName);

                XmlElement xupdateTime = xdoc.CreateElement(ElmName_UpdateTime);
                // DateTime.ToString() uses the current culture's general format, without
                // milliseconds. The ISO element written next keeps milliseconds and the offset.
                xupdateTime.InnerText = this.UpdateTime.ToString();
                xroot.AppendChild(xupdateTime);

                XmlElement xupdateTimeISO8601 = xdoc.CreateElement(ElmName_UpdateTimeISO8601);
                xupdateTimeISO8601.InnerText = this.UpdateTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz");
                xroot.AppendChild(xupdateTimeISO8601);

                XmlElement xpredictiontargetName = xdoc.CreateElement(ElmName_PredictionTargetName);
                xpredictiontargetName.InnerText = PredictionTargetName;
                xroot.AppendChild(xpredictiontargetName);

                XmlElement xpredictionTargetValue = xdoc.CreateElement(ElmName_PredictionTargetValue);
                xpredictionTargetValue.InnerText = PredictionTargetValue;
                xroot.AppendChild(xpredictionTargetValue);

                XmlElement xappVersion = xdoc.CreateElement(ElmName_AppVersion);
                xappVersion.InnerText = AppVersion.ToString();
                xroot.AppendChild(xappVersion);

                XmlElement xindexNumber = xdoc.CreateElement(ElmName_ModelIndexText);
                xindexNumber.InnerText = Convert.ToString(InsightIndex);
                xroot.AppendChild(xindexNumber);

                XmlElement xiseUseSampleData = xdoc.CreateElement(ElmName_IsUseSampleData);
                xiseUseSampleData.InnerText = IsUseSampleData ? TrueText : FalseText;
                xroot.AppendChild(xiseUseSampleData);

                bool istimeExist = false;

                XmlElement xiseCreateMetaData = xdoc.CreateElement(ElmName_IsCreateMetaData);
                xiseCreateMetaData.InnerText =
                    (IsCreateMetaData || (istimeExist)) ? TrueText : FalseText;
                xroot.AppendChild(xiseCreateMetaData);

                XmlElement xisCrashItem = xdoc.CreateElement(ElmName_IsCrashItem);
                xisCrashItem.InnerText = IsCrashData ? TrueText : FalseText;
                xroot.AppendChild(xisCrashItem);

                XmlElement xisCreFromDataset = xdoc.CreateElement(ElmName_IsCreateFromDataset);
                xisCreFromDataset.InnerText = IsCreateFromDataset ? TrueText : FalseText;
                xroot.AppendChild(xisCreFromDataset);

                XmlElement xsourcedatasetpathname = xdoc.CreateElement(ElmName_SourceDatasetPath);
                xsourcedatasetpathname.InnerText = this.SourceDatasetPathName;
                xroot.AppendChild(xsourcedatasetpathname);

                XmlElement xisFavorite = xdoc.CreateElement(ElmName_IsFavoriteModel);
                xisFavorite.InnerText = IsFavorite ? TrueText : FalseText;
                xroot.AppendChild(xisFavorite);

                // save.
                string filepath = Path.Combine(TrainingPath, InfoFileName);
                // The old file is removed first, and FileMode.Create below also truncates, so a
                // shorter document never leaves stale trailing bytes.
                if (!string.IsNullOrEmpty(filepath) && File.Exists(filepath))
                {
                    System.IO.File.Delete(filepath);
                }

                using (System.IO.FileStream fs =
                    new System.IO.FileStream(filepath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    fs.SetLength(0);
                    // XmlDocument.Save writes with the encoding named in the declaration created
                    // above, UTF-8.
                    xdoc.Save(fs);
                    fs.Flush();
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                var xx = ex.Message;
                Logger.Error(string.Format("[Error] Save ErrorMessage = {0}",
                    ex.Message));
                // Rethrowing after logging means callers such as Create and RefreshUpdateTime see
                // failures as exceptions rather than a false result.
                throw;
            }

            return sts;
        }

        /// <summary>
        /// Replaces any previous TlInfoCtx with a fresh context from the core wrapper.
        /// </summary>
        public void CreateTimelineInfoContext()
        {
            TlInfoCtx = CoreIns.CreateTimelineInfoCtx();
        }

        /// <summary>
        /// Deletes any existing ColumnInfo.csv and has the core write a new one. OrgColumnList is
        /// assigned only by LoadTrainingData in this class, so that must run first for the full
        /// column list to be passed. Errors are logged and rethrown, so the method returns true
        /// whenever it returns.
        /// </summary>
        public bool SaveColumnSelectionInfo(ColumnListWrapper selected)
        {
            bool sts = true;

            try
            {
                string filepath = Path.Combine(TrainingPath, ColumnInfo_DataName);
                if (File.Exists(filepath))
                {
                    System.IO.File.Delete(filepath);
                }

                CoreIns.SaveColumnInfo(filepath, OrgColumnList, selected);
            }
            catch (Exception ex)
            {
                var xx = ex.Message;
                Logger.Error(string.Format("[Error] SaveColumnSelectionInfo ErrorMessage = {0}",
                    ex.Message));
                throw;
            }

            return sts;
        }

        /// <summary>
        /// Unregisters this item from the dataset's training path list and the project's model
        /// list, then deletes the directory tree. The unregistering happens even if the file
        /// deletion later fails. Exceptions are logged and turn into false.
        /// </summary>
        public bool Delete()
        {
            bool sts = true;

            try
            {
                if (this.BaseDataset != null)
                {
                    this.BaseDataset?.CreateTrainingPaths?.Remove(this.TrainingPath);
                }

                this.Project?.ModelListItems?.Remove(this);

                if (!string.IsNullOrEmpty(TrainingPath) && Directory.Exists(TrainingPath))
                {
                    // The result reflects only the directory removal, which is false if any file
                    // or folder could not be deleted.
                    sts = DeleteTrainingPathFile(TrainingPath);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("[Error] Delete ErrorMessage = {0}",
                    ex.Message));
                sts = false;
            }

            return sts;
        }

        public override bool RefreshUpdateTime()
        {
            return RefreshUpdateTime(DateTime.Now.ConvertCurrentCultureDatetime());
        }

        /// <summary>
        /// Sets UpdateTime and rewrites insight.xml through the parameterless Save, whose own
        /// result is not used. The returned value is the local flag, which stays false; a write
        /// failure surfaces as the exception Save rethrows.
        /// </summary>
        public bool RefreshUpdateTime(DateTime now)
        {
            bool sts = false;

            UpdateTime = now;

            Save();

            return sts;
        }

        /// <summary>
        /// Replaces the column model with the columns of dataPath: it rebuilds TrainingDatas from
        /// scratch and sets the column count and file size. The row count is taken from the first
        /// column's statistics total. A missing file raises FileNotFoundException, which the
        /// SodaCoreException catch does not handle, so it propagates.
        /// </summary>
        public bool LoadTrainingData(string dataPath)
        {
            bool sts = true;

            try
            {
                bool existsFile = FileUtility.ExistsFile(dataPath);
                if (!existsFile)
                {
                    string wkpath = dataPath ?? string.Empty;
                    Logger.Error(string.Format("[Error] LoadTrainingData LostPath = '{0}'", wkpath));
                    throw new FileNotFoundException();
                }

                TrainingDatas = new List<TrainingData>();
                IsGetFullTrainingData = false;

                OrgColumnList = CoreIns.GetColumnListFromDataFile(dataPath);

                var list = OrgColumnList;
                int size = list.GetSize();
                for (int i = 0; i < size; i++)
                {
                    TrainingData item = new TrainingData(list.GetAt(i));
                    item.Index = i;
                    TrainingDatas.Add(item);
                }

                TrainingDataColumnCount = TrainingDatas.Count;
                TrainingDataSize = FileUtility.GetFileSize(dataPath);

                // With zero columns the row count is not touched and keeps its previous value,
                // which ActualTrainingDataRowCount then copies.
                if (size > 0)
                {
                    ColumnWrapper column = list.GetAt(0);

                    MetricsWrapper metrics = column.GetStatistics();

                    TrainingDataRowCount = metrics.GetTotalNum();
                }

                ActualTrainingDataRowCount = TrainingDataRowCount;

                // The list has one flag per column in OrgColumnList order, so td.Index maps each
                // TrainingData to its flag.
                var selectionList =
                    this.makeDiscriminatedList(this.OrgColumnList);

                this.TrainingDatas.ForEach(td => td.IsUsed = selectionList[td.Index]);

                this.DiscriminatedList = selectionList;
            }
            catch (SodaCoreException ex)
            {
                var xx = ex.ErrorCode;
                Logger.Error(string.Format("[Error] LoadTrainingData ErrorCode = {0}",
                    ex.ErrorCode));
                throw;
            }

            return sts;
        }

        /// <summary>
        /// データ判別分類テーブル取得
        /// </summary>
        /// <param name="orgList">オリジナルデータ</param>
        /// <returns>可否リスト</returns>
        private List<bool> makeDiscriminatedList(ColumnListWrapper orgList)
        {
            // Every column starts as usable, so if discrimination throws, the error is logged and
            // all columns stay true rather than failing the load.
            List<bool> resultList = Enumerable.Repeat(true, orgList.GetSize()).
                ToList<bool>();

            try
            {
                // データ判別
                ColumnWrapper pTargetColumn = null;
                ColumnListWrapper pCapabilityColumnList = null;
                ColumnListWrapper pInvalidColumnList = null;

                // No second input is given to the core discriminator. Only the invalid column list
                // it returns is used; the target and capability outputs are ignored.
                this.CoreIns.DataAnalyzerProject.DiscriminateColumns(
                            orgList,
                            null,
                            out pTargetColumn,
                            out pCapabilityColumnList,
                            out pInvalidColumnList);

                // 不要カラム
                if (pInvalidColumnList != null)
                {
                    // Invalid columns are matched to original ones by column id, and the matching
                    // position is set to false. For example, original ids [3,5,7] with invalid [5]
                    // give [true,false,true].
                    var notUseColumns = pInvalidColumnList.ToList();
                    var orgColumns = orgList.ToList();
                    foreach (var notuse in notUseColumns)
                    {
                        var notUseColumnid = notuse.GetColumnId();
                        foreach (var org in orgColumns)
                        {
                            if (notUseColumnid == org.GetColumnId())
                            {
                                resultList[orgColumns.IndexOf(org)] = false;
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.Error(string.Format("[Error] makeDiscriminatedList ErrorMsg = {0}", ex.Message));
            }


            return resultList;
        }

        /// <summary>
        /// Deletes a directory tree bottom-up: first its files, then each subdirectory through a
        /// recursive call, then the directory itself. Any exception stops the walk, may leave a
        /// partial tree, and returns false.
        /// </summary>
        private bool DeleteTrainingPathFile(string path)
        {
            bool sts = true;

            try
            {
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                {
                    var files = Directory.EnumerateFiles(path);
                    foreach (var file in files)
                    {
                        // File.Delete throws for a read-only file, which ends the walk with false.
                        System.IO.File.Delete(file);
                    }

                    var dirs = Directory.GetDirectories(path, "*", SearchOption.TopDirectoryOnly);
                    foreach (var dir in dirs)
                    {
                        // The recursive result is not checked; if anything remained, the
                        // non-recursive Directory.Delete below throws because the folder is not
                        // empty, and the catch turns that into false.
                        this.DeleteTrainingPathFile(dir);
                        if (Directory.Exists(dir))
                        {
                            Directory.Delete(dir);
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
                var xx = ex.Message;
                Logger.Error(string.Format("[Error] Delete ErrorMessage = {0}",
                    ex.Message));
                sts = false;
            }

            return sts;
        }

        /// <summary>
        /// SoDA for GUIにとって重要なファイルが存在するかチェックする。
        /// </summary>
        /// <returns></returns>
        public bool CheckIndispensableFile()
        {
            // Accepts insight.xml plus either insight.json or at least one file of each of the
            // three JSON groups, so it is looser than IsTrainingDirectory. Directory.GetFiles
            // throws if TrainingPath does not exist.
            var insightinfopath = Path.Combine(this.TrainingPath, InfoFileName);
            var insightjson = Path.Combine(this.TrainingPath, OUTPUT_JSON_FILE_NAME);

            bool isexistsinsightjson = FileUtility.ExistsFile(insightjson);

            var summaryfiles = Directory.GetFiles(this.TrainingPath, OUTPUT_SUMMARY_JSON_FILE_NAME);
            var univariatefiles = Directory.GetFiles(this.TrainingPath,
                OUTPUT_UNIVARIATE_JSON_FILE_NAME);
            var multivariatefiles = Directory.GetFiles(this.TrainingPath,
                OUTPUT_MULTIVARIATE_JSON_FILE_NAME);
            
            return FileUtility.ExistsFile(insightinfopath)
                && (isexistsinsightjson
                || (summaryfiles.Any() && univariatefiles.Any() && multivariatefiles.Any()));
        }


        /// <summary>
        /// True when the training data path is stored relative. When that path is empty, the
        /// original path's form decides. When both are empty, or the first is rooted and the second
        /// empty, the result is false. For example, ("data.csv", anything) gives true and
        /// ("C:\d\a.csv", "b.csv") gives true.
        /// </summary>
        public bool IsUseRelationPath()
        {
            bool sts = false;

            if (!string.IsNullOrEmpty(trainingDataPath))
            {
                sts = (!Path.IsPathRooted(trainingDataPath));
                if (sts)
                {
                    return sts;
                }
            }

            if (!string.IsNullOrEmpty(originalTrainingDataPath))
            {
                sts = (!Path.IsPathRooted(originalTrainingDataPath));
                return sts;
            }

            return sts;
        }

        /// <summary>
        /// Reduces each rooted stored path to its file name and leaves relative ones unchanged.
        /// Afterwards the getters resolve them against TrainingPath: "C:\data\sales.csv" becomes
        /// "sales.csv" and then reads as TrainingPath plus "sales.csv". Nothing is written to disk
        /// until Save is called.
        /// </summary>
        public void ExportModelPathInfoClear()
        {
            if (!string.IsNullOrEmpty(this.trainingDataPath))
            {
                if (Path.IsPathRooted(trainingDataPath))
                {
                    this.TrainingDataPath = FileUtility.GetFileName(this.TrainingDataPath);
                }
            }

            if (!string.IsNullOrEmpty(this.originalTrainingDataPath))
            {
                if (Path.IsPathRooted(originalTrainingDataPath))
                {
                    this.OriginalTrainingDataPath =
                        FileUtility.GetFileName(this.OriginalTrainingDataPath);
                }
            }
        }

        /// <summary>
        /// Marks the item as created from dt and records the dataset folder name. If dt has process
        /// content, it also copies the target and timeline column names and the per-column types.
        /// Columns are matched to TrainingDatas by exact, case-sensitive name, so LoadTrainingData
        /// must have filled TrainingDatas first, and names not found are skipped.
        /// </summary>
        public void ReadDatasetSettingData(DataSet dt)
        {
            this.BaseDataset = dt;

            this.IsCreateFromDataset = true;

            this.SourceDatasetPathName = dt.DatasetPathDirName;

            if (dt.ProcessContentWrap == null)
            {
                return;
            }

            var content = dt.ProcessContentWrap;

            var targetcol = content.GetTargetColumn();
            if (targetcol != null)
            {
                this.PredictionTargetName = targetcol.ToString();
            }

            var timelinecol = content.GetTimelineDateColumn();
            if (timelinecol != null)
            {
                this.TimelineTargetName = timelinecol.ToString();
            }

            // filecolumn.
            int outfilecnt = content.GetOutputFileColumns().GetColumnCount();
            var cols = content.GetOutputFileColumns();
            for (int cnt = 0; cnt < outfilecnt; cnt++)
            {
                var colinfo = cols.GetColumn(cnt);
                string columnName = colinfo.GetName().ToString();
                var td = this.TrainingDatas.FirstOrDefault(x => x.Name.Equals(columnName));
                if (td != null)
                {
                    // GetType here is the column wrapper's method returning a ColumnTypeID.
                    // Integer and real both map to Number, and any type not listed falls back to
                    // String.
                    switch (colinfo.GetType())
                    {
                        case ColumnWrapper.ColumnTypeID.DATE:
                            td.DataType = TrainingDataType.Date;
                            break;
                        case ColumnWrapper.ColumnTypeID.INTEGER:
                        case ColumnWrapper.ColumnTypeID.REAL:
                            td.DataType = TrainingDataType.Number;
                            break;
                        case ColumnWrapper.ColumnTypeID.STRING:
                            td.DataType = TrainingDataType.String;
                            break;
                        case ColumnWrapper.ColumnTypeID.TEXT:
                            td.DataType = TrainingDataType.Text;
                            break;
                        default:
                            td.DataType = TrainingDataType.String;
                            break;
                    }

                    // Whether the column may serve as a prediction target is asked of the dataset
                    // content by column name.
                    td.CanDatasetPredictionTarget =
                        content.CanPredictionTarget(CoreStringWrapper.FromString(columnName));
                }
            }
        }
    }
}
