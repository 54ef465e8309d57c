using Draverio.Common;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDV页 读写行为 的 类型
    /// </summary>
    public class UDVActionType
    {
        private Enum_UDVActionType e;

        /// <summary>
        /// 创建 UDV页 读写行为 的 类型
        /// </summary>
        /// <param name="_e">标志</param>
        public UDVActionType(Enum_UDVActionType _e)
        {
            this.e = _e;
        }
        #region Method

        /// <summary>
        /// 描述信息
        /// </summary>
        /// <returns>信息</returns>
        public override string ToString()
        {
            // Display text for lists, looked up on each call by the enum member's name; a missing
            // key gives null.
            return App.LS["UDV.ActionType." + this.e]?.ToString();
        }

        #endregion
        #region Property

        /// <summary>
        /// UDV页 读写行为 的 标志
        /// </summary>
        public Enum_UDVActionType E
        {
            get { return this.e; }
        }

        #endregion
    }
}
