/*
 * Drives a detail screen for feature influence on a trained model. SetTraining loads influence
 * items from the detail model object, sorts them and checks the first one. For that item it builds
 * the top positive and negative detail rows and scatter-plot ranges; multi-class models also get
 * per-class lists and per-class graphs. User commands change the sort order, filter by class or by
 * combined data file, switch the prediction series for timeline models, and export PNG captures or
 * a CSV. All of them work on the shared Effectivenesses, Positives, Negatives and maxImpact state,
 * so SetTraining must run before any command, since they all read Training.
 */
using Microsoft.Win32;
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.Views.Controls;
using SodaGui.Views.Overlay;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using D = System.Drawing;

namespace SodaGui.ViewModels {
    public class ModelInfluenceDetailViewModel : ModelInfluenceViewModelBase, ITrainingViewModel {
        /// <summary>
        /// Raised only by OnReturnComapreTab, with CompareOrgTraining and the two fixed integers
        /// passed there.
        /// </summary>
        public event Action<object, int, int> SelectModelChangeEvent;

        /// <summary>
        /// File extension used when OutPutScreenImage names each captured image.
        /// </summary>
        public const string Extension = "png";

        /// <summary>
        /// Held weakly so this view model does not keep the view alive. GetScreenImageDivAsync
        /// yields null once the view has been collected.
        /// </summary>
        private WeakReference<FrameworkElement> selfView;

        private EffectivenessOrderType orderType;
        private bool isShowPositive, isShowNegative, isShowPositiveOrNegative;
        private ObservableCollection<MultiEffectiveness> multiEffectivenessCollection;
        private bool isShowAllMultiEfectiveness;
        private ObservableCollection<ComboBoxItemContext> multiOrderTypes;
        private int selectedComboboxValue;
        private ObservableCollection<ComboBoxItemContext> predSeriesItemCollection;
        private int selectedPredSeriesItemIndex;
        private ObservableCollection<ComboBoxItemContext> combineFileOrder;
        private bool isCombineDataDisp;
        private string selectedCombineFileName;
        private bool isDispTimelineInfluenceDescription;
        private string selectedPredSeriesCmbText;
        /// <summary>
        /// True while SetTraining rebuilds the series combobox, so that selection-change commands
        /// fired during the rebuild are ignored by OnSelectedPredSeries.
        /// </summary>
        private bool isSelectChangeProgress;
        private string selectedEffectiveName;
        private string learningFileName;
        private bool isDispRightInfo;
        /// <summary>
        /// Backing field for the strip rectangle that CaptureElementDivAsync publishes before each
        /// strip is rendered; the export's finally block resets it to null.
        /// </summary>
        private Rect? virtualContentViewport;
        private bool canExportInfluence;
        /// <summary>
        /// Static, so shared by every instance; filled lazily on the first SortEffectivenessDetails
        /// call with three rank badge images each, indexed 0 to 2 by the order of value-range rows.
        /// </summary>
        private static List<BitmapImage> sortEffectivenessDetailsImageListPos;
        private static List<BitmapImage> sortEffectivenessDetailsImageListNeg;

        private bool isReturnCompareTabButtonVisible = false;

        private bool isForceDisplay = false;

        public ICommand SelectOrderTypeCmd { get; private set; }
        public ICommand SelectedDatacombineFileCmd { get; private set; }
        public ICommand SelectEffectivenessCmd { get; private set; }
        public ICommand CheckedEffectivenessCmd { get; private set; }
        public ICommand FilterCmd { get; private set; }
        public ICommand SelectAllCmd { get; private set; }
        public ICommand SelectedPredSeriesCmd { get; private set; }
        public ICommand ScreenImageCmd { get; private set; }
        public ICommand ScreenCSVCmd { get; private set; }
        public ICommand TimelineInfluenceDescriptionLinkCmd { get; private set; }
        public ICommand ReturnComapreTabCmd { get; private set; }
        /// <summary>
        /// Timing passed to the model for max impact and influence loading; set from the first
        /// timing SetTraining receives for timeline models and left at 0 otherwise.
        /// </summary>
        public int DefaultTiming { get; private set; }
        /// <summary>
        /// Training to return to when the compare tab is reopened; set by PrepareChangeCompareTab
        /// and passed out by OnReturnComapreTab.
        /// </summary>
        public Training CompareOrgTraining { get; set; }

        /// <summary>
        /// Fixed value; the binding always shows the string-type parts.
        /// </summary>
        public Visibility StringTypeVisibility {
            get { return Visibility.Visible; }
        }

        public EffectivenessOrderType OrderType {
            get { return this.orderType; }
            set { this.SetProperty<EffectivenessOrderType>(ref orderType, value); }
        }

        public string SelectedCombineFileName {
            get { return this.selectedCombineFileName; }
            set { this.SetProperty<string>(ref this.selectedCombineFileName, value); }
        }

        public string LearningFileName {
            get { return this.learningFileName; }
            private set { this.SetProperty<string>(ref this.learningFileName, value); }
        }

        public Func<double, string> KUnit { get; set; }

        public Func<double, string> KSeparator { get; set; }

        /// <summary>
        /// The base tab model, cast once in the constructor, which supplies influence data, max
        /// impact, series lists and CSV output.
        /// </summary>
        protected ModelInfluenceDetailModel Model { get; private set; }

        public bool IsShowPositive {
            get { return this.isShowPositive; }
            private set { this.SetProperty<bool>(ref this.isShowPositive, value); }
        }

        public bool IsShowNegative {
            get { return this.isShowNegative; }
            private set { this.SetProperty<bool>(ref this.isShowNegative, value); }
        }

        public bool IsShowPositiveOrNegative {
            get { return this.isShowPositiveOrNegative; }
            private set { this.SetProperty<bool>(ref this.isShowPositiveOrNegative, value); }
        }

        public ObservableCollection<MultiEffectiveness> MultiEffectivenessCollection {
            get { return this.multiEffectivenessCollection; }
            private set {
                this.SetProperty<ObservableCollection<MultiEffectiveness>>(ref this.multiEffectivenessCollection, value);
            }
        }
        /// <summary>
        /// Setting true makes every class item visible again; setting false leaves class visibility
        /// untouched, because FilteringMultiItem sets it itself. The setter walks
        /// MultiEffectivenessCollection, so that collection must exist before the first true
        /// assignment.
        /// </summary>
        public bool IsShowAllMultiEfectiveness {
            get { return this.isShowAllMultiEfectiveness; }
            private set {
                this.SetProperty<bool>(ref this.isShowAllMultiEfectiveness, value);
                if (value) {
                    foreach (var multiItem in this.MultiEffectivenessCollection) {
                        multiItem.IsVisible = true;
                    }
                }
            }
        }
        public ObservableCollection<ComboBoxItemContext> MultiOrderTypes {
            get { return this.multiOrderTypes; }
            set {
                this.SetProperty<ObservableCollection<ComboBoxItemContext>>(ref this.multiOrderTypes, value);
            }
        }

        public ObservableCollection<ComboBoxItemContext> CombineFileOrder {
            get { return this.combineFileOrder; }
            set {
                this.SetProperty<ObservableCollection<ComboBoxItemContext>>(ref this.combineFileOrder, value);
            }
        }

        public bool IsCombineDataDisp {
            get { return this.isCombineDataDisp; }
            set {
                this.SetProperty<bool>(ref this.isCombineDataDisp, value);
            }
        }
        /// <summary>
        /// Index into MultiOrderTypes. Entry 0 is the show-all entry, so a class's index in
        /// MultiEffectivenessCollection is this value minus 1; for example, value 3 means class
        /// index 2.
        /// </summary>
        public int SelectedComboboxValue {
            set {
                this.SetProperty<int>(ref this.selectedComboboxValue, value);
            }
            get { return this.selectedComboboxValue; }
        }


        public ObservableCollection<ComboBoxItemContext> PredSeriesItemCollection {
            get {
                return this.predSeriesItemCollection;
            }
            private set {
                this.SetProperty<ObservableCollection<ComboBoxItemContext>>(ref this.predSeriesItemCollection, value);
            }
        }

        /// <summary>
        /// Used directly as an index into PredSeriesItemCollection by OnSelectedPredSeries and
        /// OnScreenCSV, so it must stay within that collection while it is non-empty.
        /// </summary>
        public int SelectedPredSeriesItemIndex {
            get {
                return this.selectedPredSeriesItemIndex;
            }
            set {
                this.SetProperty<int>(ref this.selectedPredSeriesItemIndex, value);
            }
        }

        public bool IsDispTimelineInfluenceDescription {
            get {
                return this.isDispTimelineInfluenceDescription;
            }
            set {
                this.SetProperty<bool>(ref this.isDispTimelineInfluenceDescription, value);
            }
        }

        public string SelectedPredSeriesCmbText {
            get {
                return this.selectedPredSeriesCmbText;
            }
            set {
                this.SetProperty<string>(ref this.selectedPredSeriesCmbText, value);
            }
        }

        public string SelectedEffectiveName {
            get { return this.selectedEffectiveName; }
            private set { this.SetProperty<string>(ref this.selectedEffectiveName, value); }
        }

        public bool IsDispRightInfo {
            get { return this.isDispRightInfo; }
            set { this.SetProperty<bool>(ref this.isDispRightInfo, value); }
        }

        public Rect? VirtualContentViewport {
            get { return this.virtualContentViewport; }
            set { this.SetProperty<Rect?>(ref this.virtualContentViewport, value); }
        }

        public bool IsReturnCompareTabButtonVisible {
            get { return isReturnCompareTabButtonVisible; }
            set { SetProperty<bool>(ref isReturnCompareTabButtonVisible, value); }
        }

        public bool IsForceDisplay {
            get { return isForceDisplay; }
            set { SetProperty<bool>(ref isForceDisplay, value); }
        }

        public bool CanExportInfluence {
            get { return canExportInfluence; }
            private set { SetProperty<bool>(ref canExportInfluence, value); }
        }

        /// <summary>
        /// Creates every collection before any setter reads it, and wires the commands to their
        /// handlers. ScreenImageCmd and ScreenCSVCmd run the two export paths. Export availability
        /// starts as the inverse of the settings manager's select-and-delete mode.
        /// </summary>
        public ModelInfluenceDetailViewModel(Frame frame, WeakReference<FrameworkElement> view) : base(frame, new ModelInfluenceDetailModel()) {
            this.selfView = view;
            this.Model = this.TabModel as ModelInfluenceDetailModel;

            this.SelectOrderTypeCmd = new SimpleCommand(this.OnSelectOrderType);
            this.SelectEffectivenessCmd = new SimpleCommand(this.OnSelectEffectiveness);
            this.CheckedEffectivenessCmd = new SimpleCommand(this.OnCheckedEffectiveness);
            this.FilterCmd = new SimpleCommand(this.OnFilter);
            this.SelectAllCmd = new SimpleCommand(this.OnSelectAll);
            this.SelectedDatacombineFileCmd = new SimpleCommand(this.OnSelectedDataCombineFile);
            this.TimelineInfluenceDescriptionLinkCmd = new SimpleCommand(this.OnTimelineInfluenceDescriptionLink);

            this.OrderTypes = new ObservableCollection<ComboBoxItemContext>();

            this.Effectivenesses = new ObservableCollection<EffectivenessItem>();
            this.Positives = new ObservableCollection<EffectivenessDetailItem>();
            this.Negatives = new ObservableCollection<EffectivenessDetailItem>();


            this.MultiOrderTypes = new ObservableCollection<ComboBoxItemContext>();
            this.CombineFileOrder = new ObservableCollection<ComboBoxItemContext>();
            this.MultiEffectivenessCollection = new ObservableCollection<MultiEffectiveness>();
            // Must follow the collection assignment above, because this setter iterates
            // MultiEffectivenessCollection.
            this.IsShowAllMultiEfectiveness = true;

            this.ReturnComapreTabCmd = new SimpleCommand(this.OnReturnComapreTab);

            this.PredSeriesItemCollection = new ObservableCollection<ComboBoxItemContext>();
            this.SelectedPredSeriesCmd = new SimpleCommand(this.OnSelectedPredSeries);
            this.ScreenImageCmd = new SimpleCommand(this.OnGetScreenImageClickCmd);
            this.ScreenCSVCmd = new SimpleCommand(this.OnScreenCSV);
            this.IsDispRightInfo = true;
            IsReturnCompareTabButtonVisible = false;
            this.DefaultTiming = 0;
            this.IsForceDisplay = false;

            // Keeps CanExportInfluence in step with select-and-delete mode after construction; see
            // SettingChanged.
            this.observableSettingManager.PropertyChanged += SettingChanged;
            CanExportInfluence = !observableSettingManager.IsSelectAndDelete;
        }

        /// <summary>
        /// Runs on every settings property change but writes only when the two values have fallen
        /// out of step. For example, select-and-delete turning true while export is still true
        /// makes them equal, so export becomes false; other property changes leave it alone.
        /// </summary>
        private void SettingChanged(object sender, PropertyChangedEventArgs e) {
            if (CanExportInfluence == observableSettingManager.IsSelectAndDelete) {
                CanExportInfluence = !observableSettingManager.IsSelectAndDelete;
            }
        }

        /// <summary>
        /// 学習モデル情報を設定
        /// </summary>
        /// <param name="tm"></param>
        public void SetTraining(Training tm) {
            // Held true until both comboboxes are rebuilt, so that series selection events raised
            // by the clear and the refill below do nothing.
            this.isSelectChangeProgress = true;
            this.Training = tm;
            string selectedCmbText = string.Empty;

            this.PredSeriesItemCollection.Clear();
            List<long> timingList = new List<long>();
            List<ComboBoxItemContext> predSeriesItemCollectionWork = new List<ComboBoxItemContext>();
            // Only timeline models have prediction series. The model fills the work list and the
            // matching timing list, and the first entry becomes the selection. Its OriginalText is
            // the series name passed to the model, while Text is what the combobox shows. For
            // other prediction types selectedCmbText stays empty.
            if (Training.PredictionType == PredictionType.TimelinePrediction) {
                Model.SetPredSeriesCmb(Training, predSeriesItemCollectionWork, timingList);
                this.SelectedPredSeriesItemIndex = 0;
                var predSereisItem = predSeriesItemCollectionWork.ElementAtOrDefault(SelectedPredSeriesItemIndex);
                this.SelectedPredSeriesCmbText = predSereisItem?.Text ?? string.Empty;
                selectedCmbText = predSereisItem?.OriginalText ?? string.Empty;
                // Takes the first timing cast to int; an empty timing list gives 0.
                this.DefaultTiming = (int)timingList.FirstOrDefault();


                // 学習モデル情報設定
                foreach (var item in predSeriesItemCollectionWork) {
                    this.PredSeriesItemCollection.Add(item);
                }
            }

            // Each newly loaded training starts in total order regardless of the previous
            // selection.
            OrderType = EffectivenessOrderType.Total;

            // 絶対値最大値
            maxImpact = Model.GetMaxImpact(tm, DefaultTiming, selectedCmbText);

            var effectivenesses = this.LoadEffectiveness(tm, selectedCmbText, DefaultTiming);
            // For multi-class models the list is sorted by total, and its first item's per-class
            // scores become the class list. MultiOrderTypes is rebuilt as a show-all entry with a
            // null value followed by one entry per class, with the class object as its value.
            // Positives and Negatives are not rebuilt on this path. When the list is empty, the
            // class list and class combobox keep their previous contents.
            if (Training.PredictionType == PredictionType.MultiClassification) {
                var effectivenessesWork = this.SortEffectiveness(effectivenesses, EffectivenessOrderType.Total);
                if (effectivenessesWork.Count > 0) {
                    effectivenessesWork.FirstOrDefault().IsChecked = true;
                    this.MultiEffectivenessCollection = effectivenessesWork.FirstOrDefault().Effectiveness.ClassFeatureAndScore;
                    // This local shadows the OrderType property inside this block only.
                    var OrderType = new ObservableCollection<ComboBoxItemContext>();
                    OrderType.Add(new ComboBoxItemContext("全て表示", null));
                    foreach (var item in this.MultiEffectivenessCollection) {
                        OrderType.Add(new ComboBoxItemContext(item.Name, item));
                    }
                    this.MultiOrderTypes = OrderType;
                }
                this.SelectedComboboxValue = 0;
                this.Effectivenesses = effectivenessesWork;
            } else {
                // For other models the display flags are set for the current order, the list is
                // sorted, the top item is checked and its positive and negative rows and graph are
                // built. An empty list gets empty row collections so the graph is cleared rather
                // than left stale.
                this.SetEffectivenessType(effectivenesses, OrderType);
                var effectivenessesWork = this.SortEffectiveness(effectivenesses, OrderType);
                if (effectivenessesWork.Count > 0) {
                    effectivenessesWork[0].IsChecked = true;
                }

                this.Effectivenesses = effectivenessesWork;
                if (this.Effectivenesses.Count > 0) {
                    this.Positives = this.SortEffectivenessDetails(this.Effectivenesses[0], EffectivenessOrderType.Positive);
                    this.Negatives = this.SortEffectivenessDetails(this.Effectivenesses[0], EffectivenessOrderType.Negative);
                    this.SetEffectivenessDetailGraph();
                } else {
                    this.Positives = new ObservableCollection<EffectivenessDetailItem>();
                    this.Negatives = new ObservableCollection<EffectivenessDetailItem>();
                    this.SetEffectivenessDetailGraph();
                }
                // True when at least one item not flagged IsNotEffectiveness is also not a
                // past-target-value timeline item.
                this.HasDisplayEffectivenessItem = Effectivenesses
                    .Where(ei => ei.IsNotEffectiveness == false)
                    .Any(ei => ei.Effectiveness.IsTimelinePastTargetValue == false);
            }

            SetInfluenceData(tm);
            // Builds scatter points for each class item; when the class list is empty this loop
            // does nothing.
            foreach (var item in this.MultiEffectivenessCollection) {
                SetMultiEffectivenessDetailGraph(item);
            }
            // Builds the data-file filter. An all-files entry with a null value comes first,
            // followed by one entry per combined table whose value is that table's column names
            // after ConvertLineCodeSpace. OnSelectedDataCombineFile treats a null value as no
            // filtering.
            this.IsCombineDataDisp = tm.IsUseDataCombine;
            if (tm.IsUseDataCombine) {
                var orderType = new ComboBoxItemContext(Properties.Resources.IDS_InfluenceDataCombine_AllFile, null);
                this.CombineFileOrder.Add(orderType);
                foreach (var item in tm.CombinedTableList) {
                    string name = item.TableName;
                    var fileOrderTypes = tm.HorizontalDatacombineColumnDictionary[name].Select(str => str.ConvertLineCodeSpace()).ToList();
                    var combineItem = new ComboBoxItemContext(name, fileOrderTypes);
                    this.CombineFileOrder.Add(combineItem);
                }
                this.SelectedCombineFileName = CombineFileOrder.FirstOrDefault().Text;
            } else {
                this.SelectedCombineFileName = string.Empty;
            }
            // Series selection events are honoured again from here on.
            this.isSelectChangeProgress = false;

            // Caption and timeline description follow the first item in the sorted list; an empty
            // list gives an empty name and hides the description.
            this.SelectedEffectiveName = this.Effectivenesses.FirstOrDefault() == null ? string.Empty : this.Effectivenesses.FirstOrDefault().Name;
            IsDispTimelineInfluenceDescription
                = this.Effectivenesses.FirstOrDefault()?.Effectiveness.IsTimelinePastTargetValue ?? false;

            // The learning file is the key of the first combined table whose column list contains
            // the selected item's name. If no table matches, the previous value is kept.
            if (tm.IsUseDataCombine) {
                foreach (var item in tm.HorizontalDatacombineColumnDictionary) {
                    if (item.Value.Contains(this.SelectedEffectiveName)) {
                        this.LearningFileName = item.Key;
                        break;
                    }
                }
            } else {
                this.LearningFileName = string.Empty;
            }
        }

        /// <summary>
        /// Called before this tab is shown from the compare tab, so the return button appears and
        /// knows which training to hand back.
        /// </summary>
        public void PrepareChangeCompareTab(Training orgTraining) {
            CompareOrgTraining = orgTraining;
            IsReturnCompareTabButtonVisible = true;
        }

        /// <summary>
        /// For multi-class models the parameter is the class combobox index. Subtracting 1 skips
        /// the show-all entry, so index 0 gives -1 and shows all classes, while index 2 filters to
        /// class 1. Non-int parameters are ignored. For other models the parameter's value is
        /// converted to the order type. Any parameter that is not a ComboBoxItemContext, such as
        /// the enum passed by OnCheckedEffectiveness, reapplies the current OrderType instead.
        /// </summary>
        private void OnSelectOrderType(object parameter) {
            if (Training.PredictionType == PredictionType.MultiClassification) {
                if (parameter is int) {
                    int selectedIndex = (int)parameter - 1;
                    if (0 <= selectedIndex) {
                        this.FilteringMultiItem(selectedIndex);
                        LogSendManager.TrackEvent("MultiImportanceFilter");
                    } else {
                        IsShowAllMultiEfectiveness = true;
                        this.ShowAllMultiItem();
                    }
                }
                return;
            }
            var ct = parameter as ComboBoxItemContext;

            var type = (ct == null) ? this.OrderType : (EffectivenessOrderType)Enum.ToObject(typeof(EffectivenessOrderType), ct.Value);
            this.SetEffectivenessType(this.Effectivenesses, type);
            this.Effectivenesses = this.SortEffectiveness(this.Effectivenesses, type);
            this.SetEffectivenessDetailGraph();
        }

        private void OnSelectEffectiveness(object parameter) {
            var ei = parameter as EffectivenessItem;
            if (ei == null) {
                IsDispRightInfo = false;
                return;
            }

            // Returns early when the clicked item is already the checked one. Because
            // SelectedEffectivenesses returns 0 when nothing is checked, clicking the first item
            // then also does nothing.
            var index = this.SelectedEffectivenesses();
            var pIndex = this.Effectivenesses.IndexOf(ei);
            if (index == pIndex)
                return;

            // The class list switches to the clicked item's own class scores. The current class
            // filter is reapplied, or all classes are shown when the combobox is on the show-all
            // entry.
            if (Training.PredictionType == PredictionType.MultiClassification) {
                this.MultiEffectivenessCollection = ei.Effectiveness.ClassFeatureAndScore;
                if (0 < this.SelectedComboboxValue) {
                    this.FilteringMultiItem(this.SelectedComboboxValue - 1);
                } else {
                    LogSendManager.IsStopSendCustomEvent = true;
                    this.ShowAllMultiItem();
                }
            }

            // Same lookup as in SetTraining: the first combined table that lists this item's name
            // gives the learning file name.
            if (Training.IsUseDataCombine) {
                string name = ei.Name;
                foreach (var item in Training.HorizontalDatacombineColumnDictionary) {
                    if (item.Value.Contains(name)) {
                        this.LearningFileName = item.Key;
                        break;
                    }
                }
            }


            // Marks the item checked and rebuilds its detail rows and graphs.
            this.OnCheckedEffectiveness(ei);

            IsDispTimelineInfluenceDescription
                = ei.Effectiveness.IsTimelinePastTargetValue;

            IsDispRightInfo = true;
        }

        /// <summary>
        /// The parameter is cast without a fallback, so a null or non-EffectivenessItem argument
        /// throws at the IsChecked assignment. Checking is exclusive: every other item is unchecked
        /// by Equals.
        /// </summary>
        private void OnCheckedEffectiveness(object parameter) {
            var ei = parameter as EffectivenessItem;
            ei.IsChecked = true;
            foreach (var us_ei in this.Effectivenesses) {
                if (!us_ei.Equals(ei))
                    us_ei.IsChecked = false;
            }

            this.Positives = SortEffectivenessDetails(ei, EffectivenessOrderType.Positive);
            this.Negatives = SortEffectivenessDetails(ei, EffectivenessOrderType.Negative);

            // For multi-class models each class's detail rows are regenerated from the checked
            // item, and that class's graph is rebuilt.
            if (Training.PredictionType == PredictionType.MultiClassification) {
                foreach (var item in ei.Effectiveness.ClassFeatureAndScore) {
                    item.FeatureAndScoresItems = CreateMultiDetailItems(item);
                    this.SetMultiEffectivenessDetailGraph(item);
                }
            }

            // These count-based flags stand only for multi-class models. For other models, the
            // OnSelectOrderType call below runs SetEffectivenessType and overwrites them from the
            // order type, and it also re-sorts the list.
            this.IsShowPositive = this.Positives.Count != 0;
            this.IsShowNegative = this.Negatives.Count != 0;

            this.SetEffectivenessDetailGraph();
            if (Training.PredictionType != PredictionType.MultiClassification) {
                this.OnSelectOrderType(this.OrderType);
            }

            this.SelectedEffectiveName = ei.Name;
        }

        /// <summary>
        /// 影響度リストの取得
        /// </summary>
        /// <param name="tm"></param>
        private ObservableCollection<EffectivenessItem> LoadEffectiveness(Training tm, string seriesName, int timing) {
            var effectivenesses = new ObservableCollection<EffectivenessItem>();
            var unorderedEffectivenesses = Model.GetEffectiveness(tm, timing, seriesName);
            double max = double.MinValue;
            foreach (var effectiveness in unorderedEffectivenesses) {
                if (max < effectiveness.Score) {
                    max = effectiveness.Score;
                }
            }
            foreach (var effectiveness in unorderedEffectivenesses) {
                EffectivenessItem unorderedEffectiveness = new EffectivenessItem(effectiveness);
                unorderedEffectiveness.Max = max;
                effectivenesses.Add(unorderedEffectiveness);
            }

            return effectivenesses;
        }

        /// <summary>
        /// 正寄与度か負寄与度を表示するかのcheck定義済みリスト
        /// </summary>
        /// <param name="e">影響度リスト</param>
        /// <param name="type">表示タイプ</param>
        private void SetEffectivenessType(ObservableCollection<EffectivenessItem> e, EffectivenessOrderType type) {
            switch (type) {
                case EffectivenessOrderType.Positive:
                    this.IsShowPositive = true;
                    this.IsShowNegative = false;
                    this.IsShowPositiveOrNegative = true;
                    break;

                case EffectivenessOrderType.Negative:
                    this.IsShowPositive = false;
                    this.IsShowNegative = true;
                    this.IsShowPositiveOrNegative = true;
                    break;

                default:
                    this.IsShowPositive = true;
                    this.IsShowNegative = true;
                    this.IsShowPositiveOrNegative = false;
                    break;
            }

            foreach (var ei in e) {
                ei.SetEffectivenessType(type);
            }
        }

        /// <summary>
        /// 寄与度でソート
        /// </summary>
        /// <param name="e"></param>
        private ObservableCollection<EffectivenessItem> SortEffectiveness(ObservableCollection<EffectivenessItem> e, EffectivenessOrderType type) {
            ObservableCollection<EffectivenessItem> oe = new ObservableCollection<EffectivenessItem>();
            switch (type) {
                case EffectivenessOrderType.Total:
                    oe = new ObservableCollection<EffectivenessItem>(e.OrderByDescending(d => d.Total));
                    foreach (var effectiveness in oe) {
                        effectiveness.DispTooltipScore = effectiveness.Effectiveness.Score.PredaValueToString();
                    }
                    break;

                case EffectivenessOrderType.Positive:
                    oe = new ObservableCollection<EffectivenessItem>(e.OrderByDescending(d => d.Effectiveness.PositiveScore));
                    foreach (var effectiveness in oe) {
                        effectiveness.DispTooltipScore = effectiveness.Effectiveness.PositiveScore.PredaValueToString();
                    }
                    break;

                case EffectivenessOrderType.Negative:
                    oe = new ObservableCollection<EffectivenessItem>(e.OrderByDescending(d => d.Effectiveness.NegativeScore));
                    foreach (var effectiveness in oe) {
                        effectiveness.DispTooltipScore = effectiveness.Effectiveness.NegativeScore.PredaValueToString();
                    }
                    break;
            }

            return oe;
        }

        /// <summary>
        /// 寄与度情報でソート
        /// </summary>
        /// <param name="ei"></param>
        private ObservableCollection<EffectivenessDetailItem> SortEffectivenessDetails(EffectivenessItem ei, EffectivenessOrderType type) {
            var eis = new ObservableCollection<EffectivenessDetailItem>();
            List<BitmapImage> imageResourceList;
            List<EffectivenessDetail> edes = null;
            bool isPositive = true;

            switch (type) {
                case EffectivenessOrderType.Positive:
                    edes = ei.Effectiveness.PositiveFeatureAndScores.OrderBy(d => d.Rank).ToList();
                    if (sortEffectivenessDetailsImageListPos == null) {
                        sortEffectivenessDetailsImageListPos = new List<BitmapImage>(3);
                        sortEffectivenessDetailsImageListPos.Add(GetStaticImageResource("Asset_number_pos_circle_1") as BitmapImage);
                        sortEffectivenessDetailsImageListPos.Add(GetStaticImageResource("Asset_number_pos_circle_2") as BitmapImage);
                        sortEffectivenessDetailsImageListPos.Add(GetStaticImageResource("Asset_number_pos_circle_3") as BitmapImage);
                    }
                    imageResourceList = sortEffectivenessDetailsImageListPos;
                    isPositive = true;
                    break;

                case EffectivenessOrderType.Negative:
                    edes = ei.Effectiveness.NegativeFeatureAndScores.OrderBy(d => d.Rank).ToList();
                    if (sortEffectivenessDetailsImageListNeg == null) {
                        sortEffectivenessDetailsImageListNeg = new List<BitmapImage>(3);
                        sortEffectivenessDetailsImageListNeg.Add(GetStaticImageResource("Asset_number_neg_circle_1") as BitmapImage);
                        sortEffectivenessDetailsImageListNeg.Add(GetStaticImageResource("Asset_number_neg_circle_2") as BitmapImage);
                        sortEffectivenessDetailsImageListNeg.Add(GetStaticImageResource("Asset_number_neg_circle_3") as BitmapImage);
                    }
                    imageResourceList = sortEffectivenessDetailsImageListNeg;
                    isPositive = false;
                    break;
                default:
                    return eis;
            }
            // Keeping at most three rows also keeps the badge counter below three, the size of
            // each image list.
            if (edes.Count() > 3)
                edes.RemoveRange(3, edes.Count() - 3);

            // The counter advances only for value-range rows, so badges follow value-range order,
            // not row order. For example, if only rows 2 and 3 are value-range rows, they get
            // badges 1 and 2.
            int counter = 0;
            for (int i = 0; i < edes.Count; i++) {
                var ed = edes[i];
                var work = new EffectivenessDetailItem(ed, maxImpact, isPositive);
                work.Index = i + 1;
                if (work.IsValueRangeTypeItem) {
                    work.Mark = imageResourceList[counter];
                    ++counter;
                }
                eis.Add(work);
            }

            return eis;
        }

        /// <summary>
        /// Fills one class item's scatter data from its own detail rows. Every value-range row adds
        /// a neutral-coloured point spanning LowerBound to UppeBound, and the overall minimum lower
        /// bound and maximum upper bound are tracked. When the class list is empty, no points are
        /// added and the item is marked as having no value range.
        /// </summary>
        private void SetMultiEffectivenessDetailGraph(MultiEffectiveness me) {
            bool isValueRange = false;

            bool dispMulti = this.MultiEffectivenessCollection.Any();

            var dateTimePoints = new ScatterPlot2DPointCollection();

            double min = double.MaxValue;
            double max = double.MinValue;

            if (dispMulti && !isValueRange) {
                foreach (EffectivenessDetailItem item in me.FeatureAndScoresItems) {
                    if (item.IsValueRange == true) {
                        isValueRange = true;
                        break;
                    }
                }
            }

            if (dispMulti) {
                Brush neutral = GetStaticColorResource("InfluenceNeutralColor") as Brush;
                foreach (EffectivenessDetailItem item in me.FeatureAndScoresItems) {
                    if (item.IsValueRange == false)
                        continue;

                    dateTimePoints.Add(new ScatterPlot2DPoint(item.LowerBound, item.UppeBound, neutral, item.Mark));

                    if (min > item.LowerBound)
                        min = item.LowerBound;
                    if (max < item.UppeBound)
                        max = item.UppeBound;
                }
            }

            // Scale density comes from the magnitude of the range ends. The integer part of log10
            // is taken for the minimum and the maximum, skipping zero, and its absolute value is
            // kept. For example, 0.005 gives -2, which counts as 2, and 250 gives 2, so either
            // yields 5 scale points. A range from 1 to 50 gives 0 and 1, so it yields 10.
            int decimalLength = 0;
            if (0 < dateTimePoints.Count) {
                int minus;
                if (min != 0) {
                    minus = (int)Math.Log10(min);
                    minus = 0 <= minus ? minus : -minus;
                    if (decimalLength < minus) {
                        decimalLength = minus;
                    }
                }

                if (max != 0) {
                    minus = (int)Math.Log10(max);
                    minus = 0 <= minus ? minus : -minus;
                    if (decimalLength < minus) {
                        decimalLength = minus;
                    }
                }
            }

            me.ScalePointCount = 2 <= decimalLength ? 5 : 10;

            me.ItemDistributions = dateTimePoints;
            me.IsValueRange = isValueRange;
        }

        /// <summary>
        /// 寄与度ごとの寄与度情報グラフ設定
        /// </summary>
        private void SetEffectivenessDetailGraph() {
            bool isValueRange = false;

            var dateTimePoints = new ScatterPlot2DPointCollection();

            bool dispPositive = this.Positives != null
                && (this.OrderType == EffectivenessOrderType.Positive || this.OrderType == EffectivenessOrderType.Total);
            bool dispNegative = this.Negatives != null
                && (this.OrderType == EffectivenessOrderType.Negative || this.OrderType == EffectivenessOrderType.Total);

            double min = double.MaxValue;
            double max = double.MinValue;

            if (dispPositive && !isValueRange) {
                foreach (EffectivenessDetailItem item in this.Positives) {
                    if (item.IsValueRange == true) {
                        isValueRange = true;
                        break;
                    }
                }
            }

            if (dispNegative && !isValueRange) {
                foreach (EffectivenessDetailItem item in this.Negatives) {
                    if (item.IsValueRange == true) {
                        isValueRange = true;
                        break;
                    }
                }
            }

            if (dispNegative) {
                Brush negative = GetStaticColorResource("InfluenceNegativeColor") as Brush;
                foreach (EffectivenessDetailItem item in this.Negatives) {
                    if (item.IsValueRange == false)
                        continue;

                    dateTimePoints.Add(new ScatterPlot2DPoint(item.LowerBound, item.UppeBound, negative, item.Mark));

                    if (min > item.LowerBound)
                        min = item.LowerBound;
                    if (max < item.UppeBound)
                        max = item.UppeBound;
                }
            }

            if (dispPositive) {
                Brush positive = GetStaticColorResource("InfluencePositiveColor") as Brush;
                foreach (EffectivenessDetailItem item in this.Positives) {
                    if (item.IsValueRange == false)
                        continue;

                    dateTimePoints.Add(new ScatterPlot2DPoint(item.LowerBound, item.UppeBound, positive, item.Mark));

                    if (min > item.LowerBound)
                        min = item.LowerBound;
                    if (max < item.UppeBound)
                        max = item.UppeBound;
                }
            }

            int decimalLength = 0;
            if (0 < dateTimePoints.Count) {
                int minus;
                if (min != 0) {
                    minus = (int)Math.Log10(min);
                    minus = 0 <= minus ? minus : -minus;
                    if (decimalLength < minus) {
                        decimalLength = minus;
                    }
                }

                if (max != 0) {
                    minus = (int)Math.Log10(max);
                    minus = 0 <= minus ? minus : -minus;
                    if (decimalLength < minus) {
                        decimalLength = minus;
                    }
                }
            }

            this.ScalePointCount = 2 <= decimalLength ? 5 : 10;

            this.ItemDistributions = dateTimePoints;
            this.IsValueRange = isValueRange;
        }

        /// <summary>
        /// 選択されている寄与度のindexを戻す
        /// </summary>
        public int SelectedEffectivenesses() {
            for (int i = 0; i < this.Effectivenesses.Count; ++i) {
                if (this.Effectivenesses[i].IsChecked) {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// プルダウンから指示された寄与度の表示に変更
        /// </summary>
        public void ChangeEffectivenesses(int i) {
            this.OnSelectEffectiveness(this.Effectivenesses[i]);
        }

        /// <summary>
        /// Puts the class combobox back on its show-all entry and restores all-class scores and
        /// ordering.
        /// </summary>
        private void OnSelectAll(object parameter) {
            LogSendManager.IsStopSendCustomEvent = true;
            SelectedComboboxValue = 0;
            this.ShowAllMultiItem();
            IsShowAllMultiEfectiveness = true;
        }

        /// <summary>
        /// The combobox index is the class index plus 1, to step over the show-all entry. A class
        /// not found gives IndexOf -1, which leaves the combobox on show-all and makes
        /// FilteringMultiItem do nothing.
        /// </summary>
        private void OnFilter(object parameter) {
            LogSendManager.IsStopSendCustomEvent = true;
            MultiEffectiveness me = parameter as MultiEffectiveness;
            int index = MultiEffectivenessCollection.IndexOf(me);
            SelectedComboboxValue = MultiEffectivenessCollection.IndexOf(me) + 1;
            this.FilteringMultiItem(index);
            LogSendManager.TrackEvent("MultiImportanceFilter");
        }

        /// <summary>
        /// Shows only the target class and re-ranks every influence item by its score for that
        /// class. This relies on each item's ClassFeatureAndScore following the same class order as
        /// MultiEffectivenessCollection, because both are indexed by targetIndex. A negative index
        /// changes nothing.
        /// </summary>
        private void FilteringMultiItem(int targetIndex) {
            if (0 <= targetIndex) {
                foreach (var item in MultiEffectivenessCollection) {
                    item.IsVisible = false;
                }

                MultiEffectivenessCollection[targetIndex].IsVisible = true;

                foreach (var effectiveness in Effectivenesses) {
                    effectiveness.Effectiveness.MultiScoreEf = effectiveness.Effectiveness.ClassFeatureAndScore[targetIndex].TotalScore;
                    effectiveness.DispTooltipScore = effectiveness.Effectiveness.MultiScoreEf.PredaValueToString();

                    effectiveness.SetMultiEffective();
                }

                var oe = new ObservableCollection<EffectivenessItem>();
                oe = new ObservableCollection<EffectivenessItem>(Effectivenesses.OrderByDescending(d => d.Effectiveness.MultiScoreEf));
                Effectivenesses = oe;
                IsShowAllMultiEfectiveness = false;
            }
        }

        /// <summary>
        /// Undoes any class filter. Each item's ranking score becomes its total across all classes,
        /// and the list is re-sorted on that score.
        /// </summary>
        private void ShowAllMultiItem() {
            LogSendManager.TrackEvent("MultiImportanceShowAll");
            foreach (var item in MultiEffectivenessCollection) {
                item.IsVisible = true;
            }
            foreach (var effectiveness in Effectivenesses) {
                effectiveness.Effectiveness.MultiScoreEf = effectiveness.Effectiveness.TotalScoreOfAllClases;
                effectiveness.DispTooltipScore = effectiveness.Effectiveness.MultiScoreEf.PredaValueToString();

                effectiveness.SetMultiEffective();
            }

            var oe = new ObservableCollection<EffectivenessItem>();
            oe = new ObservableCollection<EffectivenessItem>(Effectivenesses.OrderByDescending(d => d.Effectiveness.MultiScoreEf));
            Effectivenesses = oe;
        }

        /// <summary>
        /// Runs only after SetTraining has finished, for a non-null selection and a non-empty
        /// series list. The list is rebuilt for the chosen series much as SetTraining does for
        /// non-multi models. It is sorted in the current order, and OrderType is set back to Total
        /// at the end. DefaultTiming is not changed here.
        /// </summary>
        private void OnSelectedPredSeries(object parameter) {
            if (parameter != null && PredSeriesItemCollection.Any() && !isSelectChangeProgress) {
                //選択している項目からseriesNameを取得
                string selectedText = PredSeriesItemCollection[SelectedPredSeriesItemIndex].Text;
                string seriesName = PredSeriesItemCollection[SelectedPredSeriesItemIndex].OriginalText;
                //cmboが書き換わるとOnselectedPredSeries内部が実行されてしまう為ここに
                this.SelectedPredSeriesCmbText = selectedText;

                //絶対値最大値の取得
                maxImpact = Model.GetMaxImpact(Training, DefaultTiming, seriesName);

                //1.寄与度リスト読み取りListに格納
                var effectivenesses = this.LoadEffectiveness(Training, seriesName, DefaultTiming);
                //2.表示の状態を設定
                this.SetEffectivenessType(effectivenesses, this.OrderType);
                //3.TotalScoreの順番に並び替えて表示
                var effectivenessesWork = this.SortEffectiveness(effectivenesses, this.OrderType);
                if (effectivenessesWork.Count > 0) {
                    effectivenessesWork[0].IsChecked = true;
                }
                this.Effectivenesses = effectivenessesWork;
                // 影響度リストデータ読み取り
                // リストの先頭データを読み取って、詳細に表示
                if (this.Effectivenesses.Count > 0) {

                    this.Positives = this.SortEffectivenessDetails(this.Effectivenesses[0], EffectivenessOrderType.Positive);
                    this.Negatives = this.SortEffectivenessDetails(this.Effectivenesses[0], EffectivenessOrderType.Negative);
                    this.SetEffectivenessDetailGraph();
                } else {
                    this.Positives = new ObservableCollection<EffectivenessDetailItem>();
                    this.Negatives = new ObservableCollection<EffectivenessDetailItem>();
                    this.SetEffectivenessDetailGraph();
                }

                SetInfluenceData(Training);
                OrderType = EffectivenessOrderType.Total;

                this.SelectedEffectiveName = this.Effectivenesses.FirstOrDefault() == null ? string.Empty : this.Effectivenesses.FirstOrDefault().Name;
                IsDispTimelineInfluenceDescription
                    = this.Effectivenesses.FirstOrDefault()?.Effectiveness.IsTimelinePastTargetValue ?? false;
            }
        }

        /// <summary>
        /// Export starts only after the user confirms in the OK/Cancel box; GetScreenImage is the
        /// callback.
        /// </summary>
        private void OnGetScreenImageClickCmd(object param) {
            LogSendManager.TrackEvent("InfluationDetailCapture");
            MsgBoxPresenter.ShowMessageBox("IDS_OutPut_Confirm_Msg",
                null, Properties.Resources.IDS_OutPut_Confirm_Msg, this.GetScreenImage, MsgButtonStyle.OKCancel);
        }

        /// <summary>
        /// IsForceDisplay stays true for the whole capture and is cleared in OutPutScreenImage's
        /// finally block.
        /// </summary>
        private void GetScreenImage(MsgResultState state, object param) {
            if (state == MsgResultState.OK) {
                IsForceDisplay = true;
                OutPutScreenImage();
            }
        }

        /// <summary>
        /// Queues an empty action at Background priority, which is below WPF's render priority, and
        /// waits on a pool thread. When it returns, layout and render work queued earlier on the UI
        /// dispatcher has been processed.
        /// </summary>
        private async Task WaitFinishRenderingAsync() {
            await Task.Run(() => {
                Application.Current.Dispatcher.Invoke(() => { },
                    DispatcherPriority.Background);
            });
        }

        /// <summary>
        /// async void, so every failure must be handled here. The catch block logs it and shows an
        /// error box. The finally block clears the capture viewport, closes the overlay and drops
        /// forced display even when the dialog was cancelled.
        /// </summary>
        private async void OutPutScreenImage() {
            OverlayViewModel inst = OverlayViewModel.Instance;
            Training self = this.Training;
            try {
                var outFilePath = Properties.Resources.IDS_OutPut_InfluenceDetail;
                // The default name comes from a resource format: the training name alone for
                // models without a parent project, and otherwise the project name plus the
                // training name.
                if (self.Project.IsNoParentModelProject) {
                    outFilePath = Properties.Resources.IDS_OutPut_InfluenceDetail＿NoProject;
                    outFilePath = string.Format(outFilePath, self.Name);
                } else {
                    outFilePath = string.Format(outFilePath, self.Project.Name, self.Name);
                }

                var sfd = new SaveFileDialog();
                sfd.FileName = outFilePath;

                if ((bool)sfd.ShowDialog()) {
                    var waitView = new WaitSpinnerView();
                    waitView.Name += "_CaptureProcessing";
                    var waitViewModel = new WaitSpinnerViewModel();
                    waitViewModel.Title = Properties.Resources.IDS_Processing_Msg;
                    inst.ShowOverlay(waitView, waitViewModel, VerticalAlignment.Center,
                        HorizontalAlignment.Center, isCloseWithTouch: true, visibility: Visibility.Visible);
                    await WaitFinishRenderingAsync();

                    // The chosen save path is created as a directory. One PNG per item is written
                    // inside it, named from the path's file name, the item's position and the
                    // extension; position 2 under the name Detail gives Detail_2.png.
                    Directory.CreateDirectory(sfd.FileName);
                    var retPath = sfd.FileName;
                    var itvm = this;
                    // Remembered so that the user's selection is restored after the loop has
                    // selected each item in turn.
                    int selected = itvm.SelectedEffectivenesses();
                    for (int colCnt = itvm.Effectivenesses.Count, i = 0; i < colCnt; i++) {
                        // Items hidden by the data-file filter are skipped, so their positions are
                        // missing from the output names.
                        if (IsCombineDataDisp && Effectivenesses[i].IsNotExistCombineFile) {
                            continue;
                        }
                        itvm.ChangeEffectivenesses(i);
                        await WaitFinishRenderingAsync();
                        // A null encoder, returned when the view is gone or the grid is not found,
                        // makes the save below throw, which ends up in the catch block.
                        var pbde = await GetScreenImageDivAsync("influenceScreenGrid");
                        var outfn = string.Format("{0}_{1}.{2}", sfd.FileName.GetFileName(), i, Extension);
                        outfn = Path.Combine(sfd.FileName, outfn);
                        using (Stream s = File.Create(outfn)) {
                            pbde.Save(s);
                        }
                        retPath = outfn;
                    }
                    itvm.ChangeEffectivenesses(selected);
                    // Opens the folder of the last file written, or the folder of the chosen path
                    // when nothing was written.
                    retPath.OpenFileDirectory();
                }
            } catch (Exception ex) {
                var exMsg = ex.Message ?? "";
                Logger.Error(string.Format("[Error]OutPutScreenImage  Error='{0}'", exMsg));
                MsgBoxPresenter.ShowMessageBox("IDS_Output_Error", null, Properties.Resources.IDS_Output_Error, null, isHideWindow: true);
            } finally {
                VirtualContentViewport = null;
                inst.CloseOverlay();
                IsForceDisplay = false;
            }
        }

        /// <summary>
        /// Finds the named element in the live view. It returns null when the view has been
        /// collected or the name does not resolve to a FrameworkElement.
        /// </summary>
        private async Task<PngBitmapEncoder> GetScreenImageDivAsync(string findName) {

            FrameworkElement view;
            if (!selfView.TryGetTarget(out view)) {
                return null;
            }

            var obj = view.FindName(findName);
            var element = obj as FrameworkElement;

            if (element == null)
                return null;

            return await CaptureElementDivAsync(element);
        }

        /// <summary>
        /// Renders the element into one 96-DPI bitmap, so one pixel equals one device-independent
        /// unit, in horizontal strips of up to 1024 units. For example, a height of 2500 gives
        /// strips at 0, 1024 and 2048, the last 452 tall. A left- and top-aligned, unstretched
        /// VisualBrush with an absolute viewbox copies each strip to the same place in the bitmap.
        /// The frozen bitmap is returned wrapped in a PNG encoder.
        /// </summary>
        private async Task<PngBitmapEncoder> CaptureElementDivAsync(FrameworkElement element) {
            int trimSize = 1024;
            int bitmapWidth = (int)element.ActualWidth;
            int bitmapHeight = (int)element.ActualHeight;

            RenderTargetBitmap bitmap = new RenderTargetBitmap(bitmapWidth, bitmapHeight, 96, 96, PixelFormats.Pbgra32);
            VisualBrush vb = new VisualBrush(element);
            vb.Stretch = Stretch.None;
            vb.AlignmentX = AlignmentX.Left;
            vb.AlignmentY = AlignmentY.Top;
            vb.ViewboxUnits = BrushMappingMode.Absolute;

            for (int y = 0; y < bitmapHeight; y += trimSize) {
                var bounds = new Rect(0, y, bitmapWidth, trimSize);
                if (bounds.Bottom > bitmapHeight) {
                    bounds.Height = bitmapHeight - y;
                }

                // Before each strip is drawn, its screen position, divided by the element's scale
                // point, is published through VirtualContentViewport. The wait lets the view
                // render that region first.
                var point = ValueUtility.GetScalePoint(element);
                var vcVp = default(Rect);
                var scrPt = element.PointToScreen(bounds.Location);
                vcVp.Location = new Point(scrPt.X / point.X, scrPt.Y / point.Y);
                vcVp.Size = bounds.Size;
                VirtualContentViewport = vcVp;

                await WaitFinishRenderingAsync();

                var drawingVisual = new DrawingVisual();
                using (var ctx = drawingVisual.RenderOpen()) {
                    vb.Viewbox = bounds;
                    ctx.DrawRectangle(vb, null, bounds);
                }
                bitmap.Render(drawingVisual);
            }
            bitmap.Freeze();

            return new PngBitmapEncoder() {
                Frames = { BitmapFrame.Create(bitmap) }
            };
        }

        /// <summary>
        /// データ項目名を切り替える
        /// </summary>
        private void OnSelectedDataCombineFile(object parameter) {
            var cbox = parameter as ComboBoxItemContext;
            if (cbox != null) {
                foreach (var effectiveness in Effectivenesses) {
                    effectiveness.IsNotExistCombineFile = false;
                }

                var selectedFileNames = cbox.Value as List<string>;
                if (selectedFileNames != null) {
                    foreach (var effectiveness in Effectivenesses) {
                        if (selectedFileNames.Contains(effectiveness.Name) == false) {
                            effectiveness.IsNotExistCombineFile = true;
                        }
                    }
                }

                var newFirstItem = Effectivenesses
                    .FirstOrDefault(effectiveness => effectiveness.IsNotExistCombineFile == false);
                if (newFirstItem == null) {
                    IsDispRightInfo = false;
                    return;
                }

                // When that item is already checked, OnSelectEffectiveness returns at once, so the
                // pane is simply shown again.
                this.OnSelectEffectiveness(newFirstItem);
                IsDispRightInfo = true;
            }
        }

        /// <summary>
        /// 時系列学習での予測値対象の過去の値の影響度評価算出方法のリンク ボタン押下時処理
        /// </summary>
        private void OnTimelineInfluenceDescriptionLink(object parameter) {
            // While select-and-delete mode is on, a click on the link only leaves that mode and
            // logs the cancel; the document is not opened.
            if (observableSettingManager.IsSelectAndDelete) {
                LogSendManager.TrackEvent("CancelSelectAndDelete_ReferTimelineModelManual");
                observableSettingManager.IsSelectAndDelete = false;
                return;
            }

            LogSendManager.TrackEvent("ReferTimelineModelManual");
            string tutorialpath = Path.Combine(
                FileUtility.GetTutorialDocPath(false)
                , Properties.Resources.IDS_FileName_TimelineInfluencePath);
            // The tutorial document is handed to Process.Start only if the file exists; otherwise
            // the click does nothing further.
            if (tutorialpath.ExistsFile()) {
                System.Diagnostics.Process.Start(tutorialpath);
            }
        }

        private void OnReturnComapreTab(object parameter) {
            LogSendManager.TrackEvent("ReturnCompareTabFromInfluenceTab");
            // CompareOrgTraining is null here unless PrepareChangeCompareTab ran first.
            SelectModelChangeEvent?.Invoke(CompareOrgTraining, 5, 1);
        }

        /// <summary>
        /// Collects the current view context and passes it to the model's CSV writer. For
        /// multi-class models it is the selected class name, which is empty on the show-all entry
        /// because that entry's value is null. For timeline models it is the displayed series text,
        /// and under a data-file filter the names of the items not excluded. Failures are only
        /// logged here, with no message box.
        /// </summary>
        private void OnScreenCSV(object parameter) {
            try {
                LogSendManager.TrackEvent("SaveInfluenceCSV");
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = Properties.Resources.IDS_OFD_CSVFilter;
                if ((bool)dlg.ShowDialog()) {
                    //filepath取得
                    var fileName = dlg.FileName;
                    //種類別名取得
                    string selectedClassificationName = string.Empty;
                    //時系列対象項目取得
                    string selectedTimelineItem = string.Empty;
                    //複合項目指定学習データ名取得
                    var selectedFileNames = new List<string>();

                    if (Training.PredictionType == PredictionType.MultiClassification) {
                        var selectedComboitemText = MultiOrderTypes[SelectedComboboxValue];
                        selectedClassificationName = selectedComboitemText.Value == null ? string.Empty : selectedComboitemText.Text;
                    } else if (Training.PredictionType == PredictionType.TimelinePrediction) {
                         if (PredSeriesItemCollection.Any()) {
                            selectedTimelineItem = PredSeriesItemCollection[SelectedPredSeriesItemIndex].Text;
                        }
                    }

                    if (IsCombineDataDisp) {
                        foreach (var effectiveness in Effectivenesses) {
                            if (effectiveness.IsNotExistCombineFile == false) {
                                selectedFileNames.Add(effectiveness.Name);
                            }
                        }
                    }

                    this.Model.OutputInfluenceCSV(this.Training,
                        fileName, this.OrderType, selectedClassificationName, selectedTimelineItem, selectedFileNames);

                    fileName.OpenFileDirectory();
                    LogSendManager.TrackEvent("SaveComplete");
                } else {
                    LogSendManager.TrackEvent("SaveCancel");
                }
            } catch (Exception e) {
                Logger.Error(string.Format("[Error] OnScreenCSV ErrorCode = {0}", e.Message));
            }
        }
    }
}
