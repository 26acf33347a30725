/*
 * Extends the project wrapper with prediction overloads that take fewer arguments. Each overload
 * fills in one extra numeric argument and delegates to a longer overload of the same name that
 * does the native work. The constructor passes the native asynchronous project interface pointer
 * to the base unchanged, and Dispose relays its disposing flag to the base class.
 */
using System.Runtime.InteropServices;

namespace SodaCoreWrapper
{
    public partial class DataAnalyzerProjectAsyncWrapper : DataAnalyzerProjectWrapper
    {
        #region Constructors
        /// <summary>
        /// Only this assembly can create the wrapper from the native asynchronous project
        /// interface.
        /// </summary>
        unsafe internal DataAnalyzerProjectAsyncWrapper(sodacore.DataAnalyzerProjectAsync_i* pIF
            ) : base(pIF)
        {
        }
        #endregion
        #region Methods
        void unmanagedResources()
        {
        }
        void managedResources()
        {
        }
        internal void init()
        {
        }

        internal void term([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool fromDestruct)
        {
        }
        #endregion
        /// <summary>
        /// Overload without the extra floating-point argument; it returns whatever task the full
        /// overload returns.
        /// </summary>
        public AsyncPredictionTaskWrapper PredictAsync(LearningModelWrapper lm,  // 学習済みモデル。
              ModelEvaluationResultWrapper em, // 汎化性能評価パラメータ。nullの場合ラベル付きデータではない。
              PathStringWrapper dataFilePath, // 処理対象となるファイル名。
              CoreStringWrapper primaryColumnName, // 項目IDに相当する項目名。nullの場合項目IDは出力しない。
              OutputFileFormat outFormat, // 出力ファイル形式。
              PathStringWrapper validDataPath, // 入力ファイルのうち、制約条件に適合するデータを出力するファイル名。
              PathStringWrapper invalidDataPath, // 入力ファイルのうち、制約条件に適合しないデータを出力するファイル名。
              PathStringWrapper skipDataPath, // 入力ファイルのうち、処理をスキップしたデータを出力するファイル名。
              ProcessInfoWrapper procInfo, // 長時間の処理を中断する情報やその進捗情報の出力先。
              int outputConfig, // 出力する項目の選択。
              long limitCount)
        {
            // Inserts -1.0 between outputConfig and limitCount and forwards every other argument
            // unchanged, including a null em or a null primaryColumnName. For example,
            // outputConfig 3 and limitCount 1000 reach the full overload as (…, 3, -1.0, 1000).
            return PredictAsync(lm, em, dataFilePath, primaryColumnName, outFormat, validDataPath,
                 invalidDataPath, skipDataPath, procInfo, outputConfig, -1.0, limitCount);
        }

        /// <summary>
        /// Reason-output variant; the single outDataPath replaces the separate valid, invalid and
        /// skip output paths of PredictAsync.
        /// </summary>
        public AsyncPredictionTaskWrapper PredictWithReasonAsync(LearningModelWrapper lm,  // 学習済みモデル。
              ModelEvaluationResultWrapper em, // 汎化性能評価パラメータ。nullの場合ラベル付きデータではない。
              PathStringWrapper dataFilePath, // 処理対象となるファイル名。
              CoreStringWrapper primaryColumnName, // 項目IDに相当する項目名。nullの場合項目IDは出力しない。
              OutputFileFormat outFormat, // 出力ファイル形式。
              PathStringWrapper outDataPath, // 入力ファイルを実行結果と同時に出力するファイル名。
              ProcessInfoWrapper procInfo, // 長時間の処理を中断する情報やその進捗情報の出力先。
              int outputConfig, // 出力する項目の選択。
              long limitCount, // 処理する最大データ件数。
              long reasonCountLimit) // 出力する理由項目数の上限
        {
            // Uses the same -1.0 insertion, placed after outputConfig; limitCount and
            // reasonCountLimit keep their order after it.
            return PredictWithReasonAsync(lm, em, dataFilePath, primaryColumnName, outFormat, outDataPath, procInfo, outputConfig,
                -1.0, limitCount, reasonCountLimit);
        }
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    // Placed in finally so the project base class is always disposed, even if the
                    // try section throws.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
