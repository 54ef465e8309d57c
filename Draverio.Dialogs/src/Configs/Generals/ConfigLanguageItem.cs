/*
 * Wraps each language enum value in an object whose ToString gives a localized language name, and
 * keeps a shared list with one wrapper per value. The static constructor builds that list once,
 * before the type is first used, so it can back a fixed selection list. E maps a chosen entry back
 * to its enum value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using c = Draverio.Common.Configs.Generals;
using c2 = Draverio.Common.Properties.Resources;

namespace Draverio.Dialogs.Configs.Generals
{
    /// <summary>
    /// 言語の項目
    /// </summary>
    public class ConfigLanguageItem : c.IConfigLanguageItem
    {
        //==============================================================================================================================

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConfigLanguageItem(c.Enum_ConfigLanguageItem _e)
            : base() { this.e = _e; }
        /// <summary>
        /// The wrapped language value, set only in the constructor.
        /// </summary>
        private c.Enum_ConfigLanguageItem e;

        /// <summary>
        /// 文字列
        /// </summary>
        public override string ToString()
        {
            // Only SimplifyChinese and English have resource names.
            switch (this.e)
            {
                case c.Enum_ConfigLanguageItem.SimplifyChinese: return c2.GeneralView_Language_SimplifyChinese;
                case c.Enum_ConfigLanguageItem.English: return c2.GeneralView_Language_English;
                // object.ToString gives the full type name, so any other language shows the same
                // text as every other unlisted value.
                default: return base.ToString();
            }
        }

        /// <summary> 種類 </summary>
        public c.Enum_ConfigLanguageItem E { get { return this.e; } }

        //==============================================================================================================================

        /// <summary> リスト </summary>
        public static readonly List<ConfigLanguageItem> List;

        /// <summary>
        /// スタティック初期化
        /// </summary>
        static ConfigLanguageItem()
        {
            // Enum.GetValues sorts by underlying value, so the list order follows the enum
            // numbers.
            ConfigLanguageItem.List = Enum.GetValues(typeof(c.Enum_ConfigLanguageItem)).Cast<c.Enum_ConfigLanguageItem>().Select((c.Enum_ConfigLanguageItem e) => { return new ConfigLanguageItem(e); }).ToList();
        }

        //==============================================================================================================================
    }
}
