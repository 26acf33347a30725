/*
 * Wraps a native file-select wizard page through the WizardStepPageWrapper base and converts
 * native integer data pattern codes into DataPatternIDs values.
 */
using System;
using System.Windows.Controls;
using sodacore;


namespace SodaCoreWrapper
{
  public partial class WzpFileSelectWrapper : WizardStepPageWrapper
  {
    internal unsafe WzpFileSelectWrapper(WzpFileSelect_i* pIF) : base(pIF)
    {
    }

    internal void init()
    {
    }

    internal void term(bool fromDestruct)
    {
    }

    /// <summary>
    /// Codes 1 to 5 map in order to Single, Double, Transpose, MatrixSeriesTime and
    /// MatrixTimeSeries, so 3 gives Transpose; any other value, such as 0 or 6, returns Undefined.
    /// </summary>
    internal DataPatternIDs cvtGetDataPatternId(int dptid)
    {
      var rc = DataPatternIDs.Undefined;
      switch(dptid)
      {
      case 1:
        rc = DataPatternIDs.Single;
        break;
      case 2:
        rc = DataPatternIDs.Double;
        break;
      case 3:
        rc = DataPatternIDs.Transpose;
        break;
      case 4:
        rc = DataPatternIDs.MatrixSeriesTime;
        break;
      case 5:
        rc = DataPatternIDs.MatrixTimeSeries;
        break;
      }
      return rc;
    }

    /// <summary>
    /// Explicit disposal calls term twice, with true and then false, and finalization calls it
    /// once; the finally always reaches base.Dispose.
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
  }  // end of class WzpFileSelectWrapper
}
