using Draverio.Common;
using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDV页 读写特殊行为 的 类型
    /// </summary>
    public class UDVActionSpType
    {
        private Enum_UDVActionSp e;

        /// <summary>
        /// 创建 UDV页 读写特殊行为类型
        /// </summary>
        /// <param name="_e">标志</param>
        public UDVActionSpType(
            Enum_UDVActionSp _e)
        {
            this.e = _e;
        }

        /// <summary>
        /// 描述信息
        /// </summary>
        /// <returns>信息</returns>
        public override string ToString()
        {
            // Lists show this text. The key is built from the enum member's name, and a missing
            // key gives null.
            return App.LS["UDV.ActionSp." + this.e]?.ToString();
        }

        /// <summary>
        /// UDV页 读写特殊行为 的 标志
        /// </summary>
        public Enum_UDVActionSp E
        {
            get { return this.e; }
        }
    }
}
