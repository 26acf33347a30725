/*
 * Wraps a native key-value notification and turns it into a managed Dictionary keyed by the string
 * form of each key. Dispose runs the empty term hook and then hands off to the base wrapper.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using sodacore;


namespace SodaCoreWrapper
{
  public partial class KeyValueNotificationWrapper : NotificationWrapper
  {
    internal unsafe KeyValueNotificationWrapper(KeyValueNotification_i* pIF) : base(pIF)
    {
    }

    internal void init()
    {
    }


    internal void term(bool fromDestruct)
    {
    }

    /// <summary>
    /// Walks GetKeyList by index, skips null keys and pairs each key with GetParamForKey;
    /// Dictionary.Add throws ArgumentException if two keys give the same ToString text.
    /// </summary>
    public Dictionary<string, MsgParamWrapper> ToDictionary()
    {
      int i;
      CoreStringWrapper key;
      var nn_rc = new Dictionary<string, MsgParamWrapper>();
      var kvLst = GetKeyList();
      int cnt = kvLst.GetSize();
      for(i = 0; i < cnt; i++)
      {
        key = kvLst.GetAt(i);
        if(key == null)
        {
          continue;
        }
        var val = GetParamForKey(key);
        nn_rc.Add(key.ToString(), val);
      }
      return nn_rc;
    }

    protected override void Dispose(bool _dispose)
    {
      if(_dispose)
      {
        try
        {
          term(true);
          term(false);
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
          term(false);
        }
        finally
        {
          base.Dispose(_dispose);
        }
      }
    }
  }
}
