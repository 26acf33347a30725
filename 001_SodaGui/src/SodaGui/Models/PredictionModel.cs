/*
 * Holds one prediction run's settings and result rows, tied to its parent Training, and moves them
 * to and from XML. Load builds an instance from a Prediction element, and Create writes the same
 * seven child elements back, so the element-name constants must stay in step for a round trip to
 * work. Values missing from the XML keep the constructor defaults. Saving goes through the parent:
 * Save hands a time to Training.Save. Clone shares the same Training reference but copies the
 * strings and every result row.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

using SodaGui.Utility;
using SodaCoreWrapper;

namespace SodaGui.Models
{
    public class Prediction : ICloneable
    {
        /// <summary>
        /// The default name is "Predict_" plus the converted current time in yyyyMMdd_HHmmss form,
        /// so two instances made within the same second get the same Name.
        /// </summary>
        public Prediction()
        {
            // 日付を自動で入れておく
            this.Name = string.Format("Predict_{0}", DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now).ToString("yyyyMMdd_HHmmss"));
            // The list starts empty so that Clone and callers can add rows without a null check.
            this.PredictionResultDetails = new List<PredictionResultDetail>();
            DatasetSelectFileName = string.Empty;
        }

        /// <summary>
        /// This overload takes the time from the caller instead of the clock, so the argument fixes
        /// the Name. It also sets IsAutoCreatePredictionFile to false explicitly, which is the bool
        /// default anyway.
        /// </summary>
        public Prediction(DateTime now)
        {
            // 日付を自動で入れておく
            this.Name = string.Format("Predict_{0}", now.ToString("yyyyMMdd_HHmmss"));
            this.PredictionResultDetails = new List<PredictionResultDetail>();
            this.IsAutoCreatePredictionFile = false;
            DatasetSelectFileName = string.Empty;
        }

        public List<PredictionResultDetail> PredictionResultDetails { get; set; }
        /// <summary>
        /// Parent reference: the private Save returns false when it is null, and Clone shares it
        /// rather than copying it.
        /// </summary>
        public Training Training { get; set; }  // 親の情報が必要
        public String Name { get; set; }
        public String FilePath { get; set; }
        public String DataPath { get; set; }
        public DateTime Date { get; set; }
        public bool IsAddPredictionReasons { get; set; }
        public bool IsAddOriginalData { get; set; }
        public string PrimaryColumnName { get; set; }
        public bool IsLabelOut { get; set; }
        public bool IsOmitID { get; set; }
        public bool IsAddOldModelRes { get; set; }
        public string PredictionDataPath { get; set; } //過多予知用検証データパス
        public string InputPredictionDataPath { get; set; } //予知用データパス
        public string DatasetSelectFileName { get; set; } //モデル作成に使用した、FWのデータセット選択ファイル
        public bool IsAutoCreatePredictionFile { get; set; } //自動予知で作成されているか

        public double Threshold { get; set; }
        //混合モデル用
        public string DataCombineBasePredictFilePath { get; set; } //混合データの基底モデルの予測結果ファイルパス

        /// <summary>
        /// Load and Create both use these element names. Changing one means files written with the
        /// old name no longer load that value.
        /// </summary>
        const string ElmName_Prediction = "Prediction";
        const string ElmName_Name = "Name";
        const string ElmName_FilePath = "FilePath";
        const string ElmName_DataPath = "DataPath";
        const string ElmName_inputDataPath = "InputDataPath";
        const string ElmName_Date = "Date";
        const string ElmName_DatasetSelectFileName = "DatasetSelectFileName";
        const string ElmName_IsAutoCreatePredictionFile = "IsAutoCreatePredictionFile";
        /// <summary>
        /// Load compares against this text exactly and case-sensitively. It matches what
        /// bool.ToString() writes in Create, so true round-trips as "True", and any other text,
        /// including "true", reads as false.
        /// </summary>
        const string TrueText = "True";

        // create new instance by xml settings
        public static Prediction Load(Training tm, XmlNode node)
        {
            // When the node is not a Prediction element, Load returns null rather than throwing,
            // so callers must check the result.
            Prediction pd = null;

            if (string.Compare(ElmName_Prediction, node.Name) != 0)
                return pd;

            pd = new Prediction();

            pd.Training = tm;

            // Children are matched by name in any order, and unknown elements are skipped. An
            // absent element keeps the parameterless constructor's default; for example, a missing
            // Name leaves the generated Predict_ timestamp.
            foreach (var child in node.ChildNodes)
            {
                var elm = child as XmlNode;

                if (string.Compare(ElmName_Name, elm.Name) == 0)
                {
                    pd.Name = elm.InnerText;
                }
                else if (string.Compare(ElmName_FilePath, elm.Name) == 0)
                {
                    pd.FilePath = elm.InnerText;
                }
                else if (string.Compare(ElmName_DataPath, elm.Name) == 0)
                {
                    pd.DataPath = elm.InnerText;
                }
                else if (string.Compare(ElmName_Date, elm.Name) == 0)
                {
                    // Text that DateTime.Parse cannot read throws out of Load, since nothing here
                    // catches it.
                    pd.Date = DateTime.Parse(elm.InnerText);
                }
                else if (string.Compare(ElmName_inputDataPath, elm.Name) == 0)
                {
                    pd.InputPredictionDataPath = elm.InnerText;
                }
                else if (string.Compare(ElmName_DatasetSelectFileName, elm.Name) == 0)
                {
                    pd.DatasetSelectFileName = elm.InnerText;
                }
                else if (string.Compare(ElmName_IsAutoCreatePredictionFile, elm.Name) == 0)
                {
                    pd.IsAutoCreatePredictionFile = elm.InnerText.Equals(TrueText) ? true : false;
                }
            }
            return pd;
        }

        public XmlElement Create(XmlDocument doc)
        {
            // Null strings are written as empty elements, so after a Create then Load round trip
            // those properties come back as empty strings rather than null.
            var pd = doc.CreateElement(ElmName_Prediction);

            var name = doc.CreateElement(ElmName_Name);
            name.InnerText = this.Name != null ? this.Name : string.Empty;
            pd.AppendChild(name);

            var filePath = doc.CreateElement(ElmName_FilePath);
            filePath.InnerText = this.FilePath != null ? this.FilePath : string.Empty;
            pd.AppendChild(filePath);

            var dataPath = doc.CreateElement(ElmName_DataPath);
            dataPath.InnerText = this.DataPath != null ? this.DataPath : string.Empty;
            pd.AppendChild(dataPath);

            var inputDataPath = doc.CreateElement(ElmName_inputDataPath);
            inputDataPath.InnerText = this.InputPredictionDataPath != null ? this.InputPredictionDataPath : string.Empty;
            pd.AppendChild(inputDataPath);

            var dataSelectFileName = doc.CreateElement(ElmName_DatasetSelectFileName);
            dataSelectFileName.InnerText = this.DatasetSelectFileName != null ? this.DatasetSelectFileName : string.Empty;
            pd.AppendChild(dataSelectFileName);

            var date = doc.CreateElement(ElmName_Date);
            // The date text keeps milliseconds, so the stored time carries more precision than the
            // whole-second Name.
            date.InnerText = this.Date.ToString("yyyy/MM/dd HH:mm:ss.fff");
            pd.AppendChild(date);

            var isAutoCreatePredictionFile = doc.CreateElement(ElmName_IsAutoCreatePredictionFile);
            isAutoCreatePredictionFile.InnerText = this.IsAutoCreatePredictionFile.ToString();
            pd.AppendChild(isAutoCreatePredictionFile);


            return pd;
        }

        // trainingファイルを保存
        public bool Save()
        {
            // No file is written for the prediction itself. It is stored as part of its parent
            // Training, which is saved with the current time after DateTimeExtension conversion.
            return Save(DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now));
        }

        public object Clone()
        {
            // The copy starts from the parameterless constructor, so any property not assigned
            // below keeps that constructor's default, including a fresh timestamped Name.
            Prediction pd = new Prediction();
            pd.Training = this.Training;
            pd.Date = this.Date;
            pd.FilePath = !string.IsNullOrEmpty(this.FilePath) ? this.FilePath.Clone() as string : string.Empty;
            pd.DataPath = !string.IsNullOrEmpty(this.DataPath) ? this.DataPath.Clone() as string : string.Empty;
            pd.InputPredictionDataPath = !string.IsNullOrEmpty(this.InputPredictionDataPath) ? this.InputPredictionDataPath.Clone() as string : string.Empty;
            pd.DatasetSelectFileName = !string.IsNullOrEmpty(this.DatasetSelectFileName) ? this.DatasetSelectFileName.Clone() as string : string.Empty;
            pd.IsAutoCreatePredictionFile = this.IsAutoCreatePredictionFile;


            // Each row is cloned, so editing the copy's rows leaves the original's rows unchanged.
            foreach (var PredictionResultDetail in PredictionResultDetails)
            {
                pd.PredictionResultDetails.Add(PredictionResultDetail.Clone() as PredictionResultDetail);
            }
            return pd;
        }

        public bool Delete()
        {
            // An empty path or a file that does not exist gives true, so a missing file counts as
            // deleted. Any exception from the delete is logged and gives false.
            bool result = true;
            try
            {
                if (!String.IsNullOrEmpty(this.FilePath) && File.Exists(this.FilePath))
                {
                    File.Delete(this.FilePath);
                }
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("[Error] Delete ErrorMessage = {0}", e.Message));
                result = false;
            }

            return result;
        }

        // 親の情報が変更された場合などに呼ばれる
        public bool RefreshUpdateTime()
        {
            return RefreshUpdateTime(DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now));
        }
        // 親の情報が変更された場合などに呼ばれる
        public bool RefreshUpdateTime(DateTime now)
        {
            bool result = false;
            if (this.Training == null)
            {
                return result;
            }

            return result;
        }

        // 親の情報が変更された場合などに呼ばれる
        private bool Save(DateTime now)
        {
            // The prediction is saved only through its parent. This returns the parent's Save
            // result, or false when no Training is set.
            bool result = false;

            if (this.Training != null)
            {
                result = this.Training.Save(now);
            }
            return result;
        }

    }

    /// <summary>
    /// One scored row of a prediction result: an ID, YES and NO values, and a Reason text.
    /// </summary>
    public class PredictionResultDetail : ICloneable
    {
        public string ID { get; set; }
        public double YES { get; set; }
        public double NO { get; set; }
        public string Reason { get; set; }

        public object Clone()
        {
            PredictionResultDetail detail = new PredictionResultDetail();
            detail.YES = this.YES;
            detail.NO = this.NO;
            // A null or an empty ID or Reason both become an empty string in the copy.
            detail.ID = !string.IsNullOrEmpty(this.ID) ? this.ID.Clone() as string : string.Empty;
            detail.Reason = !string.IsNullOrEmpty(this.Reason) ? this.Reason.Clone() as string : string.Empty;
            return detail;
        }
    }
}
