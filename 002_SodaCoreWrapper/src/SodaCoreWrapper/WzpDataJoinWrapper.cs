/*
 * Wraps a native data-join wizard page by passing its pointer directly to the
 * WizardStepPageWrapper base; init and term are empty, so disposal work comes from base.Dispose.
 */
using System.Windows.Controls;
using sodacore;


namespace SodaCoreWrapper
{
  public partial class WzpDataJoinWrapper : WizardStepPageWrapper
  {
    internal unsafe WzpDataJoinWrapper(WzpDataJoin_i* pIF) : base(pIF)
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
  }   // end of class WzpDataJoinWrapper
}
