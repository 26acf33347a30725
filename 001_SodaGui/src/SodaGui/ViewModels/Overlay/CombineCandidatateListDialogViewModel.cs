/*
 * View model for the dialog that lists the candidates the user added. The constructor turns each
 * input string into a bracketed display entry. The help command opens a manual file from the
 * tutorial document folder. The close command dismisses the OverlayOnOverlayViewModel layer.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// CombineCandidatateListDialogを表示するViewModelクラス
    /// </summary>
    public class CombineCandidatateListDialogViewModel
    {
        public CombineCandidatateListDialogViewModel(List<string> addList)
        {
            this.CloseCmd = new SimpleCommand(OnClose);
            this.AddCandidateList = new ObservableCollection<string>();
            this.HelpCandidateCmd = new SimpleCommand(OnHelpCandidate);

            // Each item goes through StringExtension.ConvertLineCodeSpace and is wrapped in corner
            // brackets, so "A" shows as 「A」 if the conversion leaves it unchanged. Order and
            // duplicates from addList are kept, and a null addList throws here.
            foreach (var item in addList)
            {
                string add = string.Empty;

                add += "「";
                add += StringExtension.ConvertLineCodeSpace(item);
                add += "」";

                this.AddCandidateList.Add(add);
            }
        }

        private void OnHelpCandidate(object parameter)
        {
            LogSendManager.TrackEvent("OnHelpCandidate");

            // The path joins the folder from GetTutorialDocPath(false) with the manual's file name
            // from the resources. Process.Start then opens it with its associated application.
            var filePath = Path.Combine(FileUtility.GetTutorialDocPath(false), Resources.IDS_CandidateManual_Path);

            try
            {
                Process.Start(filePath);
            }
            catch
            {
                // Every exception from Process.Start is caught and reported in an OK-only overlay
                // message box instead of propagating.
                MsgBoxPresenter.ShowOverlayMessageBox(
                    "IDS_ErrorMsg_FileOpenFailed",
                    null,
                    Resources.IDS_ErrorMsg_FileOpenFailed,
                    null,
                    MsgButtonStyle.OK,
                    HorizontalAlignment.Center,
                    MsgBoxTextColor.Black,
                    null,
                    null,
                    true,
                    true,
                    false,
                    null,
                    "",
                    "",
                    "",
                    "",
                    false,
                    true);
            }
        }

        private void OnClose(object parameter)
        {
            // Only the OverlayOnOverlayViewModel layer is closed.
            OverlayOnOverlayViewModel.Instance.CloseOverlay();
        }

        /// <summary>
        /// 閉じるボタンタップ時のコマンドプロパティ
        /// </summary>
        public ICommand CloseCmd { get; private set; }


        /// <summary>
        /// 候補リストにて使い方を表示をクリックした時のハンドラ
        /// </summary>
        public ICommand HelpCandidateCmd { get; private set; }

        /// <summary>
        /// ユーザが追加した列リスト
        /// </summary>
        public ObservableCollection<string> AddCandidateList { get; private set; }
    }
}
