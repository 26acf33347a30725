/*
 * Wraps a native column-select wizard page, casting its pointer to WzpProcessorStep_i for the
 * processor-step base. It also converts native integer page type codes into
 * WzdColumnSelectPageTypeIDs values.
 */
using System.Windows.Controls;
using sodacore;


namespace SodaCoreWrapper
{
  public partial class WzpColumnSelectWrapper : WzpProcessorStepWrapper
  {
    internal unsafe WzpColumnSelectWrapper(WzpColumnSelect_i* pIF) : base((WzpProcessorStep_i*)pIF)
    {
    }

    internal void init()
    {
    }

    internal void term(bool fromDestruct)
    {
    }

    /// <summary>
    /// Maps only the codes 10, 11, 2 and 1: for example, 11 gives MultiSteps and 2 gives Timeline,
    /// while any other int, such as 0 or 3, leaves rc at Undefined.
    /// </summary>
    internal WzdColumnSelectPageTypeIDs cvtColumnSelectTypeId(int dptid)
    {
      var rc = WzdColumnSelectPageTypeIDs.Undefined;
      switch(dptid)
      {
      case 10:
        rc = WzdColumnSelectPageTypeIDs.Normal;
        break;
      case 11:
        rc = WzdColumnSelectPageTypeIDs.MultiSteps;
        break;
      case 2:
        rc = WzdColumnSelectPageTypeIDs.Timeline;
        break;
      case 1:
        rc = WzdColumnSelectPageTypeIDs.Target;
        break;
      }
      return rc;
    }

    /// <summary>
    /// The finally block runs base.Dispose even if term throws.
    /// </summary>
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
  }  // end of class WzpColumnSelectWrapper
}
