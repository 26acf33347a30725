/*
 * Presents a native sodacore.DataSetTable_i pointer as a managed DataSetTableWrapper by forwarding
 * it to the DataSetTablePredictWrapper base constructor. The class holds no extra state, so
 * disposal only relays the disposing flag to the base.
 */
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Security;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Runtime.ExceptionServices;


namespace SodaCoreWrapper
{
    public partial class DataSetTableWrapper : DataSetTablePredictWrapper
    {
        unsafe internal DataSetTableWrapper( sodacore.DataSetTable_i* pIF ) : base(pIF)
        {
        }
       

        void prepare()
        {
        }
        void release()
        {
        }
        internal void init( )
        {
        }
        internal void term( [MarshalAs(UnmanagedType.U1)] bool fromDestruct )
        {
        }
        /// <summary>
        /// This override only passes the flag through, and the try/finally keeps the base call last
        /// and certain to run even if cleanup is added to the try blocks.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions() ] protected override void Dispose( [MarshalAs(UnmanagedType.U1)] bool disposing )
        {
            if( disposing )
            {
                try
                {
                }
                finally
                {
                    base.Dispose( true );
                }
            }
            else
            {
                try
                {
                }
                finally
                {
                    base.Dispose( false );
                }
            }
            return;
        }
    }
}
