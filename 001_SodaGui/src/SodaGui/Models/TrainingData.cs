/*
 * Describes one input column of a training data set. It wraps a ColumnWrapper together with the
 * user's choices, whether the column is used and which data type is chosen, plus statistics read
 * from the column. The constructor maps the column's native type to TrainingDataType, and
 * SetDataType and SetColumnType convert between the two in each direction. IsCompatibleType,
 * SetColumnType and GetLearnabilityTypes call into the wrapped column, so they need an instance
 * built with a column.
 */
using System;
using System.Windows.Controls;
using SodaCoreWrapper;
using SodaGui.ViewModels;
using SodaGui.ViewModels.Popup;

namespace SodaGui.Models
{
    public class TrainingData : ICloneable
    {
        /// <summary>
        /// Leaves Column unset, so an instance made this way, or by Clone, cannot use the methods
        /// that call into Column.
        /// </summary>
        public TrainingData()
        {
            IsUsed = true;
            CanDatasetPredictionTarget = true;
        }

        /// <summary>
        /// REAL and INTEGER both become Number, and any unlisted type becomes String. DataType
        /// starts equal to the detected InitialDataType.
        /// </summary>
        public TrainingData(ColumnWrapper cw)
        {
            IsUsed = true;
            Column = cw;
            if (cw != null)
            {
                Name = cw.GetColumnName().GetStr();
                switch (cw.GetColumnType())
                {
                    case ColumnWrapper.ColumnTypeID.DATETIME:
                        InitialDataType = TrainingDataType.Date;
                        break;
                    case ColumnWrapper.ColumnTypeID.REAL:
                    case ColumnWrapper.ColumnTypeID.INTEGER:
                        InitialDataType = TrainingDataType.Number;
                        break;
                    case ColumnWrapper.ColumnTypeID.STRING:
                        InitialDataType = TrainingDataType.String;
                        break;
                    case ColumnWrapper.ColumnTypeID.TEXT:
                        InitialDataType = TrainingDataType.Text;
                        break;
                    default:
                        InitialDataType = TrainingDataType.String;
                        break;
                }
                this.DataType = this.InitialDataType;
                ColumnStatisticsWrapper cs = cw.GetStatistics();
                if (cs != null)
                {
                    UniqueCount = cs.GetUniqueNum();
                    DataCount = cs.GetTotalNum();
                    if (DataCount != 0)
                    {
                        // Deficit is the share of missing values: 5 missing out of 200 gives
                        // 0.025. With no values at all it is 0, which avoids dividing by zero.
                        Deficit = (double)cs.GetMissingNum() / (double)DataCount;
                    }
                    else
                    {
                        Deficit = 0;
                    }
                }
                ColumnId = cw.GetColumnId();
                IsModelUpdateTargetData = false;
                CanDatasetPredictionTarget = true;
                CoRCoef = cs.GetCoRCoef();
                CoRScore = cs.GetCoRScore();
            }
        }

        public ColumnWrapper Column { get; private set; }

        public bool IsUsed { get; set; }
        public string Name { get; set; }
        public TrainingDataType InitialDataType { get; set; }
        public TrainingDataType DataType { get; set; }
        public long UniqueCount { get; set; }
        public long DataCount { get; set; }
        public double Deficit { get; set; }
        public double CoRCoef { get; set; }
        public double CoRScore { get; set; }
        public int ColumnId { get; set; }

        public int Index { get; set; }

        public bool IsDecreasedData { get; set; }

        public bool IsAddData { get; set; }

        public bool IsModelUpdateTargetData { get; set; }

        public bool IsDisableOperationData
        {
            get => this.IsDecreasedData || this.IsModelUpdateTargetData;
        }

        public bool CanDatasetPredictionTarget { get; set; }

        #region ICloneable メンバ

        /// <summary>
        /// The copy keeps the user settings, the unique count and the missing ratio. It has no
        /// Column, DataCount, ColumnId, Index or correlation values, and CanDatasetPredictionTarget
        /// is true from the default constructor.
        /// </summary>
        public object Clone()
        {
            return new TrainingData()
            {
                IsUsed = this.IsUsed,
                InitialDataType = this.InitialDataType,
                DataType = this.DataType,
                UniqueCount = this.UniqueCount,
                Deficit = this.Deficit,
                Name = !string.IsNullOrEmpty(this.Name) ? this.Name.Clone() as String : string.Empty,
                IsDecreasedData = this.IsDecreasedData,
                IsAddData = this.IsAddData,
                IsModelUpdateTargetData = this.IsModelUpdateTargetData,
            };
        }

        #endregion
        /// <summary>
        /// Asks the wrapped column whether its values could be read as the candidate type. Number
        /// accepts either a REAL or an INTEGER reading, and a candidate that is not listed gives
        /// false.
        /// </summary>
        public bool IsCompatibleType(TrainingDataType candidate)
        {
            bool ret = false;

            switch (candidate)
            {
                case TrainingDataType.Date:
                    ret = Column.IsCompatibleColumnType(ColumnWrapper.CandidateTypeFlags.DATETIME);
                    break;
                case TrainingDataType.Number:
                    ret = Column.IsCompatibleColumnType(ColumnWrapper.CandidateTypeFlags.REAL) ||
                        Column.IsCompatibleColumnType(ColumnWrapper.CandidateTypeFlags.INTEGER);
                    break;
                case TrainingDataType.String:
                    ret = Column.IsCompatibleColumnType(ColumnWrapper.CandidateTypeFlags.STRING);
                    break;
                case TrainingDataType.Text:
                    ret = Column.IsCompatibleColumnType(ColumnWrapper.CandidateTypeFlags.TEXT);
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Uses the same mapping as the constructor but changes only DataType; InitialDataType and
        /// the column stay as they are.
        /// </summary>
        public void SetDataType(ColumnWrapper.ColumnTypeID columnTypeID)
        {
                switch (columnTypeID)
                {
                    case ColumnWrapper.ColumnTypeID.DATETIME:
                        DataType = TrainingDataType.Date;
                        break;
                    case ColumnWrapper.ColumnTypeID.REAL:
                    case ColumnWrapper.ColumnTypeID.INTEGER:
                        DataType = TrainingDataType.Number;
                        break;
                    case ColumnWrapper.ColumnTypeID.STRING:
                        DataType = TrainingDataType.String;
                        break;
                    case ColumnWrapper.ColumnTypeID.TEXT:
                        DataType = TrainingDataType.Text;
                        break;
                    default:
                        DataType = TrainingDataType.String;
                        break;
                }
        }
        /// <summary>
        /// Pushes the chosen type back to the column. Number always becomes REAL, so a column
        /// detected as INTEGER and left as Number is set to REAL.
        /// </summary>
        public void SetColumnType(TrainingDataType type)
        {
            switch (type)
            {
                case TrainingDataType.String:
                    Column.SetColumnType(ColumnWrapper.ColumnTypeID.STRING);
                    break;
                case TrainingDataType.Date:
                    Column.SetColumnType(ColumnWrapper.ColumnTypeID.DATETIME);
                    break;
                case TrainingDataType.Number:
                    Column.SetColumnType(ColumnWrapper.ColumnTypeID.REAL);
                    break;
                case TrainingDataType.Text:
                    Column.SetColumnType(ColumnWrapper.ColumnTypeID.TEXT);
                    break;
                default:
                    Column.SetColumnType(ColumnWrapper.ColumnTypeID.STRING);
                    break;
            }
        }

        /// <summary>
        /// Starts from the column's learnability flags and narrows them by unique count. With one
        /// distinct value the result is nothing. With exactly two, such as a yes/no column, only
        /// the multi-class flag is cleared.
        /// </summary>
        public SodaCoreWrapper.LeanabilityFlags GetLearnabilityTypes()
        {
            int leanabilityTypes = Column.GetLearnabilityTypes();

            if (UniqueCount == 1)
            {
                leanabilityTypes = (int)LeanabilityFlags.kNothing;
            }
            else if (UniqueCount == 2)
            {
                leanabilityTypes &= ~(int)LeanabilityFlags.kMultiClassify;
            }

            return (LeanabilityFlags)leanabilityTypes;
        }
    }
}
