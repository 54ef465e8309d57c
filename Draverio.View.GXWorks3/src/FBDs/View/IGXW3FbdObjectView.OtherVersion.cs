using Draverio.View.GXWorks3.FBDs.Core;

namespace Draverio.View.GXWorks3.FBDs.View
{
    /// <summary>
    /// All Objects should implement this Interface.
    /// </summary>
    public interface IGXW3FbdObjectView
    {
        /// <summary>
        /// Each contral should be bind to only one (core).
        /// </summary>
        GXW3FbdObject Core { get; set; }
    }
}
