/*
 * Shared base for the wizard pages. It binds NextCommand and BackCommand to the virtual OnNext and
 * OnBack, which by default only raise GoNextEvent or GoBackEvent for the hosting wizard. The pages
 * shown override OnNext to do their own work first and call the base only when that work succeeds.
 * The host calls Load once on each page before showing it.
 */
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using System;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom.CustomDataJoin
{
    public class CustomDataJoinWizardViewModelBase : WizardViewModelBase
    {
        #region コンストラクタ
        public CustomDataJoinWizardViewModelBase()
        {
            NextCommand = new SimpleCommand(OnNext);
            BackCommand = new SimpleCommand(OnBack);
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 設定コマンド
        /// </summary>
        public ICommand NextCommand { get; private set; }

        /// <summary>
        /// 戻るコマンド
        /// </summary>
        public ICommand BackCommand { get; private set; }

        /// <summary>
        /// 次画面遷移通知
        /// </summary>
        public Action<object> GoNextEvent { set; get; }
        /// <summary>
        /// 前画面遷移通知
        /// </summary>
        public Action<object> GoBackEvent { set; get; }

        #endregion

        #region パブリックメソッド
        /// <summary>
        /// 初期化
        /// </summary>
        public virtual void Load()
        {
        }
        #endregion

        #region オーバーライドメソッド
        /// <summary>
        /// 次画面遷移処理
        /// </summary>
        /// <param name="parameter"></param>
        protected virtual void OnNext(object parameter)
        {
            // If nothing is subscribed, the call does nothing and the page stays where it is.
            GoNextEvent?.Invoke(parameter);
        }

        protected virtual void OnBack(object parameter)
        {
            // The parameter is passed through unchanged to the host's handler.
            GoBackEvent?.Invoke(parameter);
        }
        #endregion
    }
}
