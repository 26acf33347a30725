/*
 * Resolves data file paths inside a model directory, preferring a .tsv file over a .csv file, and
 * picks which training data path feeds advice input.
 */
using System.IO;
using SodaGui.Models;
using SodaGui.Properties;

namespace SodaGui.Utility {
    public class DataPathMaker {
        public static string MakeDataPath(string tm_path, string basic_fileName) {
            string targetPath = string.Empty;
            // Tries .tsv then .csv. If neither file exists, the loop ends holding the .csv path,
            // so a path is returned even for a missing file.
            foreach (string fmt in new string[] { "{0}.tsv", "{0}.csv" }) {
                var fileName = string.Format(fmt, basic_fileName);
                if (File.Exists(targetPath = Path.Combine(tm_path, fileName))) {
                    break;
                }
            }
            return targetPath;
        }

        public static string SelectAdviceInputTrainDataPath(Training tm) {
            // The original training data path wins whenever it is non-empty.
            if(!string.IsNullOrEmpty(tm.OriginalTrainingDataPath)) {
                return tm.OriginalTrainingDataPath;
            }
            return tm.TrainingDataPath;
        }
    }
}
