using System.Windows;

namespace SodaGui
{
    /// <summary>
    /// アプリケーション本体
    /// </summary>
    public partial class App : Application
    {
        /// <summary>シャットダウン処理中か</summary>
        public static bool IsShutdownExecuting { get; private set; }

        /// <summary>起動時に致命的なエラーが発生したか</summary>
        public static bool HasCriticalError { get; private set; }
    }
}
