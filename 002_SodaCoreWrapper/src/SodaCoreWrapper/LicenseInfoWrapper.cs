/*
 * Wraps installed licenses. LicenseInfoWrapper reads one license through the same FeatureInfo_i
 * interface as FeatureInfoWrapper but exposes its key and feature name. LicenseInfoListWrapper
 * turns a native list into a managed list of them, and LockCodeInfoWrapper reads the machine's
 * lock code.
 */
using System.Collections.Generic;

namespace SodaCoreWrapper
{
    /// <summary>インストールされたライセンス 1 つです。</summary>
    public class LicenseInfoWrapper : SodaIFWrapper
    {
        internal unsafe LicenseInfoWrapper(sodacore.FeatureInfo_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Retypes the held pointer on each access; all getters below go through it.
        /// </summary>
        private unsafe sodacore.FeatureInfo_i* Feature => IF<sodacore.FeatureInfo_i>();

        public unsafe CoreStringWrapper GetEid()
        {
            return CoreStringWrapper.FromString(Feature->GetEid());
        }

        /// <summary>ライセンス種別 (LicenseType の値)。</summary>
        public unsafe int GetLicenseType()
        {
            return Feature->GetLicenseType();
        }

        public unsafe CoreStringWrapper GetLicenseKey()
        {
            return CoreStringWrapper.FromString(Feature->GetLicenseKey());
        }

        public unsafe CoreStringWrapper GetFeatureName()
        {
            return CoreStringWrapper.FromString(Feature->GetFeatureName());
        }
    }

    /// <summary>ライセンスのリストです。</summary>
    public class LicenseInfoListWrapper : SodaIFWrapper
    {
        internal unsafe LicenseInfoListWrapper(sodacore.LicenseInfoList_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Reads the count once and wraps each GetAt(i) pointer in a new LicenseInfoWrapper, in
        /// native order; a count of 0 gives an empty list.
        /// </summary>
        public unsafe List<LicenseInfoWrapper> ToList()
        {
            var p = IF<sodacore.LicenseInfoList_i>();
            var rc = new List<LicenseInfoWrapper>();
            int cnt = p->GetSize();
            for (int i = 0; i < cnt; i++)
            {
                rc.Add(new LicenseInfoWrapper(p->GetAt(i)));
            }
            return rc;
        }
    }

    /// <summary>このマシンのロックコードです。</summary>
    public class LockCodeInfoWrapper : SodaIFWrapper
    {
        internal unsafe LockCodeInfoWrapper(sodacore.LockCodeInfo_i* pIF)
            : base(pIF)
        {
        }

        public unsafe CoreStringWrapper GetLockCode()
        {
            // The native string is wrapped anew on each call.
            return CoreStringWrapper.FromString(IF<sodacore.LockCodeInfo_i>()->GetLockCode());
        }
    }
}
