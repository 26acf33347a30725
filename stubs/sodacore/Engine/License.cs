// Stand-in for the native SodaCore engine: licence management. This stand-in has NO licence: it holds no
// licence keys, every login and feature query fails, and every activation (online, offline, key or key file)
// is refused with the engine's error codes. It never reaches the network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace sodacore.Engine
{
    /// <summary>ライセンスの機能 (ログインで得る)。</summary>
    public class LicenseFeature
    {
        public string Eid { get; set; } = string.Empty;
        public string FeatureName { get; set; } = string.Empty;
        public string LicenseKey { get; set; } = string.Empty;
        public int LicenseType { get; set; }
        public uint PermFlags { get; set; }
        public int Priority { get; set; }
        public long EstimatedExpireTime { get; set; }
        public long DeathTime { get; set; } = -1;
    }

    /// <summary>ライセンス管理。インストール済みのライセンスはなく、どの認証も拒む。</summary>
    public class LicenseStore
    {
        public uint AppType { get; set; }

        /// <summary>インストール済みのライセンス (この代替では常に空)。</summary>
        public List<LicenseFeature> Installed { get; } = new List<LicenseFeature>();

        private static EngineException NotFound() =>
            new EngineException(ResultCodes.E_LICENSE_NOT_FOUND, "No licence is installed.");

        private static EngineException Refused() =>
            new EngineException(ResultCodes.E_INVALID_LICENSE_KEY, "The licence key was refused.");

        /// <summary>ライセンス種別 typeFlags と権限 permFlags を満たす機能にログインする。ライセンスがないので失敗する。</summary>
        public LicenseFeature Login(uint appCategory, uint typeFlags, uint permFlags)
        {
            throw NotFound();
        }

        public LicenseFeature GetPrimaryFeature(uint typeFlags, uint permFlags)
        {
            throw new EngineException(ResultCodes.E_FEATURE_NOT_FOUND, "No licensed feature was found.");
        }

        /// <summary>このマシンを表すロックコード (マシン名とユーザー名のハッシュ)。鍵ではない。</summary>
        public string GetLockCode(uint disableFlags)
        {
            using (var sha = SHA256.Create())
            {
                var h = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "\n" + Environment.UserName + "\n" + disableFlags));
                return BitConverter.ToString(h, 0, 10).Replace("-", string.Empty);
            }
        }

        public void SaveLockCode(uint disableFlags, string path)
        {
            try
            {
                File.WriteAllText(path, GetLockCode(disableFlags), new UTF8Encoding(false));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                throw new EngineException(ResultCodes.E_IO_ERROR, e.Message);
            }
        }

        /// <summary>ライセンスキーのインストール。常に拒む。</summary>
        public void InstallKey(string key, uint appType)
        {
            throw Refused();
        }

        /// <summary>ライセンスファイルのインストール。ファイルがなければ E_STREAM_OPEN_FAILED、あっても拒む。</summary>
        public void InstallKeyFile(string path, uint appType)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                throw new EngineException(ResultCodes.E_STREAM_OPEN_FAILED, "The licence file does not exist: " + path);
            }
            throw Refused();
        }

        public void Uninstall(string eid)
        {
            throw NotFound();
        }

        public void ApplyRevocationTicket(string ticketPath, string savePath)
        {
            throw NotFound();
        }

        /// <summary>インストール済み (path が空) またはライセンスファイルの中のライセンス。この代替ではいつも空。</summary>
        public List<LicenseFeature> GetLicenseList(string path)
        {
            if (!string.IsNullOrEmpty(path) && !File.Exists(path))
            {
                throw new EngineException(ResultCodes.E_STREAM_OPEN_FAILED, "The licence file does not exist: " + path);
            }
            return new List<LicenseFeature>(Installed);
        }

        /// <summary>オンライン認証 (サーバーには接続しない)。常に拒む。</summary>
        public ApiTask InstallKeyOnline(string key, uint disableFlags, uint appType) => new ApiTask(t => { throw Refused(); });

        public ApiTask RevokeOnline(string eid) => new ApiTask(t => { throw NotFound(); });

        public ApiTask UpdateKeySetOnline(uint flags, uint appType) => new ApiTask(t => { throw NotFound(); });

        /// <summary>権限 permFlags のライセンスの有効期限。ライセンスがないので期限もない。</summary>
        public bool GetExpirationDate(uint permFlags, out long unixTime)
        {
            unixTime = 0;
            return false;
        }

        /// <summary>権限 permFlags の有効なライセンスがなければ期限切れとみなす。</summary>
        public bool IsExpired(uint permFlags) => true;
    }
}
