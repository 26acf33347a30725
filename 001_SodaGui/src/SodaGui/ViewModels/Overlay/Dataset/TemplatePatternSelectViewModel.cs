/*
 * Runs the wizard step that lists the template spec's data patterns for the user to choose from.
 * LoadPage rebuilds the list from the model, checks and selects the first entry, and attaches
 * pattern images by position. The selection command tracks the chosen item and records its name
 * for log sending. OnNext stores the choice in Dataset.Template.SelectedTemplatePattern, which
 * TemplateFileSelectViewModel later reads to decide its file count and preview images.
 */
using SodaCoreWrapper;
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset.Template;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset
{
  /// <summary>
  /// データパターンを選択する
  /// </summary>
  public class TemplatePatternSelectViewModel: TemplateWizardPageViewModelBase, ITemplatePageViewModel
  {
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="dt">DataSet</param>
    public TemplatePatternSelectViewModel(DataSet dt)
    :base(dt)
    {
      this.Model = new TemplatePatternSelectModel();

      // コマンドのイベント通知処理
      this.PatternSelectChangeCmd = new SimpleCommand(this.OnPatternSelectChange, null);
    }

    /// <summary>モデル</summary>
    public TemplatePatternSelectModel Model { get; private set; }

    /// <summary>
    /// データパターン選択ページ。
    /// </summary>
    public WzpDataPatternSelectWrapper DataPatternSelectPageWrapper { get; private set; }

    public ObservableCollection<TemplatePatternItem> TemplatePatternList { get; private set; }

    /// <summary>
    /// Selectionが変更されたときのイベントハンドラ
    /// </summary>
    public ICommand PatternSelectChangeCmd { get; private set; }

    /// <summary>
    /// 選択したパターンアイテム
    /// </summary>
    public TemplatePatternItem SelectedPaternItem { get; private set; }

    /// <summary>
    /// ページを表示する
    /// </summary>
    /// <param name="obj">パラメーター</param>
    public override void LoadPage(object obj)
    {
      try
      {
        this.TemplatePatternList = this.Model.GetPatternList(this.Dataset.Template.TemplateSpec);
        // The first pattern is checked and selected by default. An empty list makes FirstOrDefault
        // return null, so the resulting exception is logged, while the finally block still calls
        // base.LoadPage.
        this.TemplatePatternList.FirstOrDefault().IsChecked = true;
        this.SelectedPaternItem = this.TemplatePatternList.FirstOrDefault();

        // Images are paired with patterns by position. For example, with 3 patterns and 2 images,
        // items 0 and 1 get images and item 2 keeps its own; images beyond the list count are
        // ignored.
        var count = 0;
        foreach(var item in this.Dataset.Template.PatternImageList)
        {
          if(count < this.TemplatePatternList.Count)
          {
            this.TemplatePatternList[count].PatternImageItem = item;
          }
          count++;
        }

        if (this.DataPatternSelectPageWrapper != null)
        {
          this.Title = this.DataPatternSelectPageWrapper.GetStepTitle().ToString();
          this.Description = this.DataPatternSelectPageWrapper.GetStepDesc().ToString();
        }

        return;
      }
      catch (Exception exp)
      {
        Logger.Error(string.Format("[Error] TemplatePatternSelectViewModel LoadPage Error='{0}'", exp.Message));
        return;
      }
      finally
      {
        base.LoadPage(obj);
      }
    }

    /// <summary>
    /// ページを設定する
    /// </summary>
    /// <param name="stepPageWrap"></param>
    /// <returns></returns>
    public bool SetWrapperPage(WizardStepPageWrapper stepPageWrap)
    {
      // Accepts only a WzpDataPatternSelectWrapper; any other page type returns false and keeps
      // the previous wrapper.
      var result = false;
      try
      {
        var typePageWrap = stepPageWrap as WzpDataPatternSelectWrapper;
        if (typePageWrap != null)
        {
          this.DataPatternSelectPageWrapper = typePageWrap;
          result = true;
        }
      }
      catch (Exception exp)
      {
        var errorMessage = exp.Message ?? string.Empty;
        Logger.Error(string.Format("[Error] TemplatePatternSelectViewModel_SetWrapperPage ErrorMessage = '{0}'", errorMessage));
        result = false;
      }

      return result;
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
      LogSendManager.SetLogElement(LogKeyName.DataPatternID, string.Empty);
      base.ReturnLoadPage(obj);
    }

    /// <summary>
    /// 「次へ」ボタンより前の処理、バリデーションに利用する
    /// </summary>
    /// <param name="parameter"></param>
    protected override void OnNext(object parameter)
    {
      try
      {
        // Without a selection the page simply does not advance, and no message is shown.
        if (this.SelectedPaternItem != null)
        {
          this.Dataset.Template.SelectedTemplatePattern = this.SelectedPaternItem;
          base.OnNext(parameter);
        }
      }
      catch (Exception exp)
      {
        var errorMessage = Resources.IDS_CommonError;
        MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, errorMessage, null);
        Logger.Error(string.Format("[Error] TemplateWizardViewModel OnLoad Error='{0}'", exp.Message));
      }
    }

    /// <summary>
    /// Selection値のチェック、変更処理
    /// </summary>
    /// <param name="parameter"></param>
    private void OnPatternSelectChange(object parameter)
    {
      try
      {
        // Parameters that are not a TemplatePatternItem are ignored. The pattern name is stored
        // under DataPatternID, which ReturnLoadPage clears again.
        if (parameter is TemplatePatternItem)
        {
          this.SelectedPaternItem = (TemplatePatternItem)parameter;
          var template = this.SelectedPaternItem.DataPattern.GetName().ToString();
          LogSendManager.SetLogElement(LogKeyName.DataPatternID, template);
          LogSendManager.TrackEvent("PatternSelectChange");
        }
      }
      catch (Exception exp)
      {
        var errorMessage = Resources.IDS_CommonError;
        MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, errorMessage, null);
        Logger.Error(string.Format("[Error] TemplateWizardViewModel OnLoad Error='{0}'", exp.Message));
      }
    }
  }
}
