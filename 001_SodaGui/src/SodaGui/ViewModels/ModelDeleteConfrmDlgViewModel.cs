/*
 * Turns the delete-confirmation dialog's two buttons into one callback. Each command invokes
 * ReturnMsgEvent with Discard or Cancel, so the caller learns the choice by assigning that
 * delegate before the dialog is used.
 */
using System.Windows.Input;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// 削除確認ダイアログ用ビューモデル
    /// </summary>
    public class ModelDeleteConfrmDlgViewModel : SharedPropertyBase
    {
        public ModelDeleteConfrmDlgViewModel()
        {
            this.DiscardCmd = new SimpleCommand(p =>
            {
                this.ReturnMsgEvent?.Invoke(ModelDeleteResultStatus.Discard);
            });

            this.CancelCmd = new SimpleCommand(p =>
            {
                this.ReturnMsgEvent?.Invoke(ModelDeleteResultStatus.Cancel);
            });
        }

        #region ICommand

        /// <summary>
        /// OK ボタンコマンド定義
        /// </summary>
        public ICommand DiscardCmd { get; private set; }

        /// <summary>
        /// Cancel ボタンコマンド定義
        /// </summary>
        public ICommand CancelCmd { get; private set; }
        #endregion

        /// <summary>
        /// This is set by the caller. If it is null when a button is pressed, the commands do
        /// nothing because of the null-conditional invoke.
        /// </summary>
        public RtnMessage ReturnMsgEvent { get; set; }

        public delegate void RtnMessage(ModelDeleteResultStatus status);
    }
}
