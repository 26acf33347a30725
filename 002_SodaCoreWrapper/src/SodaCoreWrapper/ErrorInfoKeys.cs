/*
 * Defines string keys for error details as public static readonly fields, covering row and column
 * positions, limits, time units, forecast periods, series, license, HTTP status, join tables,
 * paths and zip entries. The class has no methods and no instance state. Every key string is
 * distinct, so no two fields can collide in one keyed lookup.
 */
namespace SodaCoreWrapper
{
    /// <summary>
    /// The fields are static readonly rather than const, so other assemblies read each string at
    /// run time instead of compiling in a copy; a changed value reaches them without rebuilding
    /// them.
    /// </summary>
    public class ErrorInfoKeys
    {
        public static readonly string ROW_NO = "RowNo";
        public static readonly string ROW_COUNT = "RowCount";

        /// <summary>
        /// The field name and key text differ here: COL_ID holds "ColumnNo", so code matching on
        /// the string must use that text.
        /// </summary>
        public static readonly string COL_ID = "ColumnNo";
        public static readonly string COL_NAME = "ColumnName";
        public static readonly string COL_COUNT = "ColumnCount";
        public static readonly string HDR_COL_COUNT = "HeaderColumnCount";
        public static readonly string COL_COUNT_LIMIT = "ColumnCountLimit";
        public static readonly string DISAPPEARED_UNIQ_COUNT = "DisappeardUniqueCount";
        public static readonly string UNIQ_COUNT_LIMIT = "UniqueCountLimit";
        public static readonly string DATA_COUNT_LOWER_LIMIT = "DataCountLowerLimit";
        public static readonly string AVAILABLE_TSID_RATE = "AvailableTsIdRate";
        public static readonly string AVAILABLE_TSID_RATE_LOWER_LIMIT = "AvailableTsIdRateLowerLimit";
        /// 使用済カラム数（PREV_MODEL利用時）
        public static readonly string COL_COUNT_PREVUSED = "UsedColumnCountInPrevModel";
        /// 存在カラム数（読込データ内）
        public static readonly string COL_COUNT_EXISTS = "ExistColumnCountInNewData";
        public static readonly string COL_VALUE = "ColumnValue";
        public static readonly string COL_TYPE = "ColumnType";
        /// 時間標識単位IDと、時間標識単位間のインターバル
        public static readonly string TIME_UNIT_ID = "TimeUnitID";
        public static readonly string TIME_UNIT_INTERVAL = "TimeUnitInterval";
        /// 予測実行時の計画期間
        public static readonly string FORECAST_DURATION = "ForecastingDuration";
        /// 予測実行時の対象期間のデータある期間数と欠損期間数
        public static readonly string FORECAST_AVAILABLE = "AvailableDataCount";
        public static readonly string FORECAST_UNAVAILABLE = "UnavailableDataCount";
        /// <summary>
        /// DATETIME's "DateTime" is a prefix of the FORECAST_RANGE_FROM and FORECAST_RANGE_TO
        /// strings, "DateTimeFrom" and "DateTimeTo", so a prefix or contains match on it hits all
        /// three keys.
        /// </summary>
        public static readonly string DATETIME = "DateTime";
        public static readonly string FORECAST_RANGE_FROM = "DateTimeFrom";
        public static readonly string FORECAST_RANGE_TO = "DateTimeTo";
        /// モデル別の予測対象の終端値
        public static readonly string MAX_FORECAST_TO = "MaxForecastTo";
        public static readonly string SERIES_NAME = "SeriesName";
        public static readonly string SERIES_NAME_AVAILABLES = "SeriesNameAvailables";
        public static readonly string SERIES_COUNT = "SeriesCount";
        public static readonly string SERIES_COUNT_MAX = "SeriesCountMax";

        public static readonly string CORE_ERR_MSG = "CoreErrMsg";

        public static readonly string CORE_SODARET = "SodaRet";

        public static readonly string CORE_ERRLIST = "ErrorInfoList";

        public static readonly string COLLECTION_OPERATION_RESULT = "CollectionOperationResult";

        public static readonly string LICENSE_IDX = "LicenseIndex";

        /// <summary>
        /// The key text "LicenseOperationSodaRet" ends like CORE_SODARET's "SodaRet", so a suffix
        /// match on "SodaRet" finds both keys.
        /// </summary>
        public static readonly string LICENSE_OP_RESULT = "LicenseOperationSodaRet";

        public static readonly string EID = "Eid";
        public static readonly string HTTP_STATUS = "HttpStatus";
        public static readonly string HTTP_STATUS_MSG = "HttpStatusMessage";
        public static readonly string JOIN_TABLE_IDX = "JoinTableIndex";           // 現在処理中のジョインテーブルの指標値
        public static readonly string JOIN_TABLE_NAME = "JoinTableName";           // 現在処理中のジョインテーブル名
        public static readonly string JOIN_DATASET_NAME = "JoinDataSetName";       // 結合後のデータセット名
        public static readonly string ERROR_PATH = "ErrorPath";
        /// <summary>
        /// ERROR_PATH_LIST and ZIP_ERROR_NAME_LIST are separate strings from ERROR_PATH and
        /// ZIP_ERROR_NAME, so a single value and its list form never share a key.
        /// </summary>
        public static readonly string ERROR_PATH_LIST = "ErrorPathList";
        public static readonly string ZIP_ERROR_NAME = "ErrorZipEntryName";
        public static readonly string ZIP_ERROR_NAME_LIST = "ErrorZipEntryNameList";
        /// プラグインからの個別表示メッセージ
        public static readonly string PLUGIN_DISPLAY_MESSAGE = "PluginDisplayMessage";
        /// プラグインでエラー検出したJsonKey名
        public static readonly string JSON_KEY_NAME = "JsonKeyName";
    }
}
