// Stand-in for the native SodaCore engine: errors. An engine operation that fails throws EngineException;
// the interface structs turn it into the SodaResult code the C++ API returned and keep its error info
// as the thread's last error (as COM's GetErrorInfo did).
using System;
using System.Collections.Generic;

namespace sodacore.Engine
{
    /// <summary>SodaResult のエラーコード (SodaCoreWrapper.SodaResult と同じ値)。</summary>
    public static class ResultCodes
    {
        public const int S_OK = 0;
        public const int S_FALSE = 1;
        public const int E_FAIL = -2147483647;
        public const int E_NOTIMPL = -2147483646;
        public const int E_CANCELED = -2147483645;
        public const int E_NOTSUPPORTED = -2147483644;
        public const int E_INVALIDPARAM = -2147483643;
        public const int E_OUTOFRANGE = -2147483641;
        public const int E_NOINTERFACE = -2147483640;
        public const int E_STREAM_OPEN_FAILED = -2147483638;
        public const int E_ACCESS_DENIED = -2147483637;
        public const int E_IO_ERROR = -2147483634;
        public const int E_INVALIDSTATE = -2147483630;
        public const int E_INVALIDDATA = -2147483629;
        public const int E_NOTALLOWED = -2147483628;
        public const int E_INSUFFICIENTDATA = -2147483627;
        public const int E_TYPE_MISMATCH = -2147483626;
        public const int E_DUPLICATE_COLUMN_NAME = -2147483625;
        public const int E_COLUMN_NOT_FOUND = -2147483624;
        public const int E_EMPTY_DATA = -2147483623;
        public const int E_SINGLE_COLUMN_DATA = -2147483622;
        public const int E_DIFFERENT_COLUMN_COUNT = -2147483620;
        public const int E_UNSUPPORTED_CHARSET = -2147483619;
        public const int E_UNSUPPORTED_FILETYPE = -2147483618;
        public const int E_NOT_FOUND = -2147483610;
        public const int E_TOO_MANY_COLUMNS = -2147483621;
        public const int E_TOO_MANY_DEFECTIVE_DATA = -2147483615;
        public const int E_LICENSE_NOT_FOUND = -2147483519;
        public const int E_FEATURE_NOT_FOUND = -2147483518;
        public const int E_LICENSE_NOT_ACTIVATED = -2147483502;
        public const int E_INVALID_LICENSE_KEY = -2147483498;
        public const int E_NETWORK_COULD_NOT_CONNECT = -2147483485;
        public const int E_MUX_AUTOPICK_NO_TRAIN_DATA = -2147483436;
        public const int E_MUX_AUTOPICK_NO_EVAL_DATA = -2147483435;
        public const int E_MUX_NO_TARGET_IN_NEW_DATA = -2147483433;
    }

    /// <summary>エンジン処理の失敗。</summary>
    public class EngineException : Exception
    {
        public EngineException(int code, string message) : base(message)
        {
            Code = code;
            Info = new ErrorInfo(code, message);
        }

        public EngineException(int code, string message, ErrorInfo info) : base(message)
        {
            Code = code;
            Info = info ?? new ErrorInfo(code, message);
        }

        public int Code { get; }

        public ErrorInfo Info { get; }
    }

    /// <summary>エラー情報: キーと値 (int, string, 入れ子の ErrorInfo のリスト)。</summary>
    public class ErrorInfo
    {
        public const string KeyCode = "SodaRet";
        public const string KeyMessage = "CoreErrMsg";

        public ErrorInfo(int code, string message)
        {
            Values[KeyCode] = code;
            Values[KeyMessage] = message ?? string.Empty;
        }

        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        public int Code => (int)Values[KeyCode];

        public string Message => (string)Values[KeyMessage];

        /// <summary>値を足す (キー名は SodaCoreWrapper.ErrorInfoKeys)。</summary>
        public ErrorInfo With(string key, object value)
        {
            Values[key] = value;
            return this;
        }

        [ThreadStatic]
        private static ErrorInfo last;

        /// <summary>このスレッドで最後に失敗した処理のエラー情報。</summary>
        public static ErrorInfo Last
        {
            // Reading Last leaves the error info in place, unlike COM's GetErrorInfo, which clears
            // the thread's error object once it is read; here it stays until the next Fail or an
            // explicit set replaces it.
            get { return last; }
            set { last = value; }
        }

        /// <summary>例外を SodaResult に変え、エラー情報を残す。</summary>
        public static int Fail(Exception e)
        {
            var ee = e as EngineException;
            if (ee == null)
            {
                ee = e is System.IO.IOException || e is UnauthorizedAccessException
                    ? new EngineException(ResultCodes.E_IO_ERROR, e.Message)
                    : new EngineException(ResultCodes.E_FAIL, e.Message);
            }
            last = ee.Info;
            return ee.Code;
        }
    }
}
