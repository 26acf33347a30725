/*
 * Exposes the workspace path for the settings tab, read from FileUtility on every access.
 */
using System.Windows.Controls;
using SodaGui.Utility;

namespace SodaGui.Models
{
    public class VariousSettingTabModel
    {

        public string WorkSpacePath
        {
            get
            {
                return GetWorkSpacePath();
            }
        }


        private string GetWorkSpacePath()
        {
            return FileUtility.GetWorkSpacePath();
        }
    }
}
