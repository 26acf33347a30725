/*
 * Backs the various-settings tab. The constructor creates its own VariousSettingTabModel, and
 * WorkSpacePath is read from that model on every access rather than cached, so it reflects the
 * model's current value.
 */
using System.Windows.Controls;
using SodaGui.Models;
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels
{
    public class VariousSettingTabViewModel : ViewModelBase
    {
        #region Constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VariousSettingTabViewModel(Frame frame) : base(frame)
        {
            Model = new VariousSettingTabModel();
        }
        #endregion

        #region Properties
        /// <summary>
        /// ワークスペースのパス
        /// </summary>
        public string WorkSpacePath
        {
            get => Model.WorkSpacePath;
        }
        #endregion

        #region Protected Properties
        /// <summary>
        /// モデル
        /// </summary>
        protected VariousSettingTabModel Model { get; private set; }
        #endregion
    }
}
