namespace SodaGui.Models
{
    /// <summary>
    /// 入力ファイルのデータ形式 (エンジンの入力フォーマットIDと同じ値)
    /// </summary>
    public enum DataConvertFormatType
    {
        NONE = 0,                       // 通常 (列＝項目)
        NAMES_INCOLUMN_DATES_INROW = 1, // 系列名×日時
        NAMES_INROW_DATES_INCOLUMN = 2, // 日時×系列名
    }
}
