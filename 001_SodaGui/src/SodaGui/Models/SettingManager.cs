/*
 * Holds the application's settings in one static class. Persisted values live in a private
 * SettingData object that Load reads from and Save writes to settings.json in SettingFolder via
 * Json.NET; values valid only for the running session are plain static properties. The persisted
 * properties forward to whichever SettingData instance is current, so reads before Load see
 * defaults and changes made before a later Load are discarded. WPF types such as WindowState,
 * Vector and Size are stored as numbers so the file holds only plain values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SodaGui.Properties;
using SodaGui.Utility;

namespace SodaGui.Models
{
    /// <summary>
    /// アプリケーションの設定値を管理するクラス
    /// <para>設定値はユーザーのアプリケーションデータフォルダ内の設定ファイル(JSON)に保存されます。
    /// 起動時に <see cref="Load"/> を、終了時に <see cref="Save"/> を呼び出します。</para>
    /// </summary>
    public static class SettingManager
    {
        /// <summary>設定ファイル名</summary>
        private const string SettingFileName = "settings.json";

        /// <summary>予測理由の出力上限(上限解除時は -1 = 上限なし)</summary>
        private const int PredictReasonCountCap = 3;

        /// <summary>保存対象の設定値</summary>
        private static SettingData data = new SettingData();

        /// <summary>
        /// Stays null until a culture name is assigned.
        /// </summary>
        private static string cultureName;

        /// <summary>
        /// 設定ファイル・作業フォルダを置くアプリケーションデータフォルダ
        /// </summary>
        public static string SettingFolder { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SodaGui");

        /// <summary>
        /// 設定ファイルから設定値を読み込みます。ファイルがなければ既定値(初回起動)になります。
        /// </summary>
        public static void Load()
        {
            // Changing SettingFolder before Load or Save moves where the file is read and written.
            string path = Path.Combine(SettingFolder, SettingFileName);
            // Reset first, so a missing file yields all defaults, which is how a first boot is
            // recognized.
            data = new SettingData();
            if (!File.Exists(path))
            {
                return;
            }

            try
            {
                // Properties absent from the file keep SettingData's initializer defaults, since
                // Json.NET only sets the members it finds; a file containing just null also falls
                // back to defaults.
                data = JsonConvert.DeserializeObject<SettingData>(File.ReadAllText(path)) ?? new SettingData();
            }
            catch (Exception ex)
            {
                // A corrupt file is only logged; the defaults are used and the next Save
                // overwrites the file.
                Logger.Warn(string.Format("[Warn] SettingManager Load ErrorMessage = {0}", ex.Message));
                data = new SettingData();
            }
        }

        /// <summary>
        /// 設定値を設定ファイルに保存します。
        /// </summary>
        public static void Save()
        {
            // Creates the folder on first save; it does nothing if it already exists.
            Directory.CreateDirectory(SettingFolder);
            // Writes the whole current SettingData as indented JSON, replacing the previous file.
            File.WriteAllText(Path.Combine(SettingFolder, SettingFileName), JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        #region 起動中のみの値(保存しない)

        /// <summary>利用中ライセンスの機能情報(ライセンスマネージャーから設定される。未ログイン時はnull)</summary>
        public static FeatureInfo UsedFeatureInfo { get; set; }

        /// <summary>前回のライセンスログイン結果コード</summary>
        public static int LastLoginResultCode { get; set; }

        /// <summary>SodaCoreに渡すカルチャ名</summary>
        public static string CultureName
        {
            // Falls back to the current UI culture when nothing was assigned, e.g. when the config
            // file has no language.
            get { return cultureName ?? CultureInfo.CurrentUICulture.Name; }
            set { cultureName = value; }
        }

        /// <summary>作業フォルダのパスにASCII以外の文字が含まれるか(起動時に判定)</summary>
        public static bool IsFolderPathNoASCContain { get; set; }

        /// <summary>ログ送信のレジストリ設定が変更されたか(起動時に判定)</summary>
        public static bool IsChangeLogregistry { get; set; }

        /// <summary>自動アップデートのレジストリ設定が変更されたか(起動時に判定)</summary>
        public static bool IsChangeAutoUpdateRegisry { get; set; }

        /// <summary>ユーザーズガイドの展開に失敗したか(起動時に判定)</summary>
        public static bool IsFailedDocumentExtract { get; set; }

        /// <summary>カスタムモードのデータ形式設定メニューを有効にするか(コンフィグファイルの値)</summary>
        public static bool EnableDataPrepCustomDataFormatSettingMenu
        {
            get
            {
                // The config file is read on every access; nothing is cached.
                string configFile = Path.Combine(FileUtility.GetApplicationDirectory(), Resources.IDS_PredaConfig_FileName);
                bool enable;
                // True only when the value parses as a bool and is true.
                return bool.TryParse(FileUtility.GetConfigValue(Resources.IDS_PredaConfig_Key_EnableDataPrepCustomDataFormatSettingMenu, configFile), out enable) && enable;
            }
        }

        /// <summary>予測理由の出力上限数(上限解除時は -1 = 上限なし)</summary>
        public static int PredictReasonCountLimit
        {
            // Gives 3 normally and -1 (no limit) once the cap has been removed.
            get { return data.IsPredictReasonCapRemoved ? -1 : PredictReasonCountCap; }
        }

        #endregion

        #region 保存する値

        /// <summary>
        /// These wrappers hold no state; after a Load they read and write the new SettingData
        /// instance.
        /// </summary>
        public static bool IsFirstBoot { get => data.IsFirstBoot; set => data.IsFirstBoot = value; }
        public static DateTime FirstBootDate { get => data.FirstBootDate; set => data.FirstBootDate = value; }
        public static Version LastBootAppVersion { get => data.LastBootAppVersion; set => data.LastBootAppVersion = value; }
        public static bool IsShowIntroduction { get => data.IsShowIntroduction; set => data.IsShowIntroduction = value; }
        public static bool IsFirstLearned { get => data.IsFirstLearned; set => data.IsFirstLearned = value; }
        public static int LearnCompleteCount { get => data.LearnCompleteCount; set => data.LearnCompleteCount = value; }
        public static int OlderV3_2ModelCount { get => data.OlderV3_2ModelCount; set => data.OlderV3_2ModelCount = value; }

        /// <summary>
        /// These two can be overwritten at startup from the registry before any page reads them.
        /// </summary>
        public static bool IsUsingInfoShare { get => data.IsUsingInfoShare; set => data.IsUsingInfoShare = value; }
        public static bool IsAutoUpdate { get => data.IsAutoUpdate; set => data.IsAutoUpdate = value; }
        public static bool IsExpository { get => data.IsExpository; set => data.IsExpository = value; }
        public static bool IsTooltip { get => data.IsTooltip; set => data.IsTooltip = value; }
        public static bool IsShowQuestionnaireSetting { get => data.IsShowQuestionnaireSetting; set => data.IsShowQuestionnaireSetting = value; }
        public static bool IsPredictReasonCapRemoved { get => data.IsPredictReasonCapRemoved; set => data.IsPredictReasonCapRemoved = value; }

        public static bool IsDetailSettingMode { get => data.IsDetailSettingMode; set => data.IsDetailSettingMode = value; }
        public static bool IsUsedDetailSettingMode { get => data.IsUsedDetailSettingMode; set => data.IsUsedDetailSettingMode = value; }
        public static bool IsUsedDatacombineMode { get => data.IsUsedDatacombineMode; set => data.IsUsedDatacombineMode = value; }
        public static bool IsUseDataSetCreateMode { get => data.IsUseDataSetCreateMode; set => data.IsUseDataSetCreateMode = value; }
        public static bool IsSelectCustomTab { get => data.IsSelectCustomTab; set => data.IsSelectCustomTab = value; }
        public static SelectedDatasetCreateMode SelectedDatasetCreateMode { get => data.SelectedDatasetCreateMode; set => data.SelectedDatasetCreateMode = value; }

        public static bool IsLabelOut { get => data.IsLabelOut; set => data.IsLabelOut = value; }
        public static bool IsAddPredictionData { get => data.IsAddPredictionData; set => data.IsAddPredictionData = value; }
        public static bool IsAddPredictionReasons { get => data.IsAddPredictionReasons; set => data.IsAddPredictionReasons = value; }
        public static bool IsAddPrimaryColumn { get => data.IsAddPrimaryColumn; set => data.IsAddPrimaryColumn = value; }
        public static bool IsAddOldModelResult { get => data.IsAddOldModelResult; set => data.IsAddOldModelResult = value; }
        public static bool IsExportAllFile { get => data.IsExportAllFile; set => data.IsExportAllFile = value; }

        public static bool IsDispManualPopup { get => data.IsDispManualPopup; set => data.IsDispManualPopup = value; }
        public static bool IsDispDataCombineManualPopup { get => data.IsDispDataCombineManualPopup; set => data.IsDispDataCombineManualPopup = value; }
        public static bool IsDispDatasetPopup { get => data.IsDispDatasetPopup; set => data.IsDispDatasetPopup = value; }
        public static bool IsInsightPopupDisplayed { get => data.IsInsightPopupDisplayed; set => data.IsInsightPopupDisplayed = value; }
        public static int LaunchCountForInsightPopup { get => data.LaunchCountForInsightPopup; set => data.LaunchCountForInsightPopup = value; }
        public static bool IsHintTabShown { get => data.IsHintTabShown; set => data.IsHintTabShown = value; }
        public static bool HasDispInfluenceDetails { get => data.HasDispInfluenceDetails; set => data.HasDispInfluenceDetails = value; }
        public static bool HasUsedLagFeatureAutoGen { get => data.HasUsedLagFeatureAutoGen; set => data.HasUsedLagFeatureAutoGen = value; }
        public static bool HasCreatePredictionIntervalModel { get => data.HasCreatePredictionIntervalModel; set => data.HasCreatePredictionIntervalModel = value; }
        /// <summary>
        /// Returns the stored list itself, so adding to it changes what Save writes without calling
        /// the setter.
        /// </summary>
        public static List<string> DisplayedHintIdList { get => data.DisplayedHintIdList; set => data.DisplayedHintIdList = value; }

        public static EvaluationType ModelListOrder { get => data.ModelListOrder; set => data.ModelListOrder = value; }
        public static EvaluationType DatasetListOrder { get => data.DatasetListOrder; set => data.DatasetListOrder = value; }
        public static EvaluationType DataInsightListOrder { get => data.DataInsightListOrder; set => data.DataInsightListOrder = value; }

        public static DateTime LastQuestionnaireDate { get => data.LastQuestionnaireDate; set => data.LastQuestionnaireDate = value; }
        public static int LastQuestionnaireNum { get => data.LastQuestionnaireNum; set => data.LastQuestionnaireNum = value; }
        public static DateTime CreateModelUsedLog { get => data.CreateModelUsedLog; set => data.CreateModelUsedLog = value; }
        public static DateTime ModelDetailsUsedLog { get => data.ModelDetailsUsedLog; set => data.ModelDetailsUsedLog = value; }
        public static DateTime DataPreparationUsedLog { get => data.DataPreparationUsedLog; set => data.DataPreparationUsedLog = value; }

        public static string InternalLicRegisteredMailAddress { get => data.InternalLicRegisteredMailAddress; set => data.InternalLicRegisteredMailAddress = value; }
        public static string InternalLicRegisteredUserKey { get => data.InternalLicRegisteredUserKey; set => data.InternalLicRegisteredUserKey = value; }

        /// <summary>mk-insight の入力パラメータファイルを残すか(デバッグ用)</summary>
        public static bool SaveMkInsightInputParam { get => data.SaveMkInsightInputParam; set => data.SaveMkInsightInputParam = value; }
        /// <summary>DAA の入力パラメータファイルを残すか(デバッグ用)</summary>
        public static bool SaveDaaInputParam { get => data.SaveDaaInputParam; set => data.SaveDaaInputParam = value; }

        public static double MainWindowWidth { get => data.MainWindowWidth; set => data.MainWindowWidth = value; }
        public static double MainWindowHeight { get => data.MainWindowHeight; set => data.MainWindowHeight = value; }
        public static double MainWindowLeft { get => data.MainWindowLeft; set => data.MainWindowLeft = value; }
        public static double MainWindowTop { get => data.MainWindowTop; set => data.MainWindowTop = value; }
        /// <summary>
        /// Stored as an int and cast both ways; the default 0 is WindowState.Normal.
        /// </summary>
        public static WindowState MainWindowState { get => (WindowState)data.MainWindowState; set => data.MainWindowState = (int)value; }

        public static bool IsInAppHelpOpened { get => data.IsInAppHelpOpened; set => data.IsInAppHelpOpened = value; }
        /// <summary>メインウィンドウ左上からのヘルプウィンドウの位置</summary>
        public static Vector HelpWindowOffset
        {
            // Built from two stored doubles on each read; setting stores X and Y separately.
            get { return new Vector(data.HelpWindowOffsetX, data.HelpWindowOffsetY); }
            set { data.HelpWindowOffsetX = value.X; data.HelpWindowOffsetY = value.Y; }
        }
        public static Size HelpWindowSize
        {
            get { return new Size(data.HelpWindowWidth, data.HelpWindowHeight); }
            set { data.HelpWindowWidth = value.Width; data.HelpWindowHeight = value.Height; }
        }

        #endregion

        /// <summary>
        /// 設定ファイルに保存する値(WPFの型を持たない)
        /// </summary>
        private class SettingData
        {
            /// <summary>
            /// Defaults to true, so a missing or unreadable settings file counts as a first boot.
            /// </summary>
            public bool IsFirstBoot { get; set; } = true;
            /// <summary>
            /// Takes the time the SettingData is created, so a file without this property gets the
            /// load time.
            /// </summary>
            public DateTime FirstBootDate { get; set; } = DateTime.Now;
            [JsonConverter(typeof(VersionConverter))]
            public Version LastBootAppVersion { get; set; } = new Version(0, 0, 0, 0);
            public bool IsShowIntroduction { get; set; } = true;
            public bool IsFirstLearned { get; set; } = true;
            public int LearnCompleteCount { get; set; }
            public int OlderV3_2ModelCount { get; set; }

            public bool IsUsingInfoShare { get; set; }
            public bool IsAutoUpdate { get; set; } = true;
            public bool IsExpository { get; set; } = true;
            public bool IsTooltip { get; set; } = true;
            public bool IsShowQuestionnaireSetting { get; set; } = true;
            public bool IsPredictReasonCapRemoved { get; set; }

            public bool IsDetailSettingMode { get; set; }
            public bool IsUsedDetailSettingMode { get; set; }
            public bool IsUsedDatacombineMode { get; set; }
            public bool IsUseDataSetCreateMode { get; set; }
            public bool IsSelectCustomTab { get; set; }
            public SelectedDatasetCreateMode SelectedDatasetCreateMode { get; set; } = SelectedDatasetCreateMode.Template;

            public bool IsLabelOut { get; set; } = true;
            public bool IsAddPredictionData { get; set; }
            public bool IsAddPredictionReasons { get; set; }
            public bool IsAddPrimaryColumn { get; set; } = true;
            public bool IsAddOldModelResult { get; set; }
            public bool IsExportAllFile { get; set; }

            public bool IsDispManualPopup { get; set; }
            public bool IsDispDataCombineManualPopup { get; set; }
            public bool IsDispDatasetPopup { get; set; }
            public bool IsInsightPopupDisplayed { get; set; }
            public int LaunchCountForInsightPopup { get; set; }
            public bool IsHintTabShown { get; set; }
            public bool HasDispInfluenceDetails { get; set; }
            public bool HasUsedLagFeatureAutoGen { get; set; }
            public bool HasCreatePredictionIntervalModel { get; set; }
            /// <summary>
            /// The list read from the file replaces the default instance instead of its items being
            /// added into that list.
            /// </summary>
            [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
            public List<string> DisplayedHintIdList { get; set; } = new List<string>();

            public EvaluationType ModelListOrder { get; set; } = EvaluationType.UpdateDate;
            public EvaluationType DatasetListOrder { get; set; } = EvaluationType.UpdateDate;
            public EvaluationType DataInsightListOrder { get; set; } = EvaluationType.UpdateDate;

            public DateTime LastQuestionnaireDate { get; set; }
            public int LastQuestionnaireNum { get; set; }
            /// <summary>
            /// These usage times stay DateTime.MinValue until set.
            /// </summary>
            public DateTime CreateModelUsedLog { get; set; } = DateTime.MinValue;
            public DateTime ModelDetailsUsedLog { get; set; } = DateTime.MinValue;
            public DateTime DataPreparationUsedLog { get; set; } = DateTime.MinValue;

            /// <summary>
            /// Empty strings rather than null when nothing is registered.
            /// </summary>
            public string InternalLicRegisteredMailAddress { get; set; } = string.Empty;
            public string InternalLicRegisteredUserKey { get; set; } = string.Empty;

            public bool SaveMkInsightInputParam { get; set; }
            public bool SaveDaaInputParam { get; set; }

            /// <summary>
            /// A first start opens at 1280 by 800; Left and Top default to 0.
            /// </summary>
            public double MainWindowWidth { get; set; } = 1280;
            public double MainWindowHeight { get; set; } = 800;
            public double MainWindowLeft { get; set; }
            public double MainWindowTop { get; set; }
            public int MainWindowState { get; set; }

            public bool IsInAppHelpOpened { get; set; }
            public double HelpWindowOffsetX { get; set; }
            public double HelpWindowOffsetY { get; set; }
            /// <summary>
            /// The help window defaults to 480 by 640 with a zero offset.
            /// </summary>
            public double HelpWindowWidth { get; set; } = 480;
            public double HelpWindowHeight { get; set; } = 640;
        }
    }
}
