/*
 * Holds one advice entry for display: its texts, help and button links, category priority, its new
 * and evaluation state, and an image looked up by file name in the static resources. The
 * constructor turns every null string argument into an empty string and then calls SetImage, which
 * relies on AdviceImage being non-null. Detail-open, new-advice and evaluation state are set
 * through the base class's SetProperty. The remaining values are fixed after construction, apart
 * from ReplaceMessage and the two highlight lists, which start empty and are filled by callers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using SodaGui.ViewModels.Bases;
using SodaGui.Utility;
using SodaGui.Models;
using System.Linq;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// AIアドバイスをあらわす項目
    /// </summary>
    public class AccuracyAdviceItem : SharedPropertyBase
    {
        #region Fields
        /// <summary>
        /// アドバイス詳細画面バインディング用
        /// </summary>
        private bool isDetailOpen;

        /// <summary>
        /// 前回学習から追加されたヒントかどうか
        /// </summary>
        private bool isNewAdvice;

        /// <summary>
        /// アドバイスに対しての評価
        /// </summary>
        private AdviceEvaluation adviceEvaluation;

        #endregion

        #region Constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AccuracyAdviceItem(string id, string title, string message, string helpName, 
            string helpUrl, string adviceCategoryName, int adviceCategoryPriority, string adviceVersion, string adviceImage,
            string buttonName, string buttonLink, string buttonLinkSection, bool isNewHint, AdviceEvaluation evaluation)
        {
            // The strings are coalesced here so that later code can call methods on them without
            // null checks. AdviceCategoryPriority is an int and is copied as given.
            ID = id ?? String.Empty;
            Title = title ?? String.Empty;
            Message = message ?? String.Empty;
            HelpName = helpName ?? String.Empty;
            HelpUrl = helpUrl ?? String.Empty;
            AdviceCategoryName = adviceCategoryName ?? String.Empty;
            AdviceCategoryPriority = adviceCategoryPriority;
            AdviceVersion = adviceVersion ?? String.Empty;
            AdviceImage = adviceImage ?? String.Empty;
            // The image is cleared before SetImage runs, so an empty or unresolved image leaves it
            // null and the maximum width and height stay at 0.
            AdviceImageSource = null;
            ButtonName = buttonName ?? String.Empty;
            ButtonLink = buttonLink ?? String.Empty;
            ButtonLinkSection = buttonLinkSection ?? String.Empty;
            IsNewAdvice = isNewHint;
            AdviceEvaluation = evaluation;
            // Both highlight lists start empty rather than null, so consumers can enumerate them
            // before anything is added.
            TextList = new List<string>();
            DecorateTextList = new List<string>();
            SetImage();
        }
        #endregion

        #region Properties
        /// <summary>
        /// ID
        /// </summary>
        public string ID { get; private set; }

        /// <summary>
        /// タイトル
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// メッセージ
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// 置き換え後のメッセージ
        /// </summary>
        public string ReplaceMessage { get; set; }

        /// <summary>
        /// ハイライト文字のリスト
        /// </summary>
        public List<string> TextList { get; set; }

        /// <summary>
        /// 装飾済みのハイライト文字リスト
        /// </summary>
        public List<string> DecorateTextList { get; set; }

        /// <summary>
        /// ヘルプ名
        /// </summary>
        public string HelpName { get; private set; }

        /// <summary>
        /// ヘルプURL
        /// </summary>
        public string HelpUrl { get; private set; }

        /// <summary>
        /// アドバイスのカテゴリー名
        /// </summary>
        public string AdviceCategoryName { get; private set; }

        /// <summary>
        /// アドバイスのカテゴリーの優先順位
        /// </summary>
        public int AdviceCategoryPriority { get; private set; }

        /// <summary>
        /// アドバイスメッセージのバージョン
        /// </summary>
        public string AdviceVersion { get; private set; }

        /// <summary>
        /// 画像のパス
        /// </summary>
        public string AdviceImage { get; private set; }

        /// <summary>
        /// ボタンの表示名
        /// </summary>
        public string ButtonName { get; private set; }

        /// <summary>
        /// ボタンの遷移先リンク
        /// </summary>
        public string ButtonLink { get; private set; }

        /// <summary>
        /// ボタンの遷移先リンクのセクション
        /// </summary>
        public string ButtonLinkSection { get; private set; }

        /// <summary>
        /// アドバイス画像データ
        /// </summary>
        public BitmapImage AdviceImageSource { get; private set; }

        /// <summary>
        /// アドバイス画像の最大横幅
        /// </summary>
        public double AdviceImageMaxWidth { get; private set; }

        /// <summary>
        /// アドバイス画像の最大縦幅
        /// </summary>
        public double AdviceImageMaxHeight { get; private set; }

        /// <summary>
        /// アドバイス詳細表示フラグ
        /// </summary>
        public bool IsDetailOpen
        {
            get => isDetailOpen;
            set => SetProperty(ref isDetailOpen, value);
        }

        /// <summary>
        /// 前回学習から追加されたアドバイスかどうか
        /// </summary>
        public bool IsNewAdvice
        {
            get => isNewAdvice;
            set => SetProperty(ref isNewAdvice, value);
        }

        /// <summary>
        /// アドバイスへの評価状態
        /// </summary>
        public AdviceEvaluation AdviceEvaluation
        {
            get => adviceEvaluation;
            set => SetProperty(ref adviceEvaluation, value);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// 画像のリソースを読み込む
        /// </summary>
        public void SetImage()
        {
            // An empty path skips the lookup entirely, leaving the image null and both maximum
            // sizes unchanged.
            if (!AdviceImage.Equals(String.Empty))
            {
                // TrimEnd removes every trailing slash, so a path such as "img/advice/x.png//"
                // becomes "img/advice/x.png". The last segment is then the file name rather than
                // an empty string.
                if (AdviceImage.EndsWith("/"))
                {
                    AdviceImage = AdviceImage.TrimEnd('/');
                }
                // Only the last '/'-separated segment is passed to FileUtility to form the key, so
                // images are matched by file name whatever folder they sit in. Backslashes are not
                // split here.
                string key = FileUtility.GetFileNameWithoutExtension(AdviceImage.Split('/').LastOrDefault());
                // The as-cast yields null instead of throwing when the resource is missing or is
                // not a BitmapImage.
                AdviceImageSource = StaticResourceManager.GetStaticResource(StaticResourceType.Image, key) as BitmapImage;
                if (AdviceImageSource != null) 
                {
                    // Pixel dimensions, not DPI-adjusted device-independent units, become the
                    // maximum width and height.
                    AdviceImageMaxWidth = AdviceImageSource.PixelWidth;
                    AdviceImageMaxHeight = AdviceImageSource.PixelHeight;
                }
            }
        }
        #endregion
    }
}
