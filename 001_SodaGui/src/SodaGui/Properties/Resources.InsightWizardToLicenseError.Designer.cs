namespace SodaGui.Properties {
    public partial class Resources {
        
        public static string IDS_InsightWizard_HowToUse {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_HowToUse", resourceCulture);
            }
        }

        public static string IDS_InsightWizard_InputMessage {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_InputMessage", resourceCulture);
            }
        }

        public static string IDS_InsightWizard_ManualLink {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_ManualLink", resourceCulture);
            }
        }

        public static string IDS_InsightWizard_OperationManual {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_OperationManual", resourceCulture);
            }
        }

        public static string IDS_InsightWizard_ProgressTitle {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_ProgressTitle", resourceCulture);
            }
        }

        public static string IDS_InsightWizard_SelectAll {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_SelectAll", resourceCulture);
            }
        }

        public static string IDS_InsightWizard_SettingDescription {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_SettingDescription", resourceCulture);
            }
        }

        public static string IDS_InsightWizard_Step1 {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_Step1", resourceCulture);
            }
        }

        public static string IDS_InsightWizard_Step2 {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_Step2", resourceCulture);
            }
        }

        public static string IDS_InsightWizard_Step3 {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_Step3", resourceCulture);
            }
        }

        public static string IDS_InsightWizard_Suspension {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_Suspension", resourceCulture);
            }
        }

        public static string IDS_InsightWizard_TimeSeries_Description {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_TimeSeries_Description", resourceCulture);
            }
        }

        public static string IDS_InsightWizard_UniqueCountOn {
            get {
                return ResourceManager.GetString("IDS_InsightWizard_UniqueCountOn", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_CF_LinkText {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_CF_LinkText", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_CF_URLText {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_CF_URLText", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_DescriptionText {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_DescriptionText", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_ExecRegister {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_ExecRegister", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_LicKeyTitle {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_LicKeyTitle", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_MailAddressTitle {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_MailAddressTitle", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_PostponeRegister {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_PostponeRegister", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_RegisterKey_Done {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_RegisterKey_Done", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_RegisterKey_Failed {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_RegisterKey_Failed", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_RegisterKey_Invalid {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_RegisterKey_Invalid", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_RetryAuthInput {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_RetryAuthInput", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_SFG_DescriptionText {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_SFG_DescriptionText", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_SUP_Mail_LinkText {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_SUP_Mail_LinkText", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_SUP_Mail_URL {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_SUP_Mail_URL", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_SUP_Text_Left {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_SUP_Text_Left", resourceCulture);
            }
        }

        public static string IDS_InternalLicense_SUP_Text_Right {
            get {
                return ResourceManager.GetString("IDS_InternalLicense_SUP_Text_Right", resourceCulture);
            }
        }

        public static string IDS_Introduction_Contact_Us {
            get {
                return ResourceManager.GetString("IDS_Introduction_Contact_Us", resourceCulture);
            }
        }

        public static string IDS_Introduction_Disabled {
            get {
                return ResourceManager.GetString("IDS_Introduction_Disabled", resourceCulture);
            }
        }

        public static string IDS_Introduction_Internal_SFG_Support_Form_Right {
            get {
                return ResourceManager.GetString("IDS_Introduction_Internal_SFG_Support_Form_Right", resourceCulture);
            }
        }

        public static string IDS_Introduction_Internal_Support_Form_Left {
            get {
                return ResourceManager.GetString("IDS_Introduction_Internal_Support_Form_Left", resourceCulture);
            }
        }

        public static string IDS_Introduction_Internal_Support_Form_Right {
            get {
                return ResourceManager.GetString("IDS_Introduction_Internal_Support_Form_Right", resourceCulture);
            }
        }

        public static string IDS_Introduction_Internal_Support_Form_Url {
            get {
                return ResourceManager.GetString("IDS_Introduction_Internal_Support_Form_Url", resourceCulture);
            }
        }

        public static string IDS_Introduction_PDF_03 {
            get {
                return ResourceManager.GetString("IDS_Introduction_PDF_03", resourceCulture);
            }
        }

        public static string IDS_Introduction_PDF_09 {
            get {
                return ResourceManager.GetString("IDS_Introduction_PDF_09", resourceCulture);
            }
        }

        public static string IDS_Introduction_PDF_36 {
            get {
                return ResourceManager.GetString("IDS_Introduction_PDF_36", resourceCulture);
            }
        }

        public static string IDS_Introduction_PDF_38 {
            get {
                return ResourceManager.GetString("IDS_Introduction_PDF_38", resourceCulture);
            }
        }

        public static string IDS_Introduction_PDF_39 {
            get {
                return ResourceManager.GetString("IDS_Introduction_PDF_39", resourceCulture);
            }
        }

        public static string IDS_Introduction_PDF_40 {
            get {
                return ResourceManager.GetString("IDS_Introduction_PDF_40", resourceCulture);
            }
        }

        public static string IDS_Introduction_PDF_49 {
            get {
                return ResourceManager.GetString("IDS_Introduction_PDF_49", resourceCulture);
            }
        }

        public static string IDS_Introduction_PDF_50 {
            get {
                return ResourceManager.GetString("IDS_Introduction_PDF_50", resourceCulture);
            }
        }

        public static string IDS_Introduction_PDF_Ai_Basics {
            get {
                return ResourceManager.GetString("IDS_Introduction_PDF_Ai_Basics", resourceCulture);
            }
        }

        public static string IDS_Introduction_PDF_Ai_Recipe {
            get {
                return ResourceManager.GetString("IDS_Introduction_PDF_Ai_Recipe", resourceCulture);
            }
        }

        public static string IDS_Introduction_PDF_Dir {
            get {
                return ResourceManager.GetString("IDS_Introduction_PDF_Dir", resourceCulture);
            }
        }

        public static string IDS_Introduction_PDF_First_Step {
            get {
                return ResourceManager.GetString("IDS_Introduction_PDF_First_Step", resourceCulture);
            }
        }

        public static string IDS_Introduction_PredType_Bin {
            get {
                return ResourceManager.GetString("IDS_Introduction_PredType_Bin", resourceCulture);
            }
        }

        public static string IDS_Introduction_PredType_Bin_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_PredType_Bin_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_PredType_Multi {
            get {
                return ResourceManager.GetString("IDS_Introduction_PredType_Multi", resourceCulture);
            }
        }

        public static string IDS_Introduction_PredType_Multi_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_PredType_Multi_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_PredType_Num {
            get {
                return ResourceManager.GetString("IDS_Introduction_PredType_Num", resourceCulture);
            }
        }

        public static string IDS_Introduction_PredType_Num_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_PredType_Num_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_PredType_TimeSeries {
            get {
                return ResourceManager.GetString("IDS_Introduction_PredType_TimeSeries", resourceCulture);
            }
        }

        public static string IDS_Introduction_PredType_TimeSeries_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_PredType_TimeSeries_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_PredType_Title {
            get {
                return ResourceManager.GetString("IDS_Introduction_PredType_Title", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_03 {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_03", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_03_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_03_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_09 {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_09", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_09_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_09_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_36 {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_36", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_36_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_36_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_38 {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_38", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_38_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_38_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_39 {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_39", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_39_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_39_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_40 {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_40", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_40_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_40_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_49 {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_49", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_49_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_49_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_50 {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_50", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_50_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_50_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_Ai_Basics {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_Ai_Basics", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_Ai_Basics_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_Ai_Basics_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_Ai_Recipe {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_Ai_Recipe", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_Ai_Recipe_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_Ai_Recipe_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_First_Step {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_First_Step", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_First_Step_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_First_Step_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_Reference_Title {
            get {
                return ResourceManager.GetString("IDS_Introduction_Reference_Title", resourceCulture);
            }
        }

        public static string IDS_Introduction_SFG_Support_Form_Display_Url {
            get {
                return ResourceManager.GetString("IDS_Introduction_SFG_Support_Form_Display_Url", resourceCulture);
            }
        }

        public static string IDS_Introduction_SFG_Support_Form_Url {
            get {
                return ResourceManager.GetString("IDS_Introduction_SFG_Support_Form_Url", resourceCulture);
            }
        }

        public static string IDS_Introduction_Start_PreOne {
            get {
                return ResourceManager.GetString("IDS_Introduction_Start_PreOne", resourceCulture);
            }
        }

        public static string IDS_Introduction_Step1_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_Step1_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_Step1_Title {
            get {
                return ResourceManager.GetString("IDS_Introduction_Step1_Title", resourceCulture);
            }
        }

        public static string IDS_Introduction_Step2_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_Step2_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_Step2_Title {
            get {
                return ResourceManager.GetString("IDS_Introduction_Step2_Title", resourceCulture);
            }
        }

        public static string IDS_Introduction_Step3_Desc {
            get {
                return ResourceManager.GetString("IDS_Introduction_Step3_Desc", resourceCulture);
            }
        }

        public static string IDS_Introduction_Step3_Title {
            get {
                return ResourceManager.GetString("IDS_Introduction_Step3_Title", resourceCulture);
            }
        }

        public static string IDS_Introduction_SubTitle {
            get {
                return ResourceManager.GetString("IDS_Introduction_SubTitle", resourceCulture);
            }
        }

        public static string IDS_Introduction_Support_Form {
            get {
                return ResourceManager.GetString("IDS_Introduction_Support_Form", resourceCulture);
            }
        }

        public static string IDS_Introduction_Support_Form_Left {
            get {
                return ResourceManager.GetString("IDS_Introduction_Support_Form_Left", resourceCulture);
            }
        }

        public static string IDS_Introduction_Support_Form_Right {
            get {
                return ResourceManager.GetString("IDS_Introduction_Support_Form_Right", resourceCulture);
            }
        }

        public static string IDS_Introduction_Support_Form_Url {
            get {
                return ResourceManager.GetString("IDS_Introduction_Support_Form_Url", resourceCulture);
            }
        }

        public static string IDS_Introduction_ThreeSteps_Title {
            get {
                return ResourceManager.GetString("IDS_Introduction_ThreeSteps_Title", resourceCulture);
            }
        }

        public static string IDS_Introduction_Title {
            get {
                return ResourceManager.GetString("IDS_Introduction_Title", resourceCulture);
            }
        }

        public static string IDS_Introduction_Trial_Support_Form_Left {
            get {
                return ResourceManager.GetString("IDS_Introduction_Trial_Support_Form_Left", resourceCulture);
            }
        }

        public static string IDS_Introduction_Trial_Support_Form_Right {
            get {
                return ResourceManager.GetString("IDS_Introduction_Trial_Support_Form_Right", resourceCulture);
            }
        }

        public static string IDS_Introduction_Trial_Support_Form_Url {
            get {
                return ResourceManager.GetString("IDS_Introduction_Trial_Support_Form_Url", resourceCulture);
            }
        }

        public static string IDS_LearnePopip_End {
            get {
                return ResourceManager.GetString("IDS_LearnePopip_End", resourceCulture);
            }
        }

        public static string IDS_LearnePopip_ModelListDescription {
            get {
                return ResourceManager.GetString("IDS_LearnePopip_ModelListDescription", resourceCulture);
            }
        }

        public static string IDS_LearnePopip_Next {
            get {
                return ResourceManager.GetString("IDS_LearnePopip_Next", resourceCulture);
            }
        }

        public static string IDS_LearnePopip_PredictDescription {
            get {
                return ResourceManager.GetString("IDS_LearnePopip_PredictDescription", resourceCulture);
            }
        }

        public static string IDS_Learning_AdviceCmdArgsFormat {
            get {
                return ResourceManager.GetString("IDS_Learning_AdviceCmdArgsFormat", resourceCulture);
            }
        }

        public static string IDS_Learning_TrainingDataOutputName {
            get {
                return ResourceManager.GetString("IDS_Learning_TrainingDataOutputName", resourceCulture);
            }
        }

        public static string IDS_License_AutoFillCharCount {
            get {
                return ResourceManager.GetString("IDS_License_AutoFillCharCount", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_CompleteMessage {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_CompleteMessage", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_CompleteTicketRegister {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_CompleteTicketRegister", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_CompleteTicketSave {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_CompleteTicketSave", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_CompleteTitle {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_CompleteTitle", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_ConfirmMsg {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_ConfirmMsg", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_ConfirmTitle {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_ConfirmTitle", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_Error {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_Error", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_FailedMessage {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_FailedMessage", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_FailedTitle {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_FailedTitle", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_OfflineDeActivation {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_OfflineDeActivation", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_OnlineDeActivation {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_OnlineDeActivation", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_ProgressMsg {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_ProgressMsg", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_RegisterFile {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_RegisterFile", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_SelectOperation {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_SelectOperation", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_Title {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_Title", resourceCulture);
            }
        }

        public static string IDS_License_Deactivation_WindowClose {
            get {
                return ResourceManager.GetString("IDS_License_Deactivation_WindowClose", resourceCulture);
            }
        }

        public static string IDS_License_Dialog_Cancel {
            get {
                return ResourceManager.GetString("IDS_License_Dialog_Cancel", resourceCulture);
            }
        }

        public static string IDS_License_Dialog_Close {
            get {
                return ResourceManager.GetString("IDS_License_Dialog_Close", resourceCulture);
            }
        }

        public static string IDS_License_Dialog_Execute {
            get {
                return ResourceManager.GetString("IDS_License_Dialog_Execute", resourceCulture);
            }
        }

        public static string IDS_License_ID {
            get {
                return ResourceManager.GetString("IDS_License_ID", resourceCulture);
            }
        }

        public static string IDS_License_OfflineDeactivation_Message {
            get {
                return ResourceManager.GetString("IDS_License_OfflineDeactivation_Message", resourceCulture);
            }
        }

        public static string IDS_License_OfflineDeactivation_Title {
            get {
                return ResourceManager.GetString("IDS_License_OfflineDeactivation_Title", resourceCulture);
            }
        }

        public static string IDS_License_OfflineRegister_Description1 {
            get {
                return ResourceManager.GetString("IDS_License_OfflineRegister_Description1", resourceCulture);
            }
        }

        public static string IDS_License_OfflineRegister_Description2 {
            get {
                return ResourceManager.GetString("IDS_License_OfflineRegister_Description2", resourceCulture);
            }
        }

        public static string IDS_License_OfflineRegister_Description3 {
            get {
                return ResourceManager.GetString("IDS_License_OfflineRegister_Description3", resourceCulture);
            }
        }

        public static string IDS_License_OfflineRegister_Description4 {
            get {
                return ResourceManager.GetString("IDS_License_OfflineRegister_Description4", resourceCulture);
            }
        }

        public static string IDS_License_OfflineRegister_FailedTitle {
            get {
                return ResourceManager.GetString("IDS_License_OfflineRegister_FailedTitle", resourceCulture);
            }
        }

        public static string IDS_License_OfflineRegister_PCFootFileSave {
            get {
                return ResourceManager.GetString("IDS_License_OfflineRegister_PCFootFileSave", resourceCulture);
            }
        }

        public static string IDS_License_OfflineRegister_PCFootPrintFileSave {
            get {
                return ResourceManager.GetString("IDS_License_OfflineRegister_PCFootPrintFileSave", resourceCulture);
            }
        }

        public static string IDS_License_OfflineRegister_RegisterLicense {
            get {
                return ResourceManager.GetString("IDS_License_OfflineRegister_RegisterLicense", resourceCulture);
            }
        }

        public static string IDS_License_OfflineRegister_Title {
            get {
                return ResourceManager.GetString("IDS_License_OfflineRegister_Title", resourceCulture);
            }
        }

        public static string IDS_License_OnlineRegister_Progress {
            get {
                return ResourceManager.GetString("IDS_License_OnlineRegister_Progress", resourceCulture);
            }
        }

        public static string IDS_License_Register_InputLicenseID {
            get {
                return ResourceManager.GetString("IDS_License_Register_InputLicenseID", resourceCulture);
            }
        }

        public static string IDS_License_Register_LicenseID {
            get {
                return ResourceManager.GetString("IDS_License_Register_LicenseID", resourceCulture);
            }
        }

        public static string IDS_License_Register_Next {
            get {
                return ResourceManager.GetString("IDS_License_Register_Next", resourceCulture);
            }
        }

        public static string IDS_License_Register_OfflineRegister {
            get {
                return ResourceManager.GetString("IDS_License_Register_OfflineRegister", resourceCulture);
            }
        }

        public static string IDS_License_Register_OK {
            get {
                return ResourceManager.GetString("IDS_License_Register_OK", resourceCulture);
            }
        }

        public static string IDS_License_Register_OnlineRegister {
            get {
                return ResourceManager.GetString("IDS_License_Register_OnlineRegister", resourceCulture);
            }
        }

        public static string IDS_License_Register_RegisterTrialLicense {
            get {
                return ResourceManager.GetString("IDS_License_Register_RegisterTrialLicense", resourceCulture);
            }
        }

        public static string IDS_License_Register_Return {
            get {
                return ResourceManager.GetString("IDS_License_Register_Return", resourceCulture);
            }
        }

        public static string IDS_License_Register_Title {
            get {
                return ResourceManager.GetString("IDS_License_Register_Title", resourceCulture);
            }
        }

        public static string IDS_License_UserPortalTitle {
            get {
                return ResourceManager.GetString("IDS_License_UserPortalTitle", resourceCulture);
            }
        }

        public static string IDS_License_UserPotalLink {
            get {
                return ResourceManager.GetString("IDS_License_UserPotalLink", resourceCulture);
            }
        }

        public static string IDS_LicenseAlertMsg_AlertDispDay {
            get {
                return ResourceManager.GetString("IDS_LicenseAlertMsg_AlertDispDay", resourceCulture);
            }
        }

        public static string IDS_LicenseAlertMsg_LicenseExpired {
            get {
                return ResourceManager.GetString("IDS_LicenseAlertMsg_LicenseExpired", resourceCulture);
            }
        }

        public static string IDS_LicenseAlertMsg_TrialAllFeat {
            get {
                return ResourceManager.GetString("IDS_LicenseAlertMsg_TrialAllFeat", resourceCulture);
            }
        }

        public static string IDS_LicenseAlertMsg_TrialF2Limit {
            get {
                return ResourceManager.GetString("IDS_LicenseAlertMsg_TrialF2Limit", resourceCulture);
            }
        }

        public static string IDS_LicenseAlertMsg_TrialLimit {
            get {
                return ResourceManager.GetString("IDS_LicenseAlertMsg_TrialLimit", resourceCulture);
            }
        }

        public static string IDS_LicenseChecking_Expire {
            get {
                return ResourceManager.GetString("IDS_LicenseChecking_Expire", resourceCulture);
            }
        }

        public static string IDS_LicenseChecking_Export {
            get {
                return ResourceManager.GetString("IDS_LicenseChecking_Export", resourceCulture);
            }
        }

        public static string IDS_LicenseChecking_Import {
            get {
                return ResourceManager.GetString("IDS_LicenseChecking_Import", resourceCulture);
            }
        }

        public static string IDS_LicenseChecking_NoValidLicenseMsg {
            get {
                return ResourceManager.GetString("IDS_LicenseChecking_NoValidLicenseMsg", resourceCulture);
            }
        }

        public static string IDS_LicenseChecking_Problem_Mail {
            get {
                return ResourceManager.GetString("IDS_LicenseChecking_Problem_Mail", resourceCulture);
            }
        }

        public static string IDS_LicenseChecking_Step1 {
            get {
                return ResourceManager.GetString("IDS_LicenseChecking_Step1", resourceCulture);
            }
        }

        public static string IDS_LicenseChecking_Step2 {
            get {
                return ResourceManager.GetString("IDS_LicenseChecking_Step2", resourceCulture);
            }
        }

        public static string IDS_LicenseChecking_Step3 {
            get {
                return ResourceManager.GetString("IDS_LicenseChecking_Step3", resourceCulture);
            }
        }

        public static string IDS_LicenseChecking_StepDescription {
            get {
                return ResourceManager.GetString("IDS_LicenseChecking_StepDescription", resourceCulture);
            }
        }

        public static string IDS_LicenseDll_ErrorMsg {
            get {
                return ResourceManager.GetString("IDS_LicenseDll_ErrorMsg", resourceCulture);
            }
        }

        public static string IDS_LicenseError_ApptypeMissMatch {
            get {
                return ResourceManager.GetString("IDS_LicenseError_ApptypeMissMatch", resourceCulture);
            }
        }

        public static string IDS_LicenseError_ClockTampFound {
            get {
                return ResourceManager.GetString("IDS_LicenseError_ClockTampFound", resourceCulture);
            }
        }

        public static string IDS_LicenseError_DuplicatedLicense {
            get {
                return ResourceManager.GetString("IDS_LicenseError_DuplicatedLicense", resourceCulture);
            }
        }

        public static string IDS_LicenseError_EID_Disabled {
            get {
                return ResourceManager.GetString("IDS_LicenseError_EID_Disabled", resourceCulture);
            }
        }

        public static string IDS_LicenseError_EID_DraftState {
            get {
                return ResourceManager.GetString("IDS_LicenseError_EID_DraftState", resourceCulture);
            }
        }

        public static string IDS_LicenseError_EIDNotExist {
            get {
                return ResourceManager.GetString("IDS_LicenseError_EIDNotExist", resourceCulture);
            }
        }

        public static string IDS_LicenseError_EidValidityExpired {
            get {
                return ResourceManager.GetString("IDS_LicenseError_EidValidityExpired", resourceCulture);
            }
        }

        public static string IDS_LicenseError_FeatureNotFound {
            get {
                return ResourceManager.GetString("IDS_LicenseError_FeatureNotFound", resourceCulture);
            }
        }

        public static string IDS_LicenseError_InvalidLicenseKey {
            get {
                return ResourceManager.GetString("IDS_LicenseError_InvalidLicenseKey", resourceCulture);
            }
        }

        public static string IDS_LicenseError_LicenseAuthFailed {
            get {
                return ResourceManager.GetString("IDS_LicenseError_LicenseAuthFailed", resourceCulture);
            }
        }

        public static string IDS_LicenseError_LicenseCommonError {
            get {
                return ResourceManager.GetString("IDS_LicenseError_LicenseCommonError", resourceCulture);
            }
        }

        public static string IDS_LicenseError_LicenseExpired {
            get {
                return ResourceManager.GetString("IDS_LicenseError_LicenseExpired", resourceCulture);
            }
        }

        public static string IDS_LicenseError_licenseInUse {
            get {
                return ResourceManager.GetString("IDS_LicenseError_licenseInUse", resourceCulture);
            }
        }

        public static string IDS_LicenseError_LicenseInvalidLockCode {
            get {
                return ResourceManager.GetString("IDS_LicenseError_LicenseInvalidLockCode", resourceCulture);
            }
        }

        public static string IDS_LicenseError_LicenseNotActivation {
            get {
                return ResourceManager.GetString("IDS_LicenseError_LicenseNotActivation", resourceCulture);
            }
        }

        public static string IDS_LicenseError_LicenseNotFound {
            get {
                return ResourceManager.GetString("IDS_LicenseError_LicenseNotFound", resourceCulture);
            }
        }

        public static string IDS_LicenseError_LicenseNotYetAvailable {
            get {
                return ResourceManager.GetString("IDS_LicenseError_LicenseNotYetAvailable", resourceCulture);
            }
        }
    }
}
