/*
 * Wraps a native input-value wizard page, casting its pointer to WzpProcessorStep_i for the
 * processor-step base; init and term are empty hooks, so disposal work comes from base.Dispose.
 */
using System.Windows.Controls;
using sodacore;


namespace SodaCoreWrapper
{
  public partial class WzpInputValueWrapper : WzpProcessorStepWrapper
  {
    internal unsafe WzpInputValueWrapper(WzpInputValue_i* pIF) : base((WzpProcessorStep_i*)pIF)
    {
    }

    internal void init()
    {
    }

    internal void term(bool fromDestruct)
    {
    }

    /// <summary>
    /// Disposing calls term(true) and then term(false), while finalization calls only term(false).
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
  }  // end of class WzpInputValueWrapper
}
