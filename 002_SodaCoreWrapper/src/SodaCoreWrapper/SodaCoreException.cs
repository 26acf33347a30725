/*
 * SodaCoreException is an ExternalException that carries a native return code and, optionally, an
 * ErrorInfoWrapper. The code ret becomes ErrorCode through the base constructor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace SodaCoreWrapper
{
    public class SodaCoreException : ExternalException
    {
        public SodaCoreException(int ret, string msg, ErrorInfoWrapper info)
            : base(msg, ret)
        {
            this.errinfo = info;
        }

        public SodaCoreException(int ret, string msg)
            : base(msg, ret)
        {
            this.errinfo = null;
        }

        /// <summary>
        /// The message is empty and errinfo keeps its default of null.
        /// </summary>
        public SodaCoreException(int ret)
            : base(string.Empty, ret)
        {
        }

        /// <summary>
        /// Returns null unless the three-argument constructor was given a non-null info.
        /// </summary>
        public ErrorInfoWrapper GetErrorInfo()
        {
            return this.errinfo;
        }

        protected ErrorInfoWrapper errinfo;
    }

}
