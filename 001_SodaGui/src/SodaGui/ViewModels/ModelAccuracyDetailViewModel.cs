/*
 * Builds an accuracy detail view that matches the prediction type of the selected training, and
 * saves named parts of that view as PNG images. WillDisplay creates the child view and its view
 * model once and keeps them in View. UpdateProperties clears View, so the next WillDisplay call
 * rebuilds it. The capture command either leaves select-and-delete mode or asks for confirmation.
 * On OK, OutPutScreenImage asks for a target name and shows a spinner overlay while the images are
 * collected. It writes the images into a folder, opens that folder, and closes the overlay in
 * every case.
 */
using Microsoft.Win32;
using SodaCoreWrapper;
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.Views;
using SodaGui.Views.Overlay;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// ModelAccuracyDetailView ViewModel
    /// </summary>
    public class ModelAccuracyDetailViewModel : ViewModelBase
    {
        #region Constants
        /// <summary>
        /// Used as the file suffix in OutPutScreenImage, and it matches the PngBitmapEncoder used
        /// there.
        /// </summary>
        private const string Extension = @"png";  // 画面キャプチャの保存拡張子
        #endregion

        #region Properties
        /// <summary> モデル精度詳細情報のItem </summary>
        public SelectedTrainingItem SelectedTrItem { get; private set; }

        /// <summary> 画面キャプチャコマンド </summary>
        public ICommand ScreenImageCmd { get; private set; }
        #endregion

        #region BindProperties
        /// <summary>
        /// Cached child view. Null means WillDisplay has to build it again.
        /// </summary>
        private FrameworkElement view;
        /// <summary> モデル精度詳細情報のView </summary>
        public FrameworkElement View
        {
            get { return view; }
            set { SetProperty(ref view, value); }
        }

        private PredictionType predictionType;
        /// <summary> モデル精度詳細情報のPredictionType </summary>
        public PredictionType PredictionType
        {
            get { return predictionType; }
            set { SetProperty(ref predictionType, value); }
        }

        /// <summary>
        /// Set by WillDisplay to the tutorial document folder combined with a type-specific
        /// resource link.
        /// </summary>
        private string aboutPrecisionLink = string.Empty;
        /// <summary>
        /// モデル精度詳細情報の学習精度としての見方のディレクトリ
        /// </summary>
        public string AboutPrecisionLink
        {
            get { return aboutPrecisionLink; }
            set { SetProperty(ref aboutPrecisionLink, value); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// ModelAccuracyDetailViewModelのコンストラクタ
        /// </summary>
        /// <param name="selectedTr">学習済みモデルのItem</param>
        public ModelAccuracyDetailViewModel(Frame frame, SelectedTrainingItem selectedTr) : base(frame)
        {
            SelectedTrItem = selectedTr;
            ScreenImageCmd = new SimpleCommand(OnGetScreenImageClickCmd, null);
            // View is still null during construction, so this call clears nothing here.
            UpdateProperties();
        }
        #endregion Constructor


        #region Public methods
        /// <summary>
        /// 更新処理
        /// </summary>
        public void UpdateProperties()
        {
            // データのクリア
            if (View != null)
            {
                // Detaches the child view model from the discarded view. Setting View to null
                // makes the next WillDisplay call build a fresh view.
                View.DataContext = null;
                View = null;
            }
        }

        /// <summary>
        /// 表示する情報の取得を行う
        /// </summary>
        public void WillDisplay()
        {
            // The view is already built. A changed SelectedTraining only takes effect after
            // UpdateProperties has cleared View.
            if (View != null)
            {
                return;
            }

            Training training = SelectedTrItem.SelectedTraining;
            // With no training, or a training whose type is Unset, no detail view is shown.
            if (training == null || PredictionType.Unset == training.PredictionType)
            {
                View = null;
                return;
            }

            FrameworkElement fe = null;
            ITrainingViewModel tvm = null;
            // The type is set before the child view is built, so anything bound to PredictionType
            // is updated first.
            this.PredictionType = training.PredictionType;
            string link = "";

            // タイプ別モデル精度詳細情報のViewとリンクの取得
            switch (training.PredictionType)
            {
                case PredictionType.BinaryClassification:
                    fe = new ModelAccuracyDetailBinView();
                    tvm = new ModelAccuracyDetailBinViewModel(RootFrame);
                    link = Properties.Resources.IDS_ModelResult_About_Precision_Bin_Link;
                    break;
                case PredictionType.MultiClassification:
                    fe = new ModelAccuracyDetailMltView();
                    tvm = new ModelAccuracyDetailMltViewModel(RootFrame);
                    link = Properties.Resources.IDS_ModelResult_About_Precision_Mul_Link;
                    break;
                case PredictionType.NumericalPrediction:
                    fe = new ModelAccuracyDetailNumView();
                    tvm = new ModelAccuracyDetailNumViewModel(RootFrame);
                    link = Properties.Resources.IDS_ModelResult_About_Precision_Reg_Link;
                    break;
                // Timeline prediction has its own view and view model, but reuses the numerical
                // prediction documentation link.
                case PredictionType.TimelinePrediction:
                    fe = new ModelAccuracyDetailTimelineView();
                    tvm = new ModelAccuracyDetailTimelineViewModel(RootFrame);
                    link = Properties.Resources.IDS_ModelResult_About_Precision_Reg_Link;
                    break;
            }

            // The resource link is treated as a path relative to the tutorial document folder.
            AboutPrecisionLink = Path.Combine(FileUtility.GetTutorialDocPath(), link);

            // The view model receives the training before it becomes the DataContext. View is
            // assigned last, so its change notification carries an element that is fully set up.
            tvm.SetTraining(training);
            fe.DataContext = tvm;
            View = fe;
        }

        #endregion

        #region CommandAction
        /// <summary>
        /// OnGetScreenImageClickCmd処理
        /// </summary>
        /// <param name="param"></param>
        private void OnGetScreenImageClickCmd(object param)
        {
            // 選択状態が解除されているときはここでキャンセル
            if (observableSettingManager.IsSelectAndDelete)
            {
                // While select-and-delete mode is active, a click on capture only leaves that mode
                // and captures nothing.
                LogSendManager.TrackEvent("CancelSelectAndDelete_AccuracyDetailCapture");
                observableSettingManager.IsSelectAndDelete = false;
                return;
            }

            // The confirmation box below calls GetScreenImage with the user's choice, so capturing
            // continues there and not in this method.
            LogSendManager.TrackEvent("AccuracyDetailCapture");

            // 確認メッセージ表示
            MsgBoxPresenter.ShowMessageBox("IDS_OutPut_Confirm_Msg"
                                         , null
                                         , Properties.Resources.IDS_OutPut_Confirm_Msg
                                         , GetScreenImage
                                         , MsgButtonStyle.OKCancel
                                         , HorizontalAlignment.Center
                                         , MsgBoxTextColor.Black
                                         , null
                                         , null
                                         , true
                                         , true
                                         , true);
        }

        /// <summary>
        /// OnGetScreenImageClickCmdメソッドの戻りを受けるメソッド
        /// </summary>
        /// <param name="state">OKかCancelの状態</param>
        /// <param name="param">引数</param>
        private void GetScreenImage(MsgResultState state, object param)
        {
            // Only OK starts the export. Cancel closes the box and does nothing else.
            if (state == MsgResultState.OK)
            {
                OutPutScreenImage();
            }
        }
        #endregion


        #region Private methods
        /// <summary>
        /// 画面キャプチャの保存処理
        /// </summary>
        private void OutPutScreenImage()
        {
            Training training = SelectedTrItem.SelectedTraining;
            OverlayViewModel overlayVm = OverlayViewModel.Instance;

            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                // The default name is built from a resource format. Models without a parent
                // project use the variant that omits the project name.
                string fileName = training.Project.IsNoParentModelProject ? string.Format(Properties.Resources.IDS_OutPut_AccuracyDetail_NoProject, training.Name) : string.Format(Properties.Resources.IDS_OutPut_AccuracyDetail, training.Project.Name, training.Name);
                saveFileDialog.FileName = fileName; // デフォルトのファイル名

                // 画面キャプチャのフォルダ保存ダイアログの表示
                if ((bool)saveFileDialog.ShowDialog())
                {
                    // The spinner is shown only after the dialog returns true. It stays up while
                    // the bitmaps are rendered and written.
                    WaitSpinnerView waitSpinnerView = new WaitSpinnerView();
                    waitSpinnerView.Name += "_CaptureProcessing";
                    
                    WaitSpinnerViewModel vm = new WaitSpinnerViewModel();
                    vm.Title = Properties.Resources.IDS_Processing_Msg;
                    overlayVm.ShowOverlay(waitSpinnerView, vm, VerticalAlignment.Center, HorizontalAlignment.Center, null, true);

                    List<RenderTargetBitmap> rtbBitmaps = new List<RenderTargetBitmap>();

                    // Timeline results are captured as one image per series strip. Other types
                    // capture a fixed set of named elements.
                    if (training.PredictionType == PredictionType.TimelinePrediction)
                    {
                        rtbBitmaps = GetTimelineScreenImages();
                    }
                    else
                    {
                        rtbBitmaps = GetScreenImages();
                    }

                    // The chosen "file name" is used as a folder path. The folder is created, and
                    // each image goes inside it as the name returned by FileUtility.GetFileName,
                    // followed by an index. For example, choosing Result with three bitmaps writes
                    // Result_0.png, Result_1.png and Result_2.png into the Result folder.
                    Directory.CreateDirectory(saveFileDialog.FileName);

                    string path = saveFileDialog.FileName;
                    // The index follows list order, so the capture order decides the file
                    // numbering.
                    for (int i = 0; i < rtbBitmaps.Count; i++)
                    {
                        string name = string.Format("{0}_{1}.{2}", FileUtility.GetFileName(saveFileDialog.FileName), i, Extension);
                        path = Path.Combine(saveFileDialog.FileName, name);
                        var rtbBmp = rtbBitmaps.ElementAt(i);

                        // FileMode.Create overwrites an existing file of the same name.
                        using ( FileStream fs = new FileStream(path, FileMode.Create))
                        {
                            PngBitmapEncoder pngBitmapEncoder = new PngBitmapEncoder();
                            pngBitmapEncoder.Frames.Add(BitmapFrame.Create(rtbBmp));
                            pngBitmapEncoder.Save(fs);
                        }
                    }

                    // path holds the last file that was written. If no bitmaps were produced, it
                    // is still the chosen folder path.
                    FileUtility.OpenFileDirectory(path);
                }
            }
            catch (Exception e)
            {
                // Any exception from the dialog, the capture or the file writing is logged and
                // reported in an error box.
                string errorMassage = e.Message ?? "";
                Logger.Error(string.Format("[Error]OutPutScreenImage  Error='{0}'", errorMassage));
                MsgBoxPresenter.ShowMessageBox("IDS_Output_Error"
                                             , null
                                             , Properties.Resources.IDS_Output_Error
                                             , null
                                             , MsgButtonStyle.OK
                                             , HorizontalAlignment.Center
                                             , MsgBoxTextColor.Black
                                             , null
                                             , null
                                             , true
                                             , true
                                             , true
                                             , error: true);
            }
            finally
            {
                // Runs on every path, including when the dialog is cancelled and the overlay was
                // never shown.
                overlayVm.CloseOverlay();
            }
        }

        /// <summary>
        /// 指定先の要素の画面キャプチャの取得処理
        /// </summary>
        /// <param name="findName">キャプチャする要素の名前</param>
        private RenderTargetBitmap SaveScreenImage(string findName)
        {
            // Searches the child view's name scope. Returns null when no element has that name.
            var targetElement = View.FindName(findName) as FrameworkElement;
            if (targetElement == null)
                return null;

            return ScreenCaptureUtility.CaptureElement(targetElement);
        }

        /// <summary>
        /// モデル精度の画面キャプチャの取得処理
        /// </summary>
        private List<RenderTargetBitmap> GetScreenImages()
        {
            // Each view type defines only some of these names. Names not found are skipped, so the
            // number of images depends on the prediction type.
            var findElements = new string[] {
                "Evlution",
                "Matrix",
                "Distribution",
                "Highrank",
                "Roc",
            };
            
            // 画面キャプチャ
            List<RenderTargetBitmap> rtbBitmaps = new List<RenderTargetBitmap>();
            foreach (var findName in findElements)
            {
                FrameworkElement targetElement = View.FindName(findName) as FrameworkElement;
                if (targetElement != null)
                {
                    rtbBitmaps.Add(ScreenCaptureUtility.CaptureElement(targetElement));
                }
            }

            return rtbBitmaps;
        }

        /// <summary>
        /// Captures the summary grid and the predicted-versus-actual grid whole, then splits the
        /// timeline grid into one image per series.
        /// </summary>
        private List<RenderTargetBitmap> GetTimelineScreenImages()
        {
            List<RenderTargetBitmap> rtbBitmaps = new List<RenderTargetBitmap>();

            // SaveScreenImage's result is added as it is, so the first two entries stay in fixed
            // positions.
            var rtbSummary = SaveScreenImage("metricResultGrid");
            rtbBitmaps.Add(rtbSummary);

            var rtbValue = SaveScreenImage("predActualDescriptionGrid");
            rtbBitmaps.Add(rtbValue);

            // The timeline grid stacks the series graphs vertically. Each graph is cut out as an
            // equal-height horizontal strip.
            FrameworkElement targetElement = View.FindName("timelineGrid") as FrameworkElement;

            if (targetElement != null)
            {
                // The number of series comes from the grid's timeline view model. For example, a
                // grid 900 high with 3 series gives strips 300 high.
                int seriesCount = (targetElement.DataContext as ModelAccuracyDetailTimelineViewModel).SeriesGraphCollection.Count;
                double seriesHeight = targetElement.ActualHeight / seriesCount;

                for(int i = 0; i < seriesCount; i++)
                {
                    //ターゲットの要素の "サイズ" を取得
                    //これは要素の左から Width の長さで、上から Height の長さの領域
                    Rect bounds = VisualTreeHelper.GetDescendantBounds(targetElement);

                    // Moving the drawing rectangle up by seriesHeight times i brings strip i to
                    // the top of the bitmap. With i equal to 1, Y is -300, so rows 300 to 599 of
                    // the grid land in rows 0 to 299.
                    bounds.Y = - seriesHeight * i;

                    //画像データを "作成" するところ
                    RenderTargetBitmap rtb = new RenderTargetBitmap((int)targetElement.ActualWidth,//width
                                                (int)seriesHeight, //height
                                                96,//dpiX
                                                96,//dpiY
                                                PixelFormats.Pbgra32);//pixelformat

                    DrawingVisual dv = new DrawingVisual();
                    using (DrawingContext dc = dv.RenderOpen())
                    {
                        //ターゲットの起動の "外見" から 四角を取得し、drawingcontext に 書き込む
                        VisualBrush vb = new VisualBrush(targetElement);
                        // The VisualBrush paints the element's current rendered appearance into
                        // the shifted rectangle. Anything outside the bitmap area is cut off.
                        dc.DrawRectangle(vb, null, bounds);
                    }

                    //画像をレンダリング
                    rtb.Render(dv);
                    // Freezing makes the bitmap read-only before it is stored and later encoded.
                    rtb.Freeze();

                    rtbBitmaps.Add(rtb);
                }
            }

            return rtbBitmaps;
        }
        #endregion
    }
}
