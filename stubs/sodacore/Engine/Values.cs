// Stand-in for the native SodaCore engine: plain value objects (strings, notification parameters).
using System.Collections.Generic;

namespace sodacore.Engine
{
    /// <summary>CoreString / PathString の中身。</summary>
    public class StringValue
    {
        public StringValue(string value) { Value = value; }

        public string Value { get; set; }
    }

    /// <summary>通知やエラー情報の値 1 つ (int, long, double, bool, string, ErrorInfo のリスト)。</summary>
    public class MsgParam
    {
        public MsgParam(object value) { Value = value; }

        public object Value { get; }
    }

    /// <summary>エンジンからの通知 (メッセージ, キー・値, 進捗, 状態)。</summary>
    public class Notification
    {
        public NotificationKind Kind { get; set; }

        public int MessageId { get; set; }

        public List<object> Params { get; } = new List<object>();

        public Dictionary<string, object> KeyValues { get; } = new Dictionary<string, object>();

        public double Progress { get; set; }

        public int State { get; set; }
    }

    public enum NotificationKind
    {
        Message,
        KeyValue,
        Progress,
        State
    }
}
