/*
 * Describes a member with text looked up in resources each time Description is read. Because of
 * that, the text follows the current Properties.Resources.Culture instead of being fixed when the
 * attribute is built.
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace SodaGui.Attributes
{
    /// <summary>
    /// リソースから説明文字列を取得する属性クラス
    /// </summary>
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        // リソースマネージャ
        private ResourceManager resourceManager;

        // リソースのキー
        private string resourceKey;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="resourceKey">リソースのキー</param>
        /// <param name="resourceType">リソースの型</param>
        public LocalizedDescriptionAttribute(string resourceKey, Type resourceType)
        {
            // The manager is built from the given resource type once per attribute instance. The
            // key is only looked up later, when Description is read.
            this.resourceManager = new ResourceManager(resourceType);
            this.resourceKey = resourceKey;
        }

        /// <summary>
        /// 現在のカルチャに合わせた説明文字列を取得する
        /// </summary>
        public override string Description
        {
            get
            {
                string resourceStr = this.resourceManager.GetString(this.resourceKey, SodaGui.Properties.Resources.Culture);
                string description = string.Empty;

                // A missing key yields an empty string, while a key that exists but is empty
                // yields a single space, so the two cases stay distinguishable.
                if (resourceStr != null)
                {
                    // 空文字の場合は空白を返す
                    if (resourceStr.Length == 0)
                    {
                        description = " ";
                    }
                    else
                    {
                        description = resourceStr;
                    }
                }

                return description;
            }
        }
    }
}
