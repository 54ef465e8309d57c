/*
 * Wraps each layout-style enum value in an object whose ToString gives a display label. A shared
 * list holds one wrapper for every value and is built once by the static constructor, before the
 * type is first used. E returns the wrapped value, so a selection made in a list bound to these
 * wrappers can be read back as the enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.Ladders;
using c2 = Draverio.Common.Properties.Resources;

namespace Draverio.Dialogs.Configs.Generals
{
    /// <summary>
    /// レイアウトスタイルの項目
    /// </summary>
    public class ConfigLayoutStyleItem
    {
        //==============================================================================================================================

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConfigLayoutStyleItem(Enum_LayoutStyle _e)
            : base() { this.e = _e; }
        /// <summary>
        /// The wrapped layout value, set only in the constructor.
        /// </summary>
        private Enum_LayoutStyle e;

        /// <summary>
        /// 文字列
        /// </summary>
        public override string ToString()
        {
            // Only Siemens (shown as Modern) and Tranditional are localized. Other values show the type name.
            switch (this.e)
            {
                // Here the displayed label comes from a resource whose name differs from the enum
                // member.
                case Enum_LayoutStyle.Siemens: return c2.LayoutStyle_Modern;
                case Enum_LayoutStyle.Tranditional: return c2.LayoutStyle_Tranditional;
                // Every unlisted value gives this same text, so those values can't be told apart
                // in a list.
                default: return base.ToString();
            }
        }

        /// <summary> 種類 </summary>
        public Enum_LayoutStyle E { get { return this.e; } }

        //==============================================================================================================================

        /// <summary> リスト </summary>
        public static readonly List<ConfigLayoutStyleItem> List;

        /// <summary>
        /// スタティック初期化
        /// </summary>
        static ConfigLayoutStyleItem()
        {
            // Enum.GetValues returns the values ordered by underlying number, and the list keeps
            // that order.
            ConfigLayoutStyleItem.List = Enum.GetValues(typeof(Enum_LayoutStyle)).Cast<Enum_LayoutStyle>().Select((Enum_LayoutStyle e) => { return new ConfigLayoutStyleItem(e); }).ToList();
        }

        //==============================================================================================================================
    }
}
