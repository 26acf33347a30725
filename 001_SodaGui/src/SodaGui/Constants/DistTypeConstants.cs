/*
 * Holds the app's distribution form as one lazily created instance, whose private constructor
 * fixes it to SNC and fills the window title, software-info addresses and feedback strings from
 * resources. A second lazily created static keeps one shared DistTypeToVisibilityConverter. Every
 * property has a private setter, so the values are set only by the constructor, which runs on the
 * first read of Constants.
 */
using SodaGui.Converter;
using SodaGui.Properties;

namespace SodaGui.Constants
{
    /// <summary>
    /// アプリの配布形態
    /// </summary>
    public enum DistType
    {
        SNC,
        RDC,
        SFG,
    }

    public class DistTypeConstants
    {
        private static DistTypeConstants instance_;
        private static DistTypeToVisibilityConverter cnv_;

        public static DistTypeConstants Constants
        {
            get
            {
                // The first read creates the instance and later reads get the same object, so all
                // callers see the same values.
                if (instance_ == null)
                {
                    instance_ = new DistTypeConstants();
                }
                return instance_;
            }
        }

        public static DistTypeToVisibilityConverter VisibilityConverter
        {
            get
            {
                if (cnv_ == null)
                {
                    cnv_ = new DistTypeToVisibilityConverter();
                }
                return cnv_;
            }
        }

        public DistType AppDistType { get; private set; }
        /// <summary>
        /// Worked out on each read from the enum name, so with SNC it yields "SNC".
        /// </summary>
        public string AppDistTypeString { get { return GetAppDistTypeNameString(AppDistType); } }
        public string MainWindowTitle { get; private set; } = null;
        public string SoftwareInfoURLAddress { get; private set; } = null;
        public string SoftwareInfoURLDisplayAddress { get; private set; } = null;
        public string SoftwareInfoInappHelpFormURL { get; private set; } = null;
        public string FeedbackSendDescriptionSub2 { get; private set; } = null;
        public string FeedbackSendSupportURL { get; private set; } = null;
        public string FeedbackSendSupportDisplayURL { get; private set; } = null;


        private DistTypeConstants()
        {
            AppDistType = DistType.SNC;

            SoftwareInfoURLAddress = Resources.IDS_SoftwareInfo_URL_Address_SNC;
            // Filled from the same resource as the link address, so the shown text equals the
            // link.
            SoftwareInfoURLDisplayAddress = Resources.IDS_SoftwareInfo_URL_Address_SNC;
            SoftwareInfoInappHelpFormURL = Resources.IDS_SoftwareInfo_URL_InAppHelp_Form_SNC;
            MainWindowTitle = Resources.IDS_MainWindow_Title;
            FeedbackSendDescriptionSub2 = Resources.IDS_FeedbackSend_Description_Sub2_SNC;
            FeedbackSendSupportURL = Resources.IDS_FeedbackSend_SupportURL_CALLALIO;
            // Both the link and its displayed form come from one resource, as with the
            // software-info address.
            FeedbackSendSupportDisplayURL = Resources.IDS_FeedbackSend_SupportURL_CALLALIO;

        }

        public static string GetAppDistTypeNameString(DistType typeName)
        {
            // Enum ToString gives the member name; a value with no named member, such as
            // (DistType)5, gives "5".
            return typeName.ToString();
        }
    }
}
