/*
 * First wizard page, where the user picks the main file of the join. Load fills
 * SelectableFileCollection from the list the model builds out of the shared join-setting wrapper,
 * and preselects the first entry. The selection command unchecks every item and checks the chosen
 * one. On Next, a wait spinner covers the third overlay layer while the selected item's index is
 * passed to the model's RegisterSelectFile on a worker thread; only after that finishes is the
 * next page requested. Back does not return to an earlier page; it raises CancelEvent, which the
 * wizard wires to closing.
 */
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset.Custom.CustomDataJoin;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.Views.Overlay;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom.CustomDataJoin
{
    public class CustomDataJoinFileSelectViewModel : CustomDataJoinWizardViewModelBase
    {
        #region フィールド
        private DataJoinSelectFileItem selectedFileItem;
        #endregion

        #region イベント
        /// <summary>
        /// Raised by OnBack with null; the wizard subscribes its close handler to it, since this
        /// first page has no earlier page to return to.
        /// </summary>
        public Action<object> CancelEvent;
        #endregion

        #region コンストラクタ
        public CustomDataJoinFileSelectViewModel(ProcessHorizontalJoinSettingWrapper joinSettingWrapper)
        {
            JoinSettingWrapper = joinSettingWrapper;
            SelectableFileCollection = new ObservableCollection<DataJoinSelectFileItem>();
            Model = new CustomDataJoinFileSelectModel();
            FileSelectChangeCmd = new SimpleCommand(OnFileSelectChange);
        }
        #endregion

        #region プロパティ
        public ProcessHorizontalJoinSettingWrapper JoinSettingWrapper { get; private set; }

        /// <summary>
        /// 選択可能ファイルコレクション
        /// </summary>
        public ObservableCollection<DataJoinSelectFileItem> SelectableFileCollection { get; private set; }

        public ICommand FileSelectChangeCmd { get; private set; }

        /// <summary>
        /// Holds the current pick, and Load and OnFileSelectChange keep its IsChecked flag set;
        /// OnNext does nothing while it is null.
        /// </summary>
        public DataJoinSelectFileItem SelectedFileItem
        {
            get { return selectedFileItem; }
            set { SetProperty(ref selectedFileItem, value); }
        }

        public CustomDataJoinFileSelectModel Model { get; private set; }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Load()
        {
            try
            {
                base.Load();

                Model.CreateSelectFileItemList(JoinSettingWrapper).ForEach(item =>
                {
                    SelectableFileCollection.Add(item);
                });

                // With an empty list nothing is selected, so SelectedFileItem stays null and a
                // later Next does nothing.
                if (SelectableFileCollection.Any())
                {
                    SelectedFileItem = SelectableFileCollection.FirstOrDefault();
                    SelectedFileItem.IsChecked = true;
                }
            }
            catch (Exception ex)
            {
                var message = Properties.Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (ret, param) =>
                {
                    OverlayOnOverlayViewModel.Instance.CloseOverlay();
                }, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);

                Logger.Error(string.Format("[Error] CustomDataJoinFileSelectViewModel Load Error='{0}'", ex.Message));
            }
        }
        #endregion

        #region 内部処理
        /// <summary>
        /// ファイル選択変更処理
        /// </summary>
        /// <param name="parameter"></param>
        private void OnFileSelectChange(object parameter)
        {
            LogSendManager.TrackEvent("MainFileSelectChange");
            // A parameter of any other type is ignored after the tracking event, leaving the
            // current selection as it is.
            if (parameter is DataJoinSelectFileItem)
            {
                // Clearing every flag first gives radio-button behaviour: with items A, B and C
                // where A is checked, choosing C leaves only C checked.
                foreach (var item in SelectableFileCollection)
                {
                    item.IsChecked = false;
                }

                SelectedFileItem = parameter as DataJoinSelectFileItem;
                SelectedFileItem.IsChecked = true;
            }
        }
        #endregion

        #region オーバーライドメソッド
        /// <summary>
        /// This is async void because it is a command handler. An exception thrown by the awaited
        /// task still comes back into this try block and is caught here.
        /// </summary>
        protected override async void OnNext(object parameter)
        {
            try
            {
                var selectedItem = SelectedFileItem;
                if (selectedItem != null)
                {
                    var overlayViewModel = OverlayOnThirdOverlayViewModel.Instance;
                    var view = new WaitSpinnerView();
                    view.Name += "_DataformatSetting";
                    var viewModel = new WaitSpinnerViewModel();
                    viewModel.Title = Properties.Resources.IDS_Processing_Msg;
                    overlayViewModel.ShowOverlay(view, viewModel);

                    // The model receives a position rather than the item; that position matches
                    // the model's own list from Load, because items were added to the collection
                    // in the same order.
                    var selectFileIndex = SelectableFileCollection.IndexOf(selectedItem);
                    // Registration runs off the UI thread so the spinner can keep drawing. In WPF
                    // the await resumes on the calling context, so base.OnNext, which builds and
                    // pushes the next page, runs back on the UI thread.
                    await Task.Run(() => Model.RegisterSelectFile(JoinSettingWrapper, selectFileIndex));

                    base.OnNext(parameter);

                    // The spinner is closed only after the next page has been pushed, so it also
                    // covers that page's Load.
                    OverlayOnThirdOverlayViewModel.Instance.CloseOverlay();
                }
            }
            catch (Exception ex)
            {
                var message = Properties.Resources.IDS_CustomDatajoin_ErrorMsg;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CustomDatajoin_ErrorMsg", null, message, (ret, param) =>
                {
                    OverlayOnOverlayViewModel.Instance.CloseOverlay();
                }, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);

                Logger.Error(string.Format("[Error] CustomDataJoinFileSelectViewModel OnNext Error='{0}'", ex.Message));
                // The wait overlay is closed on failure too, so it does not stay open behind the
                // error message.
                OverlayOnThirdOverlayViewModel.Instance.CloseOverlay();
            }
        }

        protected override void OnBack(object parameter)
        {
            CancelEvent?.Invoke(null);
        }
        #endregion
    }
}
