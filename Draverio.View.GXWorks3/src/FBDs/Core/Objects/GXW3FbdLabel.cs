namespace Draverio.View.GXWorks3.FBDs.Core.Objects
{
    /// <summary>
    /// ラベル
    /// </summary>
    public class GXW3FbdLabel : GXW3FbdRectIncludeText
    {
    }
}
