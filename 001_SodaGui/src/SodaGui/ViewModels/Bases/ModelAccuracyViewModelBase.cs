/*
 * Holds the bindable state that a model-accuracy screen shows, and turns a numeric model level
 * into star visuals. Derived view models fill the protected setters, and each setter goes through
 * SetProperty. The Training setter also raises notifications for five metric names. SetModelLevel
 * splits a level into a collection of full and half StarState entries plus a trimmed memo.
 * SetModelLevelComment maps the same kind of level to a rating comment and a single star image.
 */
using SodaGui.Models;
using SodaGui.Properties;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SodaGui.ViewModels.Bases
{
    public class ModelAccuracyViewModelBase : ViewModelBase
    {
        public ModelAccuracyViewModelBase(Frame frame) : base(frame) { }

        /// <summary>
        /// Backing field for Training; it is private, so it changes only through the protected
        /// setter and the metric notifications always follow.
        /// </summary>
        private Training training;
        public Training Training
        {
            get
            {
                return training;
            }
            protected set
            {
                // After storing the value, the setter raises change notifications for Precision,
                // Recall, F_measure, Accuracy and AUC, so bindings to those names re-read them
                // whenever a Training is assigned.
                SetProperty(ref training, value);

                // プロジェクトの0xx_モデル情報.json　の中で、前処理を行っているのに、
                // thresholdValueが0.0が保存されているプロジェクトを処理するための対策
                NotifyPropertyChanged("Precision");
                NotifyPropertyChanged("Recall");
                NotifyPropertyChanged("F_measure");
                NotifyPropertyChanged("Accuracy");
                NotifyPropertyChanged("AUC");
            }
        }

        private PredictionType trainingType;
        public PredictionType TrainingType
        {
            get
            {
                return trainingType;
            }
            protected set
            {
                SetProperty(ref trainingType, value);
            }
        }

        private string classificationAccuracy;
        public string ClassificationAccuracy
        {
            get
            {
                return classificationAccuracy;
            }
            protected set
            {
                SetProperty(ref classificationAccuracy, value);
            }
        }

        private string accuracyItemName;
        public string AccuracyItemName
        {
            get
            {
                return accuracyItemName;
            }
            protected set
            {
                SetProperty(ref accuracyItemName, value);
            }
        }

        /// <summary>
        /// Numeric counterpart kept beside the string ClassificationAccuracyValue; the two are set
        /// separately and nothing here keeps them in step.
        /// </summary>
        private double classificationAccuracyValueDoulbe;
        public double ClassificationAccuracyValueDoulbe
        {
            get
            {
                return classificationAccuracyValueDoulbe;
            }
            protected set
            {
                SetProperty(ref classificationAccuracyValueDoulbe, value);
            }
        }

        private string classificationAccuracyValue;
        public string ClassificationAccuracyValue
        {
            get
            {
                return classificationAccuracyValue;
            }
            protected set
            {
                SetProperty(ref classificationAccuracyValue, value);
            }
        }

        private ObservableCollection<StarState> modelLevels;
        public ObservableCollection<StarState> ModelLevels
        {
            get
            {
                return modelLevels;
            }
            protected set
            {
                SetProperty(ref modelLevels, value);
            }
        }

        private string modelLevelMemo;
        public string ModelLevelMemo
        {
            get
            {
                return modelLevelMemo;
            }
            protected set
            {
                SetProperty(ref modelLevelMemo, value);
            }
        }

        /// <summary>
        /// Unrounded level as passed to SetModelLevel; RoundedModelLevel holds only its integer
        /// part.
        /// </summary>
        private double modelLevelValue = 0;
        public double ModelLevelValue
        {
            get
            {
                return modelLevelValue;
            }
            protected set
            {
                SetProperty(ref modelLevelValue, value);
            }
        }

        /// <summary>
        /// Integer part of the level, truncated by the cast in SetModelLevel, e.g. 3.9 gives 3.
        /// </summary>
        int roundedModelLevel = 0;
        public int RoundedModelLevel
        {
            get
            {
                return roundedModelLevel;
            }
            protected set
            {
                SetProperty(ref roundedModelLevel, value);
            }
        }

        string toolTipMemo = string.Empty;

        public string ToolTipMemo
        { 
            get
            {
                return toolTipMemo;
            }
            protected set
            {
                SetProperty(ref toolTipMemo, value);
            }
        }

        string appVersion = string.Empty;
        public string AppVersion
        {
            get
            {
                return appVersion;
            }
            protected set
            {
                SetProperty(ref appVersion, value);
            }
        }

        string modelLevelComment = string.Empty;

        public string ModelLevelComment
        {
            get { return modelLevelComment; }
            protected set
            {
                SetProperty(ref modelLevelComment, value);
            }
        }

        // モデルレベルのStyarsをセットする
        protected void SetModelLevel(double value, string memo)
        {
            int roundNum = 0;
            // The cast truncates, so 4.9 shows as 4 here while ModelLevelValue keeps 4.9.
            RoundedModelLevel = (int)value;
            ModelLevelValue = value;
            ObservableCollection<StarState> starState = new ObservableCollection<StarState>();

            // Works in tenths: each full star uses up 10, and any remainder below 10 becomes one
            // half star; the multiply-and-cast drops digits past the first decimal, so 3.75
            // becomes 37.
            int roundedModelLevel = (int)(value * 10);

            // 5つ星のGUIを描画する
            for (int i = 0; i < 5; i++)
            {
                // 0だった時と(余りが)0だったときはループを抜ける
                if (roundedModelLevel == 0)
                {
                    // Exact multiples end here, e.g. 2.0 gives 20, then Full, Full, then 0 breaks,
                    // leaving two entries and no half star; a level of 0 yields an empty
                    // collection.
                    break;
                }

                // 演算後の値が１桁になった時
                if (roundedModelLevel < 10)
                {
                    // A remainder of 1 to 9 tenths adds one half star and zeroes the counter, so
                    // the next pass breaks; e.g. 3.7 gives 37, then Full, Full, Full with 7 left,
                    // then Half, four icons in all.
                    starState.Add(StarState.Half);
                    roundedModelLevel = roundedModelLevel - roundedModelLevel;
                    roundNum += 5;
                }
                // 演算後の値が２桁になった時
                else if (roundedModelLevel >= 10)
                {
                    // The loop runs at most five times, so levels of 5.0 or more draw five full
                    // stars, e.g. 6.2 gives 62 but stops after five Full entries.
                    starState.Add(StarState.Full);
                    roundedModelLevel = roundedModelLevel - 10;
                    roundNum += 10;
                }
            }

            // A new collection is assigned rather than the old one mutated, so the bound star list
            // is replaced in a single property change.
            ModelLevels = starState;
            ModelLevelMemo = memo;
            if (ModelLevelMemo.EndsWith("\r\n"))
            {
                // Once the memo is found to end with CRLF, TrimEnd without arguments strips all
                // trailing whitespace, not only that final line break.
                ModelLevelMemo = ModelLevelMemo.TrimEnd();
            }
        }

        /// <summary>
        /// Picks a rating comment and star image by band: below 2, from 2 up to 3, from 3 up to 4,
        /// from 4 up to 5, and exactly 5. The image comes back through starImage and the comment
        /// goes to ModelLevelComment.
        /// </summary>
        protected void SetModelLevelComment(double modelLevelValue, out ImageSource starImage)
        {
            ImageSource starIcon = null;

            // 2未満なら星1のイメージを表示
            if (modelLevelValue < 2)
            {
                ModelLevelComment = Resources.IDS_ModelSummaryAccuracy_VeryLow;
                // The as cast gives null instead of throwing when the resource is not a
                // BitmapImage, and that null then flows out through starImage.
                starIcon = GetStaticImageResource("star_level1") as System.Windows.Media.Imaging.BitmapImage;
            }
            // 2以上3未満なら星2のイメージを表示
            else if (2 <= modelLevelValue && modelLevelValue < 3)
            {
                ModelLevelComment = Resources.IDS_ModelSummaryAccuracy_Low;
                starIcon = GetStaticImageResource("star_level2") as System.Windows.Media.Imaging.BitmapImage;
            }
            // 3以上4未満なら星3のイメージを表示
            else if (3 <= modelLevelValue && modelLevelValue < 4)
            {
                ModelLevelComment = Resources.IDS_ModelSummaryAccuracy_Standard;
                starIcon = GetStaticImageResource("star_level3") as System.Windows.Media.Imaging.BitmapImage;
            }
            // 4以上5未満なら星4のイメージを表示
            else if (4 <= modelLevelValue && modelLevelValue < 5)
            {
                ModelLevelComment = Resources.IDS_ModelSummaryAccuracy_Expensive;
                starIcon = GetStaticImageResource("star_level4") as System.Windows.Media.Imaging.BitmapImage;
            }
            // 5なら星5のイメージを表示
            else if (modelLevelValue <= 5)
            {
                // Earlier branches catch every value below 5, so only exactly 5 reaches here; a
                // value above 5 or NaN matches no branch, leaving starImage null and
                // ModelLevelComment with its previous text.
                ModelLevelComment = Resources.IDS_ModelSummaryAccuracy_VeryExpensive;
                starIcon = GetStaticImageResource("star_level5") as System.Windows.Media.Imaging.BitmapImage;
            }
            starImage = starIcon;
        }
    }
}
