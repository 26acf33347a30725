// Stand-in for the native SodaCore engine: strings, lists, errors, notifications and async tasks.
using System;
using System.Collections.Generic;
using sodacore.Engine;

namespace sodacore
{
    public unsafe partial struct CoreString_i
    {
        private StringValue O => (StringValue)Native.Target(self);
        public string GetStr() => O.Value;
        public void SetStr(string s) => O.Value = s;
    }

    public unsafe partial struct PathString_i
    {
        private StringValue O => (StringValue)Native.Target(self);
        public string GetStr() => O.Value;
        public void SetStr(string s) => O.Value = s;
    }

    /// <summary>文字列リスト (List&lt;string&gt;)。CoreStringList_i / PathString 系リストも同じオブジェクト。</summary>
    public unsafe partial struct CoreStringImmutableList_i
    {
        private List<string> O => (List<string>)Native.Target(self);
        public int GetSize() => O.Count;
        public CoreString_i* GetAt(int i) => Native.New<CoreString_i>(new StringValue(O[i]));
        public string GetStrAt(int i) => O[i];
    }

    public unsafe partial struct CoreStringList_i
    {
        private List<string> O => (List<string>)Native.Target(self);
        public void Add(string s) => O.Add(s);
    }

    public unsafe partial struct PathStringImmutableList_i
    {
        private List<string> O => (List<string>)Native.Target(self);
        public int GetSize() => O.Count;
        public PathString_i* GetAt(int i) => Native.New<PathString_i>(new StringValue(O[i]));
        public string GetStrAt(int i) => O[i];
    }

    public unsafe partial struct PathStringList_i
    {
        private List<string> O => (List<string>)Native.Target(self);
        public void Add(string s) => O.Add(s);
    }

    public unsafe partial struct ErrorInfo_i
    {
        private ErrorInfo O => (ErrorInfo)Native.Target(self);
        public int GetCode() => O.Code;
        public string GetMessage() => O.Message;
        public CoreStringImmutableList_i* GetKeyList() => Native.New<CoreStringImmutableList_i>(new List<string>(O.Values.Keys));

        public MsgParam_i* GetForKey(string key)
        {
            object v;
            return O.Values.TryGetValue(key, out v) ? Native.New<MsgParam_i>(new MsgParam(v)) : null;
        }
    }

    /// <summary>値 1 つ。型 ID は SodaCoreWrapper.CoreMsgParamTypeIDs と同じ。</summary>
    public unsafe partial struct MsgParam_i
    {
        private MsgParam O => (MsgParam)Native.Target(self);

        public int GetTypeID()
        {
            var v = O.Value;
            if (v is int) return 1;
            if (v is uint) return 2;
            if (v is long) return 3;
            if (v is ulong) return 4;
            if (v is float) return 5;
            if (v is double) return 6;
            if (v is string) return 7;
            if (v is List<ErrorInfo>) return 8;
            if (v is bool) return 9;
            return 0;
        }

        public int GetI32() => Convert.ToInt32(O.Value);
        public long GetI64() => Convert.ToInt64(O.Value);
        public double GetDouble() => Convert.ToDouble(O.Value, System.Globalization.CultureInfo.InvariantCulture);
        public bool GetBool() => Convert.ToBoolean(O.Value);
        public string GetString() => O.Value == null ? null : Convert.ToString(O.Value, System.Globalization.CultureInfo.InvariantCulture);
        public int GetErrorInfoCount() => (O.Value as List<ErrorInfo>)?.Count ?? 0;
        public ErrorInfo_i* GetErrorInfoAt(int i) => Native.New<ErrorInfo_i>(((List<ErrorInfo>)O.Value)[i]);
    }

    public unsafe partial struct Notification_i
    {
        private Notification O => (Notification)Native.Target(self);
        public int GetKind() => (int)O.Kind;
        public int GetMessageID() => O.MessageId;
        public int GetParamCount() => O.Params.Count;
        public MsgParam_i* GetParamAt(int i) => Native.New<MsgParam_i>(new MsgParam(O.Params[i]));
        public CoreStringImmutableList_i* GetKeyList() => Native.New<CoreStringImmutableList_i>(new List<string>(O.KeyValues.Keys));

        public MsgParam_i* GetParamForKey(string key)
        {
            object v;
            return O.KeyValues.TryGetValue(key, out v) ? Native.New<MsgParam_i>(new MsgParam(v)) : null;
        }

        public double GetProgress() => O.Progress;
        public int GetState() => O.State;
    }

    public unsafe partial struct AsyncApiTask_i
    {
        private ApiTask O => (ApiTask)Native.Target(self);
        public void Cancel() => O.Cancel();
        public void Interrupt() => O.Interrupt();
        public bool IsCancelRequested() => O.IsCancelRequested;
        public bool IsInterruptRequested() => O.IsInterruptRequested;
        public bool WaitFor(uint millisec) => O.WaitFor(millisec);
        public int Join() => O.Join();
        public bool HasErrorInfo() => O.Error != null;
        public ErrorInfo_i* GetErrorInfo() => Native.New<ErrorInfo_i>(O.Error);
        public object GetResult() => O.Result;
    }
}

namespace sodacore
{
    public unsafe partial struct ProcessInfo_i
    {
        private ProcessInfo O => (ProcessInfo)Native.Target(self);
        public ProcessInfo Object => O;
        public int GetProcessStatus() => O.Status;
        public long GetEstimatedProcessTime() => O.EstimatedProcessTime;
        public double GetProgress() => O.Progress;
    }

    public unsafe partial struct ProcessInfoMap_i
    {
        private ProcessInfo O => (ProcessInfo)Native.Target(self);
        public ProcessInfo_i* GetChildInfo(long key) => Native.New<ProcessInfo_i>(O.Child(key));
        public SInt64ImmutableList_i* GetChildKeyList() => Native.New<SInt64ImmutableList_i>(new List<long>(O.Children.Keys));
    }

    public unsafe partial struct SInt64ImmutableList_i
    {
        private IntPtr self;
        private List<long> O => (List<long>)Native.Target(self);
        public int GetSize() => O.Count;
        public long GetAt(int index) => O[index];
        public List<long> ToList() => new List<long>(O);
    }

    public unsafe partial struct SIntImmutableList_i
    {
        private IntPtr self;
        private List<int> O => (List<int>)Native.Target(self);
        public int GetSize() => O.Count;
        public int GetAt(int index) => O[index];
        public List<int> ToList() => new List<int>(O);
    }

    public unsafe partial struct SIntCoreStringMap_i
    {
        private IntPtr self;
        private SortedDictionary<int, string> O => (SortedDictionary<int, string>)Native.Target(self);
        public int GetSize() => O.Count;
        public SIntImmutableList_i* GetKeyList() => Native.New<SIntImmutableList_i>(new List<int>(O.Keys));
        public CoreString_i* GetValue(int key) { string v; return O.TryGetValue(key, out v) ? Native.New<CoreString_i>(new StringValue(v)) : null; }
    }

    public unsafe partial struct PropertySet_i
    {
        private IntPtr self;
        private PropertySet O => (PropertySet)Native.Target(self);
        public PropertySet Object => O;
        public void Set(string key, object value) => O.Values[key] = value;
    }
}
