/*
 * Wraps an execute delegate and an optional can-execute delegate as a WPF ICommand.
 * CanExecuteChanged is not stored per instance but forwarded to CommandManager.RequerySuggested,
 * so RaiseCanExecuteChanged makes WPF requery every command, not only this one. More handlers can
 * be added later through TryAddCommand, and Execute then invokes all of them in the order they
 * were added.
 */
using System;
using System.Windows.Input;

namespace SodaGui.ViewModels.Commands
{
    /// <summary>
    /// 単純なICommand実装クラス
    /// 主にコードビハインドでのコマンド実装に使用されます。
    /// </summary>
    public class SimpleCommand : ICommand
    {
        /// <summary>
        /// コマンドイベントデリゲート
        /// </summary>
        private CommandEventDelegate eventDelegate;

        /// <summary>
        /// CanExecuteデリゲート
        /// </summary>
        private CanExecuteDelegate canexecuteDelegate;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SimpleCommand(CommandEventDelegate ed, CanExecuteDelegate ced = null)
        {
            // A null execute delegate is accepted, and Execute then does nothing until
            // TryAddCommand supplies one.
            if (ed != null)
                eventDelegate += ed;

            if (ced != null)
                canexecuteDelegate += ced;
        }

        /// <summary>
        /// 再評価要求
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <summary>
        /// CommandManager.InvalidateRequerySuggested()を実行し、明示的にUI上のコマンドの状態を更新する
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// コマンド実行可否の判定を行う
        /// </summary>
        /// <param name="parameter">コマンドの引数</param>
        /// <returns>実行可否判定が成功の場合はtrue、失敗の場合はfalse</returns>
        public bool CanExecute(object parameter)
        {
            bool ret = true;
            // With no can-execute delegate the command reports itself as always executable.
            if(canexecuteDelegate != null)
            {
                ret = canexecuteDelegate.Invoke(parameter);
            }
            return ret;
        }

        /// <summary>
        /// コマンド実行を行う
        /// </summary>
        /// <param name="parameter">コマンドの引数</param>
        public void Execute(object parameter)
        {
            if(eventDelegate != null)
            {
                eventDelegate.Invoke(parameter);
            }
        }

        /// <summary>
        /// 実行予約しているコマンドが存在しなければ、実行予約コマンドを追加する
        /// </summary>
        /// <param name="ed">コマンド処理</param>
        /// <returns>追加成功の場合はtrue、失敗の場合はfalse</returns>
        public bool TryAddCommand(CommandEventDelegate ed)
        {
            if (eventDelegate != null)
            {
                // Duplicates are found with Delegate.Equals, which compares the target and method
                // of each entry in the multicast list; a match returns false and leaves the list
                // unchanged.
                foreach (Delegate invocationDelegate in eventDelegate.GetInvocationList())
                {
                    if (invocationDelegate.Equals(ed))
                    {
                        return false;
                    }
                }
            }
            // This runs when the list is empty or holds no equal entry, and the new handler is
            // invoked after the existing ones.
            eventDelegate += ed;
            return true;
        }
    }
}
