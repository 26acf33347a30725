namespace SodaCoreWrapper
{
    /// <summary>名前つきの値の集まり (処理の設定) です。</summary>
    public class PropertySetWrapper : SodaIFWrapper
    {
        internal unsafe PropertySetWrapper(sodacore.PropertySet_i* pIF)
            : base(pIF)
        {
        }

        public unsafe void SetI32(CoreStringWrapper key, int value)
        {
            IF<sodacore.PropertySet_i>()->Set(key.GetStr(), value);
        }

        public unsafe void SetI64(CoreStringWrapper key, long value)
        {
            IF<sodacore.PropertySet_i>()->Set(key.GetStr(), value);
        }

        public unsafe void SetDouble(CoreStringWrapper key, double value)
        {
            IF<sodacore.PropertySet_i>()->Set(key.GetStr(), value);
        }

        public unsafe void SetStr(CoreStringWrapper key, CoreStringWrapper value)
        {
            IF<sodacore.PropertySet_i>()->Set(key.GetStr(), value?.GetStr());
        }

        public unsafe void SetPath(CoreStringWrapper key, PathStringWrapper value)
        {
            IF<sodacore.PropertySet_i>()->Set(key.GetStr(), value?.GetStr());
        }
    }
}
