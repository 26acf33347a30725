/*
 * Wraps an engine notification listener. The constructor takes the managed listener object out of
 * the native interface and hooks OnReceived to its Received event. NotificationWrapper.Wrap turns
 * each notification that arrives into the wrapper for its kind, which is then raised through
 * CoreNotificationReceived. Dispose unhooks the handler before the base cleanup runs.
 */
using System;

namespace SodaCoreWrapper
{
    /// <summary>エンジンからの通知を受け取るリスナーです。通知は CoreNotificationReceived で渡します。</summary>
    public class NotificationListenerWrapper : SodaIFWrapper
    {
        /// <summary>
        /// Held so that Dispose can remove the same handler it added. It is set to null afterwards,
        /// so a second Dispose skips the unhook.
        /// </summary>
        private sodacore.Engine.NotificationListener listener_;

        internal unsafe NotificationListenerWrapper(sodacore.NotificationListener_i* pIF)
            : this((void*)pIF)
        {
        }

        private protected unsafe NotificationListenerWrapper(void* pIF)
            : base(pIF)
        {
            // The pointer is read as a NotificationListener_i even when a derived wrapper passes
            // it as void*.
            listener_ = ((sodacore.NotificationListener_i*)pIF)->Object;
            // While the handler is hooked, the engine listener's event holds a reference to this
            // wrapper.
            listener_.Received += OnReceived;
        }

        /// <summary>通知を受けたときに、その種類の派生ラッパーで呼ばれます。</summary>
        public event Action<NotificationWrapper> CoreNotificationReceived;

        /// <summary>受ける通知の種類を決めて購読します (0 はすべて)。</summary>
        public unsafe void Subscribe(int flags)
        {
            IF<sodacore.NotificationListener_i>()->Subscribe(flags);
        }

        private unsafe void OnReceived(sodacore.Engine.Notification n)
        {
            // Copying to a local means a handler removed on another thread between the check and
            // the call cannot make the call hit null.
            var handler = CoreNotificationReceived;
            if (handler != null)
            {
                // With no subscribers nothing is wrapped. Otherwise Native.New gives each
                // notification a fresh Notification_i before Wrap picks its wrapper.
                handler(NotificationWrapper.Wrap(sodacore.Native.New<sodacore.Notification_i>(n)));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (listener_ != null)
            {
                listener_.Received -= OnReceived;
                listener_ = null;
            }
            base.Dispose(disposing);
        }
    }
}
