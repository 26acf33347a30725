/*
 * Exposes native plugin controls (a control list, a combo box and a text block) as managed
 * ProcessControlWrapper subclasses. Each constructor passes the native pointer to the base, then
 * calls init and disposes itself if init throws. The combo box keeps a cached list of its entry
 * strings, which is filled on first read and refreshed by NativeChanged. It maps between those
 * strings and the native selected index, and raises property-change notifications after a native
 * change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using sodacore;

namespace SodaCoreWrapper
{
  public class ProcessControlListWrapper : ProcessControlWrapper
  {
    internal unsafe ProcessControlListWrapper(PluginControlList_i* pIF) : base(pIF)
    {
      var instanceCreated = false;
      // If init throws, instanceCreated stays false, so the finally disposes the partly built
      // wrapper and the exception still reaches the caller.
      try
      {
        init();
        instanceCreated = true;
      }
      finally
      {
        if(!instanceCreated)
        {
          Dispose(true);
        }
      }
    }

    /// <summary>
    /// Builds a new list from GetItemCount and GetItem on every read, so the result reflects the
    /// native list at call time and nothing is cached.
    /// </summary>
    public List<ProcessControlWrapper> Items
    {
      get
      {
        int cnt, idx;
        var rc = new List<ProcessControlWrapper>();
        cnt = GetItemCount();
        for(idx = 0; idx < cnt; idx++)
        {
          var it = GetItem(idx);
          rc.Add(it);
        }
        return rc;
      }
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


  public class ProcessComboBoxWrapper : ProcessControlWrapper
  {
    /// <summary>
    /// Cache of entry strings, which is null until Items or SelectedItem is first read and is
    /// replaced whenever NativeChanged runs.
    /// </summary>
    List<string> items_;

    internal unsafe ProcessComboBoxWrapper(PluginComboBox_i* pIF) : base(pIF)
    {
      var instanceCreated = false;
      try
      {
        init();
        instanceCreated = true;
      }
      finally
      {
        if(!instanceCreated)
        {
          Dispose(true);
        }
      }
    }

    /// <summary>
    /// Reloads the cache before raising events so that listeners read current entries; the event
    /// with a null name signals that every property may have changed.
    /// </summary>
    public override unsafe void NativeChanged(void* userData)
    {
      items_ = GetItmes().ToStringList();
      raise_PropertyChanged(this, new PropertyChangedEventArgs("SelectedItem"));
      raise_PropertyChanged(this, new PropertyChangedEventArgs(null));
    }

    public string Title
    {
      get
      {
        return GetTitle().GetStr();
      }
    }

    public List<string> Items
    {
      get
      {
        if(items_ == null)
        {
          items_ = GetItmes().ToStringList();
        }
        return items_;
      }
    }

    public string SelectedItem
    {
      get
      {
        if(items_ == null)
        {
          items_ = GetItmes().ToStringList();
        }
        var idx = GetSelectedIndex();
        // A native index outside the cached list, such as -1, or 5 when there are 3 entries,
        // returns null.
        if(idx >= 0 && idx < items_.Count)
        {
          return items_[idx];
        }
        return null;
      }
      set
      {
        if(items_ == null)
        {
          items_ = GetItmes().ToStringList();
        }
        int i;
        // Linear search using string equality; if value is absent, the loop ends with i equal to
        // Count and no index is set.
        for(i = 0; i < items_.Count; i++)
        {
          if(items_[i] == value)
          {
            break;
          }
        }
        if(i < items_.Count)
        {
          if(i >= 0)
          {
            SetSelectedIndex(i);
          }
        }
      }
    }

    public string Unit
    {
      get
      {
        return GetUnit().GetStr();
      }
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

  public partial class ProcessTextBlockWrapper : ProcessControlWrapper
  {
    internal unsafe ProcessTextBlockWrapper(PluginTextBlock_i* pIF) : base(pIF)
    {
      var instanceCreated = false;
      try
      {
        init();
        instanceCreated = true;
      }
      finally
      {
        if(!instanceCreated)
        {
          Dispose(true);
        }
      }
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
