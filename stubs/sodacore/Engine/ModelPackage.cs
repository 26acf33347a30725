// Stand-in for the native SodaCore engine: a model package, a zip file of a model, data set or insight folder.
// Items are collected while the package is open for writing and written on Close(true); a package opened for
// reading lists and extracts its entries.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace sodacore.Engine
{
    public class ModelPackage
    {
        private string path;
        private bool forWrite;
        private readonly List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();

        public void Open(string zipPath, bool write)
        {
            if (string.IsNullOrEmpty(zipPath))
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "No package path is given.");
            }
            if (!write && !File.Exists(zipPath))
            {
                throw new EngineException(ResultCodes.E_STREAM_OPEN_FAILED, "The package does not exist: " + zipPath,
                    new ErrorInfo(ResultCodes.E_STREAM_OPEN_FAILED, "The package does not exist: " + zipPath).With("ErrorPath", zipPath));
            }
            path = zipPath;
            forWrite = write;
            items.Clear();
        }

        private void RequireOpen(bool write)
        {
            if (path == null || forWrite != write)
            {
                throw new EngineException(ResultCodes.E_INVALIDSTATE, write ? "The package is not open for writing." : "The package is not open for reading.");
            }
        }

        private static string Entry(string dir, string name) =>
            string.IsNullOrEmpty(dir) ? name : dir.Replace('\\', '/').TrimEnd('/') + "/" + name;

        /// <summary>ファイル (フォルダなら中のファイルすべて) を、パッケージの dir の下に加える。</summary>
        public void AddItem(string dir, string source)
        {
            RequireOpen(true);
            if (Directory.Exists(source))
            {
                var root = Path.GetFullPath(source).TrimEnd(Path.DirectorySeparatorChar);
                var baseName = Path.GetFileName(root);
                foreach (var f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                {
                    var rel = f.Substring(root.Length + 1).Replace('\\', '/');
                    items.Add(new KeyValuePair<string, string>(Entry(Entry(dir, baseName), rel), f));
                }
                return;
            }
            if (!File.Exists(source))
            {
                var msg = "The file does not exist: " + source;
                throw new EngineException(ResultCodes.E_STREAM_OPEN_FAILED, msg, new ErrorInfo(ResultCodes.E_STREAM_OPEN_FAILED, msg).With("ErrorPath", source ?? string.Empty));
            }
            items.Add(new KeyValuePair<string, string>(Entry(dir, Path.GetFileName(source)), source));
        }

        /// <summary>モデルが参照するデータファイル (学習データ) を dir の下に加える。無いファイルはエラーの一覧 (ErrorPathList) で返す。</summary>
        public ErrorInfo AddLearningModelDependencies(LearningModel model, string dir)
        {
            RequireOpen(true);
            if (model == null)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "No learning model is given.");
            }
            var missing = new List<ErrorInfo>();
            foreach (var f in new[] { KeptDataPath(model) }.Where(p => !string.IsNullOrEmpty(p)))
            {
                if (File.Exists(f))
                {
                    items.Add(new KeyValuePair<string, string>(Entry(dir, Path.GetFileName(f)), f));
                }
                else
                {
                    missing.Add(new ErrorInfo(ResultCodes.E_STREAM_OPEN_FAILED, "The file does not exist: " + f).With("ErrorPath", f));
                }
            }
            return missing.Count == 0 ? null : new ErrorInfo(ResultCodes.E_STREAM_OPEN_FAILED, "Some files are missing.").With("ErrorPathList", missing);
        }

        /// <summary>学習データ。分割したファイルが消えていれば、モデルのフォルダが持つ写し (TrainingData.csv/.tsv)。</summary>
        private static string KeptDataPath(LearningModel model)
        {
            if (string.IsNullOrEmpty(model.TrainDataPath) || File.Exists(model.TrainDataPath) || string.IsNullOrEmpty(model.FilePath))
            {
                return model.TrainDataPath;
            }
            var kept = Path.Combine(Path.GetDirectoryName(model.FilePath), "TrainingData" + Path.GetExtension(model.TrainDataPath));
            return File.Exists(kept) ? kept : model.TrainDataPath;
        }

        public List<string> Entries()
        {
            RequireOpen(false);
            try
            {
                using (var z = ZipFile.OpenRead(path))
                {
                    return z.Entries.Select(e => e.FullName).ToList();
                }
            }
            catch (InvalidDataException e)
            {
                throw new EngineException(ResultCodes.E_INVALIDDATA, e.Message, new ErrorInfo(ResultCodes.E_INVALIDDATA, e.Message).With("ErrorPath", path));
            }
        }

        public void ExtractAll(string dir)
        {
            RequireOpen(false);
            try
            {
                Directory.CreateDirectory(dir);
                var root = Path.GetFullPath(dir);
                using (var z = ZipFile.OpenRead(path))
                {
                    foreach (var e in z.Entries)
                    {
                        var dst = Path.GetFullPath(Path.Combine(root, e.FullName));
                        if (!dst.StartsWith(root, StringComparison.Ordinal))
                        {
                            throw new EngineException(ResultCodes.E_INVALIDDATA, "The package has an entry outside its folder: " + e.FullName);
                        }
                        if (e.FullName.EndsWith("/", StringComparison.Ordinal))
                        {
                            Directory.CreateDirectory(dst);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(dst));
                        e.ExtractToFile(dst, true);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is InvalidDataException)
            {
                throw new EngineException(ResultCodes.E_IO_ERROR, e.Message, new ErrorInfo(ResultCodes.E_IO_ERROR, e.Message).With("ErrorPath", dir));
            }
        }

        /// <summary>閉じる。書き込み用で commit なら集めたファイルを zip に書く。</summary>
        public void Close(bool commit)
        {
            try
            {
                if (path != null && forWrite && commit)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                    using (var z = ZipFile.Open(path, ZipArchiveMode.Create))
                    {
                        foreach (var kv in items.GroupBy(i => i.Key).Select(g => g.Last()))
                        {
                            z.CreateEntryFromFile(kv.Value, kv.Key);
                        }
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new EngineException(ResultCodes.E_IO_ERROR, e.Message, new ErrorInfo(ResultCodes.E_IO_ERROR, e.Message).With("ErrorPath", path));
            }
            finally
            {
                path = null;
                items.Clear();
            }
        }
    }
}
