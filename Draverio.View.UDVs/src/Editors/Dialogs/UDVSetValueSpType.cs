using System;
using Draverio.Common;
using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDV页 读写值特殊行为 的 类型
    /// </summary>
    public class UDVSetValueSpType
    {
        private Enum_UDVSetValueSp e;

        /// <summary>
        /// 创建 UDV页 读写值特殊行为类型
        /// </summary>
        /// <param name="_e">标志</param>
        public UDVSetValueSpType(
            Enum_UDVSetValueSp _e)
        {
            this.e = _e;
        }

        /// <summary>
        /// 描述信息
        /// </summary>
        /// <returns>信息</returns>
        public override string ToString()
        {
            // Display text is looked up by the enum member's name; a missing key gives null.
            return App.LS["UDV.SetValueSp." + this.e]?.ToString();
        }

        /// <summary>
        /// UDV页 读写值特殊行为 的 标志
        /// </summary>
        public Enum_UDVSetValueSp E
        {
            get { return this.e; }
        }
        /// <summary>
        /// 使用 值 接口
        /// </summary>
        public bool UsedGetter
        {
            get
            {
                // Only Increase and Decrease need a value getter (the step); every other member returns false.
                switch (this.e)
                {
                    case Enum_UDVSetValueSp.Increase:
                    case Enum_UDVSetValueSp.Decrease:
                        return true;
                    default:
                        return false;
                }
            }
        }
        /// <summary>
        /// 获得接口名称
        /// </summary>
        public String GetterName
        {
            // The key adds ".Getter" to the member's name under the "UDVs." prefix.
            get { return App.LS["UDVs.SetValueSp." + this.e + ".Getter"]?.ToString(); }
        }
    }
}
