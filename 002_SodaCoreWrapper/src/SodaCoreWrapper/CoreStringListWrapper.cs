/*
 * Wraps a native CoreStringList_i pointer as a string-list object built on
 * CoreStringImmutableListWrapper. The pointer goes straight to the base constructor, and the
 * Prepare, Release, init and term hooks have empty bodies. Disposal forwards to the base class, so
 * all resource handling lives there.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Security.Principal;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;

namespace SodaCoreWrapper
{
    public partial class CoreStringListWrapper : CoreStringImmutableListWrapper
    {
        internal unsafe CoreStringListWrapper([In] sodacore.CoreStringList_i* pIF)
            : base(pIF)
        {
        }

        private void Prepare()
        {
        }

        private void Release()
        {
        }

        internal void init()
        {
        }

        internal void term([In][MarshalAs(UnmanagedType.U1)] bool fromDestruct)
        {
        }

        /// <summary>
        /// Both branches pass the same disposing value to the base class; the calls sit in finally
        /// blocks so the base Dispose still runs if code in the try blocks throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([In][MarshalAs(UnmanagedType.U1)] bool disposing)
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
