namespace SodaGui.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使って自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    public partial class Resources
    {

        public static string IDS_CustomReadFile_InputFile
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomReadFile_InputFile", resourceCulture);
            }
        }

        public static string IDS_CustomReadFile_ReadCancel
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomReadFile_ReadCancel", resourceCulture);
            }
        }

        public static string IDS_CustomReadFile_SetDataFormat
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomReadFile_SetDataFormat", resourceCulture);
            }
        }

        public static string IDS_CustomReadFile_SetDataType
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomReadFile_SetDataType", resourceCulture);
            }
        }

        public static string IDS_CustomReadFile_TimelineDataTab
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomReadFile_TimelineDataTab", resourceCulture);
            }
        }

        public static string IDS_CustomReadFile_VerticalJoinCautionMsg
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomReadFile_VerticalJoinCautionMsg", resourceCulture);
            }
        }

        public static string IDS_CustomTab_CreateCustom_HelpDirID
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomTab_CreateCustom_HelpDirID", resourceCulture);
            }
        }

        public static string IDS_CustomTab_CreateCustom_HelpLabel
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomTab_CreateCustom_HelpLabel", resourceCulture);
            }
        }

        public static string IDS_CustomTab_CreateCustom_HelpURL
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomTab_CreateCustom_HelpURL", resourceCulture);
            }
        }

        public static string IDS_CustomTab_CreateStart
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomTab_CreateStart", resourceCulture);
            }
        }

        public static string IDS_CustomTab_Description
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomTab_Description", resourceCulture);
            }
        }

        public static string IDS_CustomTab_Title
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomTab_Title", resourceCulture);
            }
        }

        public static string IDS_CustomTab_UsualyMethod
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomTab_UsualyMethod", resourceCulture);
            }
        }

        public static string IDS_CustomTimelineDataConvertView_Description
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomTimelineDataConvertView_Description", resourceCulture);
            }
        }

        public static string IDS_CustomTimelineDataConvertView_Error
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomTimelineDataConvertView_Error", resourceCulture);
            }
        }

        public static string IDS_CustomWizard_CancelCreateDatasetMsg
        {
            get
            {
                return ResourceManager.GetString("IDS_CustomWizard_CancelCreateDatasetMsg", resourceCulture);
            }
        }

        public static string IDS_DashBoard_License_Message
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoard_License_Message", resourceCulture);
            }
        }

        public static string IDS_DashBoard_License_Message_DispDay
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoard_License_Message_DispDay", resourceCulture);
            }
        }

        public static string IDS_DashBoardF_Description
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoardF_Description", resourceCulture);
            }
        }

        public static string IDS_DashBoardF_HeaderTitle
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoardF_HeaderTitle", resourceCulture);
            }
        }

        public static string IDS_DashBoardF_NewProject
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoardF_NewProject", resourceCulture);
            }
        }

        public static string IDS_DashBoardS_CannotProjectRead
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoardS_CannotProjectRead", resourceCulture);
            }
        }

        public static string IDS_DashBoardS_DelMsg
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoardS_DelMsg", resourceCulture);
            }
        }

        public static string IDS_DashBoardS_DelMsg_Cancel
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoardS_DelMsg_Cancel", resourceCulture);
            }
        }

        public static string IDS_DashBoardS_DelMsg_OK
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoardS_DelMsg_OK", resourceCulture);
            }
        }

        public static string IDS_DashBoardS_HeaderTitle
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoardS_HeaderTitle", resourceCulture);
            }
        }

        public static string IDS_DashBoardS_LastUpdate
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoardS_LastUpdate", resourceCulture);
            }
        }

        public static string IDS_DashBoardS_MenuDelete
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoardS_MenuDelete", resourceCulture);
            }
        }

        public static string IDS_DashBoardS_MenuEdit
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoardS_MenuEdit", resourceCulture);
            }
        }

        public static string IDS_DashBoardS_ModelLoad_Failed
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoardS_ModelLoad_Failed", resourceCulture);
            }
        }

        public static string IDS_DashBoardS_NewProject
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoardS_NewProject", resourceCulture);
            }
        }

        public static string IDS_DashBoardS_NewProject_Failed
        {
            get
            {
                return ResourceManager.GetString("IDS_DashBoardS_NewProject_Failed", resourceCulture);
            }
        }

        public static string IDS_DataCombin_EvalOutPutName
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombin_EvalOutPutName", resourceCulture);
            }
        }

        public static string IDS_DataCombin_LearnOutPutName
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombin_LearnOutPutName", resourceCulture);
            }
        }

        public static string IDS_DataCombin_PredictOutPutName
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombin_PredictOutPutName", resourceCulture);
            }
        }

        public static string IDS_DataCombine_AppliedTrainDataName
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombine_AppliedTrainDataName", resourceCulture);
            }
        }

        public static string IDS_DataCombine_DragAndDropMsg_Line1
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombine_DragAndDropMsg_Line1", resourceCulture);
            }
        }

        public static string IDS_DataCombine_DragAndDropMsg_Line2
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombine_DragAndDropMsg_Line2", resourceCulture);
            }
        }

        public static string IDS_DataCombine_Help
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombine_Help", resourceCulture);
            }
        }

        public static string IDS_Datacombine_HowtoCreateFile
        {
            get
            {
                return ResourceManager.GetString("IDS_Datacombine_HowtoCreateFile", resourceCulture);
            }
        }

        public static string IDS_Datacombine_ManualPath
        {
            get
            {
                return ResourceManager.GetString("IDS_Datacombine_ManualPath", resourceCulture);
            }
        }

        public static string IDS_DataCombine_PreviewPage_Title
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombine_PreviewPage_Title", resourceCulture);
            }
        }

        public static string IDS_DatacombineCaution_ToolTip
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineCaution_ToolTip", resourceCulture);
            }
        }

        public static string IDS_DataCombineCautionDlg_AddAllItem
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineCautionDlg_AddAllItem", resourceCulture);
            }
        }

        public static string IDS_DataCombineCautionDlg_AutoSelect
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineCautionDlg_AutoSelect", resourceCulture);
            }
        }

        public static string IDS_DataCombineCautionDlg_Title
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineCautionDlg_Title", resourceCulture);
            }
        }

        public static string IDS_DataCombineDataInput_AddData
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineDataInput_AddData", resourceCulture);
            }
        }

        public static string IDS_DataCombineDataInput_AddItemConfirm
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineDataInput_AddItemConfirm", resourceCulture);
            }
        }

        public static string IDS_DataCombineDataInput_AddItemDescription
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineDataInput_AddItemDescription", resourceCulture);
            }
        }

        public static string IDS_DataCombineDataInput_ConfirmPreview
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineDataInput_ConfirmPreview", resourceCulture);
            }
        }

        public static string IDS_DataCombineDataInput_Description
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineDataInput_Description", resourceCulture);
            }
        }

        public static string IDS_DataCombineDataInput_DragAndDrop
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineDataInput_DragAndDrop", resourceCulture);
            }
        }

        public static string IDS_DataCombineDataInput_Help
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineDataInput_Help", resourceCulture);
            }
        }

        public static string IDS_DataCombineDataInput_TakeOverLearnFile
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineDataInput_TakeOverLearnFile", resourceCulture);
            }
        }

        public static string IDS_DataCombineError_AlreadyCombineData
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineError_AlreadyCombineData", resourceCulture);
            }
        }

        public static string IDS_DataCombineError_DuplicateJoinKey
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineError_DuplicateJoinKey", resourceCulture);
            }
        }

        public static string IDS_DataCombineError_DuplicateJoinKey_Sub
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineError_DuplicateJoinKey_Sub", resourceCulture);
            }
        }

        public static string IDS_DataCombineError_FaileCreateCombineData
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineError_FaileCreateCombineData", resourceCulture);
            }
        }

        public static string IDS_DataCombineError_FailedChangeFile
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineError_FailedChangeFile", resourceCulture);
            }
        }

        public static string IDS_DataCombineError_FailedDataCombine
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineError_FailedDataCombine", resourceCulture);
            }
        }

        public static string IDS_DataCombineError_FailedDelete
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineError_FailedDelete", resourceCulture);
            }
        }

        public static string IDS_DataCombineError_FailedLoadPredictFile
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineError_FailedLoadPredictFile", resourceCulture);
            }
        }

        public static string IDS_DataCombineError_FailedMultDropDataCombine
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineError_FailedMultDropDataCombine", resourceCulture);
            }
        }

        public static string IDS_DataCombineError_JoinKeyTypeMismatch
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineError_JoinKeyTypeMismatch", resourceCulture);
            }
        }

        public static string IDS_DataCombineError_JoinKeyTypeMismatch_Sub
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineError_JoinKeyTypeMismatch_Sub", resourceCulture);
            }
        }

        public static string IDS_DataCombineError_NotFindLearnedFile
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineError_NotFindLearnedFile", resourceCulture);
            }
        }

        public static string IDS_DataCombineError_SelectPredictonFileNotUsed
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineError_SelectPredictonFileNotUsed", resourceCulture);
            }
        }

        public static string IDS_DataCombineErrorDlg_CreateDataCombineFileHelp
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineErrorDlg_CreateDataCombineFileHelp", resourceCulture);
            }
        }

        public static string IDS_DataCombineErrorDlg_OpenHtml
        {
            get
            {
                return ResourceManager.GetString("IDS_DataCombineErrorDlg_OpenHtml", resourceCulture);
            }
        }

        public static string IDS_DatacombineGenName_AvgTime_Between
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineGenName_AvgTime_Between", resourceCulture);
            }
        }

        public static string IDS_DatacombineGenName_Count
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineGenName_Count", resourceCulture);
            }
        }

        public static string IDS_DatacombineGenName_First
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineGenName_First", resourceCulture);
            }
        }

        public static string IDS_DatacombineGenName_Last
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineGenName_Last", resourceCulture);
            }
        }

        public static string IDS_DatacombineGenName_Last3Mean
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineGenName_Last3Mean", resourceCulture);
            }
        }

        public static string IDS_DatacombineGenName_LenMax
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineGenName_LenMax", resourceCulture);
            }
        }

        public static string IDS_DatacombineGenName_LenMean
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineGenName_LenMean", resourceCulture);
            }
        }

        public static string IDS_DatacombineGenName_Max
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineGenName_Max", resourceCulture);
            }
        }

        public static string IDS_DatacombineGenName_Mean
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineGenName_Mean", resourceCulture);
            }
        }

        public static string IDS_DatacombineGenName_Min
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineGenName_Min", resourceCulture);
            }
        }

        public static string IDS_DatacombineGenName_Mode
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineGenName_Mode", resourceCulture);
            }
        }

        public static string IDS_DatacombineGenName_Mode_Ratio
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineGenName_Mode_Ratio", resourceCulture);
            }
        }

        public static string IDS_DatacombineGenName_n_Unique
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineGenName_n_Unique", resourceCulture);
            }
        }

        public static string IDS_DatacombineGenName_Std
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineGenName_Std", resourceCulture);
            }
        }

        public static string IDS_DatacombineTutorial_DescriptionMain
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineTutorial_DescriptionMain", resourceCulture);
            }
        }

        public static string IDS_DatacombineTutorial_DescriptionSub
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineTutorial_DescriptionSub", resourceCulture);
            }
        }

        public static string IDS_DatacombineTutorial_NextDataCombine
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineTutorial_NextDataCombine", resourceCulture);
            }
        }

        public static string IDS_DatacombineTutorial_Title
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacombineTutorial_Title", resourceCulture);
            }
        }

        public static string IDS_DatacomineTooltip_Msg
        {
            get
            {
                return ResourceManager.GetString("IDS_DatacomineTooltip_Msg", resourceCulture);
            }
        }

        public static string IDS_DataDragInput_DataFile
        {
            get
            {
                return ResourceManager.GetString("IDS_DataDragInput_DataFile", resourceCulture);
            }
        }

        public static string IDS_DataInsight_HeaderTitle
        {
            get
            {
                return ResourceManager.GetString("IDS_DataInsight_HeaderTitle", resourceCulture);
            }
        }

        public static string IDS_DataInsight_SummaryFileName
        {
            get
            {
                return ResourceManager.GetString("IDS_DataInsight_SummaryFileName", resourceCulture);
            }
        }

        public static string IDS_DataPetternImage_MainEvalName
        {
            get
            {
                return ResourceManager.GetString("IDS_DataPetternImage_MainEvalName", resourceCulture);
            }
        }

        public static string IDS_DataPetternImage_MainName
        {
            get
            {
                return ResourceManager.GetString("IDS_DataPetternImage_MainName", resourceCulture);
            }
        }

        public static string IDS_DataPetternImage_MainPredName
        {
            get
            {
                return ResourceManager.GetString("IDS_DataPetternImage_MainPredName", resourceCulture);
            }
        }

        public static string IDS_DataPetternImage_RelationName
        {
            get
            {
                return ResourceManager.GetString("IDS_DataPetternImage_RelationName", resourceCulture);
            }
        }

        public static string IDS_Dataset_CancelCreateDatasetMsg
        {
            get
            {
                return ResourceManager.GetString("IDS_Dataset_CancelCreateDatasetMsg", resourceCulture);
            }
        }

        public static string IDS_Dataset_ContentName
        {
            get
            {
                return ResourceManager.GetString("IDS_Dataset_ContentName", resourceCulture);
            }
        }

        public static string IDS_Dataset_EvalOutputName
        {
            get
            {
                return ResourceManager.GetString("IDS_Dataset_EvalOutputName", resourceCulture);
            }
        }

        public static string IDS_Dataset_HeaderTitle
        {
            get
            {
                return ResourceManager.GetString("IDS_Dataset_HeaderTitle", resourceCulture);
            }
        }

        public static string IDS_Dataset_OutputFileName
        {
            get
            {
                return ResourceManager.GetString("IDS_Dataset_OutputFileName", resourceCulture);
            }
        }

        public static string IDS_DatasetAnothorFile_ErrorMsg
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetAnothorFile_ErrorMsg", resourceCulture);
            }
        }

        public static string IDS_DatasetCreate_AddProcessTitle
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreate_AddProcessTitle", resourceCulture);
            }
        }

        public static string IDS_DatasetCreate_CancelMsg
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreate_CancelMsg", resourceCulture);
            }
        }

        public static string IDS_DatasetCreate_DataCreateTitle
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreate_DataCreateTitle", resourceCulture);
            }
        }

        public static string IDS_DatasetCreate_SeriesCountTooMuch
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreate_SeriesCountTooMuch", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateComplete_Complete
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateComplete_Complete", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateComplete_CreateModel
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateComplete_CreateModel", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateComplete_NotReadPreview
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateComplete_NotReadPreview", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateComplete_Title
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateComplete_Title", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateSameProcessStep_Title
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateSameProcessStep_Title", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateTypeSelect_HelpCustomPopup__Description
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateTypeSelect_HelpCustomPopup__Description", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateTypeSelect_HelpCustomPopup_LinkText
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateTypeSelect_HelpCustomPopup_LinkText", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateTypeSelect_HelpCustomPopup_LinkURL
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateTypeSelect_HelpCustomPopup_LinkURL", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateTypeSelect_HelpCustomPopup_Title
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateTypeSelect_HelpCustomPopup_Title", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateTypeSelect_TabName_Custom
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateTypeSelect_TabName_Custom", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateTypeSelect_TabName_Template
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateTypeSelect_TabName_Template", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateWizard_FileDandD
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateWizard_FileDandD", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateWizard_FileSelect
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateWizard_FileSelect", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateWizard_Next
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateWizard_Next", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateWizard_OrText
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateWizard_OrText", resourceCulture);
            }
        }

        public static string IDS_DatasetCreateWizard_Return
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetCreateWizard_Return", resourceCulture);
            }
        }

        public static string IDS_DatasetEvalFile_DispName
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetEvalFile_DispName", resourceCulture);
            }
        }

        public static string IDS_DatasetExport_AllFile
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetExport_AllFile", resourceCulture);
            }
        }

        public static string IDS_DatasetExport_CompleteMsg
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetExport_CompleteMsg", resourceCulture);
            }
        }

        public static string IDS_DatasetExport_ConfirmMsg
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetExport_ConfirmMsg", resourceCulture);
            }
        }

        public static string IDS_DatasetExport_DatasetOnly
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetExport_DatasetOnly", resourceCulture);
            }
        }

        public static string IDS_DatasetExport_FailedMsg
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetExport_FailedMsg", resourceCulture);
            }
        }

        public static string IDS_DatasetExport_RefDirName
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetExport_RefDirName", resourceCulture);
            }
        }

        public static string IDS_DatasetImport_Complete
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetImport_Complete", resourceCulture);
            }
        }

        public static string IDS_DatasetImport_Failed
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetImport_Failed", resourceCulture);
            }
        }

        public static string IDS_DatasetResult_CreatePredictionModel
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetResult_CreatePredictionModel", resourceCulture);
            }
        }

        public static string IDS_DatasetResultCreateModel_NoModelMsg
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetResultCreateModel_NoModelMsg", resourceCulture);
            }
        }

        public static string IDS_DatasetResultDataType_BeforeDataJoinDataType
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetResultDataType_BeforeDataJoinDataType", resourceCulture);
            }
        }

        public static string IDS_DatasetResultDataType_BeforeDataType
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetResultDataType_BeforeDataType", resourceCulture);
            }
        }

        public static string IDS_DatasetResultDataType_Column
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetResultDataType_Column", resourceCulture);
            }
        }

        public static string IDS_DatasetResultDataType_DataType
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetResultDataType_DataType", resourceCulture);
            }
        }

        public static string IDS_DatasetResultStep_NoStepMsg
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetResultStep_NoStepMsg", resourceCulture);
            }
        }

        public static string IDS_DatasetResultStep_Parameter
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetResultStep_Parameter", resourceCulture);
            }
        }

        public static string IDS_DatasetResultStep_TargetProcess
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetResultStep_TargetProcess", resourceCulture);
            }
        }

        public static string IDS_DatasetSetting_NoDatasetMessage
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetSetting_NoDatasetMessage", resourceCulture);
            }
        }

        public static string IDS_DatasetSetting_NoDatasetMessageHelpButtonLabel
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetSetting_NoDatasetMessageHelpButtonLabel", resourceCulture);
            }
        }

        public static string IDS_DatasetSetting_NoDatasetMessageTitle
        {
            get
            {
                return ResourceManager.GetString("IDS_DatasetSetting_NoDatasetMessageTitle", resourceCulture);
            }
        }

        public static string IDS_DateTime_YMDFormat
        {
            get
            {
                return ResourceManager.GetString("IDS_DateTime_YMDFormat", resourceCulture);
            }
        }

        public static string IDS_DateTime_YMDFormat2
        {
            get
            {
                return ResourceManager.GetString("IDS_DateTime_YMDFormat2", resourceCulture);
            }
        }

        public static string IDS_Default_License_Name
        {
            get
            {
                return ResourceManager.GetString("IDS_Default_License_Name", resourceCulture);
            }
        }

        public static string IDS_DialogClose
        {
            get
            {
                return ResourceManager.GetString("IDS_DialogClose", resourceCulture);
            }
        }

        public static string IDS_DirectoryName_NoProjectModelFolder
        {
            get
            {
                return ResourceManager.GetString("IDS_DirectoryName_NoProjectModelFolder", resourceCulture);
            }
        }

        public static string IDS_DirectoryName_SampleData
        {
            get
            {
                return ResourceManager.GetString("IDS_DirectoryName_SampleData", resourceCulture);
            }
        }

        public static string IDS_DispModelFolder_Message
        {
            get
            {
                return ResourceManager.GetString("IDS_DispModelFolder_Message", resourceCulture);
            }
        }

        public static string IDS_DownloadConfirmDlg_Download
        {
            get
            {
                return ResourceManager.GetString("IDS_DownloadConfirmDlg_Download", resourceCulture);
            }
        }

        public static string IDS_DownloadConfirmDlg_NotDownload
        {
            get
            {
                return ResourceManager.GetString("IDS_DownloadConfirmDlg_NotDownload", resourceCulture);
            }
        }

        public static string IDS_Enum_EffectivenessOrderType_Negative
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_EffectivenessOrderType_Negative", resourceCulture);
            }
        }

        public static string IDS_Enum_EffectivenessOrderType_Positive
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_EffectivenessOrderType_Positive", resourceCulture);
            }
        }

        public static string IDS_Enum_EffectivenessOrderType_Total
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_EffectivenessOrderType_Total", resourceCulture);
            }
        }

        public static string IDS_Enum_EvaluationType_Accuracy
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_EvaluationType_Accuracy", resourceCulture);
            }
        }

        public static string IDS_Enum_EvaluationType_AUC
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_EvaluationType_AUC", resourceCulture);
            }
        }

        public static string IDS_Enum_EvaluationType_Default
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_EvaluationType_Default", resourceCulture);
            }
        }

        public static string IDS_Enum_EvaluationType_F_measure
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_EvaluationType_F_measure", resourceCulture);
            }
        }

        public static string IDS_Enum_EvaluationType_F_measureAvg
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_EvaluationType_F_measureAvg", resourceCulture);
            }
        }

        public static string IDS_Enum_EvaluationType_MAE
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_EvaluationType_MAE", resourceCulture);
            }
        }

        public static string IDS_Enum_EvaluationType_Precision
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_EvaluationType_Precision", resourceCulture);
            }
        }

        public static string IDS_Enum_EvaluationType_PrecisionAvg
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_EvaluationType_PrecisionAvg", resourceCulture);
            }
        }

        public static string IDS_Enum_EvaluationType_Recall
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_EvaluationType_Recall", resourceCulture);
            }
        }

        public static string IDS_Enum_EvaluationType_RecallAvg
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_EvaluationType_RecallAvg", resourceCulture);
            }
        }

        public static string IDS_Enum_EvaluationType_SelectOrder
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_EvaluationType_SelectOrder", resourceCulture);
            }
        }

        public static string IDS_Enum_PredictionCaseOrderType_Negative
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_PredictionCaseOrderType_Negative", resourceCulture);
            }
        }

        public static string IDS_Enum_PredictionCaseOrderType_Positive
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_PredictionCaseOrderType_Positive", resourceCulture);
            }
        }

        public static string IDS_Enum_PredictionCaseOrderType_Random
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_PredictionCaseOrderType_Random", resourceCulture);
            }
        }

        public static string IDS_Enum_PredictionHistoryAction_Delete
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_PredictionHistoryAction_Delete", resourceCulture);
            }
        }

        public static string IDS_Enum_PredictionHistoryAction_Open
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_PredictionHistoryAction_Open", resourceCulture);
            }
        }

        public static string IDS_Enum_PredictionType_BinaryClassification
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_PredictionType_BinaryClassification", resourceCulture);
            }
        }

        public static string IDS_Enum_PredictionType_MultiClassification
        {
            get
            {
                return ResourceManager.GetString("IDS_Enum_PredictionType_MultiClassification", resourceCulture);
            }
        }
    }
}
