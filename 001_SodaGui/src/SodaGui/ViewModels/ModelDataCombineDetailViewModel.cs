/*
 * Builds the data-combine screen's view model from a training model's concat info and can save a
 * capture of that screen as a PNG. SetTraining treats table 0 as the base table. It makes one
 * horizontal item per table relation, in the order given by CreateRelationIndexConverter, and one
 * vertical item per extra data set in the base source table. The capture command runs
 * OnScreenImage, which asks for confirmation. On OK, GetScreenImage calls OutPutScreenImage, which
 * captures the element named "screenshotTarget" through the weak view reference. SetTraining must
 * run first, because the output name is built from Training's project and name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.Views.Overlay;

namespace SodaGui.ViewModels {
	/// <summary>
	/// 学習データ結合画面のViewModel
	/// </summary>
	public class ModelDataCombineDetailViewModel : ViewModelBase, Interface.ITrainingViewModel {
		/// <summary>ベースの学習データ</summary>
		private ConbindingDataItem baseDataConbindingItem;

		/// <summary>横持ちデータ</summary>
		private ObservableCollection<ConbindingDataItem> horizontalConbindingDataCollection;

		/// <summary>縦持ちデータ</summary>
		private ObservableCollection<ConbindingDataItem> verticalConbindingDataCollection;

		/// <summary>自信を保持しているElement</summary>
		private WeakReference<FrameworkElement> selfView;

		/// <summary>出力ファイルの拡張子</summary>
		private const string Extension = "png";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ModelDataCombineDetailViewModel(Frame frame, WeakReference<FrameworkElement> view)
			: base(frame) {
			// Both collections are created here because SetTraining calls Clear on them without a
			// null check.
			this.VerticalConbindingDataCollection  = new ObservableCollection<ConbindingDataItem>();
			this.HorizontalConbindingDataCollection = new ObservableCollection<ConbindingDataItem>();
			// The view is held weakly, so SaveScreenImage returns null once the view has been
			// collected.
			this.selfView = view;
			this.ScreenImageCmd = new SimpleCommand(this.OnScreenImage);
		}

		/// <summary>
		/// データ結合画面のキャプチャ画像ダウンロード処理
		/// </summary>
		public ICommand ScreenImageCmd { get; private set; }

		/// <summary>
		/// 学習モデル
		/// </summary>
		public Models.Training Training { get; private set; }

		/// <summary>
		/// ベースとなるデータ
		/// </summary>
		public ConbindingDataItem BaseDataConbindingItem {
			get { return this.baseDataConbindingItem; }
			set { this.SetProperty(ref this.baseDataConbindingItem, value); }
		}

		/// <summary>
		/// 横持ちデータセット
		/// </summary>
		public ObservableCollection<ConbindingDataItem> HorizontalConbindingDataCollection {
			get { return this.horizontalConbindingDataCollection; }
			set { this.SetProperty(ref this.horizontalConbindingDataCollection, value); }
		}

		/// <summary>
		/// 縦持ちデータセット
		/// </summary>
		public ObservableCollection<ConbindingDataItem> VerticalConbindingDataCollection {
			get { return this.verticalConbindingDataCollection; }
			set { this.SetProperty(ref this.verticalConbindingDataCollection, value); }
		}

		/// <summary>
		/// 学習データ結合画面セット
		/// </summary>
		/// <param name="tm">対象学習モデル</param>
		public void SetTraining(Models.Training tm) {
			try {
				// Clearing first keeps repeated SetTraining calls from piling up items.
				// BaseDataConbindingItem is not reset, so if tableCount is 0 the previous base
				// item stays on screen.
				this.HorizontalConbindingDataCollection.Clear();
				this.VerticalConbindingDataCollection.Clear();

				this.Training = tm;

				DataSetConcatInfoWrapper dataSetConcatInfoWrapper = tm.Core.DataSetStatistics.GetDataSetConcatInfo(); 
				int tableCount = dataSetConcatInfoWrapper.GetTableCount();
				int tableRelationCount = dataSetConcatInfoWrapper.GetTableRelationCount();

				// ベースデータ分を抽出
				if (tableCount > 0) {
					// ベースデータ作成
					ConbindingDataItem baseCombindingDataItem = new ConbindingDataItem();
					JGTableWrapper tableWrapper = dataSetConcatInfoWrapper.GetTable(0);
					baseCombindingDataItem.LearningDataName = tableWrapper.GetName().ToString();
					ObservableCollection<string> baseColumnNames = new ObservableCollection<string>();
					// ベースデータのカラム名をリスト化
					List<string> baseDataColumnNameList = new List<string>();
					// Every base column name is collected so that a relation's left key index can
					// be looked up by position.
					for (int columNumber = 0; columNumber < tableWrapper.GetColumnCount(); columNumber++) {
						string baseDataColumnName = tableWrapper.GetColumn(columNumber).GetName().ToString();
						baseDataColumnNameList.Add(baseDataColumnName);
					}

					baseCombindingDataItem.ConbindingType = ConbindingDataType.Main;
					
					// ヘッダ以外の学習データ分を抽出
					#region	Index抽出
					int[] joinColumnArray; 
					int[] outputColumnArray;
					int[] relationIndexArray;                      
					// Only joinColumnArray is used here; it maps a display position to a relation
					// index. For example, with joinColumnArray = {2, 0, 1}, the first horizontal
					// item comes from relation 2.
					Training.CreateRelationIndexConverter(dataSetConcatInfoWrapper, out joinColumnArray, out outputColumnArray, out relationIndexArray);
                    #endregion
                    // The loop reads joinColumnArray[dataNumber], so the array must hold at least
                    // tableRelationCount entries. A shorter array throws, and the catch below
                    // leaves the collections partly filled.
                    for (int dataNumber = 0; dataNumber < tableRelationCount; dataNumber++) {
						int convertNumber = joinColumnArray[dataNumber];
						ConbindingDataItem conbindingDataItem = new ConbindingDataItem();
						JGTableRelationWrapper tableRelationWrapper = dataSetConcatInfoWrapper.GetTableRelation(convertNumber);
						int rightTableIndex = tableRelationWrapper.GetRightTableIndex();
						var rightKeyColumnList = tableRelationWrapper.GetRightKeyColumnIndexes().ToList();
						// Only the first key column of each side is shown. One base name is added
						// per relation, so entry i of the base ColumnNameList is the key joined to
						// horizontal item i.
						var leftKeyColumnList = tableRelationWrapper.GetLeftKeyColumnIndexes().ToList();
						// ベースデータのカラム名を格納
						baseColumnNames.Add(baseDataColumnNameList[(int)leftKeyColumnList.FirstOrDefault()]);
						// 個別データ作成
						JGTableWrapper horizontalTableWrapper = dataSetConcatInfoWrapper.GetTable(rightTableIndex);
						string name = horizontalTableWrapper.GetName().ToString();
						conbindingDataItem.LearningDataName = name;
						ObservableCollection<string> columnNames = new ObservableCollection<string>();
						// ヘッダ名を格納
						string columnName = horizontalTableWrapper.GetColumn((int)rightKeyColumnList.FirstOrDefault()).GetName().ToString();
						columnNames.Add(columnName);

						// カラム名リストを要素に登録する
						conbindingDataItem.ColumnNameList = columnNames;
						conbindingDataItem.SyncCmbInit();
						conbindingDataItem.ConbindingType = ConbindingDataType.Horizontal;
						// FromIndex stores the display position dataNumber, not the relation index
						// convertNumber.
						conbindingDataItem.FromIndex = dataNumber;

						//取り出したデータを格納
						this.HorizontalConbindingDataCollection.Add(conbindingDataItem);
					}

					// カラム名リスト
					baseCombindingDataItem.ColumnNameList = baseColumnNames;

					// データを格納
					this.BaseDataConbindingItem = baseCombindingDataItem;

					// 縦持ちデータを抽出
					DataSetTablePredictWrapper dataSetTablePredictWrapper = (DataSetTablePredictWrapper)dataSetConcatInfoWrapper.GetSourceDataSetTable(0);
					// Data set 0 is skipped; each data set from index 1 onward becomes a Vertical
					// item. The cast just above throws if the source table is of another type, and
					// the catch handles it.
					if (1 < dataSetTablePredictWrapper.GetDataSetCount()) {
						for (int vNumber = 1; vNumber < dataSetTablePredictWrapper.GetDataSetCount(); vNumber++) {
							DataSetWrapper dataSetWrapper = dataSetTablePredictWrapper.GetDataSetAt(vNumber);
							ConbindingDataItem verticalTableConbindingDataItem = new ConbindingDataItem();
							// 個別データ作成
							verticalTableConbindingDataItem.LearningDataName = dataSetWrapper.GetName().ToString();
							verticalTableConbindingDataItem.ConbindingType = ConbindingDataType.Vertical;
							this.VerticalConbindingDataCollection.Add(verticalTableConbindingDataItem);
						}
					}
				}
			} catch (Exception e) {
				// Errors are only logged, so the screen may show a partial result and the user
				// gets no message.
				string message = e.Message ?? string.Empty;
				Logger.Error(string.Format("[Error] SetTraining ErrorMessage = '{0}'", message));
			}
		}

		/// <summary>
		/// 学習データ結合画面のキャプチャ画像ダウンロード処理
		/// </summary>
		/// <param name="parameter">ボタンに渡されたパラメータ</param>
		private void OnScreenImage(object parameter) {
			// While select-and-delete mode is on, pressing the capture button only turns that mode
			// off and captures nothing.
			if (observableSettingManager.IsSelectAndDelete) {
				LogSendManager.TrackEvent("CancelSelectAndDelete_DataCombineCapture");
				observableSettingManager.IsSelectAndDelete = false;
				return;
			}
			LogSendManager.TrackEvent("DataCombineCapture");
			// GetScreenImage is passed as the callback that receives the button the user pressed.
			MsgBoxPresenter.ShowMessageBox("IDS_OutPut_Confirm_Msg", null, Resources.IDS_OutPut_Confirm_Msg, this.GetScreenImage, MsgButtonStyle.OKCancel);

		}

		/// <summary>
		/// OK/Cancel 確認メッセージ
		/// </summary>
		/// <param name="state">押されたボタン</param>
		/// <param name="param">パラメータ</param>
		private void GetScreenImage(MsgResultState state, object param) {
			if (state == MsgResultState.OK) {
				OutPutScreenImage();
			}
		}


		/// <summary>
		/// データ結合画面のキャプチャ画像ダウンロード処理
		/// </summary>
		private void OutPutScreenImage() {
			Models.Training training = this.Training;
			OverlayViewModel ov = OverlayViewModel.Instance;
			try {
				SaveFileDialog file = new SaveFileDialog();
				// Projects flagged IsNoParentModelProject get a name built from the model name
				// alone. Other projects also include the project name.
				string fileName = training.Project.IsNoParentModelProject ? string.Format(Resources.IDS_OutPut_DataCombine_NoProject,training.Name) : string.Format(Resources.IDS_OutPut_DataCombine, training.Project.Name, training.Name);
				file.FileName = fileName;
				// 保存ダイアログ表示
				if (file.ShowDialog()== true) {
					WaitSpinnerView waitView = new WaitSpinnerView();
					waitView.Name += "_CaptureProcessing";
					WaitSpinnerViewModel wvm = new WaitSpinnerViewModel();
					wvm.Title = Resources.IDS_Processing_Msg;
					// The overlay is shown before the capture starts. It is closed in the finally
					// block, which also runs when the dialog is cancelled and the overlay was
					// never shown.
					ov.ShowOverlay(waitView, wvm, VerticalAlignment.Center, HorizontalAlignment.Center, isVisibledBackground: true, visibility: Visibility.Visible);
					//画面のキャプチャ取得
					RenderTargetBitmap rtb = this.SaveScreenImage("screenshotTarget");
					//Directory作成
					Directory.CreateDirectory(file.FileName);
					// 保存処理
					string outPutFileName = $"{FileUtility.GetFileName(file.FileName)}.{Extension}";
					// The path picked in the dialog is used as a folder. Directory.CreateDirectory
					// creates it, and the PNG is written inside it, named by
					// FileUtility.GetFileName plus the png extension.
					string outPutFilePath = Path.Combine(file.FileName, outPutFileName);
					// FileMode.Create replaces any existing file at this path.
					using (var fs = new FileStream(outPutFilePath, FileMode.Create)) {
						// 形式をPngに変換
						var pngEncoder = new PngBitmapEncoder();
						// Imageに対してエンコード
						pngEncoder.Frames.Add(BitmapFrame.Create(rtb));
						// ストリームに保存
						pngEncoder.Save(fs);
					}
					// 保存先ファイルの表示
					FileUtility.OpenFileDirectory(outPutFilePath);
				}
				// Even on this return, the finally block still runs and closes the overlay.
				return;
			} catch (Exception e) {
				string message = e.Message ?? "";
				Logger.Error($"[Error]OutPutScreenImage  Error='{message}'");
				// A null capture ends up here too, because BitmapFrame.Create throws on a null
				// source.
				MsgBoxPresenter.ShowMessageBox("IDS_Output_Error", null, Resources.IDS_Output_Error, null, MsgButtonStyle.OK, ClearQueue: true);
			} finally {
				ov.CloseOverlay();
			}
		}


		/// <summary>
		/// スクリーン画像のキャプチャを保存する
		/// </summary>
		/// <param name="findName">キャプチャーする領域</param>
		/// <returns>スクリーンイメージ</returns>
		private RenderTargetBitmap SaveScreenImage(string findName) {
			FrameworkElement frameworkElementView;
			// Returns null when the view is gone, which the caller turns into the error path.
			if (!this.selfView.TryGetTarget(out frameworkElementView)) {
				return null;
			}

			// FindName looks the name up in the view's name scope, so the target element must be
			// declared under this view.
			frameworkElementView = frameworkElementView.FindName(findName) as FrameworkElement;
			if (frameworkElementView == null) {
				return null;
			}
			//スクリーンイメージのキャプチャを保存する
			return ScreenCaptureUtility.CaptureElement(frameworkElementView);
		}
	}
}
