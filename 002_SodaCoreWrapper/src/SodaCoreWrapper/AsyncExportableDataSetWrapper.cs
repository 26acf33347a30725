/*
 * Wraps a native AsyncExportableDataSet_i pointer in a managed class by casting it to
 * ExportableDataSet_i for the ExportableDataSetWrapper constructor. Dispose adds no cleanup of its
 * own and passes the disposing flag straight to the base.
 */
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace SodaCoreWrapper
{
    public class AsyncExportableDataSetWrapper : ExportableDataSetWrapper
    {
        internal unsafe AsyncExportableDataSetWrapper(sodacore.AsyncExportableDataSet_i* pIF) : base((sodacore.ExportableDataSet_i*)pIF){}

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
