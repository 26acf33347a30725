namespace SodaCoreWrapper
{
    /// <summary>学習データの結合 (DataSetPreprocWrapper) の設定: 結合するデータファイルとキー列。</summary>
    public static class DataSetPreprocTrainingExtension
    {
        /// <summary>
        /// データファイルを表 tableIndex に加えます。tableIndex が表の数なら新しい表 (横結合)、既存の表なら縦結合です。
        /// </summary>
        public static unsafe void AddSourceDataSet(this DataSetPreprocWrapper joiner, int tableIndex, CoreStringWrapper tableName, PathStringWrapper dataPath)
        {
            SodaError.Check(((sodacore.DataSetPreproc_i*)joiner.m_pIF)->AddSourceDataSet(tableIndex, tableName?.GetStr(), dataPath.GetStr()));
        }

        /// <summary>表 0 の leftKey 列と表 rightTableIndex の rightKey 列で横結合します。</summary>
        public static unsafe void AddTableRelation(this DataSetPreprocWrapper joiner, int rightTableIndex, CoreStringWrapper leftKey, CoreStringWrapper rightKey)
        {
            SodaError.Check(((sodacore.DataSetPreproc_i*)joiner.m_pIF)->AddTableRelation(rightTableIndex, leftKey.GetStr(), rightKey.GetStr()));
        }
    }
}
