/*
 * Wraps a native login session; GetLoginFeature wraps the feature the session logged into in a new
 * FeatureInfoWrapper on each call.
 */
namespace SodaCoreWrapper
{
    /// <summary>ライセンス機能へのログインです。</summary>
    public class LoginSessionWrapper : SodaIFWrapper
    {
        internal unsafe LoginSessionWrapper(sodacore.LoginSession_i* pIF)
            : base(pIF)
        {
        }

        public unsafe FeatureInfoWrapper GetLoginFeature()
        {
            return new FeatureInfoWrapper(IF<sodacore.LoginSession_i>()->GetLoginFeature());
        }
    }
}
