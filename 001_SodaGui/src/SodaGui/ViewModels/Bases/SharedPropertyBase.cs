/*
 * Supplies shared font families for binding: each getter asks FontManager for the light, regular,
 * medium or bold font every time it is read, and keeps no copy here. Pages are meant to reach
 * these through derived classes, as the class's own comment requires.
 */
using SodaGui.Models;

namespace SodaGui.ViewModels.Bases
{
    public class SharedPropertyBase : BindableBase
    {
        /************************************************************
		 * 全体で共有化するUI固有の要素を管理する
		 *
		 * <管理内容>
		 *  ・共通フォント
		 *  ・共通ブラシ
		 *
		 *
		 * ※※※注意※※※
		 * 本クラスを直接アクセス・利用することは絶対に禁止！！
		 * [nameSpace]::ViewModels.PageNavigateBase
		 * を継承して使用すること！
		 *
		 ***********************************************************/
        public System.Windows.Media.FontFamily LightFontFamily {
            get { return FontManager.GetLightFont(); }
        }

        public System.Windows.Media.FontFamily RegularFontFamily
        {
            get { return FontManager.GetRegularFont(); }
        }

        public System.Windows.Media.FontFamily MediumFontFamily
        {
            get { return FontManager.GetMediumFont(); }
        }

        public System.Windows.Media.FontFamily BoldFontFamily
        {
            get { return FontManager.GetBoldFont(); }
        }
    }
}
