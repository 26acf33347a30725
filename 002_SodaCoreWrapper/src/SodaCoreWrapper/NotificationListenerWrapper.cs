namespace SodaCoreWrapper
{
    /// <summary>エンジンからの通知を受け取るリスナーです。</summary>
    public class NotificationListenerWrapper : SodaIFWrapper
    {
        internal unsafe NotificationListenerWrapper(sodacore.NotificationListener_i* pIF)
            : base(pIF)
        {
        }

        private protected unsafe NotificationListenerWrapper(void* pIF)
            : base(pIF)
        {
        }
    }
}
