using System.Xml.Serialization;

namespace Draverio.Core.Programs.Converts.FBDs
{
    /// <summary>
    /// FBD 的块的标记位。如果是标志存取，那么该标志储存附加信息的存取，如果是属性表达式，那么是属性的标识
    /// </summary>
    public enum Enum_FbdBlockFlag : int
    {
        #region 【0. 空】

        /// <summary>
        /// 无任何属性
        /// </summary>
        None = 0,
        #endregion

        #region 【1. 连线标志位，可叠加】

        /// <summary>
        /// 当前的 Fbd 块，左侧连接了其他 Fbd 的结果值
        /// </summary>
        ConnectLeft = 1,
        /// <summary>
        /// 当前的 Fbd 块，右侧连接了其他 Fbd 的结果值
        /// </summary>
        ConnectRight = 2,
        #endregion

        #region 【0x4. 分配】
        /// <summary>
        /// 当前 Fbd 块已经处理，使用了左边对应的逻辑线。
        /// </summary>
        RoutedEnumLeft = 4,

        /// <summary>
        /// 当前 Fbd 块已经处理，使用了右边对应的逻辑线。
        /// </summary>
        RoutedEnumRight = 8,
        #endregion
    }
}
