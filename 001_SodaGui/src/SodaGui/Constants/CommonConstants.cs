/*
 * Application-wide constants in one static class: integer limits and day spans, a version string,
 * a release-date string, and a read-only list of signer names that callers can read but not
 * modify.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SodaGui.Constants
{
    public static class CommonConstants
    {
        public const int DatasetPreviewRawCount = 20;
        public const int FirsttimeQuestionnaireDisplaySpan = 7;        // Introductionステップ表示の初回・初回以降移行でアンケートページを表示する間隔(日数)
        public const int QuestionnaireDisplaySpan = 15;                      // Introductionステップ表示の初回・初回以降移行でアンケートページを表示する間隔(日数)
        public const int DrawableMaxSeriesCount = 20;
        public const string InsightImplementedVersion = "4.1.0.0";   /// データインサイト実装バージョンの想定を記載しています。（このバージョン以前はデータインサイトなし）
        /// <summary>
        /// Kept as a slash-separated year/month/day string rather than a DateTime, so any date
        /// comparison needs parsing with a matching format.
        /// </summary>
        public const string V4_3ReleaseDate = "2025/07/02";
        public const int InsightPopupLaunchCount = 4;
        public const int UnusedInsightSapan = 60;

        /// <summary>
        /// デジタル署名者の検証値リスト(X.509 証明書で Subject に含まれる Organaization)
        /// </summary>
        public static readonly ReadOnlyCollection<string> DigitalSignatureNames = new List<string>()
        {
            "Sony Network Communications Inc.",
            "Sony Group Corporation",
            "Sony Corporation",
        }.AsReadOnly();

    }
}
