/*
 * Keeps one process-wide set of training column settings and moves it to and from a JSON file.
 * TrainingSetting wraps BasicSettings, which holds a prediction target and one ColumnInfo entry
 * per column. TrainingSettingManager keeps the current instance in a static field that register,
 * import and clear calls replace. ExtractBasicSettings builds BasicSettings from the training view
 * model, and ExportCurrentSettings writes the current value stamped with CurrentVersion.
 */
using Newtonsoft.Json;
using SodaGui.Utility;
using SodaGui.ViewModels.Overlay;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SodaGui.Models
{
    [JsonObject]
    public class TrainingSetting
    {
        [JsonProperty]
        public BasicSettings BasicSettings { get; set; }

        [JsonProperty]
        public string Version { get; set; } = "1.0";
    }

    [JsonObject]
    public class BasicSettings
    {
        [JsonProperty]
        public string PredictionTargetName { get; set; }

        [JsonProperty]
        public List<ColumnInfo> ColumnInfoList { get; set; } = new List<ColumnInfo>();
    }

    [JsonObject]
    public class ColumnInfo
    {
        [JsonProperty]
        public bool IsUse { get; set; }

        [JsonProperty]
        public string Name { get; set; } = string.Empty;

        [JsonProperty]
        public string Type { get; set; } = string.Empty;
    }

    public static class TrainingSettingManager
    {
        public const string SettingFileName = "TrainingColumnInfo.json";

        public const string CurrentVersion = "1.0";

        /// <summary>
        /// This one instance is shared by every caller in the process, and each register, import or
        /// clear call replaces or changes it.
        /// </summary>
        private static TrainingSetting currentSettings = new TrainingSetting();

        public static void RegisterSettings(TrainingSetting settings)
        {
            currentSettings = settings;
        }

        public static TrainingSetting GetCurrentSettings()
        {
            return currentSettings;
        }

        public static void RegisterBasicSettings(BasicSettings settings)
        {
            currentSettings.BasicSettings = settings;
        }

        public static BasicSettings GetBasicSettings()
        {
            // The null-conditional guard returns null if RegisterSettings was given null.
            return currentSettings?.BasicSettings;
        }

        public static void ClearSettings()
        {
            currentSettings = new TrainingSetting();
        }

        public static TrainingSetting CreateSettingDataFromCurrentSettings()
        {
            // The new object shares the current BasicSettings instance rather than a copy. It
            // always carries CurrentVersion, whatever version was imported.
            TrainingSetting data = new TrainingSetting
            {
                Version = CurrentVersion,
                BasicSettings = currentSettings.BasicSettings
            };
            return data;
        }

        public static bool ExportCurrentSettings(string filePath)
        {
            try
            {
                TrainingSetting data = CreateSettingDataFromCurrentSettings();
                // Null properties are left out of the JSON; for example, an unset
                // PredictionTargetName does not appear at all.
                JsonSerializerSettings serializerSettings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                };
                string json = JsonConvert.SerializeObject(data, Formatting.Indented, serializerSettings);

                // An existing file is overwritten. Any error is logged and reported as false
                // instead of being thrown.
                File.WriteAllText(filePath, json, Encoding.UTF8);

                return true;
            }
            catch (Exception ex)
            {
                string msg = ex.Message ?? String.Empty;
                Logger.Error(string.Format("[Error] ExportCurrentSettings ErrorMessage = '{0}'", msg));
            }
            return false;
        }

        public static TrainingSetting ImportSettings(string filePath)
        {
            try
            {
                // A missing file and JSON that deserializes to null, such as the literal null,
                // both raise FileNotFoundException. Every error is logged and rethrown, and
                // currentSettings changes only on success.
                if (!File.Exists(filePath))
                {
                    Logger.Error(string.Format("[Error] ImportSettings File not found."));
                    throw new FileNotFoundException();
                }

                string json = File.ReadAllText(filePath, Encoding.UTF8);

                TrainingSetting settings = JsonConvert.DeserializeObject<TrainingSetting>(json);
                if (settings == null)
                {
                    Logger.Error(string.Format("[Error] ImportSettings Invalid json format."));
                    throw new FileNotFoundException();
                }

                currentSettings = settings;
                return settings;
            }
            catch (Exception ex)
            {
                string msg = ex.Message ?? String.Empty;
                Logger.Error(string.Format("[Error] ImportSettings ErrorMessage = '{0}'", msg));
                throw;
            }
        }

        /// <summary>
        /// Type holds the localized description of each column's data type, so the exported text
        /// depends on the UI language at the time of export.
        /// </summary>
        internal static BasicSettings ExtractBasicSettings(TrainingSettingViewModel viewModel)
        {
            BasicSettings data = new BasicSettings
            {
                PredictionTargetName = viewModel.PredictionTargetName,
                ColumnInfoList = viewModel.TrainingDataItems.Select(item =>
                {
                    return new ColumnInfo
                    {
                        Name = item.Name,
                        IsUse = item.IsUsed,
                        Type = item.DataType.GetLocalizedDescription()
                    };
                }).ToList()
            };

            return data;
        }
    }
}
