/*
 * Tests for settings persistence, licence expiry and refused registration, in-app help lookup,
 * auto-update version selection, the internal licence key check, tutorial filtering with the
 * shipped tutorial list, and the choice of questionnaire. The class belongs to the SettingManager
 * collection, so tests that share the static SettingManager and LocalAddress state do not run in
 * parallel. After Register, HTTP fetches succeed only for addresses put into
 * LocalAddress.Responses, so a test that registers nothing expects the fetch to fail. The
 * constructor and Dispose both reset that shared state, so one test's leftovers cannot reach the
 * next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Popup;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Components;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>
    /// 設定・ライセンス・アプリ内ヘルプ・チュートリアル・アンケート・自動アップデートのテスト。
    /// 設定フォルダは一時フォルダに切り替える。アドレスはコンフィグの仮アドレス (http://localhost/) で、
    /// その要求はテスト内の応答に差し替えるため、ネットワークには出ない。
    /// </summary>
    [Collection(SettingManagerCollection.Name)]
    public class SettingsJobsTests : JobTestBase
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test: settings are
        /// read again from the settings folder, any feature info left by a licence test is dropped,
        /// and no canned HTTP response remains.
        /// </summary>
        public SettingsJobsTests()
        {
            SettingManager.Load();
            SettingManager.UsedFeatureInfo = null;
            LocalAddress.Responses.Clear();
        }

        public override void Dispose()
        {
            // Cleared again on the way out, because Responses and UsedFeatureInfo are static and
            // other classes in the same collection use them too.
            LocalAddress.Responses.Clear();
            SettingManager.UsedFeatureInfo = null;
            base.Dispose();
        }

        // ---- 設定 ----

        /// <summary>
        /// 設定画面 (SettingViewModel) は設定フォルダの中の作業フォルダを示す。画面で変えた設定は終了時に保存され、
        /// 起動時の読み込みで戻る (App の OnExit / OnStartup)。壊れた設定ファイルは初回起動の既定値になる。
        /// </summary>
        [Fact]
        public void SettingsScreen_ShowsTheWorkSpace_AndItsChangesAreReadBackAtStartUp()
        {
            // The work space is the WorkSpace subfolder of the temporary settings folder.
            // Constructing the screen leaves that folder on disk, and the settings tab model must
            // report the same path.
            var screen = new SettingViewModel();
            Assert.Equal(Path.Combine(TempFolder, "WorkSpace"), screen.WorkSpacePath);
            Assert.True(Directory.Exists(screen.WorkSpacePath));
            Assert.Equal(screen.WorkSpacePath, new VariousSettingTabModel().WorkSpacePath);

            // 予測理由の上限を外し、アンケートを出さない
            screen.ChangeRemovePredictReasonCapToggleCmd.Execute(ToggleButton.On);
            // The toggle commands write straight into SettingManager. Save then Load pushes those
            // values through the settings file and back, so a fresh screen can only show them if
            // they were persisted.
            screen.ChangeShowQuestionnaireToggleCmd.Execute(ToggleButton.Off);
            SettingManager.Save();
            SettingManager.Load();

            var reopened = new SettingViewModel();
            Assert.True(reopened.IsRemovePredictReasonCapOnChecked);
            Assert.True(reopened.IsShowQuestionnaireOffChecked);
            // With the cap removed the limit reads -1; after the fallback to defaults below it is
            // positive again.
            Assert.Equal(-1, SettingManager.PredictReasonCountLimit);

            // settings.json is replaced with text that cannot be parsed. Load must not throw; it
            // falls back to first-start values, so every toggle returns to its default side.
            Write("settings.json", "{ this is not json");
            SettingManager.Load();

            var defaults = new SettingViewModel();
            Assert.True(defaults.IsRemovePredictReasonCapOffChecked);
            Assert.True(defaults.IsShowQuestionnaireOnChecked);
            Assert.True(SettingManager.PredictReasonCountLimit > 0);
        }

        // ---- ライセンス (期限切れ) ----

        [Fact]
        public unsafe void ExpiredLicenceDisablesItsFeatures()
        {
            // Unix seconds one day ago, so both licences are already past their estimated expiry.
            long yesterday = DateTimeOffset.UtcNow.AddDays(-1).ToUnixTimeSeconds();
            var expiredFull = new sodacore.Engine.LicenseFeature
            {
                Eid = "expired-full", LicenseType = (int)LicenseType.Normal, PermFlags = 31, EstimatedExpireTime = yesterday,
            };
            var expiredTrial = new sodacore.Engine.LicenseFeature
            {
                Eid = "expired-trial", LicenseType = (int)LicenseType.Trial, PermFlags = 31, EstimatedExpireTime = yesterday,
            };

            // Each FeatureInfo wraps a native feature built from one of the LicenseFeature values
            // above. The expired trial is attached to the expired normal licence, so neither can
            // keep a permission alive. Both carry the same PermFlags value, so any refusal comes
            // from expiry and not from missing bits.
            var feature = new FeatureInfo(new FeatureInfoWrapper(sodacore.Native.New<sodacore.FeatureInfo_i>(expiredFull)), 0);
            feature.TrialFeatureInfo = new FeatureInfo(new FeatureInfoWrapper(sodacore.Native.New<sodacore.FeatureInfo_i>(expiredTrial)), 0);

            // The level follows the licence type and stays Full2License after expiry; only
            // IsEnabled, the remaining days and the permission checks react to the date.
            Assert.Equal(LicenseLevelType.Full2License, feature.LicLevel);
            Assert.False(feature.IsEnabled);
            Assert.True(feature.LeftDateCount <= 0);
            // Permissions are refused whether they are asked for by enum value or by raw masks.
            Assert.False(feature.HasLicensedPermission((uint)LicPermFlag.LP_Predict));
            Assert.False(feature.HasLicensedPermission(6));
            Assert.False(feature.HasLicensedPermission(24));
        }

        // ---- アプリ内ヘルプ ----

        [Fact]
        public void InAppHelpModelFindsThePageOfAnIdInTheShippedHelp()
        {
            // Reads the help definition shipped with the application.
            var model = new InAppHelpModel();

            // A known page ID yields exactly one content entry, ordered first, whose single URL is
            // the manual HTML in the tutorial document folder.
            var page = model.GetTargetInAppHelpPage(Resources.IDS_InAppHelpPageID_SettingIndex);
            Assert.Equal(Resources.IDS_InAppHelpPageID_SettingIndex, page.PageID);
            var content = Assert.Single(page.ContentList);
            Assert.Equal(1, content.OrderNum);
            Assert.Equal(Path.Combine(FileUtility.GetTutorialDocPath(false), Resources.IDS_FileName_manualHtml), content.UrlList.Single().Url);

            // An unknown ID returns an empty page object rather than null, so callers can read
            // PageID and ContentList without a null check.
            var unknown = model.GetTargetInAppHelpPage("NoSuchPage");
            Assert.Null(unknown.PageID);
            Assert.Empty(unknown.ContentList);
        }

        // ---- 自動アップデート ----

        [Fact]
        public void AutoUpdatePicksTheEntryWhoseSourceVersionRangeHoldsTheRunningVersion()
        {
            // After Register, the update list is answered from Responses. It is a JSON array of
            // entries, each naming a source version range, a target version and an installer URL.
            LocalAddress.Register();
            var running = Assembly.GetEntryAssembly().GetName().Version;
            // next starts a second range at the running version. For a running version 2.3, the
            // first entry covers 0.0 up to 2.3 and the second covers 2.3 up to 3.0. The running
            // version lies only in the second range, so its target 9.9 is chosen.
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
            // A successful fetch with no matching range still returns true, only with an empty
            // dictionary. False is kept for a failed fetch, so callers can tell "no update" from
            // "no answer".
            Assert.True(AutoUpdateUtility.ConfirmAppVersionInfo(out versionInfo));
            Assert.Empty(versionInfo);
        }

        [Fact]
        public void AutoUpdateCheckFailsWhenTheVersionInformationCannotBeFetched()
        {
            // No response is registered, so the update list cannot be fetched; the out dictionary
            // is still empty rather than null.
            LocalAddress.Register();

            Dictionary<string, string> versionInfo;
            Assert.False(AutoUpdateUtility.ConfirmAppVersionInfo(out versionInfo));
            Assert.Empty(versionInfo);
        }

        /// <summary>
        /// Builds one update-list entry by string concatenation. The values go in as they are, so
        /// callers pass only text that needs no JSON escaping.
        /// </summary>
        private static string Entry(string min, string max, string dst, string url)
        {
            return "{\"SrcAppVersionMin\":\"" + min + "\",\"SrcAppVersionMax\":\"" + max + "\",\"DstAppVersion\":\"" + dst + "\",\"DstAppUrl\":\"" + url + "\"}";
        }

        // ---- ライセンス登録 (エンジンの代替はライセンスを持たず、認証を拒む) ----

        [Fact]
        public void LicenseManagerFindsNoLicenceAndReportsIt()
        {
            // The licence manager starts on a library info object from the class factory. This
            // engine holds no licence, so the login gives no feature and reports
            // SODA_E_LICENSE_NOT_FOUND, which is also kept in LastLoginResultCode.
            Assert.True(LicenseManager.InitLicManager(NewLibraryInfo()));

            int retCode;
            var feature = LicenseManager.GetLoginPrimaryFeatureInfo(false, out retCode);

            Assert.Null(feature);
            Assert.Equal((int)SodaResult.SODA_E_LICENSE_NOT_FOUND, retCode);
            Assert.Equal(retCode, SettingManager.LastLoginResultCode);
            Assert.Empty(LicenseManager.GetLicenseList(string.Empty));

            string msgId;
            string message;
            // The result code maps both to the resource key name and to its localised text.
            LicenseManager.GetLicenseSodaRetErrorMsg(retCode, out msgId, out message);
            Assert.Equal("IDS_LicenseError_LicenseNotFound", msgId);
            Assert.Equal(Resources.IDS_LicenseError_LicenseNotFound, message);
        }

        [Fact]
        public void RefusedActivationLeavesNoFeatureEnabled()
        {
            Assert.True(LicenseManager.InitLicManager(NewLibraryInfo()));
            var keyFile = Path.Combine(TempFolder, "license.lic");
            // The offline file holds the same key text that is installed directly, so all three
            // routes are refused over the key itself.
            File.WriteAllText(keyFile, "ABCD-EFGH-1234");

            // Direct install and offline registration throw at once. Online registration returns a
            // task whose failure only appears on Join, after WaitFor has reported completion.
            var keyError = Assert.Throws<SodaCoreException>(() => LicenseManager.InstallLicenseKey("ABCD-EFGH-1234"));
            var fileError = Assert.Throws<SodaCoreException>(() => LicenseManager.OfflineLicenseRegister(keyFile));
            using (var task = LicenseManager.OnlineLicenseRegister("01234567-89ab-cdef-0123-456789abcdef"))
            {
                Assert.Equal(IAsyncTaskProxy.WaitResult.WaitComplete, task.WaitFor(10000));
                var onlineError = Assert.Throws<SodaCoreException>(() => task.Join());
                Assert.Equal((int)SodaResult.SODA_E_INVALID_LICENSE_KEY, onlineError.ErrorCode);
            }
            Assert.Equal((int)SodaResult.SODA_E_INVALID_LICENSE_KEY, keyError.ErrorCode);
            Assert.Equal((int)SodaResult.SODA_E_INVALID_LICENSE_KEY, fileError.ErrorCode);

            int retCode;
            // Every route was refused, so login still finds nothing: the predict permission reads
            // as expired and no expiry date can be obtained.
            SettingManager.UsedFeatureInfo = LicenseManager.GetLoginPrimaryFeatureInfo(false, out retCode);
            Assert.Null(SettingManager.UsedFeatureInfo);
            Assert.True(LicenseManager.IsExpired(LicPermFlag.LP_Predict));
            Assert.False(LicenseManager.GetExpirationDate(out _, LicPermFlag.LP_Predict));
        }

        // ---- 社内ライセンスキー ----

        [Fact]
        public void WrongInternalKeyIsRefused()
        {
            // With nothing stored, the model starts by asking for a mail address and key.
            var model = new InternalLicenseAuthInfoModel("salt");
            Assert.Equal(AuthStateIDs.NEED_MAIL_KEY_INPUT, model.AuthState);

            // キーはメールアドレスのハッシュ (16進数 8 文字) なので、16進数でないキーは決して一致しない
            Assert.False(model.AuthenticateLicKey("user@example.com", "zzzzzzzz"));
            // A failed check moves the state to AUTH_ERROR and leaves no full key behind.
            Assert.Equal(AuthStateIDs.AUTH_ERROR, model.AuthState);
            Assert.Equal(string.Empty, model.LicKeyFull);

            // 保存された誤ったキーは起動時の読み込みでも拒まれる
            SettingManager.InternalLicRegisteredMailAddress = "user@example.com";
            SettingManager.InternalLicRegisteredUserKey = "zzzzzzzz";
            // The constructor checks the address and key stored in SettingManager again, so a bad
            // key saved earlier is refused again at the next start.
            Assert.Equal(AuthStateIDs.AUTH_ERROR, new InternalLicenseAuthInfoModel("salt").AuthState);
        }

        // ---- チュートリアル ----

        [Fact]
        public void TutorialTabFiltersTheTutorialsAndTheShippedListHasTheTemplateTutorial()
        {
            // The template and custom tutorials must both be found by their help IDs, and the
            // template tutorial must also name a sample subfolder.
            var template = FileUtility.GetTutorialItemsFromTutorialID(Resources.IDS_TemplateTab_CreateTemplate_HelpDirID);
            Assert.NotNull(template);
            Assert.False(string.IsNullOrEmpty(template.Subdir));
            Assert.NotNull(FileUtility.GetTutorialItemsFromTutorialID(Resources.IDS_CustomTab_CreateCustom_HelpDirID));

            // 一覧の各チュートリアルの資料とサンプルデータは、起動時にドキュメントフォルダへ写す Documents (SodaGui.exe の隣) にある
            // (Tutorial.json のパスの区切りは Windows の "\")
            var shipped = Path.Combine(FileUtility.GetApplicationDirectory(), "Documents");
            var manual = Path.Combine(shipped, Path.GetFileName(FileUtility.GetTutorialDocPath(false)));
            // Tutorial.json paths use backslashes; converting them to the platform separator lets
            // the same checks run on file systems outside Windows.
            Func<string, string> local = path => path.Replace('\\', Path.DirectorySeparatorChar);
            // Every entry of the tutorial list in the application folder is checked, not only the
            // two above.
            var entries = JObject.Parse(File.ReadAllText(Path.Combine(FileUtility.GetApplicationDirectory(), Resources.IDS_FileName_Json)))[Resources.IDS_Tutorial_Key_Tutorial];
            foreach (var entry in entries)
            {
                var tutorial = FileUtility.GetTutorialItemsFromTutorialID((string)entry[Resources.IDS_Tutorial_ID]);
                // Each tutorial's document must exist under the shipped manual folder, and its
                // sample folder must hold at least one CSV. Each of the four data-file keys, when
                // present, must name an existing file in that folder.
                Assert.True(File.Exists(Path.Combine(manual, local(tutorial.Path))), tutorial.Path);
                var sampleFolder = Path.Combine(shipped, local(tutorial.Subdir));
                Assert.NotEmpty(Directory.GetFiles(sampleFolder, "*.csv"));
                foreach (var key in new[] { Resources.IDS_Tutorial_OldTrainFile, Resources.IDS_Tutorial_NewTrainFile, Resources.IDS_Tutorial_EvalFile, Resources.IDS_Tutorial_PredFile })
                {
                    var file = (string)entry[key];
                    Assert.True(file == null || File.Exists(Path.Combine(sampleFolder, file)), file);
                }
            }

            // Three items: two in Sales and one in Retail, with only the first marked as
            // recommended.
            var items = new List<TutorialItem>
            {
                new TutorialItem { ID = "a", Genre = "Sales", PredType = "二値分類", IsShowRecommend = true },
                new TutorialItem { ID = "b", Genre = "Retail", PredType = "時系列予測" },
                new TutorialItem { ID = "c", Genre = "Sales", PredType = "数値予測" },
            };
            // Filters group items by Genre and are ordered by the key -Count, so larger groups
            // come first; here the all and recommended filters lead. That gives all with 3,
            // recommended with 1, then Sales with 2 before Retail with 1.
            var tab = new TutorialTabViewModel("Business type", items, t => t.Genre, f => -f.Count);

            Assert.Equal(new[] { "すべて", "おすすめ", "Sales", "Retail" }, tab.TutorialFilters.Select(f => f.Name));
            Assert.Equal(new[] { 3, 1, 2, 1 }, tab.TutorialFilters.Select(f => f.Count));

            tab.FilterChangeCommand.Execute("Sales");
            Assert.Equal(new[] { "a", "c" }, tab.FilteredTutorialItems.Select(t => t.ID));
            // Choosing a filter narrows the list to that filter's items, in their original order.
            tab.FilterChangeCommand.Execute("おすすめ");
            Assert.Equal(new[] { "a" }, tab.FilteredTutorialItems.Select(t => t.ID));
            // Choosing the active filter again clears it, and all three items return.
            tab.FilterChangeCommand.Execute("おすすめ");
            Assert.Equal(3, tab.FilteredTutorialItems.Count);
        }

        // ---- アンケート (表示するアンケートの選択と記録) ----

        [Fact]
        public void QuestionnaireSkipsOneWhoseConditionIsNotMetAndRecordsTheShownOne()
        {
            // The culture name is part of the requested questionnaire file name, so only the en-US
            // definition below is found.
            SettingManager.CultureName = "en-US";
            LocalAddress.Register();
            LocalAddress.Responses["http://localhost/questionnaire_en-US.json"] = @"[
  { ""num"": 1, ""version"": ""1.0"", ""type"": ""TYPE_B"", ""showConditions"": { ""name"": ""CreateModels"", ""timeSpan"": 30 },
    ""introductionMessage"": ""intro"", ""questionnaireSubject"": ""domain?"", ""isRequiredFiled"": true,
    ""choiceLabels"": [ { ""id"": ""x"", ""phrase"": ""X"" } ] },
  { ""num"": 2, ""version"": ""1.0"", ""type"": ""TYPE_A"", ""canSkipWithoutAnswer"": true,
    ""introductionMessage"": ""intro"", ""questionnaireSubject"": ""recommend?"", ""negativeLabel"": ""no"", ""positiveLabel"": ""yes"",
    ""isRequiredFiled"": true }
]";
            // Number 0 and no model ever created: the search starts after number 0, and entry 1's
            // condition, a model made within 30 days, cannot hold.
            SettingManager.LastQuestionnaireNum = 0;
            SettingManager.CreateModelUsedLog = DateTime.MinValue;

            // モデルを作ったことがないので 1 (モデル作成後 30 日以内が条件) は飛ばして 2 を出す
            var first = new QuestionnaireViewModel();
            Assert.True(first.IsInitialized);
            Assert.Equal(QuestionnaireType.TYPE_A, first.QuestionnaireType);
            var before = DateTime.Now;
            // Closing the shown questionnaire records its number and the current time; the next
            // search starts from that number.
            first.CloseDelegete();
            Assert.Equal(2, SettingManager.LastQuestionnaireNum);
            Assert.True(SettingManager.LastQuestionnaireDate >= before);

            // モデルを作った後は、番号が一周して 1 を出す。回答必須なので閉じても番号は進まない
            SettingManager.CreateModelUsedLog = DateTime.Now;
            // The search after number 2 wraps round to 1, whose condition now holds; its single
            // choice label is shown.
            var second = new QuestionnaireViewModel();
            Assert.True(second.IsInitialized);
            Assert.Equal(QuestionnaireType.TYPE_B, second.QuestionnaireType);
            Assert.Equal("X", second.Choice.Single().Phrase);
            second.CloseDelegete();
            // Entry 1 is marked as required, so closing it leaves the stored number at 2 and the
            // entry is offered again.
            Assert.Equal(2, SettingManager.LastQuestionnaireNum);
        }

        [Fact]
        public void QuestionnaireIsNotShownWhenItsDefinitionCannotBeFetched()
        {
            SettingManager.CultureName = "en-US";
            LocalAddress.Register();

            // No definition is registered, so the view model stays uninitialised and no show date
            // is stored.
            var vm = new QuestionnaireViewModel();

            Assert.False(vm.IsInitialized);
            Assert.Equal(default(DateTime), SettingManager.LastQuestionnaireDate);
        }

        /// <summary>
        /// Creates, through the wrapper class factory, the library info object that the licence
        /// manager is initialised with.
        /// </summary>
        private static LibraryInfoWrapper NewLibraryInfo()
        {
            return (LibraryInfoWrapper)new SodaClassFactoryWrapper().CreateObject(typeof(LibraryInfoWrapper));
        }
    }
}
