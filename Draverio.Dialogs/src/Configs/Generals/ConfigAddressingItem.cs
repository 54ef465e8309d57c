/*
 * Wraps each value of the addressing enum in an object whose ToString gives a localized resource
 * label, and builds one shared list with one wrapper per enum value. The static constructor fills
 * that list once, before the type is first used, so it can serve as a fixed choice list. E gives
 * back the wrapped value, so a selected list entry can be turned back into the enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using c = Draverio.Common.Configs.Generals;
using c2 = Draverio.Common.Properties.Resources;

namespace Draverio.Dialogs.Configs.Generals
{
    /// <summary>
    /// 配置の項目
    /// </summary>
    public class ConfigAddressingItem : c.IConfigAddressingItem
    {
        //==============================================================================================================================

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConfigAddressingItem(c.Enum_ConfigAddressingItem _e)
            : base() { this.e = _e; }
        /// <summary>
        /// The wrapped value, set only in the constructor and never changed afterwards.
        /// </summary>
        private c.Enum_ConfigAddressingItem e;

        /// <summary>
        /// 文字列
        /// </summary>
        public override string ToString()
        {
            // Each of the three known values returns its own resource string.
            switch (this.e)
            {
                case c.Enum_ConfigAddressingItem.Label: return c2.GeneralView_Addressing_Symbol;
                case c.Enum_ConfigAddressingItem.Address: return c2.GeneralView_Addressing_Address;
                case c.Enum_ConfigAddressingItem.LabelAndAddress: return c2.GeneralView_Addressing_SymbolAndAddress;
                // object.ToString gives the full type name, so any unlisted value shows the same
                // text as every other unlisted one.
                default: return base.ToString();
            }
        }

        /// <summary> 配置設定 </summary>
        public c.Enum_ConfigAddressingItem E { get { return this.e; } }

        //==============================================================================================================================

        /// <summary> リスト </summary>
        public static readonly List<ConfigAddressingItem> List;

        /// <summary>
        /// スタティック初期化
        /// </summary>
        static ConfigAddressingItem()
        {
            // Enum.GetValues returns the values sorted by their underlying number, so the list
            // follows that order and not the order in which the members are declared.
            ConfigAddressingItem.List = Enum.GetValues(typeof(c.Enum_ConfigAddressingItem)).Cast<c.Enum_ConfigAddressingItem>().Select((c.Enum_ConfigAddressingItem e) => { return new ConfigAddressingItem(e); }).ToList();
        }

        //==============================================================================================================================
    }
}
