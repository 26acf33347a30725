/*
 * Fills the bindable state of an influence-model tab from a Training. SetInfluenceData is the
 * entry point: it reads the timeline series and timing when needed, then asks TabModel for
 * effectiveness rows, the maximum impact and the positive/negative names. It turns these into
 * summary rows, top-three detail lists, sort choices, popup texts and icons. In summary mode it
 * keeps at most five rows, builds Positives and Negatives from the top row and passes them to
 * SetEffectivenessDetailGraph for scatter points and an axis scale. Multi-class calls outside
 * summary mode reuse the Effectivenesses and maxImpact left by an earlier summary call.
 */
using LiveCharts.Wpf;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using SodaGui.Views.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SodaGui.ViewModels.Bases {
    /// <summary>
    /// 分析_影響モデルのパートの基底ViewModelクラス
    /// </summary>
    public class ModelInfluenceViewModelBase : ViewModelBase {
        #region Field
        /// <summary>
        /// Backing field for Training. GetExplanationMaualPath also reads it directly with a
        /// null-conditional access, so a null training yields no manual file name.
        /// </summary>
        private Models.Training training;
        /// <summary>
        /// Largest impact returned by TabModel.GetMaxImpact. Only summary calls of SetInfluenceData
        /// write it, and every EffectivenessDetailItem built afterwards receives it. A non-summary
        /// call therefore keeps the value from the last summary call (0 unless set). It is
        /// protected so derived view models can read or set it.
        /// </summary>
        protected double maxImpact;

        private ObservableCollection<ComboBoxItemContext> orderTypes;

        private ObservableCollection<EffectivenessItem> effectivenesses;
        private bool hasDisplayEffectivenessItem;
        private ObservableCollection<EffectivenessDetailItem> positives;
        private ObservableCollection<EffectivenessDetailItem> negatives;

        private string effectivenessesPositive;
        private string effectivenessesNegative;
        private BitmapImage positivesDescriptionIcon;
        private string positivesDescription;
        private BitmapImage negativesDescriptionIcon;
        private string negativesDescription;
        private bool isValueRange;

        private ScatterPlot2DPointCollection itemDistributions;
        private double scalePointCount;
        private bool isMltRegression;

        private string description;
        private bool isUseTimelineModel;

        /// <summary>
        /// Number-badge icons for multi-class detail rows. The field is static, so all instances
        /// share it. CreateMultiDetailItems loads the three images on first use and reuses them
        /// afterwards.
        /// </summary>
        private static List<BitmapImage> multiDetailItemsImageList;
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the tab model that supplies effectiveness data. No training is loaded until
        /// SetInfluenceData is called, so the collections stay null until then.
        /// </summary>
        public ModelInfluenceViewModelBase(Frame frame, ModelInfluenceModelBase model)
            : base(frame) {
            this.TabModel = model;
        }
        #endregion

        #region Public properties

        /// <summary>影響モデルのタブのタイトル</summary>
        public string Title {
            get {
                // The target name is the only variable part. With no training the format receives
                // an empty string rather than null.
                return string.Format(Properties.Resources.IDS_Influence_TabTitle, Training?.PredictionTargetName ?? string.Empty);
            }
        }

        /// <summary>トレーニング</summary>
        public Training Training {
            get => this.training;
            set {
                this.SetProperty(ref this.training, value);

                // Title and ExplanationManualPath are computed from the training and have no
                // setters, so their bindings only refresh because of these explicit notifications.
                this.NotifyPropertyChanged(nameof(Title));
                this.NotifyPropertyChanged(nameof(ExplanationManualPath));
            }
        }

        /// <summary>
        /// サマリーに表示される項目
        /// </summary>
        public ObservableCollection<EffectivenessItem> Effectivenesses {
            get { return effectivenesses; }
            protected set { this.SetProperty(ref effectivenesses, value); }
        }

        /// <summary>
        /// 矢印つきで各項目を表示しているか
        /// </summary>
        public bool HasDisplayEffectivenessItem {
            get { return hasDisplayEffectivenessItem; }
            set { this.SetProperty(ref hasDisplayEffectivenessItem, value); }
        }

        /// <summary>
        /// Up to three ranked detail rows for the positive side, taken from the first summary row.
        /// Together with Negatives it is the input of SetEffectivenessDetailGraph.
        /// </summary>
        public ObservableCollection<EffectivenessDetailItem> Positives {
            get { return positives; }
            protected set { this.SetProperty(ref positives, value); }
        }

        public ObservableCollection<EffectivenessDetailItem> Negatives {
            get { return negatives; }
            protected set { this.SetProperty(ref negatives, value); }
        }

        public string EffectivenessesPositive {
            get { return effectivenessesPositive; }
            protected set { this.SetProperty(ref effectivenessesPositive, value); }
        }

        public string EffectivenessesNegative {
            get { return effectivenessesNegative; }
            protected set { this.SetProperty(ref effectivenessesNegative, value); }
        }

        /// <summary>
        /// 影響モデル表示の並び順の種類一覧
        /// </summary>
        public ObservableCollection<ComboBoxItemContext> OrderTypes {
            get { return orderTypes; }
            protected set { this.SetProperty(ref orderTypes, value); }
        }

        public BitmapImage PositivesDescriptionIcon {
            get { return positivesDescriptionIcon; }
            protected set { this.SetProperty(ref positivesDescriptionIcon, value); }
        }

        public string PositivesDescription {
            get { return positivesDescription; }
            protected set { this.SetProperty(ref positivesDescription, value); }
        }

        public BitmapImage NegativesDescriptionIcon {
            get { return negativesDescriptionIcon; }
            protected set { this.SetProperty(ref negativesDescriptionIcon, value); }
        }

        public string NegativesDescription {
            get { return negativesDescription; }
            protected set { this.SetProperty(ref negativesDescription, value); }
        }

        /// <summary>
        /// True when at least one row in Positives or Negatives is a value range, which is also
        /// exactly when the scatter plot has points.
        /// </summary>
        public bool IsValueRange {
            get { return isValueRange; }
            protected set { this.SetProperty(ref isValueRange, value); }
        }

        public bool IsMltRegression {
            get { return isMltRegression; }
            protected set { this.SetProperty(ref isMltRegression, value); }
        }

        /// <summary>
        /// 散布図用のプロパティ
        /// </summary>
        public ScatterPlot2DPointCollection ItemDistributions {
            get { return itemDistributions; }
            protected set { this.SetProperty(ref itemDistributions, value); }
        }

        /// <summary>
        /// Either 5 or 10, chosen by SetEffectivenessDetailGraph from the decimal magnitude of the
        /// plotted bounds.
        /// </summary>
        public double ScalePointCount {
            get { return scalePointCount; }
            protected set { this.SetProperty(ref scalePointCount, value); }
        }

        public ModelInfluenceModelBase TabModel { get; private set; }

        /// <summary>
        /// この影響モデルの説明
        /// </summary>
        public string Description {
            get { return this.description; }
            protected set { this.SetProperty(ref this.description, value); }
        }

        public bool IsUseTimelineModel {
            get { return this.isUseTimelineModel; }
            protected set { this.SetProperty(ref this.isUseTimelineModel, value); }
        }

        /// <summary>
        /// 解釈ガイド資料パス
        /// </summary>
        public string ExplanationManualPath {
            get {
                // Evaluated on every read, so it follows the current training's prediction type
                // without caching.
                return this.GetExplanationMaualPath();
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Appends every series name and every timing of the training's analysis result to the
        /// caller's lists. The lists are not cleared first, so callers pass fresh ones.
        /// </summary>
        private void GetTimelineInfo(Training tm, List<string> seriesList, List<long> timingList) {
            AnalysisResultWrapper res = tm.Core.AnalysisResult;
            CoreStringImmutableListWrapper sns = res.GetSeriesNameList();
            for (int i = 0; i < sns.GetSize(); i++) {
                seriesList.Add(sns.GetAt(i).ToString());
            }
            foreach (var ti in res.GetTimingList().ToList()) {
                timingList.Add(ti);
            }
        }

        /// <summary>
        /// トレーニング情報と、影響モデル一覧からViewModelに情報を代入する
        /// </summary>
        /// <param name="tm">モデル</param>
        /// <param name="isCallSummary">サマリー 詳細 かども受け取る</param>
        public void SetInfluenceData(Training tm, bool isCallSummary = false) {
            // Assigned before the null checks, so Title and the manual path refresh even when the
            // training is cleared to null.
            this.Training = tm;

            if (this.Training == null) {
                return;
            }

            // Without an analysis result nothing can be queried, so every other display property
            // keeps its previous value.
            if (tm.Core.AnalysisResult == null) {
                return;
            }

            // These defaults, 0 and an empty string, are what non-timeline models pass to the tab
            // model queries.
            int timing = 0;
            string seriesName = "";
            string binPositiveName, binNegativeName;
            if (tm.PredictionType == PredictionType.TimelinePrediction) {
                List<string> seriesList = new List<string>();
                List<long> timingList = new List<long>();

                GetTimelineInfo(this.Training, seriesList, timingList);

                // Only the first timing and the first series are used. The long timing is narrowed
                // to int. An empty timing list gives 0 through FirstOrDefault, and an empty series
                // list makes the name null.
                timing = (int)timingList.FirstOrDefault();
                seriesName = seriesList.FirstOrDefault();
            }
            // Despite its name, this flag is true only for multi-class classification. It selects
            // the multi-class branch below.
            IsMltRegression = tm.PredictionType == PredictionType.MultiClassification;

            //サマリー画面の場合のみ実行するコード
            if (isCallSummary) {
                maxImpact = this.TabModel.GetMaxImpact(this.Training, timing, seriesName);

                // LoadSummaryEffectiveness returns at most five rows ranked by Score. They are
                // re-ranked here by Total, so the first row, which also feeds the details, is the
                // one with the highest Total among those five.
                var tempList = this.LoadSummaryEffectiveness(this.Training, timing, seriesName);

                this.Effectivenesses = new ObservableCollection<EffectivenessItem>(
                    tempList.OrderByDescending(d => d.Total));

                // Details come only from the top row. With no rows, empty collections are still
                // assigned so the graph step runs, clearing the plot and IsValueRange.
                if (this.Effectivenesses.Count > 0) {
                    this.Positives = SortEffectivenessDetails(Effectivenesses[0], EffectivenessOrderType.Positive);
                    this.Negatives = SortEffectivenessDetails(Effectivenesses[0], EffectivenessOrderType.Negative);
                    this.SetEffectivenessDetailGraph();
                } else {
                    this.Positives = new ObservableCollection<EffectivenessDetailItem>();
                    this.Negatives = new ObservableCollection<EffectivenessDetailItem>();
                    this.SetEffectivenessDetailGraph();
                }
            }

            //ここでViewModelの表示項目データを作る
            binPositiveName = string.Empty;
            binNegativeName = string.Empty;

            // Multi-class non-summary calls read the Effectivenesses and maxImpact left by an
            // earlier summary call, so Effectivenesses must already be non-null here. Multi-class
            // summary calls fall into the else branch instead.
            if (this.IsMltRegression && !isCallSummary) {
                //多項分類の場合、多項分類用の情報を代入する
                if (this.Effectivenesses.Any()) {
                    // Each class entry of the first summary row gets its own top-three list,
                    // written onto the entry itself.
                    foreach (var eff in this.Effectivenesses.FirstOrDefault().Effectiveness.ClassFeatureAndScore) {
                        eff.FeatureAndScoresItems = this.CreateMultiDetailItems(eff);
                    }
                }
            } else {
                //多項分類以外の場合、2値分類回帰分類のポジティブネガティブ情報を代入する
                this.TabModel.GetPositiveNagativeName(this.Training, out binPositiveName, out binNegativeName);

                this.EffectivenessesPositive = string.Format(
                    Properties.Resources.IDS_Influence_Bin_Effectiveness_Format,
                    binPositiveName);
                this.EffectivenessesNegative = string.Format(
                    Properties.Resources.IDS_Influence_Bin_Effectiveness_Format,
                    binNegativeName);
                //詳細オーダー切り替えコンボの選択肢作成
                string name;
                // The combo always offers three choices in this order: Total, positive, negative.
                // Only the last two carry the class names.
                var contexts = new ObservableCollection<ComboBoxItemContext>();
                contexts.Add(
                    new ComboBoxItemContext(
                        Properties.Resources.IDS_Enum_EffectivenessOrderType_Total,
                        EffectivenessOrderType.Total));
                name = string.Format(
                    Properties.Resources.IDS_Enum_EffectivenessOrderType_Positive,
                    binPositiveName);
                contexts.Add(new ComboBoxItemContext(name, EffectivenessOrderType.Positive));

                name = string.Format(
                    Properties.Resources.IDS_Enum_EffectivenessOrderType_Negative,
                    binNegativeName);
                contexts.Add(new ComboBoxItemContext(name, EffectivenessOrderType.Negative));

                this.OrderTypes = contexts;
            }

            // 詳細ポップアップ用データ格納
            switch (tm.PredictionType) {
                case PredictionType.BinaryClassification:

                    //それぞれ、詳細の結果の分類の文字列を挿入
                    this.PositivesDescription = string.Format(
                        Properties.Resources.IDS_Influence_Effect_Format, binPositiveName);
                    this.NegativesDescription = string.Format(
                        Properties.Resources.IDS_Influence_Effect_Format, binNegativeName);

                    //アイコンを入れる
                    this.PositivesDescriptionIcon = GetStaticImageResource("Asset_Icon_Bin_Right") as BitmapImage;
                    this.NegativesDescriptionIcon = GetStaticImageResource("Asset_Icon_Bin_Left") as BitmapImage;

                    break;
                case PredictionType.NumericalPrediction:
                case PredictionType.TimelinePrediction:
                    //詳細のポップアップ格納
                    this.PositivesDescription =
                        Properties.Resources.IDS_Influence_Num_PositiveEffect;
                    this.NegativesDescription =
                        Properties.Resources.IDS_Influence_Num_NegativeEffect;

                    //アイコンを入れる
                    this.PositivesDescriptionIcon = GetStaticImageResource("Asset_Icon_Numeric_Up") as BitmapImage;
                    this.NegativesDescriptionIcon = GetStaticImageResource("Asset_Icon_Numeric_Down") as BitmapImage;

                    break;
            }

            //タイムラインモデルの場合は、Falseを入れる
            this.IsUseTimelineModel = false;
            // The target name is passed through ShortenMid(9) before formatting.
            this.Description = string.Format(Properties.Resources.IDS_Influence_Description_Format,
                tm.PredictionTargetName.ShortenMid(9));
        }

        /// <summary>
        /// Builds the rank-ordered top three detail rows for one class of a multi-class model. Rows
        /// get 1-based Index values. Only value-range rows receive a number badge, handed out in
        /// order among those rows. For example, rows [category, range, range] give the two range
        /// rows badges 1 and 2.
        /// </summary>
        public ObservableCollection<EffectivenessDetailItem> CreateMultiDetailItems(MultiEffectiveness ml) {
            var col = new ObservableCollection<EffectivenessDetailItem>();
            List<EffectivenessDetail> orderedList = null;

            orderedList = ml.FeatureAndScores.OrderBy(d => d.Rank).ToList();

            //アイコン格納
            if (multiDetailItemsImageList == null) {
                multiDetailItemsImageList = new List<BitmapImage>(3);

                multiDetailItemsImageList.Add(GetStaticImageResource("Asset_number_nat_circle_1") as BitmapImage);
                multiDetailItemsImageList.Add(GetStaticImageResource("Asset_number_nat_circle_2") as BitmapImage);
                multiDetailItemsImageList.Add(GetStaticImageResource("Asset_number_nat_circle_3") as BitmapImage);
            }

            // Keeps the three lowest Rank values. Since at most three rows remain, the badge index
            // never exceeds 2.
            if (orderedList.Count() > 3) {
                orderedList.RemoveRange(3, orderedList.Count() - 3);
            }
            
            int iconCount = 0;
            for (int i = 0; i < orderedList.Count; i++) {
                var tempItem = new EffectivenessDetailItem(orderedList[i], this.maxImpact, true, true);
                tempItem.Index = i + 1;

                if (tempItem.IsValueRange) {
                    tempItem.Mark = multiDetailItemsImageList[iconCount];
                    iconCount++;
                }
                col.Add(tempItem);
            }

            return col;
        }

        /// <summary>
        /// Returns the top three ranked detail rows of one side of a summary row. Positive and
        /// Negative each pick their list, badge icons and isPositive flag, then jump into the
        /// shared Multi case to truncate and build the rows. Any other order type, such as Total,
        /// yields an empty collection.
        /// </summary>
        private ObservableCollection<EffectivenessDetailItem> SortEffectivenessDetails(
            EffectivenessItem e, EffectivenessOrderType type) {
            var col = new ObservableCollection<EffectivenessDetailItem>();
            var imageList = new List<BitmapImage>();

            List<EffectivenessDetail> orderedList = null;
            bool isPositive = true;

            //typeに対するEffectivenessDetail,アイコンを格納する
            //型が違うので、ToListで格納する
            switch (type) {
                case EffectivenessOrderType.Positive:
                    orderedList = e.Effectiveness.PositiveFeatureAndScores.OrderBy(d => d.Rank).ToList();
                    imageList.Add(GetStaticImageResource("Asset_number_pos_circle_1") as BitmapImage);
                    imageList.Add(GetStaticImageResource("Asset_number_pos_circle_2") as BitmapImage);
                    imageList.Add(GetStaticImageResource("Asset_number_pos_circle_3") as BitmapImage);
                    isPositive = true;
                    goto case EffectivenessOrderType.Multi;
                case EffectivenessOrderType.Negative:
                    orderedList = e.Effectiveness.NegativeFeatureAndScores.OrderBy(d => d.Rank).ToList();
                    imageList.Add(GetStaticImageResource("Asset_number_neg_circle_1") as BitmapImage);
                    imageList.Add(GetStaticImageResource("Asset_number_neg_circle_2") as BitmapImage);
                    imageList.Add(GetStaticImageResource("Asset_number_neg_circle_3") as BitmapImage);
                    isPositive = false;
                    goto case EffectivenessOrderType.Multi;
                case EffectivenessOrderType.Multi:
                    if (orderedList.Count() > 3) {
                        orderedList.RemoveRange(3, orderedList.Count() - 3);
                    }

                    // The badge counter moves only on value-range rows, so badges are numbered by
                    // position among range rows, not by Index.
                    int iconCount = 0;
                    for (int i = 0; i < orderedList.Count; i++) {
                        var tempItem = new EffectivenessDetailItem(orderedList[i], this.maxImpact, isPositive, false);
                        tempItem.Index = i + 1;

                        if (tempItem.IsValueRange) {
                            tempItem.Mark = imageList[iconCount];
                            iconCount++;
                        }
                        col.Add(tempItem);
                    }

                    return col;
                default:
                    return col;
            }
        }

        /// <summary>
        /// Turns the current Positives and Negatives into scatter points and axis settings. Only
        /// value-range rows are plotted, each as a point from LowerBound to UppeBound in its side's
        /// color with its badge. Negatives are added before positives. ItemDistributions,
        /// IsValueRange and ScalePointCount are all assigned at the end.
        /// </summary>
        private void SetEffectivenessDetailGraph() {
            var maxValueFlag = false;
            var nc = new ScatterPlot2DPointCollection();

            //フラグたて
            bool isPositivesNull = this.Positives != null;
            bool isNegativesNull = this.Negatives != null;

            // Starting at the opposite extremes lets the first plotted row set both bounds.
            double minPoint = double.MaxValue;
            double maxPoint = double.MinValue;
            int tempScalePoint;

            //数値のレンジで格納かどうかのフラグを先にセットしておく
            if (isPositivesNull && !maxValueFlag) {
                foreach (var item in this.Positives) {
                    if (item.IsValueRange) {
                        maxValueFlag = true;
                        break;
                    }
                }
            }
            //フラグがたってなかったら、各項目から探す
            if (isNegativesNull && !maxValueFlag) {
                foreach (var item in this.Negatives) {
                    if (item.IsValueRange) {
                        maxValueFlag = true;
                        break;
                    }
                }
            }

            if (isNegativesNull) {
                var brush = GetStaticColorResource("InfluenceNegativeColor") as Brush;
                foreach (var item in this.Negatives) {
                    if (item.IsValueRange) {
                        nc.Add(new ScatterPlot2DPoint(item.LowerBound, item.UppeBound, brush, item.Mark));

                        if (minPoint > item.LowerBound) {
                            minPoint = item.LowerBound;
                        }

                        if (maxPoint < item.UppeBound) {
                            maxPoint = item.UppeBound;
                        }
                    }
                }
            }

            if (isPositivesNull) {
                var brush = GetStaticColorResource("InfluencePositiveColor") as Brush;
                foreach (var item in this.Positives) {
                    if (item.IsValueRange) {
                        nc.Add(new ScatterPlot2DPoint(item.LowerBound, item.UppeBound, brush, item.Mark));

                        if (minPoint > item.LowerBound) {
                            minPoint = item.LowerBound;
                        }

                        if (maxPoint < item.UppeBound) {
                            maxPoint = item.UppeBound;
                        }
                    }
                }
            }

            // The scale stays 0 when nothing is plotted, which gives 10.
            tempScalePoint = 0;
            if (nc.Count > 0) {
                int scalePoint;
                // Zero bounds are skipped, since Log10(0) is negative infinity. The integer part
                // of Log10 is made non-negative, and the larger magnitude of the two bounds wins.
                if (minPoint != 0) {
                    scalePoint = (int)Math.Log10(minPoint);
                    scalePoint = (scalePoint < 0) ? -scalePoint : scalePoint;
                    if (tempScalePoint < scalePoint)
                        tempScalePoint = scalePoint;
                }
                if (maxPoint != 0) {
                    scalePoint = (int)Math.Log10(maxPoint);
                    scalePoint = (scalePoint < 0) ? -scalePoint : scalePoint;
                    if (tempScalePoint < scalePoint)
                        tempScalePoint = scalePoint;
                }
            }

            // Example: a minimum of 0.004 gives Log10 ≈ -2.4, truncated to -2, magnitude 2. A
            // maximum of 50 gives magnitude 1. The larger is 2, so the scale is 5. Bounds 0.5 and
            // 8 both give 0, so the scale is 10.
            this.ScalePointCount = (tempScalePoint >= 2) ? 5 : 10;

            this.ItemDistributions = nc;
            this.IsValueRange = maxValueFlag;
        }

        /// <summary>
        /// サマリーで使用する影響モデルの項目を5つまで返す
        /// </summary>
        /// <param name="tm">Model</param>
        /// <param name="timing">軸とする値</param>
        /// <returns></returns>
        private ObservableCollection<EffectivenessItem> LoadSummaryEffectiveness(Training tm, int timing, string seriesName = "") {
            const int MAX_ROW_COUNT = 5;
            var col = new ObservableCollection<EffectivenessItem>();
            var effList = this.TabModel.GetEffectiveness(tm, timing, seriesName);

            // Max is the highest Score across the whole list, not just the kept rows, and every
            // kept row receives the same value. An empty list creates no rows, so double.MinValue
            // is never assigned.
            double maxValue = double.MinValue;
            foreach (var eff in effList) {
                if (maxValue < eff.Score) {
                    maxValue = eff.Score;
                }
            }
            // Sorting by Score descending makes the loop keep the five highest scores. Ties keep
            // their original order, since OrderByDescending is stable.
            effList = new ObservableCollection<Effectiveness>(effList.OrderByDescending(ef => ef.Score));

            foreach (var effe in effList) {
                if (col.Count() >= MAX_ROW_COUNT) { break; }

                var tempItem = new EffectivenessItem(effe);
                tempItem.Max = maxValue;
                col.Add(tempItem);
            }
            return col;
        }

        /// <summary>
        /// Combines the tutorial document folder with a file name chosen by prediction type. With
        /// no training or an unlisted type the name stays empty, and Path.Combine returns the
        /// folder path alone.
        /// </summary>
        private string GetExplanationMaualPath() {
            string filename = "";
            string path = Utility.FileUtility.GetTutorialDocPath(false);

            switch (this.training?.PredictionType) {
                case PredictionType.BinaryClassification:
                    filename = Properties.Resources.IDS_Influence_DecipherInfluence_Bin_ManualLink;
                    break;
                case PredictionType.MultiClassification:
                    filename = Properties.Resources.IDS_Influence_DecipherInfluence_Mlt_ManualLink;
                    break;
                case PredictionType.NumericalPrediction:
                case PredictionType.TimelinePrediction:
                    filename = Properties.Resources.IDS_Influence_DecipherInfluence_Reg_ManualLink;
                    break;
            }

            return System.IO.Path.Combine(path, filename);
        }

        #endregion
    }
}
