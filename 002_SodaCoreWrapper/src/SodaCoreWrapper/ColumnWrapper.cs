/*
 * Wraps one native dataset column and exposes its id, name, type, usage, statistics and attribute
 * queries. Column types go to and from the engine as plain ints cast to ColumnTypeID. Type
 * candidates go as a bit mask built from the same ids.
 */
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
            /// <summary>
            /// Each candidate flag is one shifted left by its type id, so INTEGER is 2, REAL is 4
            /// and DATETIME is 64; bit 0 stays unused because None is 0.
            /// </summary>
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

        private unsafe sodacore.Column_i* Column => IF<sodacore.Column_i>();

        public unsafe int GetColumnId()
        {
            return Column->GetColumnId();
        }

        public unsafe CoreStringWrapper GetColumnName()
        {
            return CoreStringWrapper.FromString(Column->GetColumnName());
        }

        public unsafe ColumnTypeID GetColumnType()
        {
            return (ColumnTypeID)Column->GetColumnType();
        }

        /// <summary>型を変えます。値がその型に合わなければ SodaCoreException。</summary>
        public unsafe void SetColumnType(ColumnTypeID type)
        {
            // The enum is cast back to the int the engine expects, and the result code goes
            // through SodaError.Check.
            SodaError.Check(Column->SetColumnType((int)type));
        }

        /// <summary>目的変数にしたときに学習できる種類 (LeanabilityFlags の和)。</summary>
        public unsafe int GetLearnabilityTypes()
        {
            return Column->GetLearnabilityTypes();
        }

        public unsafe ColumnStatisticsWrapper GetStatistics()
        {
            var p = Column->GetStatistics();
            // A column without statistics gives null rather than an empty wrapper.
            return p == null ? null : new ColumnStatisticsWrapper(p);
        }

        public unsafe ColumnUsage GetUsage()
        {
            // The native int is cast directly, so a value outside ColumnUsage's named members
            // passes through unchanged.
            return (ColumnUsage)Column->GetUsage();
        }

        /// <summary>列の値がその型として読めるか。</summary>
        public unsafe bool IsCompatibleColumnType(CandidateTypeFlags flags)
        {
            // Flags can be combined; for example INTEGER | REAL passes 6 to the engine.
            return Column->IsCompatibleColumnType((int)flags);
        }

        /// <summary>ColumAttributeFlags の属性を持つか。</summary>
        public unsafe bool QueryAttrValue(uint attr)
        {
            return Column->QueryAttrValue(attr);
        }

        /// <summary>時系列予測のデータに要る列か。</summary>
        public unsafe bool IsRequiredInTLForcastingData()
        {
            return Column->IsRequiredInTLForcastingData();
        }
    }
}
