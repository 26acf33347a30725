/*
 * Runs the wizard step where the user supplies one or two source files for a template-based
 * dataset, either by file dialog or by drag and drop. LoadPage asks the model how many files the
 * chosen pattern needs. It resets Dataset.DatasetSourcePathList to that many empty slots and picks
 * a default pattern and its preview images. Each pick or drop handler writes its path into slot 0
 * or 1, updates the display name and flag, and raises IsEnableNext. OnNext registers the files
 * through the model on a background task under a spinner overlay, then advances; it relies on
 * SetWrapperPage having stored the wizard page wrapper first.
 */
using Microsoft.Win32;
using SodaCoreWrapper;
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset.Template;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.Views.Overlay;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset
{
  /// <summary>
  /// ファイル選択画面ViewModel。
  /// </summary>
  public class TemplateFileSelectViewModel : TemplateWizardPageViewModelBase,ITemplatePageViewModel
  {
    #region フィールド

    /// <summary>
    /// Open-dialog filter text in "description|pattern" pairs; the same resource string also yields
    /// supportExtension, so drops accept the same extensions the dialog offers.
    /// </summary>
    private string filter;

    private string firstFileName;

    private FileSelectCount fileSelectCount;

    private string secoundFileName;

    private bool isFirstFileSelect;

    private bool isSecoundFileSelect;

    /// <summary>
    /// Backs CanDrop, which FileSelect clears while its modal dialog is open.
    /// </summary>
    private bool canDrop;

    /// <summary>
    /// Public field invoked with the Dataset only after background registration in OnNext finished
    /// without throwing; it may be left null.
    /// </summary>
    public Action<Models.DataSet> setDatasetNameEvent;

    /// <summary>
    /// ファイルDrop時に取得するファイルの拡張子リスト
    /// </summary>
    private List<string> supportExtension;
    #endregion

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="dt">DataSet</param>
    public TemplateFileSelectViewModel(DataSet dt)
    :base(dt)
    {
      // コマンドのイベント通知処理
      this.FirstFileSelectCommand = new SimpleCommand(this.OnFirstFileSelect, null);
      // Its handler writes slot 1, so it only works after LoadPage has created two slots for a
      // Double pattern; otherwise the index error is caught and logged.
      this.SecoundFileSelectCommand = new SimpleCommand(this.OnSecountFileSelect, null);

      this.filter = Resources.IDS_ProjectTop_CSVTSVFilter;

      this.Model = new TemplateFileSelectModel();

      this.IsFirstFileSelect = false;
      this.IsSecoundFileSelect = false;

      // コマンドのイベント通知処理
      this.SingleDropCmd = new SimpleCommand(this.OnSingleDrop, null);
      this.MultiSelectFirstDropCmd = new SimpleCommand(this.OnMultiSelectFirstDrop, null);
      this.MultiSelectSecoundDropCmd = new SimpleCommand(this.OnMultiSelectSecoundDrop, null);

      this.CanDrop = true;

      // Derived once here; later changes to filter do not refresh it.
      this.supportExtension = this.GetSupportExtension(Resources.IDS_ProjectTop_CSVTSVFilter);
    }

    /// <summary>モデル</summary>
    public TemplateFileSelectModel Model { get; private set; }

    /// <summary>プロジェクトモデル</summary>
    public Project Project { get; private set; }

    /// <summary>
    /// ファイル選択ページ。
    /// </summary>
    public WzpFileSelectWrapper FileSelectPageWrapper { get; private set; }

    /// <summary>
    /// 「選択...」リンクボタンのコマンド。
    /// </summary>
    public ICommand FirstFileSelectCommand { get; private set; }

    /// <summary>
    /// 「選択...」リンクボタンのコマンド。
    /// </summary>
    public ICommand SecoundFileSelectCommand { get; private set; }

    /// <summary>
    /// Drop時のコマンド
    /// </summary>
    public ICommand SingleDropCmd { get; private set; }

    /// <summary>
    /// Drop時のコマンド
    /// </summary>
    public ICommand MultiSelectFirstDropCmd { get; private set; }

    /// <summary>
    /// Drop時のコマンド
    /// </summary>
    public ICommand MultiSelectSecoundDropCmd { get; private set; }

    /// <summary>ファイル選択値変更イベント</summary>
    public Action FileSelectEvt { get; set; }

    /// <summary>
    /// ファイル選択数
    /// </summary>
    public FileSelectCount FileSelectCount
    {
      get
      {
        return this.fileSelectCount;
      }
      private set
      {
        base.SetProperty(ref this.fileSelectCount, value, "FileSelectCount");
      }
    }

    /// <summary>
    /// 次へボタンが押せるかどうか
    /// </summary>
    public bool IsEnableNext
    {
      get
      {
        // True only when the slot count matches the pattern and every slot is filled. For example,
        // Double with ["a.csv", ""] gives false, and any count other than Single or Double gives
        // false. The value has no backing field, so every handler that fills a slot must raise the
        // change for it by name.
        var result = false;
        if (this.FileSelectCount == FileSelectCount.Single)
        {
          if (this.Dataset.DatasetSourcePathList.Count == 1)
          {
            result = !this.Dataset.DatasetSourcePathList[0].Equals(string.Empty);
          }
        }
        else if (this.FileSelectCount == FileSelectCount.Double)
        {
          if (this.Dataset.DatasetSourcePathList.Count == 2)
          {
            result = !this.Dataset.DatasetSourcePathList[0].Equals(string.Empty) &&
                     !this.Dataset.DatasetSourcePathList[1].Equals(string.Empty);
          }
        }

        return result;
      }
    }

    /// <summary>
    /// ファイル選択値(表示用)
    /// </summary>
    public string FirstFileName
    {
      get
      {
        return this.firstFileName;
      }
      private set
      {
        base.SetProperty(ref this.firstFileName, value, "FirstFileName");
      }
    }

    /// <summary>
    /// ファイル選択値(表示用)
    /// </summary>
    public string SecoundFileName
    {
      get
      {
        return this.secoundFileName;
      }
      private set
      {
        base.SetProperty(ref this.secoundFileName, value, "SecoundFileName");
      }
    }

    /// <summary>
    /// 一つ目のファイルが選択されたかどうか
    /// </summary>
    public bool IsFirstFileSelect
    {
      get
      {
        return this.isFirstFileSelect;
      }
      private set
      {
        base.SetProperty(ref this.isFirstFileSelect, value, "IsFirstFileSelect");
      }
    }

    /// <summary>
    /// 二つ目のファイルが選択されたかどうか
    /// </summary>
    public bool IsSecoundFileSelect
    {
      get
      {
        return this.isSecoundFileSelect;
      }
      private set
      {
        base.SetProperty(ref this.isSecoundFileSelect, value, "IsSecoundFileSelect");
      }
    }

    /// <summary>
    /// ドロップ操作が可能かどうか
    /// </summary>
    public bool CanDrop
    {
      get
      {
        return this.canDrop;
      }
      set
      {
        base.SetProperty(ref this.canDrop, value, "CanDrop");
      }
    }

    /// <summary>
    /// パターン画像
    /// </summary>
    public DataPatternImageItem FirstPatternImage { get; set; }

    /// <summary>
    /// パターン画像
    /// </summary>
    public DataPatternImageItem SecoundPatternImage { get; set; }

    /// <summary>
    /// ページを設定する
    /// </summary>
    /// <param name="stepPageWrap"></param>
    /// <returns></returns>
    public bool SetWrapperPage(WizardStepPageWrapper stepPageWrap)
    {
      // Returns true only for a WzpFileSelectWrapper; any other page type leaves the stored
      // wrapper unchanged and returns false.
      var result = false;
      try
      {
        var typePageWrap = stepPageWrap as WzpFileSelectWrapper;
        if (typePageWrap != null)
        {
          this.FileSelectPageWrapper = typePageWrap;
          result = true;
        }
      }
      catch (Exception exp)
      {
        var errorMessage = exp.Message ?? string.Empty;
        Logger.Error(string.Format("[Error] TemplateFileSelectViewModel_SetWrapperPage ErrorMessage = '{0}'", errorMessage));
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Because the method is async void, a failure inside the awaited task is caught by the catch
    /// below rather than escaping to the caller. The spinner shown first is closed in this method
    /// only on the error path.
    /// </summary>
    protected override async void OnNext(object parameter)
    {
      try
      {
        var overlayViewModel = OverlayOnOverlayViewModel.Instance;
        var waitSpinner = new WaitSpinnerView();
        var w_VM = new WaitSpinnerViewModel();
        w_VM.Title = Resources.IDS_Processing_Msg;
        overlayViewModel.ShowOverlay(waitSpinner, w_VM, VerticalAlignment.Center, HorizontalAlignment.Center, null, Visibility.Visible);

        // File registration runs off the UI thread. Commit happens only when the page input is
        // satisfied; if it is not, the code still goes on to setDatasetNameEvent and base.OnNext.
        // A null FileSelectPageWrapper makes this task throw, which leads to the error dialog.
        await Task.Run(() =>
                       {
                       	this.Model.RegisterFile(this.Dataset, this.FileSelectPageWrapper);
                       	if (this.FileSelectPageWrapper.IsPageInputSatisfied())
                       	{
                       		this.FileSelectPageWrapper.Commit();
                       	}
                       });

        setDatasetNameEvent?.Invoke(this.Dataset);
        base.OnNext(parameter);
      }
      catch (Exception exp)
      {
        string errorMessage = null;
        var sodaCoreException = exp.As<SodaCoreException>();
        // Only this one core error code gets a specific message, built from the SERIES_COUNT_MAX
        // value in the error info. For example, a maximum of 10 formats the message with 1 and 11.
        if ((sodaCoreException != null) && (sodaCoreException.ErrorCode == -2147483588))
        {
          var errorInfo = sodaCoreException.GetErrorInfo();
          var key = CoreStringWrapper.FromString(ErrorInfoKeys.SERIES_COUNT_MAX);
          var param = errorInfo.GetForKey(key);
          if (param != null)
          {
            var maxSeriesCnt = param.GetI32();
            var anyNum = 1;
            errorMessage = string.Format(Resources.IDS_DatasetCreate_SeriesCountTooMuch, anyNum, (maxSeriesCnt + 1));
          }
        }

        // This covers any other exception, or the case where the error info lacks the key; the
        // generic file input message is used.
        if (errorMessage == null)
        {
          errorMessage = Resources.IDS_TemplateFileSelect_FileInputErrorMsg;
        }

        // The first argument is the resource key name as a string, passed alongside the
        // already-resolved message text.
        MsgBoxPresenter.ShowOverlayMessageBox("IDS_TemplateFileSelect_FileInputErrorMsg", null, errorMessage, null);
        /////汎用エラー、ログ出力
        Logger.Error(string.Format("[Error] TemplateFileSelectViewModel OnNext Error='{0}'", exp.Message));

        //ローディングを消す
        OverlayOnOverlayViewModel.Instance.CloseOverlay();
      }
    }

    /// <summary>
    /// ページを表示する
    /// </summary>
    /// <param name="obj">パラメーター</param>
    public override void LoadPage(object obj)
    {
      try
      {
        // Every showing of the page discards earlier paths before rebuilding the slots below.
        this.Dataset.DatasetSourcePathList.Clear();

        this.FileSelectCount = this.Model.GetPatternId(this.FileSelectPageWrapper);

        //選択していなければ先頭を設定する
        if (this.Dataset.Template.SelectedTemplatePattern == null)
        {
          // If no pattern was chosen earlier, the first data pattern and the first pattern image
          // are used. With no patterns in the spec, GetTitle is called on null. The outer catch
          // then logs it, the slots below are never added, and the finally block still runs
          // base.LoadPage.
          var TemplatePattern = this.Dataset.Template.TemplateSpec.GetDataPatterns().ToList().FirstOrDefault();
          var templatePatternItem = new TemplatePatternItem();
          templatePatternItem.DataPattern = TemplatePattern;
          templatePatternItem.TemplateTitle = TemplatePattern.GetTitle().ToString();
          templatePatternItem.PatternImageItem = this.Dataset.Template.PatternImageList.FirstOrDefault();
          this.Dataset.Template.SelectedTemplatePattern = templatePatternItem;
        }

        // Single adds one empty slot and Double adds two; any other value adds none, so
        // IsEnableNext stays false and the handlers' index writes fail into their catch blocks.
        switch (this.FileSelectCount)
        {
          case FileSelectCount.Single:
            this.Dataset.DatasetSourcePathList.Add(string.Empty);

            // Single needs at least one preview image, and Double at least two; with fewer, no
            // preview property is assigned.
            if (0 < this.Dataset.Template.SelectedTemplatePattern.PatternImageItem.DatapatternList.Count)
            {
              this.FirstPatternImage = this.Dataset.Template.SelectedTemplatePattern.PatternImageItem.DatapatternList[0];
            }

            break;
          case FileSelectCount.Double:
            this.Dataset.DatasetSourcePathList.Add(string.Empty);
            this.Dataset.DatasetSourcePathList.Add(string.Empty);

            if (1 < this.Dataset.Template.SelectedTemplatePattern.PatternImageItem.DatapatternList.Count)
            {
              this.FirstPatternImage = this.Dataset.Template.SelectedTemplatePattern.PatternImageItem.DatapatternList[0];
              this.SecoundPatternImage = this.Dataset.Template.SelectedTemplatePattern.PatternImageItem.DatapatternList[1];
            }

            break;
        }

        // Title and description have their own catch so a failure there is logged separately.
        // Because base.LoadPage sits in the finally block, it runs in all cases.
        if (this.FileSelectPageWrapper != null)
        {
          try
          {
            this.Title = this.FileSelectPageWrapper.GetStepTitle().ToString();
            this.Description = this.FileSelectPageWrapper.GetStepDesc().ToString();
          }
          catch (Exception exp)
          {
            Logger.Error(string.Format("[Error] GetStepTitle Error='{0}'", exp.Message));
          }
        }
      }
      catch (Exception exp)
      {
        //汎用エラー、ログ出力
        Logger.Error(string.Format("[Error] TemplateFileSelectViewModel_Load() Error='{0}'", exp.Message));
      }
      finally
      {
        base.LoadPage(obj);
      }
    }

    /// <summary>
    /// 【処理名】グローバルナビゲーションに表示する
    /// 【処理説明】基底クラス処理のオーバーライド
    /// 　　　　　　「ロゴ」を含めて再表示するのみ
    /// 【引数】obj;ユーザ定義
    /// 【戻値】なし
    /// </summary>
    public override void ReturnLoadPage(object obj)
    {
      //ログを送るための汎用キーをクリア
      LogSendManager.SetLogElement(LogKeyName.DatasetStat, string.Empty);
      // The DatasetStat log element is cleared before the base class redisplays the page.
      base.ReturnLoadPage(obj);
    }

    /// <summary>
    /// 【処理説明】「ファイル選択」リンクボタン押下処理。
    /// 【引数】sender;ファイル選択で値が変更されるコントロール
    /// </summary>
    private void OnFirstFileSelect(object parameter)
    {
      try
      {
        // FileSelect returns an empty string when the dialog is cancelled, so cancelling leaves
        // the current selection untouched.
        string filePath = this.FileSelect();
        if (!string.IsNullOrEmpty(filePath))
        {
          this.FirstFileName = FileUtility.GetFileName(filePath);
          this.Dataset.DatasetSourcePathList[0] = filePath;
          this.IsFirstFileSelect = true;

          // IsEnableNext is computed, so the binding learns of the new slot value only through
          // this explicit notification.
          this.NotifyPropertyChanged("IsEnableNext");
        }
      }
      catch (Exception exp)
      {
        Logger.Error(string.Format("[Error] TemplateFileSelectViewModel_OnFirstFileSelect() Error='{0}'", exp.Message));
      }
    }

    /// <summary>
    /// 【処理説明】「ファイル選択」リンクボタン押下処理。
    /// 【引数】sender;ファイル選択で値が変更されるコントロール
    /// </summary>
    private void OnSecountFileSelect(object parameter)
    {
      try
      {
        string filePath = this.FileSelect();
        if (!string.IsNullOrEmpty(filePath))
        {
          this.SecoundFileName = FileUtility.GetFileName(filePath);
          this.Dataset.DatasetSourcePathList[1] = filePath;
          this.IsSecoundFileSelect = true;

          this.NotifyPropertyChanged("IsEnableNext");
        }
      }
      catch (Exception exp)
      {
        Logger.Error(string.Format("[Error] TemplateFileSelectViewModel_OnFirstFileSelect() Error='{0}'", exp.Message));
      }
    }

    /// <summary>
    /// ファイルを選択する
    /// </summary>
    /// <returns></returns>
    private string FileSelect()
    {
      // CanDrop is false for the whole time the modal dialog is open. The finally block sets it
      // back to true on a normal return, on the early cancel return, and when an exception is
      // thrown.
      var result = string.Empty;
      this.CanDrop = false;
      try
      {
        var ofd = new OpenFileDialog();
        ofd.Filter = this.filter;
        // OpenFileDialog filter indices start at 1, so this preselects the first
        // description/pattern pair.
        ofd.FilterIndex = 1;
        // ShowDialog returns a nullable bool; both false and null count as cancel.
        if (ofd.ShowDialog() != true)
        {
          return result;
        }

        result = ofd.FileName;
      }
      finally
      {
        this.CanDrop = true;
      }

      return result;
    }

    /// <summary>
    /// ファイルがドロップされた
    /// </summary>
    /// <param name="parameter"></param>
    private void OnSingleDrop(object parameter)
    {
      try
      {
        // When the drop parameter is not a string array, the "as" cast passes null. Unlike the two
        // multi-select drop handlers, a drop with no usable file is ignored silently here.
        var filePath = FileUtility.GetFirstPath(parameter as string[], this.supportExtension.ToArray());

        if (!string.IsNullOrEmpty(filePath))
        {
          this.FirstFileName = FileUtility.GetFileName(filePath);
          this.Dataset.DatasetSourcePathList[0] = filePath;
          this.IsFirstFileSelect = true;

          this.NotifyPropertyChanged("IsEnableNext");
        }

      }
      catch (Exception exp)
      {
        Logger.Error(string.Format("[Error] TemplateFileSelectViewModel_OnSingleDrop() Error='{0}'", exp.Message));
      }
    }

    /// <summary>
    /// 拡張子リストをファイル選択で定義ファイルから抽出
    /// </summary>
    private List<string> GetSupportExtension(string filter)
    {
      // Odd indices of the split hold the patterns, and each contributes its text from the first
      // '.' onward. For example, "CSV (*.csv)|*.csv|TSV (*.tsv)|*.tsv" yields [".csv", ".tsv"],
      // while a pattern "*.csv;*.txt" yields the single entry ".csv;*.txt". A null or empty filter
      // gives an empty list.
      var supportExtension = new List<string>();
      if (!string.IsNullOrEmpty(filter))
      {
        var splitByDilim = filter.Split('|');

        for (int i = 1; i < splitByDilim.Count(); i += 2)
        {
          var newFilter = splitByDilim[i];
          int searchStrIndex = newFilter.IndexOf('.');

          if (searchStrIndex >= 0)
          {
            supportExtension.Add(newFilter.Substring(searchStrIndex));
          }
        }
      }

      return supportExtension;
    }

    /// <summary>
    /// ファイルがドロップされた
    /// </summary>
    private void OnMultiSelectFirstDrop(object parameter)
    {
      try
      {
        // Fills slot 0 of a two-file pattern; a drop with no supported file, or any exception,
        // shows the cannot-read message.
        var filePath = FileUtility.GetFirstPath(parameter as string[], this.supportExtension.ToArray());

        if (!string.IsNullOrEmpty(filePath))
        {
          this.FirstFileName = FileUtility.GetFileName(filePath);
          this.Dataset.DatasetSourcePathList[0] = filePath;
          this.IsFirstFileSelect = true;

          this.NotifyPropertyChanged("IsEnableNext");
        }
        else
        {
          var errorMessage = Resources.IDS_ProjectTop_CannotReadTrainFile;
          MsgBoxPresenter.ShowOverlayMessageBox("IDS_ProjectTop_CannotReadTrainFile", null, errorMessage, null);
        }
      }
      catch (Exception exp)
      {
        var errorMessage = Resources.IDS_ProjectTop_CannotReadTrainFile;
        MsgBoxPresenter.ShowOverlayMessageBox("IDS_ProjectTop_CannotReadTrainFile", null, errorMessage, null);
        Logger.Error(string.Format("[Error] TemplateFileSelectViewModel_OnMultiSelectFirstDrop() Error='{0}'", exp.Message));
      }
    }

    /// <summary>
    /// ファイルがドロップされた
    /// </summary>
    private void OnMultiSelectSecoundDrop(object parameter)
    {
      try
      {
        // Same as the first-slot drop, but writes slot 1 and the second display name and flag.
        var filePath = FileUtility.GetFirstPath(parameter as string[], this.supportExtension.ToArray());

        if (!string.IsNullOrEmpty(filePath))
        {
          this.SecoundFileName = FileUtility.GetFileName(filePath);
          this.Dataset.DatasetSourcePathList[1] = filePath;
          this.IsSecoundFileSelect = true;

          this.NotifyPropertyChanged("IsEnableNext");
        }
        else
        {
          var errorMessage = Resources.IDS_ProjectTop_CannotReadTrainFile;
          MsgBoxPresenter.ShowOverlayMessageBox("IDS_ProjectTop_CannotReadTrainFile", null, errorMessage, null);
        }
      }
      catch (Exception exp)
      {
        var errorMessage = Resources.IDS_ProjectTop_CannotReadTrainFile;
        MsgBoxPresenter.ShowOverlayMessageBox("IDS_ProjectTop_CannotReadTrainFile", null, errorMessage, null);
        Logger.Error(string.Format("[Error] TemplateFileSelectViewModel_OnMultiSelectSecoundDrop() Error='{0}'", exp.Message));
      }
    }
  }
}
