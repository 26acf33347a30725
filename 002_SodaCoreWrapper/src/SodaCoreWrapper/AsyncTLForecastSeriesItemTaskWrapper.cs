/*
 * Wraps a native AsyncTLForecastSeriesItemTask_i pointer in a managed class by casting it to
 * AsyncApiTask_i for the AsyncApiTaskWrapper constructor. Dispose adds no cleanup of its own and
 * passes the disposing flag straight to the base.
 */
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace SodaCoreWrapper
{
    public class AsyncTLForecastSeriesItemTaskWrapper : AsyncApiTaskWrapper
    {
        internal unsafe AsyncTLForecastSeriesItemTaskWrapper(sodacore.AsyncTLForecastSeriesItemTask_i* pIF) : base((sodacore.AsyncApiTask_i*)pIF){}

        void ReleaseManaged() { }
        void ReleaseNative() { }

        internal void init() { }
        internal void term([MarshalAs(UnmanagedType.U1)] bool fromDestruct) { }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool  disposing)
        {
            base.Dispose(disposing);
        }
    }
}
