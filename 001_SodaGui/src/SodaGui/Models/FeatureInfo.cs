/*
 * Converts license feature data from the core wrapper into a license status for the GUI: expiry
 * dates, remaining days, an enabled flag and a license level. The main constructor reads the
 * wrapper once and derives every value at construction. The parameterless constructor builds a
 * status at Full2License level that does not expire. HasLicensedPermission tests the level's bits
 * against a requested permission and, if that fails, falls back to an optional TrialFeatureInfo.
 */
using SodaCoreWrapper;
using System;

namespace SodaGui.Models
{
    public class FeatureInfo
    {
        private static DateTime UTC_UNIX_EPOC = DateTime.Parse("1970-01-01T00:00:00Z");

        private const int PermFlagsTrainingOnly = 7;
        private const int PermFlagsFullWithPredict = 25;
        private const int PermFlagsAll = 31;
        private const int PermFlagsPredictOnly = 5;

        /// <summary>
        /// With a null wrapper every property stays at its default, so IsEnabled is false and
        /// permission checks depend on TrialFeatureInfo alone.
        /// </summary>
        public FeatureInfo(FeatureInfoWrapper featureInfoWrap, int retCode)
        {
            if (featureInfoWrap != null)
            {
                LoginResultCode = retCode;
                LicenseEid = featureInfoWrap.GetEid().ToString();
                Priority = featureInfoWrap.GetPriority();
                LicType = (LicenseType)Enum.ToObject(typeof(LicenseType), featureInfoWrap.GetLicenseType());
                DateTime utc_now = System.DateTime.UtcNow;
                double sub_seconds = (utc_now - UTC_UNIX_EPOC).TotalSeconds;

                long estimatedExpireTime = featureInfoWrap.GetEstimatedExpireTime();
                long licenceDeathTime = featureInfoWrap.GetDeathTime();
                LicenseDeathDate = null;
                // A negative death time means no date is set, and LicenseDeathDate stays null.
                // Otherwise it keeps the UTC clock value without converting it to local time.
                if ( licenceDeathTime >= 0 )
                {
                    LicenseDeathDate = DateTimeOffset.FromUnixTimeSeconds(licenceDeathTime).DateTime;
                }
                DateTime expireTimeOnLicense = DateTimeOffset.FromUnixTimeSeconds(estimatedExpireTime).DateTime;
                // FromUnixTimeSeconds(...).DateTime has unspecified kind, which ToLocalTime treats
                // as UTC, so the expiry is shifted into local time here.
                DateTime localExpireTimeOnLicense = expireTimeOnLicense.ToLocalTime();
                DateTime localNow = utc_now.ToLocalTime();

                // 日ベースで比較。余り時間で比較するといまいち...
                var currentDate = new DateTime(localNow.Year, localNow.Month, localNow.Day);
                // Both dates are cut to local midnight, so LeftDateCount counts whole calendar
                // days. An expiry later today gives 0, one tomorrow gives 1, and one yesterday
                // gives -1.
                var licenseExpireDate = new DateTime(localExpireTimeOnLicense.Year, localExpireTimeOnLicense.Month, localExpireTimeOnLicense.Day);
                // LicenseEndDate is one second before the expiry day's local midnight. A license
                // expiring at any time on day D therefore ends at 23:59:59 on day D-1.
                this.LicenseEndDate = licenseExpireDate.AddSeconds(-1);
                this.LicenseKey = string.Empty;
                long leftDays = (long)(licenseExpireDate - currentDate).TotalDays;
                // IsEnabled, set next, compares UTC now against LicenseEndDate, which is a local
                // clock value. DateTime comparison ignores Kind, so the cutoff is offset by the
                // local UTC offset.
                LeftDateCount = leftDays;

                // NOTE 期限切れのチェックはFeatureInfo取得時に実施
                IsEnabled = utc_now <= LicenseEndDate;

                var permFalgs = featureInfoWrap.GetPermFlags();
                // Only these four flag values map to a level. Any other value gives NoLicense.
                switch ((int)permFalgs)
                {
                    // Trainingのみライセンス
                    case PermFlagsTrainingOnly:
                        LicLevel = LicenseLevelType.Full1License;
                        break;

                    // フルライセンス + 少量のPredict用
                    case PermFlagsFullWithPredict:
                    case PermFlagsAll:
                        LicLevel = LicenseLevelType.Full2License;
                        break;

                    // Predictのみライセンス
                    case PermFlagsPredictOnly:
                        LicLevel = LicenseLevelType.PredictLicense;
                        break;

                    default:
                        LicLevel = LicenseLevelType.NoLicense;
                        break;
                }

                this.TrialFeatureInfo = null;
            }
        }

        /// <summary>
        /// 埋め込みバージョンのトライアルライセンス制限作る
        /// </summary>
        public FeatureInfo()
        {
            // LicenseEndDate is DateTime.MaxValue, so LeftDateCount is the very large number of
            // days up to it and IsEnabled never turns false here.
            this.LicType = default(LicenseType);
            this.LicenseEndDate = DateTime.MaxValue;
            this.LeftDateCount = (long)(LicenseEndDate - DateTime.Now).TotalDays;
            this.IsEnabled = true;
            this.LicLevel = LicenseLevelType.Full2License;
            this.TrialFeatureInfo = null;
        }

        public FeatureInfoWrapper FeatureInfoWrapper { get; private set; }

        public String FeatureName { get; private set; }

        public String LicenseEid { get; private set; }

        public String LicenseKey { get; private set; }

        public LicenseType LicType { get; private set; }

        public Int64 LeftDateCount { get; private set; }

        public DateTime LicenseEndDate { get; private set; }

        public Int32 LoginResultCode { get; private set; }

        public Boolean IsEnabled { get; private set; }

        public Int32 Priority { get; private set; }

        public DateTime? LicenseDeathDate { get; private set; }

        public LicenseLevelType LicLevel { get; private set; }

        /// <summary>
        /// トライアルライセンスを使用する場合はtrue
        /// </summary>
        public bool IsUsingPartialTrialLicense
        {
            get
            {
                // True exactly when a trial fallback is attached.
                if (this.TrialFeatureInfo == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 部分的にトライアル版を使っていて、正規版のライセンスは一部失っている時にトライアルライセンスはここにくる
        /// </summary>
        public FeatureInfo TrialFeatureInfo { get; set; }

        public uint LicensedFlags
        {
            // The level's underlying numeric value is used directly as the permission bit set.
            get { return (uint)LicLevel; }
        }
        public bool HasLicensedPermission(uint permission_flag)
        {
            bool result = false;
            // The test passes only when every bit in permission_flag is also set in LicensedFlags,
            // so a flag of 0 passes whenever IsEnabled is true. A disabled license skips its own
            // bits entirely.
            if (IsEnabled)
            {
                // フルライセンスのものを優先する
                result = ((LicensedFlags & permission_flag) == permission_flag);
            }

            // フルライセンスの权限がない場合はトライアルライセンスの权限を使う
            if (!result && TrialFeatureInfo != null)
            {
                // The trial object applies the same rules, including its own IsEnabled and its own
                // fallback if it has one.
                result = TrialFeatureInfo.HasLicensedPermission(permission_flag);
            }
            return result;
        }
    }
}
