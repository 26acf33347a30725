/*
 * Cancellation source that also forwards cancel to a registered SodaCore async task proxy. Cancel
 * and SetAsyncTaskProxy share a lock, so a cancel that comes before or after registration reaches
 * the proxy either way. The proxy's Cancel is invoked outside the lock. After Dispose, Cancel does
 * nothing.
 */
using System;
using System.Threading;
using SodaCoreWrapper;

namespace SodaGui.Utility
{
    /// <summary>
    /// 処理のキャンセルを要求するためのトークン
    /// <para>SodaCoreの非同期タスク(<see cref="IAsyncTaskProxy"/>)を登録しておくと、<see cref="Cancel"/> がそのタスクにも通知されます。</para>
    /// </summary>
    public class OperationTokenSource : IOperationToken, IDisposable
    {
        private readonly CancellationTokenSource cancelTokenSource = new CancellationTokenSource();
        private readonly object lockObj = new object();
        private IAsyncTaskProxy asyncTaskProxy;
        private bool isDisposed;

        /// <summary>
        /// キャンセルを要求します。実行中のタスクが登録されていれば、そのタスクにもキャンセルを通知します。
        /// </summary>
        public void Cancel()
        {
            IAsyncTaskProxy proxy;
            // The disposed check and the token cancel run under one lock, so this path never
            // cancels a disposed source.
            lock (lockObj)
            {
                if (isDisposed)
                {
                    return;
                }
                cancelTokenSource.Cancel();
                proxy = asyncTaskProxy;
            }
            // Called outside the lock, so a slow proxy does not hold it.
            proxy?.Cancel();
        }

        /// <summary>
        /// 実行中のSodaCoreのタスクを登録します(nullで登録解除)。キャンセル要求済みなら、すぐにキャンセルを通知します。
        /// </summary>
        public void SetAsyncTaskProxy(IAsyncTaskProxy proxy)
        {
            bool isCanceled;
            lock (lockObj)
            {
                asyncTaskProxy = proxy;
                // Read together with the assignment, so a Cancel racing with registration is not
                // lost: whichever runs second cancels the proxy.
                isCanceled = cancelTokenSource.IsCancellationRequested;
            }
            if (isCanceled)
            {
                proxy?.Cancel();
            }
        }

        public CancellationToken GetCancelToken()
        {
            return cancelTokenSource.Token;
        }

        public bool IsCancelRequested()
        {
            return cancelTokenSource.IsCancellationRequested;
        }

        /// <summary>
        /// 登録中のタスクに中断が要求されているか
        /// </summary>
        public bool IsInterruptRequested()
        {
            IAsyncTaskProxy proxy;
            lock (lockObj)
            {
                proxy = asyncTaskProxy;
            }
            // False when no task is registered.
            return proxy != null && proxy.IsInterruptRequested();
        }

        /// <summary>
        /// キャンセルが要求されていれば <see cref="OperationCanceledException"/> を投げます。
        /// </summary>
        public void ThrowIfCancelRequested()
        {
            // Checks only the token; the proxy's interrupt state is not consulted.
            if (cancelTokenSource.IsCancellationRequested)
            {
                throw new OperationCanceledException();
            }
        }

        public void Dispose()
        {
            lock (lockObj)
            {
                if (isDisposed)
                {
                    return;
                }
                isDisposed = true;
                asyncTaskProxy = null;
            }
            // Disposed outside the lock; the flag set above already makes Cancel return early.
            cancelTokenSource.Dispose();
        }
    }
}
