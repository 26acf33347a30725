using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Popup;
using SodaGui.Properties;
using SodaGui.Utility;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>
    /// 設定・ライセンス・アプリ内ヘルプ・チュートリアル・アンケート・自動アップデートのテスト。
    /// 設定フォルダは一時フォルダに切り替える。アドレスはコンフィグの仮アドレス (http://localhost/) で、
    /// その要求はテスト内の応答に差し替えるため、ネットワークには出ない。
    /// </summary>
    [Collection(SettingManagerCollection.Name)]
    public class SettingsJobsTests : IDisposable
    {
        private readonly string originalFolder;
        private readonly string tempFolder;

        public SettingsJobsTests()
        {
            originalFolder = SettingManager.SettingFolder;
            tempFolder = Path.Combine(Path.GetTempPath(), "SodaGuiSettingsJobsTests_" + Guid.NewGuid().ToString("N"));
            SettingManager.SettingFolder = tempFolder;
            SettingManager.Load();
            SettingManager.UsedFeatureInfo = null;
            LocalAddress.Responses.Clear();
        }

        public void Dispose()
        {
            LocalAddress.Responses.Clear();
            SettingManager.UsedFeatureInfo = null;
            SettingManager.SettingFolder = originalFolder;
            if (Directory.Exists(tempFolder))
            {
                Directory.Delete(tempFolder, true);
            }
        }

        // ---- 21. 設定 ----

        [Fact]
        public void SettingModelShowsTheWorkSpaceInsideTheSettingFolder()
        {
            var model = new SettingModel();

            Assert.Equal(Path.Combine(tempFolder, "WorkSpace"), model.WorkSpacePath);
            Assert.True(Directory.Exists(model.WorkSpacePath));
            Assert.Equal(model.WorkSpacePath, new VariousSettingTabModel().WorkSpacePath);
        }

        // ---- 22. ライセンス (期限切れ) ----

        [Fact]
        public unsafe void ExpiredLicenceDisablesItsFeatures()
        {
            long yesterday = DateTimeOffset.UtcNow.AddDays(-1).ToUnixTimeSeconds();
            var expiredFull = new sodacore.Engine.LicenseFeature
            {
                Eid = "expired-full", LicenseType = (int)LicenseType.Normal, PermFlags = 31, EstimatedExpireTime = yesterday,
            };
            var expiredTrial = new sodacore.Engine.LicenseFeature
            {
                Eid = "expired-trial", LicenseType = (int)LicenseType.Trial, PermFlags = 31, EstimatedExpireTime = yesterday,
            };

            var feature = new FeatureInfo(new FeatureInfoWrapper(sodacore.Native.New<sodacore.FeatureInfo_i>(expiredFull)), 0);
            feature.TrialFeatureInfo = new FeatureInfo(new FeatureInfoWrapper(sodacore.Native.New<sodacore.FeatureInfo_i>(expiredTrial)), 0);

            Assert.Equal(LicenseLevelType.Full2License, feature.LicLevel);
            Assert.False(feature.IsEnabled);
            Assert.True(feature.LeftDateCount <= 0);
            Assert.False(feature.HasLicensedPermission((uint)LicPermFlag.LP_Predict));
            Assert.False(feature.HasLicensedPermission(6));
            Assert.False(feature.HasLicensedPermission(24));
        }

        // ---- 24. アプリ内ヘルプ ----

        [Fact]
        public void InAppHelpModelFindsThePageOfAnIdInTheShippedHelp()
        {
            var model = new InAppHelpModel();

            var page = model.GetTargetInAppHelpPage(Resources.IDS_InAppHelpPageID_SettingIndex);
            Assert.Equal(Resources.IDS_InAppHelpPageID_SettingIndex, page.PageID);
            var content = Assert.Single(page.ContentList);
            Assert.Equal(1, content.OrderNum);
            Assert.Equal(Path.Combine(FileUtility.GetTutorialDocPath(false), Resources.IDS_FileName_manualHtml), content.UrlList.Single().Url);

            var unknown = model.GetTargetInAppHelpPage("NoSuchPage");
            Assert.Null(unknown.PageID);
            Assert.Empty(unknown.ContentList);
        }

        // ---- 27. 自動アップデート ----

        [Fact]
        public void AutoUpdatePicksTheEntryWhoseSourceVersionRangeHoldsTheRunningVersion()
        {
            LocalAddress.Register();
            var running = Assembly.GetEntryAssembly().GetName().Version;
            var next = new Version(running.Major + 1, 0);
            LocalAddress.Responses["http://localhost/update.json"] = "[" +
                Entry("0.0", running.ToString(), "0.9", "http://localhost/old.msi") + "," +
                Entry(running.ToString(), next.ToString(), "9.9", "http://localhost/new.msi") + "]";

            Dictionary<string, string> versionInfo;
            Assert.True(AutoUpdateUtility.ConfirmAppVersionInfo(out versionInfo));
            Assert.Equal("9.9", versionInfo[Resources.IDS_AutoUpdateKey_DstAppVersion]);
            Assert.Equal("http://localhost/new.msi", versionInfo[Resources.IDS_AutoUpdateKey_DstAppUrl]);

            // 実行中のバージョンが範囲の上限 (上限は含まない) なら、更新はない
            LocalAddress.Responses["http://localhost/update.json"] = "[" + Entry("0.0", running.ToString(), "0.9", "http://localhost/old.msi") + "]";
            Assert.True(AutoUpdateUtility.ConfirmAppVersionInfo(out versionInfo));
            Assert.Empty(versionInfo);
        }

        [Fact]
        public void AutoUpdateCheckFailsWhenTheVersionInformationCannotBeFetched()
        {
            LocalAddress.Register();

            Dictionary<string, string> versionInfo;
            Assert.False(AutoUpdateUtility.ConfirmAppVersionInfo(out versionInfo));
            Assert.Empty(versionInfo);
        }

        private static string Entry(string min, string max, string dst, string url)
        {
            return "{\"SrcAppVersionMin\":\"" + min + "\",\"SrcAppVersionMax\":\"" + max + "\",\"DstAppVersion\":\"" + dst + "\",\"DstAppUrl\":\"" + url + "\"}";
        }
    }
}
