/*
 * Backs the in-app help popup. The constructor creates an InAppHelpModel and immediately resolves
 * the page for the given id, storing it through the private setter. The manual link is rebuilt on
 * every read from the tutorial document folder and the manual file name.
 */
using System.IO;
using SodaGui.Models.Popup;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels.Popup.PopupWindow
{
    /// <summary>
    /// アプリ内ヘルプのViewModelクラスを定義します
    /// </summary>
    public class InAppHelpViewModel : PopupContentViewModelBase
    {
        #region Fields
        private InAppHelpPage inAppHelpPage;
        #endregion

        #region Constructors
        /// <summary>
        /// インスタンスを生成する
        /// </summary>
        public InAppHelpViewModel(string pageid)
        {
            Model = new InAppHelpModel();
            // Whatever the model returns for the id is stored as it is; no fallback page is chosen
            // here.
            InAppHelpPage = Model.GetTargetInAppHelpPage(pageid);
        }
        #endregion

        #region Properties
        /// <summary>
        /// モデル
        /// </summary>
        public InAppHelpModel Model { get; private set; }

        /// <summary>
        /// アプリ内ヘルプページデータ
        /// </summary>
        public InAppHelpPage InAppHelpPage
        {
            get => inAppHelpPage;
            private set => SetProperty(ref inAppHelpPage, value);
        }

        /// <summary>
        /// 使用マニュアルのリンク先
        /// </summary>
        public string UserManualLinkText 
        {
            get
            {
                // ファイル：Sodaフォルダ\SodaGui\doc\ja\manual.html
                string path = Path.Combine(FileUtility.GetTutorialDocPath(false), Resources.IDS_FileName_manualHtml);
                return path;
            }
        } 
        #endregion
    }
}
