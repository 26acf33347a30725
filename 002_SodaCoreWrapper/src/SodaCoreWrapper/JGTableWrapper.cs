/*
 * Describes tables and relations for a horizontal join. JGTableWrapper reads a table's name,
 * column count and date-column flag from native code and builds column descriptions.
 * JGColumnWrapper is a plain managed value holding a column's name and type, with no native
 * pointer. JGTableRelationWrapper gives the right table's index, the left and right key-column
 * index lists, and the relation type.
 */
namespace SodaCoreWrapper
{
    /// <summary>横結合の表 (名前と列) です。</summary>
    public class JGTableWrapper : SodaIFWrapper
    {
        internal unsafe JGTableWrapper(sodacore.JGTable_i* pIF)
            : base(pIF)
        {
        }

        public unsafe CoreStringWrapper GetName()
        {
            return CoreStringWrapper.FromString(IF<sodacore.JGTable_i>()->GetName());
        }

        public unsafe int GetColumnCount()
        {
            return IF<sodacore.JGTable_i>()->GetColumnCount();
        }

        public unsafe JGColumnWrapper GetColumn(int index)
        {
            var p = IF<sodacore.JGTable_i>();
            // Makes two native reads for the same index and copies the results into a
            // JGColumnWrapper, so later native changes are not reflected in it; the int type is
            // cast to ColumnTypeID unchecked, so an unknown value passes through as is.
            return new JGColumnWrapper(p->GetColumnName(index), (ColumnWrapper.ColumnTypeID)p->GetColumnType(index));
        }

        /// <summary>日付・日時の列があるか。</summary>
        public unsafe bool HasDateColumn()
        {
            return IF<sodacore.JGTable_i>()->HasDateColumn();
        }
    }

    /// <summary>横結合の表の列 (名前と型) です。</summary>
    public class JGColumnWrapper
    {
        private readonly string name_;
        private readonly ColumnWrapper.ColumnTypeID type_;

        internal JGColumnWrapper(string name, ColumnWrapper.ColumnTypeID type)
        {
            name_ = name;
            type_ = type;
        }

        public CoreStringWrapper GetName()
        {
            // Builds a new CoreStringWrapper from the stored string on each call.
            return CoreStringWrapper.FromString(name_);
        }

        public ColumnWrapper.ColumnTypeID GetColumnType()
        {
            return type_;
        }
    }

    /// <summary>横結合の関係 (右の表と、左右のキー列) です。</summary>
    public class JGTableRelationWrapper : SodaIFWrapper
    {
        internal unsafe JGTableRelationWrapper(sodacore.JGTableRelation_i* pIF)
            : base(pIF)
        {
        }

        public unsafe int GetRightTableIndex()
        {
            return IF<sodacore.JGTableRelation_i>()->GetRightTableIndex();
        }

        public unsafe SInt64ImmutableListWrapper GetLeftKeyColumnIndexes()
        {
            // Each call wraps the native index list in a new SInt64ImmutableListWrapper; the
            // right-key getter below works the same way.
            return new SInt64ImmutableListWrapper(IF<sodacore.JGTableRelation_i>()->GetLeftKeyColumnIndexes());
        }

        public unsafe SInt64ImmutableListWrapper GetRightKeyColumnIndexes()
        {
            return new SInt64ImmutableListWrapper(IF<sodacore.JGTableRelation_i>()->GetRightKeyColumnIndexes());
        }

        public unsafe JoinRelationTypeIDs GetTableRelationType()
        {
            // The native int is cast to JoinRelationTypeIDs unchecked.
            return (JoinRelationTypeIDs)IF<sodacore.JGTableRelation_i>()->GetTableRelationType();
        }
    }
}
