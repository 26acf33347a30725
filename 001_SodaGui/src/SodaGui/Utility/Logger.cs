/*
 * The global alias lets other files call Logger without an import. Writes warning and error
 * messages through log4net. On first use, if the assembly's log4net repository has no
 * configuration yet, it adds a size-rolling file appender under the Log folder of the working base
 * directory. Every logging call swallows its own exceptions. If setup fails, the logger stays null
 * and the calls do nothing.
 */
global using Logger = SodaGui.Utility.Logger;

using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net.Repository;

namespace SodaGui.Utility
{
    /// <summary>
    /// アプリケーションログ(log4net)
    /// <para>log4net が未設定の場合は、アプリケーションデータフォルダの Log\SodaGui.log に出力するよう設定します。
    /// ログ出力の失敗で例外は発生しません。</para>
    /// </summary>
    public static class Logger
    {
        /// <summary>ログファイル名</summary>
        private const string LogFileName = "SodaGui.log";

        /// <summary>
        /// Built once, on first use of the class; null if setup threw.
        /// </summary>
        private static readonly ILog log = CreateLog();

        /// <summary>
        /// エラーログを出力します。
        /// </summary>
        public static void Error(string message)
        {
            try
            {
                log?.Error(message);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 警告ログを出力します。
        /// </summary>
        public static void Warn(string message)
        {
            try
            {
                log?.Warn(message);
            }
            catch
            {
            }
        }

        private static ILog CreateLog()
        {
            try
            {
                ILoggerRepository repository = LogManager.GetRepository(typeof(Logger).Assembly);
                if (!repository.Configured)
                {
                    // Each line holds the timestamp, thread, padded level and message.
                    var layout = new PatternLayout("%date [%thread] %-5level %message%newline");
                    layout.ActivateOptions();
                    // Rolls over at 10MB and keeps five backups; MinimalLock opens the file only
                    // around each write, so other processes can share it.
                    var appender = new RollingFileAppender
                    {
                        File = Path.Combine(FileUtility.GetWorkingBaseDirectory(), "Log", LogFileName),
                        AppendToFile = true,
                        RollingStyle = RollingFileAppender.RollingMode.Size,
                        MaximumFileSize = "10MB",
                        MaxSizeRollBackups = 5,
                        LockingModel = new FileAppender.MinimalLock(),
                        Layout = layout,
                    };
                    appender.ActivateOptions();
                    // Runs only when the repository is unconfigured, so an existing log4net
                    // configuration is left untouched.
                    BasicConfigurator.Configure(repository, appender);
                }
                return LogManager.GetLogger(typeof(Logger));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
