namespace SodaCoreWrapper
{
    ///-<summary>
    /// managed class equivalent to external class sodacore::MuxDataSet_i
    ///</summary>
    public class MuxDataSetWrapper : AsyncExportableDataSetWrapper  
    {
        /// <summary>
        /// The pointer is cast to the async exportable data set interface that the base takes; this
        /// class adds no state of its own.
        /// </summary>
        internal  unsafe MuxDataSetWrapper(sodacore.MuxDataSet_i* pIF) : base((sodacore.AsyncExportableDataSet_i*)pIF)  
        {
        }

        ///-<summary>
        /// constructors for sodacore::MuxDataSet_i
        ///</summary>

        private  void  NativeConstructor() 
        {
        }

        ///-<summary>
        /// constructors for sodacore::MuxDataSet_i
        ///</summary>

        private  void  NativeCopyConstructor() 
        {
        }

        ///-<summary>
        /// Do not call this function explicitly! Implementation function for sodacore::MuxDataSet_i::init.
        ///</summary>
        internal void init()
        {
        }


        ///-<summary>
        /// Do not call this function explicitly! Implementation function for sodacore::MuxDataSet_i::term.
        ///</summary>
        internal void term([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool fromDestruct)
        {
        }

        ///-<summary>
        /// explicit dispose override
        ///</summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // Both branches end in base.Dispose inside a finally block, so the base still releases
            // its native side if cleanup added to the try throws.
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    // call the base class's Dispose() method
                    base.Dispose(true);
                }
            }
            else
            {
                // This is the finalizer path: managed members must not be touched here.
                try
                {
                }
                finally
                {
                    // call the base class's Dispose() method
                    base.Dispose(false);
                }
            }
        }
    }
}
