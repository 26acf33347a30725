/*
 * Base of the notification wrappers. Wrap reads the native kind and returns the derived wrapper
 * for it, casting the same pointer to that kind's interface.
 */
namespace SodaCoreWrapper
{
    /// <summary>エンジンからの通知の基底です。</summary>
    public class NotificationWrapper : SodaIFWrapper
    {
        internal unsafe NotificationWrapper(sodacore.Notification_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Lets derived wrappers pass a pointer typed as their own interface.
        /// </summary>
        private protected unsafe NotificationWrapper(void* pIF)
            : base(pIF)
        {
        }

        /// <summary>通知の中身に合った派生ラッパーを作ります。</summary>
        internal static unsafe NotificationWrapper Wrap(sodacore.Notification_i* p)
        {
            switch ((sodacore.Engine.NotificationKind)p->GetKind())
            {
            case sodacore.Engine.NotificationKind.Message:
                return new MessageNotificationWrapper((sodacore.MessageNotification_i*)p);
            case sodacore.Engine.NotificationKind.KeyValue:
                return new KeyValueNotificationWrapper((sodacore.KeyValueNotification_i*)p);
            case sodacore.Engine.NotificationKind.Progress:
                return new ProgressNotificationWrapper((sodacore.ProgressNotification_i*)p);
            default:
                // Any kind not listed above lands here, including values the enum does not name.
                // For example, a kind that is neither Message, KeyValue nor Progress yields a
                // StateNotificationWrapper.
                return new StateNotificationWrapper((sodacore.StateNotification_i*)p);
            }
        }
    }
}
