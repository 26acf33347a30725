/*
 * Wraps either a project folder or a single training, dataset or data-insight entry as a bindable
 * row that the model list shows, sorts and checks for deletion. The constructor turns the
 * project's model objects into item wrappers and appends one placeholder item of the row's Type.
 * VisibleProjectTrainingItems then chooses what to show from IsFolder and IsFolderOpen.
 * SetLastItem flags the last real item whenever ProjectLearnItems changes, and SortProjectModel
 * rebuilds the list in the chosen order with favorites first. The remaining classes are small
 * bindable holders for graph settings, tips, tutorials, tutorial filters and combo box entries,
 * some with display strings derived from their other properties.
 */
using SodaGui.Converter;
using SodaGui.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// A row is either a folder (IsFolder true, ProjectItem set) or a single entry (one wrapped
    /// item or a margin placeholder); most members branch on this and on Type.
    /// </summary>
    public class ModelListItem : Bases.SharedPropertyBase
    {
        /// <summary>
        /// isFolder decides how item is read: as a ProjectItem for folders, as a ModelListItemBase
        /// otherwise. type picks which placeholder class (TrainingItem, DatasetItem or
        /// DataInsightItem) gets appended; any other type value adds no placeholder.
        /// </summary>
        public ModelListItem(bool isFolder, object item, ModelListItemType type)
        {
            this.IsProjectNameEdit = false;
            this.IsMarginItem = false;
            this.IsFolder = isFolder;
            this.IsFavoriteOutFolderItem = false;
            // For a folder this leaves the field false, because the setter returns early on an
            // unchanged value; for a non-folder the setter forces it to true.
            IsFolderOpen = false;
            this.ProjectLearnItems = new ObservableCollection<ModelListItemBase>();
            // The handler is attached to this collection instance and reruns SetLastItem on each
            // change to it, so the last-item flag follows the list.
            this.ProjectLearnItems.CollectionChanged += new NotifyCollectionChangedEventHandler(this.ProjectTrainingItems_CollectionChanged);
            this.VisibleProjectTrainingItems = new ObservableCollection<ModelListItemBase>();
            this.Type = type;
            #region フォルダアイテムの場合

            if (this.IsFolder)
            {
                // If item is not a ProjectItem, ProjectItem stays null and the list gets no
                // entries, not even a placeholder.
                this.ProjectItem = item as ProjectItem;

                if (this.ProjectItem != null)
                {
                    #region 学習済みモデルが存在する

                    if (this.ProjectItem.Project.ModelListItems.Any())
                    {
                        foreach (var learnObject in this.ProjectItem.Project.ModelListItems)
                        {
                            ModelListItemBase modelListItemBase = null;
                            // Each model object is wrapped according to its runtime type; objects
                            // of any other type are skipped.
                            if (learnObject is Training)
                                modelListItemBase = new TrainingItem((Training)learnObject);
                            else if (learnObject is DataSet)
                                modelListItemBase = new DatasetItem((DataSet)learnObject);
                            else if (learnObject is DataInsight)
                                modelListItemBase = new DataInsightItem((DataInsight)learnObject);

                            if (modelListItemBase != null)
                                this.ProjectLearnItems.Add(modelListItemBase);
                        }

                        // After the real entries, one empty item of the row's Type is appended at
                        // the end, so a project with two trainings ends up with three items.
                        if (type == ModelListItemType.Training)
                            this.ProjectLearnItems.Add(new TrainingItem());
                        else if (type == ModelListItemType.Dataset)
                            this.ProjectLearnItems.Add(new DatasetItem());
                        else if (type == ModelListItemType.DataInsight)
                            this.ProjectLearnItems.Add(new DataInsightItem());
                    }

                    #endregion

                    else
                    {
                        #region 学習済みモデルが存在しない

                        // With no models, the list holds just the placeholder.
                        if (type == ModelListItemType.Training)
                            this.ProjectLearnItems.Add(new TrainingItem());
                        else if (type == ModelListItemType.Dataset)
                            this.ProjectLearnItems.Add(new DatasetItem());
                        else if (type == ModelListItemType.DataInsight)
                            this.ProjectLearnItems.Add(new DataInsightItem());

                        #endregion
                    }
                }
            }

            #endregion

            #region フォルダアイテム以外の場合

            else
            {
                // A non-folder row holds exactly one item: the given wrapper, or a placeholder
                // when item is not a ModelListItemBase.
                var result = item as ModelListItemBase;

                if (result != null)
                    this.ProjectLearnItems.Add(result);
                else
                {
                    // IsMarginItem marks rows built from an argument that is not an item, for
                    // example a null item.
                    this.IsMarginItem = true;

                    if (type == ModelListItemType.Training)
                        this.ProjectLearnItems.Add(new TrainingItem());
                    else if (type == ModelListItemType.Dataset)
                        this.ProjectLearnItems.Add(new DatasetItem());
                    else if (type == ModelListItemType.DataInsight)
                        this.ProjectLearnItems.Add(new DataInsightItem());
                }

                // The setter already turned this true at the start of the constructor for
                // non-folders, so this call finds no change and returns early.
                IsFolderOpen = true;
            }

            #endregion

            // The backing field for the open-folder view now references the same collection
            // instance as ProjectLearnItems, so items added to ProjectLearnItems also appear in
            // the open view.
            this.VisibleProjectTrainingItems = this.ProjectLearnItems;
        }
        public ModelListItemType Type { get; private set; }
        private bool isFolder;
        /// <summary>フォルダアイテムかどうか</summary>
        public bool IsFolder
        {
            get { return isFolder; }
            // Changing IsFolder changes which branch the VisibleProjectTrainingItems getter takes,
            // so that property is announced as well.
            set { this.SetProperty(ref isFolder, value); this.NotifyPropertyChanged("VisibleProjectTrainingItems"); }
        }
        private ProjectItem projectItem;
        /// <summary>
        /// Null for non-folder rows; SortTitle, SortDate, SortUpdateTime and AddModelListItem
        /// dereference it on the folder path.
        /// </summary>
        public ProjectItem ProjectItem
        {
            get { return projectItem; }
            set { this.SetProperty(ref projectItem, value); }
        }
        /// <summary>プロジェクト名表示文字列</summary>
        public string FolderItemCountName
        {
            get
            {
                // The count includes the placeholder appended by the constructor, so a project
                // with two trainings shows "(3)".
                return string.Format("({0})", this.ProjectLearnItems.Count.ToString());
            }
        }
        private bool isFolederOpen;
        /// <summary>フォルダが開かれてるかどうか</summary>
        public bool IsFolderOpen
        {
            get { return isFolederOpen; }
            set
            {
                #region フォルダアイテムがExpanderされている

                // Non-folder rows are always open; any value passed is replaced by true.
                var result = value;
                if (this.IsFolder == false)
                {
                    result = true;
                }

                #endregion

                // Skipping an unchanged value avoids a redundant VisibleProjectTrainingItems
                // notification.
                if (this.isFolederOpen == result)
                    return;
                this.SetProperty(ref isFolederOpen, result);
                // Opening or closing switches the getter between the single-placeholder list and
                // the full list, so bound views must read it again.
                this.NotifyPropertyChanged("VisibleProjectTrainingItems");
            }
        }
        private ObservableCollection<ModelListItemBase> projectTrainingItems;
        /// <summary>学習または予測の項目リスト</summary>
        public ObservableCollection<ModelListItemBase> ProjectLearnItems
        {
            get { return projectTrainingItems; }
            set
            {
                // Replacing the collection calls SetLastItem directly, because the new instance
                // raises no CollectionChanged event for the items it already holds.
                this.SetProperty(ref projectTrainingItems, value);
                this.SetLastItem();
                this.NotifyPropertyChanged("VisibleProjectTrainingItems");
            }
        }

        /// <summary>
        /// チェック情報更新
        /// </summary>
        public void UpdateCheckStatus()
        {
            // IsItemChecked is computed and has no setter, so callers call this after changing an
            // item's IsSelectDeleteTarget to make bindings read it again.
            NotifyPropertyChanged("IsItemChecked");
        }
        private ObservableCollection<ModelListItemBase> visibleProjectTrainingItems;
        /// <summary>学習または予測の項目リスト(表示用)</summary>
        public ObservableCollection<ModelListItemBase> VisibleProjectTrainingItems
        {
            get
            {
                #region フォルダが閉じられていた

                // A closed folder shows only a freshly created placeholder of the row's Type,
                // built on every read, so adding to it changes nothing stored. An unmatched Type
                // yields an empty list.
                if (this.IsFolder && (this.IsFolderOpen == false))
                {
                    var visibleItemList = new ObservableCollection<ModelListItemBase>();

                    if (this.Type == ModelListItemType.Training)
                        visibleItemList.Add(new TrainingItem());
                    else if (this.Type == ModelListItemType.Dataset)
                        visibleItemList.Add(new DatasetItem());
                    else if (this.Type == ModelListItemType.DataInsight)
                        visibleItemList.Add(new DataInsightItem());
                    return visibleItemList;
                }

                #endregion

                #region フォルダアイテムではない

                // Non-folder rows bypass the backing field and expose ProjectLearnItems directly.
                if (!this.IsFolder)
                {
                    return this.ProjectLearnItems;
                }

                #endregion

                #region フォルダが開かれている

                // An open folder returns the backing field, which the constructor pointed at the
                // ProjectLearnItems instance.
                return this.visibleProjectTrainingItems;

                #endregion
            }
            set
            {
                this.SetProperty(ref visibleProjectTrainingItems, value);
            }
        }
        /// <summary>プロジェクトに含まれるモデル数取得</summary>
        public int TrainingItemLastIndex
        {
            // Count minus one, placeholder included: three items give 2, and an empty list gives
            // -1.
            get { return this.ProjectLearnItems.Count - 1; }
        }
        /// <summary>モデル並び替え情報:表示名</summary>
        public string SortTitle
        {
            get
            {
                // Folders sort by project name and single rows by their one item's Name. The
                // folder branch needs ProjectItem set, and the other branch needs a non-empty
                // list.
                return this.IsFolder ? this.ProjectItem.Name : this.ProjectLearnItems.FirstOrDefault().Name;
            }
        }
        public DateTime SortDate
        {
            get
            {
                // Starts at DateTime.MinValue, which is returned unchanged for a non-folder row
                // whose Type matches none of the three cases.
                var sortDate = new DateTime();

                if(this.IsFolder)
                {
                    sortDate = this.ProjectItem.Project.CreateTime;
                }
                else
                {
                    var ti = this.ProjectLearnItems.FirstOrDefault();

                    // Trainings and data insights use TrainingEndTime and datasets use CreateTime,
                    // the same keys the default sort uses.
                    if (this.Type == ModelListItemType.Training)
                        sortDate = (ti as TrainingItem).Training.TrainingEndTime;
                    else if (this.Type == ModelListItemType.Dataset)
                        sortDate = (ti as DatasetItem).Dataset.CreateTime;
                    else if (this.Type == ModelListItemType.DataInsight)
                        sortDate = (ti as DataInsightItem).DataInsight.TrainingEndTime;
                }

                return sortDate;
            }
        }
        /// <summary>モデル並び替え情報:更新日</summary>
        public DateTime SortUpdateTime
        {
            get
            {
                var sortDate = new DateTime();

                if (this.IsFolder)
                {
                    // Starts from the project's own update time and raises it to any later
                    // training update; for example, a project at 10:00 with trainings at 09:00 and
                    // 11:00 gives 11:00. For non-Training types only the project time counts.
                    var updateTime = this.ProjectItem.Project.UpdateTime;
                    foreach (var ti in this.ProjectLearnItems)
                    {
                        if (this.Type == ModelListItemType.Training)
                        {
                            var tr = ti as TrainingItem;
                            if (updateTime < tr.Training.UpdateTime)
                            {
                                updateTime = tr.Training.UpdateTime;
                            }
                        }
                    }
                    sortDate = updateTime;
                }
                else
                {
                    // A single row takes the update time of its one item, chosen by Type.
                    var ti = this.ProjectLearnItems.FirstOrDefault();

                    if (this.Type == ModelListItemType.Training)
                        sortDate = (ti as TrainingItem).Training.UpdateTime;
                    else if (this.Type == ModelListItemType.Dataset)
                        sortDate = (ti as DatasetItem).Dataset.UpdateTime;
                    else if (this.Type == ModelListItemType.DataInsight)
                        sortDate = (ti as DataInsightItem).DataInsight.UpdateTime;
                }

                return sortDate;
            }
        }
        private bool isProjectNameEdit;
        /// <summary>Projectの名前編集中かどうか</summary>
        public bool IsProjectNameEdit
        {
            get { return isProjectNameEdit; }
            set { this.SetProperty(ref isProjectNameEdit, value); }
        }
        bool isFavoriteOutFolderItem;
        public bool IsFavoriteOutFolderItem
        {
            get { return isFavoriteOutFolderItem; }
            set { this.SetProperty(ref isFavoriteOutFolderItem, value); }
        }
        public bool IsMarginItem { get; private set; }
        /// <summary>
        /// Three-state value for a select-all check box, read from the open-view backing field
        /// rather than through the VisibleProjectTrainingItems getter.
        /// </summary>
        public bool? IsItemChecked
        {
            get
            {
                #region ダミー以外のTrainingがない

                // When the list holds only placeholders, the result is true if any of them is
                // selected, otherwise false.
                if (!visibleProjectTrainingItems.Any(elem => !elem.IsDummyTrainingItem))
                {
                    return visibleProjectTrainingItems.FirstOrDefault(elem => elem.IsSelectDeleteTarget)?.IsSelectDeleteTarget ?? false;
                }

                #endregion

                // checkedCount counts selected real items and canDeleteModels counts real items
                // that allow multi-delete. With 3 deletable items, 3 checked gives true, 1 checked
                // gives null and none gives false.
                int checkedCount = visibleProjectTrainingItems.Count(elem => !elem.IsDummyTrainingItem && elem.IsSelectDeleteTarget);
                int canDeleteModels = visibleProjectTrainingItems.Count(elem => !elem.IsDummyTrainingItem && elem.CanMultiSelectDelete);

                if (checkedCount == 0)
                {
                    // すべてチェックがついていない
                    return false;
                }
                else if (checkedCount == canDeleteModels)
                {
                    // すべてにチェックがついている
                    return true;
                }
                else
                {
                    // チェックを削除できないモデルが含まれている、もしくは一部がチェックついている
                    return null;
                }
            }
        }
        /// <summary>
        /// モデルリストを登録するメソッド
        /// </summary>
        /// <param name="mi">モデルリスト</param>
        public void AddModelListItem(ModelListItemBase mi)
        {
            // The add raises CollectionChanged, and ArrangeMentModelIndex is then called on the
            // project; ProjectItem must be set, so this suits folder rows.
            this.ProjectLearnItems.Add(mi);

            //プロジェクト更新
            this.ProjectItem.Project.ArrangeMentModelIndex();
        }

        /// <summary>
        /// プロジェクト/モデルを並び替えする
        /// </summary>
        /// <param name="type">並び替えの基準となる項目</param>
        public void SortProjectModel(EvaluationType type)
        {
            #region 学習順(初期状態)

            // 並び替え後のプロジェクト/モデルの一時リスト
            var sortLearnedItemsList = new List<ModelListItemBase>();

            // Each branch fills sortLearnedItemsList from ProjectLearnItems. The default branch
            // orders trainings and data insights by TrainingEndTime and datasets by CreateTime,
            // newest first.
            if (type == EvaluationType.Default)
            {
                foreach (var ti in this.ProjectLearnItems)
                {
                    if (this.Type == ModelListItemType.Training)
                    {
                        var tr = ti as TrainingItem;
                        int position = -1;
                        // Insertion sort: each item goes before the first entry with a strictly
                        // older key, or at the end, so equal keys keep their input order. Keys 5,
                        // 7, 5 build [5], then [7,5], then [7,5,5].
                        for (int i = 0; i < sortLearnedItemsList.Count; i++)
                        {
                            if (tr.Training.TrainingEndTime > (sortLearnedItemsList[i] as TrainingItem).Training.TrainingEndTime)
                            {
                                sortLearnedItemsList.Insert(i, tr);
                                position = i;
                                break;
                            }
                        }
                        //最終地点に挿入
                        if (position < 0)
                        {
                            sortLearnedItemsList.Add(tr);
                        }
                    }
                    else if (this.Type == ModelListItemType.Dataset)
                    {
                        var ds = ti as DatasetItem;
                        int position = -1;
                        for (int i = 0; i < sortLearnedItemsList.Count; i++)
                        {
                            if (ds.Dataset.CreateTime > (sortLearnedItemsList[i] as DatasetItem).Dataset.CreateTime)
                            {
                                sortLearnedItemsList.Insert(i, ds);
                                position = i;
                                break;
                            }
                        }
                        //最終地点に挿入
                        if (position < 0)
                        {
                            sortLearnedItemsList.Add(ds);
                        }
                    }
                    else if (this.Type == ModelListItemType.DataInsight)
                    {
                        var dataInsight = ti as DataInsightItem;
                        int position = -1;
                        for (int i = 0; i < sortLearnedItemsList.Count; i++)
                        {
                            if (dataInsight.DataInsight.TrainingEndTime > (sortLearnedItemsList[i] as DataInsightItem).DataInsight.TrainingEndTime)
                            {
                                sortLearnedItemsList.Insert(i, dataInsight);
                                position = i;
                                break;
                            }
                        }
                        //最終地点に挿入
                        if (position < 0)
                        {
                            sortLearnedItemsList.Add(dataInsight);
                        }
                    }
                }
            }
            #endregion

            #region 更新日順

            else if (type == EvaluationType.UpdateDate)
            {
                foreach (var ti in this.ProjectLearnItems)
                {
                    // The same insertion sort as above, keyed on UpdateTime with newest first;
                    // position is declared once per item here and shared by the three type
                    // branches.
                    int position = -1;

                    if (this.Type == ModelListItemType.Training)
                    {
                        var tr = ti as TrainingItem;
                        for (int i = 0; i < sortLearnedItemsList.Count; i++)
                        {
                            if (tr.Training.UpdateTime > (sortLearnedItemsList[i] as TrainingItem).Training.UpdateTime)
                            {
                                sortLearnedItemsList.Insert(i, tr);
                                position = i;
                                break;
                            }
                        }
                        //最終地点に挿入
                        if (position < 0)
                        {
                            sortLearnedItemsList.Add(tr);
                        }
                    }
                    else if (this.Type == ModelListItemType.Dataset)
                    {
                        var ds = ti as DatasetItem;
                        for (int i = 0; i < sortLearnedItemsList.Count; i++)
                        {
                            if (ds.Dataset.UpdateTime > (sortLearnedItemsList[i] as DatasetItem).Dataset.UpdateTime)
                            {
                                sortLearnedItemsList.Insert(i, ds);
                                position = i;
                                break;
                            }
                        }
                        //最終地点に挿入
                        if (position < 0)
                        {
                            sortLearnedItemsList.Add(ds);
                        }
                    }
                    else if (this.Type == ModelListItemType.DataInsight)
                    {
                        var dataInsight = ti as DataInsightItem;
                        for (int i = 0; i < sortLearnedItemsList.Count; i++)
                        {
                            if (dataInsight.DataInsight.UpdateTime > (sortLearnedItemsList[i] as DataInsightItem).DataInsight.UpdateTime)
                            {
                                sortLearnedItemsList.Insert(i, dataInsight);
                                position = i;
                                break;
                            }
                        }
                        //最終地点に挿入
                        if (position < 0)
                        {
                            sortLearnedItemsList.Add(dataInsight);
                        }
                    }
                }
            }

            #endregion

            #region モデル名順

            else if (type == EvaluationType.Name)
            {
                #region モデル/Dataset/DataInsight共通

                // OrderBy is stable, so items with equal names keep their current order; names
                // compare with the default string comparer.
                this.ProjectLearnItems.OrderBy(ti => ti.Name).ToList().ForEach(item =>
                {
                    sortLearnedItemsList.Add(item);
                });

                #endregion
            }

            #endregion

            #region ErrorMean,ErrorMedian,ErrorRateMedian,RMSE
            // Dataset/DataInsight未実装
            else if (type == EvaluationType.ErrorMean ||
                     type == EvaluationType.ErrorMedian ||
                     type == EvaluationType.ErrorRateMedian ||
                     type == EvaluationType.RMSE)
            {
                // Error metrics rank ascending, smallest error first. Trainings lacking the metric
                // are collected separately and appended after the ranked ones, ordered by name.
                // Only Training-type rows take part; items of other Types are added to neither
                // list.
                var sortLearnedItemsUpList = new List<ModelListItemBase>();
                var sortLearnedItemsDownList = new List<ModelListItemBase>();

                // The enum value is turned into its string form through
                // EnumDescriptionTypeConverter, and that string is the key passed to HasEvaluation
                // and GetEvaluationValue.
                var evalType = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), type);

                foreach (var ti in this.ProjectLearnItems)
                {
                    if (this.Type == ModelListItemType.Training)
                    {
                        var tr = ti as TrainingItem;
                        if (tr.HasEvaluation(evalType))
                        {
                            var errorvalue = tr.GetEvaluationValue(evalType);
                            int position = -1;
                            for (int i = 0; i < sortLearnedItemsUpList.Count; i++)
                            {
                                // Strict less-than puts an item before the first larger error, so
                                // equal errors keep their input order: errors 0.3, 0.1, 0.3 give
                                // [0.1, 0.3, 0.3], with the first 0.3 ahead.
                                if (errorvalue < (sortLearnedItemsUpList[i] as TrainingItem).GetEvaluationValue(evalType))
                                {
                                    sortLearnedItemsUpList.Insert(i, tr);
                                    position = i;
                                    break;
                                }
                            }
                            //最終地点に挿入
                            if (position < 0)
                            {
                                sortLearnedItemsUpList.Add(tr);
                            }
                        }
                        else
                        {
                            sortLearnedItemsDownList.Add(tr);
                        }
                    }
                }

                foreach (var item in sortLearnedItemsUpList)
                {
                    sortLearnedItemsList.Add(item);
                }

                // Trainings without the metric follow the ranked ones, in alphabetical order by
                // Name.
                sortLearnedItemsDownList = sortLearnedItemsDownList.OrderBy(li => li.Name).ToList();

                foreach (var item in sortLearnedItemsDownList)
                {
                    sortLearnedItemsList.Add(item);
                }
            }

            #endregion

            #region その他の評価値(降順)
            else
            {
                // All other metrics rank higher values first. They use the same strict comparison
                // and the same handling of trainings that lack the metric.
                var sortLearnedItemsUpList = new List<ModelListItemBase>();
                var sortLearnedItemsDownList = new List<ModelListItemBase>();

                var evalType = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), type);

                foreach (var ti in this.ProjectLearnItems)
                {
                    if (this.Type == ModelListItemType.Training)
                    {
                        var tr = ti as TrainingItem;
                        if (tr.HasEvaluation(evalType))
                        {
                            var evalValue = tr.GetEvaluationValue(evalType);
                            int position = -1;
                            for (int i = 0; i < sortLearnedItemsUpList.Count; i++)
                            {
                                if (evalValue > (sortLearnedItemsUpList[i] as TrainingItem).GetEvaluationValue(evalType))
                                {
                                    sortLearnedItemsUpList.Insert(i, tr);
                                    position = i;
                                    break;
                                }
                            }
                            //最終地点に挿入
                            if (position < 0)
                            {
                                sortLearnedItemsUpList.Add(tr);
                            }
                        }
                        else
                        {
                            sortLearnedItemsDownList.Add(tr);
                        }
                    }

                }

                foreach (var item in sortLearnedItemsUpList)
                {
                    sortLearnedItemsList.Add(item);
                }

                sortLearnedItemsDownList = sortLearnedItemsDownList.OrderBy(li => li.Name).ToList();

                foreach (var item in sortLearnedItemsDownList)
                {
                    sortLearnedItemsList.Add(item);
                }
            }

            #endregion

            #region お気に入りモデルの優先
            // OrderByDescending is stable, so favorites move ahead of the rest while each group
            // keeps the order chosen above.
            sortLearnedItemsList = sortLearnedItemsList.OrderByDescending(item => item.IsFavoriteItem).ToList();
            #endregion

            // Assigning through the setter recomputes the last-item flag and announces
            // VisibleProjectTrainingItems again; the new collection holds the same item objects.
            this.ProjectLearnItems = new ObservableCollection<ModelListItemBase>(sortLearnedItemsList);
            //リストの更新
            if (IsFolder && VisibleProjectTrainingItems != null)
            {
                // Clear acts on whatever the getter returns. While the folder is open, that is the
                // backing field, which still references the collection held before the sort; while
                // the folder is closed, it is a throwaway one-placeholder list.
                VisibleProjectTrainingItems.Clear();
            }
        }

        /// <summary>
        /// コレクションのアイテム追加が発生した時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProjectTrainingItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Runs on every add, remove, replace, move or reset of the collection the handler is
            // attached to.
            this.SetLastItem();
        }

        public void SetLastItem()
        {
            if (this.ProjectLearnItems != null)
            {
                // All flags are cleared first, so at most one item carries IsLastItem afterwards.
                foreach (var item in this.ProjectLearnItems)
                {
                    item.IsLastItem = false;
                }

                if (this.ProjectLearnItems.Count > 0)
                {
                    // Placeholders are skipped: for [A, B, placeholder], B is marked, and a list
                    // holding only placeholders marks nothing.
                    var target = this.ProjectLearnItems.LastOrDefault(li => li.IsDummyTrainingItem == false);

                    if (target != null)
                        target.IsLastItem = true;
                }
            }
        }
    }

    /// <summary>
    /// Plain holder for LiveCharts series, formatters, sections and axis limits of a main graph and
    /// an error graph. It raises no change notifications, so later changes to these properties are
    /// not announced to bindings.
    /// </summary>
    public class TimelineResultGraphValueItem
    {
        /// <summary> B年前の値 </summary>
        public string BeforeDayValue { get; set; }

        /// <summary> グラフ用オブジェクト </summary>
        public LiveCharts.SeriesCollection LineSeries { get; set; }

        /// <summary> グラフ用オブジェクト </summary>
        public LiveCharts.SeriesCollection ColumnSeries { get; set; }

        /// <summary> グラフ用オブジェクト </summary>
        public Func<double, string> Formatter { get; set; }

        /// <summary> グラフの帯 </summary>
        public LiveCharts.Wpf.SectionsCollection Sections { get; set; }

        /// <summary> 画面表示時の X軸最大値 </summary>
        public double MaxValueX { get; set; }

        /// <summary> 画面表示時の X軸最小値 </summary>
        public double MinValueX { get; set; }

        /// <summary> 画面表示時の Y軸最大値 </summary>
        public double MaxValueY { get; set; }

        /// <summary> 画面表示時の Y軸最小値 </summary>
        public double MinValueY { get; set; }

        /// <summary> グラフの帯 </summary>
        public LiveCharts.Wpf.SectionsCollection ErrorGraphSections { get; set; }

        /// <summary> 画面表示時の X軸最大値 </summary>
        public double ErrorGraphMaxValueX { get; set; }

        /// <summary> 画面表示時の X軸最小値 </summary>
        public double ErrorGraphMinValueX { get; set; }

        /// <summary> グラフ用オブジェクト </summary>
        public Func<double, string> ErrorFormatter { get; set; }
    }

    /// <summary>
    /// Bindable record of a tip with its ID, position, title and path; every setter notifies
    /// through SetProperty.
    /// </summary>
    public class TipItem : Bases.SharedPropertyBase
    {
        public TipItem() {
        }

        private string id;
        public string ID
        {
            get { return id; }
            set { this.SetProperty(ref id, value); }
        }

        private int index;
        public int Index
        {
            get { return index; }
            set { this.SetProperty(ref index, value); }
        }

        private string title;
        public string Title
        {
            get { return title; }
            set { this.SetProperty(ref title, value); }
        }

        private string path;
        public string Path
        {
            get { return path; }
            set { this.SetProperty(ref path, value); }
        }
    }

    /// <summary>
    /// Bindable tutorial entry. The auto-properties from IsShowRecommend onward raise no change
    /// notifications, and those not set in the constructor start as false or null.
    /// </summary>
    public class TutorialItem : Bases.SharedPropertyBase
    {
        public TutorialItem()
        {
            IsShowRecommend = false;
            IsDataCombine = false;
            // カテゴリなしをデフォルトにすすめ
            Category = string.Empty;
        }
        private string id;
        public string ID
        {
            get { return id; }
            set { this.SetProperty(ref id, value); }
        }

        private int index;
        public int Index
        {
            get { return index; }
            set { this.SetProperty(ref index, value); }
        }

        /// <summary>
        /// Gives Genre alone when PredType is null or empty, otherwise Genre followed by PredType
        /// in 【】 brackets; for example, "A" and "B" give "A【B】".
        /// </summary>
        public string DispGenre { get { return string.IsNullOrEmpty(PredType) ? Genre : Genre + "【" + PredType + "】"; } }

        private string genre;
        public string Genre
        {
            get { return genre; }
            // DispGenre has no backing field, so both the Genre and PredType setters announce it.
            set { this.SetProperty(ref genre, value); this.NotifyPropertyChanged(nameof(DispGenre)); }
        }


        private string predType;
        public string PredType
        {
            get { return predType; }
            set { this.SetProperty(ref predType, value); this.NotifyPropertyChanged(nameof(DispGenre)); }
        }

        private string title;
        public string Title
        {
            get { return title; }
            set { this.SetProperty(ref title, value); }
        }

        private string path;
        public string Path
        {
            get { return path; }
            set { this.SetProperty(ref path, value); }
        }

        private string subdir;
        public string Subdir
        {
            get { return subdir; }
            set { this.SetProperty(ref subdir, value); }
        }

        private string category;
        public string Category
        {
            get { return category; }
            set { this.SetProperty(ref category, value); }
        }

        // おすすめ表示をするかどうか
        public bool IsShowRecommend { get; set; }

        // データ結合の特殊用途関数を使用するなど、カレントディレクトリの設定を有効化するかどうか
        public bool IsDataCombine { get; set; }
        // データ更新用のExe呼び出しを行うかどうか
        public bool IsModelUpdate { get; set; }
        // モデル更新exe用 更新元
        public string OldTrainFileName { get; set; }
        //モデル更新exe用 新規データ集合
        public string NewTrainFileName { get; set; }
        // モデル更新exe用 事前評価データ
        public string EvalFileName { get; set; }
        // モデル更新exe用 予測データ
        public string PredFileName { get; set; }
        // モデル更新チュートリアル用、フレックス値有無で表記を切り替える。
        public bool IsRangeEvalValue { get; set; }
    }

    /// <summary>
    /// Filter option with a fixed name and count; only IsChecked changes after construction, and it
    /// notifies.
    /// </summary>
    public class TutorialFilterItem : Bases.SharedPropertyBase
    {

        public TutorialFilterItem(string name,int count,bool isChecked=false)
        {
            this.Name = name;
            this.Count = count;
            this.IsChecked = isChecked;
        }

        /// <summary>
        /// Name "Foo" with Count 3 gives "Foo(3)". Name and Count are set only in the constructor,
        /// so this string needs no change notice.
        /// </summary>
        public string DispFilterName { get { return string.Format("{0}({1})", this.Name, this.Count); } }
        public string Name { get; private set; }
        public int Count { get; private set; }
        
        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set { this.SetProperty(ref isChecked, value); }
        }

    }

    /// <summary>
    /// コンボボックス表示用データ
    /// </summary>
    public class ComboBoxItemContext : Bases.SharedPropertyBase
    {
        /// <summary>
        /// text becomes OriginalText. canShorten is fixed for the object's lifetime and decides how
        /// Text is derived.
        /// </summary>
        public ComboBoxItemContext(string text,object value, bool canShorten=false)
        {
            this.OriginalText = text;
            this.Value = value;
            this.canShorten = canShorten;
        }

        // コンボボックスで表示するテキスト
        string text;
        public string Text
        {
            get
            {
                // Text is recomputed from OriginalText on each read and has no notification of its
                // own; OriginalText's setter announces only OriginalText.
                if (!canShorten)
                {
                    return Utility.StringExtension.ConvertLineCodeSpace(text);
                }
                // 中央を省略して短縮する(重いので)
                return Utility.StringExtension.ShortenMid(Utility.StringExtension.ConvertLineCodeSpace(text), 7);
            }
        }

        public string OriginalText
        {
            get { return text; }
            set { this.SetProperty(ref text, value); }
        }

        object value;
        public object Value
        {
            get { return value; }
            set { this.SetProperty(ref this.value, value); }
        }

        /// <summary>
        /// OriginalTextを短縮表示するかどうか
        /// </summary>
        private bool canShorten;

    }
}
