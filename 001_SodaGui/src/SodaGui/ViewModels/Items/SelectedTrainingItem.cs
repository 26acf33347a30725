/*
 * Holds the currently selected Training as a property that raises change notifications, together
 * with a plain IsAfterLearning flag.
 */
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// 選択中の学習モデルアイテムクラスです
    /// </summary>
    public class SelectedTrainingItem : SharedPropertyBase
    {
        /// <summary>
        /// 選択中の学習モデルクラス
        /// </summary>
        private Training selectedTraining;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SelectedTrainingItem()
        {

        }

        /// <summary>
        /// 選択中の学習モデルクラスプロパティ
        /// </summary>
        public Training SelectedTraining
        {
            get { return selectedTraining; }
            set { SetProperty(ref selectedTraining, value, nameof(SelectedTraining)); }
        }

        /// <summary>
        /// 予測画面の学習モデルの選択中のアイテムか
        /// </summary>
        public bool IsAfterLearning
        {
            // Unlike SelectedTraining, this auto-property raises no change notification, so
            // bindings won't see later changes to it.
            get;
            set;
        }
        
    }
}
