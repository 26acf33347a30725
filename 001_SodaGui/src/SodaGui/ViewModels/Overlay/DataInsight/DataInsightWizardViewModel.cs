/*
 * Runs the create-insight wizard as a stack of pages, each a view paired with its view model, and
 * shows whichever page is on top. One path starts at file selection, goes through column settings
 * and optional time-axis settings, runs generation on the progress page, then ends on the
 * completion page. The other path builds the insight from an existing training and goes straight
 * to progress. Each page reports back through its GoBackEvent and GoNextEvent callbacks, which pop
 * this stack or push the next page. Popping the last page, or finishing, closes the overlay that
 * hosts the wizard.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.Views.Overlay;
using SodaGui.Views.Overlay.DataInsight;

namespace SodaGui.ViewModels.Overlay.DataInsight
{
	using DataInsight = SodaGui.Models.DataInsight;
	using Training = SodaGui.Models.Training;
	/// <summary>
	/// データインサイトウィンドウのViewModelクラス。
	/// </summary>
	public class DataInsightWizardViewModel : SharedPropertyBase
	{
		/// <summary>
		/// Project that every insight created here is made in.
		/// </summary>
		Project project;
		/// <summary>
		/// The top entry is the current page, and CurrentView and Phase both read from it.
		/// </summary>
		Stack<PageData<DataInsightWizardViewModelBase>> pageStack;
		/// <summary>
		/// Set by the progress page's cancel handler. Generation reads it to turn a zero result
		/// into a failure, PushProgressView reads it to skip the error box, and OnCloseClicked
		/// reads it to show the cancel dialog.
		/// </summary>
		private bool isTaskCanceled = false;

		/// <summary>
		/// TrainingWizardHeaderのゲッタ。
		/// </summary>
		public string TrainingWizardHeader { get; }

		/// <summary>
		/// CloseWizardCommandのプロパティ。
		/// </summary>
		public ICommand CloseWizardCommand { get; private set; }

		/// <summary>
		/// CanCloseWizardキャッシュ。
		/// </summary>
		private bool canCloseWizard = true;

		/// <summary>
		/// ウインドウのクローズコンファームに使われるフラグを返すプロパティ。
		/// </summary>
		public bool CanCloseWizard
		{
			get { return canCloseWizard; }
			set { this.SetProperty(ref canCloseWizard, value); }
		}

		/// <summary>
		/// カレントのビューを返すプロパティ。
		/// </summary>
		public FrameworkElement CurrentView
		{
			get
			{
				// Null once the stack is empty, for example after OnCloseClicked clears it.
				return pageStack.Count != 0 ? pageStack.Peek().View : null;
			}
		}

		/// <summary>
		/// カレントのフェーズを返すプロパティ。
		/// </summary>
		public int Phase
		{
			get
			{
				// Falls back to 0 when no page is on the stack.
				return (int) (pageStack.Count != 0 ? pageStack.Peek().ViewModel.Phase : 0);
			}
		}

		// プロジェクトのインサイト名リスト対応
		List<string> insightNameList;

		// 選択可能なデータセットのリスト
		IEnumerable<ModelListItem> datasetList;

		/// <summary>
		/// ページを入れるメトッド。
		/// </summary>
		/// <param name="view">ビュー</param>
		/// <param name="viewModel">ビューモデル</param>
		private void PushPage(FrameworkElement view, DataInsightWizardViewModelBase viewModel)
		{
			// DataContext is set before the push, so the view is already bound when CurrentView
			// change is announced.
			view.DataContext = viewModel;

			var pageData = new PageData<DataInsightWizardViewModelBase>(view, viewModel);

			pageStack.Push(pageData);
			// Notified after the push so that readers of CurrentView and Phase see the new top
			// page.
			NotifyPropertyChanged("CurrentView");
			NotifyPropertyChanged("Phase");

			// InAppHelp
			LogSendManager.TrackPageView(view.Name);
			InAppHelpPresenter.ShowInAppHelp(this);
		}

		/// <summary>
		/// ページを抜くメトッド。
		/// </summary>
		private void PopPage()
		{
			// Backing out with nothing on the stack just closes the overlay.
			if (pageStack.Count == 0)
			{
				OverlayViewModel.Instance.CloseOverlay();
				LogSendManager.TrackEvent("CloseCreateInsight");
				return;
			}
			
			pageStack.Pop();

			// Popping the only page closes the wizard instead of showing an empty view. Going back
			// from the file-select page does this.
			if (pageStack.Count == 0)
			{
				OverlayViewModel.Instance.CloseOverlay();
				LogSendManager.TrackEvent("CloseCreateInsight");
				return;
			}

			NotifyPropertyChanged("CurrentView");
			NotifyPropertyChanged("Phase");

			// InAppHelp
			LogSendManager.TrackEvent("Return");
			// CurrentView cannot be null here because at least one page is left.
			LogSendManager.TrackPageView(CurrentView.Name);
			InAppHelpPresenter.ShowInAppHelp(this);
		}

		/// <summary>
		/// 新規作成で開始。
		/// </summary>
		public DataInsightWizardViewModel(Project project, List<string> insightNameList, IEnumerable<ModelListItem> datasetList)
		{
			this.project = project;
			this.insightNameList = insightNameList;
			this.datasetList = datasetList;
		
			pageStack = new Stack<PageData<DataInsightWizardViewModelBase>>();

			// datasetList must already be assigned, since the file-select view model is built from
			// it.
			PushFileSelectPage();

			CloseWizardCommand = new SimpleCommand(OnCloseClicked);

			TrainingWizardHeader = Resources.IDS_TrainingWizard_Title;
			CanCloseWizard = true;
		}

		/// <summary>
		/// プランニングの「モデルを育てる」から開始。
		/// </summary>
		public DataInsightWizardViewModel(Project project, List<string> insightNameList, Training tr, string trainingDataPath)
		{
			this.project = project;
			this.insightNameList = insightNameList;

			pageStack = new Stack<PageData<DataInsightWizardViewModelBase>>();

			// The insight is created here from the training's name, its data path and its columns,
			// so the first page pushed is the progress page, and backing out of it closes the
			// wizard.
			var insight = new DataInsight(this.project);
			var insightName = StringUtility.GetUniqueName(tr.Name, this.insightNameList);
			insight.Create(this.project, insightName, "", trainingDataPath);
			insight.TrainingDataPath = trainingDataPath;

			ColumnListWrapper columnList = null;

			try
			{
				// Only columns marked IsUsed are copied, and each one is appended at the current
				// size, so the training's column order is kept.
				columnList = (ColumnListWrapper)insight.CoreIns.ClassFactory.CreateObject(typeof(ColumnListWrapper));

				foreach (var trainingData in tr.TrainingDatas)
				{
					if (trainingData.IsUsed)
					{
						var column = trainingData.Column;

						// Date, Number and Text map to DATE, REAL and TEXT. Any other data type is
						// marked None.
						switch (trainingData.DataType)
						{
						case TrainingDataType.Date:
							column.SetColumnType(ColumnWrapper.ColumnTypeID.DATE);
							break;
						case TrainingDataType.Number:
							column.SetColumnType(ColumnWrapper.ColumnTypeID.REAL);
							break;
						case TrainingDataType.Text:
							column.SetColumnType(ColumnWrapper.ColumnTypeID.TEXT);
							break;
						default:
							column.SetColumnType(ColumnWrapper.ColumnTypeID.None);
							break;
						}
						columnList.InsertAt(columnList.GetSize(), column);
					}
				}
			}
			catch (SodaCoreException ex)
			{
				int sodaRet = ex.ErrorCode;

				Logger.Error(string.Format("[Error] UpdateSelectedColumnsList ErrorCode = {0}", sodaRet));
				// If the core fails partway, the insight gets no column list at all rather than a
				// partial one.
				columnList = null;
			}

			insight.SelectedColumnList = columnList != null ? columnList : null;

			insight.PredictionTargetName = tr.PredictionTargetName;
			insight.TimelineTargetName = tr.TimelineTargetName;

			// 時系列予測の場合は、TimelineInfoContextを省かない
			if (tr.PredictionType == PredictionType.TimelinePrediction)
			{
				// The timeline context is built from the data path, the target names and the
				// column list set just above, so those must be assigned first.
				insight.CreateTimelineInfoContext();
				insight.TlInfoCtx.Initialize(insight.TrainingDataPath, insight.PredictionTargetName, insight.TimelineTargetName, insight.SelectedColumnList);
				insight.TlInfoCtx.CommitSeriesColumn(tr.TimelinePredSeriesName);
			}

			// PushProgressView is async void, so the constructor returns without waiting for
			// generation.
			PushProgressView(insight);
		
			CloseWizardCommand = new SimpleCommand(OnCloseClicked);

			TrainingWizardHeader = Resources.IDS_TrainingWizard_Title;
			CanCloseWizard = true;
		}

		/// <summary>
		/// ファイル選択ページを開く。
		/// </summary>
		public void PushFileSelectPage()
		{
			try
			{
				var view = new DataInsightFileSelectView();
				var viewModel = new DataInsightFileSelectViewModel(this.datasetList);

				viewModel.GoBackEvent = (dummy) =>
				{
					PopPage();
				};

				// A string parameter is treated as a training file path and a DataSet as a
				// dataset. Any other value does nothing after the "Next" event is logged.
				viewModel.GoNextEvent = async (param) =>
				{
					LogSendManager.TrackEvent("Next");

					if (param is string)
						await PushInsightSettingWithTrainFile((string) param);
					else if (param is DataSet)
						await PushInsightSettingWithDataSet((DataSet) param);
				};

				PushPage(view, viewModel);
			}
			catch (Exception ex)
			{
				string msg = Resources.IDS_CommonError;
				// A failure while building the first page shows an error and then closes the whole
				// overlay.
				MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg, (state, param) =>
				{
					OverlayViewModel.Instance.CloseOverlay();
				});
				Logger.Error("[Error] PushFileSelectPage Error='" + ex.Message + "'");
			}
		}

		/// <summary>
		/// インサイト-設定画面を開く。クリエータから遷移したとき用。
		/// </summary>
		/// <param name="trainingFilePath">元データファイルパス</param>
		private async System.Threading.Tasks.Task<bool> PushInsightSettingWithTrainFile(string trainingFilePath)
		{
			var insight = new DataInsight(project);
			// The name is the file name without its extension, made unique against the project's
			// existing insight names.
			var insightName = StringUtility.GetUniqueName(FileUtility.GetFileNameWithoutExtension(trainingFilePath), insightNameList);
			insight.Create(project, insightName, "", trainingFilePath);
			return await PushInsightSettingPage(insight);
		}

		/// <summary>
		/// インサイト-設定画面を開く。データセットから遷移したとき用。
		/// </summary>
		/// <param name="dataSet">元データセット</param>
		private async System.Threading.Tasks.Task<bool> PushInsightSettingWithDataSet(DataSet dataSet)
		{
			var insight = new DataInsight(project);
			var insightName = StringUtility.GetUniqueName(dataSet.Name, insightNameList);
			var settingFilePath = "";
			insight.Create(project, insightName, settingFilePath, dataSet.DatasetOutputPath);

			// This runs on the background thread inside PushInsightSettingPage, after the training
			// data load and save.
			Action loadDataSetAsync = () =>
			{
				insight.ReadDatasetSettingData(dataSet);
			};

			return await PushInsightSettingPage(insight, loadDataSetAsync);
		}

		/// <summary>
		/// インサイト-設定画面を開く。
		/// </summary>
		public async System.Threading.Tasks.Task<bool> PushInsightSettingPage(DataInsight insight, Action loadDataSetAsync = null)
		{
			var succeed = false;
			var timeStamp = DateTime.Now.ConvertCurrentCultureDatetime();
			
			// 画面表示をまとめてやる。
			Dictionary<string, string[]> rawData = null;
			int sodaRet = 0;
			ErrorInfoWrapper errInfo = null;

			try
			{
				project.RefreshUpdateTime(timeStamp);

				var spinner = new WaitSpinnerView();
				spinner.Name += "_InsightDataLoading";
				
				var waitSpinnerViewModel = new WaitSpinnerViewModel();
				waitSpinnerViewModel.Title = Resources.IDS_ProjectViewer_Loading;
				// The spinner sits on the overlay-on-overlay layer above the wizard, and the
				// finally block removes it whether loading succeeded or threw.
				OverlayOnOverlayViewModel.Instance.ShowOverlay(spinner, waitSpinnerViewModel);

				// トレーニングの読み込みをバックグランドスレッドで行う。
				succeed = await System.Threading.Tasks.Task.Run(() =>
				{
					var ret = false;

					// 学習データのロードファイルパスを設定
					ret = insight.LoadTrainingData(insight.TrainingDataPath);
					// Save runs only if the load succeeded. The dataset loader and the raw-data
					// read run either way, but only the load and save decide the result.
					if (ret)
						ret = insight.Save();

					if (loadDataSetAsync != null)
						loadDataSetAsync();

					// rawDataの読み込み
					rawData = SodaGui.Utility.SodaCoreWrapperUtility.ReadRawDataDictionary(insight.TrainingDataPath, TrainingSettingViewModel.DisplayRawCount);

					return ret;
				});
			}
			catch (Exception ex)
			{
				// The await rethrows exceptions from the background task. A SodaCoreException
				// keeps its error code and error info so the failure message can be chosen from
				// them.
				var sodaEx = ex.As<SodaCoreException>();
				if (sodaEx != null)
				{
					// SodaCoreのエラーコードを保持
					sodaRet = sodaEx.ErrorCode;
					errInfo = sodaEx.GetErrorInfo();
				}
				else
				{
					// 未知の例外
					sodaRet = -2147483647;
				}

				var msg = ex.Message ?? "";
				Logger.Error($"[Error] OnProjectTopDecision Error='{msg}'");
				succeed = false;
			}
			finally
			{
				// スピナーを消す。
				OverlayOnOverlayViewModel.Instance.CloseOverlay();
				
			}
			
			if (succeed)
			{
				var view = new DataInsightSettingView();

				var vm = new DataInsightSettingViewModel();
				vm.SetTraining(insight, rawData);

				// += is used here, while the other pages assign their handlers with =.
				vm.GoBackEvent += (dummy) =>
				{
					PopPage();
				};

				vm.GoNextEvent += (isUseTimeline) =>
				{
					// GoNextEvent must pass a bool, and anything else is ignored. True leads to
					// the time-axis settings page and false straight to progress.
					if (!(isUseTimeline is bool))
						return;

					// ScatterViewデータ取得
					vm.UpdateSelectedColumnsList();

					// The selected columns are refreshed from the settings page before either next
					// page reads insight.SelectedColumnList.
					if ((bool)isUseTimeline)
						PushTimeSeriesSettingView(insight);
					else
						PushProgressView(insight);
				};

				PushPage(view, vm);
			}

			// 設定画面遷移中に失敗したら Wizard を閉じる。
			if (!succeed)
			{
				// The insight created by the caller is deleted before the error message appears.
				insight?.Delete();

				var errTitle = string.Empty;
				var btnOK    = string.Empty;
				var btnLang  = string.Empty;
				// The message text, title and button labels are all derived from the core error
				// code and error info captured above.
				var retMsg   = SodaGui.Utility.SodaCoreWrapperUtility.GetSodaRetErrorMsgOnInsightCreation(sodaRet, out errTitle, out btnOK, out btnLang, errInfo);
				
				MsgBoxPresenter.ShowMessageBox(errTitle, null, retMsg, (state, isOverlayOnOverlay) =>
				{
					OverlayOnOverlayViewModel.Instance.CloseOverlay();
				}, 
				MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null, false, true, true, false, null, "", "", btnOK, btnLang, false, true);
			}

			return succeed;
		}
		
		/// <summary>
		/// 時間軸の設定画面を表示
		/// </summary>
		public void PushTimeSeriesSettingView(DataInsight insight)
		{
			var view = new DataInsightTimeSeriesSettingView();
			// The time-axis page works on the same insight object, and its Next handler hands that
			// insight to the progress page.
			var vm = new DataInsightTimeSeriesSettingViewModel(insight);
			
			vm.GoBackEvent = (dummy) =>
			{
				PopPage();
			};

			vm.GoNextEvent = (param) =>
			{
				PushProgressView(insight);
			};
			
			PushPage(view, vm);
		}
		
		/// <summary>
		/// 進捗ページを開く。
		/// </summary>
		public async void PushProgressView(DataInsight insight)
		{
			MkSlideRunCtx ctx = null;
			OperationTokenSource ots = null;

			try
			{
				var view = new DataInsightProgressView();
				var viewModel = new DataInsightProgressViewModel();

				// The progress page is pushed before generation starts, so its progress and cancel
				// events have a view to drive.
				PushPage(view, viewModel);

				ots = new OperationTokenSource();

				var insightOutPath = insight.TrainingPath;
				
				// Task に渡す前にあらかじめMkInsightRunCtxは作っておいて、タスク完了後 Disposeする
				MkInsightRunCtx insCtx = new MkInsightRunCtx();

				// Runs on a worker thread through Task.Run. It blocks on the generation task, so
				// progress reaches the page only through the ProgressChanged subscription made
				// just below.
				var OnGenerateSlide = new Func<bool>(() =>
				{
					// Cancelling sets the shared flag first, then cancels the token, then shows
					// the cancel dialog.
					viewModel.taskCanceled += () =>
					{
						isTaskCanceled = true;

						ots.Cancel();

						OnTaskCanceled();
					};

					insCtx.ProgressChanged += viewModel.OnProgressChanged;

					using (var tsk = insCtx.GenerateInsightAsync(ots.GetCancelToken()))
					{
						try
						{
							// Result blocks until generation ends. Any exception, including one
							// caused by cancellation, is swallowed and reported as false.
							var result = tsk.Result;

							// ゆっくり閉じるために Sleep する。50%表示になったことを確認するなら、サスペンドしておけばよい。
							System.Threading.Thread.Sleep(1000);
							// After a 1-second pause, the worker polls every 500 ms while the page
							// is suspended, then waits 1 more second once it resumes.
							while (viewModel.IsTaskSuspended)
							{
								System.Threading.Thread.Sleep(500);
								if (!viewModel.IsTaskSuspended)
								{
									System.Threading.Thread.Sleep(1000);
									break;
								}
							}

							// A zero result counts as success only if the user did not cancel. A
							// zero result after a cancel still returns false.
							if ((result == 0) && (!isTaskCanceled))
								return true;
						}
						catch (Exception)
						{
						}
						return false;
					}
				});
				
				// 処理開始
				try
				{
					// 使用する変数をバックグラウンドの処理に渡す
					string trainingFilePath = insight.TrainingDataPath;
					var predictionTargetName = insight.PredictionTargetName;
					var columnList = insight.SelectedColumnList;

					// SodaCore処理をバックグラウンドスレッドで開始
					insCtx.Initialize(insightOutPath);
					// Temporary input files are kept only when the SaveMkInsightInputParam setting
					// is on.
					insCtx.AutoDelete	= (SettingManager.SaveMkInsightInputParam ? false : true);		// 一時ファイルの自動削除
					insCtx.SetDataFileInfo(trainingFilePath, predictionTargetName, columnList);
					insCtx.Mode 		= MkInsightMode.ALL;									// 生成ミッションは全て
					insCtx.ColumnsPerPage = DataInsight.ColumnsPerPage;				// １ページあたりの生成数
					var tlInfoCtx = insight.TlInfoCtx;
					if ( tlInfoCtx != null )
					{
						// Only insights with a timeline context pass timeline settings to the run
						// context, as in the time-series path.
						tlInfoCtx.SetTimelineInfoToMkInsightRunCtx(insCtx);
					}
					// The await returns to the calling context, so the saves and page pushes that
					// follow run there.
					var ret = await System.Threading.Tasks.Task.Run(OnGenerateSlide);
					viewModel.taskCompleted?.Invoke();

					if (ret)
					{
						// On success the insight is saved and the output path list and insight
						// list are written to its training path before the completion page
						// appears.
						insight.Save();
						insCtx.UpdateInsightOutputPathList();
						insCtx.SaveInsightList(insight.TrainingPath);
						PushCompleteView(insight);
					}
					else
					{
						// キャンセルプッシュ、もしくは何かしらの理由で中断した。
						// 画面遷移するならここまで来る

						if (isTaskCanceled)
							return;

						// A cancelled run returns without this message, because the cancel handler
						// has already shown its own dialog.
						MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, Resources.IDS_CommonError, (state, param) =>
						{
							OverlayViewModel.Instance.CloseOverlay();
						});
					}
				}
				finally
				{
					// insCtx is disposed after generation on both success and failure.
					if (insCtx != null)
						insCtx.Dispose();
				}
			}
			catch (Exception ex)
			{
				string msg = Resources.IDS_CommonError;
				MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg, (state, param) =>
				{
					OverlayViewModel.Instance.CloseOverlay();
				});
				Logger.Error("[Error] DataInsightWizardViewModel Load Error='" + ex.Message + "'");
			}
			finally
			{
				ctx?.TryDispose();
				ots?.TryDispose();
			}
		}

		/// <summary>
		/// 完了ページを開く。
		/// </summary>
		public void PushCompleteView(DataInsight insight)
		{
			// CompleteEvent fires before the completion view is built, and CanCloseWizard is then
			// turned off for the rest of the wizard's life.
			try
			{
				// バインド
				CompleteEvent?.Invoke(insight);
				CanCloseWizard = false;
				var view = new DataInsightCompleteView();
				var viewModel = new DataInsightCompleteViewModel();
				// Finishing clears every page and closes the overlay, skipping the normal PopPage
				// path.
				viewModel.Completed = () =>
				{
					pageStack.Clear();
					OverlayViewModel.Instance.CloseOverlay();
				};
				
				PushPage(view, viewModel);
			}
			catch (Exception ex)
			{
				MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, Resources.IDS_CommonError, (state, param) =>
				{
					OverlayViewModel.Instance.CloseOverlay();
				});
				Logger.Error("[Error] CustomWizardViewModel Load Error='" + ex.Message + "'");
			}
		}

		/// <summary>
		/// 登録完了の通知を受けた時
		/// </summary>
		public event Action<DataInsight> CompleteEvent;

		/// <summary>
		/// XボタンもしくはCloseWizardボタンが押された時の処理。
		/// </summary>
		/// <param name="parameter">特に使ってない</param>
		public async void OnCloseClicked(object parameter)
		{
			// なにもページが選択されていなければ何もしない。
			if (pageStack.Count == 0)
			{
				return;
			}

			// ウインドウ閉じてよいビューモデルにするまでの処理。
			var viewModel = pageStack.Peek().ViewModel;
			// Pages with no view model cannot be asked about closing, so the click is ignored.
			if (viewModel == null)
			{
				return;
			}

			var hasCloseConfirmation = viewModel.HasCloseConfirmation;
			// Pages that have a close confirmation are asked asynchronously, and all other pages
			// synchronously.
			var canClose = hasCloseConfirmation ? await viewModel.RequestCloseAsync() : viewModel.RequestClose();
					
			// Once generation has been cancelled, the cancel dialog appears on every close click,
			// whether or not closing is then allowed.
			if (isTaskCanceled)
			{
				MsgBoxPresenter.ShowMessageBox("InsightCancelDialog", null, Resources.IDS_InsightWizard_CancelDlg_Msg,
					null, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null, true, true);
			}

			if (canClose)
			{
				// Closing clears the stack directly rather than popping pages one by one.
				LogSendManager.ClearCleateSlideInfo();
				
				// 終わる。
				pageStack.Clear();
				OverlayViewModel.Instance.CloseOverlay();
			}
		}

		/// <summary>
		/// タスクが途中で中断したことの処理
		/// </summary>
		public void OnTaskCanceled()
		{
			// Called from the progress page's cancel handler, right after the cancellation token
			// is triggered.
			MsgBoxPresenter.ShowMessageBox("InsightCancelDialog", null, Resources.IDS_InsightWizard_CancelDlg_Msg,
				null, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null, true, true);
		}
	}
}
