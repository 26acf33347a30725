using SodaGui.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace SodaGui.Models
{
    public class SoftwareInfoTabModel
    {
        public String Version { get { return GetVersion(); } }
        public List<String> OpenSource { get { return GetOpenSource(); } }

        public String CopyRight { get { return GetCopyRight(); } }

        private string GetVersion()
        {
            Assembly asm = Assembly.GetEntryAssembly();
            // The date shown is the last write time of the entry assembly's file on disk.
            DateTime dt = File.GetLastWriteTime(asm.Location);

            Version ver = asm.GetName().Version;

            // The version string is passed first and the yyyy/MM/dd date second to the resource
            // format string.
            return String.Format(Resources.IDS_SoftwareInfoTab_VersionLastUpdate_Format, ver.ToString(), dt.ToString("yyyy/MM/dd"));
        }

        private List<String> GetOpenSource()
        {
            // A new list is built on every call, so a caller may change it without affecting later
            // reads.
            List<String> soft_list = new List<string>() { "Portions Copyright (c) 1996-2011, PostgreSQL Global Development Group",
                                                            "Portions Copyright (c) 1996-2011, PostgreSQL Global Development Group",
                                                            "Portions Copyright (c) 1996-2011, PostgreSQL Global Development Group",
                                                            "Portions Copyright (c) 1996-2011, PostgreSQL Global Development Group",
                                                            "Portions Copyright (c) 1996-2011, PostgreSQL Global Development Group"  };

            return soft_list;
        }

        private string GetCopyRight()
        {
            String label = string.Empty;

            // The first AssemblyCopyrightAttribute found is used. With none, the label stays an
            // empty string.
            object[] objCustomAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);

            if (objCustomAttributes.Length > 0)
            {
                AssemblyCopyrightAttribute asca = (AssemblyCopyrightAttribute)objCustomAttributes[0];

                label = asca.Copyright;
            }
            return label;
        }
    }
}
