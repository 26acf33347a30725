/*
 * Manages the step list of a custom dataset processing wizard by mirroring the steps of the
 * dataset's ProcessContentBuilderWrapper as CustomProcessItem entries, and shows the column
 * preview of one step as file tabs. Load rebuilds the item list from the builder's existing steps
 * and previews the last step. New steps are added through overlay dialogs: the add dialog calls
 * AddProcess, which opens either a join wizard or a parameter screen and, when it completes,
 * pushes the step to the builder and appends the item. IsOperation marks the item whose preview is
 * shown, and IsLastItem marks the final non-first item. Delete pops the builder's last step, and
 * complete raises completeEvent.
 */
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset;
using SodaGui.Models.Overlay.Dataset.Custom;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay.Custom;
using SodaGui.ViewModels.Overlay.Dataset.Custom.CustomDataJoin;
using SodaGui.Views.Overlay;
using SodaGui.Views.Overlay.Custom;
using SodaGui.Views.Overlay.Dataset.Custom;
using SodaGui.Views.Overlay.Dataset.Custom.CustomDataJoin;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom
{
	/// <summary>
	/// カスタムデータセット加工設定画面の入力データViewModelクラスです。
	/// </summary>
	public class CustomAddProcessViewModel : CustomWizardViewModelBase
	{
		/// <summary>
		/// 加工追加コマンドです。
		/// </summary>
		public System.Windows.Input.ICommand AddProcessCmd { get; private set; }

		/// <summary>
		/// 完了コマンドです。
		/// </summary>
		public System.Windows.Input.ICommand CompleteCmd { get; private set; }

		/// <summary>
		/// 加工項目削除コマンドです。
		/// </summary>
		public System.Windows.Input.ICommand ProcessDeleteCmd { get; private set; }

		/// <summary>
		/// 加工項目設定表示コマンドです。
		/// </summary>
		public System.Windows.Input.ICommand ProcessSettingDispCmd { get; private set; }

		/// <summary>
		/// 加工項目選択コマンドです。
		/// </summary>
		public System.Windows.Input.ICommand ProcessClickCmd { get; private set; }

		/// <summary>
		/// 外部で使用するEvent
		/// </summary>
		public Action<DataSet> completeEvent;

		/// <summary>
		/// 取り込むファイル
		/// </summary> 
		public DataSet Dataset { get; private set; }

		/// <summary>
		/// カスタムデータセット加工設定のModel
		/// </summary>
		public CustomAddProcessModel Model { get; private set; }

		/// <summary>
		/// SODAコアWrapperクラス
		/// </summary>
		public ProcessContentBuilderWrapper ProcessContentBuilderWrapper { get; private set; }

		/// <summary>
		/// 加工項目リスト
		/// </summary>
		public ObservableCollection<CustomProcessItem> ProcessItemList { get; private set; }

		/// <summary>
		/// CustomModeManagerWrapper
		/// </summary>
		public CustomModeManagerWrapper Manager { get; private set; }

		/// <summary>
		/// 加工項目TabItemリスト
		/// </summary>
		private ObservableCollection<CustomDetailTabItemContext> tabItems;
		/// <summary>
		/// Replaced as a whole collection by DispStepPreviewData, one tab per previewed file, so
		/// the setter's change notification makes the TabControl rebuild.
		/// </summary>
		public ObservableCollection<CustomDetailTabItemContext> TabItems
		{
			get { return tabItems; }
			set { SetProperty(ref tabItems, value, "TabItems"); }
		}

		/// <summary>
		/// 加工前ファイルデータセットリスト
		/// </summary>
		public List<ProcessNamedDatasetWrapper> ProcessDatasetList { get; private set; }

		/// <summary>
		/// 選択加工前データセット情報インデックス
		/// </summary>
		private int selectedFileTabIndex = 0;
		/// <summary>
		/// Used as an index into both TabItems and ProcessDatasetList in AddProcess, so it assumes
		/// the tabs and the datasets are in the same order.
		/// </summary>
		public int SelectedFileTabIndex
		{
			get { return selectedFileTabIndex; }
			set { SetProperty(ref selectedFileTabIndex, value, "SelectedFileTabIndex"); }
		}

		/// <summary>
		///入力データセット作成可能フラグプロパティ
		/// </summary>
		private bool isEnalbleCreateDataset = false;

		/// <summary>
		/// Set to true whenever a real step is added, and recomputed on delete as "any item besides
		/// the first dummy remains".
		/// </summary>
		public bool IsEnalbleCreateDataset
		{

			get { return isEnalbleCreateDataset; }
			set { SetProperty(ref isEnalbleCreateDataset, value, "IsEnalbleCreateDataset"); }
		}

		/// <summary>
		/// ProcessPluginInfoMgrWrapp
		/// </summary>
		public ProcessPluginInfoMgrWrapper ProcessPluginInfoMgrWrapper { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="dt">データセット</param>
		/// <param name="manager">CustomModeManagerWrapp</param>
		public CustomAddProcessViewModel(DataSet dt, CustomModeManagerWrapper manager)
		{
			ProcessItemList = new ObservableCollection<CustomProcessItem>();
			AddProcessCmd = new Commands.SimpleCommand(new Commands.CommandEventDelegate(OnAddProcess));

			this.Dataset = dt;
			this.Manager = manager;

			// Reads the column list of each previewed file for DispStepPreviewData.
			Model = new CustomAddProcessModel();

			// 加工内容を取得
			this.ProcessContentBuilderWrapper = this.Dataset.ProcessContentBuilderWrapper;

			// Stays empty until Load fills it from step 0, then AddProcess refreshes it from the
			// last step.
			this.ProcessDatasetList = new List<ProcessNamedDatasetWrapper>();

			this.TabItems = new ObservableCollection<CustomDetailTabItemContext>();
			this.SelectedFileTabIndex = 0;

			// コマンドのバインド
			CompleteCmd = new Commands.SimpleCommand(OnComplete);
			ProcessDeleteCmd = new Commands.SimpleCommand(OnProcessDelete);
			ProcessClickCmd = new Commands.SimpleCommand(OnProcessClick);
			ProcessSettingDispCmd = new Commands.SimpleCommand(OnProcessSettingDisp);
			IsEnalbleCreateDataset = false;

		}

		/// <summary>
		/// データ読込み後の処理を行います。
		/// </summary>
		public void Load()
		{
			try
			{
				// Step 0 is the builder's first step, and it is represented by the dummy first
				// item.
				this.ProcessDatasetList = ProcessContentBuilderWrapper.GetStepActivePreviewDatasets(0);
				// Must run before the item list is rebuilt, because AddDefaultProcessItem looks up
				// plugin titles through this manager.
				this.ProcessPluginInfoMgrWrapper = Manager.CreatePluginInfoMgr();

				// 引き継いだ加工設定を、AddProcessPannelに描画する
				AddDefaultProcessItem();
				// Previews the last item's step. Because DispStepPreviewData is async void, it
				// returns at its first await, so the following CloseOverlay runs before the tabs
				// are filled.
				DispStepPreviewData(ProcessItemList.Count - 1);

				OverlayOnOverlayViewModel.Instance.CloseOverlay();

			}
			catch (Exception ex)
			{
				String errMessages = Properties.Resources.IDS_CommonError;
				MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, errMessages, (state, param) => OverlayViewModel.Instance.CloseOverlay());
				Logger.Error(string.Format("[Error] CustomAddProcessViewModel Load Error='{0}'", ex.Message));

				OverlayOnOverlayViewModel.Instance.CloseOverlay();
			}
		}

		/// <summary>
		/// 加工項目追加処理
		/// </summary>
		/// <param name="parameter">加工項目</param>
		private void OnAddProcess(object parameter)
		{
			// 加工項目が分岐の時はデフォルト加工項目を取得する
			CustomProcessItem firstAddProcessitem = parameter as CustomProcessItem;

			String defaultPluginName = String.Empty;
			// With no item, the dialog opens with an empty default; the retry paths in AddProcess
			// pass the cancelled item to preselect its plugin.
			if (firstAddProcessitem != null)
			{
				defaultPluginName = firstAddProcessitem.CoreRegisterName.ToString();
			}

			ShowAddProcessDialog(defaultPluginName);
		}

		/// <summary>
		/// 加工項目選択ダイアログ表示処理
		/// </summary>
		/// <param name="defaultProcessName">デフォルト加工項目標準名</param>
		private void ShowAddProcessDialog(String defaultProcessName)
		{

			try
			{
				var processListItem = ProcessItemList.Count;
				// The latest step (item count minus one) having anything other than exactly one
				// active preview dataset means the files are not yet joined; the dialog is told
				// so. For example, two open files give Count 2 and isDisJoin true.
				bool isDisJoin = ProcessContentBuilderWrapper.GetStepActivePreviewDatasets(processListItem - 1).Count != 1;

				AddProcessDialogView AddProcessView = new AddProcessDialogView();

				// 加工項目選択欄ViewModel
				AddProcessDialogViewModel AddProcessViewModel = new AddProcessDialogViewModel(this.ProcessPluginInfoMgrWrapper, isDisJoin);
				// The dialog's selection comes back through AddProcess, which opens the join or
				// parameter screen for it.
				AddProcessViewModel.nextevent += this.AddProcess;

				// 加工項目選択欄ViewModelをView上に表示する
				OverlayOnOverlayViewModel.Instance.ShowOverlay(AddProcessView, AddProcessViewModel,
							   VerticalAlignment.Stretch, HorizontalAlignment.Center, null, Visibility.Collapsed);

				// 加工項目選択欄とそのViewModel クラスにデフォルトPluginを引き渡す
				AddProcessViewModel.Load(defaultProcessName);
			}
			catch (Exception ex)
			{
				String errMessages = Properties.Resources.IDS_CommonError;
				MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, errMessages, (state, param) => OverlayViewModel.Instance.CloseOverlay());
				Logger.Error(string.Format("[Error] CustomAddProcessViewModel OnAddProcess Error='{0}'", ex.Message));
			}
		}

		/// <summary>
		/// 加工項目追加処理
		/// </summary>
		public void AddProcess(CustomProcessItem selectedProcessItem)
		{
			try
			{
				// The tab index is checked against the dataset list from the previous Load or add,
				// before that list is refreshed below.
				if (selectedProcessItem != null && this.SelectedFileTabIndex < this.ProcessDatasetList.Count)
				{
					// 結合の場合は設定画面へ遷移する
					if (this.ProcessContentBuilderWrapper.IsHorizontalJoinPlugin(selectedProcessItem.CoreRegisterName))
					{
						// Join plugins build their setting from the builder's latest step and go
						// through the join wizard instead of the parameter screen.
						var joinSetting = this.ProcessContentBuilderWrapper.CreateLatestStepHorizontalJoinSetting();

						CustomDataJoinWizardView customDataJoinWizardView = new CustomDataJoinWizardView();
						CustomDataJoinWizardViewModel customDataJoinWizardViewModel =
							new CustomDataJoinWizardViewModel(joinSetting, selectedProcessItem);

						// Runs later, when the wizard finishes. A null setting means the user
						// backed out, so the add dialog is reopened with the same plugin.
						customDataJoinWizardViewModel.DataJoinCompleteEvent += (joinsetting, customProcessItem) =>
						{
							if (joinsetting != null)
							{
								this.ProcessContentBuilderWrapper.PushHorizontalJoinStepWithSetting(joinsetting);

								// Clears both flags on every item so that, after the append, only
								// the new item is marked as shown and last.
								foreach (CustomProcessItem item in this.ProcessItemList)
								{
									item.IsOperation = false;
									item.IsLastItem = false;
								}

								customProcessItem.IsLastItem = true;
								this.ProcessItemList.Add(customProcessItem);

								// Since no item is flagged as shown anymore, ChangeDispProcess
								// just marks the new item and previews its step index.
								this.ChangeDispProcess(customProcessItem);
								this.IsEnalbleCreateDataset = true;

								OverlayOnOverlayViewModel.Instance.CloseOverlay();
							}
							else
							{
								this.OnAddProcess(selectedProcessItem);
							}
						};

						OverlayOnOverlayViewModel.Instance.ShowOverlay(customDataJoinWizardView, customDataJoinWizardViewModel,
									   VerticalAlignment.Stretch, HorizontalAlignment.Stretch, null, Visibility.Visible);
					}
					else
					{

						// Refreshed for the latest step (item count minus one) so that the
						// selected tab maps to that step's dataset ID.
						this.ProcessDatasetList = ProcessContentBuilderWrapper.GetStepActivePreviewDatasets(ProcessItemList.Count - 1);
						var activePreviewDatasetID = ProcessDatasetList[SelectedFileTabIndex].GetDatasetID();
						var fileName = TabItems[SelectedFileTabIndex].Label;
						List<string> columnNameList = new List<string>();
						// Only the columns ticked as targets in the selected file tab are handed
						// to the parameter screen.
						TabItems[SelectedFileTabIndex].ViewModel.RawItemList.Where(columnItem => columnItem.IsTarget).ToList()
							.ForEach(columnItem => columnNameList.Add(columnItem.Name));

						String pluginName = selectedProcessItem.CoreRegisterName.GetStr();

						// 加工項目設定画面生成
						CustomParamSettingView customParamSettingView = new CustomParamSettingView();

						CustomParamSettingViewModel customParamSettingViewModel = new CustomParamSettingViewModel(
							this.ProcessContentBuilderWrapper, pluginName, activePreviewDatasetID, columnNameList, selectedProcessItem);

						// 選択訂正パネルにイベント伝達
						customParamSettingViewModel.CompleteEvent += (paramSetting, customProcessItem) =>
						{
							try
							{
								if (paramSetting != null)
								{
									this.ProcessContentBuilderWrapper.PushPluginStepWithSetting(paramSetting);
									// The new step has not been appended to the list yet, so the
									// item count equals the index of the step just pushed. For
									// example, with items [dummy, A, B], Count is 3 and step 3 is
									// the new one. The name of its first input dataset becomes the
									// item's file name.
									var lastDataSet = this.ProcessContentBuilderWrapper.GetStepInputPreviewDatasets(ProcessItemList.Count).FirstOrDefault();

									if (lastDataSet != null)
									{
										customProcessItem.FileName = lastDataSet.GetName().GetStr();
									}


									// 加工項目追加
									foreach (CustomProcessItem item in this.ProcessItemList)
									{
										item.IsOperation = false;
										item.IsLastItem = false;
									}

									customProcessItem.IsLastItem = true;
									this.ProcessItemList.Add(customProcessItem);

									this.ChangeDispProcess(customProcessItem);
									this.IsEnalbleCreateDataset = true;

									OverlayOnOverlayViewModel.Instance.CloseOverlay();
								}
								else
								{
									// A null setting means the screen was backed out of, and the
									// add dialog is reopened with this item's plugin preselected.
									OnAddProcess(customProcessItem);
								}
							}
							catch (Exception ex)
							{
								string message = Properties.Resources.IDS_CommonError;
								MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (state, param) => OverlayOnOverlayViewModel.Instance.CloseOverlay());
								Logger.Error(string.Format("[Error] CustomAddProcessViewModel AddProcess Error='{0}'", ex.Message));
							}
						};

						// 加工項目設定画面のViewModelをView上に表示する
						OverlayOnOverlayViewModel.Instance.ShowOverlay(customParamSettingView, customParamSettingViewModel,
									   VerticalAlignment.Stretch, HorizontalAlignment.Stretch, null, Visibility.Visible);
					}
				}
			}
			catch (Exception ex)
			{
				// Covers only the synchronous part; errors raised later inside the completion
				// handlers are not caught here, and the parameter handler has its own catch.
				Logger.Error(string.Format("[Error] CustomAddProcessViewModel AddProcess Error='{0}'", ex.Message));

				if (ex is SodaCoreException)
				{
					String errorMessageId = String.Empty;
					String errMessages = String.Empty;
					SodaCoreException sodaCoreException = ex as SodaCoreException;

					// Core errors are turned into a message and message ID from their error code
					// and error info, while other errors show the common message.
					errMessages = DatasetWrapperUtility.GetSodaRetErrorMsgOnDataset(sodaCoreException.ErrorCode, out errorMessageId, sodaCoreException.GetErrorInfo());
					MsgBoxPresenter.ShowOverlayMessageBox(errorMessageId, null, errMessages, (state, param) => OverlayOnOverlayViewModel.Instance.CloseOverlay());
				}
				else
				{
					String errMessages = Properties.Resources.IDS_CommonError;
					MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, errMessages, (state, param) => OverlayOnOverlayViewModel.Instance.CloseOverlay());
				}
			}
		}

		/// <summary>
		/// 加工前データ表示処理
		/// </summary>
		/// <param name="index">加工項目</param>
		private async void DispStepPreviewData(int index)
		{
			//index : 加工項目のインデックス
			DispatcherTimer timer = null;

			try
			{
				var readTabItem = new ObservableCollection<CustomDetailTabItemContext>();

				// 注釈文を遅らせて表示する
				timer = new DispatcherTimer();
				// The spinner only appears if loading takes longer than 500 ms; a faster load
				// stops the timer before the first tick.
				timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
				timer.Tick += (s, e) =>
				{
					OverlayOnOverlayViewModel overlayViewModel = OverlayOnOverlayViewModel.Instance;
					var view = new WaitSpinnerView();
					view.Name += "_ReadDatasetFile";
					var viewModel = new WaitSpinnerViewModel();
					viewModel.Title = Properties.Resources.IDS_Processing_Msg;

					overlayViewModel.ShowOverlay(view, viewModel);

					// 注釈文をいつまでも表示しないように止める
					DispatcherTimer timer2 = s as DispatcherTimer;
					// Stopping the timer on the first tick keeps the spinner from being shown
					// again on later ticks.
					if (timer2 != null && timer2.IsEnabled)
					{
						timer2.Stop();
					}

				};
				timer.Start();

				var tabItemList = new List<Tuple<ObservableCollection<DispColumnItem>, ProcessNamedDatasetWrapper>>();

				// File columns are read on a worker thread. tabItemList is filled there and only
				// read after the await, back on the calling thread, where the views are created.
				await System.Threading.Tasks.Task.Run(() =>
				{
					//加工前データセットのタブを作る。
					foreach (var processDataset in this.ProcessContentBuilderWrapper.GetStepActivePreviewDatasets(index))
					{
						string filePath = processDataset.GetPath().ToString();
						var coreObjectAreaList = this.Model.GetFileDictionary(filePath);

						tabItemList.Add(new Tuple<ObservableCollection<DispColumnItem>, ProcessNamedDatasetWrapper>(coreObjectAreaList, processDataset));
					}
				});

				//読込み時判定
				bool isLastPanel = (ProcessItemList.Count - 1 == index);

				// isLastPanel is true only when the previewed step is the last item, for example
				// index 2 with three items. It is passed to every detail view.
				foreach (var tabItemcolumnitemlist in tabItemList)
				{
					// A dataset whose column list comes back null gets no tab, so the tab count
					// can be lower than the dataset count.
					if (tabItemcolumnitemlist.Item1 != null)
					{
						var fileName = tabItemcolumnitemlist.Item2.GetName().ToString();

						// 加工前データ左用TabItemを生成
						var leftTabItem = new CustomDetailTabItemContext();
						var innerView = new CustomReadDataDetailView();
						var innerViewModel = new CustomReadDataDetailViewModel(tabItemcolumnitemlist.Item1, true, isLastPanel);
						innerView.DataContext = innerViewModel;
						leftTabItem.View = innerView;
						leftTabItem.ViewModel = innerViewModel;
						leftTabItem.Label = fileName;

						readTabItem.Add(leftTabItem);

					}
				}

				// TabControlにタブアイテムリストを入れる
				this.TabItems = readTabItem;
				// TabItemリストを入れることによりTabControlのリストが再構築される
				this.SelectedFileTabIndex = 0;

				// 注釈文のタイマーを止める
				timer.Stop();

				// wait spinner を閉じる
				OverlayOnOverlayViewModel.Instance.CloseOverlay();

			}
			catch (Exception ex)
			{
				string message = Properties.Resources.IDS_CommonError;
				// Stopping the timer here keeps the spinner from popping up after the error
				// message.
				timer?.Stop();
				MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (state, param) => OverlayViewModel.Instance.CloseOverlay());

				Logger.Error(string.Format("[Error] CustomAddProcessViewModel DispStepPreviewData Error='{0}'", ex.Message));
			}
		}

		/// <summary>
		/// 加工内容表示を変更する。
		/// </summary>
		/// <param name="changeProcess">表示する加工項目</param>
		private void ChangeDispProcess(CustomProcessItem changeProcess)
		{
			try
			{
				// 現在表示している加工内容の取得
				var nowCustomProcessItem = ProcessItemList.FirstOrDefault(processItem => processItem.IsOperation);

				// Finds the currently shown item by its IsOperation flag, so the method works even
				// when the caller has already cleared the flags.
				if (changeProcess != null)
				{
					// Clicking the item that is already shown does not reload its preview.
					if (nowCustomProcessItem == changeProcess)
					{
						return;
					}

					// 表示フラグの入れ替えを行う
					if (nowCustomProcessItem != null)
					{
						nowCustomProcessItem.IsOperation = false;
					}
					changeProcess.IsOperation = true;
					// The list position equals the builder step number because item 0 stands for
					// step 0.
					int stepPanelIndex = this.ProcessItemList.IndexOf(changeProcess);
					DispStepPreviewData(stepPanelIndex);
				}
				else
				{
					// With no item to show, for example after the last item was deleted, the
					// preview falls back to step 0.
					DispStepPreviewData(0);
				}

			}
			catch (Exception ex)
			{
				string message = Properties.Resources.IDS_CommonError;
				MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (state, param) => OverlayViewModel.Instance.CloseOverlay());

				Logger.Error(string.Format("[Error] CustomAddProcessViewModel ChangeDispProcess Error='{0}'", ex.Message));
			}

		}

		/// <summary>
		/// 加工項目クリック時の表示処理
		/// </summary>
		/// <param name="parameter">加工項目</param>
		private void OnProcessClick(object parameter)
		{
			try
			{
				// ＵＩアクション
				LogSendManager.TrackEvent("ProcessClick");

				CustomProcessItem clickItem = parameter as CustomProcessItem;

				if (clickItem != null)
				{
					ChangeDispProcess(clickItem);
				}
			}
			catch (Exception ex)
			{
				Logger.Error(string.Format("[Error] CustomAddProcessViewModel OnProcessClick Error='{0}'", ex.Message));
			}
		}

		/// <summary>
		/// 解析実行時の処理を行います。
		/// </summary>
		/// <param name="parameter"></param>
		private void OnComplete(object parameter)
		{
			try
			{
				var processListItem = ProcessItemList.Count;

				// Completion is allowed only when the last step has exactly one active dataset;
				// otherwise the files still need joining.
				if (ProcessContentBuilderWrapper.GetStepActivePreviewDatasets(processListItem - 1).Count == 1)
				{
					// データセットファイルパスを取得
					var datasetFilePath = Dataset.DatasetPath;

					// Hands the wizard's DataSet, whose builder now holds the pushed steps, to the
					// subscriber.
					completeEvent?.Invoke(this.Dataset);

				}
				else
				{
					//最終加工ページ以外で結合された場合のメッセージ表示処理を開始する。。
					CustomDataJoinCautionMsgView customDataJoinCautionMsgView = new CustomDataJoinCautionMsgView();
					CustomDataJoinCautionMsgViewModel customDataJoinCautionMsgViewModel = new CustomDataJoinCautionMsgViewModel();
					//結合作成画面を開くための分岐を引き渡す
					customDataJoinCautionMsgViewModel.PushDataJoinEvent += ShowAddProcessDialog;

					// The caution message's join request reopens the add dialog, which then sees
					// more than one dataset and opens in join mode.
					OverlayOnOverlayViewModel.Instance.ShowOverlay(customDataJoinCautionMsgView, customDataJoinCautionMsgViewModel,
						VerticalAlignment.Center, HorizontalAlignment.Center, null, Visibility.Collapsed);
				}

			}
			catch (Exception ex)
			{
				string message = Properties.Resources.IDS_CommonError;
				MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (state, param) => OverlayViewModel.Instance.CloseOverlay());
				Logger.Error(string.Format("[Error] CustomAddProcessViewModel OnComplete Error='{0}'", ex.Message));
			}
		}

		/// <summary>
		/// 加工項目削除処理
		/// </summary>
		/// <param name="parameter">加工項目</param>
		private void OnProcessDelete(object parameter)
		{
			try
			{
				// ＵＩアクション
				LogSendManager.TrackEvent("ProcessDelete");

				CustomProcessItem deleteItem = parameter as CustomProcessItem;

				// PopStep always drops the builder's last step while the list removes the given
				// item, so the two stay aligned only when the given item is the last one.
				// Afterwards the create flag is true only if an item other than the first dummy
				// remains.
				if (deleteItem != null)
				{
					// リストの最後の加工項目を削除する
					this.ProcessContentBuilderWrapper.PopStep();
					this.ProcessItemList.Remove(deleteItem);
					// When the deleted item was the shown one, the new last item is shown, and
					// SetLastItem(true) makes it the only shown and last item.
					if (deleteItem.IsOperation)
					{
						ChangeDispProcess(this.ProcessItemList.LastOrDefault());
						SetLastItem(true);
					}
					else
					{
						// 現在表示している加工内容の取得
						CustomProcessItem customProcessItem = this.ProcessItemList.FirstOrDefault(item => item.IsOperation);
						// Otherwise the shown item stays shown. If it is now the last item, for
						// example A in [dummy, A] after B is deleted, the flag is true and the
						// last markers are reset.
						bool nowLastItemFlag = this.ProcessItemList.IndexOf(customProcessItem) == this.ProcessItemList.Count - 1;
						SetLastItem(nowLastItemFlag);
						if (nowLastItemFlag)
						{
							//最後の加工項目を表示している時はチェックボックスを表示する
							foreach (var tabItem in TabItems)
							{
								// The shown tabs were built while their step was not last, so the
								// column checkboxes are turned on by hand instead of reloading the
								// preview.
								tabItem.ViewModel.IsShowColumnSelectCheckBox = true;
							}
						}
					}

					//先頭以外の加工項目がない場合は非活性にする
					IsEnalbleCreateDataset = this.ProcessItemList.Any(item => !item.IsFirstItem);

				}
			}
			catch (Exception ex)
			{
				string message = Properties.Resources.IDS_CommonError;
				MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message);

				Logger.Error(string.Format("[Error] CustomAddProcessViewModel OnProcessDelete Error='{0}'", ex.Message));
			}
		}

		/// <summary>
		/// 加工項目設定表示処理
		/// </summary>
		/// <param name="parameter">加工項目</param>
		private void OnProcessSettingDisp(object parameter)
		{
			try
			{
				// ＵＩアクション
				LogSendManager.TrackEvent("ProcessSettingDisp");

				CustomProcessItem settingItem = parameter as CustomProcessItem;
				// Computed before the null check: a null or unknown item gives -1. Otherwise it is
				// the builder step number, because item positions match step numbers.
				var stepNo = ProcessItemList.IndexOf(settingItem);

				if (settingItem != null)
				{
					// 結合ステップの時
					if (ProcessContentBuilderWrapper.IsHorizontalJoinStep(stepNo))
					{
						// A join step shows its stored join setting in a separate overlay that has
						// no completion handler here.
						CustomDataJoinStepSettingView customDataJoinStepSettingView = new CustomDataJoinStepSettingView();
						CustomDataJoinStepSettingViewModel customDataJoinStepSettingViewModel =
							new CustomDataJoinStepSettingViewModel(ProcessContentBuilderWrapper.GetStepHorizontalJoinSetting(stepNo));

						OverlayOnOverlayViewModel.Instance.ShowOverlay(customDataJoinStepSettingView, customDataJoinStepSettingViewModel,
									   VerticalAlignment.Stretch, HorizontalAlignment.Stretch, null, Visibility.Hidden);
					}
					else
					{
						CustomParamSettingView customParamSettingView = new CustomParamSettingView();
						// Built from the existing step number; the completion handler only closes
						// the overlay and pushes nothing to the builder.
						CustomParamSettingViewModel customParamSettingViewModel = new CustomParamSettingViewModel(ProcessContentBuilderWrapper, stepNo);

						// 選択訂正パネルにイベント伝達
						customParamSettingViewModel.CompleteEvent += (paramSetting, customProcessItem) =>
						{
							// Overlay出力終了
							OverlayOnOverlayViewModel.Instance.CloseOverlay();
						};

						OverlayOnOverlayViewModel.Instance.ShowOverlay(customParamSettingView, customParamSettingViewModel,
									   VerticalAlignment.Stretch, HorizontalAlignment.Stretch, null, Visibility.Visible);
					}
				}
			}
			catch (Exception ex)
			{
				string message = Properties.Resources.IDS_CommonError;
				MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message);

				Logger.Error(string.Format("[Error] CustomAddProcessViewModel OnProcessSettingDisp Error='{0}'", ex.Message));
			}
		}

		/// <summary>
		/// 加工前処理の追加
		/// </summary>
		private void AddDefaultProcessItem()
		{
			// Same builder as the ProcessContentBuilderWrapper property, which the constructor
			// took from this dataset.
			var contentBuilder = Dataset.ProcessContentBuilderWrapper;

			// One list item is created for each builder step, so item positions follow step
			// numbers for every step whose plugin is found.
			var stepNum = contentBuilder.GetStepCount();
			// 加工項目追加 
			for (int i = 0; i < stepNum; i++)
			{
				// リストの先頭項目は必ずダミー
				if (i == 0)
				{
					// Step 0 becomes the dummy first item: it has no plugin and is marked
					// IsFirstItem, which later keeps it from being flagged last or counted for the
					// create flag.
					CustomProcessItem processItem = new CustomProcessItem();
					processItem.Title = Properties.Resources.IDS_CustomAddProcess_FirstItemTitle;
					processItem.IsFirstItem = true;
					ProcessItemList.Add(processItem);
				}
				// リストの先頭項目以外
				else
				{
					CoreStringWrapper pluginName = contentBuilder.GetStepPluginName(i);
					// The file name shown on the item is taken from the step's first input preview
					// dataset.
					String fileName = contentBuilder.GetStepInputPreviewDatasets(i).FirstOrDefault().GetName().GetStr();

					// Looks up the plugin's display info by comparing the step's plugin name with
					// each registered plugin name.
					ProcessPluginInfoWrapper pluginInfo = ProcessPluginInfoMgrWrapper.GetPluginInfoList().ToList()
						.FirstOrDefault(plugin => plugin.GetPluginName().GetStr().Equals(pluginName.GetStr()));
					// A step whose plugin name matches no registered plugin gets no item.
					if (pluginInfo != null)
					{
						CustomProcessItem processItem = new CustomProcessItem();
						processItem.Title = pluginInfo.GetPluginTitle().GetStr();
						processItem.Description = pluginInfo.GetPluginDesc().GetStr();
						processItem.CoreRegisterName = pluginInfo.GetPluginName();
						processItem.FileName = fileName;
						ProcessItemList.Add(processItem);
						IsEnalbleCreateDataset = true;

					}
				}
			}

			//最後の処理項目をLastItem、それ以外をNot LastItemとする。
			SetLastItem(true);

		}

		/// <summary>
		/// 加工項目のなかで最後の項目を決め、LastItemとNotLastItemのどちらか必ず選択する。
		/// </summary>
		/// <param name="isOperationChange">Operation項目のフラグを更新する場合はTrue</param>
		private void SetLastItem(bool isOperationChange)
		{
			//IsLastItemの更新
			var lastItem = ProcessItemList.LastOrDefault();
			// An empty list leaves every flag as it is.
			if (lastItem != null)
			{
				if (isOperationChange)
				{
					foreach (CustomProcessItem item in this.ProcessItemList)
					{
						item.IsOperation = false;
						item.IsLastItem = false;
					}

					// With isOperationChange, every flag is cleared first, so the last item ends
					// up as the only shown item.
					lastItem.IsOperation = true;
				}

				// The dummy first item is never marked last. For example, in [dummy] it stays
				// false, while in [dummy, A] item A becomes true.
				lastItem.IsLastItem = lastItem.IsFirstItem ? false : true;
			}
		}
	}
}
