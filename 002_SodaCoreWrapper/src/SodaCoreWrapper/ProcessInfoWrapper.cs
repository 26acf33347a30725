namespace SodaCoreWrapper
{
    /// <summary>長い処理の進捗・中断の情報です。</summary>
    public class ProcessInfoWrapper : SodaIFWrapper
    {
        internal unsafe ProcessInfoWrapper(sodacore.ProcessInfo_i* pIF)
            : base(pIF)
        {
        }

        private protected unsafe ProcessInfoWrapper(void* pIF)
            : base(pIF)
        {
        }
    }
}
