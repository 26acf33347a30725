/*
 * Base for prediction wizard pages. It holds the phase given at construction and a CloseCmd that
 * subclasses assign. CallCloseEvent raises CloseEvent so the hosting window can close. OnLoaded is
 * an empty hook that subclasses override to run work once their content has loaded.
 */
using SodaGui.Models;
using SodaGui.ViewModels.Commands;
using System.Windows.Input;

namespace SodaGui.ViewModels.Bases
{
    public class PredictionWizardPageViewModelBase : WizardViewModelBase
    {
        public PredictionWizardPageViewModelBase(PredictionWizardPhase phase) : base()
        {
            Phase = phase;
        }

        //ウィンドウを閉じる　イベントハンドラ登録
        public event System.Action CloseEvent;
        /// <summary>ウィンドウを閉じるコマンド</summary>
        public ICommand CloseCmd { get; protected set; }

        /// <summary>フェーズ</summary>
        public PredictionWizardPhase Phase { get; protected set; }

        /// <summary>
        /// コンテンツ生成/ロードされ完了時
        /// </summary>
        public virtual void OnLoaded()
        {
        }

        // ウィンドウを閉じるイベント発行
        protected void CallCloseEvent()
        {
            CloseEvent();
        }
    }
}
