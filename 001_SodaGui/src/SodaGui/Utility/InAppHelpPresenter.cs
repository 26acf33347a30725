/*
 * Works out which in-app help page matches the screen or dialog the user is on, then shows,
 * switches or closes one help popup over the main window. Both ShowInAppHelp overloads share one
 * static PopupWindowViewModel, the static IsDispInAppHelp flag and CurrentDispInAppHelpID, so
 * every caller acts on the same popup. Each open first asks GetInAppHelpID to map the passed view
 * model to a resource page ID. It then builds a new InAppHelpView and view model, moves the
 * requested position with RoundWindowPosition, and hands everything to the popup. GetInAppHelpID
 * keeps the last stored ID whenever it cannot place the page. PopupClose is registered as the
 * popup's close delegate; it clears the flag and logs the close.
 */
using System;
using System.Linq;
using System.Windows;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Overlay;
using SodaGui.ViewModels.Overlay.Custom;
using SodaGui.ViewModels.Overlay.CreateSlide;
using SodaGui.ViewModels.Overlay.DataInsight;
using SodaGui.ViewModels.Overlay.Dataset;
using SodaGui.ViewModels.Overlay.Dataset.Custom;
using SodaGui.Views.Popup;

namespace SodaGui.Utility
{
    /// <summary>
    /// Holds no instances; all state lives in three statics: the shared popup object, the visible
    /// flag and the last resolved page ID.
    /// </summary>
    public static class InAppHelpPresenter
    {
        #region プロパティ

        /// <summary>
        /// ポップアップ表示の処理に利用するインスタンス
        /// </summary>
        private static readonly PopupWindowViewModel instance = new PopupWindowViewModel();

        /// <summary>
        /// インアプリヘルプが表示中かを取得する
        /// </summary>
        public static bool IsDispInAppHelp { get; private set; } = false;

        /// <summary>
        /// 表示中のインアプリヘルプページIDを取得する
        /// </summary>
        public static string CurrentDispInAppHelpID { get; set; } = Resources.IDS_InAppHelpPageID_Index;

        #endregion

        #region インアプリヘルプ表示

        /// <summary>
        /// インアプリヘルプを表示する
        /// </summary>
        /// <param name="page">表示中ページ</param>
        /// <param name="helpBtnClick">ヘルプボタンからの表示要求かどうか</param>
        /// <param name="cursorPos">カーソル位置(サイズはSystemParameters上のサイズ</param>
        public static void ShowInAppHelp(object page, bool helpBtnClick = false, Point cursorPos = default(Point))
        {
            // 出力先画面をPredictionOneに設定
            instance.OwnerWindow = Application.Current.MainWindow;
            // The visible flag and helpBtnClick give four cases. Visible with the button closes
            // the popup. Visible without the button swaps its content in place. Hidden with the
            // button opens it. Hidden without the button only records the ID, which GetInAppHelpID
            // later returns for pages it cannot place, such as null.
            if (IsDispInAppHelp)
            {
                if (helpBtnClick)
                {
                    // インアプリヘルプが表示中かつヘルプボタンが押下されたとき、インアプリヘルプを閉じる
                    instance.ClosePopupWindow();
                    // The flag is cleared right after ClosePopupWindow, so the next help-button
                    // press takes the opening branch below.
                    IsDispInAppHelp = false;
                    LogSendManager.TrackEvent("CloseInAppHelp");
                }
                else
                {
                    // インアプリヘルプが表示中かつヘルプボタンが押下されていないとき、表示中のインアプリヘルプ内容を切り替える
                    CurrentDispInAppHelpID = GetInAppHelpID(page);
                    // The popup keeps its current position and size; only a new view, and a view
                    // model built for the newly resolved ID, are passed to RefreshPopUpWindow.
                    var view = new InAppHelpView();
                    var viewModel = new SodaGui.ViewModels.Popup.PopupWindow.InAppHelpViewModel(CurrentDispInAppHelpID);
                    instance.RefreshPopUpWindow(view, viewModel);
                }
            }
            else
            {
                if (helpBtnClick)
                {
                    // インアプリヘルプが表示されていないかつヘルプボタンが押下されたとき、インアプリヘルプを表示する
                    CurrentDispInAppHelpID = GetInAppHelpID(page);
                    var view = new InAppHelpView();
                    var viewModel = new SodaGui.ViewModels.Popup.PopupWindow.InAppHelpViewModel(CurrentDispInAppHelpID);
                    // The final X and Y are divided by this scale from the main window before
                    // being passed to ShowPopupWindow; RoundWindowPosition reads the same scale
                    // for its size check.
                    Point scale = ValueUtility.GetScalePoint(Application.Current.MainWindow);
                    // default(Point) is (0, 0), so a caller that passes no position, or literally
                    // (0, 0), gets the live cursor position instead.
                    if (cursorPos == default(Point))
                    {
                        cursorPos = CursorUtility.GetCursorPos();
                    }
                    // An open from the help button always starts at 400 by 400;
                    // RoundWindowPosition runs with roundToDefault false, so it may shift the
                    // point but never changes this size.
                    Size size = new Size(400, 400);
                    RoundWindowPosition(false, ref cursorPos, ref size);
                    // PopupClose is handed over as the close delegate on every open; it clears
                    // IsDispInAppHelp and logs CloseInAppHelp.
                    instance.CloseDelegete = PopupClose;
                    // Worked example: with a scale of (1.25, 1.25) and an adjusted cursor of (500,
                    // 300), the popup is placed at (400, 240) with a size of 400 by 400.
                    instance.ShowPopupWindow(view, viewModel, 
                                            Resources.IDS_InAppHelp_Title, size.Width, size.Height,
                                            200, 200, cursorPos.X / scale.X, cursorPos.Y / scale.Y,
                                            ResizeMode.CanResize);
                    // Set only after ShowPopupWindow returns; if that call throws, the flag stays
                    // false and the next press tries the open again.
                    IsDispInAppHelp = true;
                    LogSendManager.TrackEvent("OpenInAppHelp_InAppHelpPageID:" + CurrentDispInAppHelpID);
                }
                else
                {
                    // インアプリヘルプが表示されていないかつヘルプボタンが押下されていないとき、表示するインアプリヘルプ内容を記憶するのみ
                    CurrentDispInAppHelpID = GetInAppHelpID(page);
                }
            }
        }

        /// <summary>
        /// インアプリヘルプをタイトル位置を指定して表示する
        /// </summary>
        /// <param name="page">表示中ページ</param>
        /// <param name="wndPos">インアプリヘルプ表示時のタイトルの左上の座標(SystemParameters上の座標)</param>
        /// <param name="wndSize">インアプリヘルプのサイズ</param>
        public static void ShowInAppHelp(object page, Point wndPos, Size wndSize)
        {
            // Unlike the other overload, this one never toggles or swaps content: while help is
            // open it returns at once and leaves the ID and the popup unchanged.
            if (IsDispInAppHelp)
            {
                return;
            }
            // The resolved ID is stored first, so the view model and the log event below both use
            // the same value.
            CurrentDispInAppHelpID = GetInAppHelpID(page);
            var view = new InAppHelpView();
            var viewModel = new SodaGui.ViewModels.Popup.PopupWindow.InAppHelpViewModel(CurrentDispInAppHelpID);
            // The scale is read here for the final division; RoundWindowPosition reads it again on
            // its own.
            Point scale = ValueUtility.GetScalePoint(Application.Current.MainWindow);
            // With roundToDefault true, a rectangle that still leaves the virtual screen after
            // fitting to the main window has both wndPos and wndSize replaced by the 400 by 400
            // default slot near the main window's lower left.
            RoundWindowPosition(true, ref wndPos, ref wndSize);
            instance.CloseDelegete = PopupClose;
            instance.ShowPopupWindow(view, viewModel, 
                                    Resources.IDS_InAppHelp_Title, wndSize.Width, wndSize.Height,
                                    200, 200, wndPos.X / scale.X, wndPos.Y / scale.Y,
                                    ResizeMode.CanResize);            
            // Same order as the button path: set the delegate, show the popup, then set the flag
            // and log the page ID.
            IsDispInAppHelp = true;
            LogSendManager.TrackEvent("OpenInAppHelp_InAppHelpPageID:" + CurrentDispInAppHelpID);
        }

        /// <summary>
        /// インアプリヘルプを閉じる処理
        /// </summary>
        public static void PopupClose()
        {
            // Does not touch the popup itself; it only resets the flag and logs, and both
            // ShowInAppHelp overloads register it as the popup's close delegate.
            IsDispInAppHelp = false;
            LogSendManager.TrackEvent("CloseInAppHelp");
        }


        #endregion

        #region インアプリヘルプID取得

        /// <summary>
        /// インアプリヘルプページIDの取得
        /// 
        /// 引数がnullの時は表示中ページは前回から変更していないものとして取得する
        /// </summary>
        /// <param name="page">表示中のオブジェクト(ViewModel)</param>
        /// <returns></returns>
        public static string GetInAppHelpID(object page)
        {
            // Starts from the stored ID, so a null page, an unrecognised type or a branch that
            // matches no sub-case returns the previous ID unchanged.
            string ret = CurrentDispInAppHelpID;

            // The lookups walk through several nested view models; any exception is caught below,
            // logged, and whatever ret held at that moment is returned instead of reaching the
            // caller.
            try
            {
                // modelListType gets a value on every path of the if chain below, which the
                // compiler requires before the switch reads it.
                ModelListItemType modelListType;
                ModelResultViewModel modelResultViewModel;
                DatasetResultViewModel datasetResultViewModel;

                // For main-screen pages, the list item type (model, data preparation or data
                // insight) is decided first, and the result view model is pulled out so the tab
                // checks below can read it.
                if ((page is ModelSettingPageModel) || (page is ModelResultViewModel) || (page is DatasetResultViewModel))
                {
                    modelResultViewModel = null;
                    datasetResultViewModel = null;
                    // A result view model passed directly fixes the list type. A
                    // ModelSettingPageModel instead supplies its CurrentModelListType and the
                    // matching child view model.
                    if (page is ModelResultViewModel)
                    {
                        modelResultViewModel = (ModelResultViewModel)page;
                        modelListType = ModelListItemType.Training;
                    }
                    else if (page is DatasetResultViewModel)
                    {
                        datasetResultViewModel = (DatasetResultViewModel)page;
                        modelListType = ModelListItemType.Dataset;
                    }
                    else if (page is DataInsightResultViewModel)
                    {
                        modelListType = ModelListItemType.DataInsight;
                    }
                    else
                    {
                        // Reaching this branch means page is neither result type, so the outer
                        // test guarantees it is a ModelSettingPageModel and the cast cannot fail.
                        ModelSettingPageModel modelsetting = (ModelSettingPageModel)page;
                        modelListType = modelsetting.CurrentModelListType;
                        switch (modelListType)
                        {
                            // DataInsight needs no child view model; its ID is fixed in the switch
                            // below.
                            case ModelListItemType.DataInsight:
                                break;
                            case ModelListItemType.Training:
                                modelResultViewModel = modelsetting.ModelResultViewModel;
                                break;
                            case ModelListItemType.Dataset:
                                // as gives null instead of throwing when the dataset view's
                                // DataContext is some other type.
                                datasetResultViewModel = modelsetting.DatasetResultView.DataContext as DatasetResultViewModel;
                                break;
                        }
                    }

                    // One branch per list type; a value outside the three named cases leaves ret
                    // as the stored ID.
                    switch (modelListType)
                    {
                        // For training pages, the ID depends on the selected tab's view model type
                        // and, for most tabs, on the training's PredictionType.
                        case ModelListItemType.Training:
                            // モデル 
                            // 表示タブに応じて、IDを選択する。
                            Training training = modelResultViewModel.SelectedTrItem.SelectedTraining;
                            // With no tabs the generic index page is used; otherwise
                            // SelectedTabIndex is read as a direct index into TabItems.
                            if (0 < modelResultViewModel.TabItems.Count)
                            {
                                PageNavigateBase tabContent = modelResultViewModel.TabItems[modelResultViewModel.SelectedTabIndex].ViewModel;
                                // Tab types are tested in order, and a tab that matches none of
                                // them keeps the stored ID.
                                if (tabContent is ModelSummaryViewModel)
                                {
                                    // サマリーの時は、モデルの種類に応じて切り替える
                                    switch (training.PredictionType)
                                    {
                                        // Each of the four prediction types has its own summary
                                        // page; any other value, such as Unset, falls to the
                                        // summary index page.
                                        case PredictionType.BinaryClassification:
                                            // 2項分類
                                            ret = Resources.IDS_InAppHelpPageID_ModelSummaryBin;
                                            break;
                                        case PredictionType.MultiClassification:
                                            // 多項分類
                                            ret = Resources.IDS_InAppHelpPageID_ModelSummaryMulti;
                                            break;
                                        case PredictionType.NumericalPrediction:
                                            // 数値予測
                                            ret = Resources.IDS_InAppHelpPageID_ModelSummaryRegression;
                                            break;
                                        case PredictionType.TimelinePrediction:
                                            // 時系列
                                            ret = Resources.IDS_InAppHelpPageID_ModelSummaryTimeseries;
                                            break;
                                        default:
                                            ret = Resources.IDS_InAppHelpPageID_ModelSummaryIndex;
                                            break;
                                    }
                                }
                                else if (tabContent is ModelAccuracyDetailViewModel)
                                {
                                    // 精度
                                    switch (training.PredictionType)
                                    {
                                        // The accuracy tab uses the same four-way split, with the
                                        // accuracy index page as the fallback.
                                        case PredictionType.BinaryClassification:
                                            // 2項分類
                                            ret = Resources.IDS_InAppHelpPageID_ModelPrecisionBin;
                                            break;
                                        case PredictionType.MultiClassification:
                                            // 多項分類
                                            ret = Resources.IDS_InAppHelpPageID_ModelPrecisionMulti;
                                            break;
                                        case PredictionType.NumericalPrediction:
                                            // 数値予測
                                            ret = Resources.IDS_InAppHelpPageID_ModelPrecisionRegression;
                                            break;
                                        case PredictionType.TimelinePrediction:
                                            // 時系列
                                            ret = Resources.IDS_InAppHelpPageID_ModelPrecisionTimeseries;
                                            break;
                                        default:
                                            ret = Resources.IDS_InAppHelpPageID_ModelPrecisionIndex;
                                            break;
                                    }
                                }
                                else if (tabContent is ModelInfluenceDetailViewModel)
                                {
                                    //寄与
                                    switch (training.PredictionType)
                                    {
                                        // Binary, multi-class and numerical models share one
                                        // choice that depends only on whether any training column
                                        // has the Text type: with text the contribution index
                                        // page, without it the non-text page.
                                        case PredictionType.BinaryClassification:
                                            // 2項分類
                                        case PredictionType.MultiClassification:
                                            // 多項分類
                                        case PredictionType.NumericalPrediction:
                                            // 数値予測
                                            if (training.TrainingDatas.Any(td => td.DataType == TrainingDataType.Text))
                                            {
                                                // テキストデータ利用あり
                                                ret = Resources.IDS_InAppHelpPageID_ModelContributionIndex;
                                            }
                                            else
                                            {
                                                // テキストデータ利用なし
                                                ret = Resources.IDS_InAppHelpPageID_ModelContributionContributionNotTextData;
                                            }
                                            break;
                                        // Time series has its own pair of pages, again chosen by
                                        // whether any Text column exists; there is no default
                                        // case, so other prediction types keep the stored ID.
                                        case PredictionType.TimelinePrediction:
                                            // 時系列
                                            if (training.TrainingDatas.Any(td => td.DataType == TrainingDataType.Text))
                                            {
                                                // テキストデータ利用あり
                                                ret = Resources.IDS_InAppHelpPageID_ModelContributionTimeseries;
                                            }
                                            else
                                            {
                                                // テキストデータ利用なし
                                                ret = Resources.IDS_InAppHelpPageID_ModelContributionTimeseriesNotTextData;
                                            }
                                            break;
                                    }
                                }
                                else if (tabContent is ModelSettingDetailViewModel)
                                {
                                    // 詳細
                                    if (training.TrainingDatas.Any(td => td.DataType == TrainingDataType.String))
                                    {
                                        // String型データあり
                                        if (training.TrainingDatas.Any(td => td.DataType == TrainingDataType.Text))
                                        {
                                            // Text型データあり
                                            ret = Resources.IDS_InAppHelpPageID_ModelDetailindex;
                                            // Detail tab mapping by column types: String and Text
                                            // give the detail index, String only gives the string
                                            // page, Text only the text page, and neither the plain
                                            // page. Each break here leaves the outer switch on
                                            // modelListType, with the same effect as the break
                                            // after the tab chain.
                                            break;
                                        }
                                        else
                                        {
                                            // Text型データなし
                                            ret = Resources.IDS_InAppHelpPageID_ModelDetailDetailIsStringData;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // String型データなし
                                        if (training.TrainingDatas.Any(td => td.DataType == TrainingDataType.Text))
                                        {
                                            // Text型データあり
                                            ret = Resources.IDS_InAppHelpPageID_ModelDetailDetailIsTextData;
                                            break;
                                        }
                                        else
                                        {
                                            // Text型データなし
                                            ret = Resources.IDS_InAppHelpPageID_ModelDetailDetailNotStringTextData;
                                            break;
                                        }
                                    }
                                }
                                else if (tabContent is ModelCompareTabViewModel)
                                {
                                    // 比較
                                    switch (training.PredictionType)
                                    {
                                        // The comparison tab splits classification by binary or
                                        // multi-class, while numerical and time series share the
                                        // regression page; other values get the compare index.
                                        case PredictionType.BinaryClassification:
                                            // 2項分類
                                            ret = Resources.IDS_InAppHelpPageID_ModelCompareBin;
                                            break;
                                        case PredictionType.MultiClassification:
                                            // 多項分類
                                            ret = Resources.IDS_InAppHelpPageID_ModelCompareMulti;
                                            break;
                                        // This empty case label falls through, so
                                        // NumericalPrediction takes the same ID as
                                        // TimelinePrediction.
                                        case PredictionType.NumericalPrediction:                                            
                                        case PredictionType.TimelinePrediction:
                                            // 数値予測
                                            // 時系列
                                            ret = Resources.IDS_InAppHelpPageID_ModelCompareRegression;
                                            break;
                                        default:
                                            ret = Resources.IDS_InAppHelpPageID_ModelCompareIndex;
                                            break;
                                    }
                                }
                                else if (tabContent is ModelDataCombineDetailViewModel)
                                {
                                    // The remaining tab types each map to one fixed ID, whatever
                                    // the prediction type.
                                    ret = Resources.IDS_InAppHelpPageID_ModelDataCombineIndex;
                                }
                                else if(tabContent is ModelAccuracyAdviceViewModel)
                                {
                                    ret = Resources.IDS_InAppHelpPageID_AdviceIndex;
                                }
                                else if(tabContent is ModelDataInsightSummaryViewModel)
                                {
                                    ret = Resources.IDS_InAppHelpPageID_ModelDataInsightIndex;
                                }
                            }
                            else
                            {
                                ret = Resources.IDS_InAppHelpPageID_Index;
                            }
                            break;
                        // Data preparation chooses by the selected tab of the dataset result view
                        // model.
                        case ModelListItemType.Dataset:
                            // データ準備
                            // 表示タブに応じて、IDを選択する。
                            if (0 < datasetResultViewModel.TabItems.Count)
                            {
                                PageNavigateBase tabContent = datasetResultViewModel.TabItems[datasetResultViewModel.SelectedTabIndex].ViewModel;
                                if (tabContent is DatasetResultPreviewTabViewModel)
                                {
                                    // プレビュー
                                    ret = Resources.IDS_InAppHelpPageID_DataPreparationPreview;
                                }
                                else if (tabContent is DatasetResultStepTabViewModel)
                                {
                                    // ステップリスト
                                    ret = Resources.IDS_InAppHelpPageID_DataPreparationStepList;
                                }
                                else if (tabContent is DatasetResultDataTypeTabViewModel)
                                {
                                    // データ型
                                    ret = Resources.IDS_InAppHelpPageID_DataPreparationDataType;
                                }
                                else if (tabContent is DatasetResultCreateModelTabViewModel)
                                {
                                    // 作成モデル
                                    ret = Resources.IDS_InAppHelpPageID_DataPreparationCreatedModel;
                                }
                                else
                                {
                                    // An unrecognised tab gets the data-preparation index, while
                                    // an empty tab list falls back to the preview page below.
                                    ret = Resources.IDS_InAppHelpPageID_DataPreparationIndex;                                    
                                }
                            }
                            else
                            {
                                ret = Resources.IDS_InAppHelpPageID_DataPreparationPreview;
                            }
                            break;
                        case ModelListItemType.DataInsight:
                            // Data insight list items always map to the insight generation index.
                            ret = Resources.IDS_InAppHelpPageID_InsightGenerationIndex;
                            break;
                        default:
                            break;
                    }
                }
                else if ((page is TrainingWizardViewModel) || (page is TrainingSettingViewModel))
                {
                    // オーバーレイ
                    object obj = page;

                    // TrainingWizardViewModelだったらCorrentViewを取得してオーバーレイ表示内容を分類して矯正
                    if (page is TrainingWizardViewModel)
                    {
                        // The wizard itself carries no page identity; the DataContext of its
                        // CurrentView decides the page.
                        TrainingWizardViewModel wizardVm = (TrainingWizardViewModel)page;
                        // With no current view yet, the stored ID is returned at once.
                        if (wizardVm.CurrentView == null)
                        {
                            return ret;
                        }
                        obj = wizardVm.CurrentView.DataContext;
                    }

                    // From here on, obj is either the wizard step's view model or, when page was a
                    // TrainingSettingViewModel, page itself.
                    if (obj is TrainingFileSelectViewModel)
                    {
                        // ファイル選択
                        ret = Resources.IDS_InAppHelpPageID_CreateModelIndex;
                    }
                    else if (obj is TrainingSettingViewModel)
                    {
                        // 学習設定
                        TrainingSettingViewModel settingVm = obj as TrainingSettingViewModel;
                        // Model update is checked first and wins over both the detail and the
                        // simple settings checks.
                        if (settingVm.IsModelUpdate)
                        {
                            // モデル更新
                            ret = Resources.IDS_InAppHelpPageID_CreateModelModelUpdateIndex;
                        }
                        else
                        {
                            // 通常のモデル作成
                            if (settingVm.IsDetailSetting)
                            {
                                // 詳細設定
                                switch (settingVm.PredictionType)
                                {
                                    // Unset is grouped with the classification types, so a detail
                                    // screen shown before a prediction type is chosen gets the
                                    // classification help.
                                    case PredictionType.Unset:
                                    case PredictionType.BinaryClassification:
                                    case PredictionType.MultiClassification:
                                        // 未設定 | 2項分類 | 多項分類
                                        if (settingVm.TrainingDataItems.Any(td => td.DataType == TrainingDataType.String))
                                        {
                                            // String型データあり
                                            if (settingVm.TrainingDataItems.Any(td => td.DataType == TrainingDataType.Text))
                                            {
                                                // Text型データあり
                                                ret = Resources.IDS_InAppHelpPageID_CreateModelDetailSetting;
                                                // This break ends the PredictionType switch, so a
                                                // training set with both String and Text columns
                                                // stops at the combined detail page and skips the
                                                // checks below.
                                                break;
                                            }
                                        }

                                        // Reached when String and Text do not both occur: String
                                        // alone gives the string page, Text alone the text page,
                                        // and neither the plain detail page. For example, items
                                        // with a String column and no Text column give the
                                        // IsStringData page.
                                        if (settingVm.TrainingDataItems.Any(td => td.DataType == TrainingDataType.String))
                                        {
                                            // String型データあり
                                            ret = Resources.IDS_InAppHelpPageID_CreateModelDetailSettingIsStringData;
                                        }
                                        else
                                        {
                                            // String型データなし
                                            if (settingVm.TrainingDataItems.Any(td => td.DataType == TrainingDataType.Text))
                                            {
                                                // Text型データあり
                                                ret = Resources.IDS_InAppHelpPageID_CreateModelDetailSettingIstextData;
                                            }
                                            else
                                            {
                                                // Text型データなし
                                                ret = Resources.IDS_InAppHelpPageID_CreateModelDetailSettingNotStringTextData;
                                            }
                                        }
                                        break;
                                    // Numerical prediction repeats the same String/Text decision,
                                    // using the regression variant of each page.
                                    case PredictionType.NumericalPrediction:
                                        // 数値予測
                                        if (settingVm.TrainingDataItems.Any(td => td.DataType == TrainingDataType.String))
                                        {
                                            // String型データあり
                                            if (settingVm.TrainingDataItems.Any(td => td.DataType == TrainingDataType.Text))
                                            {
                                                // Text型データあり
                                                ret = Resources.IDS_InAppHelpPageID_CreateModelRegressionDetailSetting;
                                                break;
                                            }
                                        }

                                        if (settingVm.TrainingDataItems.Any(td => td.DataType == TrainingDataType.String))
                                        {
                                            // String型データあり
                                            ret = Resources.IDS_InAppHelpPageID_CreateModelRegressionDetailSettingIsStringData;
                                        }
                                        else
                                        {
                                            // String型データなし
                                            if (settingVm.TrainingDataItems.Any(td => td.DataType == TrainingDataType.Text))
                                            {
                                                // Text型データあり
                                                ret = Resources.IDS_InAppHelpPageID_CreateModelRegressionDetailSettingIsTextData;
                                            }
                                            else
                                            {
                                                // Text型データなし
                                                ret = Resources.IDS_InAppHelpPageID_CreateModelRegressionDetailSettingNotStringTextData;
                                            }
                                        }
                                        break;
                                    // Time series ignores column types; the switch has no default,
                                    // so any other value keeps the stored ID.
                                    case PredictionType.TimelinePrediction:
                                        // 時系列
                                        ret = Resources.IDS_InAppHelpPageID_CreateModelTimeseriesIndex;
                                        break;
                                }
                            }
                            else
                            {
                                // 簡易設定
                                ret = Resources.IDS_InAppHelpPageID_CreateModelSetting;
                            }
                        }
                    }
                    else if (obj is TrainingTimelineSettingViewModel)
                    {
                        // 時系列
                        ret = Resources.IDS_InAppHelpPageID_CreateModelTimeseriesSetting;
                    }
                    else if (obj is TrainingProgressViewModel)
                    {
                        // 学習中
                        ret = Resources.IDS_InAppHelpPageID_CreateModelLearning;
                    }
                    else if (obj is ModelUpdateTrainingFileSelectViewModel)
                    {
                        // モデル更新設定
                        ret = Resources.IDS_InAppHelpPageID_CreateModelModelUpdateIndex;
                    }
                    else if (obj is EvaluationFileSelectViewModel)
                    {
                        // 評価ファイル選択
                        ret = Resources.IDS_InAppHelpPageID_CreateModelModelUpdateIndex;
                    }
                    else if (obj is TrainingDataConbiningViewModel)
                    {
                        // データ結合
                        ret = Resources.IDS_InAppHelpPageID_CreateModelDataCombineIndex;
                    }
                }
                else if (page is PredictionWizardViewModel)
                {
                    // Prediction wizard steps are mapped by the DataContext of CurrentView. The
                    // output preview and progress steps share the settings page, completion gets
                    // the save page, and an unknown step keeps the stored ID.
                    object obj = ((PredictionWizardViewModel)page).CurrentView.DataContext;
                    if (obj is PredictionFileSelectViewModel)
                    {
                        // ファイル選択
                        ret = Resources.IDS_InAppHelpPageID_PredictionIndex;
                    }
                    else if (obj is PredictionInputPreviewViewModel)
                    {
                        // プレビュー
                        ret = Resources.IDS_InAppHelpPageID_PredictionPreview;
                    }
                    else if (obj is PredictionOutputPreviewViewModel)
                    {
                        // 読み込み設定
                        ret = Resources.IDS_InAppHelpPageID_PredictionSetting;
                    }
                    else if (obj is PredictionProgressViewModel)
                    {
                        // 予測中
                        ret = Resources.IDS_InAppHelpPageID_PredictionSetting;
                    }
                    else if (obj is PredictionCompleteViewModel)
                    {
                        // 完了
                        ret = Resources.IDS_InAppHelpPageID_PredictionSave;
                    }
                }
                else if ((page is CustomWizardViewModel) || (page is DatasetWizardViewModel))
                {
                    // データ準備ウィザードの場合
                    CustomWizardViewModel customWizardVM = null;
                    // A custom wizard is used directly. A dataset wizard is unwrapped through its
                    // current view's DataContext, which gives null when that context is not a
                    // custom wizard.
                    if (page is CustomWizardViewModel)
                    {
                        customWizardVM = (CustomWizardViewModel)page;
                    }
                    else
                    {
                        customWizardVM = ((DatasetWizardViewModel)page).CurrentView.DataContext as CustomWizardViewModel;
                    }

                    // If either level is missing, the stored ID is kept rather than falling back
                    // to a data-preparation page.
                    if (customWizardVM == null)
                    {
                        return ret;
                    }

                    if (customWizardVM.CurrentView == null)
                    {
                        return ret;
                    }
                    
                    object obj = customWizardVM.CurrentView.DataContext;
                    // Any step other than file reading or adding a step falls back to the data
                    // input page.
                    if (obj is CustomReadFileViewModel)
                    {
                        // ファイル読み込みの場合
                        CustomReadFileViewModel readFileVm = obj as CustomReadFileViewModel;
                        // Tab 0 is data input and tab 1 is time series conversion; any other index
                        // assigns nothing, so the stored ID stands.
                        if (readFileVm.SelectedTimelineCovnertTabIndex == 0)
                        {
                            // データ入力
                            ret = Resources.IDS_InAppHelpPageID_DataPreparationDataInput;
                        }
                        else if (readFileVm.SelectedTimelineCovnertTabIndex == 1)
                        {
                            // 時系列変換
                            ret = Resources.IDS_InAppHelpPageID_DataPreparetionTimelineDataConversion;
                        }
                    }
                    else if (obj is CustomAddProcessViewModel)
                    {
                        // ステップ追加
                        ret = Resources.IDS_InAppHelpPageID_DataPreparationAddStep;
                    }
                    else
                    {
                        // 未対応
                        ret = Resources.IDS_InAppHelpPageID_DataPreparationDataInput;
                    }
                }
                else if (page is CustomReadFileViewModel)
                {
                    // ファイル読み込みの場合
                    CustomReadFileViewModel readFileVm = page as CustomReadFileViewModel;
                    // Same tab mapping as inside the wizard, used when the read-file view model is
                    // passed directly.
                    if (readFileVm.SelectedTimelineCovnertTabIndex == 0)
                    {
                        // データ入力
                        ret = Resources.IDS_InAppHelpPageID_DataPreparationDataInput;
                    }
                    else if (readFileVm.SelectedTimelineCovnertTabIndex == 1)
                    {
                        // 時系列変換
                        ret = Resources.IDS_InAppHelpPageID_DataPreparetionTimelineDataConversion;
                    }
                }
                else if (page is AddProcessDialogViewModel)
                {
                    // ステップ追加
                    ret = Resources.IDS_InAppHelpPageID_DataPreparationDataInput;
                }
                else if (page is SettingViewModel)
                {
                    // 設定ダイアログ
                    ret = Resources.IDS_InAppHelpPageID_SettingIndex;
                }
                else if (page is TutorialViewModel)
                {
                    // マニュアルボタンを押下した時は、ドキュメントID
                    ret = Resources.IDS_InAppHelpPageID_DocumentIndex;
                }
                else if (page is SendFeedbackViewModel)
                {
                    // フィードバック送信ダイアログは、フィードバック送信ID
                    ret = Resources.IDS_InAppHelpPageID_FeedbackIndex;
                }
                else if (page is CreateSlideWizardViewModelBase)
                {
                    // Every slide-creation wizard derived from CreateSlideWizardViewModelBase
                    // shares one page.
                    ret = Resources.IDS_InAppHelpPageID_CreateSlide;
                }
                else if (page is DataInsightWizardViewModel || page is DataInsightResultViewModel)
                {
                    // Both the insight wizard and an insight result passed on its own map to the
                    // same insight index used for DataInsight list items.
                    ret = Resources.IDS_InAppHelpPageID_InsightGenerationIndex;
                }
            }
            catch (Exception e)
            {
                // Message is read with an empty-string fallback so the format call always gets a
                // string; the exception is not rethrown.
                string errMessage = e.Message ?? "";
                Logger.Error(string.Format("[Error] GetInAppHelpID Error='{0}'", errMessage));
            }
            // This method never writes CurrentDispInAppHelpID itself; the ShowInAppHelp overloads
            // store the result it returns.
            return ret;
        }
        #endregion

        #region ウィンドウサイズの位置調整
        /// <summary>
        /// ウィンドウサイズがモニタよりはみ出るとき補正する
        /// </summary>
        /// <param name="roundToDefault"></param>
        /// <param name="point"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        private static bool RoundWindowPosition(bool roundToDefault, ref Point point, ref Size size)
        {
            // Fits the popup rectangle in two passes, first into the main window's bounds and then
            // into the virtual screen spanning all monitors. The ref parameters carry the
            // corrected point, and in the default case the new size, back to the caller.
            Point scale = ValueUtility.GetScalePoint(Application.Current.MainWindow);
            Rect mainBounds = new Rect(Application.Current.MainWindow.Left, Application.Current.MainWindow.Top,
                                      Application.Current.MainWindow.Width, Application.Current.MainWindow.Height);
            Rect rootBounds = new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop,
                                      SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
            // Only the size is divided by the scale; the point is compared as given, against the
            // main window's Left and Top.
            Rect wndBounds = new Rect(point.X, point.Y, size.Width/scale.X, size.Height/scale.Y);
            // Each edge that sticks out is pulled back inside with a 20 unit margin. Worked
            // example at scale 1: main window at (100, 100) sized 800 by 600, point (850, 650),
            // size 400 by 400. The right edge 1250 passes 900, so X becomes 850 - 350 - 20 = 480.
            // The bottom 1050 passes 700, so Y becomes 650 - 350 - 20 = 280. The rectangle now
            // ends at (880, 680).
            if (!mainBounds.Contains(wndBounds))
            {
                // PredictionOneウィンドウ内で収まらない時には調整する
                if (wndBounds.X < mainBounds.X)
                {
                    point.X = mainBounds.X + 20;
                }
                // The overflow is measured from wndBounds built before the left-edge fix above, so
                // when both edges stick out, this shift is applied on top of the X already moved.
                if (mainBounds.Right < wndBounds.Right)
                {
                    point.X = point.X - (wndBounds.Right - mainBounds.Right) - 20;
                }

                if (wndBounds.Y < mainBounds.Y)
                {
                    point.Y = mainBounds.Y + 20;
                }
                if (mainBounds.Bottom < wndBounds.Bottom)
                {
                    point.Y = point.Y - (wndBounds.Bottom - mainBounds.Bottom) - 20;
                }
            }

            // Rebuilt from the adjusted point so the virtual-screen test sees the result of the
            // first pass.
            wndBounds = new Rect(point.X, point.Y, size.Width/scale.X, size.Height/scale.Y);
            if (!rootBounds.Contains(wndBounds))
            {
                // With roundToDefault, the window is reset instead of nudged, and the given point
                // and size are discarded.
                if (roundToDefault)
                {
                    // デフォルトの座標に移動する
                    Point mainPos = Application.Current.MainWindow.PointToScreen(new Point(0, 0));
                    // Placed 20 units right of the screen point of the main window's top-left
                    // corner.
                    mainPos.X += 20;
                    // The bottom edge sits 20 above the main window's bottom: with Top 100 and
                    // Height 600 this gives Y = 100 + 600 - 400 - 20 = 280.
                    mainPos.Y = Application.Current.MainWindow.Top + Application.Current.MainWindow.Height - 400 - 20;
                    point = mainPos;
                    // This 400 by 400 size matches the size the help-button path opens with.
                    size = new Size(400, 400);
                }
                else
                {
                    // 座標調整のみ行う
                    if (wndBounds.X < rootBounds.X)
                    {
                        // Same margin rule as the first pass, now against the virtual screen,
                        // whose left or top can be negative when monitors sit left of or above the
                        // primary one.
                        point.X = rootBounds.X + 20;
                    }
                    if (rootBounds.Right < wndBounds.Right)
                    {
                        point.X = point.X - (wndBounds.Right - rootBounds.Right) - 20;
                    }

                    if (wndBounds.Y < rootBounds.Y)
                    {
                        point.Y = rootBounds.Y + 20;
                    }
                    if (rootBounds.Bottom < wndBounds.Bottom)
                    {
                        point.Y = point.Y - (wndBounds.Bottom - rootBounds.Bottom) - 20;
                    }
                }
                // Returns true whenever the rectangle still left the virtual screen after the
                // first pass; corrections made only against the main window return false.
                return true;
            }
            return false;
        }
        #endregion
    }
}
