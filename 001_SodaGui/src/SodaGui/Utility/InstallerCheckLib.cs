/*
 * Checks the Authenticode signature of a downloaded installer through the Windows WinVerifyTrust
 * API. CheckInstaller copies the file path into an unmanaged WINTRUST_FILE_INFO and points a
 * WINTRUST_DATA at it. It runs a verify call and then a close call with the same data, and frees
 * the unmanaged memory when it leaves. No UI is shown and certificate revocation is not checked.
 * An exception is logged and reported as false.
 */
using System;
using System.Runtime.InteropServices;

namespace SodaGui.Utility
{
    /// <summary>
    /// ダウンロードしたインストーラーの署名検証
    /// </summary>
    public static class InstallerCheckLib
    {
        /// <summary>WINTRUST_ACTION_GENERIC_VERIFY_V2</summary>
        private static readonly Guid GenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        /// <summary>
        /// Flag values passed unchanged to WinVerifyTrust, so each must equal the wintrust constant
        /// of the same name.
        /// </summary>
        private const uint WTD_UI_NONE = 2;
        private const uint WTD_REVOKE_NONE = 0;
        private const uint WTD_CHOICE_FILE = 1;
        private const uint WTD_STATEACTION_VERIFY = 1;
        private const uint WTD_STATEACTION_CLOSE = 2;

        /// <summary>
        /// Native layout: the fields must stay in this order, and Unicode makes the path marshal as
        /// a wide-character pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        /// <summary>
        /// Mirrors the native WINTRUST_DATA field by field; cbStruct tells the API which structure
        /// size it was given.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
            public IntPtr pSignatureSettings;
        }

        [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, ref WINTRUST_DATA pWVTData);

        /// <summary>
        /// インストーラーファイルのデジタル署名(Authenticode)が有効かを検証します。
        /// </summary>
        /// <param name="installerPath">インストーラー(msi)のパス</param>
        /// <returns>署名が有効ならtrue、無効または検証できなければfalse</returns>
        public static bool? CheckInstaller(string installerPath)
        {
            var fileInfo = new WINTRUST_FILE_INFO
            {
                cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)),
                pcwszFilePath = installerPath,
            };
            // Unmanaged block for the file info, because WINTRUST_DATA refers to it only by
            // pointer.
            IntPtr pFile = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
            try
            {
                Marshal.StructureToPtr(fileInfo, pFile, false);
                var data = new WINTRUST_DATA
                {
                    cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA)),
                    dwUIChoice = WTD_UI_NONE,
                    fdwRevocationChecks = WTD_REVOKE_NONE,
                    dwUnionChoice = WTD_CHOICE_FILE,
                    pFile = pFile,
                    dwStateAction = WTD_STATEACTION_VERIFY,
                };
                int result = WinVerifyTrust(IntPtr.Zero, GenericVerifyV2, ref data);
                // The verify call leaves state in hWVTStateData; calling again with the close
                // action and the same struct releases it.
                data.dwStateAction = WTD_STATEACTION_CLOSE;
                WinVerifyTrust(IntPtr.Zero, GenericVerifyV2, ref data);
                // Only a zero result counts as a valid signature; any error code gives false.
                return result == 0;
            }
            catch (Exception ex)
            {
                Logger.Warn(string.Format("[Warn] CheckInstaller {0} ErrorMessage = {1}", installerPath, ex.Message));
                return false;
            }
            finally
            {
                // Frees the path string that StructureToPtr allocated, then the block itself.
                Marshal.DestroyStructure(pFile, typeof(WINTRUST_FILE_INFO));
                Marshal.FreeHGlobal(pFile);
            }
        }
    }
}
