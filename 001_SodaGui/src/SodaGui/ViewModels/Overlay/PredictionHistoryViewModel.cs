/*
 * Backs the prediction history overlay. SetTraining copies a training's predictions into checkable
 * PredictionItem rows, and the commands act on those rows. Delete is enabled while at least one
 * row is checked; it asks for confirmation, then removes the checked rows from both the displayed
 * list and Training.Predictions and saves the training. PredictionItems is null until SetTraining
 * runs, so SetTraining has to be called before any command that walks the list.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Commands;

namespace SodaGui.ViewModels.Overlay
{
    public class PredictionHistoryViewModel : SharedPropertyBase
    {
        #region プライベート変数

        /// <summary>
        /// The training whose Predictions list ExecuteDelete edits and saves.
        /// </summary>
        private Training training;

        private ObservableCollection<PredictionItem> predictionItems;

        /// <summary>
        /// Bound state of the select-all check box; OnCheckedChangedAll copies its current value to
        /// each row.
        /// </summary>
        private bool isAllActionTarget;

        #endregion

        #region コンストラクタ

        public PredictionHistoryViewModel()
        {
            CloseCmd = new SimpleCommand(OnClose);
            // CanActionTarget keeps Delete disabled until at least one row is checked.
            DeleteCmd = new SimpleCommand(OnActionTarget, CanActionTarget);
            CheckedChangedAllCmd = new SimpleCommand(OnCheckedChangedAll);
        }

        #endregion

        #region 公開プロパティ

        /// <summary>
        /// チェック一括変更コマンド
        /// </summary>
        public ICommand CheckedChangedAllCmd { get; private set;}

        /// <summary>
        /// チェック変更コマンド
        /// </summary>
        public ICommand CheckedChangedCmd { get; private set;}

        /// <summary>
        ///  削除コマンド
        /// </summary>
        public ICommand DeleteCmd { get; private set; }

        /// <summary>
        /// 閉じるコマンド
        /// </summary>
        public ICommand CloseCmd { get; private set; }


        /// <summary>
        /// Trainingオブジェクト
        /// </summary>
        public Training Training
        {
            get { return this.training; }
            private set
            {
                SetProperty(ref this.training, value);
            }
        }

        /// <summary>
        /// 予測アイテムのリスト
        /// </summary>
        public ObservableCollection<PredictionItem> PredictionItems
        {
            get { return this.predictionItems; }
            set
            {
                SetProperty(ref this.predictionItems, value);
            }
        }

        /// <summary>
        /// 全予測アイテム対象かどうかを示す
        /// </summary>
        public bool IsAllActionTarget
        {
            get { return this.isAllActionTarget; }
            set
            {
                SetProperty(ref this.isAllActionTarget, value);
            }
        }

        #endregion

        /// <summary>
        /// 履歴情報を設定する
        /// </summary>
        /// <param name="tm">Trainingオブジェクト</param>
        public void SetTraining(Training tm)
        {
            this.Training = tm;
            var items = new ObservableCollection<PredictionItem>();
            foreach (var prediction in tm.Predictions)
            {
                // Rows start unchecked. A training created from a dataset shows the
                // dataset-selected file name unless the prediction file was auto-created;
                // otherwise the row shows the file name of InputPredictionDataPath. The date
                // layout comes from a resource format string.
                items.Add(new PredictionItem(prediction)
                {
                    IsTarget = false,
                    Name = (this.Training.IsCreateFromDataset && !prediction.IsAutoCreatePredictionFile) ? prediction.DatasetSelectFileName : FileUtility.GetFileName(prediction.InputPredictionDataPath),
                    Date = prediction.Date.ToString(Properties.Resources.IDS_DateTime_YMDFormat2),
                }
                );
            }
            // The collection is replaced as a whole, so SetProperty notifies bindings once of the
            // new list rather than of each added row.
            this.PredictionItems = items;
        }


        #region Command

        /// <summary>
        /// Closeボタンの動作
        /// </summary>
        /// <param name="parameter"></param>
        private void OnClose(object parameter)
        {
            var inst = OverlayViewModel.Instance;

            inst.CloseOverlay();
            // The overlay is closed first, and the usage event is logged after it.
            LogSendManager.TrackEvent("ClosePredictonHistory");
        }

        /// <summary>
        /// CheckBoxを全てTrueもしくはFalseにする
        /// </summary>
        /// <param name="parameter"></param>
        private void OnCheckedChangedAll(object parameter)
        {
            // Reads IsAllActionTarget at the moment the command runs. Each row's IsTarget is
            // overwritten, including rows the user checked one by one.
            foreach (var item in this.PredictionItems)
            {
                item.IsTarget = this.IsAllActionTarget;
            }
        }

        /// <summary>
        /// Deleteボタンの動作
        /// </summary>
        /// <param name="parameter"></param>
        private void OnActionTarget(object parameter)
        {
            LogSendManager.TrackEvent("PredictionHistoryDelete");
            // Deletion happens only in the callback, after the user answers the confirmation. The
            // usage event above is logged on every click, even if the user then cancels.
            MsgBoxPresenter.ShowOverlayMessageBox("IDS_PredictionHistory_DeleteConfirmMsg", null, Properties.Resources.IDS_PredictionHistory_DeleteConfirmMsg,
                (MsgResultState state, object param) =>
                {
                    this.ExecuteDelete(state, param);
                }, MsgButtonStyle.OKCancel, HorizontalAlignment.Center, MsgBoxTextColor.Black,
                Properties.Resources.IDS_ProjectViewer_DelMsg_OK, Properties.Resources.IDS_ProjectViewer_DelMsg_Cancel,
                true, true, false, null, string.Empty, string.Empty, string.Empty, string.Empty, false, false);
            return;
        }

        /// <summary>
        /// チェックされた予測結果を削除する
        /// </summary>
        /// <param name="state">メッセージボックスの結果</param>
        /// <param name="param">パラメータ</param>
        private void ExecuteDelete(MsgResultState state, object param)
        {
            if (state == MsgResultState.OK)
            {
                // Walks backward so removing by index does not skip rows. With rows [A, B] both
                // checked, a forward loop would remove A at index 0, which shifts B to index 0,
                // and then stop at index 1, leaving B behind.
                for (var i = this.PredictionItems.Count - 1; i >= 0; --i)
                {
                    if (this.PredictionItems[i].IsTarget)
                    {
                        // The Prediction is captured before its row is removed, then removed from
                        // the training's list as well, which keeps the view and the model in step.
                        var delItem = this.PredictionItems[i].Prediction;
                        this.PredictionItems.Remove(this.PredictionItems[i]);
                        Training.Predictions.Remove(delItem);
                    }
                }
                // Save runs once after all removals, and also when OK is pressed with nothing
                // checked; a Cancel answer changes nothing.
                Training.Save();
            }
        }

        /// <summary>
        /// 削除可能かどうかを返す
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns>削除可能か</returns>
        private bool CanActionTarget(object parameter)
        {
            // Counts every checked row, though one is enough; an empty list gives false, which
            // disables Delete.
            bool canAction = false;
            var count = 0;
            foreach (var item in this.PredictionItems)
            {
                if (item.IsTarget)
                {
                    ++count;
                }
            }
            if (count > 0)
            {
                canAction = true;
            }
            return canAction;
        }
        #endregion
    }
}
