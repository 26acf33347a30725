/*
 * Presents one dataset column's TrainingData to the column-settings grid: whether the column is
 * used, its data type, its target and timeline-target flags, its unique count, its missing rate
 * and its correlation figures. Most properties read or write straight through to the TrainingData.
 * The setters for DataType, IsUsed and CoRScore raise notifications again for the properties
 * computed from them. The data-type choices are filtered through the collection's default view, so
 * only types the column can convert to appear. A tooltip explaining why a column can't be a target
 * is built in the constructor and again whenever DataType changes. RefleshCorScore reads the
 * coefficient of determination from the column's statistics and may switch the column off when the
 * value is too high.
 */
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// 訓練データの列の表示に使う項目クラスです。
    /// </summary>
    public class TrainingDataItem : SharedPropertyBase
    {
        #region フィールド
        private TrainingData trainingData;
        private bool isTarget;
        private bool isTimelineTarget;
        private bool isTrainingVisible;
        private bool isTimeVisible;
        private ObservableCollection<ComboBoxItemContext> dataTypes;
        private string columnSelectDisableToolTipMsg;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="trainingData">訓練データの列情報</param>
        /// <param name="index">位置情報</param>
        /// <param name="rawItems">データセットの元の列データ</param>
        public TrainingDataItem(TrainingData trainingData, int index, string[] rawItems = null)
        {
            this.trainingData = trainingData;
            Index = index;

            // データ型の選択肢を作成し、変換可能な型のみ表示する
            var types = new ObservableCollection<ComboBoxItemContext>();
            // All four types are added here; DataTypeFilter decides which of them the user
            // actually sees.
            types.Add(new ComboBoxItemContext(Properties.Resources.IDS_Enum_TrainingDataType_Number, TrainingDataType.Number, false));
            types.Add(new ComboBoxItemContext(Properties.Resources.IDS_Enum_TrainingDataType_String, TrainingDataType.String, false));
            types.Add(new ComboBoxItemContext(Properties.Resources.IDS_Enum_TrainingDataType_Date, TrainingDataType.Date, false));
            types.Add(new ComboBoxItemContext(Properties.Resources.IDS_Enum_TrainingDataType_Text, TrainingDataType.Text, false));
            // The filter is attached to the collection's default view, which is the view WPF item
            // controls use when bound directly to the collection, so incompatible types are hidden
            // without being removed.
            ICollectionView view = CollectionViewSource.GetDefaultView(types);
            view.Filter += DataTypeFilter;
            DataTypes = types;

            RawItems = rawItems;
            IsTrainingVisible = true;
            IsTimeVisible = true;
            // This is computed last because it reads CanTarget, DataType, UniqueCount and Deficit
            // from the TrainingData.
            ColumnSelectDisableToolTipMsg = GetColumnSelectDisableToolTipMsg();
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 位置情報
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// ターゲット可能か
        /// </summary>
        public bool CanTarget
        {
            get
            {
                // A column can be a target only when some learnability type applies (anything but
                // kNothing) and the dataset allows it as a prediction target.
                bool result = TrainingData.GetLearnabilityTypes() != LeanabilityFlags.kNothing && TrainingData.CanDatasetPredictionTarget;
                return result;
            }
        }

        /// <summary>
        /// ターゲットか
        /// </summary>
        public bool IsTarget
        {
            get { return isTarget; }
            set { SetProperty(ref isTarget, value, nameof(IsTarget)); }
        }

        /// <summary>
        /// 使用する列かどうかを示す値を取得、設定します。
        /// </summary>
        public bool IsUsed
        {
            get { return trainingData.IsUsed; }
            set
            {
                trainingData.IsUsed = value;
                NotifyPropertyChanged(nameof(IsUsed));
                // CanTimelineTarget reads IsUsed, so it is raised again along with it.
                NotifyPropertyChanged(nameof(CanTimelineTarget));
            }
        }
     
        /// <summary>
        /// 読み込んだデータセットのデータ型の情報（初期判定）
        /// </summary>
        /// <remarks>名前・ファイルパス等を変更してはいけません。</remarks>
        public TrainingDataType InitialDataType
        {
            get { return trainingData.InitialDataType; }
        }

        /// <summary>
        /// 名前を取得するプロパティ
        /// </summary>
        public string Name
        {
            get
            {
                string name = string.Empty;
                // A name that is empty or made only of full-width spaces gets one more full-width
                // space appended, so an empty name becomes a single full-width space; all other
                // names go through ConvertLineCodeSpace.
                if ((TrainingData.Name == string.Empty) || (TrainingData.Name.CoutOfChar('　') == TrainingData.Name.Length)) //Trainingdata.nameが空白の場合と、Nameが空白"　"のみの場合
                {
                    name = TrainingData.Name + "　";
                }
                else
                {
                    name = TrainingData.Name.ConvertLineCodeSpace();
                }
                return name;
            }
        }

       
       
        /// <summary>
        /// 変換前のデータ型の情報
        /// </summary>
        public TrainingDataType DataType
        {
            
            get { return trainingData.DataType; }
            set
            {
                // The order matters: the model is updated first, then the new type is passed to
                // TrainingData.SetColumnType, and only after that are CanTarget, CanTimelineTarget
                // and the tooltip checked again, because they read the updated type.
                trainingData.DataType = value;
                NotifyPropertyChanged(nameof(DataType));
                SetColumnType();
                NotifyPropertyChanged(nameof(CanTarget));
                NotifyPropertyChanged(nameof(CanTimelineTarget));
                ColumnSelectDisableToolTipMsg = GetColumnSelectDisableToolTipMsg();
            }
        }
        
        /// <summary>
        /// データ型の選択肢情報
        /// </summary>
        public ObservableCollection<ComboBoxItemContext> DataTypes
        {
            get { return dataTypes; }
            set { SetProperty(ref dataTypes, value, nameof(DataTypes)); }
        }
     
        /// <summary>
        /// ユニーク数
        /// </summary>

        public string UniqueCount
        {
            get
            {
                string countString = string.Empty;
                // A negative count gives an empty string; otherwise the count is shown with group
                // separators, such as 12345 as 12,345 in an English culture.
                if ((trainingData != null) && 0 <= trainingData.UniqueCount)
                {
                    countString = string.Format("{0:#,0}", trainingData.UniqueCount);
                }
                return countString;
            }
        }

        /// <summary>
        /// 欠損率
        /// </summary>
        public string Deficit
        {
            get
            {
                string resultstr=string.Empty;
                // A rate of exactly 0 shows as a dash, a positive rate as a whole percentage (0.25
                // gives 25 percent), and a negative rate as an empty string.
                if (trainingData.Deficit == 0)
                {
                    resultstr = "-";
                }
                else if(0<trainingData.Deficit){
                   resultstr = string.Format("{0:P0}", trainingData.Deficit);
                }                
                return resultstr;
            }
        }

        /// <summary>
        /// 相関係数
        /// </summary>
        public double CoRCoef
        {
            get { return trainingData.CoRCoef; }
            set { trainingData.CoRCoef = value; }
        }

        public string CoRCoefStr
        {
            get
            {
                string resultstr = string.Empty;
                // A dash is shown when the coefficient is NaN, when the column is not numeric, or
                // when the column is the target itself.
                if (double.IsNaN(CoRCoef) || (DataType != TrainingDataType.Number) || IsTarget)
                {
                    resultstr = "-";
                }
                else
                {
                    resultstr = ValueUtility.PredaValueToString(CoRCoef);
                }
                return resultstr;
            }
        }

        /// <summary>
        /// 決定係数
        /// </summary>
        public double CoRScore
        {
            get { return trainingData.CoRScore; }
            set {
                trainingData.CoRScore = value;
                // Both the string form and the warning flag are computed from CoRScore, so they
                // are raised again with it.
                NotifyPropertyChanged(nameof(CoRScore));
                NotifyPropertyChanged(nameof(CorScoreStr));
                NotifyPropertyChanged(nameof(IsCorScoreWarning));
            }
        }

        public string CorScoreStr
        {
            get
            {
                string resultstr = string.Empty;
                if (double.IsNaN(CoRScore) || (DataType != TrainingDataType.Number))
                {
                    resultstr = "-";
                }
                else
                {
                    // CoRScore is treated as a value from 0 to 100 and converted back to a
                    // fraction for display, so 85 is formatted as 0.85.
                    resultstr = ValueUtility.PredaValueToString(CoRScore / 100);
                }
                return resultstr;
            }
        }

        public bool IsCorScoreWarning
        {
            // The test is strictly above 98, so a score of exactly 98 gives no warning;
            // RefleshCorScore uses this flag to decide whether to switch the column off.
            get { return 98 < CoRScore; }
        }

        /// <summary>
        /// データセットの元の列データ
        /// </summary>
        public string[] RawItems
        {
            get; private set;
        }

        /// <summary>
        /// タイムライン予測対象(複数選択可)に設定可能か
        /// </summary>
        public bool CanTimelineTarget
        {
            get
            {
                // Only date-typed columns that are in use can be timeline targets.
                if ((TrainingData.DataType == TrainingDataType.Date) && TrainingData.IsUsed)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// タイムライン予測対象(複数選択可)か
        /// </summary>
        public bool IsTimelineTarget
        {
            get { return isTimelineTarget; }
            set { SetProperty(ref isTimelineTarget, value, nameof(IsTimelineTarget)); }
        }

        /// <summary>
        /// 学習モデルの作成項目表示フラグ
        /// </summary>
        public bool IsTrainingVisible
        {
            get { return isTrainingVisible; }
            set { SetProperty(ref isTrainingVisible, value, nameof(IsTrainingVisible)); }
        }

        /// <summary>
        /// タイムライン予測の項目表示フラグ
        /// </summary>
        public bool IsTimeVisible
        {
            get { return isTimeVisible; }
            set { SetProperty(ref isTimeVisible, value, nameof(IsTimeVisible)); }
        }

        /// <summary>
        /// TrainingDataクラス
        /// </summary>
        public TrainingData TrainingData
        {
            get { return trainingData; }
        }

        /// <summary>
        /// 使用できない列指定時に表示するツールチップメッセージ
        /// </summary>
        public string ColumnSelectDisableToolTipMsg
        {
            get { return columnSelectDisableToolTipMsg; }
            set { SetProperty(ref columnSelectDisableToolTipMsg, value, nameof(ColumnSelectDisableToolTipMsg)); }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// TrainingDataの変換後のデータ型を設定するメソッド
        /// </summary>
        public void SetColumnType()
        {
            TrainingData.SetColumnType(DataType);
        }

        /// <summary>
        /// Items that are not ComboBoxItemContext are hidden; the rest are shown when the
        /// TrainingData reports their type as compatible.
        /// </summary>
        private bool DataTypeFilter(object item)
        {
            bool result = false;
            var comboItem = item as ComboBoxItemContext;
            if (comboItem != null)
            {
                var dataType = (TrainingDataType)comboItem.Value;
                result = trainingData.IsCompatibleType(dataType);
            }

            return result;
        }

        private string GetColumnSelectDisableToolTipMsg()
        {
            string result = string.Empty;
            // The message is empty whenever the column can be a target. Otherwise the first
            // matching reason wins, checked in this order: date type, text type, more than 200
            // unique values, every value missing (Deficit 1), then one or no unique values.
            // Example: a string column with 250 unique values gets the UniqueCount200 message, and
            // a column that fails none of these checks also gets an empty string.
            if (!CanTarget)
            {
                if (this.TrainingData.DataType == TrainingDataType.Date)
                {
                    result = Properties.Resources.IDS_ModelSetting_DisableColumnSelect_ToolTip_DateColumn;
                }
                else if (this.TrainingData.DataType == TrainingDataType.Text)
                {
                    result = Properties.Resources.IDS_ModelSetting_DisableColumnSelect_ToolTip_TextColumn;
                }
                else if (200 < this.TrainingData.UniqueCount)
                {
                    result = Properties.Resources.IDS_ModelSetting_DisableColumnSelect_ToolTip_UniqueCount200;
                }
                else if (this.TrainingData.Deficit == 1)
                {
                    result = Properties.Resources.IDS_ModelSetting_DisableColumnSelect_ToolTip_Decifit;
                }
                else if (this.TrainingData.UniqueCount <= 1)
                {
                    result = Properties.Resources.IDS_ModelSetting_DisableColumnSelect_ToolTip_UniqueCount1;
                }
            }

            return result;
        }

        public void RefleshCorScore(bool isSelectTarget)
        {   // 決定係数計算を含む場合
            // With a target selected, the score is read from the column's statistics; assigning
            // CoRScore raises its own notifications.
            if (isSelectTarget)
            {
               var statistics = TrainingData.Column.GetStatistics();
               CoRScore = statistics.GetCoRScore();
               
                // 決定係数計算後に選択不可を判定
                if (IsCorScoreWarning && !IsTarget)
                {
                    // Any non-target column whose score is above 98 is switched off through
                    // IsUsed, which also writes to the model and refreshes CanTimelineTarget;
                    // nothing here switches it back on if the score later drops.
                    IsUsed = false;
                }
            }
            else // 決定係数を含まない場合
            {
                // Without a target the score is reset to 0, which also clears IsCorScoreWarning.
                CoRScore = 0;
            }
        }
        #endregion
    }
}
