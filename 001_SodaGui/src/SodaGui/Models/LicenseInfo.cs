/*
 * Copies license identity data from the core wrapper into plain properties: EID, type, key and
 * feature name. The constructor sets empty defaults and a null LicType, and Initialize then
 * overwrites them from the wrapper.
 */
using SodaCoreWrapper;
using System;

namespace SodaGui.Models
{
    public class LicenseInfo
    {
        private static DateTime UTC_UNIX_EPOC = DateTime.Parse("1970-01-01T00:00:00Z");

        public LicenseInfo(LicenseInfoWrapper licenseInfoWrap)
        {
            this.FeatureName = string.Empty;
            this.LicenseEid = string.Empty;
            this.LicenseKey = string.Empty;
            this.LicType = null;
            Initialize(licenseInfoWrap);
        }

        public String FeatureName { get; private set; }

        public String LicenseEid { get; private set; }

        public String LicenseKey { get; private set; }

        /// <summary>
        /// Null means the type was never read, as with a null wrapper or a failure before the type
        /// was obtained.
        /// </summary>
        public LicenseType? LicType { get; private set; }

        /// <summary>
        /// A null wrapper leaves every value unchanged. Values are read in the order EID, type,
        /// key, feature name. If one read throws, the error is logged; earlier values keep their
        /// new contents and later ones keep their previous contents.
        /// </summary>
        public void Initialize(LicenseInfoWrapper licenseInfoWrap)
        {
            if (licenseInfoWrap != null)
            {
                try
                {
                    this.LicenseEid = licenseInfoWrap.GetEid().ToString();
                    this.LicType = (LicenseType)Enum.ToObject(typeof(LicenseType), licenseInfoWrap.GetLicenseType());
                    this.LicenseKey = licenseInfoWrap.GetLicenseKey().ToString();
                    this.FeatureName = licenseInfoWrap.GetFeatureName().ToString();
                }
                catch (Exception ex)
                {
                    string msg = ex.Message ?? string.Empty;
                    Logger.Error(string.Format("[Error] Initialize ErrorMessage = '{0}'", msg));
                }
            }
        }
    }
}
