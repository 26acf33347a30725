// Replacement for the C++/CLI runtime support that the mixed-mode SodaCoreWrapper.dll carried
// (<CrtImplementationDetails>, renamed "b" by the decompiler; the CRT globals of <Module>, named Module1;
// native CRT structs; msclr::interop::details). Outside code, not part of the project: only what
// 002's Module1.cs and msclr/*.cs name, done plainly in managed code (no native CRT behind it).
using System;
using System.Runtime.InteropServices;

/// <summary>vcruntime の std::exception データ。</summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct __std_exception_data
{
    public sbyte* _What;
    public byte _DoFree;
}

/// <summary>Win32 の EXCEPTION_POINTERS。</summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct _EXCEPTION_POINTERS
{
    public void* ExceptionRecord;
    public void* ContextRecord;
}

/// <summary>SodaCore のクラス ID / インタフェース ID (GUID)。</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct SodaUUID
{
    public Guid id;
}

internal enum __scrt_native_startup_state
{
    __scrt_native_startup_state_uninitialized,
    __scrt_native_startup_state_initializing,
    __scrt_native_startup_state_initialized
}

/// <summary>Module1 (= &lt;Module&gt;) の CRT 状態と、逆コンパイラが短い名前を付けた関数。</summary>
internal partial class Module1
{
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    internal static int __scrt_native_dllmain_reason = -1;
    // DefaultDomain::InitializedPerProcess / InitializedNative / Initialized, <Module>::_cexit 要否, 参照数
    internal static bool oj;
    internal static bool oq;
    internal static bool oh;
    internal static bool om;
    internal static int ok;
    internal static unsafe delegate*<void>* __onexitbegin_m;
    internal static unsafe delegate*<void>* __onexitend_m;
    internal static ulong __exit_list_size;

    /// <summary>DefaultDomain::HasPerProcess: ネイティブのプロセス単位初期化はない。</summary>
    internal static bool yo() { return false; }

    /// <summary>DefaultDomain::HasNative: ネイティブ CRT はない。</summary>
    internal static bool yp() { return false; }

    /// <summary>LanguageSupport::_Initialize</summary>
    internal static unsafe void zg(b.LanguageSupport* p)
    {
        InitializeUninitializer(p);
        initializedFlag = 1;
        oh = true;
    }

    /// <summary>DefaultDomain::Uninitialize</summary>
    internal static void zj() { oh = false; }

    /// <summary>DefaultDomain::Initialize</summary>
    internal static void ys() { }

    internal static unsafe void zw(object value)
    {
        domainObjectHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    internal static unsafe object zx()
    {
        return domainObjectHandle == null ? null : GCHandle.FromIntPtr(new IntPtr(domainObjectHandle)).Target;
    }

    internal static unsafe void zy()
    {
        if (domainObjectHandle != null)
        {
            GCHandle.FromIntPtr(new IntPtr(domainObjectHandle)).Free();
            domainObjectHandle = null;
        }
    }

    /// <summary>登録された終了時コールバックはない。</summary>
    internal static void _app_exit_callback() { }

    internal static void _exit_callback() { }

    /// <summary>msclr の char_buffer を解放する (delete[])。</summary>
    internal static unsafe void aah(void* p)
    {
        if (p != null)
        {
            Marshal.FreeHGlobal(new IntPtr(p));
        }
    }
}

namespace b
{
    internal enum Progress
    {
        NotStarted,
        Started,
        Finished
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct GcHandleSlot
    {
        public long handle;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct LanguageSupport
    {
        public GcHandleSlot _handle;
    }

    internal class ThisModule
    {
    }

    internal class ModuleUninitializer
    {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        internal void AddHandler(EventHandler handler)
        {
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }
    }

    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message) { }

        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }

        public Exception NestedException { get; }
    }
}

namespace msclr.interop.details
{
    /// <summary>marshal.h のネイティブバッファ保持 (先頭がポインタ)。</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct NativeHandleHolder
    {
        public void* _ptr;
    }
}
