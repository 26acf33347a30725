/*
 * Selects the combined view mode: learning result, learning, prediction or custom mode.
 */
using System.Windows;

namespace SodaGui.Models
{
    public enum CombindViewStatus
    {
        LearnResult,        // アナライズ・学習・重要要因結果
        Learn,      // アナライズ・学習
        Predict,        // 予測
        CustomMode,     // カスタムモード(学習・分析・予測ウィザード)
    }
}
