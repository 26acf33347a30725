/*
 * Defines WPF view-model items for list rows, table columns, checkboxes, page holders, template
 * images and dataset relation settings; several derive from Bases.SharedPropertyBase and store
 * state through its SetProperty or NotifyPropertyChanged. ModelListItemBase wraps a
 * LearnObjectBase: name, description, favorite and delete-target values are read from and written
 * to that object, while highlight, mouse, active and last-item flags live only in the item.
 * DatasetItem specializes it for DataSet and can move a dataset's directory and list membership to
 * another project. ConbindingDataItem keeps the column names and combo selections used to join
 * datasets. It rebuilds its combo lists with SyncCmbInit and routes selection changes through a
 * command that logs whether the key column changed, then raises CmbSelect.
 */
using SodaGui.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SodaGui.Utility;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// ReadDataset画面の表示リスト項目を定義するクラス
    /// </summary>
    public class DatasetItem : ModelListItemBase
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DatasetItem() : base(new DataSet())
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ds">DataSet</param>
        public DatasetItem(DataSet ds) : base(ds)
        {
            // Snapshot of the name taken at construction, so ItemPropertyChangeRollBack can
            // restore it after a failed rename; the parameterless constructor leaves it null,
            // which makes that rollback skip the name.
            this.NameBackUp = this.Name;
            this.IsMouseOver = false;
            this.IsMouseDown = false;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// The base constructor does not store a null object, so this returns null when the item
        /// was built with a null DataSet.
        /// </summary>
        public DataSet Dataset => (DataSet)this.LearnObjectBase;
        public override bool CanMultiSelectDelete
        {
            // The null-conditional chain folds to false when Dataset or CreateTrainingPaths is
            // null, giving true; with one or more paths Any() is true and the item is excluded
            // from multi-select delete.
            get
            {
                // DataSet.CreateTrainingPaths が null または要素数 0 の場合のみOK
                return !(this.Dataset?.CreateTrainingPaths?.Any() ?? false);
            }
        }
        public bool IsNoParentDatasetItem
        {
            get
            {
                // Defaults to false when the dataset belongs to no project; otherwise the
                // project's IsNoParentModelProject is passed through unchanged.
                bool isNoParent = false;

                if (this.Dataset.Project != null)
                {
                    isNoParent = this.Dataset.Project.IsNoParentModelProject;
                }

                return isNoParent;
            }
        }
        public string DatasetTime
        {
            get
            {
                // Stays empty when there is no dataset. In the custom format, "/" is replaced by
                // the current culture's date separator, so the shown separator can differ from a
                // slash.
                string timeStr = string.Empty;

                if (this.Dataset != null)
                {
                    if (this.Dataset.CreateTime != null)
                    {
                        timeStr = this.Dataset.CreateTime.ToString("yyyy/MM/dd");
                    }
                }

                return timeStr;
            }
        }
        #endregion

        /// <summary>
        /// Copies the dataset directory into the target project's directory under the name
        /// FileUtility.GetFileName gives for the old path. Only after the copy reports success does
        /// it repoint DatasetPath, move the DataSet between the projects' ModelListItems, update
        /// Project and delete the old directory. The returned flag is the copy result, and
        /// exceptions from any step are logged rather than rethrown.
        /// </summary>
        public bool MoveProject(Project project)
        {
            var result = false;

            try
            {
                var oldDsPath     = Dataset.DatasetPath;
                var newDatasetPath =Path.Combine(project.ProjectPath,FileUtility.GetFileName(oldDsPath));

                result = FileUtility.CopyDirectory(oldDsPath, newDatasetPath, true);

                if (result)
                {
                    Dataset.DatasetPath = newDatasetPath;

                    var oldProject = Dataset.Project;
                    // The old project's indices are rearranged after the removal so its remaining
                    // items are renumbered; the target project only gets the item appended.
                    oldProject.ModelListItems.Remove(Dataset);
                    oldProject.ArrangeMentModelIndex();

                    project.ModelListItems.Add(Dataset);

                    Dataset.Project = project;

                    // The source directory is deleted last, after the copy succeeded and the
                    // in-memory state already points at the new path, so a failed copy leaves the
                    // original files in place.
                    FileUtility.DeleteDirectory(oldDsPath);
                }
            }
            catch (Exception ex)
            {
                // Falls back to an empty string so the log line is still written when the
                // exception has no message.
                var errMes = ex.Message ?? string.Empty;
                Logger.Error($"[Error] MoveProject ErrorMessage = '{errMes}'");
            }

            return result;
        }


        /// <summary>
        /// The dataset's own Delete runs before the base hook, which is empty in ModelListItemBase.
        /// </summary>
        public override void DeleteItem()
        {
            this.Dataset.Delete();
            base.DeleteItem();
        }
    }

    /// <summary>
    /// 生成データ 表示テーブル用 コラム情報
    /// </summary>
    public class DispColumnItem : Bases.SharedPropertyBase
    {
        private bool isTarget;
        private bool canTarget;
        private TrainingDataType dataType;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="title"></param>
        /// <param name="isTarget"></param>
        /// <param name="canTarget"></param>
        /// <param name="rawItems"></param>
        public DispColumnItem(string title, bool isTarget,bool canTarget, string[] rawItems)
        {
            // Name has a private setter and is assigned only here, so a column's title is fixed
            // once the item exists.
            this.Name = title;
            this.IsTarget = isTarget;
            this.CanTarget = canTarget;
            this.RawItems = rawItems;
            // Starts empty; callers can attach any extra data afterwards through the public
            // setter.
            this.GenericParam = null;
        }

        /// <summary>
        /// カラム名
        /// </summary>
        public string Name { get; private set; }
        
        /// <summary>
        /// カラム名(表示用)
        /// </summary>
        public string DispName
        {
            get
            {
                string dispName = string.Empty;

                // Counts full-width spaces (U+3000) to detect a title made only of them; an empty
                // title also matches, because a count of 0 equals a length of 0.
                var countTitle = Name.CoutOfChar('　');
                bool isSpaceString = countTitle == Name.Length;

                if (Name == string.Empty || isSpaceString)
                {
                    // スペース 一個加える
                    dispName = Name + "　";
                    return dispName;
                }

                dispName = Name.ConvertLineCodeSpace();

                return dispName;
            }
        }

        /// <summary>
        /// 目的変数かどうかのフラグ
        /// </summary>
        public bool IsTarget
        {
            get
            {
                return this.isTarget;
            }
            set
            {
                // Goes through the base class's SetProperty, unlike DataType, whose setter assigns
                // the field directly.
                this.SetProperty(ref this.isTarget, value);
            }
        }

        /// <summary>
        /// 目的変数にできるかどうか
        /// </summary>
        public bool CanTarget
        {
            get
            {
                return this.canTarget;
            }

            set
            {
                this.SetProperty(ref this.canTarget, value);
            }
        }

        /// <summary>
        /// ロワーデータ
        /// </summary>
        public string[] RawItems { get; private set; }

        /// <summary>
        /// データタイプ
        /// </summary>
        public TrainingDataType DataType { get => dataType; set => dataType = value; }

        /// <summary>
        /// 任意の追加データ
        /// </summary>
        public object GenericParam { get; set; }
    }

    /// <summary>
    /// チェックボックス表示用の項目クラス
    /// </summary>
    public class CheckBoxItem : Bases.SharedPropertyBase
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CheckBoxItem()
        {
            // Every constructor starts the item visible and enabled; the overloads differ only in
            // which of the checked state, text and value they take, and the omitted ones default
            // to false, empty string and null.
            IsChecked = false;
            Text = string.Empty;
            Value = null;
            IsVisible = true;
            IsEnabled = true;
        }

        /// <summary>
        /// The text-only overload leaves Value null, so code reading Value must handle an item that
        /// carries only a label.
        /// </summary>
        public CheckBoxItem(string text)
        {
            IsChecked = false;
            Text = text;
            Value = null;
            IsVisible = true;
            IsEnabled = true;
        }

        public CheckBoxItem(bool isChecked, string text)
        {
            IsChecked = isChecked;
            Text = text;
            Value = null;
            IsVisible = true;
            IsEnabled = true;
        }

        public CheckBoxItem(string text, object value)
        {
            IsChecked = false;
            Text = text;
            Value = value;
            IsVisible = true;
            IsEnabled = true;
        }

        public CheckBoxItem(bool isChecked, string text, object value)
        {
            IsChecked = isChecked;
            Text = text;
            Value = value;
            IsVisible = true;
            IsEnabled = true;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// チェックボックスのチェック状態
        /// </summary>
        public bool IsChecked
        {
            get { return this.isChecked; }
            set { this.SetProperty(ref this.isChecked, value); }
        }

        /// <summary>
        /// チェックボックスの挿入テキスト
        /// </summary>
        public string Text
        {
            get { return this.text; }
            set { this.SetProperty(ref this.text, value); }
        }

        /// <summary>
        /// チェックボックスの値
        /// </summary>
        public object Value
        {
            get { return this.value; }
            set { this.SetProperty(ref this.value, value); }
        }

        /// <summary>
        /// 表示フラグ
        /// </summary>
        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.SetProperty(ref this.isVisible, value); }
        }

        /// <summary>
        /// 有効フラグ
        /// </summary>
        public bool IsEnabled
        {
            get { return this.isEnabled; }
            set { this.SetProperty(ref this.isEnabled, value); }
        }
        #endregion

        #region フィールド
        /// <summary>
        /// Backing fields for the properties above; their initial values come from the
        /// constructors, not from field initializers.
        /// </summary>
        private bool isChecked;
        private string text;
        private object value;
        private bool isVisible;
        private bool isEnabled;
        #endregion
    }

    /// <summary>
    /// Base for list rows that show a learn object. The forwarding properties dereference
    /// LearnObjectBase without a check, so they need a non-null object; IsDescriptionEmpty is the
    /// only member that tolerates null.
    /// </summary>
    public class ModelListItemBase : Bases.SharedPropertyBase
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="obj"></param>
        public ModelListItemBase(LearnObjectBase obj)
        {
            // A null argument leaves the property null instead of throwing here; failures then
            // appear later, at the first forwarding access.
            if (obj != null)
            {
                this.LearnObjectBase = obj;
            }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// The public setter lets a caller swap the wrapped object; the forwarding properties then
        /// read the new object, but no change notification is raised for them.
        /// </summary>
        public LearnObjectBase LearnObjectBase { get; set; }

        /// <summary>
        /// Modelの名称
        /// </summary>
        public string Name
        {
            get
            {
                return this.LearnObjectBase.Name;
            }
            set
            {
                // There is no backing field to pass by ref to SetProperty, so the write goes to
                // the wrapped object and the notification is raised by hand.
                this.LearnObjectBase.Name = value;
                this.NotifyPropertyChanged(nameof(Name));
            }
        }

        public bool IsLastItem
        {
            get
            {
                return this.isLastItem;
            }
            set
            {
                this.SetProperty(ref this.isLastItem, value);
            }
        }

        public bool IsFavoriteItem
        {
            get
            {
                return this.LearnObjectBase.IsFavorite;
            }
            set
            {
                // Same by-hand notification pattern as Name, because the favorite flag is stored
                // on the wrapped object.
                this.LearnObjectBase.IsFavorite = value;
                this.NotifyPropertyChanged(nameof(IsFavoriteItem));
            }
        }

        public virtual bool CanMultiSelectDelete
        {
            get
            {
                // Default allows every item in multi-select delete; DatasetItem overrides this to
                // exclude datasets that have training paths.
                return true;
            }
        }

        public bool IsSelectDeleteTarget
        {
            get
            {
                return this.LearnObjectBase.IsSelectDeleteTarget;
            }
            set
            {
                // The delete-target mark lives on the wrapped object, so it is kept when another
                // item wraps the same object.
                this.LearnObjectBase.IsSelectDeleteTarget = value;
                this.NotifyPropertyChanged(nameof(IsSelectDeleteTarget));
            }
        }

        /// <summary>
        /// リネームのために現在のItemの名称を保持するための変数
        /// </summary>
        public string NameBackUp { get; set; }

        /// <summary>
        /// Modelの説明文
        /// </summary>
        public string Description
        {
            get
            {
                return this.LearnObjectBase.Description;
            }
            set
            {
                // Every assignment saves the value it replaces, so the backup holds only the value
                // before the latest edit. For example, "A" set to "B" and then to "C" leaves the
                // backup at "B", and a rollback restores "B".
                this.descriptionBackup = this.LearnObjectBase.Description;
                this.LearnObjectBase.Description = value;
                this.NotifyPropertyChanged(nameof(Description));
                // IsDescriptionEmpty is computed from Description and has no setter of its own, so
                // it is notified here to keep bindings in step.
                this.NotifyPropertyChanged(nameof(IsDescriptionEmpty));
            }
        }

        public bool IsDescriptionEmpty
        {
            get
            {
                bool isEmpty = false;

                // True for a null wrapped object, a null description or an empty description; a
                // description made only of whitespace counts as non-empty.
                if (this.LearnObjectBase == null || string.IsNullOrEmpty(this.LearnObjectBase.Description))
                {
                    isEmpty = true;
                }

                return isEmpty;
            }
        }

        /// <summary>
        /// Modelがアクティブか
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this.isActive;
            }
            set
            {
                this.SetProperty(ref this.isActive, value);
            }
        }

        /// <summary>
        /// ListViewがアクティブの時
        /// </summary>
        public bool IsHighlightValue
        {
            get
            {
                return this.isHighlightValue;
            }
            set
            {
                this.SetProperty(ref this.isHighlightValue, value);
            }
        }

        /// <summary>
        /// ボタンが押下されているかどうかのフラグ設定
        /// </summary>
        public bool IsMouseDown
        {
            get
            {
                return this.isMouseDown;
            }
            set
            {
                this.SetProperty(ref this.isMouseDown, value);
            }
        }

        /// <summary>
        /// マウスが渡っているかどうかのフラグ設定
        /// </summary>
        public bool IsMouseOver
        {
            get
            {
                return this.isMouseOver;
            }
            set
            {
                this.SetProperty(ref this.isMouseOver, value);
            }
        }

        /// <summary>
        /// True when the wrapped object's name is null; it reads through Name, so it needs a
        /// non-null LearnObjectBase.
        /// </summary>
        public bool IsDummyTrainingItem => Name == null;

        #endregion

        /// <summary>
        /// Description Nameの変更が失敗した場合に変更を失敗前に戻す
        /// </summary>
        public void ItemPropertyChangeRollBack()
        {
            // Restores the name only when a backup exists and differs from the current name, then
            // clears the backup so a second rollback does nothing.
            if (this.NameBackUp != null && this.Name != this.NameBackUp)
            {
                this.Name = this.NameBackUp;
                this.NameBackUp = null;
            }

            // Setting Description through its setter writes the current value into
            // descriptionBackup, so the backup is cleared afterwards; otherwise it would be left
            // holding the value being rolled away from.
            if (this.descriptionBackup != null && this.Description != this.descriptionBackup)
            {
                this.Description = this.descriptionBackup;
                this.descriptionBackup = null;
            }
        }

        /// <summary>
        ///　Description Nameの変更が成功した場合にバックアップを消去
        /// </summary>
        public void ItemPropertyChangeCommit()
        {
            // Clears both backups so that a later rollback leaves the committed values alone.
            this.descriptionBackup = null;
            this.NameBackUp = null;
        }

        #region フィールド
        private string descriptionBackup;
        private bool isActive;
        private bool isHighlightValue;
        private bool isMouseDown;
        private bool isLastItem;
        private bool isMouseOver;
        #endregion

        /// <summary>
        /// Empty hook; subclasses such as DatasetItem override it to remove their underlying data.
        /// </summary>
        public virtual void DeleteItem(){ }
    }

    /// <summary>
    /// MainWindowの初期ビューのデータ、ウィンドウ遷移時に右側の詳細画面を保持するためのクラス
    /// </summary>
    public class PageData
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="view"></param>
        /// <param name="viewModel"></param>
        public PageData(System.Windows.FrameworkElement view, Bases.WizardViewModelBase viewModel)
        {
            this.View = view;
            this.ViewModel = viewModel;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// View
        /// </summary>
        public System.Windows.FrameworkElement View { get; private set; }

        /// <summary>
        /// ViewModel
        /// </summary>
        public Bases.WizardViewModelBase ViewModel { get; private set; }
        #endregion
    }

    /// <summary>
    /// MainWindowの初期ビューのデータ、ウィンドウ遷移時に右側の詳細画面を保持するためのクラス
    /// </summary>
    public class PageData<T> where T : Bases.WizardViewModelBase
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="view"></param>
        /// <param name="viewModel"></param>
        public PageData(System.Windows.FrameworkElement view, T viewModel)
        {
            // Generic version of PageData that keeps the ViewModel's concrete type, so callers
            // read it without a cast from WizardViewModelBase.
            this.View = view;
            this.ViewModel = viewModel;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// View
        /// </summary>
        public System.Windows.FrameworkElement View { get; private set; }

        /// <summary>
        /// ViewModel
        /// </summary>
        public T ViewModel { get; private set; }
        #endregion
    }

    /// <summary>
    /// 処理ステップ用の項目クラス
    /// </summary>
    public class ProcessStepItem
    {
        /// <summary>
        /// Immutable once built; all four strings are stored as given, including null.
        /// </summary>
        public ProcessStepItem(string name, string description, string target, string param)
        {
            this.Name = name;
            this.Description = description;
            this.Target = target;
            this.Param = param;
        }

        public string Name { get; private set; }
        public string Description { get; private set; }
        public string Target { get; private set; }
        public string Param { get; private set; }
    }

    /// <summary>
    /// ワークベンチ編集データ選択していたデータセットを保持し続けるためのアイテム
    /// </summary>
    public class SelectedDatasetItem : Bases.SharedPropertyBase
    {
        private DataSet selectedDataset;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SelectedDatasetItem()
        {
            // Starts with no dataset selected; the setter goes through SetProperty.
            this.selectedDataset = null;
        }

        public DataSet SelectedDataset
        {
            get { return this.selectedDataset; }
            set { this.SetProperty(ref this.selectedDataset, value); }
        }
    }

    /// <summary>
    /// データセットのデータタイプ
    /// </summary>
    public class DatasetDataTypeItem
    { 
        /// <summary>
        /// Both strings are fixed at construction, since the setters are private.
        /// </summary>
        public DatasetDataTypeItem(string name, string type)
        {
            this.Name = name;
            this.Type = type;
        }

        public string Name { get; private set; }
        public string Type { get; private set; }
    }

    /// <summary>
    /// データセット結合する時のDataType情報
    /// </summary>
    public class DatasetDatatypeDataJoinItem
    { 
        /// <summary>
        /// The list is stored by reference, so later changes the caller makes to it are visible
        /// through DataTypeCollection.
        /// </summary>
        public DatasetDatatypeDataJoinItem(int leftIndex, int rightIndex, List<DatasetDataTypeItem> dataTypeCollection)
        {
            this.LeftJoinKeyIndex = leftIndex;
            this.RightJoinKeyIndex = rightIndex;
            this.DataTypeCollection = dataTypeCollection;
        }

        public int LeftJoinKeyIndex { get; private set; }
        public int RightJoinKeyIndex { get; private set; }
        public List<DatasetDataTypeItem> DataTypeCollection { get; private set; }
    }

    /// <summary>
    /// データパターンの画像表示用アイテムを保持するアイテムクラス
    /// </summary>
    public class TemplatePatternImageItem
    { 
        /// <summary>
        /// The pattern list is kept by reference, not copied.
        /// </summary>
        public TemplatePatternImageItem(string title, List<DataPatternImageItem> dataPatternList)
        {
            PatternTitle = title;
            DatapatternList = dataPatternList;
        }

        public string PatternTitle { get; set; }

        public List<DataPatternImageItem> DatapatternList { get; set; }

    }

    public class DataPatternImageItem
    { 
        /// <summary>
        /// Outer list entries are rows, and each inner list holds that row's cells; both levels are
        /// stored by reference.
        /// </summary>
        public DataPatternImageItem(string title, List<List<DataPatternImageCellItem>> rowList)
        {
            this.RowList = rowList;
            this.Title = title;
        }

        public string Title { get; set; }
        public List<List<DataPatternImageCellItem>> RowList { get; set; }
    }

    public class DataPatternImageCellItem : Bases.SharedPropertyBase
    {
        /// <summary>
        /// Plain properties with no SetProperty call, so changes after construction are not
        /// announced through the base class.
        /// </summary>
        public DataPatternImageCellItem(string dispName, bool isEmphasis)
        {
            this.DispName = dispName;
            this.IsEmphasis = isEmphasis;
        }

        public string DispName { get; set; }
        public bool IsEmphasis { get; set; }
    }

    public class TemplateItem : Bases.SharedPropertyBase
    {
        private bool isSelect;
        private List<TemplatePatternImageItem> patternImageList;

        public TemplateItem()
        {
            // Collections and strings start empty rather than null so bindings have something to
            // read; ModelType starts at 0, and SelectedTemplatePattern and TemplateSpec start
            // null.
            PatternImageList = new List<TemplatePatternImageItem>();
            TemplateCategoryName = string.Empty;
            TemplateCategoryTitle = string.Empty;
            TemplateTitle = string.Empty;
            Description = string.Empty;
            Name = string.Empty;
        }

        public string TemplateCategoryName { get; set; }
        public string TemplateCategoryTitle { get; set; }
        public string TemplateTitle { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public int ModelType { get; set; }
        public Models.Overlay.Dataset.Template.TemplatePatternItem SelectedTemplatePattern{ get; set; }
        public SodaCoreWrapper.TemplateSpecWrapper TemplateSpec { get; set; }

        public List<TemplatePatternImageItem> PatternImageList
        {
            get
            {
                return patternImageList;
            }
            set
            {
                SetProperty(ref patternImageList, value);
            }
        }

        public bool IsSelect
        {
            get
            {
                return isSelect;
            }
            set
            {
                this.SetProperty(ref isSelect, value);
            }
        }
    }

    /// <summary>
    /// 結合データセットのリレーション情報
    /// </summary>
    public class ConbindingDataItem : Bases.SharedPropertyBase
    {
        #region 変数
        private string learningDataName;
        private System.Collections.ObjectModel.ObservableCollection<string> columnNameList;
        private System.Collections.ObjectModel.ObservableCollection<ComboBoxItemContext> comboBoxNameList;
        private System.Collections.ObjectModel.ObservableCollection<ComboBoxItemContext> comboBoxFromNameList;
        private string selectedCmbValue;
        private int selectedCmbIndex;
        private bool isCaution;
        private int fromClumnIndex;
        private bool isCandidateMode;
        private string selectedFromCmbValue;
        private bool isExistToBeAddedColumn;
        #endregion

        #region イベント
        /// <summary>
        /// CmbSelect is raised at the end of OnChanged with this item as the argument; Refresh is
        /// raised after every IsCaution assignment.
        /// </summary>
        public event Action<ConbindingDataItem> CmbSelect;
        public event Action Refresh;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// EstimatedColumnKey starts as a pair of empty strings so OnChanged can call Equals on
        /// Item1 or Item2. CustomRelationIndex is set to -1 by every constructor. SelectedCmbValue
        /// stays null until a SyncCmbInit overload runs.
        /// </summary>
        public ConbindingDataItem()
        {
            this.LearningDataName = string.Empty;
            this.ColumnNameList = new System.Collections.ObjectModel.ObservableCollection<string>();
            this.ComboBoxNameList = new System.Collections.ObjectModel.ObservableCollection<ComboBoxItemContext>();
            this.IsCaution = false;
            this.FromIndex = 0;
            this.IsCandidateMode = false;
            this.ComboBoxFromNameList = new System.Collections.ObjectModel.ObservableCollection<ComboBoxItemContext>();
            this.ColumnCmbChangeCmd = new Commands.SimpleCommand(OnChanged, null);
            this.IsExistToBeAddedColumn = false;
            this.EstimatedColumnKey = new Tuple<string, string>(string.Empty, string.Empty);
            this.CustomRelationIndex = -1;
        }

        /// <summary>
        /// Copies the references to ColumnNameList, both combo lists and the command, so edits to
        /// those collections are seen by both items. The shared command is bound to the source's
        /// OnChanged, so changes made through it update and raise CmbSelect on the source.
        /// SelectedCmbIndex, DataSetTableRelation, IsExistToBeAddedColumn and event subscriptions
        /// are not copied.
        /// </summary>
        public ConbindingDataItem(ConbindingDataItem item)
        {
            this.LearningDataName = item.LearningDataName;
            this.ColumnNameList = item.ColumnNameList;
            this.ComboBoxNameList = item.ComboBoxNameList;
            this.IsCaution = item.IsCaution;
            this.FromIndex = item.FromIndex;
            this.IsCandidateMode = item.IsCandidateMode;
            this.ComboBoxFromNameList = item.ComboBoxFromNameList;
            this.ColumnCmbChangeCmd = item.ColumnCmbChangeCmd;
            this.SelectedFromCmbValue = item.selectedFromCmbValue;
            this.InputDataPath = item.InputDataPath;
            this.SelectedCmbValue = item.SelectedCmbValue;
            this.ConbindingType = item.ConbindingType;
            this.EstimatedColumnKey = item.EstimatedColumnKey;
            this.CustomRelationIndex = -1;// そのままのindexを入れると編集モードがおかしくなるので
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one leaves EstimatedColumnKey null, so it has
        /// to be assigned before the command runs OnChanged with "relation" or "row". A null
        /// wrapper gives an item with no columns.
        /// </summary>
        public ConbindingDataItem(SodaCoreWrapper.DataSetWrapper dtWrap)
        {
            this.LearningDataName = string.Empty;
            this.ColumnNameList = new System.Collections.ObjectModel.ObservableCollection<string>();
            this.ComboBoxNameList = new System.Collections.ObjectModel.ObservableCollection<ComboBoxItemContext>();
            this.IsCaution = false;
            this.FromIndex = 0;
            this.IsCandidateMode = false;
            this.ComboBoxFromNameList = new System.Collections.ObjectModel.ObservableCollection<ComboBoxItemContext>();
            this.CustomRelationIndex = -1;
            this.ColumnCmbChangeCmd = new Commands.SimpleCommand(OnChanged, null);
            if (dtWrap != null)
            {
                this.LearningDataName = dtWrap.GetName().ToString();
                var colLisit = dtWrap.GetAllColumnList().ToList();

                // SyncCmbInit runs after every added column and rebuilds the whole combo list each
                // time; the state after the loop equals a single rebuild over all the columns.
                foreach (var col in colLisit)
                {
                    this.ColumnNameList.Add(col.GetColumnName().ToString());
                    this.SyncCmbInit();
                }
            }
        }

        /// <summary>
        /// リレーション設定用のコンボボックスの選択が変更されたとき
        /// </summary>
        public System.Windows.Input.ICommand ColumnCmbChangeCmd { get; private set; }

        #endregion

        #region プロパティ
        /// <summary>
        /// リレーション設定のモーダル表示において「x列目」の表示文字列
        /// </summary>
        public string LearningDataName
        {
            get
            {
                return this.learningDataName;
            }

            set
            {
                this.SetProperty(ref this.learningDataName, value);
            }
        }

        /// <summary>
        /// リレーション設定の「filename」の表示文字列
        /// </summary>
        public string InputDataPath { get; set; }
        

        /// <summary>
        /// リレーション設定のモーダル表示における「カラムリスト」のリスト
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> ColumnNameList
        {
            get
            {
                return this.columnNameList;
            }

            set
            {
                this.SetProperty(ref this.columnNameList, value);
            }
        }

        /// <summary>
        /// リレーション設定のモーダル表示におけるカラムリストのコンボボックスデータ
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ComboBoxItemContext> ComboBoxNameList
        {
            get
            {
                return this.comboBoxNameList;
            }

            set
            {
                this.SetProperty(ref this.comboBoxNameList, value);
            }
        }

        /// <summary>
        /// リレーション設定のモーダル表示におけるカラムリストのコンボボックスの選択文字列
        /// </summary>
        public string SelectedCmbValue
        {
            get
            {
                return selectedCmbValue;
            }

            set
            {
                SetProperty(ref selectedCmbValue, value);
            }
        }


		/// <summary>
        /// リレーション設定のモーダル表示における「カラムリスト」コンボボックスの選択インデックス
        /// </summary>
        public int SelectedCmbIndex
        {
            get
            {
                return selectedCmbIndex;
            }

            set
            {
                SetProperty(ref selectedCmbIndex, value);
            }
        }

        /// <summary>
        /// 追加カラムに対してのカラム名リストのコンボボックスアイテムリスト
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ComboBoxItemContext> ComboBoxFromNameList
        {
            get
            {
                return this.comboBoxFromNameList;
            }
            set
            {
                this.SetProperty(ref this.comboBoxFromNameList, value);
            }
        }

        /// <summary>
        /// 追加カラムに対してのカラム名リストのコンボボックスの選択文字列
        /// </summary>
        public string SelectedFromCmbValue
        {
            get
            {
                return this.selectedFromCmbValue;
            }
            set
            {
                this.SetProperty(ref this.selectedFromCmbValue, value);
            }
        }

        /// <summary>
        /// リレーション設定においてカラム名リストの選択しているカラムのボックスを黄色く表示するかどうかのフラグ
        /// </summary>
        public bool IsCaution
        {
            get
            {
                return isCaution;
            }
            set
            {
                SetProperty(ref isCaution, value);
                Refresh?.Invoke();
            }
        }

        /// <summary>
        /// 追加カラムに対してのカラムインデックス
        /// CSVの横の要素に対してmainデータ、候補は右側の候補データをそれぞれインデックスとしてもつ
        /// </summary>
        public int FromIndex
        {
            get
            {
                return this.fromClumnIndex;
            }
            set
            {
                this.SetProperty(ref this.fromClumnIndex, value);
            }
        }

        /// <summary>
        /// リレーション候補提案データかどうかのフラグ
        /// </summary>
        public bool IsCandidateMode
        {
            get
            {
                return this.isCandidateMode;
            }
            set
            {
                this.SetProperty(ref this.isCandidateMode, value);
            }
        }

        /// <summary>
        /// リレーション候補提案データのエレメントを特定するためのインデックス
        /// </summary>
        public int CustomRelationIndex { get; set; }

        /// <summary>
        /// TSVの横の要素に対しての対応するインデックスを持つもの
        /// </summary>
        public SodaCoreWrapper.DataSetTableRelationWrapper DataSetTableRelation { get; set; }

        /// <summary>
        /// リレーション情報の結合の種類
        /// </summary>
        public ConbindingDataType ConbindingType { get; set; }

        /// <summary>
        /// 追加カラムを押し込むスペースがあるかどうかのフラグ
        /// </summary>
        public bool IsExistToBeAddedColumn
        {
            get { return isExistToBeAddedColumn; }
            set { SetProperty(ref isExistToBeAddedColumn, value); }
        }

        /// <summary>
        /// 編集モードにはいった際にキーカラムの値が変更されたかどうかを計測するために
        /// 編集モードに入った時点のインデックスを保持しておく
        /// (item1 == メインカラム、item2==追加カラム)
        /// </summary>
        public Tuple<string, string> EstimatedColumnKey { get; set; }

        #endregion

        #region メソッド
        /// <summary>
        /// コンボボックスの有効選択を変更する
        /// </summary>
        public void SyncCmbInit()
        {
            // Rebuilds the main combo list from ColumnNameList, using each column name as both the
            // text and the value. With no columns the list is left empty and SelectedCmbValue
            // keeps its previous value.
            ComboBoxNameList.Clear();

            foreach (var colName in ColumnNameList)
            {
                var comboItem = new ComboBoxItemContext(colName, colName, false);

                ComboBoxNameList.Add(comboItem);

                // Runs after every add, so the selection settles only once the loop ends. With
                // SelectedCmbIndex 2 and columns A, B, C, it is "A" after A, still "A" after B,
                // and "C" after C.
                if (ComboBoxNameList.Count > SelectedCmbIndex)
                {
                    SelectedCmbValue = ComboBoxNameList[SelectedCmbIndex].Text;
                }
                else
                {
                    // SelectedCmbIndex が ComboBoxNameList の実際のindexを超えるようであれば先頭位置で固定
                    SelectedCmbValue = ComboBoxNameList.FirstOrDefault().Text;
                }
            }
        }

        /// <summary>
        /// スルーされたカラム数を引き算してコンボボックスの有効選択を変更する
        /// </summary>
        /// <param name="fromColNameList"></param>
        /// <param name="firstSelectValue"></param>
        public void SyncCmbInit(List<string> fromColNameList, string firstSelectValue)
        {
            // Rebuilds the main combo list, then adds entries to the "from" list for the extra
            // columns.
            ComboBoxNameList.Clear();

            foreach (var colName in ColumnNameList)
            {
                var comboItem = new ComboBoxItemContext(colName, colName, false);

                ComboBoxNameList.Add(comboItem);
            }

            if (ComboBoxNameList.Count > 0)
            {
                // There is no fallback here, unlike the other overload, so SelectedCmbIndex must
                // be below the column count or indexing throws.
                SelectedCmbValue = ComboBoxNameList[SelectedCmbIndex].Text;
            }

            // The "from" list is not cleared, so each call appends fromColNameList's entries after
            // any already present. The selection is set to firstSelectValue whenever at least one
            // name is added, whether or not that name is in the list; an empty list leaves it
            // unchanged.
            foreach (var fromColName in fromColNameList)
            {
                var comboFromItem = new ComboBoxItemContext(fromColName, fromColName, false);

                ComboBoxFromNameList.Add(comboFromItem);

                if (ComboBoxFromNameList.Count > 0)
                {
                    SelectedFromCmbValue = firstSelectValue;
                }
            }
        }

        /// <summary>
        /// リレーション設定 UIで選択したコンボボックスの選択インデックスが変更されたときに呼ばれる処理
        /// </summary>
        /// <param name="parameter"></param>
        private void OnChanged(object parameter)
        {
            // The command parameter must be a non-null string, because the as-cast yields null for
            // anything else and Equals is called on the result; "relation" checks the main key and
            // "row" checks the extra column's key.
            var isRelation = parameter as string;

            if (isRelation.Equals("relation"))
            {
                // "0" is logged when the main selection still equals the key captured on entering
                // edit mode, and "1" when it differs; the flag is set before TrackEvent so that
                // the event is sent with it.
                if (EstimatedColumnKey.Item1.Equals(SelectedCmbValue))
                {
                    LogSendManager.SetLogElement(LogKeyName.KeyColumnChangeFlag, "0");
                }
                else
                {
                    LogSendManager.SetLogElement(LogKeyName.KeyColumnChangeFlag, "1");
                }
                LogSendManager.TrackEvent("RelationDataCombineKeyChange");
            }
            else if (isRelation.Equals("row"))
            {
                // Same check for the extra column, comparing the "from" selection with Item2 of
                // the captured key.
                if (EstimatedColumnKey.Item2.Equals(SelectedFromCmbValue))
                {
                    LogSendManager.SetLogElement(LogKeyName.KeyColumnChangeFlag, "0");
                }
                else
                {
                    LogSendManager.SetLogElement(LogKeyName.KeyColumnChangeFlag, "1");
                }
                LogSendManager.TrackEvent("MainDataCombineKeyChange");
            }
            // The flag is reset to empty after either branch, so it holds "0" or "1" only around
            // its own TrackEvent call.
            LogSendManager.SetLogElement(LogKeyName.KeyColumnChangeFlag, "");

            _ = this.SelectedCmbValue;
            // Raised for every parameter value, including strings other than "relation" and "row",
            // which log nothing.
            CmbSelect?.Invoke(this);
        }
        #endregion
    }
}
