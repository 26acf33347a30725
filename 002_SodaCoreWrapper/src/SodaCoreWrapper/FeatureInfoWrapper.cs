/*
 * Exposes a native license feature's fields read-only; every getter goes through the Feature
 * property, which retypes the held pointer as FeatureInfo_i on each access.
 */
namespace SodaCoreWrapper
{
    /// <summary>ライセンスの機能 (種別, 権限, 期限) です。</summary>
    public class FeatureInfoWrapper : SodaIFWrapper
    {
        internal unsafe FeatureInfoWrapper(sodacore.FeatureInfo_i* pIF)
            : base(pIF)
        {
        }

        private unsafe sodacore.FeatureInfo_i* Feature => IF<sodacore.FeatureInfo_i>();

        public unsafe CoreStringWrapper GetEid()
        {
            // The native string is wrapped anew with CoreStringWrapper.FromString on each call.
            return CoreStringWrapper.FromString(Feature->GetEid());
        }

        public unsafe int GetPriority()
        {
            return Feature->GetPriority();
        }

        /// <summary>ライセンス種別 (LicenseType の値)。</summary>
        public unsafe int GetLicenseType()
        {
            return Feature->GetLicenseType();
        }

        /// <summary>権限 (LicPermFlag の和)。</summary>
        public unsafe uint GetPermFlags()
        {
            // Returned as one combined value; test individual LicPermFlag bits against it.
            return Feature->GetPermFlags();
        }

        /// <summary>有効期限 (UNIX 時間)。</summary>
        public unsafe long GetEstimatedExpireTime()
        {
            return Feature->GetEstimatedExpireTime();
        }

        /// <summary>使えなくなる時刻 (UNIX 時間)。なければ負。</summary>
        public unsafe long GetDeathTime()
        {
            return Feature->GetDeathTime();
        }
    }
}
