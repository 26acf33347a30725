/*
 * Builds the tutorial main menu from a JSON file in the application directory. GetTutorialItems
 * parses each entry, splits its genre text into a genre and a prediction type, and sorts the
 * entries into a model-creation list and a data-preparation list. InitializeTabs then wraps these
 * lists in two SamplesView controls and exposes them as bindable properties: one has tabs grouped
 * by genre and by prediction type, and the other has a single unnamed tab. Close requests from
 * either sample view, or from CloseCmd, all end in the single CloseEvent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Components;
using SodaGui.ViewModels.Items;
using SodaGui.Views.Overlay;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// チュートリアルメインメニューのViewModel
    /// </summary>
    public class TutorialMainMenuViewModel : SharedPropertyBase
    {
        /// <summary>
        /// Gives the display order for prediction-type filters. The second tab uses a name's
        /// position in this list as its sort key, and names missing from the list get -1 from
        /// IndexOf.
        /// </summary>
        private readonly List<string> PRED_TYPE_FILTER_ORDER = new List<string>() { "すべて", "おすすめ", "二値分類", "多値分類", "数値予測", "時系列予測" };

        private const string DatasetCategory = "dataset";
        private const string GENRE_NAME = "GenreName";
        private const string PRED_TYPE_NAME = "PredTypeName";
        /// <summary>
        /// Splits a genre such as "ABC【DEF】" into GenreName "ABC" and PredTypeName "DEF". Text
        /// without the trailing bracketed part does not match.
        /// </summary>
        private const string GENRE_PATTERN = @"^(?<GenreName>.*)【(?<PredTypeName>.*)】$";

        /// <summary>
        /// CloseCmdパラメータの初期化
        /// </summary>
        /// <param name="tutorialTabIndex">チュートリアルタブインデックス</param>
        public TutorialMainMenuViewModel(int tutorialTabIndex)
        {
            this.CloseCmd = new SimpleCommand(OnClose);
            // Runs after CloseCmd is set. All tab content, including the JSON file read, is loaded
            // and built synchronously inside the constructor.
            this.InitializeTabs(tutorialTabIndex);
        }

        #region ICommand
        /// <summary>
        /// Close Command defininition
        /// </summary>
        public ICommand CloseCmd { get; private set; }
        #endregion

        #region Event
        /// <summary>
        /// クローズイベント
        /// </summary>
        public event Action CloseEvent;
        #endregion

        #region Property

        private int selectedTabIndex;

        /// <summary>
        /// 選択タブインデックス
        /// </summary>
        public int SelectedTabIndex
        {
            get
            {
                return this.selectedTabIndex;
            }

            set
            {
                SetProperty(ref this.selectedTabIndex, value);
            }
        }


        private FrameworkElement modelCreationTutorial;
        /// <summary>
        /// モデル作成チュートリアル
        /// </summary>
        public FrameworkElement ModelCreationTutorial
        {
            get
            {
                return modelCreationTutorial;
            }

            set
            {
                SetProperty(ref modelCreationTutorial, value);
            }
        }


        private FrameworkElement dataPreparationTutorial;
        /// <summary>
        /// データ準備チュートリアル
        /// </summary>
        public FrameworkElement DataPreparationTutorial
        {
            get
            {
                return dataPreparationTutorial;
            }

            set
            {
                SetProperty(ref dataPreparationTutorial, value);
            }
        }

        #endregion

        /// <summary>
        /// クローズボタンクリックイベント
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void OnClose(object parameter)
        {
            // Raises CloseEvent for the owner of this menu; TutorialViewModel subscribes to it to
            // close the overlay.
            this.CloseEvent();
        }

        /// <summary>
        /// チュートリアルタブ情報初期化
        /// </summary>
        /// <param name="tutorialTabIndex"></param>
        private void InitializeTabs(int tutorialTabIndex)
        {
            List<TutorialItem> modelCreation = new List<TutorialItem>();
            List<TutorialItem> dataPreparation = new List<TutorialItem>();
            // Any exception while reading or parsing, such as a missing file or key, is only
            // logged. Entries added before the failure stay in the lists, so the views are still
            // built, possibly empty.
            try
            {
                this.GetTutorialItems(modelCreation, dataPreparation);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
            }

            List<TutorialTabViewModel> tutorialTab = new List<TutorialTabViewModel>();
            // Tab grouped by genre. The filter key is the negated count, so a filter with 5 items
            // gets -5 and one with 2 gets -2, which gives larger groups the smaller key.
            tutorialTab.Add(new TutorialTabViewModel(Resources.IDS_TutorialView_Header_BizType, modelCreation, (TutorialItem t) => { return t.Genre; }, (TutorialFilterItem f) => { return f.Count * -1; }));
            // Tab grouped by prediction type, keyed by each filter name's position in
            // PRED_TYPE_FILTER_ORDER.
            tutorialTab.Add(new TutorialTabViewModel(Resources.IDS_TutorialView_Header_PredType, modelCreation, (TutorialItem t) => { return t.PredType; }, (TutorialFilterItem f) => { return this.PRED_TYPE_FILTER_ORDER.IndexOf(f.Name); }));
            SamplesView samples = new SamplesView();
            SamplesViewModel samplesViewModel = new SamplesViewModel(tutorialTab, tutorialTabIndex);
            samples.DataContext = samplesViewModel;
            // Both sample views forward their close requests through SampleClose to this view
            // model's CloseEvent.
            samplesViewModel.CloseEvent += this.SampleClose;
            this.ModelCreationTutorial = samples;

            tutorialTab = new List<TutorialTabViewModel>();
            // The data-preparation view has one tab with an empty header and no grouping or
            // ordering functions.
            tutorialTab.Add(new TutorialTabViewModel(string.Empty, dataPreparation));
            SamplesView dsSamples = new SamplesView();
            SamplesViewModel dsSamplesViewModel = new SamplesViewModel(tutorialTab, tutorialTabIndex);
            dsSamples.DataContext = dsSamplesViewModel;
            dsSamplesViewModel.CloseEvent += this.SampleClose;
            this.DataPreparationTutorial = dsSamples;

            // The index is added to itself, so an incoming tutorialTabIndex of 1 selects tab 2,
            // while 0 stays 0.
            this.SelectedTabIndex = tutorialTabIndex + tutorialTabIndex;
        }

        /// <summary>
        /// Tutorial.jsonよりチュートリアル一覧を取得する
        /// </summary>
        /// <param name="modelCreation">モデル作成欄一覧</param>
        /// <param name="dataPreparation">データ準備欄一覧</param>
        private void GetTutorialItems(List<TutorialItem> modelCreation, List<TutorialItem> dataPreparation)
        {
            ///// Tutorial.jsonの取得
            Dictionary<string, List<Dictionary<string, string>>> tutorialJson = new Dictionary<string, List<Dictionary<string, string>>>();
            List<TutorialItem> tutorialList = new List<TutorialItem>();
            // Reads the whole file, then deserializes it as a map from key to a list of
            // string-to-string entries. The tutorial key used below must exist, or the lookup
            // throws.
            using (StreamReader sr = new StreamReader(Path.Combine(FileUtility.GetApplicationDirectory(), Resources.IDS_FileName_Json)))
            {
                tutorialJson = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, string>>>>(sr.ReadToEnd());
            }

            ///// チュートリアル一覧の生成
            List<Dictionary<string, string>> tutorialTable = tutorialJson[Resources.IDS_Tutorial_Key_Tutorial];
            Regex genrePattern = new Regex(GENRE_PATTERN);
            // Running position in the JSON array, stored in each item's Index.
            int i = 0;
            foreach (Dictionary<string, string> item in tutorialTable)
            {
                TutorialItem tutorial = new TutorialItem();
                // ID, genre, title, path and subdir are read without a key check. A missing one
                // throws and ends the loop, leaving the earlier items in place.
                tutorial.ID = item[Resources.IDS_Tutorial_ID];
                tutorial.Index = i;
                string genre = item[Resources.IDS_Tutorial_Genre];
                Match m = genrePattern.Match(genre);
                if (m.Success)
                {
                    tutorial.Genre = m.Groups[GENRE_NAME].Value;
                    tutorial.PredType = m.Groups[PRED_TYPE_NAME].Value;
                }
                else
                {
                    // Without a match, the whole text becomes the genre and PredType is not set
                    // here.
                    tutorial.Genre = genre;
                }
                tutorial.Title = item[Resources.IDS_Tutorial_Title];
                tutorial.Path = item[Resources.IDS_Tutorial_Path];
                tutorial.Subdir = item[Resources.IDS_Tutorial_Subdir];
                if (item.ContainsKey(Resources.IDS_Tutorial_Category))
                {
                    tutorial.Category = item[Resources.IDS_Tutorial_Category];
                }
                if (item.ContainsKey(Resources.IDS_Tutorial_IsFirstTime))
                {
                    // Only the exact string "True" sets the flag. The comparison is
                    // case-sensitive, so "true" yields false.
                    tutorial.IsShowRecommend = item[Resources.IDS_Tutorial_IsFirstTime].Equals("True");
                }

                tutorialList.Add(tutorial);
                // Items whose category is exactly "dataset" go to data preparation; every other
                // item goes to model creation.
                if (tutorial.Category.Equals(DatasetCategory))
                {
                    dataPreparation.Add(tutorial);
                }
                else
                {
                    modelCreation.Add(tutorial);
                }
                i++;
            }
        }

        /// <summary>
        /// Samplesのクローズボタンイベント
        /// </summary>
        private void SampleClose()
        {
            this.CloseEvent();
        }
    }
}
