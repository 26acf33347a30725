/*
 * Loads and arranges the model settings page's three lists (training models, datasets and data
 * insights) once projects are loaded, and computes the values the page binds to.
 * UpdateLoadCompletedParametor runs the base load, loads missing training metadata on a background
 * task behind a wait overlay while isLoadingMetaData is set, then fills each list through
 * SetLearnedItemList, appends one dummy entry per list, builds the order choices, sorts and
 * activates first items. OnLoaded polls isLoadingMetaData, so its license popup waits for that
 * background load. SetEvaluationValue writes each training item's shown score and marks the best
 * ones, and the switch-based properties read whichever list CurrentModelListType selects.
 */
using SodaGui.Converter;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.Views.Overlay;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SodaGui.ViewModels
{
	#region ModelSettingPageModel

	public partial class ModelSettingPageModel : ProjectModelPageModel
	{
		#region Properties

		/// <summary>お気に入りチェック可否</summary>
		public bool IsFavoriteCheckEnable
		{
			get
			{
				// While the page is in select-and-delete mode the favorite check is always off,
				// whatever the lists contain.
				if (observableSettingManager.IsSelectAndDelete)
					return false;

				// Only looks at the list matching CurrentModelListType; true as soon as any
				// learned item in any entry of that list is a favorite.
				return CurrentModelListType switch
				{
					ModelListItemType.Training => TrainingModelItemList.Any(tmi => tmi.ProjectLearnItems.Any(pi => pi.IsFavoriteItem)),
					ModelListItemType.Dataset => DataSetItemList.Any(dti => dti.ProjectLearnItems.Any(pi => pi.IsFavoriteItem)),
					ModelListItemType.DataInsight => DataInsightItemList.Any(dii => dii.ProjectLearnItems.Any(pi => pi.IsFavoriteItem)),
					_ => false,
				};
			}
		}

		/// <summary>削除対象項目のリスト</summary>
		public ObservableCollection<ModelListItem> DeleteReservedList { get; set; }

		public int DeleteRevervedItemCount
		{
			get
			{
				// Flattens every entry of the current list into its learned items and counts those
				// marked as delete targets, leaving dummy items out; an unknown list type gives 0.
				var res = CurrentModelListType switch
				{
					ModelListItemType.Training => TrainingModelItemList.SelectMany(elem => elem.ProjectLearnItems).Count(elem => !elem.IsDummyTrainingItem && elem.IsSelectDeleteTarget),
					ModelListItemType.Dataset => DataSetItemList.SelectMany(elem => elem.ProjectLearnItems).Count(elem => !elem.IsDummyTrainingItem && elem.IsSelectDeleteTarget),
					ModelListItemType.DataInsight => DataInsightItemList.SelectMany(elem => elem.ProjectLearnItems).Count(elem => !elem.IsDummyTrainingItem && elem.IsSelectDeleteTarget),
					_ => 0,
				};
				return res;
			}
		}

        public bool HasDeleteTarget
        {
            get
            {
                // Unlike DeleteRevervedItemCount, selection state plays no part here: any
                // non-dummy learned item in the current list makes this true.
                var lst = CurrentModelListType switch
                {
                    ModelListItemType.Training => TrainingModelItemList,
                    ModelListItemType.Dataset => DataSetItemList,
                    ModelListItemType.DataInsight => DataInsightItemList,
                    _ => null
                };

                if (lst is null) return false;
                return lst.SelectMany(elem => elem?.ProjectLearnItems)?.Any(elem => elem?.IsDummyTrainingItem == false) ?? false;
            }
        }

        #endregion

        #region Constructors

        public override async void UpdateLoadCompletedParametor(object parametor)
		{
            try
            {
			    //オーバーライド　親クラスのUpadateLoad処理
			    //モデルプロジェクトリストにロードしたプロジェクトをセットする
			    base.UpdateLoadCompletedParametor(parametor);

			    //プロジェクトセット後の初期値セット
			    var noMetadataTTrainingList = new List<Training>();

			    //変数用無学習モデルを検索
			    Model.CheckTrainingData(ModelProjectItemList, noMetadataTTrainingList);

			    // Assigned only after the lists are filled, where it is used to link trainings to
			    // the datasets they came from.
			    List<ModelListItemBase> tempDatasetModels;

			    //無学習モデルあればロード後にプロジェクトセット
			    if (noMetadataTTrainingList.Any())
			    {
				    //オーバーレイ表示
				    isLoadingMetaData = true;
				    var overlay = OverlayViewModel.Instance;

				    overlay.ShowOverlay(
						    new WaitSpinnerView(),
						    new WaitSpinnerViewModel() { Title = Resources.IDS_Processing_FirstSetup });

				    //バックグラウンドでロード
				    await Task.Run(() => Model.LoadTrainingObject(ModelProjectItemList, noMetadataTTrainingList));

				    //ロード完了後オーバーレイ終了
				    overlay.CloseOverlay();
				    isLoadingMetaData = false;
			    }

			    // HasModelLearnedItem is read before the dummy entry is appended, so the dummy
			    // never counts as a learned item.
			    if (ModelProjectItemList.Any())
			    {
				    SetLearnedItemList(ModelProjectItemList);
				    HasModelLearnedItem = TrainingModelItemList.Any();

				    // The usage time is stamped only when at least one entry is not a folder.
				    if(TrainingModelItemList.Any(model => !model.IsFolder))
				    SettingManager.ModelDetailsUsedLog = DateTime.Now;

				    var versionV3_2 = Version.Parse("3.3.0.0");
				    if (SettingManager.LastBootAppVersion < versionV3_2)
				    {
					    SettingManager.OlderV3_2ModelCount = TrainingModelItemList.Sum(model => model.ProjectLearnItems?.OfType<TrainingItem>()?.Count(ti => ti.Training.AppVersion < versionV3_2) ?? 0);
				    }

				    //お気に入りタグ用ダミー項目登録
				    TrainingModelItemList.Add(new ModelListItem(false, null, ModelListItemType.Training));

				    //評価項目リストアイテム生成
				    EvaluationTypeItems = GetEvaluationTypeItems(TrainingModelItemList, ModelListItemType.Training);

				    //Evaluation退避
				    if (HasEvaluationType(EvaluationTypeItems, EvaluationType) < 0)
				    {
					    // A negative result from HasEvaluationType means the saved type is not
					    // offered for the current models, so the default order is used instead.
					    EvaluationType = defaultSortOrder;
				    }

				    //評価値
				    SetEvaluationValue(EvaluationType);

				    //並び順決定
				    SortModelItems(EvaluationType);

				    //[Display]アイテムが存在している時、先頭アイテムをデフォルトにセット
				    SetActiveModel((TrainingItem)GetAllLearnedItem(ModelListItemType.Training).FirstOrDefault());
			    }
			    else
			    {
				    HasModelLearnedItem = false;

				    //お気に入りタグ用ダミー項目登録
				    TrainingModelItemList.Add(new ModelListItem(false, null, ModelListItemType.Training));
			    }

			    // Datasets follow the same fill, dummy, order-items and sort steps as trainings,
			    // but with no fallback for an unavailable order.
			    if (DatasetProjectItemList.Any())
			    {
				    SetLearnedItemList(DatasetProjectItemList);
				    HasDatasetLearnedItem = DataSetItemList.Any();

				    //お気に入りタグ用ダミー項目登録
				    DataSetItemList.Add(new ModelListItem(false, null, ModelListItemType.Dataset));

				    //評価項目リストアイテム生成
				    DatasetOrderItems = GetEvaluationTypeItems(DataSetItemList, ModelListItemType.Dataset);

				    //並び順決定
				    SortDatasetItems(SelectedDatasetOrder);
			    }
			    else
			    {
				    //お気に入りタグ用ダミー項目登録
				    DataSetItemList.Add(new ModelListItem(false, null, ModelListItemType.Dataset));
				    HasDatasetLearnedItem = false;
			    }

			    if (DataInsightProjectItemList.Any())
			    {
				    SetLearnedItemList(DataInsightProjectItemList);
				    HasDataInsightLearnedItem = DataInsightItemList.Any();

				    //お気に入りタグ用ダミー項目登録
				    DataInsightItemList.Add(new ModelListItem(false, null, ModelListItemType.DataInsight));

				    //評価項目リストアイテム生成
				    DataInsightOrderItems = GetEvaluationTypeItems(DataInsightItemList, ModelListItemType.DataInsight);

				    //並び順決定
				    SortDataInsightItems(SelectedDataInsightOrder);
			    }
			    else
			    {
				    //お気に入りタグ用ダミー項目登録
				    DataInsightItemList.Add(new ModelListItem(false, null, ModelListItemType.DataInsight));
				    HasDataInsightLearnedItem = false;
			    }

			    //現在のバージョンを取得
			    Version nowVer = Assembly.GetEntryAssembly().GetName().Version;
			    //前回起動したバージョンが現バージョンと異なる場合のみ
			    if (SettingManager.LastBootAppVersion != nowVer)
			    {
				    //古いバージョンから最新バージョンに変更されたとき
				    if (SettingManager.LastBootAppVersion < new Version(2, 0))
				    {
					    // Moving from an older version with existing models turns on detail mode
					    // and prediction reasons; with no models the clean-install defaults apply
					    // instead.
					    if (HasModelLearnedItem)
					    {
						    //1.0からの移行でモデルリストが存在したとき
						    SettingManager.IsDetailSettingMode = true;
						    SettingManager.IsLabelOut = false;
						    SettingManager.IsAddPredictionData = false;
						    SettingManager.IsAddPredictionReasons = true;
						    SettingManager.IsAddPrimaryColumn = true;
						    SettingManager.IsUsedDetailSettingMode = true;
					    }
					    else
					    {
						    //初回起動のとき、クリーンインストール
						    SettingManager.IsDetailSettingMode = false;
						    SettingManager.IsLabelOut = true;
						    SettingManager.IsAddPredictionData = false;
						    SettingManager.IsAddPredictionReasons = false;
						    SettingManager.IsAddPrimaryColumn = true;
					    }
				    }
				    SettingManager.LastBootAppVersion = nowVer;
			    }

			    var trainingItems = GetAllLearnedItem(ModelListItemType.Training);
			    tempDatasetModels = GetAllLearnedItem(ModelListItemType.Dataset);

			    // Links each training built from a dataset back to it: the dataset records the
			    // training path and the training keeps a reference to the dataset.
			    foreach (var item in trainingItems)
			    {
				    // return leaves the whole method, not just this loop, so activation, logging
				    // and auto-update below are skipped too.
				    if (!(item is TrainingItem tItem))
					    return;

				    var tm = tItem.Training;

				    if (tm.IsCreateFromDataset)
				    {
					    // Matching is an exact string comparison of the dataset's
					    // DatasetPathDirName with the training's SourceDatasetPathName; with no
					    // match the training stays unlinked.
					    var dataItem = tempDatasetModels.FirstOrDefault(dtItem => ((DatasetItem)dtItem).Dataset.DatasetPathDirName.Equals(tm.SourceDatasetPathName));
					    if (dataItem != null)
					    {
						    ((DatasetItem)dataItem).Dataset.CreateTrainingPaths.Add(tm.TrainingPath);
						    tm.BaseDataset = ((DatasetItem)dataItem).Dataset;
					    }
				    }
			    }

			    // FirstOrDefault yields null when there are no learned datasets, and null is
			    // passed on as is.
			    SetActiveDataset((DatasetItem)GetAllLearnedItem(ModelListItemType.Dataset).FirstOrDefault());
			    // IsFavoriteCheckEnable is computed on read, so the view has to be told to re-read
			    // it now that the lists are filled.
			    NotifyPropertyChanged(nameof(IsFavoriteCheckEnable));

			    SetActiveInsight((DataInsightItem)GetAllLearnedItem(ModelListItemType.DataInsight).FirstOrDefault());

			    //ファポリログ送信でモデル数を送信するための準備をする。
			    LogSendManager.SetFavoriteCount(TrainingModelItemList.ToList(),ModelListItemType.Training);
			    // Favorite counts are prepared for trainings and datasets only; data insights are
			    // not sent.
			    LogSendManager.SetFavoriteCount(DataSetItemList.ToList(), ModelListItemType.Dataset);

			    if (SettingManager.IsAutoUpdate)
			    {
				    ExecuteAutoUpdateNotyfy();
			    }
		    }
		    catch
		    {
                // Any failure during loading ends in this message box, whose callback shuts the
                // application down once the user confirms.
                LogSendManager.TrackEvent("ModelSettingPage_LoadError");
						var msg = Resources.IDS_ProjectTop_CannotReadTrainFile;
						Utility.MsgBoxPresenter.ShowMessageBox("IDS_ProjectTop_CannotReadTrainFile", null,
							msg, (state, param) => Application.Current.Shutdown(), MsgButtonStyle.OK, HorizontalAlignment.Center,
							MsgBoxTextColor.Black, null, null, true,
							true, true, false, null, string.Empty, string.Empty, string.Empty, string.Empty);
            }
        }

		/// <summary>
		/// モデルリストに学習済みアイテムをセット
		/// </summary>
		/// <param name="baseCollection">モデルプロジェクトコレクション</param>
		void SetLearnedItemList(ObservableCollection<ProjectItem> baseCollection)
		{
			// Parentless projects contribute each of their learned objects as its own entry,
			// created with false; every other project becomes one entry for the whole project,
			// created with true and placed by its ItemType. Objects of any other type are not
			// added.
			foreach (var item in baseCollection)
			{
				//ニューラルコンソール
				if (item.Project.IsNoParentModelProject)
				{
					//ニューラルコンソール登録
					foreach (var learned in item.Project.ModelListItems)
					{
						if (learned is Training)
						{
							var trItem = new TrainingItem(learned as Training);
							TrainingModelItemList.Add(new ModelListItem(false, trItem, ModelListItemType.Training));
						}
						else if (learned is DataSet)
						{
							var dtItem = new DatasetItem(learned as DataSet);
							DataSetItemList.Add(new ModelListItem(false, dtItem, ModelListItemType.Dataset));
						}
						else if (learned is DataInsight)
						{
							var dtItem = new DataInsightItem(learned as DataInsight);
							DataInsightItemList.Add(new ModelListItem(false, dtItem, ModelListItemType.DataInsight));
						}
					}
				}
				//プロジェクト
				else
				{
					var itemOwner = new ModelListItem(true, item, item.Project.ItemType);
					if (item.Project.ItemType == ModelListItemType.Training)
						TrainingModelItemList.Add(itemOwner);
					else if (item.Project.ItemType == ModelListItemType.Dataset)
						DataSetItemList.Add(itemOwner);
					else if (item.Project.ItemType == ModelListItemType.DataInsight)
						DataInsightItemList.Add(itemOwner);
				}
			}
		}

		/// <summary>
		/// ControlBase.xaml.csのUserControl_Loadedイベントをキャッチ
		/// </summary>
		/// <param name="sender">イベント発生Sender</param>
		/// <param name="e">イベント発生引数</param>
		public async void OnLoaded(object sender, RoutedEventArgs e)
		{
			// While the background load runs, this polls every 50 ms before showing the license
			// popup.
			if (App.HasCriticalError)
				return;

			while (this.isLoadingMetaData) await Task.Delay(50);
			if (!this.isLoadingMetaData)
			{
				//LicenseManar.csからの情報取得
				DispPopupMsg(LoadDialogProgressState.NotLicense);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// 発生したイベントをキャッチするメソッド
		/// ExecuteCurrentPageCommandからコールされる
		/// モデル消去ページ遷移、モデル表示ページ遷移
		/// </summary>
		/// <param name="naviEvent">イベント文字列</param>
		public override bool NavigatPage(string naviEvent = "", object data = null)
		{
			// On the "Viewer" event the model is deleted first whenever no learned model exists;
			// the base class then handles the navigation for every event.
			if (naviEvent.Equals("Viewer"))
			{
				// 学習済みモデルがない場合はモデルを削除する
				if (!Training.HasLearningModel())
				{
					Training.Delete();
				}
			}
			return base.NavigatPage(naviEvent, data);
		}

		public override void OnClosing(bool confirmed_shutdown)
		{
			// Only a confirmed shutdown saves the selected training; with nothing selected the
			// null checks skip the save.
			if( confirmed_shutdown )
			{
				this.SelectedTrItem?.SelectedTraining?.Save();
			}
		}

		/// <summary>
		/// アクティブアイテム評価値セット
		/// </summary>
		/// <param name="type">評価式の種類</param>
		void SetEvaluationValue(EvaluationType type)
		{
			var strEType = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), type);
			// Loss types are better when lower, so the search starts from double.MaxValue; for all
			// other types it starts from double.MinValue and higher wins. Example: LogLoss values
			// 0.42 and 0.35 give 0.35, while Accuracy values 0.80 and 0.90 give 0.90.
			bool minMaxFlag = type is EvaluationType.LogLoss or EvaluationType.Loss or EvaluationType.ValidationLoss;
			var bestValue = minMaxFlag ? double.MaxValue : double.MinValue;

			foreach (var trainingItemContext in TrainingModelItemList)
			{
				foreach (var item in trainingItemContext.ProjectLearnItems)
				{
					if (trainingItemContext.Type != ModelListItemType.Training) continue;

					var tItem = item as TrainingItem;
					var et = type;

					// Sorting by Default, Name or UpdateDate has no metric of its own, so each
					// training falls back to its own default evaluation type; the comparison
					// direction still comes from the requested type.
					if (type is EvaluationType.Default or EvaluationType.Name or EvaluationType.UpdateDate)
					{
						et = tItem.Training.GetDefaultEvaluationType();
						strEType = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), et);
					}

					tItem.EvaluationType = strEType;

					if (tItem.HasEvaluation(strEType))
					{
						var value = tItem.GetEvaluationValue(strEType);
						if (minMaxFlag)
						{
							if (value < bestValue)
							{
								bestValue = value;
							}
						}
						else
						{
							if (value > bestValue)
							{
								bestValue = value;
							}
						}

						// 誤差系の評価値は小数点で表示し、それ以外は％表示
						var isPercentage = et is not EvaluationType.ErrorMedian and not EvaluationType.ErrorMean and not EvaluationType.RMSE and not EvaluationType.RSquared;
						// Percentage types use "{0:P2}", so 0.8534 becomes about 85.34%; error
						// metrics use four decimals, so an RMSE of 1.23456 becomes 1.2346.
						tItem.EvaluationValue = isPercentage ? ValueUtility.ToString(value, "{0:P2}") : ValueUtility.ToString(value, "{0:0.0000}");
					}
					else
					{
						// Items without the evaluation show the resource's NaN text and never take
						// part in the best-value search.
						tItem.EvaluationValue = Resources.IDS_Value_NaN;
					}
				}
			}

			// 最大値判定 (最良値が決まってから)
			foreach (var tItem in TrainingModelItemList.Where(item => item.Type == ModelListItemType.Training).SelectMany(item => item.ProjectLearnItems).OfType<TrainingItem>())
			{
				// A second pass is needed because the best value is known only after every item
				// has been seen; with an exact equality test, every item that ties for best is
				// highlighted, while Default never highlights.
				tItem.IsHighlightValue = type != EvaluationType.Default && tItem.HasEvaluation(tItem.EvaluationType) && bestValue == tItem.GetEvaluationValue(tItem.EvaluationType);
			}
		}

		#endregion
	}
	#endregion
}
