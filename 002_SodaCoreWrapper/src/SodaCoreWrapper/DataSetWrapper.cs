/*
 * Wraps a native DataSet_i pointer, cast to AsyncExportableDataSet_i, for the
 * AsyncExportableDataSetWrapper constructor; Dispose only forwards the disposing flag to that
 * base.
 */
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace SodaCoreWrapper
{
    public partial class DataSetWrapper : AsyncExportableDataSetWrapper
    {
        internal unsafe DataSetWrapper(sodacore.DataSet_i* pIF) : base((sodacore.AsyncExportableDataSet_i*)pIF){}

        void ReleaseManaged() { }
        void ReleaseNative() { }

        /// <summary>
        /// The new modifier makes these hide the base class's internal init and term, which have
        /// the same signatures.
        /// </summary>
        internal new void init() { }
        internal new void term([MarshalAs(UnmanagedType.U1)] bool fromDestruct) { }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool  disposing)
        {
            base.Dispose(disposing);
        }
    }
}
