/*
 * Provides a context that collects objects created during marshaling and disposes them together.
 * Entries are added to a shared linked list, and disposing the context walks the list in insertion
 * order. A static flag on the node base class is shared by every subclass.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal class context_node_base
    {
        /// <summary>
        /// Static, so a single value is shared by every context_node_base subclass.
        /// </summary>
        public static bool _Needs_Context = true;
    }

    internal class marshal_context : IDisposable
    {
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        private void CleanUp()
        {
            // Entries that do not implement IDisposable are skipped, and the rest are disposed
            // from first added to last.
            LinkedList<object>.Enumerator it = _clean_up_list.GetEnumerator();
            if (it.MoveNext())
            {
                do
                {
                    IDisposable _dptr = it.Current as IDisposable;
                    if (_dptr != null)
                    {
                        _dptr.Dispose();
                    }
                } while (it.MoveNext());
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing false nothing is touched, because listed entries may already have
            // been finalized.
            if (disposing)
            {
                CleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public class PlaceholderEntry
        {
        }
    }
}
