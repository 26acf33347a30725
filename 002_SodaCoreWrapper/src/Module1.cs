/*
 * Runs module-level startup and shutdown for a mixed managed and native assembly, and adds small
 * converters for the sodacore native API. Startup takes a language-support slot through
 * ConstructLanguageSupport, which allocates a GC handle, and then InitializeLanguageSupport. That
 * method stores a stage message in the handle, increments the shared count ok and calls zg. On
 * failure, Cleanup undoes the count and the stored message becomes the ModuleLoadException text.
 * Shutdown goes through DomainUnload, which is registered as an uninitializer and guarded so its
 * body runs once. The domain-reference helpers and the _initatexit methods set up 256-byte
 * exit-callback tables.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Security.Policy;
using System.Security.Principal;
using System.Threading;
using b;
using SodaCoreWrapper;

internal partial class Module1
{
    /// <summary>
    /// Set to 1 by Interlocked.Exchange in DomainUnload, so the unload body runs at most once until
    /// ResetUninitializeGuard clears it.
    /// </summary>
    [FixedAddressValueType]
    internal static int uninitializeGuard;

    [FixedAddressValueType]
    internal static Progress firstStageProgress;

    [FixedAddressValueType]
    internal static Progress secondStageProgress;

    /// <summary>
    /// DomainUnload does nothing while this is zero; ResetInitializedFlag sets it back to zero.
    /// </summary>
    [FixedAddressValueType]
    internal static int initializedFlag;

    [FixedAddressValueType]
    internal static bool enteredFlag;

    [FixedAddressValueType]
    internal static Progress thirdStageProgress;

    [FixedAddressValueType]
    internal static Progress fourthStageProgress;

    /// <summary>
    /// End marker of the app-domain exit table; _initatexit_app_domain sets it equal to the encoded
    /// begin pointer, which marks the table as empty.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw GCHandle value read by GetDomainObject; null means no handle is stored, and
    /// SetDomainObject clears it before calling zw.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* domainObjectHandle;

    /// <summary>
    /// Counts AddDomainReference calls since a new domain object was created;
    /// ReleaseDomainReference calls zy when it falls back to zero.
    /// </summary>
    [FixedAddressValueType]
    internal static int domainReferenceCount;

    /// <summary>
    /// Capacity of the app-domain exit table in entries: 32 entries of 8 bytes fill the 256-byte
    /// block.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "DecodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* DecodePointer([In] void* _Ptr);

    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "EncodePointer")]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    public unsafe static extern void* EncodePointer([In] void* _Ptr);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* AllocateNative([In][MarshalAs(UnmanagedType.U8)] ulong p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeNative([In] void* p0);

    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeNative([In] void* p0, [In][MarshalAs(UnmanagedType.U8)] ulong p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete([In] void* p0, [In][MarshalAs(UnmanagedType.U8)] ulong p1);

    [DllImport("vcruntime140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);

    [DllImport("vcruntime140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new([In][MarshalAs(UnmanagedType.U8)] ulong p0);

    [DllImport("sodacore.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CreateSodaObject(SodaUUID* p0, SodaUUID* p1, void** p2);

    [DllImport("vcruntime140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep([In][MarshalAs(UnmanagedType.U4)] uint p0);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void abort();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    internal static unsafe void ReleaseIFPtr(sodacore.SodaIFPtrBase* p)
    {
    }

    /// <summary>
    /// Only TSV maps to the TSV ID; every other OutputFileFormat value falls through to CSV.
    /// </summary>
    internal static sodacore.FileOutputFormatIDs ToFileOutputFormatID([In] OutputFileFormat type)
    {
        return (type != OutputFileFormat.TSV) ? sodacore.FileOutputFormatIDs.CSV : sodacore.FileOutputFormatIDs.TSV;
    }

    internal static unsafe void FreeNativeHandle([In][Out] msclr.interop.details.NativeHandleHolder* holder)
    {
        // The holder's first 8 bytes are read as the native pointer and passed to FreeNative; the
        // holder itself is left unchanged.
        FreeNative((void*)*(long*)holder);
    }

    internal static TimeUnitType ToTimeUnitType(int tuid)
    {
        TimeUnitType result = TimeUnitType.UNSPECIFIED;
        // The switch is on tuid + 1, so an id of -1 lands on case 0. Ids 0 to 7 map in order from
        // NIL to EOM, 9 maps to Max, 20 to WEEK and 21 to ExtendedMax. Any other id, such as 8, 10
        // to 19 or anything outside -1 to 21, keeps UNSPECIFIED. For example, tuid 20 gives case
        // 21, which is WEEK.
        switch (tuid + 1)
        {
            case 0:
                result = TimeUnitType.UNSPECIFIED;
                break;
            case 1:
                result = TimeUnitType.NIL;
                break;
            case 2:
                result = TimeUnitType.YEAR;
                break;
            case 3:
                result = TimeUnitType.MONTH;
                break;
            case 4:
                result = TimeUnitType.DAY;
                break;
            case 5:
                result = TimeUnitType.HOUR;
                break;
            case 6:
                result = TimeUnitType.MINUTE;
                break;
            case 7:
                result = TimeUnitType.SECOND;
                break;
            case 8:
                result = TimeUnitType.EOM;
                break;
            case 9:
                break;
            case 10:
                result = TimeUnitType.Max;
                break;
            case 11:
                break;
            case 12:
                break;
            case 13:
                break;
            case 14:
                break;
            case 15:
                break;
            case 16:
                break;
            case 17:
                break;
            case 18:
                break;
            case 19:
                break;
            case 20:
                break;
            case 21:
                result = TimeUnitType.WEEK;
                break;
            case 22:
                result = TimeUnitType.ExtendedMax;
                break;
        }
        return result;
    }

    [DebuggerStepThrough]
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        // Carries both the exception that stopped loading and the one raised while cleaning up;
        // nestedException is null when cleanup threw something that is not an Exception.
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    [DebuggerStepThrough]
    internal static void ThrowModuleLoadException([In] string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    [DebuggerStepThrough]
    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    [DebuggerStepThrough]
    internal static void RegisterModuleUninitializer(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [DebuggerHidden]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        // The value is compared as unsigned, so reasons 0 and 1 give false and anything greater
        // gives true. A negative value becomes a large unsigned number and also gives true.
        return ((uint)__scrt_native_dllmain_reason > 1u) ? true : false;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static int NoOpCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        // Ignores the cookie and always reports 0.
        return 0;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    [DebuggerHidden]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInitializationNeeded()
    {
        // Returns true when yo holds and oj is unset, or when yp holds, oq is unset and the native
        // startup state is still uninitialized.
        return ((yo() && !oj) || (yp() && !oq && __scrt_current_native_startup_state == __scrt_native_startup_state.__scrt_native_startup_state_uninitialized)) ? true : false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    [DebuggerHidden]
    internal static bool GetInitializedState()
    {
        return oh;
    }

    [DebuggerHidden]
    internal static void ResetInitializedFlag()
    {
        initializedFlag = 0;
    }

    [DebuggerHidden]
    internal static void ResetUninitializeGuard()
    {
        uninitializeGuard = 0;
    }

    [DebuggerHidden]
    internal static void ResetEnteredFlag()
    {
        enteredFlag = false;
    }

    [DebuggerHidden]
    internal static void ResetThirdStageProgress()
    {
        thirdStageProgress = Progress.NotStarted;
    }

    [DebuggerHidden]
    internal static void ResetFirstStageProgress()
    {
        firstStageProgress = Progress.NotStarted;
    }

    [DebuggerHidden]
    internal static void ResetFourthStageProgress()
    {
        fourthStageProgress = Progress.NotStarted;
    }

    [DebuggerHidden]
    internal static void ResetSecondStageProgress()
    {
        secondStageProgress = Progress.NotStarted;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static void InitializeDefaultDomain([In] LanguageSupport* p)
    {
        // The message is stored before ys runs, so if ys throws, the load failure names the
        // default-appdomain stage.
        SetHandleString((GcHandleSlot*)p, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        ys();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void InitializeUninitializer([In] LanguageSupport* p)
    {
        SetHandleString((GcHandleSlot*)p, "The C++ module failed to load during registration for the unload events.\n");
        // The message is replaced first, so a failure while registering DomainUnload reports the
        // unload-event stage.
        RegisterModuleUninitializer(DomainUnload);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void RunAppExitCallbacks()
    {
        _app_exit_callback();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static int NativeExitCallback(void* cookie)
    {
        // _exit_callback runs first and oj is then cleared. The native runtime is torn down only
        // when om is set, and the startup state returns to uninitialized, so
        // IsInitializationNeeded can see it as uninitialized again. The method always returns 0.
        _exit_callback();
        oj = false;
        if (om)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.__scrt_native_startup_state_uninitialized;
            om = false;
        }
        oq = false;
        return 0;
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DebuggerStepThrough]
    [PrePrepareMethod]
    internal static void DomainUnload([In] object sender, [In] EventArgs e)
    {
        // Interlocked.Exchange returns the old guard value, so only the first caller that finds 0
        // goes on, and only after initialization has set initializedFlag.
        if (initializedFlag != 0 && Interlocked.Exchange(ref uninitializeGuard, 1) == 0)
        {
            // The last-reference test is taken before the exit callbacks run, and zj runs only
            // when this decrement brought ok to zero.
            bool lastReference = Interlocked.Decrement(ref ok) == 0;
            RunAppExitCallbacks();
            if (lastReference)
            {
                zj();
            }
        }
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void Cleanup([In] LanguageSupport* p, Exception innerException)
    {
        // Undoes the count taken in InitializeLanguageSupport and runs the same exit steps as
        // DomainUnload, without its guard. Any failure here is rethrown together with the original
        // innerException.
        try
        {
            bool lastReference = Interlocked.Decrement(ref ok) == 0;
            RunAppExitCallbacks();
            if (lastReference)
            {
                zj();
            }
        }
        catch (Exception nestedException)
        {
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static LanguageSupport* ConstructLanguageSupport([In] LanguageSupport* p)
    {
        AllocateHandle((GcHandleSlot*)p);
        return p;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void DestructLanguageSupport([In] LanguageSupport* p)
    {
        FreeHandle((GcHandleSlot*)p);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal unsafe static void InitializeLanguageSupport([In] LanguageSupport* p)
    {
        // Records whether ok was actually incremented, so Cleanup only undoes a count that was
        // taken.
        int countIncremented = 0;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetHandleString((GcHandleSlot*)p, "The C++ module failed to load.\n");
            // The increment and the flag are set inside a finally block so a thread abort cannot
            // land between them and leave the count and the flag out of step.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref ok);
                countIncremented = 1;
            }
            zg(p);
        }
        catch (Exception innerException)
        {
            if (countIncremented != 0)
            {
                Cleanup(p, innerException);
            }

            // The exception text is whatever message was last stored in the handle slot.
            ThrowModuleLoadException(GetHandleString((GcHandleSlot*)p), innerException);
        }
        catch
        {
            if (countIncremented != 0)
            {
                Cleanup(p, null);
            }

            ThrowModuleLoadException(GetHandleString((GcHandleSlot*)p), null);
        }
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static string GetHandleString([In] GcHandleSlot* p)
    {
        // The slot's first 8 bytes hold a GCHandle value; its Target is returned as a string, so
        // SetHandleString must have stored one.
        GCHandle handle = (GCHandle)new IntPtr(*(long*)p);
        return (string)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static GcHandleSlot* SetHandleString([In] GcHandleSlot* p, [In] string t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)p);
        handle.Target = t;
        return p;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle([In] GcHandleSlot* p)
    {
        // The slot is zeroed after Free so it no longer holds the value of a released handle.
        GCHandle handle = (GCHandle)new IntPtr(*(long*)p);
        handle.Free();
        *(long*)p = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static GcHandleSlot* AllocateHandle([In] GcHandleSlot* p)
    {
        // Allocates a handle with a null target; SetHandleString fills it later, so this must run
        // before GetHandleString or SetHandleString use the slot.
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(long*)p = (long)handle.ToPointer();
        return p;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static ValueType GetDomainObject()
    {
        if (domainObjectHandle != null)
        {
            // Returns the handle boxed as a ValueType, or null when none is stored.
            return GCHandle.FromIntPtr(new IntPtr(domainObjectHandle));
        }

        return null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void SetDomainObject([In] object value)
    {
        domainObjectHandle = null;
        zw(value);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasDomainObject()
    {
        return (zx() != null) ? true : false;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void AddDomainReference()
    {
        // The first call, or any call after the domain object is gone, creates a new object and
        // restarts the count, so the count becomes 1.
        if (!HasDomainObject())
        {
            SetDomainObject(new object());
            domainReferenceCount = 0;
        }

        domainReferenceCount++;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReleaseDomainReference()
    {
        domainReferenceCount--;
        // zy runs only when the count lands exactly on zero.
        if (domainReferenceCount == 0)
        {
            zy();
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AcquireDomain()
    {
        AddDomainReference();
        // Reports whether a domain object exists after the reference has been added.
        return HasDomainObject();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ReleaseDomain()
    {
        ReleaseDomainReference();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static int _initatexit_m()
    {
        // Returns 1 only when the domain was acquired. The 256-byte block holds 32 eight-byte
        // entries, and it is stored encoded, with the end set equal to the begin pointer so the
        // list starts empty.
        int result = 0;
        if (AcquireDomain())
        {
            __onexitbegin_m = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32uL;
            result = 1;
        }

        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        // Unlike _initatexit_m, this returns 1 even when AcquireDomain fails, and in that case the
        // table fields are left untouched.
        if (AcquireDomain())
        {
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32uL;
        }

        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveFunctionPointer([In] delegate*<void*> methodToken)
    {
        // The pointer value is used as a metadata token, resolved against this module, and the
        // method's native code pointer is returned.
        return (delegate*<void*>)GetThisModuleHandle().ResolveMethodHandle((int)methodToken).GetFunctionPointer().ToPointer();
    }
}
