/*
 * Holds unmanaged memory for marshaled data and releases it through disposal or finalization. The
 * string marshaler copies a managed string into global memory as UTF-16, hands the caller a
 * pointer to it, and frees that memory when disposed. The buffer handle passes its stored pointer
 * to Module1.aah on both release paths. Both classes derive from context_node_base, so a
 * marshal_context list can hold them.
 */
using System;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal unsafe class NativeBufferHandle : context_node_base, IDisposable
    {
        private sbyte* _ptr;

        /// <summary>
        /// The finalizer takes the disposing-false path if Dispose was never called.
        /// </summary>
        ~NativeBufferHandle()
        {
            Dispose(false);
        }

        private void DestroyBuffer()
        {
            Module1.aah(_ptr);
        }

        private void FinalizeBuffer()
        {
            Module1.aah(_ptr);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DestroyBuffer();
            }
            else
            {
                FinalizeBuffer();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // After explicit disposal the finalizer is suppressed, so the pointer is not released
            // a second time by the finalizer.
            GC.SuppressFinalize(this);
        }
    }

    internal class HGlobalStringMarshaler : context_node_base, IDisposable
    {
        private IntPtr _ip;

        /// <summary>
        /// StringToHGlobalUni returns IntPtr.Zero for a null string, so the caller then receives a
        /// null pointer. For example, "ab" yields a buffer of 'a', 'b' and a terminating zero
        /// character. The pointer stays valid only until this object is disposed.
        /// </summary>
        public unsafe HGlobalStringMarshaler(char** _to_object, string _from_object)
        {
            _ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip.ToPointer();
        }

        ~HGlobalStringMarshaler()
        {
            Dispose(false);
        }

        private void ReleaseString()
        {
            FreeString();
        }

        private void FreeString()
        {
            // Skips the zero handle left by a null source string, so disposal is harmless in that
            // case.
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches free the same global memory; only the direct call path differs.
            if (disposing)
            {
                ReleaseString();
            }
            else
            {
                FreeString();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Prevents the finalizer from running after an explicit dispose has already freed the
            // string.
            GC.SuppressFinalize(this);
        }
    }
}
