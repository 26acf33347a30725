/*
 * Base class for every managed wrapper around one native interface pointer. The constructor takes
 * ownership of the pointer, and IF<T> hands it back typed for calls. Dispose or the finalizer
 * passes it to sodacore.Native.Release once and then nulls it, so any later IF<T> call throws
 * SodaWrapperException instead of using a released pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace SodaCoreWrapper
{
    /// <summary>
    /// ネイティブインタフェースポインタ (sodacore.Xxx_i*) を 1 つ保持するラッパーの共通基底です。
    /// Dispose で保持しているポインタを解放します。
    /// </summary>
    public abstract unsafe class SodaIFWrapper : IDisposable
    {
        /// <summary>保持しているインタフェースポインタ。</summary>
        internal void* m_pIF;

        internal SodaIFWrapper(void* pIF)
        {
            m_pIF = pIF;
        }

        ~SodaIFWrapper()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (m_pIF != null)
            {
                sodacore.Native.Release(m_pIF);
                // Nulling makes a second Dispose, or the finalizer after an explicit Dispose, do
                // nothing.
                m_pIF = null;
            }
        }

        /// <summary>保持しているポインタを T* として返します。解放済みなら例外。</summary>
        internal T* IF<T>() where T : unmanaged
        {
            // This check runs on every typed access, so use after Dispose fails with a named
            // exception instead of dereferencing null.
            if (m_pIF == null)
            {
                throw new SodaWrapperException(GetType().Name + " has been disposed.");
            }
            return (T*)m_pIF;
        }
    }
}
