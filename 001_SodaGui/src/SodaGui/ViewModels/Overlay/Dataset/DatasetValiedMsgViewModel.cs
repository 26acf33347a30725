/*
 * Holds the column names that failed template dataset validation, for display in a message
 * overlay. OK closes the overlay-on-overlay layer.
 */
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset
{
    /// <summary>
    /// テンプレートデータセット作成検証結果表示のためのビューモデルクラスです。
    /// </summary>
    public class DatasetValiedMsgViewModel : SharedPropertyBase
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="columnNameList">列名リストのリスト</param>
        public DatasetValiedMsgViewModel(List<string> columnNameList)
        {
            // Copies each name into an observable collection so the view can bind to it. A null
            // list argument makes ForEach throw.
            ColumnNameList = new ObservableCollection<string>();
            columnNameList.ForEach(name =>
            {
                ColumnNameList.Add(name);
            });

            OkCmd = new SimpleCommand(OnOk);
        }

        /// <summary>
        /// 列名リストのリスト
        /// </summary>
        public ObservableCollection<string> ColumnNameList { get; private set; }

        /// <summary>
        /// OK ボタンのクリックコマンド
        /// </summary>
        public ICommand OkCmd { get; private set; }

        /// <summary>
        /// オーバーレイを閉じます。
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void OnOk(object parameter)
        {
            // Closes only the upper overlay layer, so the wizard underneath stays open.
            OverlayOnOverlayViewModel.Instance.CloseOverlay();
        }
    }
}
