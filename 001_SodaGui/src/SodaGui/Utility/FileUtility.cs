/*
 * Builds the folder paths the application uses from three roots (the executable's folder, the
 * settings folder and the user's Documents folder), and wraps common file, folder, config and
 * registry operations. The workspace, dataset, data-insight and core-work getters create their
 * folder on every call through CreateIfNotExists. The empty-project, installer, documents and
 * manual getters only combine paths. Nested getters call their parent getter, so asking for the
 * dataset folder also creates the workspace folder above it. The class holds no state beyond its
 * constants.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using SodaGui.Models;
using SodaGui.Properties;

namespace SodaGui.Utility
{
    /// <summary>
    /// ファイル・フォルダ操作と、アプリケーションが使うフォルダのパスを扱うクラス
    /// <para>作業フォルダはアプリケーションデータフォルダ(<see cref="SettingManager.SettingFolder"/>)の下に置きます。</para>
    /// </summary>
    public static partial class FileUtility
    {
        /// <summary>プロジェクト(モデル)を置くフォルダ名</summary>
        private const string WorkSpaceDirName = "WorkSpace";
        /// <summary>データセットを置くフォルダ名(ワークスペース内)</summary>
        private const string DatasetDirName = "Dataset";
        /// <summary>データインサイトを置くフォルダ名(ワークスペース内)</summary>
        private const string DataInsightDirName = "DataInsight";
        /// <summary>SodaCoreの一時作業フォルダ名</summary>
        private const string CoreWorkDirName = "CoreWork";
        /// <summary>ダウンロードしたインストーラーを置くフォルダ名</summary>
        private const string InstallerDirName = "Installer";
        /// <summary>ユーザーのドキュメントフォルダ内のアプリケーションフォルダ名</summary>
        private const string DocDirName = "SodaGui";
        /// <summary>ユーザーズガイド(マニュアル)を展開するフォルダ名(ドキュメントフォルダ内)</summary>
        private const string TutorialDocDirName = "Manual";
        /// <summary>アプリケーションと同じフォルダに置かれる予測コマンドラインツール</summary>
        private const string PredictionOneCmdFileName = "PredictionOneCmd.exe";
        /// <summary>設定を書き込むレジストリキー(HKEY_CURRENT_USER 下)</summary>
        internal const string RegistryKeyPath = @"Software\SodaGui";

        #region アプリケーションのフォルダ

        /// <summary>
        /// アプリケーション(SodaGui)の実行ファイルのあるフォルダ
        /// </summary>
        public static string GetApplicationDirectory()
        {
            // Takes the folder of the assembly file that contains FileUtility, found through
            // Assembly.Location.
            return Path.GetDirectoryName(typeof(FileUtility).Assembly.Location);
        }

        /// <summary>
        /// 作業用のベースフォルダ(アプリケーションデータフォルダ)
        /// </summary>
        public static string GetWorkingBaseDirectory()
        {
            // The workspace, core-work and installer paths are built on this value, so changing
            // SettingManager.SettingFolder moves them together.
            return SettingManager.SettingFolder;
        }

        /// <summary>
        /// モデルのプロジェクトを置くワークスペースフォルダ(なければ作成)
        /// </summary>
        public static string GetWorkSpacePath()
        {
            // Directory.CreateDirectory also creates missing parent folders, the settings folder
            // included, and does nothing when the folder already exists.
            return CreateIfNotExists(Path.Combine(GetWorkingBaseDirectory(), WorkSpaceDirName));
        }

        /// <summary>
        /// データセットのプロジェクトを置くフォルダ(ワークスペース内、なければ作成)
        /// </summary>
        public static string GetDatasetDirectoryPath()
        {
            // GetWorkSpacePath runs first, so the workspace folder exists before the dataset
            // folder is created inside it.
            return CreateIfNotExists(Path.Combine(GetWorkSpacePath(), DatasetDirName));
        }

        /// <summary>
        /// データインサイトのプロジェクトを置くフォルダ(ワークスペース内、なければ作成)
        /// </summary>
        public static string GetDataInsightDirectoryPath()
        {
            return CreateIfNotExists(Path.Combine(GetWorkSpacePath(), DataInsightDirName));
        }

        /// <summary>
        /// プロジェクトに属さないモデルを置く空プロジェクトのフォルダ
        /// </summary>
        public static string GetEmptyProjectPath()
        {
            // This folder is not created here; only the workspace folder above it is ensured, so
            // callers must create it before writing into it.
            return Path.Combine(GetWorkSpacePath(), Resources.IDS_DirectoryName_NoProjectModelFolder);
        }

        /// <summary>
        /// プロジェクトに属さないデータセットを置く空プロジェクトのフォルダ
        /// </summary>
        public static string GetDatasetEmptyPtojectPath()
        {
            // As with GetEmptyProjectPath, the dataset folder above is created but this folder is
            // not.
            return Path.Combine(GetDatasetDirectoryPath(), Resources.IDS_DirectoryName_NoProjectModelFolder);
        }

        /// <summary>
        /// プロジェクトに属さないデータインサイトを置く空プロジェクトのフォルダ
        /// </summary>
        public static string GetDataInsightEmptyPtojectPath()
        {
            return Path.Combine(GetDataInsightDirectoryPath(), Resources.IDS_DirectoryName_NoProjectModelFolder);
        }

        /// <summary>
        /// SodaCoreの一時作業フォルダ(なければ作成)
        /// </summary>
        public static string GetCoreWorkPath()
        {
            return CreateIfNotExists(Path.Combine(GetWorkingBaseDirectory(), CoreWorkDirName));
        }

        /// <summary>
        /// 自動アップデートでダウンロードしたインストーラーを置くフォルダ
        /// </summary>
        public static string GetInstallerPath()
        {
            // Returned without creating the folder, unlike the core-work folder beside it.
            return Path.Combine(GetWorkingBaseDirectory(), InstallerDirName);
        }

        /// <summary>
        /// モデル更新で全データの予測結果を出力するフォルダ(学習フォルダからの相対パス)
        /// </summary>
        public static string GetExportModelUpdateAllPath()
        {
            // The resource string is returned unchanged, as a path relative to a training folder.
            return Resources.IDS_ModelUpdate_AllOutputPath;
        }

        /// <summary>
        /// ユーザーのドキュメントフォルダ内のアプリケーションフォルダ(サンプルデータ・チュートリアル)
        /// </summary>
        public static string GetDocPath()
        {
            // Not created here; MyDocuments is resolved for the current user on each call.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), DocDirName);
        }

        /// <summary>
        /// ユーザーズガイド(マニュアル)のフォルダ。マニュアルはドキュメントフォルダに展開されたものだけを使うため、
        /// 引数(元はWeb版・ローカル版の切り替え)によらず同じフォルダを返します。
        /// </summary>
        public static string GetTutorialDocPath(bool isHtml = true, bool isIndexOuterSite = true, bool isPullSample = true)
        {
            return Path.Combine(GetDocPath(), TutorialDocDirName);
        }

        /// <summary>
        /// データインサイト・スライド・アドバイスを生成するコマンドラインツールのパス(アプリケーションと同じフォルダ)
        /// </summary>
        public static string GetPredictionOneCmdPath()
        {
            // The path is not checked; a missing tool shows up only when a caller tries to start
            // it.
            return Path.Combine(GetApplicationDirectory(), PredictionOneCmdFileName);
        }

        #endregion

        #region ファイル・フォルダ操作

        public static string GetFileName(this string path)
        {
            return Path.GetFileName(path);
        }

        public static string GetFileNameWithoutExtension(string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }

        public static string GetDirectoryName(string path)
        {
            return Path.GetDirectoryName(path);
        }

        public static bool ExistsFile(this string path)
        {
            return File.Exists(path);
        }

        public static bool ExistsDirectory(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// ファイルサイズ(バイト)。ファイルがなければ0
        /// </summary>
        public static long GetFileSize(string path)
        {
            // A missing file and an empty file both give 0, so callers cannot tell them apart from
            // this value.
            return File.Exists(path) ? new FileInfo(path).Length : 0L;
        }

        /// <summary>
        /// ファイルの拡張子が指定の拡張子(".csv" など)のいずれかか(大文字小文字は区別しない)
        /// </summary>
        public static bool IsExistExtention(string path, string[] extensions)
        {
            // Path.GetExtension keeps the dot, so "data.CSV" gives ".CSV", which matches ".csv". A
            // path with no extension gives an empty string, which matches only an empty entry, and
            // null extensions give false.
            string ext = Path.GetExtension(path);
            return extensions != null && extensions.Any(e => string.Equals(e, ext, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// ドロップされたパスのうち、最初のもの(拡張子の指定があれば、その拡張子を持つ最初のもの)。なければnull
        /// </summary>
        public static string GetFirstPath(string[] paths, string[] extensions = null)
        {
            if (paths == null)
            {
                return null;
            }
            // A null extensions array accepts the first path, while an empty array matches nothing
            // and gives null.
            return paths.FirstOrDefault(path => extensions == null || IsExistExtention(path, extensions));
        }

        public static string[] GetFiles(string directoryPath)
        {
            return Directory.GetFiles(directoryPath);
        }

        public static List<string> GetFileList(string directoryPath, SearchOption option)
        {
            // The "*" pattern takes all files, and option decides whether subfolders are searched.
            return Directory.GetFiles(directoryPath, "*", option).ToList();
        }

        public static void DeleteFile(string path)
        {
            // A missing file is ignored; other errors from File.Delete reach the caller.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// フォルダを中身ごと削除します(なければ何もしない)
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                // Resets attributes such as read-only first, because Directory.Delete refuses to
                // remove read-only files. Folder attributes are left as they are.
                foreach (var file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                {
                    File.SetAttributes(file, FileAttributes.Normal);
                }
                Directory.Delete(path, true);
            }
        }

        /// <summary>
        /// フォルダを中身ごとコピーします。
        /// </summary>
        /// <param name="sourceDir">コピー元フォルダ</param>
        /// <param name="destDir">コピー先フォルダ(なければ作成)</param>
        /// <param name="overwrite">同名のファイルを上書きするか</param>
        /// <param name="excludeFileName">コピーしないファイル名</param>
        /// <returns>コピーできたらtrue</returns>
        public static bool CopyDirectory(string sourceDir, string destDir, bool overwrite, string excludeFileName = null)
        {
            try
            {
                // Creates destDir and any missing parents; a folder that already exists is reused.
                Directory.CreateDirectory(destDir);
                foreach (var file in Directory.GetFiles(sourceDir))
                {
                    string name = Path.GetFileName(file);
                    // The exclusion matches the bare file name, case-insensitively, in every
                    // subfolder.
                    if (!string.IsNullOrEmpty(excludeFileName) && string.Equals(name, excludeFileName, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    // With overwrite false, an existing target file makes File.Copy throw, which
                    // ends the copy through the catch below. Files already copied stay in place.
                    File.Copy(file, Path.Combine(destDir, name), overwrite);
                }
                foreach (var dir in Directory.GetDirectories(sourceDir))
                {
                    // A failed subfolder stops the whole copy; the failure was already logged at
                    // that level.
                    if (!CopyDirectory(dir, Path.Combine(destDir, Path.GetFileName(dir)), overwrite, excludeFileName))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception becomes false plus an error log, and a partly copied tree is left
                // in place.
                Logger.Error(string.Format("[Error] CopyDirectory {0} -> {1} ErrorMessage = {2}", sourceDir, destDir, ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Zipファイルを指定のフォルダに展開します。
        /// </summary>
        public static void Unzip(string zipPath, string extractPath)
        {
            // ExtractToDirectory creates extractPath if needed and throws if a target file already
            // exists; nothing is caught here.
            ZipFile.ExtractToDirectory(zipPath, extractPath);
        }

        /// <summary>
        /// エクスプローラーでファイルを選択した状態で(フォルダならそのフォルダを)開きます。
        /// </summary>
        public static void OpenFileDirectory(this string path)
        {
            try
            {
                // An existing folder is opened itself. Any other path is passed with /select, so
                // Explorer opens the parent folder with the file highlighted.
                if (Directory.Exists(path))
                {
                    Process.Start("explorer.exe", string.Format("\"{0}\"", path));
                }
                else
                {
                    Process.Start("explorer.exe", string.Format("/select,\"{0}\"", path));
                }
            }
            catch (Exception ex)
            {
                // A failure to start Explorer is only logged and never thrown.
                Logger.Warn(string.Format("[Warn] OpenFileDirectory {0} ErrorMessage = {1}", path, ex.Message));
            }
        }

        #endregion

        #region 設定

        /// <summary>
        /// コンフィグファイル(appSettings 形式の XML: &lt;add key="..." value="..."/&gt;)から値を取得します。
        /// </summary>
        /// <returns>値。ファイルまたはキーがなければ空文字列</returns>
        public static string GetConfigValue(string key, string configFilePath)
        {
            // An empty key or a missing file gives an empty string without any read.
            if (string.IsNullOrEmpty(key) || !File.Exists(configFilePath))
            {
                return string.Empty;
            }
            // Takes the first add element anywhere in the document whose key attribute matches
            // exactly and case-sensitively. A malformed file makes XDocument.Load throw, and that
            // is not caught.
            var element = XDocument.Load(configFilePath).Descendants("add")
                .FirstOrDefault(elem => (string)elem.Attribute("key") == key);
            // A missing element and a missing value attribute both end as an empty string.
            return (string)element?.Attribute("value") ?? string.Empty;
        }

        /// <summary>
        /// HKEY_CURRENT_USER\Software\SodaGui に値を書き込みます。書き込めなかった場合はログに残します。
        /// </summary>
        public static void WriteRegistry(string name, object value, RegistryValueKind kind)
        {
            try
            {
                // CreateSubKey opens the key or creates it, and using closes the handle after the
                // single write.
                using (var key = Registry.CurrentUser.CreateSubKey(RegistryKeyPath))
                {
                    key.SetValue(name, value, kind);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers get no sign that the write failed.
                Logger.Warn(string.Format("[Warn] WriteRegistry {0} ErrorMessage = {1}", name, ex.Message));
            }
        }

        #endregion

        private static string CreateIfNotExists(string path)
        {
            // Does nothing when the folder exists and creates missing parents, so the getters can
            // call this every time.
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
