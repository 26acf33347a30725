/*
 * Checks an internal license key against a mail address. The key must equal the first 8 hex
 * characters of the SHA-256 hash of the lowercased address followed by a salt. The constructor
 * loads the stored address and key from SettingManager and checks them at once, so AuthState is
 * set when construction finishes. SaveToSetting writes the current pair back. A successful check
 * also records the full hash as a log element.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using SodaGui.Models;
using System.Text;

namespace SodaGui.ViewModels.Overlay
{

    public class InternalLicenseAuthInfoModel
    {
        #region プロパティ
        public AuthStateIDs AuthState { get; set; }
        public string MailAddress { get; private set; } = string.Empty;
        public string LicKey { get; private set; } = string.Empty;
        public string LicKeyFull { get; private set; } = string.Empty;
        #endregion

        /// <summary>
        /// A non-null salt passed to the constructor replaces this value; a null salt leaves the
        /// field at its initializer.
        /// </summary>
        private string hash_salt = string.Empty;

        #region メソッド

        /// <summary>
        /// ライセンスキー認証処理
        /// </summary>
        /// <param name="salt"></param>
        public InternalLicenseAuthInfoModel(string salt = null)
        {
            if (salt != null)
            {
                this.hash_salt = salt;
            }

            this.LoadFromSetting();
        }

        /// <summary>
        /// 設定ファイルから、情報を取得し認証情報を更新する
        /// </summary>
        public void LoadFromSetting()
        {
            this.MailAddress = SettingManager.InternalLicRegisteredMailAddress;
            this.LicKey = SettingManager.InternalLicRegisteredUserKey;

            // Input is requested only when both stored values are null or empty. If just one is
            // present, authentication still runs on the pair as stored.
            if (string.IsNullOrEmpty(this.MailAddress) && string.IsNullOrEmpty(this.LicKey))
            {
                this.AuthState = AuthStateIDs.NEED_MAIL_KEY_INPUT;
                return;
            }

            this.AuthenticateLicKey(this.MailAddress, this.LicKey);
        }

        /// <summary>
        /// 認証情報を設定ファイルに保存する
        /// </summary>
        public void SaveToSetting()
        {
            SettingManager.InternalLicRegisteredMailAddress = this.MailAddress;
            SettingManager.InternalLicRegisteredUserKey = this.LicKey;
        }

        /// <summary>
        /// メールアドレスとキーを認証し、証明に成功/失敗をboolで返す
        /// ライセンスステートも更新する
        /// </summary>
        /// <param name="mailAddress"></param>
        /// <param name="lickey"></param>
        /// <returns></returns>
        public bool AuthenticateLicKey(string mailAddress, string lickey)
        {
            // Only the first 8 of the 64 hex characters are compared, and the comparison is
            // case-sensitive, so a full hash starting "3fa9c01b" accepts only "3fa9c01b". On
            // failure, MailAddress, LicKey and LicKeyFull keep their earlier values and only
            // AuthState changes.
            var fullHashKey = calcHashKey(mailAddress, this.hash_salt);
            var calcedHashKey = fullHashKey.Substring(0, 8);
            var isSuccess = calcedHashKey.Equals(lickey);
            if (isSuccess)
            {
                this.MailAddress = mailAddress;
                this.LicKey = calcedHashKey;
                this.LicKeyFull = fullHashKey;
                this.AuthState = AuthStateIDs.AUTHENTICATED;
                LogSendManager.SetLogElement(LogKeyName.InternalLicenseKey, this.LicKeyFull);
            }
            else
            {
                this.AuthState = AuthStateIDs.AUTH_ERROR;
            }

            return isSuccess;
        }
        #endregion

        /// <summary>
        /// ハッシュを計算する
        /// </summary>
        /// <returns>ハッシュキー</returns>
        private static string calcHashKey(string mailAddress, string salt_str)
        {
            // ハッシュキーを取得
            string key = string.Empty;
            using (var crypt = new SHA256CryptoServiceProvider())
            {
                byte[] hashedKey = null;
                // The address is lowercased, so addresses that differ only in case give the same
                // key, and a null address throws here. The salt is appended as is, and the UTF-8
                // bytes are hashed.
                string targetKey = $"{mailAddress.ToLower()}{salt_str}";
                hashedKey = crypt.ComputeHash(Encoding.UTF8.GetBytes(targetKey));
                if (hashedKey != null)
                {
                    // Each of the 32 hash bytes becomes two lowercase hex digits, giving a
                    // 64-character string.
                    key = string.Join(string.Empty, hashedKey.Select(b => b.ToString("x2"))
                        .ToList());

                }
            }

            return key;
        }
    }
}
