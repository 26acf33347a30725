/*
 * Adds key-value access to a notification, reading the key list and each key's parameter through
 * the native Notification_i interface.
 */
namespace SodaCoreWrapper
{
    public partial class KeyValueNotificationWrapper
    {
        /// <summary>キーの一覧。</summary>
        public unsafe CoreStringImmutableListWrapper GetKeyList()
        {
            return new CoreStringImmutableListWrapper(IF<sodacore.Notification_i>()->GetKeyList());
        }

        /// <summary>キーの値。ないときは null。</summary>
        public unsafe MsgParamWrapper GetParamForKey(CoreStringWrapper key)
        {
            // key must not be null, since GetStr is called on it without a null check.
            var p = IF<sodacore.Notification_i>()->GetParamForKey(key.GetStr());
            return p == null ? null : new MsgParamWrapper(p);
        }
    }
}
