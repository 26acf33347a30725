/*
 * Page model for prediction pages, built on the model page model. It takes a Prediction as its
 * load parameter and keeps both the Prediction and its Training. It also adds a header "other"
 * command and a bindable title. Its navigation opens the viewer with tab index 1 selected and maps
 * ModelResult to the model-setting page. The header sub-command triggers ModelResult with the
 * current Training.
 */
using SodaGui.Models;
using SodaGui.ViewModels.Commands;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using SodaGui.Views;
namespace SodaGui.ViewModels.Bases
{
    /// <summary>
    /// 作成/閲覧の共通ベースのページモデルクラス
    /// </summary>
    public class ProjectModelPredictPageModel : ProjectModelPageModel
    {
        public ProjectModelPredictPageModel(Frame frame) : base(frame)
        {
            HeaderOtherCmd = new SimpleCommand(OnHeaderOtherCmd);
        }

        public ICommand HeaderOtherCmd { get; private set; }




        string headerOtherTitle;

        public string HeaderOtherTitle
        {
            get { return headerOtherTitle; }
            set { SetProperty(ref headerOtherTitle, value); }
        }

        /// <summary>現在表示中のPredition</summary>
        protected Prediction Prediction { get; set; }

        public override void UpdateLoadCompletedParametor(object parametor)
        {
            // The as cast leaves Prediction null for any other parameter type. The base override
            // is not called, so loading here neither reopens the model list nor recomputes the
            // license alert.
            Prediction = parametor as Prediction;

            // Training is replaced only when a Prediction arrived; otherwise the earlier value
            // stays.
            if (Prediction != null)
            {
                // 事前処理
                Training = Prediction.Training;
            }
        }
        #region Training
        /// <summary>画面遷移処理開始</summary>
        /// <param name="naviEvent">画面遷移先</param>
        /// <param name="data">Viewに渡すデータ</param>
        /// <returns>画面遷移が成功するかどうか</returns>
        public override bool NavigatPage(string naviEvent = "", object data = null)
        {
            FrameworkElement nextView = null;
            PageNavigateBase nextPageModel = null;
            switch (naviEvent)
            {
                case "Viewer":
                    nextView = new ProjectViewerPage();
                    // Unlike the base, the viewer opens with SelectedTabIndex 1. ModelSetting and
                    // all other keys still reach the base handler.
                    nextPageModel = new ProjectViewerPageModel(RootFrame) { SelectedTabIndex = 1 };
                    break;
                case "ModelResult":
                    nextView = new ModelSettingPage();
                    nextPageModel = new ModelSettingPageModel(RootFrame);
                    break;
                default:
                    return base.NavigatPage(naviEvent, data);
            }

            NavigatePageExecute(nextView, nextPageModel, data);
            return true;
        }
        #endregion

        /// <summary>ヘッダーボタンを押されたときの処理</summary>
        public override void OnHeaderCmd(object param)
        {
        }

        /// <summary>ヘッダーサブボタンを押されたときの処理</summary>
        public override void OnHeaderSubCmd(object param)
        {
            // Training is passed as-is as the next view's data, so it is null if no Prediction was
            // ever loaded.
            NavigatPage("ModelResult", Training);
        }

        /// <summary>ヘッダーその他ボタンを押されたときの処理</summary>
        public virtual void OnHeaderOtherCmd(object param)
        {

        }
    }
}
