/*
 * Passes a native SodaUnknown_i pointer to the NotificationListenerWrapper base, and its Dispose
 * override adds no work of its own, so release behaviour comes entirely from base.Dispose.
 */
using System.Windows.Controls;
using sodacore;

namespace SodaCoreWrapper
{
  public unsafe class AsyncNotificationSinkWrapper : NotificationListenerWrapper
  {
    internal unsafe AsyncNotificationSinkWrapper(SodaUnknown_i* pIF) : base(pIF)
    {
    }

    protected override void Dispose(bool _dispose)
    {
      if(_dispose)
      {
        try
        {
        }
        finally
        {
          base.Dispose(_dispose);
        }
      }
      else
      {
        try
        {
        }
        finally
        {
          base.Dispose(_dispose);
        }
      }
    }
  }
}
