/*
 * Wraps a native asynchronous engine task and implements IAsyncTaskProxy over it, passing cancel,
 * interrupt and wait requests to the native object. Join blocks until the task ends and turns a
 * negative return code into a SodaCoreException that carries the task's error info. Result, and
 * the result getters in the derived wrappers, call Join first, so they block, and throw on
 * failure, before they read anything.
 */
using System.Runtime.InteropServices;

namespace SodaCoreWrapper
{
    /// <summary>エンジンの非同期処理です。</summary>
    public class AsyncApiTaskWrapper : SodaIFWrapper, IAsyncTaskProxy
    {
        internal unsafe AsyncApiTaskWrapper(sodacore.AsyncApiTask_i* pIF)
            : base(pIF)
        {
        }

        private protected unsafe AsyncApiTaskWrapper(void* pIF)
            : base(pIF)
        {
        }

        public unsafe void Cancel()
        {
            IF<sodacore.AsyncApiTask_i>()->Cancel();
        }

        public unsafe void Interrupt()
        {
            IF<sodacore.AsyncApiTask_i>()->Interrupt();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsCancelRequested()
        {
            return IF<sodacore.AsyncApiTask_i>()->IsCancelRequested();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsInterruptRequested()
        {
            return IF<sodacore.AsyncApiTask_i>()->IsInterruptRequested();
        }

        public unsafe IAsyncTaskProxy.WaitResult WaitFor(uint millisec)
        {
            // A true native result maps to WaitComplete and false maps to WaitTimeOut.
            return IF<sodacore.AsyncApiTask_i>()->WaitFor(millisec)
                ? IAsyncTaskProxy.WaitResult.WaitComplete
                : IAsyncTaskProxy.WaitResult.WaitTimeOut;
        }

        /// <summary>終わるまで待ちます。失敗したときは SodaCoreException を投げます。</summary>
        public unsafe void Join()
        {
            var p = IF<sodacore.AsyncApiTask_i>();
            int rc = p->Join();
            // Zero and positive codes count as success; only a negative code throws, with its
            // message taken from the native error info.
            if (rc < 0)
            {
                var ei = new ErrorInfoWrapper(p->GetErrorInfo());
                throw new SodaCoreException(rc, ei.GetMessage(), ei);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool HasErrorInfo()
        {
            return IF<sodacore.AsyncApiTask_i>()->HasErrorInfo();
        }

        /// <summary>失敗したときのエラー情報。なければ null。</summary>
        public unsafe ErrorInfoWrapper GetErrorInfo()
        {
            var p = IF<sodacore.AsyncApiTask_i>()->GetErrorInfo();
            // A null native pointer becomes null rather than an empty wrapper.
            return p == null ? null : new ErrorInfoWrapper(p);
        }

        /// <summary>結果のエンジンオブジェクト。終わるまで待ち、失敗なら例外。</summary>
        internal unsafe object Result()
        {
            // Join runs first so that a failed task throws instead of returning its result object.
            Join();
            return IF<sodacore.AsyncApiTask_i>()->GetResult();
        }
    }
}
