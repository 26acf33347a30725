/*
 * Entry point to licensing from the library object: it hands out the license manager and answers
 * expiry questions for a set of permission flags.
 */
namespace SodaCoreWrapper
{
    /// <summary>エンジンライブラリの情報 (ライセンス管理の入口) です。SodaClassFactoryWrapper.CreateObject で作ります。</summary>
    public class LibraryInfoWrapper : SodaIFWrapper
    {
        internal unsafe LibraryInfoWrapper(sodacore.LibraryInfo_i* pIF)
            : base(pIF)
        {
        }

        public unsafe LicenseManagerWrapper GetLicenseManager()
        {
            return new LicenseManagerWrapper(IF<sodacore.LibraryInfo_i>()->GetLicenseManager());
        }

        /// <summary>権限 (LicPermFlag) のライセンスの有効期限 (UNIX 時間)。期限がなければ false。</summary>
        public unsafe bool GetExpirationDate(uint permFlags, out long expirationDate)
        {
            long t;
            // The native call writes through a pointer, so a local is used and then copied to the
            // out parameter; expirationDate is set even when the result is false, so read it only
            // when true.
            bool rc = IF<sodacore.LibraryInfo_i>()->GetExpirationDate(permFlags, &t);
            expirationDate = t;
            return rc;
        }

        /// <summary>権限 (LicPermFlag) のライセンスが期限切れ (または有効なライセンスがない) か。</summary>
        public unsafe bool IsExpired(uint permFlags)
        {
            return IF<sodacore.LibraryInfo_i>()->IsExpired(permFlags);
        }
    }
}
