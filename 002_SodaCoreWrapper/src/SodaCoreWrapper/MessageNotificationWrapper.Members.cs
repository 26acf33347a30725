/*
 * Adds message access to a notification: the message ID, the parameter count and each parameter by
 * index, read from the native Notification_i interface.
 */
namespace SodaCoreWrapper
{
    public partial class MessageNotificationWrapper
    {
        /// <summary>メッセージ ID (CoreNotifyMessageIDs)。</summary>
        public unsafe int GetMessageID()
        {
            return IF<sodacore.Notification_i>()->GetMessageID();
        }

        public unsafe int GetParamCount()
        {
            return IF<sodacore.Notification_i>()->GetParamCount();
        }

        public unsafe MsgParamWrapper GetParamAt(int index)
        {
            // The index goes to native code unchecked; each call wraps the result in a new
            // MsgParamWrapper.
            return new MsgParamWrapper(IF<sodacore.Notification_i>()->GetParamAt(index));
        }
    }
}
