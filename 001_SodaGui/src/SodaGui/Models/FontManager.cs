using System;
using System.Windows;
using System.Windows.Media;

namespace SodaGui.Models
{
    /// <summary>
    /// Holds four WPF font families on one shared instance that is reached only through the static
    /// getters and setters below.
    /// </summary>
    public class FontManager
    {
        /// <summary>
        /// フォントマネージャインスタンスデフォルト
        /// </summary>
        private static FontManager fontManager;

        /// <summary>
        /// Light（英語）のフォントファミリーを制御するプロパティです。
        /// </summary>
        public FontFamily LightFontFamily { get; set; }

        /// <summary>
        /// Regular（英語）のフォントファミリーを制御するプロパティです。
        /// </summary>
        public FontFamily RegularFontFamily { get; set; }

        /// <summary>
        /// Medium（英語）のフォントファミリーを制御するプロパティです。
        /// </summary>
        public FontFamily MediumFontFamily { get; set; }

        /// <summary>
        /// Bold（英語）のフォントファミリーを制御するプロパティです。
        /// </summary>
        public FontFamily BoldFontFamily { get; set; }

        /// <summary>
        /// Light（英語）のフォントファミリーを取得といたします。
        /// </summary>
        /// <returns>Light（英語）のフォントファミリー</returns>
        public static FontFamily GetLightFont()
        {
            // Returns null until SetLightFont has been called, because only the setters assign
            // these properties.
            return GetFontManager().LightFontFamily;
        }

        /// <summary>
        /// Regular（英語）のフォントファミリーを取得といたします。
        /// </summary>
        /// <returns>Regular（英語）のフォントファミリー</returns>
        public static FontFamily GetRegularFont()
        {
            return GetFontManager().RegularFontFamily;
        }

        /// <summary>
        /// Medium（英語）のフォントファミリーを取得といたします。
        /// </summary>
        /// <returns>Medium（英語）のフォントファミリー</returns>
        public static FontFamily GetMediumFont()
        {
            return GetFontManager().MediumFontFamily;
        }

        /// <summary>
        /// Bold（英語）のフォントファミリーを取得といたします。
        /// </summary>
        /// <returns>Bold（英語）のフォントファミリー</returns>
        public static FontFamily GetBoldFont()
        {
            return GetFontManager().BoldFontFamily;
        }

        /// <summary>
        /// Light（英語）のフォントファミリーを設定といたします。
        /// </summary>
        /// <param name="uri">フォントファイルのURI</param>
        /// <param name="familyName">フォント名</param>
        /// <returns></returns>
        public static void SetLightFont(Uri uri, string familyName)
        {
            // Each call builds a new FontFamily and replaces the stored one. WPF resolves
            // familyName relative to uri.
            GetFontManager().LightFontFamily = new FontFamily(uri, familyName);
        }

        /// <summary>
        /// Light（英語）のフォントファミリーを設定といたします。
        /// </summary>
        /// <param name="uri">フォントファイルのURI</param>
        /// <param name="familyName">フォント名</param>
        /// <returns></returns>
        public static void SetLightFont(string uri, string familyName)
        {
            // new Uri(string) throws on null or on a string that is not an absolute URI, so the
            // font is then left unchanged.
            SetLightFont(new Uri(uri), familyName);
        }

        /// <summary>
        /// Regular（英語）のフォントファミリーを設定といたします。
        /// </summary>
        /// <param name="uri">フォントファイルのURI</param>
        /// <param name="familyName">フォント名</param>
        /// <returns></returns>
        public static void SetRegularFont(Uri uri, string familyName)
        {
            GetFontManager().RegularFontFamily = new FontFamily(uri, familyName);
        }

        /// <summary>
        /// Regular（英語）のフォントファミリーを設定といたします。
        /// </summary>
        /// <param name="uri">フォントファイルのURI</param>
        /// <param name="familyName">フォント名</param>
        /// <returns></returns>
        public static void SetRegularFont(string uri, string familyName)
        {
            SetRegularFont(new Uri(uri), familyName);
        }

        /// <summary>
        /// Medium（英語）のフォントファミリーを設定といたします。
        /// </summary>
        /// <param name="uri">フォントファイルのURI</param>
        /// <param name="familyName">フォント名</param>
        /// <returns></returns>
        public static void SetMediumFont(Uri uri, string familyName)
        {
            GetFontManager().MediumFontFamily = new FontFamily(uri, familyName);
        }

        /// <summary>
        /// Medium（英語）のフォントファミリーを設定といたします。
        /// </summary>
        /// <param name="uri">フォントファイルのURI</param>
        /// <param name="familyName">フォント名</param>
        /// <returns></returns>
        public static void SetMediumFont(string uri, string familyName)
        {
            SetMediumFont(new Uri(uri), familyName);
        }

        /// <summary>
        /// Bold（英語）のフォントファミリーを設定といたします。
        /// </summary>
        /// <param name="uri">フォントファイルのURI</param>
        /// <param name="familyName">フォント名</param>
        /// <returns></returns>
        public static void SetBoldFont(Uri uri, string familyName)
        {
            GetFontManager().BoldFontFamily = new FontFamily(uri, familyName);
        }

        /// <summary>
        /// Bold（英語）のフォントファミリーを設定といたします。
        /// </summary>
        /// <param name="uri">フォントファイルのURI</param>
        /// <param name="familyName">フォント名</param>
        /// <returns></returns>
        public static void SetBoldFont(string uri, string familyName)
        {
            SetBoldFont(new Uri(uri), familyName);
        }

        /// <summary>
        /// フォントマネージャインスタンスを取得いたします。
        /// </summary>
        private static FontManager GetFontManager()
        {
			// Created on first use by any getter or setter; every later call reuses that same
			// instance.
			if (fontManager == null)
            {
                fontManager = new FontManager();
            }
            return fontManager;
        }
    }
}
