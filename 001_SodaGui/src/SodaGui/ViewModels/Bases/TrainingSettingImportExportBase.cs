/*
 * Base for training wizard pages that export and import training settings as JSON. Export first
 * has the subclass register the page's current settings, then writes them through
 * TrainingSettingManager to a file chosen in a save dialog. Import reads a file chosen in an open
 * dialog, registers the result with TrainingSettingManager, and asks the subclass to apply it. The
 * subclass collects messages for any parts it could not apply. Each outcome is reported in an OK
 * message box, and exceptions are caught, shown and logged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Overlay;

namespace SodaGui.ViewModels.Bases
{
    internal abstract class TrainingSettingImportExportBase : TrainingWizardPageViewModelBase
    {
        // 継承プロパティ
        public ICommand ExportTrainingSettingsCmd { get; protected set; }
        public ICommand ImportTrainingSettingsCmd { get; protected set; }

        protected TrainingSettingImportExportBase(TrainingWizardPhase phase) : base(phase)
        {
            ExportTrainingSettingsCmd = new SimpleCommand(OnExportTrainingSettings);
            ImportTrainingSettingsCmd = new SimpleCommand(OnImportTrainingSettings);
        }

        // 継承メソッド

        /// <summary>現在の設定を登録する</summary>
        protected abstract void RegisterCurrentSettings();

        /// <summary>インポートした設定を適用する</summary>
        /// <param name="settingData">インポートした設定内容</param>
        /// <param name="message">適用でエラー発生時のメッセージ</param>
        protected abstract void ApplyImportedSettings(TrainingSetting settingData, ref List<string> message);

        /// <summary>
        /// Moving to the next page registers the page's current settings with the manager, the same
        /// step that export takes first.
        /// </summary>
        public virtual void OnNavigateToNextPage() => RegisterCurrentSettings();

        private void OnExportTrainingSettings(object parameter)
        {
            LogSendManager.TrackEvent("OnExportTrainingSettings");
            try
            {
                // Registering before the dialog opens puts the page's current values into the
                // exported file. The registration also happens when the user then cancels.
                RegisterCurrentSettings();
                SaveFileDialog dlg = new SaveFileDialog()
                {
                    Filter = Resources.IDS_OFD_ColumnInfoJsonFilter,
                    DefaultExt = "json",
                    FileName = "TrainingColumnInfo.json"
                };
                // ShowDialog returns bool?, and anything but true, including null, is treated as a
                // cancel that ends without a message.
                if (dlg.ShowDialog() != true)
                {
                    return;
                }

                TrainingSettingManager.ExportCurrentSettings(dlg.FileName);

                ShowMessageBox("IDS_ModelSetting_Export_Success", Resources.IDS_ModelSetting_Export_Success);
            }
            catch (Exception ex)
            {
                // Any failure, whether in registration, the dialog or writing, shows the failure
                // message and logs only the exception's message.
                ShowMessageBox("IDS_ModelSetting_Export_Failed", Resources.IDS_ModelSetting_Export_Failed);
                string err = ex.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] OnExportTrainingSettings ErrorMessage = '{0}'", err));
            }
        }

        private void OnImportTrainingSettings(object parameter)
        {
            LogSendManager.TrackEvent("OnImportTrainingSettings");
            try
            {
                OpenFileDialog dlg = new OpenFileDialog()
                {
                    Filter = Resources.IDS_OFD_ColumnInfoJsonFilter,
                    DefaultExt = "json",
                };
                if (dlg.ShowDialog() == true)
                {
                    string jsonPath = dlg.FileName;

                    // 適用
                    List<string> msg = new List<string>();
                    TrainingSetting settingData = TrainingSettingManager.ImportSettings(jsonPath);
                    // The settings are registered before the page applies them, so the manager
                    // holds the file's content even when some items fail to apply.
                    TrainingSettingManager.RegisterSettings(settingData);
                    ApplyImportedSettings(settingData, ref msg);

                    // An empty list means every item applied. Otherwise each message goes on its
                    // own line in the partial-success sub-message; for example, two messages give
                    // two lines.
                    if (msg.Count == 0)
                    {
                        ShowMessageBox("IDS_ModelSetting_Import_Success", Resources.IDS_ModelSetting_Import_Success);
                    }
                    else
                    {
                        ShowMessageBox("IDS_ModelSetting_Import_PartiallySuccess", Resources.IDS_ModelSetting_Import_PartiallySuccess, string.Join(Environment.NewLine, msg));
                    }
                }
            }
            catch (Exception ex)
            {
                // If ImportSettings throws, nothing is registered or applied. A throw from a later
                // step stops the steps after it.
                ShowMessageBox("IDS_ModelSetting_Import_Failed", Resources.IDS_ModelSetting_Import_Failed);
                string err = ex.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] OnImportTrainingSettings ErrorMessage = '{0}'", err));
            }
        }

        protected void ShowMessageBox(string messageID, string message, string subMessage = "")
        {
            // Every box uses the OK button style with centred, black text. The caller's subMessage
            // is passed as subMessageLabel, while the subMessage argument itself is null.
            MsgBoxPresenter.ShowMessageBox(
                messageID: messageID,
                title: null,
                message: message,
                subMessage: null,
                btnStyle: MsgButtonStyle.OK,
                hAlignment: HorizontalAlignment.Center,
                messageColor: MsgBoxTextColor.Black,
                btnOKCommand: null,
                btnCancelCommand: null,
                isUnNotice: false,
                showCancel: true,
                closeByResult: true,
                isCenter: false,
                imageSource: null,
                header: "",
                subMessageLabel: subMessage
            );
        }
    }
}
