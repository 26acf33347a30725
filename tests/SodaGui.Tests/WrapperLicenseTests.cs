using System;
using System.IO;
using SodaCoreWrapper;
using Xunit;

namespace SodaGui.Tests
{
    public class WrapperLicenseTests : IDisposable
    {
        private const uint LockCodeDisableFlags = 1028;
        private const uint SodaAppType = 2;

        private readonly SodaClassFactoryWrapper factory = new SodaClassFactoryWrapper();
        private readonly LicenseManagerWrapper manager;

        public WrapperLicenseTests()
        {
            var lib = (LibraryInfoWrapper)factory.CreateObject(typeof(LibraryInfoWrapper));
            manager = lib.GetLicenseManager();
            manager.SetCurrentAppType(SodaAppType);
        }

        public void Dispose()
        {
            manager.Dispose();
            factory.Dispose();
        }

        [Fact]
        public void OfflineKeyActivationIsRefused()
        {
            var ex = Assert.Throws<SodaCoreException>(() => manager.InstallLicenseKey(CoreStringWrapper.FromString("ABCD-EFGH-1234"), SodaAppType));
            Assert.Equal((int)SodaResult.SODA_E_INVALID_LICENSE_KEY, ex.ErrorCode);
        }

        [Fact]
        public void OfflineKeyFileActivationIsRefused()
        {
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "ABCD-EFGH-1234");
                var ex = Assert.Throws<SodaCoreException>(() => manager.InstallLicenseKeyInFile(PathStringWrapper.FromString(path), SodaAppType));
                Assert.Equal((int)SodaResult.SODA_E_INVALID_LICENSE_KEY, ex.ErrorCode);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void OnlineActivationIsRefused()
        {
            using (var task = manager.GetOnlineProcedure().InstallLicenseKeyAsync(CoreStringWrapper.FromString("ABCD-EFGH-1234"), LockCodeDisableFlags, SodaAppType))
            {
                Assert.Equal(IAsyncTaskProxy.WaitResult.WaitComplete, task.WaitFor(10000));
                var ex = Assert.Throws<SodaCoreException>(() => task.Join());
                Assert.Equal((int)SodaResult.SODA_E_INVALID_LICENSE_KEY, ex.ErrorCode);
            }
        }

        [Fact]
        public void LoginFindsNoLicence()
        {
            var ex = Assert.Throws<SodaCoreException>(() =>
                manager.LoginPrimaryFeature((uint)(LicTypeSelectFlag.Normal | LicTypeSelectFlag.Trial), (uint)LicPermFlag.ANY));
            Assert.Equal((int)SodaResult.SODA_E_LICENSE_NOT_FOUND, ex.ErrorCode);
            Assert.Empty(manager.GetLicenseList(PathStringWrapper.FromString(string.Empty)).ToList());
        }
    }
}
