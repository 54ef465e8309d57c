using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV image
    /// 
    /// UDV 图像
    /// </summary>
    public interface IUDVImage : IUDVObject
    {
        /// <summary>
        /// Resource identifier, represent a path or key of UDV resource
        /// 
        /// 资源标识符，用于表示UDV资源存储的路径或键
        /// </summary>
        string ResourceKey { get; set; }

        /// <summary>
        /// Image source
        /// 
        /// 图像源
        /// </summary>
        ImageSource Source { get; set; }

        /// <summary>
        /// Padding
        /// 
        /// 外边距
        /// </summary>
        Thickness Padding { get; set; }

        /// <summary>
        /// Stretch
        /// 
        /// 拉伸方式
        /// </summary>
        Stretch Stretch { get; set; }

        /// <summary>
        /// Stretch direction
        /// 
        /// 拉伸方向
        /// </summary>
        StretchDirection StretchDirection { get; set; }

        /// <summary>
        /// Node of the shared image resource tree this image is bound to.
        /// </summary>
        IUDVImageResourcesTree ResourceTree { get; }
        /// <summary>
        /// Binds the image to a resource node; the node supplies the file and source.
        /// </summary>
        void SetResource(IUDVImageResourcesTree treenode);
    }
}
