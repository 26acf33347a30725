/*
 * Shows the tutorial tabs in an overlay and keeps track of the selected tab. When a tutorial is
 * picked, it asks for confirmation and then opens the tutorial's sample data folder and its
 * document. OpenTutorialCmd passes a TutorialItem to OnOpenTutorial, which logs the choice and
 * shows an OK/Cancel overlay box. That box's callback calls OpenTutorial only on OK. CloseCmd only
 * raises CloseEvent, so closing the overlay is left to whoever subscribes.
 */
namespace SodaGui.ViewModels.Overlay
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Input;
    using SodaGui.Models;
    using SodaGui.Properties;
    using SodaGui.Utility;
    using SodaGui.ViewModels.Bases;
    using SodaGui.ViewModels.Commands;
    using SodaGui.ViewModels.Components;
    using SodaGui.ViewModels.Items;

    /// <summary>
    /// チュートリアル（サンプル）一覧画面のViewModel
    /// </summary>
    public class SamplesViewModel : SharedPropertyBase
    {
        /// <summary>
        /// 選択タブインデックス
        /// </summary>
        private int selectedTabIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="SamplesViewModel"/> class.
        /// </summary>
        /// <param name="tutorialTabs">チュートリアルのタブ</param>
        /// <param name="tutorialTabIndex">最初に選択するタブのインデックス</param>
        public SamplesViewModel(List<TutorialTabViewModel> tutorialTabs, int tutorialTabIndex)
        {
            this.TutorialTabs = tutorialTabs;
            // An out-of-range start index falls back to the first tab. For example, with 3 tabs,
            // index 3 or -1 both give 0. The list itself must be non-null because its Count is
            // read here.
            this.SelectedTabIndex = (0 <= tutorialTabIndex && tutorialTabIndex < tutorialTabs.Count) ? tutorialTabIndex : 0;
            // CanExecute is true only for a TutorialItem parameter, so bindings that pass anything
            // else leave the command disabled.
            this.OpenTutorialCmd = new SimpleCommand(this.OnOpenTutorial, p => p is TutorialItem);
            this.CloseCmd = new SimpleCommand(p => this.CloseEvent?.Invoke());
        }

        /// <summary>
        /// クローズイベント
        /// </summary>
        public event Action CloseEvent;

        /// <summary>
        /// チュートリアルを開くコマンド（パラメータは TutorialItem）
        /// </summary>
        public ICommand OpenTutorialCmd { get; private set; }

        /// <summary>
        /// 閉じるコマンド
        /// </summary>
        public ICommand CloseCmd { get; private set; }

        /// <summary>
        /// チュートリアルのタブ
        /// </summary>
        public List<TutorialTabViewModel> TutorialTabs { get; private set; }

        /// <summary>
        /// 選択タブインデックス
        /// </summary>
        public int SelectedTabIndex
        {
            get { return this.selectedTabIndex; }
            set { this.SetProperty(ref this.selectedTabIndex, value); }
        }

        /// <summary>
        /// チュートリアルを開くか確認し、チュートリアルの資料とサンプルデータのフォルダを開く
        /// </summary>
        /// <param name="parameter">TutorialItem</param>
        private void OnOpenTutorial(object parameter)
        {
            var item = parameter as TutorialItem;
            if (item == null)
            {
                return;
            }

            // The tracked event name carries the item's ID, so each tutorial is logged as its own
            // event.
            LogSendManager.TrackEvent("TutorialSelect_" + item.ID);
            MsgBoxPresenter.ShowOverlayMessageBox(
                "IDS_Tutorial_OpenConfirmation_Desc",
                item.Title,
                Resources.IDS_Tutorial_OpenConfirmation_Desc,
                (state, param) =>
                {
                    // Cancel or any other result does nothing; folders and documents open only
                    // after OK.
                    if (state == MsgResultState.OK)
                    {
                        this.OpenTutorial(item);
                    }
                },
                MsgButtonStyle.OKCancel,
                okLabel: Resources.IDS_Tutorial_OpenConfirmation_Ok,
                cancelLabel: Resources.IDS_Tutorial_OpenConfirmation_Cancel);
        }

        /// <summary>
        /// チュートリアルの資料（ユーザーズガイドのフォルダ内）とサンプルデータのフォルダ（ドキュメントフォルダ内）を開く
        /// </summary>
        /// <param name="item">チュートリアル</param>
        private void OpenTutorial(TutorialItem item)
        {
            try
            {
                // A tutorial without a subdirectory skips the sample folder and only opens its
                // document.
                if (!string.IsNullOrEmpty(item.Subdir))
                {
                    FileUtility.OpenFileDirectory(Path.Combine(FileUtility.GetDocPath(), item.Subdir));
                }

                // Process.Start hands the combined path to the shell, which opens the document
                // with the application associated with its type.
                System.Diagnostics.Process.Start(Path.Combine(FileUtility.GetTutorialDocPath(false), item.Path));
            }
            catch (Exception e)
            {
                // A failure in either step is logged with its message and shown as one generic
                // file-open error. If opening the folder throws, the document is not attempted.
                Logger.Error(string.Format("[Error] OpenTutorial ErrorMessage = '{0}'", e.Message));
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_ErrorMsg_FileOpenFailed", null, Resources.IDS_ErrorMsg_FileOpenFailed);
            }
        }
    }
}
