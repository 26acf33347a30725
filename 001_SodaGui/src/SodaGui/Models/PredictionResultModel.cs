/*
 * Copies a Training's cached prediction result file to a destination the caller chooses. The
 * Training overload resolves the source as Prediction_Valid.csv inside the Training's folder
 * through GetPredictionCacheFilePath. It then passes both paths to the string overload, which
 * replaces any existing destination with a copy. Both overloads report failure by returning false
 * and log exceptions instead of throwing.
 */
using SodaCoreWrapper;
using System;
using System.IO;

namespace SodaGui.Models
{
    /// <summary>
    /// 予測結果に対する操作をまとめるクラス
    /// </summary>
    public class PredictionResultModel
    {
        /// <summary>
        /// 予測結果ファイルの出力を行う
        /// </summary>
        /// <param name="tm"></param>
        /// <param name="dstFilePath"></param>
        /// <returns></returns>
        public bool ExportPredictionResultFile(Training tm, String dstFilePath)
        {
            bool result = true;

            try
            {
                // A null Training or an empty destination returns false before any source path is
                // built.
                if (tm == null || string.IsNullOrEmpty(dstFilePath))
                {
                    return false;
                }

                string srcFilePath = GetPredictionCacheFilePath(tm);

                //srcFilePath Fileの出力
                result = ExportPredictionResultFile(srcFilePath, dstFilePath);
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("[Error] ExportPredictionResultFile ErrorMessage = {0}", e.Message));
                result = false;
            }



            return result;
        }

        /// <summary>
        /// 予測結果ファイルの出力を行う
        /// </summary>
        /// <param name="srcFilePath"></param>
        /// <param name="dstFilePath"></param>
        /// <returns></returns>
        public bool ExportPredictionResultFile(string srcFilePath, String dstFilePath)
        {
            bool result = true;

            try
            {
                if (string.IsNullOrEmpty(srcFilePath) || string.IsNullOrEmpty(dstFilePath))
                {
                    return false;
                }

                // File.Copy without overwrite throws when the destination exists, so that file is
                // removed first. If the copy then fails, for example because the source is
                // missing, the old destination is already gone and false is returned.
                if (File.Exists(dstFilePath))
                {
                    File.Delete(dstFilePath);
                }

                File.Copy(srcFilePath, dstFilePath);

            }
            catch (Exception e)
            {
                Logger.Error(string.Format("[Error] ExportPredictionResultFile ErrorMessage = {0}", e.Message));
                result = false;
            }

            return result;
        }



        /// <summary>
        /// 予測結果Valid用ファイルパスの取得を行う
        /// </summary>
        /// <param name="tm"></param>
        /// <returns></returns>
        public string GetPredictionCacheFilePath(Training tm)
        {
            string ValidFile = string.Empty;

            if (tm != null)
            {
                // For example, a TrainingPath of "work\t1" gives "work\t1\Prediction_Valid.csv". A
                // null Training gives an empty string, which the string export overload rejects.
                ValidFile = System.IO.Path.Combine(tm.TrainingPath, "Prediction_Valid.csv");
            }

            return ValidFile;
        }

    }
}
