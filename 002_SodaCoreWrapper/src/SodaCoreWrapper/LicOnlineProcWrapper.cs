/*
 * Starts online license operations. Each method forwards its arguments to the native procedure
 * object and returns the started native task wrapped in an AsyncApiTaskWrapper, with no status
 * check here.
 */
namespace SodaCoreWrapper
{
    /// <summary>ライセンスのオンライン手続き (認証, 解除, 更新) です。</summary>
    public class LicOnlineProcWrapper : SodaIFWrapper
    {
        internal unsafe LicOnlineProcWrapper(sodacore.LicOnlineProc_i* pIF)
            : base(pIF)
        {
        }

        public unsafe AsyncApiTaskWrapper InstallLicenseKeyAsync(CoreStringWrapper licenseKey, uint disableFlags, uint appType)
        {
            // licenseKey must not be null, as GetStr is called on it directly; the same holds for
            // eid in RevokeLicenseKeyAsync.
            return new AsyncApiTaskWrapper(IF<sodacore.LicOnlineProc_i>()->InstallLicenseKeyAsync(licenseKey.GetStr(), disableFlags, appType));
        }

        public unsafe AsyncApiTaskWrapper RevokeLicenseKeyAsync(CoreStringWrapper eid)
        {
            return new AsyncApiTaskWrapper(IF<sodacore.LicOnlineProc_i>()->RevokeLicenseKeyAsync(eid.GetStr()));
        }

        public unsafe AsyncApiTaskWrapper UpdateLicenseKeySetAsync(uint flags, uint appType)
        {
            return new AsyncApiTaskWrapper(IF<sodacore.LicOnlineProc_i>()->UpdateLicenseKeySetAsync(flags, appType));
        }
    }
}
