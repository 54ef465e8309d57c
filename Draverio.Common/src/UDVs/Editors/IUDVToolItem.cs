using System.Windows.Media;

namespace Draverio.Common.UDVs.Editors
{
    /// <summary>
    /// UDV tool's icon and name pair
    /// 
    /// UDV 工具的图标和名称对
    /// </summary>
    public interface IUDVToolItem
    {
        /// <summary>
        /// The category of this tool
        /// 
        /// 此工具的分类
        /// </summary>
        Enum_UDVToolCategory Category { get; }

        /// <summary>
        /// The tool identifier enum
        /// 
        /// 此工具的枚举
        /// </summary>
        Enum_UDVToolItem E { get; }

        /// <summary>
        /// The icon source
        /// 
        /// 表示图标的对象
        /// </summary>
        ImageSource Icon { get; }

        /// <summary>
        /// The name
        /// 
        /// 名称
        /// </summary>
        string Name { get; }
    }
}
