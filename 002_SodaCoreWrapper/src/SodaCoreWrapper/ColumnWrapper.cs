using System;

namespace SodaCoreWrapper
{
    /// <summary>データセットの列 1 つ (名前, 型, 統計) です。</summary>
    public class ColumnWrapper : SodaIFWrapper
    {
        /// <summary>列の型。</summary>
        public enum ColumnTypeID
        {
            None = 0,
            INTEGER = 1,
            REAL = 2,
            STRING = 3,
            TEXT = 4,
            DATE = 5,
            DATETIME = 6
        }

        /// <summary>列に取りうる型の候補。</summary>
        [Flags]
        public enum CandidateTypeFlags
        {
            None = 0,
            INTEGER = 1 << ColumnTypeID.INTEGER,
            REAL = 1 << ColumnTypeID.REAL,
            STRING = 1 << ColumnTypeID.STRING,
            TEXT = 1 << ColumnTypeID.TEXT,
            DATE = 1 << ColumnTypeID.DATE,
            DATETIME = 1 << ColumnTypeID.DATETIME
        }

        internal unsafe ColumnWrapper(sodacore.Column_i* pIF)
            : base(pIF)
        {
        }
    }
}
