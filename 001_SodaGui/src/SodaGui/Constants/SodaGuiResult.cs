/*
 * Defines the result codes returned through the SodaGui layer, two extensions that classify a code
 * by its sign, and the string keys used for navigation events.
 */
using SodaGui.Models;

namespace SodaGui.Constants
{
    /// <summary>
    /// Creditconsent & Rule base & Resultで利用するSodaGuiの結果列挙
    /// </summary>
    public enum SodaGuiResult
    {
        Success = 0,
        E_Failed = -1,        // Soda全体
        E_Argument = -2,
        E_Internal = -3,
        E_TimeaOut = -4,
        E_NotSupportFile = -10,      // Project.Load 用
        E_InsufficientTrainData = -21,      // Analyze in Compareの学習実施中にエラー 用
        E_InsufficientTestData = -22,      // Compare in Compareの予測実施中にエラー 用
    }

    public static class SodaGuiResultExtend
    {
        public static bool IsSucceeded(this SodaGuiResult param)
        {
            // Zero and every positive value count as success. All defined failure codes are
            // negative, so E_TimeaOut (-4) is not a success.
            return param >= SodaGuiResult.Success;
        }

        public static bool IsFailed(this SodaGuiResult param)
        {
            // The exact complement of IsSucceeded, so any value is exactly one of the two.
            return param < SodaGuiResult.Success;
        }
    }

    public static class NaviEvent
    {
        /// <summary>
        /// The value is "Load", not the member name.
        /// </summary>
        public const string Loading = "Load";
        public const string Home = "Home";
        public const string Setting = "Setting";
        public const string Viewer = "Viewer";
        public const string ModelSetting = "ModelSetting";
        public const string ModelSetting_VM = "ModelSetting_VM";
        public const string ModelResult = "ModelResult";
        public const string PredictResult = "PredictResult";
    }
}
