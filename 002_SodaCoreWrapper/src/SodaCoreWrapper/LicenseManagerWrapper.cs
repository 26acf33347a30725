/*
 * Drives license management through the native manager. Calls that can fail return a status that
 * SodaError.Check turns into an exception. Calls that produce an object fill a local pointer
 * through its address, and that pointer is wrapped only after the check passes. Path, key and EID
 * arguments are dereferenced with GetStr, so they must not be null, except the path of
 * GetLicenseList.
 */
namespace SodaCoreWrapper
{
    /// <summary>ライセンス管理 (ログイン, ライセンスキーのインストールと削除, ロックコード) です。</summary>
    public class LicenseManagerWrapper : SodaIFWrapper
    {
        internal unsafe LicenseManagerWrapper(sodacore.LicenseManager_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Retypes the held pointer as LicenseManager_i on each access.
        /// </summary>
        private unsafe sodacore.LicenseManager_i* Manager => IF<sodacore.LicenseManager_i>();

        public unsafe void SetCurrentAppType(uint appType)
        {
            Manager->SetCurrentAppType(appType);
        }

        public unsafe LicOnlineProcWrapper GetOnlineProcedure()
        {
            // No status check: the returned pointer is wrapped as is, as in GetLockCodeInfo.
            return new LicOnlineProcWrapper(Manager->GetOnlineProcedure());
        }

        /// <summary>このマシンのロックコード。</summary>
        public unsafe LockCodeInfoWrapper GetLockCodeInfo(uint disableFlags)
        {
            return new LockCodeInfoWrapper(Manager->GetLockCodeInfo(disableFlags));
        }

        public unsafe void SaveLockCodeToFile(uint disableFlags, PathStringWrapper path)
        {
            SodaError.Check(Manager->SaveLockCodeToFile(disableFlags, path.GetStr()));
        }

        /// <summary>ライセンスキーをインストールします (オフライン認証)。失敗は SodaCoreException。</summary>
        public unsafe void InstallLicenseKey(CoreStringWrapper licenseKey, uint appType)
        {
            SodaError.Check(Manager->InstallLicenseKey(licenseKey.GetStr(), appType));
        }

        /// <summary>ライセンスファイルをインストールします (オフライン認証)。失敗は SodaCoreException。</summary>
        public unsafe void InstallLicenseKeyInFile(PathStringWrapper path, uint appType)
        {
            SodaError.Check(Manager->InstallLicenseKeyInFile(path.GetStr(), appType));
        }

        public unsafe void UninstallLicenseKeyByEID(CoreStringWrapper eid)
        {
            SodaError.Check(Manager->UninstallLicenseKeyByEID(eid.GetStr()));
        }

        public unsafe void ApplyRevocationTicket(PathStringWrapper ticketPath, PathStringWrapper savePath)
        {
            SodaError.Check(Manager->ApplyRevocationTicket(ticketPath.GetStr(), savePath.GetStr()));
        }

        /// <summary>インストール済み (path が空) またはライセンスファイルの中のライセンス。</summary>
        public unsafe LicenseInfoListWrapper GetLicenseList(PathStringWrapper path)
        {
            sodacore.LicenseInfoList_i* p;
            // A null path passes a null string to the native call; the list pointer is wrapped
            // only if Check does not throw.
            SodaError.Check(Manager->GetLicenseList(path?.GetStr(), &p));
            return new LicenseInfoListWrapper(p);
        }

        public unsafe FeatureInfoWrapper GetPrimaryFeatureInfo(uint licTypeFlags, uint permFlags)
        {
            sodacore.FeatureInfo_i* p;
            SodaError.Check(Manager->GetPrimaryFeatureInfo(licTypeFlags, permFlags, &p));
            return new FeatureInfoWrapper(p);
        }

        /// <summary>ライセンス種別 (LicTypeSelectFlag) と権限 (LicPermFlag) を満たす機能にログインします。失敗は SodaCoreException。</summary>
        public unsafe LoginSessionWrapper LoginPrimaryFeature(uint licTypeFlags, uint permFlags)
        {
            // Delegates with app-category flags of 0.
            return LoginPrimaryFeatureForAppCategory(0u, licTypeFlags, permFlags);
        }

        public unsafe LoginSessionWrapper LoginPrimaryFeatureForAppCategory(uint appCategoryFlags, uint licTypeFlags, uint permFlags)
        {
            sodacore.LoginSession_i* p;
            // Check runs before wrapping, so a failed login throws and no session wrapper is
            // built.
            SodaError.Check(Manager->LoginPrimaryFeature(appCategoryFlags, licTypeFlags, permFlags, &p));
            return new LoginSessionWrapper(p);
        }
    }
}
