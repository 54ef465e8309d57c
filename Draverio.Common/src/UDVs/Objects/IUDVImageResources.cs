/*
 * Gives access to the image resource tree: its root, a node by key, and the node for an image.
 */
using System.Windows;
using System.Windows.Media;

namespace Draverio.Common.UDVs.Objects 
{
    public interface IUDVImageResources
    {
        IUDVImageResourcesTree Root { get; }
        IUDVImageResourcesTree this[string key] { get; }
        IUDVImageResourcesTree Find(ImageSource image);
    }
}
