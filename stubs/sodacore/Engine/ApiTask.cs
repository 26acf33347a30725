// Stand-in for the native SodaCore engine: an asynchronous API task, run on a thread-pool task.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace sodacore.Engine
{
    /// <summary>非同期処理。Run の本体は Token でキャンセルを確かめる。</summary>
    public class ApiTask
    {
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private readonly Task task;

        public ApiTask(Func<ApiTask, object> body)
        {
            task = Task.Run(() =>
            {
                try
                {
                    Result = body(this);
                    if (IsCancelRequested)
                    {
                        throw new EngineException(ResultCodes.E_CANCELED, "The operation was canceled.");
                    }
                }
                catch (Exception e)
                {
                    var ee = e as EngineException ?? (e is OperationCanceledException
                        ? new EngineException(ResultCodes.E_CANCELED, "The operation was canceled.")
                        : null);
                    if (ee == null)
                    {
                        ErrorInfo.Fail(e);
                        Error = ErrorInfo.Last;
                    }
                    else
                    {
                        Error = ee.Info;
                    }
                }
            });
        }

        public object Result { get; private set; }

        public ErrorInfo Error { get; private set; }

        public CancellationToken Token => cancel.Token;

        public bool IsCancelRequested { get; private set; }

        public bool IsInterruptRequested { get; private set; }

        public void Cancel()
        {
            IsCancelRequested = true;
            cancel.Cancel();
        }

        public void Interrupt()
        {
            IsInterruptRequested = true;
        }

        /// <summary>待つ。終わったら true。</summary>
        public bool WaitFor(uint millisec)
        {
            return task.Wait(millisec == uint.MaxValue ? Timeout.Infinite : (int)Math.Min(millisec, int.MaxValue));
        }

        /// <summary>終わるまで待ち、SodaResult を返す。</summary>
        public int Join()
        {
            task.Wait();
            return Error == null ? ResultCodes.S_OK : Error.Code;
        }
    }
}
