/*
 * Keeps one shared set of licensing handles and turns GUI actions into calls on them.
 * InitLicManager stores the library wrapper, gets the license manager and its online procedure,
 * sets the application type and creates the object factory, so it has to succeed before the other
 * methods are used. Registration, deactivation and uninstall methods wrap plain strings in core
 * string or path objects from that factory and pass them on with the constant flags. Login methods
 * try permission sets in turn and return failures through an out error code.
 * GetLoginPrimaryFeatureInfo and SetLogLicID also write the outcome into LogSendManager and
 * SettingManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SodaCoreWrapper;

namespace SodaGui.Models
{
	public static class LicenseManager
	{
		/// <summary>
		/// Both handles start null, and the null checks in the registration and login methods treat
		/// that as not initialized.
		/// </summary>
		static LicenseManager()
		{
			LicManagerWrapper = null;
			LicOnlineProcWrap = null;
		}

		public static LicenseManagerWrapper LicManagerWrapper { get; private set; }
		public static LicOnlineProcWrapper LicOnlineProcWrap { get; private set; }
		public static LibraryInfoWrapper LibraryInfoWrap { get; private set; }
		/// <summary>
		/// Only InitLicManager creates this factory and it is null until then, so any method that
		/// wraps a string through it needs a successful initialization first.
		/// </summary>
		private static SodaClassFactoryWrapper factory = null;

		/// <summary>
		/// Passed as the lock-code flags to GetLockCodeInfo, SaveLockCodeToFile and
		/// InstallLicenseKeyAsync, so the lock code that is shown, saved to file and sent online
		/// comes from the same flags.
		/// </summary>
		private const uint LockCodeDisableFlags = 1028;
		/// <summary>
		/// Set on the manager at initialization and passed again with the install, online register
		/// and update calls.
		/// </summary>
		private const uint SodaAppType = 2;

		/// <summary>
		/// Returns false for a null wrapper or when any step throws. After an exception, the
		/// properties assigned before the failing step keep their values.
		/// </summary>
		public static bool InitLicManager(LibraryInfoWrapper libWrap)
		{
			bool ret = false;

			try
			{
				if (libWrap != null)
				{
					LibraryInfoWrap = libWrap;

					LicManagerWrapper = libWrap.GetLicenseManager();
					LicManagerWrapper.SetCurrentAppType(SodaAppType);

					LicOnlineProcWrap = LicManagerWrapper.GetOnlineProcedure();

					factory = new SodaClassFactoryWrapper();

					ret = true;
				}
				else
				{
					ret = false;
				}
			}
			catch (Exception ex)
			{
				var bz_errorMessage = ex.Message ?? string.Empty;
				Logger.Error(string.Format("[Error] InitLicManager ErrorMessage = '{0}'", bz_errorMessage));
				ret = false;
			}

			return ret;
		}

		public static CoreStringWrapper GetLockcode()
		{
			return LicManagerWrapper.GetLockCodeInfo(LockCodeDisableFlags).GetLockCode();
		}

		/// <summary>
		/// Returns null instead of a task when the manager or the online procedure is missing, so
		/// callers must check the result before they wait on it.
		/// </summary>
		public static AsyncApiTaskWrapper OnlineLicenseRegister(string id)
		{
			AsyncApiTaskWrapper task = null;

			if (LicManagerWrapper != null && LicOnlineProcWrap != null)
			{
				// The online call takes the key as a core string object built by the factory, not
				// as a .NET string.
				CoreStringWrapper codeWrap = (CoreStringWrapper)factory.CreateObject(typeof(CoreStringWrapper));
				codeWrap.SetStr(id);

				task = LicOnlineProcWrap.InstallLicenseKeyAsync(codeWrap, LockCodeDisableFlags, SodaAppType);
			}
			return task;
		}

		/// <summary>
		/// Installs the key held in the file at path. It does nothing when the manager is not set.
		/// </summary>
		public static void OfflineLicenseRegister(string path)
		{
			if (LicManagerWrapper != null)
			{
				PathStringWrapper wrap = (PathStringWrapper)factory.CreateObject(typeof(PathStringWrapper));
				wrap.SetStr(path);

				LicManagerWrapper.InstallLicenseKeyInFile(wrap, SodaAppType);
			}
		}

		/// <summary>
		/// Writes the lock code to savePath. The same flags as GetLockcode are used, so the file
		/// matches the code shown on screen.
		/// </summary>
		public static void SavePcFootPrintFile(string savePath)
		{
			PathStringWrapper wrap = (PathStringWrapper)factory.CreateObject(typeof(PathStringWrapper));
			wrap.SetStr(savePath);

			LicManagerWrapper.SaveLockCodeToFile(LockCodeDisableFlags, wrap);
		}

		/// <summary>
		/// Installs a key given as text for SodaAppType. It does nothing when the manager is not
		/// set.
		/// </summary>
		public static void InstallLicenseKey(string licKey)
		{
			if (LicManagerWrapper != null)
			{
				CoreStringWrapper wrap = (CoreStringWrapper)factory.CreateObject(typeof(CoreStringWrapper));
				wrap.SetStr(licKey);

				LicManagerWrapper.InstallLicenseKey(wrap, SodaAppType);
			}
		}

		/// <summary>
		/// Starts an online revocation of licenseID. It returns null when the manager or the online
		/// procedure is missing.
		/// </summary>
		public static AsyncApiTaskWrapper OnlineDeActivation(string licenseID)
		{
			AsyncApiTaskWrapper task = null;

			if (LicManagerWrapper != null && LicOnlineProcWrap != null)
			{
				CoreStringWrapper wrap = (CoreStringWrapper)factory.CreateObject(typeof(CoreStringWrapper));
				wrap.SetStr(licenseID);

				task = LicOnlineProcWrap.RevokeLicenseKeyAsync(wrap);
			}
			return task;
		}

		/// <summary>
		/// Applies the revocation ticket read from ticketPath and passes savePath to the manager as
		/// the second path.
		/// </summary>
		public static void OfflineDeActivationTicketRegister(string ticketPath, string savePath)
		{
			if (LicManagerWrapper != null)
			{
				PathStringWrapper ticketWrap = (PathStringWrapper)factory.CreateObject(typeof(PathStringWrapper));
				ticketWrap.SetStr(ticketPath);

				PathStringWrapper saveWrap = (PathStringWrapper)factory.CreateObject(typeof(PathStringWrapper));
				saveWrap.SetStr(savePath);

				LicManagerWrapper.ApplyRevocationTicket(ticketWrap, saveWrap);
			}
		}

		/// <summary>
		/// Uninstalls the license identified by id through the manager.
		/// </summary>
		public static void UninstallLicense(string id)
		{
			CoreStringWrapper wrap = (CoreStringWrapper)factory.CreateObject(typeof(CoreStringWrapper));
			wrap.SetStr(id);
			LicManagerWrapper.UninstallLicenseKeyByEID(wrap);
		}

		/// <summary>
		/// Never returns null. The result is empty when the manager is not set or when listing
		/// throws, and in the second case the exception message is logged.
		/// </summary>
		public static List<LicenseInfoWrapper> GetLicenseList(string path)
		{
			List<LicenseInfoWrapper> list = new List<LicenseInfoWrapper>();

			if (LicManagerWrapper != null)
			{
				try
				{
					PathStringWrapper wrap = (PathStringWrapper)factory.CreateObject(typeof(PathStringWrapper));
					wrap.SetStr(path);

					list = LicManagerWrapper.GetLicenseList(wrap).ToList();
				}
				catch (Exception ex)
				{
					var bz_errorMessage = ex.Message ?? string.Empty;
					Logger.Error(string.Format("[Error] GetLicenseList ErrorMessage = '{0}'", bz_errorMessage));
					return list;
				}
			}
			return list;
		}

		/// <summary>
		/// Logs in with the widest permission first and falls back to narrower sets: ANY, then
		/// LP_Predict with H2O, then LP_Predict alone. Each attempt overwrites retCode, so retCode
		/// reports the last attempt made.
		/// </summary>
		public static FeatureInfo GetLoginPrimaryFeatureInfo(bool paidOnly, out int retCode)
		{
			FeatureInfo featureInfo = null;
			retCode = 0;

			FeatureInfoWrapper loginFeatureWrap = null;
			// With paidOnly true only the Normal bit is requested. With false, Trial is ORed in so
			// that a trial license can also satisfy the login.
			var lic_type = (paidOnly == true) ? (uint)LicTypeSelectFlag.Normal : (uint)LicTypeSelectFlag.Normal | (uint)LicTypeSelectFlag.Trial;

			try
			{
				loginFeatureWrap = LoginPrimaryFeature(out retCode, lic_type, LicPermFlag.ANY);

				if (loginFeatureWrap == null)
				{
					loginFeatureWrap = LoginPrimaryFeature(out retCode, lic_type, LicPermFlag.LP_Predict | LicPermFlag.H2O);

					if (loginFeatureWrap == null)
					{
						loginFeatureWrap = LoginPrimaryFeature(out retCode, lic_type, LicPermFlag.LP_Predict);
					}
				}

				if (loginFeatureWrap != null)
				{
					var feat = new FeatureInfo(loginFeatureWrap, retCode);

					if (feat != null)
					{
						// When the login found a trial, a second login limited to Normal licenses
						// with LP_Predict is tried. If it succeeds, the paid feature becomes the
						// result and the trial is kept in TrialFeatureInfo. The log elements keep
						// the trial state and end date written just before, and retCode then holds
						// the code of this paid attempt.
						if (feat.LicType == LicenseType.Trial)
						{
							LogSendManager.SetLogElement(LogKeyName.UsedLicenseState, "TrialLiense");
							LogSendManager.SetLogElement(LogKeyName.LicenseEndDate, feat.LicenseEndDate.ToString("yyyy/MM/dd"));

							var paidLoginFeatureWrap = LoginPrimaryFeature(out retCode, (uint)LicTypeSelectFlag.Normal, LicPermFlag.LP_Predict);

							if (paidLoginFeatureWrap != null)
							{
								FeatureInfo trialFeature = feat;
								feat = new FeatureInfo(paidLoginFeatureWrap, retCode);
								feat.TrialFeatureInfo = trialFeature;
							}
						}
						else
						{
							LogSendManager.SetLogElement(LogKeyName.UsedLicenseState, "PaidLicense");
							LogSendManager.SetLogElement(LogKeyName.LicenseEndDate, feat.LicenseEndDate.ToString("yyyy/MM/dd"));
						}
					}

					featureInfo = feat;
				}
			}
			catch (SodaCoreException aex) // 例外発生
			{
				retCode = aex.ErrorCode;
			}
			catch (Exception ex)
			{
				var bz_errorMessage = ex.Message ?? string.Empty;
				Logger.Error(string.Format("[Error] GetPrimaryFeatureInfo ErrorMessage = '{0}'", bz_errorMessage));
			}
			finally
			{
				// Runs after exceptions too, so LastLoginResultCode gets the final retCode on both
				// the success and failure paths.
				SettingManager.LastLoginResultCode = retCode;

				if (featureInfo == null)
				{
					// With no feature, the two codes tested here are logged as an expired license
					// and any other code, including 0, as no license. The end date is cleared in
					// both cases.
					if (retCode == -2147483515 || retCode == -2147483516)
					{
						LogSendManager.SetLogElement(LogKeyName.UsedLicenseState, "ExpiredLicense");
						LogSendManager.SetLogElement(LogKeyName.LicenseEndDate, "");
					}
					else
					{
						LogSendManager.SetLogElement(LogKeyName.UsedLicenseState, "NoExistLicense");
						LogSendManager.SetLogElement(LogKeyName.LicenseEndDate, "");
					}
				}
			}

			return featureInfo;
		}

		/// <summary>
		/// Queries the primary feature for the given license type without opening a login session.
		/// retCode is set to 0 and never changed, and an exception gives null after it is logged.
		/// </summary>
		public static FeatureInfo GetLogFeatureInfo(LicTypeSelectFlag type, out int retCode)
		{
			FeatureInfo featureInfo = null;
			FeatureInfoWrapper featureInfoWrap = null;
			retCode = 0;

			try
			{
				featureInfoWrap = LicManagerWrapper.GetPrimaryFeatureInfo((uint)type, 1u);

				if (featureInfoWrap != null)
				{
					featureInfo = new FeatureInfo(featureInfoWrap, retCode);
				}
			}
			catch (Exception ex)
			{
				var bz_errorMessage = ex.Message ?? string.Empty;
				Logger.Error(string.Format("[Error] GetPrimaryPaidFeatureInfo ErrorMessage = '{0}'", bz_errorMessage));
			}

			return featureInfo;
		}

		/// <summary>
		/// Returns null with retCode 0 when the manager is not set, when no session is returned or
		/// when a non-core exception occurs. Only a SodaCoreException gives a nonzero retCode. The
		/// session is disposed before returning, and only the feature wrapper read from it is kept.
		/// </summary>
		public static FeatureInfoWrapper LoginPrimaryFeature(out int retCode, uint licTypeFlag, LicPermFlag licFlag)
		{
			retCode = 0;

			FeatureInfoWrapper featureInfoWrap = null;

			try
			{
				if (LicManagerWrapper != null)
				{
					uint lLicPermFlag = (uint)licFlag;

					using (LoginSessionWrapper sessionWrap = LicManagerWrapper.LoginPrimaryFeature(licTypeFlag, lLicPermFlag))
					{
						if (sessionWrap != null)
						{
							featureInfoWrap = sessionWrap.GetLoginFeature();
							sessionWrap.Dispose();
						}
					}
				}
			}
			catch (SodaCoreException aex)
			{
				retCode = aex.ErrorCode;
			}
			catch (Exception ex)
			{
				var bz_errorMessage = ex.Message ?? string.Empty;
				Logger.Error(string.Format("[Error] LoginPrimaryFeature ErrorMessage = '{0}'", bz_errorMessage));
			}

			return featureInfoWrap;
		}

		/// <summary>
		/// Follows the same flow as LoginPrimaryFeature, except that appCatFlag is passed first so
		/// the login is limited to an application category.
		/// </summary>
		public static FeatureInfoWrapper LoginPrimaryFeatureForAppCategory(out int retCode, uint appCatFlag, uint licTypeFlag, LicPermFlag licFlag)
		{
			retCode = 0;
			FeatureInfoWrapper featureInfoWrap = null;

			try
			{
				if (LicManagerWrapper != null)
				{
					uint lLicPermFlag = (uint)licFlag;

					using (LoginSessionWrapper sessionWrap = LicManagerWrapper.LoginPrimaryFeatureForAppCategory(appCatFlag, licTypeFlag, lLicPermFlag))
					{
						if (sessionWrap != null)
						{
							featureInfoWrap = sessionWrap.GetLoginFeature();
							sessionWrap.Dispose();
						}
					}
				}
			}
			catch (SodaCoreException aex)
			{
				retCode = aex.ErrorCode;
			}
			catch (Exception ex)
			{
				var bz_errorMessage = ex.Message ?? string.Empty;
				Logger.Error(string.Format("[Error] LoginPrimaryFeatureForAppCategory ErrorMessage = '{0}'", bz_errorMessage));
			}

			return featureInfoWrap;
		}

		/// <summary>
		/// Starts the key-set update on the online procedure passed in by the caller, not on
		/// LicOnlineProcWrap. It returns null when the manager is not set.
		/// </summary>
		public static AsyncApiTaskWrapper UpdateLicenseKey(LicOnlineProcWrapper onlineLicWrap)
		{
			AsyncApiTaskWrapper task = null;

			if(LicManagerWrapper != null)
			{
				task = onlineLicWrap.UpdateLicenseKeySetAsync(2u, SodaAppType);
			}
			return task;
		}

		/// <summary>
		/// Returns the success flag from the library. expirationDate starts as the default DateTime
		/// and is filled from Unix seconds whenever the library wrapper exists.
		/// </summary>
		public static bool GetExpirationDate(out DateTime expirationDate, LicPermFlag flag)
		{
			bool ret = false;
			expirationDate = new DateTime();

			if (LibraryInfoWrap != null)
			{
				long expirationDateLongVal = 0;

				uint lLicPermFlag = (uint)flag;

				ret = LibraryInfoWrap.GetExpirationDate(lLicPermFlag, out expirationDateLongVal);
				// DateTimeOffset.DateTime drops the offset, so the result is the UTC clock time
				// with Kind Unspecified.
				expirationDate = DateTimeOffset.FromUnixTimeSeconds(expirationDateLongVal).DateTime;
			}

			return ret;
		}

		/// <summary>
		/// Returns false when the library wrapper is not set, so a missing wrapper reads as not
		/// expired.
		/// </summary>
		public static bool IsExpired(LicPermFlag flag)
		{
			bool ret = false;

			if (LibraryInfoWrap != null)
			{
				uint lLicPermFlag = (uint)flag;

				ret = LibraryInfoWrap.IsExpired(lLicPermFlag);
			}

			return ret;
		}

		/// <summary>
		/// Writes two log elements. The first is the ID of the feature in use, taken from its trial
		/// part when a partial trial is active. The second is the ID of a Normal license found by a
		/// separate query, or empty when there is none. Both are cleared when no feature is in use.
		/// </summary>
		public static void SetLogLicID()
		{
			if (SettingManager.UsedFeatureInfo != null)
			{
				string licensId = string.Empty;

				if (SettingManager.UsedFeatureInfo.IsUsingPartialTrialLicense)
				{
					licensId = SettingManager.UsedFeatureInfo.TrialFeatureInfo.LicenseEid;
				}
				else
				{
					licensId = SettingManager.UsedFeatureInfo.LicenseEid;
				}

				var paidLicenseID = string.Empty;

				int retCode;
				var featureInfo = GetLogFeatureInfo(LicTypeSelectFlag.Normal, out retCode);

				if (featureInfo != null)
				{
					paidLicenseID = featureInfo.LicenseEid;
				}

				LogSendManager.SetLogElement(LogKeyName.LicenseIDPrimary, licensId);
				LogSendManager.SetLogElement(LogKeyName.LicenseIDPrimaryPaid, paidLicenseID);
			}
			else
			{
				LogSendManager.SetLogElement(LogKeyName.LicenseIDPrimary, "");
				LogSendManager.SetLogElement(LogKeyName.LicenseIDPrimaryPaid, "");
			}
		}

		/// <summary>
		/// Maps a core return code to a resource message and its resource key. Several codes share
		/// the common-error message, two codes share the auth-failed message, and the lock-code and
		/// EID-disabled messages each cover a pair of codes.
		/// </summary>
		public static void GetLicenseSodaRetErrorMsg(int sodaRet, out string msgID, out string retErrorMsg)
		{
			var strRetErrorMsg = string.Empty;
			var sMsgID = string.Empty;

			switch (sodaRet)
			{
				case -2147483520:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_LicenseAuthFailed;
					sMsgID = "IDS_LicenseError_LicenseAuthFailed";
					break;
				case -2147483519:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_LicenseNotFound;
					sMsgID = "IDS_LicenseError_LicenseNotFound";
					break;
				case -2147483518:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_FeatureNotFound;
					sMsgID = "IDS_LicenseError_FeatureNotFound";
					break;
				case -2147483517:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_ClockTampFound;
					sMsgID = "IDS_LicenseError_ClockTampFound";
					break;

				case -2147483516:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_LicenseCommonError;
					sMsgID = "IDS_LicenseError_LicenseCommonError";
					break;
				case -2147483515:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_LicenseExpired;
					sMsgID = "IDS_LicenseError_LicenseExpired";
					break;
				case -2147483514:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_LicenseCommonError;
					sMsgID = "IDS_LicenseError_LicenseCommonError";
					break;
				case -2147483513:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_DuplicatedLicense;
					sMsgID = "IDS_LicenseError_DuplicatedLicense";
					break;
				case -2147483512:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_LicenseNotYetAvailable;
					sMsgID = "IDS_LicenseError_LicenseNotYetAvailable";
					break;
				case -2147483511:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_RevokedLicense;
					sMsgID = "IDS_LicenseError_RevokedLicense";
					break;
				case -2147483510:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_LoginConflict;
					sMsgID = "IDS_LicenseError_LoginConflict";
					break;
				case -2147483509:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_TrialLicenseRevoke;
					sMsgID = "IDS_LicenseError_TrialLicenseRevoke";
					break;
				case -2147483508:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_EidValidityExpired;
					sMsgID = "IDS_LicenseError_EidValidityExpired";
					break;
				case -2147483504:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_EIDNotExist;
					sMsgID = "IDS_LicenseError_EIDNotExist";
					break;
				case -2147483500:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_UnavailableVersion;
					sMsgID = "IDS_LicenseError_UnavailableVersion";
					break;
				case -2147483502:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_LicenseNotActivation;
					sMsgID = "IDS_LicenseError_LicenseNotActivation";
					break;
				case -2147483507:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_LicenseCommonError;
					sMsgID = "IDS_LicenseError_LicenseCommonError";
					break;
				case -2147483506:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_licenseInUse;
					sMsgID = "IDS_LicenseError_licenseInUse";
					break;
				case -2147483505:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_LicenseCommonError;
					sMsgID = "IDS_LicenseError_LicenseCommonError";
					break;
				case -2147483488:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_NetworkHTTPError;
					sMsgID = "IDS_LicenseError_NetworkHTTPError";
					break;
				case -2147483487:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_NetworkNameResolve;
					sMsgID = "IDS_LicenseError_NetworkNameResolve";
					break;
				case -2147483486:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_LicenseAuthFailed;
					sMsgID = "IDS_LicenseError_LicenseAuthFailed";
					break;
				case -2147483472:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_LicenseCommonError;
					sMsgID = "IDS_LicenseError_LicenseCommonError";
					break;
				case -2147483471:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_LicenseCommonError;
					sMsgID = "IDS_LicenseError_LicenseCommonError";
					break;
				case -2147483470:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_NetworkError;
					sMsgID = "IDS_LicenseError_NetworkError";
					break;
				case -2147483536:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_LicenseCommonError;
					sMsgID = "IDS_LicenseError_LicenseCommonError";
					break;
				case -2147483503:
				case 1073741969:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_LicenseInvalidLockCode;
					sMsgID = "IDS_LicenseError_LicenseInvalidLockCode";
					break;
				case -2147483499:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_ApptypeMissMatch;
					sMsgID = "IDS_LicenseError_ApptypeMissMatch";
					break;
				case -2147483498:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_InvalidLicenseKey;
					sMsgID = "IDS_LicenseError_InvalidLicenseKey";
					break;
				case -2147483497:
				case 1073741975:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_EID_Disabled;
					sMsgID = "IDS_LicenseError_EID_Disabled";
					break;
				case -2147483496:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_EID_DraftState;
					sMsgID = "IDS_LicenseError_EID_DraftState";
					break;
				case -2147483495:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_Ticket_Lock_Mismatch;
					sMsgID = "IDS_LicenseError_Ticket_Lock_Mismatch";
					break;
				case -2147483482:
					strRetErrorMsg = Properties.Resources.IDS_LicenseError_NetworkProxyAuthFailed;
					sMsgID = "IDS_LicenseError_NetworkProxyAuthFailed";
					break;
				// msgID stays empty here and only the fallback text is set, so callers can spot an
				// unmapped code by its empty key.
				default:
					strRetErrorMsg = "不明なエラーが発生しました";
					break;
			}

			msgID = sMsgID;
			retErrorMsg = strRetErrorMsg;
		}
	}
}
