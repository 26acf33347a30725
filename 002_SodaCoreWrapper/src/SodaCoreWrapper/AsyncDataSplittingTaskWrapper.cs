/*
 * Wraps a native asynchronous data splitting task interface pointer in a managed object based on
 * AsyncApiTaskWrapper. The pointer goes straight to the base constructor, and Dispose forwards the
 * disposing flag, so all native release work happens in the base class.
 */
using System.Runtime.InteropServices;

namespace SodaCoreWrapper
{
    public partial class AsyncDataSplittingTaskWrapper : AsyncApiTaskWrapper
    {
        #region Constructors
        /// <summary>
        /// Internal constructor; the typed native pointer is passed to the base without conversion.
        /// </summary>
        unsafe internal AsyncDataSplittingTaskWrapper(sodacore.AsyncDataSplittingTask_i* pIF
            ) : base(pIF)
        {
        }
        #endregion
        #region Methods
        void unmanagedResources()
        {
        }
        void managedResources()
        {
        }
        internal void init()
        {
        }

        internal void term([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool fromDestruct)
        {
        }
        #endregion
        /// <summary>
        /// The attribute lets handlers in this method observe corrupted-state exceptions raised
        /// while native resources are released.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
