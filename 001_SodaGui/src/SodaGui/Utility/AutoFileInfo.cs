/*
 * Wraps a file path and deletes that file on Dispose when AutoDelete is set, so a temporary file
 * is removed once a using block around this object ends.
 */
using System;
using System.IO;

namespace SodaGui.Utility
{
    /// <summary>
    /// 一時ファイルの情報(AutoDelete なら Dispose で削除する)
    /// </summary>
    public class AutoFileInfo : IDisposable
    {
        public AutoFileInfo(string path, bool autoDelete = true)
        {
            Path = path;
            AutoDelete = autoDelete;
        }

        /// <summary>ファイルのパス</summary>
        public string Path { get; private set; }

        /// <summary>Dispose でファイルを削除するか</summary>
        public bool AutoDelete { get; set; }

        public void Dispose()
        {
            // Once the file is gone, File.Exists is false, so a second Dispose does nothing.
            if (AutoDelete && !string.IsNullOrEmpty(Path) && File.Exists(Path))
            {
                try
                {
                    File.Delete(Path);
                }
                catch (IOException ex)
                {
                    // Only IOException is caught and logged. Other exceptions from File.Delete
                    // reach the caller.
                    Logger.Warn(string.Format("AutoFileInfo: the file is left. path='{0}' msg='{1}'", Path, ex.Message));
                }
            }
        }
    }
}
