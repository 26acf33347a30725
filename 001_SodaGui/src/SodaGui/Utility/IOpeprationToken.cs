/*
 * Contract exposing a CancellationToken, an async task proxy setter, and separate cancel and
 * interrupt checks.
 */
using SodaCoreWrapper;
using System.Threading;

namespace SodaGui.Utility
{
    public interface IOperationToken
    {
        CancellationToken GetCancelToken();
        void SetAsyncTaskProxy(IAsyncTaskProxy proxy);
        bool IsCancelRequested();
        bool IsInterruptRequested();
        void ThrowIfCancelRequested();
    }
}
