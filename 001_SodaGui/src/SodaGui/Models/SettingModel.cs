using System.IO;
using System.Reflection;
using System;
using System.Collections.Generic;
using SodaGui.Utility;
using SodaGui.Properties;

namespace SodaGui.Models
{
    public class SettingModel
    {
        public string WorkSpacePath
        {
            get
            {
                return GetWorkSpacePath();
            }
        }
        public string Version
        {
            get
            {
                return GetVersion();
            }
        }
        public List<string> OpenSource
        {
            get
            {
                return GetOpenSource();
            }
        }
        public string CopyRight
        {
            get
            {
                return GetCopyRight();
            }
        }


        private string GetWorkSpacePath()
        {
            return FileUtility.GetWorkSpacePath();
        }

        /// <summary>
        /// Puts the entry assembly's version and its file's last write date, as yyyy/MM/dd, into a
        /// format string from the resources.
        /// </summary>
        string GetVersion()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            // 最終更新日時を取得
            DateTime updateDate = File.GetLastWriteTime(assembly.Location);
            // バージョンを取得
            Version ver = assembly.GetName().Version;
            // バージョンと最終更新日時を返却
            return string.Format(Resources.IDS_SoftwareInfoTab_VersionLastUpdate_Format, ver.ToString(), updateDate.ToString("yyyy/MM/dd"));
        }

        List<string> GetOpenSource()
        {
            return new List<string>()
            {
                "Portions Copyright (c) 1996-2011, PostgreSQL Global Development Group",
                "Portions Copyright (c) 1996-2011, PostgreSQL Global Development Group",
                "Portions Copyright (c) 1996-2011, PostgreSQL Global Development Group",
                "Portions Copyright (c) 1996-2011, PostgreSQL Global Development Group",
                "Portions Copyright (c) 1996-2011, PostgreSQL Global Development Group"
            };
        }

        /// <summary>
        /// Returns the first AssemblyCopyrightAttribute on the entry assembly, or an empty string
        /// when there is none.
        /// </summary>
        string GetCopyRight()
        {
            string copyright = string.Empty;
            AssemblyCopyrightAttribute[] copyrightAttrs = (AssemblyCopyrightAttribute[])Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            if (copyrightAttrs.Length > 0)
            {
                copyright = copyrightAttrs[0].Copyright;
            }
            return copyright;
        }
    }
}
