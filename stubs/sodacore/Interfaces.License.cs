// Stand-in for the native SodaCore engine: licence interfaces (see Engine/License.cs: no licence, activation always refused).
using System;
using System.Collections.Generic;
using sodacore.Engine;

namespace sodacore
{
    public unsafe partial struct LibraryInfo_i
    {
        private IntPtr self;
        private LicenseStore O => (LicenseStore)Native.Target(self);
        public LicenseManager_i* GetLicenseManager() => Native.New<LicenseManager_i>(O);
        public bool GetExpirationDate(uint permFlags, long* unixTime) { long t; var rc = O.GetExpirationDate(permFlags, out t); *unixTime = t; return rc; }
        public bool IsExpired(uint permFlags) => O.IsExpired(permFlags);
    }

    public unsafe partial struct LicenseManager_i
    {
        private IntPtr self;
        private LicenseStore O => (LicenseStore)Native.Target(self);

        public void SetCurrentAppType(uint appType) => O.AppType = appType;
        public LicOnlineProc_i* GetOnlineProcedure() => Native.New<LicOnlineProc_i>(O);
        public LockCodeInfo_i* GetLockCodeInfo(uint disableFlags) => Native.New<LockCodeInfo_i>(new StringValue(O.GetLockCode(disableFlags)));

        public int SaveLockCodeToFile(uint disableFlags, string path)
        {
            try { O.SaveLockCode(disableFlags, path); return ResultCodes.S_OK; } catch (Exception e) { return ErrorInfo.Fail(e); }
        }

        public int InstallLicenseKey(string key, uint appType)
        {
            try { O.InstallKey(key, appType); return ResultCodes.S_OK; } catch (Exception e) { return ErrorInfo.Fail(e); }
        }

        public int InstallLicenseKeyInFile(string path, uint appType)
        {
            try { O.InstallKeyFile(path, appType); return ResultCodes.S_OK; } catch (Exception e) { return ErrorInfo.Fail(e); }
        }

        public int UninstallLicenseKeyByEID(string eid)
        {
            try { O.Uninstall(eid); return ResultCodes.S_OK; } catch (Exception e) { return ErrorInfo.Fail(e); }
        }

        public int ApplyRevocationTicket(string ticketPath, string savePath)
        {
            try { O.ApplyRevocationTicket(ticketPath, savePath); return ResultCodes.S_OK; } catch (Exception e) { return ErrorInfo.Fail(e); }
        }

        public int GetLicenseList(string path, LicenseInfoList_i** list)
        {
            try { *list = Native.New<LicenseInfoList_i>(O.GetLicenseList(path)); return ResultCodes.S_OK; } catch (Exception e) { return ErrorInfo.Fail(e); }
        }

        public int GetPrimaryFeatureInfo(uint typeFlags, uint permFlags, FeatureInfo_i** feature)
        {
            try { *feature = Native.New<FeatureInfo_i>(O.GetPrimaryFeature(typeFlags, permFlags)); return ResultCodes.S_OK; } catch (Exception e) { return ErrorInfo.Fail(e); }
        }

        public int LoginPrimaryFeature(uint appCategory, uint typeFlags, uint permFlags, LoginSession_i** session)
        {
            try { *session = Native.New<LoginSession_i>(O.Login(appCategory, typeFlags, permFlags)); return ResultCodes.S_OK; } catch (Exception e) { return ErrorInfo.Fail(e); }
        }
    }

    public unsafe partial struct LicOnlineProc_i
    {
        private IntPtr self;
        private LicenseStore O => (LicenseStore)Native.Target(self);
        public AsyncApiTask_i* InstallLicenseKeyAsync(string key, uint disableFlags, uint appType) => Native.New<AsyncApiTask_i>(O.InstallKeyOnline(key, disableFlags, appType));
        public AsyncApiTask_i* RevokeLicenseKeyAsync(string eid) => Native.New<AsyncApiTask_i>(O.RevokeOnline(eid));
        public AsyncApiTask_i* UpdateLicenseKeySetAsync(uint flags, uint appType) => Native.New<AsyncApiTask_i>(O.UpdateKeySetOnline(flags, appType));
    }

    public unsafe partial struct LoginSession_i
    {
        private IntPtr self;
        private LicenseFeature O => (LicenseFeature)Native.Target(self);
        public FeatureInfo_i* GetLoginFeature() => Native.New<FeatureInfo_i>(O);
    }

    public unsafe partial struct FeatureInfo_i
    {
        private IntPtr self;
        private LicenseFeature O => (LicenseFeature)Native.Target(self);
        public string GetEid() => O.Eid;
        public int GetPriority() => O.Priority;
        public int GetLicenseType() => O.LicenseType;
        public uint GetPermFlags() => O.PermFlags;
        public long GetEstimatedExpireTime() => O.EstimatedExpireTime;
        public long GetDeathTime() => O.DeathTime;
        public string GetFeatureName() => O.FeatureName;
        public string GetLicenseKey() => O.LicenseKey;
    }

    public unsafe partial struct LicenseInfoList_i
    {
        private IntPtr self;
        private List<LicenseFeature> O => (List<LicenseFeature>)Native.Target(self);
        public int GetSize() => O.Count;
        public FeatureInfo_i* GetAt(int index) => Native.New<FeatureInfo_i>(O[index]);
    }

    public unsafe partial struct LockCodeInfo_i
    {
        private IntPtr self;
        private StringValue O => (StringValue)Native.Target(self);
        public string GetLockCode() => O.Value;
    }
}
