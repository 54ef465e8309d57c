/*
 * Wraps each company-style enum value in an object whose ToString gives a localized resource name,
 * and keeps one shared list with a wrapper for every value. The static constructor builds the list
 * once, before the type is first used. A list bound to it can show readable names, and E turns the
 * chosen entry back into the enum value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.Ladders;
using c2 = Draverio.Common.Properties.Resources;

namespace Draverio.Dialogs.Configs.Generals
{
    /// <summary>
    /// 組織スタイルの項目
    /// </summary>
    public class ConfigCompanyStyleItem
    {
        //==============================================================================================================================

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConfigCompanyStyleItem(Enum_CompanyStyle _e)
            : base() { this.e = _e; }
        /// <summary>
        /// The wrapped style value, set only in the constructor.
        /// </summary>
        private Enum_CompanyStyle e;

        /// <summary>
        /// 文字列
        /// </summary>
        public override string ToString()
        {
            // The four styles listed here each map to their own resource string.
            switch (this.e)
            {
                case Enum_CompanyStyle.Norrotor: return c2.CompanyStyle_Norrotor;
                case Enum_CompanyStyle.Siemens: return c2.CompanyStyle_Siemens;
                case Enum_CompanyStyle.MITSUBISHI: return c2.CompanyStyle_MITSUBISHI;
                case Enum_CompanyStyle.CoDeSys: return c2.CompanyStyle_CoDeSys;
                // object.ToString returns the full type name, so every unlisted style shows the
                // same text.
                default: return base.ToString();
            }
        }

        /// <summary> 種類 </summary>
        public Enum_CompanyStyle E { get { return this.e; } }

        //==============================================================================================================================

        /// <summary> リスト </summary>
        public static readonly List<ConfigCompanyStyleItem> List;

        /// <summary>
        /// スタティック初期化
        /// </summary>
        static ConfigCompanyStyleItem()
        {
            // Enum.GetValues orders the values by their underlying number, and the list keeps that
            // order.
            ConfigCompanyStyleItem.List = Enum.GetValues(typeof(Enum_CompanyStyle)).Cast<Enum_CompanyStyle>().Select((Enum_CompanyStyle e) => { return new ConfigCompanyStyleItem(e); }).ToList();
        }

        //==============================================================================================================================
    }
}
