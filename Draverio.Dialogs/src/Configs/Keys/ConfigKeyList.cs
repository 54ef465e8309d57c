/*
 * Groups the key items of one command category and supplies that category's localized display
 * name. Items starts as an empty list that callers fill directly, and this class never adds or
 * removes entries itself. E can be changed after construction, and Name follows it, because Name
 * is looked up from E on every read.
 */
using System.Collections.Generic;
using c = Draverio.Common.Properties.Resources;

namespace Draverio.Dialogs.Configs.Keys
{
    /// <summary>
    /// コンフィグ用のキーのリスト
    /// </summary>
    public class ConfigKeyList
    {
        //==========================================================================

        /// <summary> コンストラクタ </summary>
        public ConfigKeyList(Enum_ConfigkeyType _e)
        {
            // The category can be replaced later through E. The item list is fixed for the
            // object's lifetime.
            this.e = _e;
            this.items = new List<ConfigKeyItem>();
        }

        /// <summary> 項目 </summary>
        public List<ConfigKeyItem> Items
        { get { return this.items; } }

        /// <summary>
        /// This list is returned as is, so callers share it and change it directly.
        /// </summary>
        private List<ConfigKeyItem> items;

        /// <summary> 種類 </summary>
        public Enum_ConfigkeyType E
        { get { return this.e; } set { this.e = value; } }

        private Enum_ConfigkeyType e;

        /// <summary> 種類の名前 </summary>
        public string Name
        {
            get
            {
                // Each known category maps to a resource string. GXW3 reuses the MITSUBISHI
                // company-style name.
                switch (this.e)
                {
                    case Enum_ConfigkeyType.Base:    return c.Command_Base;
                    case Enum_ConfigkeyType.Tool:    return c.Command_Tool;
                    case Enum_ConfigkeyType.ProjTree:  return c.Window_ProjTree;
                    case Enum_ConfigkeyType.ValElem:    return c.Window_ValElem;
                    case Enum_ConfigkeyType.ValInit:    return c.Window_ValInit;
                    case Enum_ConfigkeyType.ValMoni:    return c.Window_ValMoni;
                    case Enum_ConfigkeyType.Modbus:  return c.Modbus;
                    case Enum_ConfigkeyType.Compare: return c.Window_Compare;
                    case Enum_ConfigkeyType.LadArg:  return c.Window_Arguments;
                    case Enum_ConfigkeyType.Chart:   return c.ChartDiagram;
                    case Enum_ConfigkeyType.Lad:     return c.Command_LAD;
                    case Enum_ConfigkeyType.Fbd:     return c.Command_FBD;
                    case Enum_ConfigkeyType.SFC:     return c.Window_Sfc;
                    case Enum_ConfigkeyType.Simu:    return c.Command_Simu;
                    case Enum_ConfigkeyType.Help:    return c.Help;
                    case Enum_ConfigkeyType.GXW3:    return c.CompanyStyle_MITSUBISHI;
                    case Enum_ConfigkeyType.CAD:     return c.CADEditor;
                    case Enum_ConfigkeyType.UDV:     return c.UDV_Project;
                    case Enum_ConfigkeyType.MC:      return c.MC_Project;
                    // Tester has no resource string and shows its enum member name, "Tester".
                    case Enum_ConfigkeyType.Tester:  return e.ToString();
                    // Any other value shows its member name. A numeric value with no named member
                    // shows as its number.
                    default: return e.ToString();
                }
            }
        }
        //==========================================================================
    }
}
