/*
 * Backs the detail screen for a multi-class model's accuracy. SetTraining loads a Training, sets
 * the model level and the headline metric, and asks ModelAccuracyDetailMltModel for a confusion
 * matrix table and an empty-column index. It also sizes the grid from a layout resource. The
 * precision, recall and F-measure texts use the averaged evaluation types and, like accuracy, are
 * read straight from the Training, so this screen has no threshold selection. A separate command
 * writes the confusion matrix to a CSV file the user chooses. SetTraining must run before the
 * metric properties are read or the export runs, since both use Training.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.Interface;
using System;
using System.Data;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using Microsoft.Win32;
using SodaGui.Utility;
using SodaGui.Converter;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// 説明モデル
    /// </summary>
    public class ModelAccuracyDetailMltViewModel : ModelAccuracyViewModelBase, ITrainingViewModel
    {
        /// <summary>
        /// 混合行列
        /// </summary>
        private DataTable dataTable = null;

        /// <summary>
        /// 混合行列最大幅
        /// </summary>
        private double maxDataGridWidth = 0;

        /// <summary>
        /// DataTableの中で、空白列が二つあるでしょう？その二つ目の空白列はｎ列名
        /// </summary>
        private int dataTableEmptyColumnIndex = 0;

        /// <summary>
        /// コンストラクタです
        /// </summary>
        /// <param name="frame">親フレーム</param>
        public ModelAccuracyDetailMltViewModel(Frame frame)
            : base(frame)
        {
            // Export is gated by CanExoirtConfusionMatrix, which reads the shared setting
            // manager's select-and-delete state.
            this.ExportConfusionMatrixCmd = new SimpleCommand(OnExportConfusionMatrix, CanExoirtConfusionMatrix);

            this.Model = new ModelAccuracyDetailMltModel();
        }

        /// <summary>
        /// 混同行列csv出力
        /// </summary>
        public ICommand ExportConfusionMatrixCmd { get; private set; }

        /// <summary>
        /// 適合率（左）
        /// </summary>
        public string PrecisionFirstHalf
        {
            // Uses the averaged precision stored on the Training. Like the other FirstHalf
            // properties, it keeps only the text before the first '.'; for example, "0.7312" gives
            // "0", which goes into the decimal-number resource.
            get
            {
                string result = Resources.IDS_Value_NaN;

                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.PrecisionAvg);
                if (Training.HasEvaluation(type))
                {
                    result = ValueUtility.ToString(Training.GetEvaluationValue(type), "{0:0.0000}");
                    result = string.Format(Resources.IDS_EvaluationResult_Decimal_Num, result.Split('.').FirstOrDefault());
                }
                return result;
            }
        }
        /// <summary>
        /// 適合率（右)
        /// </summary>
        public string PrecisionLastHalf
        {
            // The LastHalf properties show the same value as a percentage with two decimals, so
            // 0.7312 appears as 73.12 with the culture's percent sign.
            get
            {
                string result = Resources.IDS_Value_NaN;

                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.PrecisionAvg);
                if (Training.HasEvaluation(type))
                {
                    result = ValueUtility.ToString(Training.GetEvaluationValue(type), "{0:P2}");
                }
                return result;
            }
        }

        /// <summary>
        /// 再現率（左）
        /// </summary>
        public string RecallFirstHalf
        {
            get
            {
                string result = Resources.IDS_Value_NaN;

                // Recall is the macro-style averaged type here, not the per-class recall, and
                // falls back to the NaN text when the Training lacks it.
                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.RecallAvg);
                if (Training.HasEvaluation(type))
                {
                    result = ValueUtility.ToString(Training.GetEvaluationValue(type), "{0:0.0000}");
                    result = string.Format(Resources.IDS_EvaluationResult_Decimal_Num, result.Split('.').FirstOrDefault());
                }
                return result;
            }
        }
        /// <summary>
        /// 再現率（右）
        /// </summary>
        public string RecallLastHalf
        {
            get
            {
                string result = Resources.IDS_Value_NaN;

                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.RecallAvg);
                if (Training.HasEvaluation(type))
                {
                    result = ValueUtility.ToString(Training.GetEvaluationValue(type), "{0:P2}");
                }
                return result;
            }
        }

        /// <summary>
        /// F値（左）
        /// </summary>
        public string F_measureFirstHalf
        {
            get
            {
                string result = Resources.IDS_Value_NaN;

                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.F_measureAvg);
                if (Training.HasEvaluation(type))
                {
                    result = ValueUtility.ToString(Training.GetEvaluationValue(type), "{0:0.0000}");
                    result = string.Format(Resources.IDS_EvaluationResult_Decimal_Num, result.Split('.').FirstOrDefault());
                }
                return result;
            }
        }
        /// <summary>
        /// F値（右）
        /// </summary>
        public string F_measureLastHalf
        {
            get
            {
                string result = Resources.IDS_Value_NaN;

                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.F_measureAvg);
                if (Training.HasEvaluation(type))
                {
                    result = ValueUtility.ToString(Training.GetEvaluationValue(type), "{0:P2}");
                }
                return result;
            }
        }

        /// <summary>
        /// 正解率（左）
        /// </summary>
        public string AccuracyFirstHalf
        {
            get
            {
                string result = Resources.IDS_Value_NaN;

                // Accuracy is the one metric on this screen that uses the plain evaluation type
                // rather than an averaged one.
                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.Accuracy);
                if (Training.HasEvaluation(type))
                {
                    result = ValueUtility.ToString(Training.GetEvaluationValue(type), "{0:0.0000}");
                    result = string.Format(Resources.IDS_EvaluationResult_Decimal_Num, result.Split('.').FirstOrDefault());
                }
                return result;
            }
        }
        /// <summary>
        /// 正解率（右）
        /// </summary>
        public string AccuracyLastHalf
        {
            get
            {
                string result = Resources.IDS_Value_NaN;

                var type = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), EvaluationType.Accuracy);
                if (Training.HasEvaluation(type))
                {
                    result = ValueUtility.ToString(Training.GetEvaluationValue(type), "{0:P2}");
                }
                return result;
            }
        }

        /// <summary>
        /// 混同行列
        /// </summary>
        public DataTable DataTable
        {
            get { return this.dataTable; }
            private set { SetProperty(ref this.dataTable, value); }
        }
        /// <summary>
        /// DataTableの中で、空白列が二つあるでしょう？その二つ目の空白列はｎ列名
        /// </summary>
        public int DataTableEmptyColumnIndex
        {
            get { return this.dataTableEmptyColumnIndex; }
            // Set from the out value of GetConfusionMatrix in SetTraining, before DataTable itself
            // is replaced.
            private set { SetProperty(ref this.dataTableEmptyColumnIndex, value); }
        }

        /// <summary>
        /// モデル
        /// </summary>
        protected ModelAccuracyDetailMltModel Model { get; private set; }

        /// <summary>
        /// 混合行列最大幅
        /// </summary>
        public double MaxDataGridWidth { get { return this.maxDataGridWidth; } private set { SetProperty(ref this.maxDataGridWidth, value); } }

        /// <summary>
        /// Fills the screen for a Training. The grid's maximum width is the column count times a
        /// per-column width resource, and the table is assigned only after the width and the
        /// empty-column index.
        /// </summary>
        public void SetTraining(Training tm)
        {
            this.Training = tm;

            // GetModelEvaluationResult is called twice with the same Training, once for the level
            // and once for its comment.
            SetModelLevel(Model.GetModelLevel(Training, Model.GetModelEvaluationResult(Training)),
                          Model.GetModelLevelComment(Training, Model.GetModelEvaluationResult(Training)));

            string evalType = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), Training.GetDefaultEvaluationType());
            double evalValue = Training.GetEvaluationValue(evalType);

            ClassificationAccuracy = string.Format(Resources.IDS_EvaluationResult_ClassificationAccuracy, evalType);
            ClassificationAccuracyValue = ValueUtility.ToString(evalValue, "{0:0.0000}");

            // The -1 is always overwritten, because GetConfusionMatrix must assign its out
            // parameter.
            int lastEmptyColumnIndex = -1;
            // 混同行列
            DataTable dt = Model.GetConfusionMatrix(Training, out lastEmptyColumnIndex);

            DataTableEmptyColumnIndex = lastEmptyColumnIndex;

            //
            //混合行列の列数を取得する
            //
            int dataTableColumnNum = 0;
            // A null table is accepted and counts as zero columns, which makes MaxDataGridWidth 0.
            // With 5 columns and a width resource of 90, the width becomes 450.
            if (dt != null)
            {
                dataTableColumnNum = dt.Columns.Count;
            }

            // This local shadows the field of the same name and holds the per-column width, not
            // the total.
            double maxDataGridWidth = 0;
                
            // 列ごとの最大幅 
            var columnWidth = GetStaticNumberResource("TableWidth_Large");
            // A missing resource, or text that does not parse as a double, leaves the per-column
            // width at 0, so the grid width becomes 0 instead of throwing.
            if(columnWidth != null)
            {
                if(!double.TryParse(columnWidth.ToString(),out maxDataGridWidth))
                {
                    maxDataGridWidth = 0; 
                }
            }

            //
            //　DataGridの幅を設定する
            //
            MaxDataGridWidth = dataTableColumnNum * maxDataGridWidth;
                

            // Assigned last, so the empty-column index and the maximum width already hold values
            // for this table when it is set.
            DataTable = dt;
        }

        /// <summary>
        /// 混合行列CSV出力
        /// </summary>
        /// <param name="parameter"></param>
        private void OnExportConfusionMatrix(object parameter)
        {
            // Any exception from the dialog, the export or opening the folder is caught and only
            // logged, so the command never throws to the view.
            try
            {
                var saveFileDialog = new SaveFileDialog();
                // FilterIndex is 1-based, so 1 preselects the first filter pair in the CSV filter
                // resource.
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.Filter = Resources.IDS_OFD_CSVFilter;
                // ShowDialog returns a nullable bool, and GetValueOrDefault treats both null and
                // false as cancel, in which case nothing is written.
                if (!saveFileDialog.ShowDialog().GetValueOrDefault())
                {
                    return;
                }

                // The containing folder is opened only when the model reports success. A false
                // result ends the command without any message.
                if (this.Model.ExportConfusionMatrix(Training, saveFileDialog.FileName))
                {
                    FileUtility.OpenFileDirectory(saveFileDialog.FileName);
                }
            }
            catch (Exception ex)
            {
                // Message is guarded against null before it is formatted into the log line.
                string errorText = ex.Message ?? "";
                Logger.Error(string.Format("[Error]ModelAccurecyDetailMltViewModel_OnExportConfusionMatrix  Error='{0}'", errorText));
            }
        }
        /// <summary>
        /// 混合行列CSV出力有効化
        /// </summary>
        /// <param name="parameter"></param>
        private bool CanExoirtConfusionMatrix(object parameter)
        {
            // Export is disabled while IsSelectAndDelete is true and enabled otherwise.
            return !observableSettingManager.IsSelectAndDelete;
        }
    }
}
